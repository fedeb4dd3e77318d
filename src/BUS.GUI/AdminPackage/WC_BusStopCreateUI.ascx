<%@ Control Language="C#" AutoEventWireup="true" Inherits="BusMapProject.BUS.GUI.AdminPackage.WC_BusStopCreateUI" %>
<h3>Thêm trạm</h3>
<p>Mã trạm<br /><input type="text" id="txtNewID" /></p>
<p>Tên trạm<br /><input type="text" id="txtNewName" /></p>
<p>Tọa độ (x,y)<br /><input type="text" id="txtNewCoord" /></p>
<p><input type="button" id="btnNewStop" value="Thêm" onclick="addStop()" /></p>
<p id="createresult"></p>
<h4>Nhập trạm từ file Excel</h4>
<p>File .xls, hai cột: mã trạm, tên trạm<br />
    <asp:FileUpload ID="FileUpload1" runat="server" />
    <asp:Button ID="Button1" runat="server" Text="Tải lên" OnClick="ExcelImportX" /></p>
<h4>Các trạm hiện có</h4>
<table id="allstops" border="1"></table>
<script type="text/javascript">
    function listStops() {
        var ids = WC_BusStopCreateUI.loadAllBusStopInfo().value;
        var xs = WC_BusStopCreateUI.loadAllBusStopCoorX().value, ys = WC_BusStopCreateUI.loadAllBusStopCoorY().value;
        var table = document.getElementById('allstops');
        table.innerHTML = '<tr><th>Mã trạm</th><th>Tọa độ (x, y)</th></tr>';
        for (var i = 0; i < ids.length; i++) {
            var row = table.insertRow(-1);
            row.insertCell(-1).textContent = ids[i];
            row.insertCell(-1).textContent = xs[i] + ', ' + ys[i];
        }
    }
    function addStop() {
        var res = WC_BusStopCreateUI.AddNewBusStop(document.getElementById('txtNewID').value, document.getElementById('txtNewName').value,
            document.getElementById('txtNewCoord').value);
        document.getElementById('createresult').textContent = res.error ? 'Lỗi: ' + res.error : res.value;
        listStops();
    }
    listStops();
</script>
