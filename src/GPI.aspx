<%@ Page Language="C#" AutoEventWireup="true" CodeFile="GPI.aspx.cs" Inherits="Gpi" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>政府信息公开</title>
<script type="text/javascript">
    // 打开搜索结果页
    function gpiSearch() {
        location.href = "GPI_Search.aspx?year=" + document.getElementById("dateTime").value + "&deptId=" + document.getElementById("department").value + "&keyword=" + encodeURIComponent(document.getElementById("keyword").value);
    }
</script>
</head>
<body>
<form id="form1" runat="server">
    关键字：<input type="text" id="keyword" />
    年份：<asp:DropDownList ID="dateTime" runat="server"><asp:ListItem Value="0">全部</asp:ListItem></asp:DropDownList>
    部门：<asp:DropDownList ID="department" runat="server"><asp:ListItem Value="0">全部</asp:ListItem></asp:DropDownList>
    <input type="button" value="搜索" onclick="gpiSearch();" />
</form>
<table width="596" border="0" cellpadding="0" cellspacing="0">
<%= GetTopMsg() %>
</table>
</body>
</html>
