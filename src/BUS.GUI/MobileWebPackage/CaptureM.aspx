<%@ Page Language="C#" AutoEventWireup="true" Inherits="BusMapProject.BUS.GUI.MobileWebPackage.CaptureM" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width" />
    <title>BusMap - Chụp bản đồ</title>
</head>
<body>
    <h3>Chụp bản đồ</h3>
    <p><a href="DefaultM.aspx">Trang chủ</a></p>
</body>
</html>
