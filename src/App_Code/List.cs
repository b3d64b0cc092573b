/*
 * Serializes a table to a flat XML string and pages the published documents of one channel and
 * department. getList loads every matching row through DataBase, newest first, and clamps the
 * requested page. It copies that page's rows into an empty copy of the schema and returns them
 * with a one-row paging summary.
 */
using System;
using System.Configuration;
using System.Data;
using System.Security;

/// <summary>
/// 列表：栏目文件的分页列表，记录的 XML（供鼠标悬停时显示）
/// </summary>
public class List
{
    //每行一个 record 元素，每列一个子元素
    public string GenerationXML(DataTable dt)
    {
        string xml = "<records>";
        foreach (DataRow dr in dt.Rows)
        {
            xml += "<record>";
            foreach (DataColumn dc in dt.Columns)
            {
                // Cell text is escaped for XML; a null cell becomes empty text.
                xml += "<" + dc.ColumnName + ">" + SecurityElement.Escape(dr[dc].ToString()) + "</" + dc.ColumnName + ">";
            }
            xml += "</record>";
        }
        return xml + "</records>";
    }

    //栏目 id、部门 deptId 已发布的文件的第 page 页（每页 15 条）：表 0 为该页的行，表 1 为页码、总页数、记录数
    public DataSet getList(int page, int id, int deptId)
    {
        int pageCount = 15;
        DataTable all = new DataTable();
        // pubtime falls back to d.pubtime when d.times is dated 1950 or earlier; the left join
        // keeps documents that have no Template01 row, with code set to ''.
        new DataBase().GetTable("select d.id, d.title, case when Year(d.times)>1950 then d.times else d.pubtime end as pubtime, isNull(t.field5, '') code, d.keywords, d.chanName, d.Field6 from " +
            "document d left join Template01 t on d.id = t.id where d.StatusId = 9 and d.RegionId='" + ConfigurationManager.ConnectionStrings["RegionId"].ConnectionString + "'" +
            " and d.chanId = " + id + " and d.deptId = " + deptId + " order by pubtime desc", ref all);
        // Ceiling division: 31 rows gives (31+14)/15 = 3 pages, and 0 rows gives 0 pages.
        int pageNum = (all.Rows.Count + pageCount - 1) / pageCount;
        // Clamps page into 1..pageNum; with no rows Min gives 0 and Max lifts it to 1, so the page
        // is empty.
        page = Math.Max(1, Math.Min(page, pageNum));

        DataTable dt = all.Clone();
        // Page 3 of 31 rows copies only index 30; the Rows.Count bound stops a short last page.
        for (int i = (page - 1) * pageCount; i < all.Rows.Count && i < page * pageCount; i++)
        {
            dt.ImportRow(all.Rows[i]);
        }
        DataTable dtPage = new DataTable();
        dtPage.Columns.Add("page", typeof(int));
        dtPage.Columns.Add("pageCount", typeof(int));
        dtPage.Columns.Add("recordCount", typeof(int));
        dtPage.Rows.Add(page, pageNum, all.Rows.Count);

        DataSet ds = new DataSet();
        ds.Tables.Add(dt);
        ds.Tables.Add(dtPage);
        return ds;
    }
}
