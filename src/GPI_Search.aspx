<%@ Page Language="C#" AutoEventWireup="true" CodeFile="GPI_Search.aspx.cs" Inherits="GPI_Search" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>政府信息公开 搜索结果</title>
<script type="text/javascript" src="gpi.js"></script>
</head>
<body>
<asp:Table ID="t" runat="server" Width="700" CellSpacing="1" BackColor="#cccccc">
    <asp:TableRow>
        <asp:TableCell Width="50">序号</asp:TableCell>
        <asp:TableCell>标题</asp:TableCell>
        <asp:TableCell Width="100">发布日期</asp:TableCell>
        <asp:TableCell Width="160">文号</asp:TableCell>
    </asp:TableRow>
</asp:Table>
<script type="text/xml" id="recordXml_gpi"><asp:Label ID="xmlLabel" runat="server" /></script>
</body>
</html>
