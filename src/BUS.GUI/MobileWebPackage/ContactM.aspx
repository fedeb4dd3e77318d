<%@ Page Language="C#" AutoEventWireup="true" Inherits="BusMapProject.BUS.GUI.MobileWebPackage.ContactM" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width" />
    <title>BusMap - Liên hệ</title>
</head>
<body>
    <h3>BusMap</h3>
    <p>Bản đồ xe buýt Thành phố Hồ Chí Minh.</p>
    <p><a href="EmailM.aspx">Gửi câu hỏi cho chúng tôi</a></p>
    <p><a href="DefaultM.aspx">Trang chủ</a></p>
</body>
</html>
