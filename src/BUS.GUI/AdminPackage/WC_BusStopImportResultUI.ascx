<%@ Control Language="C#" AutoEventWireup="true" Inherits="BusMapProject.BUS.GUI.AdminPackage.WC_BusStopImportResultUI" %>
<h3 id="Label1" runat="server">Trạm trong file Excel</h3>
<p><asp:Label ID="lb1" runat="server" /></p>
<div id="table" runat="server"></div>
<p style="clear: both">Mã trạm<br /><input type="text" id="txtImportID" /></p>
<p>Tên trạm<br /><input type="text" id="txtImportName" /></p>
<p>Tọa độ (x,y)<br /><input type="text" id="txtImportCoord" /></p>
<p><input type="button" id="btnImportStop" value="Thêm trạm" onclick="addImportedStop()" /></p>
<p id="importresult"></p>
<script type="text/javascript">
    // a row picked in the sheet's table (radio rad<i>, cells tda<i>, tdb<i>) fills the stop to add
    function fnBusStopBinding(id) {
        var i = id.substring(3);
        document.getElementById('txtImportID').value = document.getElementById('tda' + i).textContent;
        document.getElementById('txtImportName').value = document.getElementById('tdb' + i).textContent;
    }
    function addImportedStop() {
        var res = WC_BusStopImportResultUI.AddNewBusStop(document.getElementById('txtImportID').value, document.getElementById('txtImportName').value,
            document.getElementById('txtImportCoord').value);
        document.getElementById('importresult').textContent = res.error ? 'Lỗi: ' + res.error : res.value;
    }
</script>
