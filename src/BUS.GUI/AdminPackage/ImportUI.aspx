<%@ Page Language="C#" AutoEventWireup="true" Inherits="BusMapProject.BUS.GUI.AdminPackage.ImportUI" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>BusMap - Nhập trạm từ Excel</title>
</head>
<body>
    <form id="Form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <p><a href="DefaultA.aspx?searchtype=stop">Trang quản trị</a></p>
    <h3 id="Label2" runat="server">Nhập trạm từ file Excel</h3>
    <p>File .xls, hai cột: mã trạm, tên trạm<br />
        <asp:FileUpload ID="FileUpload1" runat="server" />
        <asp:Button ID="Button1" runat="server" Text="Tải lên" OnClick="ExcelImport" />
        <asp:Label ID="Label1" runat="server" /></p>
    <p><asp:Label ID="lb1" runat="server" /></p>
    <div id="table" runat="server"></div>
    <p>Mã trạm<br /><input type="text" id="txtImportID" /></p>
    <p>Tên trạm<br /><input type="text" id="txtImportName" /></p>
    <p>Tọa độ (x,y)<br /><input type="text" id="txtImportCoord" /></p>
    <p><input type="button" id="btnImportStop" value="Thêm trạm" onclick="addImportedStop()" /></p>
    <p id="importresult"></p>
    </form>
    <script type="text/javascript">
        // a row picked in the sheet's table (radio rad<i>, cells tda<i>, tdb<i>) fills the stop to add
        function fnBusStopBinding(id) {
            var i = id.substring(3);
            document.getElementById('txtImportID').value = document.getElementById('tda' + i).textContent;
            document.getElementById('txtImportName').value = document.getElementById('tdb' + i).textContent;
        }
        function addImportedStop() {
            var res = ImportUI.AddNewBusStop(document.getElementById('txtImportID').value, document.getElementById('txtImportName').value,
                document.getElementById('txtImportCoord').value);
            document.getElementById('importresult').textContent = res.error ? 'Lỗi: ' + res.error : res.value;
        }
    </script>
</body>
</html>
