/*
 * Runs SQL against SQL Server and pages the results in memory for the current web request.
 * SqlExecuteDataTable opens a connection for one query and fills a table. SqlTurnPage uses it to
 * load all rows, reads the page number from the request, and copies that page into a TurnPageInfo.
 * It then builds first, previous, next and last links that keep the other query-string parameters.
 * Because it reads HttpContext.Current, SqlTurnPage works only while a request is being handled.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;

namespace TalviNo
{
    /// <summary>
    /// 翻页结果：当前页的行、页码与翻页链接
    /// </summary>
    public class TurnPageInfo
    {
        public DataTable Dt;
        public int Page;
        public string TurnPageContent;
    }

    /// <summary>
    /// 数据库访问与翻页
    /// </summary>
    public class Database
    {
        public DataTable SqlExecuteDataTable(string cnnStr, string sql)
        {
            DataTable dt = new DataTable();
            using (SqlConnection conn = new SqlConnection(cnnStr))
            {
                SqlDataAdapter da = new SqlDataAdapter(sql, conn);
                da.Fill(dt);
            }
            return dt;
        }

        //取当前请求参数 page 所指的一页（每页 pageCount 条），并生成翻页链接；sql 以 order by 结尾，故在此计数与截取
        public TurnPageInfo SqlTurnPage(string cnnStr, string sql, int pageCount)
        {
            DataTable all = SqlExecuteDataTable(cnnStr, sql);
            int pageNum = (all.Rows.Count + pageCount - 1) / pageCount;
            int page;
            // A missing or non-numeric page parameter leaves page at 0, which the clamp below
            // turns into 1.
            int.TryParse(HttpContext.Current.Request["page"], out page);
            page = Math.Max(1, Math.Min(page, pageNum));

            TurnPageInfo tpi = new TurnPageInfo();
            tpi.Page = page;
            // Clone copies the columns without rows, so ImportRow appends only the current page.
            tpi.Dt = all.Clone();
            for (int i = (page - 1) * pageCount; i < all.Rows.Count && i < page * pageCount; i++)
            {
                tpi.Dt.ImportRow(all.Rows[i]);
            }

            //翻页链接保留其余参数
            string url = HttpContext.Current.Request.Path + "?";
            foreach (string key in HttpContext.Current.Request.QueryString.AllKeys)
            {
                // A null key, such as a bare value with no name, is skipped along with page, which
                // is appended last.
                if (key != null && key != "page")
                {
                    // Pairs are joined with &amp; because the URL is written inside an HTML href
                    // attribute.
                    url += HttpUtility.UrlEncode(key) + "=" + HttpUtility.UrlEncode(HttpContext.Current.Request.QueryString[key]) + "&amp;";
                }
            }
            url += "page=";
            // Previous and next are clamped, so on page 1 previous links to page 1; with zero rows
            // pageNum is 0, so next and last link to page 0, which the next request clamps back to
            // 1.
            tpi.TurnPageContent = "共 " + all.Rows.Count + " 条记录 第 " + page + "/" + pageNum + " 页 " +
                "<a href=\"" + url + 1 + "\">首页</a> <a href=\"" + url + Math.Max(page - 1, 1) + "\">上一页</a> " +
                "<a href=\"" + url + Math.Min(page + 1, pageNum) + "\">下一页</a> <a href=\"" + url + pageNum + "\">尾页</a>";
            return tpi;
        }
    }
}
