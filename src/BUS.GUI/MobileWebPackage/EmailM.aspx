<%@ Page Language="C#" AutoEventWireup="true" Inherits="BusMapProject.BUS.GUI.MobileWebPackage.EmailM" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width" />
    <title>BusMap - Liên hệ</title>
</head>
<body>
    <form id="Form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <h3>Liên hệ</h3>
    <p>Họ tên<br /><input type="text" id="txtName" /></p>
    <p>Email<br /><input type="text" id="txtEmail" /></p>
    <p>Câu hỏi<br /><textarea id="txtQuestion" rows="5" cols="30"></textarea></p>
    <p><input type="button" id="btnSend" value="Gửi" onclick="sendMail()" /></p>
    <p id="result"></p>
    <p><a href="DefaultM.aspx">Trang chủ</a></p>
    </form>
    <script type="text/javascript">
        function sendMail() {
            var res = EmailM.SendingMail(document.getElementById('txtEmail').value, '<%= System.Configuration.ConfigurationManager.AppSettings["ContactAddress"] %>',
                document.getElementById('txtName').value, document.getElementById('txtQuestion').value);
            document.getElementById('result').innerHTML = res.value ? 'Thư của bạn đã được gửi.' : 'Lỗi: ' + res.error;
        }
    </script>
</body>
</html>
