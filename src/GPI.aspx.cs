/*
 * Fills a year list and a department list for the configured region on the first request, and
 * GetTopMsg returns an HTML table fragment of the ten newest documents with status 9 for that
 * region, two per row. Both methods read the region from the RegionId entry of the connection
 * strings section. Both query through DataBase.GetTable, which fills a DataTable passed by
 * reference.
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

public partial class Gpi : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack) {
            
            // Years run from the current year down to 1951, since the loop stops once i reaches
            // 1950; the text and the value of each item are both the year.
            for (int i=DateTime.Now.Year;i>1950;i--) {
          
                dateTime.Items.Add(new ListItem(i.ToString(),i.ToString()));
            }
            DataTable department_Dt = new DataTable();
            DataBase depar_db = new DataBase();
            // Lists only departments with depth 1 and flag 0 in the configured region; each item
            // shows Name and submits id.
            depar_db.GetTable("select id,Name from department where depth=1 and flag=0 and RegionId='" + ConfigurationManager.ConnectionStrings["RegionId"].ConnectionString + "'", ref department_Dt);
            foreach (DataRow dr in department_Dt.Rows) {
                department.Items.Add(new ListItem(dr["Name"].ToString(),dr["id"].ToString()));
            }
        }
    }
    public string GetTopMsg()
    {
        string tbody = "";
        // Takes up to ten documents with status 9, highest id first; pub falls back to pubtime
        // when the year of times is before 1950.
        string sql = "select top 10 id,title,template,case when year(times)<1950 then pubtime else times end as pub" +
                        " from document where statusid=9 and RegionId='" + ConfigurationManager.ConnectionStrings["RegionId"].ConnectionString + "'" +
                        " order by id desc";
        DataTable dttop = new DataTable();
        DataBase dbtop = new DataBase();
        dbtop.GetTable(sql, ref dttop);
        if (dttop != null && dttop.Rows.Count > 0)
        {
            for (int j = 0; j < dttop.Rows.Count; j++) {
                string url = "";
                // The template picks the detail page, ignoring case: template01 goes to t.aspx,
                // template05 to t2.aspx, and any other value, including empty, to t3.aspx.
                if (dttop.Rows[j]["template"].ToString().ToLower() == "template01")
                {
                    url = "t.aspx?i=" + dttop.Rows[j]["id"].ToString(); 
                }
                else if (dttop.Rows[j]["template"].ToString().ToLower() == "template05")
                {
                    url = "t2.aspx?i=" + dttop.Rows[j]["id"].ToString(); 
                }
                else
                {
                    url = "t3.aspx?i=" + dttop.Rows[j]["id"].ToString(); 
                }

                // Puts two documents on each row: even indexes open a row, and odd ones first add
                // a 20-pixel spacer cell. With three rows, index 0 opens a row, index 1 adds a
                // spacer and closes it, and index 2 opens a second row that closes because it is
                // last.
                if (j % 2 != 0)
                {
                    tbody += "<td width=\"20\" align=\"center\" valign=\"top\">&nbsp;</td>";
                }
                else
                {
                    tbody += "<tr>";
                }
                tbody += "<td width=\"263\" align=\"center\" valign=\"top\">";
                tbody += "<table width=\"100%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\" class=\"xxgkXx\">";
                tbody += "<tr>";
                tbody += "<td height=\"26\" align=\"left\">·<a href=\"" + url + "\" target=\"_blank\">";
                // Titles over 14 characters are cut to 13 plus four dots, so a 20-character title
                // shows its first 13 characters followed by "....".
                if (dttop.Rows[j]["title"].ToString().Trim().Length > 14)
                {
                    try
                    {
                        tbody += HttpUtility.HtmlEncode(dttop.Rows[j]["title"].ToString().Trim().Substring(0, 13)) + "....";
                    }
                    catch
                    {
                        tbody += HttpUtility.HtmlEncode(dttop.Rows[j]["title"].ToString().Trim());
                    }
                }
                else
                {
                    tbody += HttpUtility.HtmlEncode(dttop.Rows[j]["title"].ToString().Trim());
                }

                tbody += "</a></td>";
                try
                {
                    // Shows the date as month-day; if pub cannot be parsed as a date, the raw text
                    // is encoded and shown instead.
                    tbody += "<td width=\"50\" align=\"center\" valign=\"middle\">(" + Convert.ToDateTime(dttop.Rows[j]["pub"].ToString()).ToString("MM-dd") + ")</td>";
                }
                catch
                {
                    tbody += "<td width=\"50\" align=\"center\" valign=\"middle\">(" + HttpUtility.HtmlEncode(dttop.Rows[j]["pub"].ToString()) + ")</td>";
                }
                
                tbody += "</tr>";
                tbody += "</table>";
                tbody += "</td>";
                // Closes the row after every second item or after the last one, so an odd count
                // still ends with a closed row.
                if (j + 1 == dttop.Rows.Count)
                {
                    tbody += "</tr>";
                }
                else if ((j + 1) % 2 == 0)
                {
                    tbody += "</tr>";
                }
            }
        }
                
           
        // Empty string when the query returns no rows.
        return tbody;
    }
}
