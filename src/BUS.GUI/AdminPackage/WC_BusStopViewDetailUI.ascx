<%@ Control Language="C#" AutoEventWireup="true" Inherits="BusMapProject.BUS.GUI.AdminPackage.WC_BusStopViewDetailUI" %>
<h3>Chi tiết trạm</h3>
<table border="1">
    <tr><td>Mã trạm</td><td id="detailID"></td></tr>
    <tr><td>Tên trạm</td><td id="detailName"></td></tr>
    <tr><td>Tọa độ (x, y)</td><td id="detailCoord"></td></tr>
    <tr><td>Tình trạng</td><td id="detailStatus"></td></tr>
</table>
<p><a href="DefaultA.aspx?viewtype=stopdetailed_enable">Chỉnh sửa</a></p>
<script type="text/javascript">
    (function () {
        function d(type) { return WC_BusStopViewListUI.LoadBusStopDetailType(type).value; }
        document.getElementById('detailID').textContent = d(1);
        document.getElementById('detailName').textContent = d(2);
        document.getElementById('detailCoord').textContent = d(3) + ', ' + d(4);
        document.getElementById('detailStatus').textContent = { 1: 'Mở', 2: 'Khóa', 3: 'Đã Xóa' }[d(5)];
    })();
</script>
