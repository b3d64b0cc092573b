/*
 * Builds a document search results table from query-string filters. On the first request only,
 * Page_Load turns each supplied parameter into a SQL condition limited to the configured RegionId.
 * It expands a channel filter to all descendant channels through the recursive GetChildren_Column.
 * It then fetches one page of 15 matches with TalviNo.Database.SqlTurnPage and appends numbered
 * rows plus a paging row to table t. When no filter parameter is given, no query runs and nothing
 * is added to the table.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class GPI_Search : System.Web.UI.Page
{
    /// <summary>
    /// Shared by Page_Load and GetChildren_Column for every query on this page.
    /// </summary>
    TalviNo.Database db = new TalviNo.Database();
    /// <summary>
    /// Connection string named "Connection", passed to each TalviNo.Database call.
    /// </summary>
    string cnnStr = ConfigurationManager.ConnectionStrings["Connection"].ConnectionString;

    /// <summary>
    /// Shared with GetChildren_Column, which overwrites it with its child lookup, so the main query
    /// must be assigned only after all children are gathered, as Page_Load does.
    /// </summary>
    string sql = "";
    /// <summary>
    /// Holds the current page of results after the search; GetChildren_Column uses its own local
    /// table of the same name.
    /// </summary>
    DataTable dt = new DataTable();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Everything below runs only on the first request; a postback builds no results.
        if (!IsPostBack)
        {
            // Styles every cell of the first table row with a background image and black text.
            foreach (TableCell tc in this.t.Rows[0].Cells) {
                tc.Attributes.Add("style", "background-image:url(images/20100729wj_xxgk_19.jpg);" + "color:black");
                
            }
            string keyWord = "";
            string ctitle = "";
            string askCode = "";
            string columnName = "";
            string docType = "";
            string cond = "";
            int year = 0;
            int deptId = 0;
            int columnId = 0;
            // The year parameter gates the keyword, year and deptId filters, so deptId is read
            // only when year is present. A missing deptId converts to 0 and adds no filter, while
            // a non-numeric year or deptId makes Convert.ToInt32 throw.
            if (Request["year"] != null)
            {
                year = Convert.ToInt32(Request["year"]);
                deptId = Convert.ToInt32(Request["deptId"]);
                keyWord = Request["keyword"] ?? "";
                // Every filter follows the same pattern: the first clause begins with where, later
                // ones begin with and, and each clause repeats the RegionId test. Single quotes in
                // text values are doubled before the value goes into the SQL literal.
                if (keyWord != "")
                {
                    if (cond == "")
                    {
                        cond += " where d.RegionId='" + ConfigurationManager.ConnectionStrings["RegionId"].ConnectionString + "' and d.title like '%" + keyWord.Replace("'", "''") + "%'";
                    }
                    else
                    {
                        cond += " and d.RegionId='" + ConfigurationManager.ConnectionStrings["RegionId"].ConnectionString + "' and d.title like '%" + keyWord.Replace("'", "''") + "%'";
                    }
                }
                // A year of 0, or no year parameter, adds no year filter; otherwise rows must
                // match on the year of pubTime.
                if (year > 0)
                {
                    if (cond == "")
                    {
                        cond += " where d.RegionId='" + ConfigurationManager.ConnectionStrings["RegionId"].ConnectionString + "' and year(d.pubTime) = " + year;
                    }
                    else
                    {
                        cond += " and d.RegionId='" + ConfigurationManager.ConnectionStrings["RegionId"].ConnectionString + "' and year(d.pubTime) = " + year;
                    }
                }
                if (deptId > 0)
                {
                    if (cond == "")
                    {
                        cond += " where d.RegionId='" + ConfigurationManager.ConnectionStrings["RegionId"].ConnectionString + "' and d.deptId = " + deptId;
                    }
                    else
                    {
                        cond += " and d.RegionId='" + ConfigurationManager.ConnectionStrings["RegionId"].ConnectionString + "' and d.deptId = " + deptId;
                    }
                }
            }
            // title and askCode are independent: title matches anywhere in d.title, and askCode
            // matches anywhere in d.field6.
            if (Request["title"] != null || Request["askCode"] != null)
            {
                if (Request["title"] != null)
                {
                    ctitle = Request["title"];
                }
                if (Request["askCode"] != null)
                {
                    askCode = Request["askCode"];
                }
                if (ctitle != "")
                {
                    if (cond == "")
                    {
                        cond += " where d.RegionId='" + ConfigurationManager.ConnectionStrings["RegionId"].ConnectionString + "' and d.title like '%" + ctitle.Replace("'", "''") + "%'"; 
                    }
                    else
                    {
                        cond += " and d.RegionId='" + ConfigurationManager.ConnectionStrings["RegionId"].ConnectionString + "' and d.title like '%" + ctitle.Replace("'", "''") + "%'";
                    }

                }
                if (askCode != "")
                {
                    if (cond == "")
                    {
                        cond += " where d.RegionId='" + ConfigurationManager.ConnectionStrings["RegionId"].ConnectionString + "' and d.field6 like '%" + askCode.Replace("'", "''") + "%'";
                    }
                    else
                    {
                        cond += " and d.RegionId='" + ConfigurationManager.ConnectionStrings["RegionId"].ConnectionString + "' and d.field6 like '%" + askCode.Replace("'", "''") + "%'";
                    }
                }
            }
            if (Request["columnId"] != null)
            {
                string childChanId="";
                columnId = Convert.ToInt32(Request["columnId"]);
                // Column 1 adds no filter, so it matches any channel. Any other column covers
                // itself and all its descendants: if channel 5 has children 7 and 8, 7 has child
                // 9, and the rows come back in that order, the list becomes "7,9,8,5".
                if (columnId != 1)
                {
                    childChanId = GetChildren_Column(columnId);
                    if (childChanId == "")
                    {
                        childChanId = columnId.ToString();
                    }
                    else 
                    {
                        childChanId +="," + columnId;
                    }
                    if (cond == "")
                    {
                        cond += " where d.RegionId='" + ConfigurationManager.ConnectionStrings["RegionId"].ConnectionString + "' and d.chanId in (" + childChanId + ")";
                    }
                    else
                    {
                        cond += " and d.RegionId='" + ConfigurationManager.ConnectionStrings["RegionId"].ConnectionString + "' and d.chanId in (" + childChanId + ")";
                    }
                }
            }
            if (Request["columnName"] != null)
            {
                columnName = Request["columnName"];
                if (cond == "")
                {
                    // Matches channels by exact name through a subquery on Channel.
                    cond += " where d.RegionId='" + ConfigurationManager.ConnectionStrings["RegionId"].ConnectionString + "' and d.chanId in (select id from Channel where name = '" + columnName.Replace("'", "''") + "')";
                }
                else
                {
                    cond += " and d.RegionId='" + ConfigurationManager.ConnectionStrings["RegionId"].ConnectionString + "' and d.chanId in (select id from Channel where name = '" + columnName.Replace("'", "''") + "')";
                }
            }
            if (Request["docType"] != null)
            {
                docType = Request["docType"];
                if (cond == "")
                {
                    // docType must equal d.ServerObject exactly.
                    cond += " where d.RegionId='" + ConfigurationManager.ConnectionStrings["RegionId"].ConnectionString + "' and d.ServerObject = '" + docType.Replace("'", "''") + "'";
                }
                else
                {
                    cond += " and d.RegionId='" + ConfigurationManager.ConnectionStrings["RegionId"].ConnectionString + "' and d.ServerObject = '" + docType.Replace("'", "''") + "'";
                }
            }
            // An empty condition means no filter was supplied, so the page stops here without
            // querying.
            if (cond == "")
            {
                return;
            }
            
            // Pages hold 15 rows, and titles are cut past 30 characters. The query takes documents
            // with status 9, ordered by pubTime descending, using times when its year is after
            // 1950 and pubtime otherwise. It takes code from Template01 through a left join, so
            // code is empty when there is no match.
            int pageCount = 15;
            int maxTitleLen = 30;
            // 获取其中指定条件的行
            sql = "select d.id, d.title, case when Year(d.times)>1950 then d.times else d.pubtime end as pubtime, isNull(t.field5, '') code, d.keywords, d.deptId, d.chanName, d.Field6 from " +
                  "document d left join Template01 t on d.id = t.id" +
                 cond +
                  " and d.StatusId = 9 order by pubTime desc";

            //获取DataTable对象。
            TalviNo.TurnPageInfo tpi = db.SqlTurnPage(cnnStr, sql, pageCount);
            // tpi.Dt holds only the rows of the requested page, and tpi.Page is that page number.
            dt = tpi.Dt;

            string title;
            string pubTime;

            if (dt.Rows.Count > 0)
            {
                // Numbering continues across pages, so the first row on page 3 is numbered 31.
                int i= (tpi.Page - 1) * pageCount;

                foreach (DataRow dr in dt.Rows)
                {
                    i++;
                    title = dr["title"].ToString();
                    pubTime = dr["pubTime"].ToString();

                    // Dates are shown as year-month-day; text that does not parse is kept
                    // unchanged.
                    try
                    {
                        DateTime time = Convert.ToDateTime(pubTime);
                        pubTime = time.ToString("yyyy-MM-dd");
                    }
                    catch
                    {
                    }
                    // Titles over 30 characters keep 29 characters plus "..", so a 40-character
                    // title becomes 31 characters. Encoding comes after the cut, so no entity is
                    // split.
                    if (title.Length > maxTitleLen)
                    {
                        title = title.Substring(0, maxTitleLen - 1) + "..";
                    }
                    title = HttpUtility.HtmlEncode(title);

                    TableRow row = new TableRow();
                    row.Height = Unit.Pixel(15);
                    row.HorizontalAlign = HorizontalAlign.Center;

                    TableCell cel = new TableCell();
                    cel.Attributes.Add("style", "background-color:#ffffff;" + "color:#d30000");
                    cel.Text = i.ToString();
                    row.Cells.Add(cel);
                    cel.Dispose();

                    cel = new TableCell();
                    cel.HorizontalAlign = HorizontalAlign.Left;
                    cel.Attributes.Add("style", "background-color:#ffffff;"+"color:#d30000");
                    // The link opens t.aspx with the document id, which is also the anchor id
                    // passed to the mouseover and mouseout script functions.
                    cel.Text = "<a href=\"t.aspx?i=" + dr["id"] + "\" id=\"" + dr["id"] + "\" target=\"_blank\" onmouseover=\"showRecordInfo_gpi(this);\" onmouseout=\"removeRecordInfo_gpi(this);\">" + title + "</a>";
                    row.Cells.Add(cel);
                    cel.Dispose();

                    cel = new TableCell();
                    cel.Attributes.Add("style", "background-color:#ffffff;" + "color:#d30000");
                    cel.Text = HttpUtility.HtmlEncode(pubTime);
                    row.Cells.Add(cel);
                    cel.Dispose();

                    cel = new TableCell();
                    cel.Attributes.Add("style", "background-color:#ffffff;" + "color:#d30000");
                    cel.Text = HttpUtility.HtmlEncode(dr["code"].ToString());
                    row.Cells.Add(cel);
                    cel.Dispose();

                    t.Rows.Add(row);

                    row.Dispose();
                }

                TableRow rowPage = new TableRow();
                rowPage.Height = Unit.Pixel(15);
                rowPage.HorizontalAlign = HorizontalAlign.Center;

                TableCell celPage = new TableCell();
                // A single cell spans all four columns and holds TurnPageContent as raw HTML,
                // without encoding.
                celPage.ColumnSpan = 4;
                celPage.Attributes.Add("style", "background-color:#ffffff;" + "color:#d30000");
                celPage.Text = tpi.TurnPageContent;
                rowPage.Cells.Add(celPage);
                celPage.Dispose();

                t.Rows.Add(rowPage);

                rowPage.Dispose();

                //List类的引用
                List list = new List();
                // xmlLabel is filled only when there are results; otherwise it keeps its markup
                // value.
                xmlLabel.Text = list.GenerationXML(dt);
            }
        }
    }
    //获取当前栏目的所有子栏目。
    private string GetChildren_Column(int columnId)
    {
        //variables
        string strReturnIds = "";

        // Walks the tree depth-first, placing each child id just before its own descendants, and
        // returns a comma-separated list, or an empty string when the column has no children. It
        // overwrites the shared sql field.
        try
        {
            sql = "select id from Channel where fatherId = " + columnId;
            DataTable dt = db.SqlExecuteDataTable(cnnStr, sql);

            string strTemp;

            foreach (DataRow dr in dt.Rows)
            {
                // The first id goes in bare, and later ones get a leading comma.
                strReturnIds += strReturnIds == "" ? dr["id"] : "," + dr["id"];

                strTemp = GetChildren_Column(Convert.ToInt32(dr["id"]));
                if (strTemp != "")
                {
                    strReturnIds += "," + strTemp;
                }

            }

            dt.Clear();
            dt.Dispose();

            return strReturnIds;

        }
        catch (Exception ex)
        {
            // Any failure is rethrown as a plain Exception that carries only the original message.
            throw new Exception(ex.Message);
        }
    }
}
