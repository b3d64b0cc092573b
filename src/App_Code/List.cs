using System;
using System.Data;
using System.Security;

/// <summary>
/// 列表：记录的 XML（供鼠标悬停时显示）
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
                xml += "<" + dc.ColumnName + ">" + SecurityElement.Escape(dr[dc].ToString()) + "</" + dc.ColumnName + ">";
            }
            xml += "</record>";
        }
        return xml + "</records>";
    }
}
