/*
 * Loads a paged list on every request, including postbacks. GetList reads the page, id and
 * department from the query string and asks List.getList for a two-table DataSet. It builds the
 * XML field from the first table and fills dt with the full channel name for the id.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class _Default : System.Web.UI.Page 
{
    #region ........private data........
    TalviNo.Database db = new TalviNo.Database();
    string cnnStr = ConfigurationManager.ConnectionStrings["Connection"].ConnectionString;
    string sql = "";

    /// <summary>
    /// Receives the result of getFullChannelname for the requested id.
    /// </summary>
    public DataTable dt = new DataTable();
    #endregion ........private data........

    #region ........public data........

    public String XML = "";
    #endregion ........public data........

    public DataTable dt_List = new DataTable();
    public DataTable dt_page = new DataTable();
    protected void Page_Load(object sender, EventArgs e)
    {
        GetList();
    }
    private void GetList()
    {
        //页数
        int pagei = 1;
        // A missing or non-numeric p, gpiid or dept leaves the defaults 1, 1 and 6.
        if (Request["p"] != null)
        {
            try
            {
                pagei = Convert.ToInt32(Request["p"].Trim());
            }
            catch { }
        }
        //id
        int id = 1;
        if (Request["gpiid"] != null)
        {
            try
            {
                id = Convert.ToInt32(Request["gpiid"].Trim());
            }
            catch { }
        }
        //部门id
        int deptId = 6;
        if (HttpContext.Current.Request["dept"] != null)
        {
            try
            {
                deptId = Convert.ToInt32(HttpContext.Current.Request["dept"].Trim());
            }
            catch { }
        }
        List list_list = new List();
        DataSet ds = list_list.getList(pagei, id, deptId);
        // Only a DataSet with exactly two tables replaces the list and paging tables; otherwise
        // both stay empty and XML is built from an empty table.
        if (ds != null && ds.Tables.Count == 2)
        {
            dt_List = ds.Tables[0];
            dt_page = ds.Tables[1];
        }
        XML = list_list.GenerationXML(dt_List);

        DataBase database = new DataBase();
        // Calls the scalar function getFullChannelname in InfoSendSystem for the channel id; its
        // single value lands in dt.
        database.GetTable(@"SELECT [InfoSendSystem].[dbo].[getFullChannelname] (" + id + ")", ref dt);
        
    }
}
