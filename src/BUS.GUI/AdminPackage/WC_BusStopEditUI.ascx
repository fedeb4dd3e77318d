<%@ Control Language="C#" AutoEventWireup="true" Inherits="BusMapProject.BUS.GUI.AdminPackage.WC_BusStopEditUI" %>
<h3>Chỉnh sửa trạm</h3>
<p>Mã trạm<br /><input type="text" id="txtEditID" readonly="readonly" /></p>
<p>Tên trạm<br /><input type="text" id="txtEditName" /></p>
<p>Tọa độ (x,y)<br /><input type="text" id="txtEditCoord" /></p>
<p>Tình trạng<br />
    <select id="selEditStatus">
        <option value="4">Giữ nguyên</option>
        <option value="1">Mở</option>
        <option value="2">Khóa</option>
        <option value="3">Đã Xóa</option>
    </select></p>
<p><input type="button" id="btnEditStop" value="Lưu" onclick="saveStop()" /></p>
<p id="editresult"></p>
<script type="text/javascript">
    (function () {
        function d(type) { return WC_BusStopViewListUI.LoadBusStopDetailType(type).value; }
        document.getElementById('txtEditID').value = d(1);
        document.getElementById('txtEditName').value = d(2);
        document.getElementById('txtEditCoord').value = d(3) + ',' + d(4);
    })();
    function saveStop() {
        var res = WC_BusStopViewDetailUI.UpdateBusStop(document.getElementById('txtEditID').value, document.getElementById('txtEditName').value,
            document.getElementById('txtEditCoord').value, parseInt(document.getElementById('selEditStatus').value, 10));
        document.getElementById('editresult').textContent = res.error ? 'Lỗi: ' + res.error : res.value;
    }
</script>
