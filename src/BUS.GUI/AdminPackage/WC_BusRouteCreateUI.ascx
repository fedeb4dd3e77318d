<%@ Control Language="C#" AutoEventWireup="true" Inherits="BusMapProject.BUS.GUI.AdminPackage.WC_BusRouteCreateUI" %>
<h3>Thêm tuyến xe buýt</h3>
<table>
    <tr><td>Số tuyến</td><td><input type="text" id="rcSoTuyen" /></td></tr>
    <tr><td>Tên tuyến</td><td><input type="text" id="rcTenTuyen" size="50" /></td></tr>
    <tr><td>Loại hình hoạt động</td><td><input type="text" id="rcLoaiHinh" /></td></tr>
    <tr><td>Cự ly</td><td><input type="text" id="rcCuLy" /></td></tr>
    <tr><td>Số chuyến</td><td><input type="text" id="rcSoChuyen" /></td></tr>
    <tr><td>Thời gian chuyến</td><td><input type="text" id="rcTgChuyen" /></td></tr>
    <tr><td>Giãn cách</td><td><input type="text" id="rcGianCach" /></td></tr>
    <tr><td>Thời gian hoạt động</td><td><input type="text" id="rcTgHoatDong" /></td></tr>
    <tr><td>Loại xe</td><td><input type="text" id="rcLoaiXe" /></td></tr>
    <tr><td>Đơn vị đảm nhận</td><td><input type="text" id="rcDonVi" size="50" /></td></tr>
</table>
<h4>Lộ trình: chọn lần lượt các trạm của mỗi lượt</h4>
<p>Trạm <select id="rcStop"></select>
    <input type="button" value="Thêm vào lượt đi" onclick="pickStop(1)" />
    <input type="button" value="Thêm vào lượt về" onclick="pickStop(2)" /></p>
<p>Lượt đi (các kết nối) <input type="text" id="rcTurn1" /> trạm cuối: <span id="rcLast1"></span>
    <input type="button" value="Làm lại" onclick="resetTurn(1)" /></p>
<table id="rcLines1" border="1"><tr><th>Kết nối</th><th>Từ trạm</th><th>Đến trạm</th><th>Đường nối</th></tr></table>
<p>Lượt về (các kết nối) <input type="text" id="rcTurn2" /> trạm cuối: <span id="rcLast2"></span>
    <input type="button" value="Làm lại" onclick="resetTurn(2)" /></p>
<table id="rcLines2" border="1"><tr><th>Kết nối</th><th>Từ trạm</th><th>Đến trạm</th><th>Đường nối</th></tr></table>
<p><input type="button" value="Thêm tuyến" onclick="addRoute()" /></p>
<p id="rcResult"></p>
<script type="text/javascript">
    (function () {
        var ids = WC_BusRouteCreateUI.loadAllBusStopInfo().value, xs = WC_BusRouteCreateUI.loadAllBusStopCoorX().value, ys = WC_BusRouteCreateUI.loadAllBusStopCoorY().value;
        for (var i = 0; i < ids.length; i++) document.getElementById('rcStop').options.add(new Option(ids[i] + ' (' + xs[i] + ', ' + ys[i] + ')', ids[i]));
    })();
    function pickStop(t) {
        var stop = document.getElementById('rcStop').value, prev = document.getElementById('rcLast' + t).textContent, msg = document.getElementById('rcResult');
        msg.textContent = '';
        if (prev != '') {
            var id = WC_BusRouteCreateUI.CheckLine(stop, prev).value;
            if (id == 'donothing') { msg.textContent = 'Chưa có kết nối từ trạm ' + prev + ' đến trạm ' + stop; return; }
            document.getElementById('rcTurn' + t).value += ':' + id;
            var row = document.getElementById('rcLines' + t).insertRow(-1);
            row.insertCell(-1).textContent = id;
            row.insertCell(-1).textContent = prev;
            row.insertCell(-1).textContent = stop;
            row.insertCell(-1).textContent = WC_BusRouteCreateUI.CheckLineS(prev, stop).value;
        }
        document.getElementById('rcLast' + t).textContent = stop;
    }
    function resetTurn(t) {
        var table = document.getElementById('rcLines' + t);
        while (table.rows.length > 1) table.deleteRow(1);
        document.getElementById('rcTurn' + t).value = '';
        document.getElementById('rcLast' + t).textContent = '';
    }
    function addRoute() {
        var f = ['rcSoTuyen', 'rcTenTuyen', 'rcLoaiHinh', 'rcCuLy', 'rcSoChuyen', 'rcTgChuyen', 'rcGianCach', 'rcTgHoatDong', 'rcLoaiXe', 'rcDonVi', 'rcTurn1', 'rcTurn2'];
        for (var i = 0; i < f.length; i++) f[i] = document.getElementById(f[i]).value;
        var res = WC_BusRouteCreateUI.addRoute.apply(null, f);
        document.getElementById('rcResult').textContent = res.error ? 'Lỗi: ' + res.error : res.value;
    }
</script>
