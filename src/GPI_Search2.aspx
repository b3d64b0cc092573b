<%@ Page Language="C#" AutoEventWireup="true" CodeFile="GPI_Search2.aspx.cs" Inherits="_Default" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>政府信息公开</title>
<script type="text/javascript" src="gpi.js"></script>
</head>
<body>
<h3><%= dt.Rows.Count > 0 ? HttpUtility.HtmlEncode(dt.Rows[0][0].ToString()) : "" %></h3>
<ul>
<% foreach (System.Data.DataRow dr in dt_List.Rows) { %>
    <li><a href="t.aspx?i=<%= dr["id"] %>" id="<%= dr["id"] %>" target="_blank" onmouseover="showRecordInfo_gpi(this);" onmouseout="removeRecordInfo_gpi(this);"><%= HttpUtility.HtmlEncode(dr["title"].ToString()) %></a> (<%= String.Format("{0:yyyy-MM-dd}", dr["pubtime"]) %>)</li>
<% } %>
</ul>
<% if (dt_page.Rows.Count > 0)
   {
       int page = Convert.ToInt32(dt_page.Rows[0]["page"]);
       int pageNum = Convert.ToInt32(dt_page.Rows[0]["pageCount"]);
       string url = "GPI_Search2.aspx?gpiid=" + HttpUtility.UrlEncode(Request["gpiid"]) + "&amp;dept=" + HttpUtility.UrlEncode(Request["dept"]) + "&amp;p="; %>
共 <%= dt_page.Rows[0]["recordCount"] %> 条记录 第 <%= page %>/<%= pageNum %> 页
<a href="<%= url %>1">首页</a> <a href="<%= url + Math.Max(page - 1, 1) %>">上一页</a> <a href="<%= url + Math.Min(page + 1, pageNum) %>">下一页</a> <a href="<%= url + pageNum %>">尾页</a>
<% } %>
<script type="text/xml" id="recordXml_gpi"><%= XML %></script>
</body>
</html>
