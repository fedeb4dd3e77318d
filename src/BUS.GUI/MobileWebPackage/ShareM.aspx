<%@ Page Language="C#" AutoEventWireup="true" Inherits="BusMapProject.BUS.GUI.MobileWebPackage.ShareM" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width" />
    <title>BusMap - Chia sẻ</title>
    <script src="<%= System.Configuration.ConfigurationManager.AppSettings["FacebookScript"] %>"></script>
</head>
<body>
    <form id="Form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <h3 id="tieude"></h3>
    <div id="img" runat="server"></div>
    <p><a id="imglink" href="#">Mở ảnh</a></p>
    <div id="duongdi"></div>
    <p><input type="button" value="Chia sẻ lên Facebook" onclick="share()" /> <span id="shareresult"></span></p>
    <p><a href="DefaultM.aspx">Trang chủ</a></p>
    </form>
    <script type="text/javascript">
        document.getElementById('tieude').innerHTML = ShareM.getDivTieuDe().value;
        document.getElementById('duongdi').innerHTML = ShareM.getDivDuongDi().value;
        document.getElementById('imglink').href = '../../' + (ShareM.getImgAddress().value || '');
        function share() {
            FB.login(function (r) {
                var res = ShareM.saveUserInfo(r.authResponse.userID);
                document.getElementById('shareresult').innerHTML = res.error ? 'Lỗi: ' + res.error : 'Đã chia sẻ.';
            });
        }
    </script>
</body>
</html>
