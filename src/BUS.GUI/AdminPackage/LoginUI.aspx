<%@ Page Language="C#" AutoEventWireup="true" Inherits="BusMapProject.BUS.GUI.AdminPackage.LoginUI" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>BusMap - Đăng nhập</title>
</head>
<body>
    <form id="Form1" runat="server">
    <h3>Đăng nhập quản trị</h3>
    <p>Tên đăng nhập<br /><input type="text" id="txtUS" runat="server" /></p>
    <p>Mật khẩu<br /><input type="password" id="txtPass" runat="server" /></p>
    <p><asp:Button ID="Button1" runat="server" Text="Đăng nhập" OnClick="Button1_Click" /></p>
    <p id="txtMessage" runat="server"></p>
    </form>
</body>
</html>
