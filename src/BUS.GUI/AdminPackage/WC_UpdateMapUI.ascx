<%@ Control Language="C#" AutoEventWireup="true" Inherits="BusMapProject.BUS.GUI.WC_UpdateMapUI" %>
<h3>Cập nhật bản đồ</h3>
<p>Tạo đường đi bộ giữa các trạm gần nhau, rồi tính lại mọi đường đi.</p>
<p><input type="button" id="btnUpdateMap" value="Cập nhật" onclick="updateMap()" /></p>
<p><asp:Label ID="lb1" runat="server" /></p>
<div id="updatemapresult"></div>
<script type="text/javascript">
    // walking distance (metres, great circle) and time (seconds, at 5 km/h) between two stops
    function walking(x1, y1, x2, y2) {
        var r = Math.PI / 180, dLat = (y2 - y1) * r, dLon = (x2 - x1) * r;
        var a = Math.sin(dLat / 2) * Math.sin(dLat / 2) + Math.cos(y1 * r) * Math.cos(y2 * r) * Math.sin(dLon / 2) * Math.sin(dLon / 2);
        var d = 6371000 * 2 * Math.atan2(Math.sqrt(a), Math.sqrt(1 - a));
        return { distance: Math.round(d), time: Math.round(d / (5000 / 3600)) };
    }
    function updateMap() {
        var out = document.getElementById('updatemapresult');
        out.innerHTML = 'Đang cập nhật...';
        setTimeout(function () {
            var n = DefaultA.LoadVirtualRoute_Index().value;
            var begin = DefaultA.LoadVirtualRoute_BSBegin().value, end = DefaultA.LoadVirtualRoute_BSEnd().value;
            var bx = DefaultA.LoadVirtualRoute_BSBegin_CoorX().value, by = DefaultA.LoadVirtualRoute_BSBegin_CoorY().value;
            var ex = DefaultA.LoadVirtualRoute_BSEnd_CoorX().value, ey = DefaultA.LoadVirtualRoute_BSEnd_CoorY().value;
            var html = '';
            for (var i = 0; i < n; i++) {
                var w = walking(parseFloat(bx[i]), parseFloat(by[i]), parseFloat(ex[i]), parseFloat(ey[i]));
                DefaultA.GetDistanceAndTimeTravel(String(w.distance), String(w.time));
                html += 'Đi bộ ' + begin[i] + ' - ' + end[i] + ': ' + w.distance + ' m, ' + w.time + ' giây<br>';
            }
            DefaultA.Delete();
            var res = DefaultA.Calculate();
            out.innerHTML = html + (res.error ? 'Lỗi: ' + res.error : 'Cập nhật bản đồ hoàn tất.');
        }, 10);
    }
</script>
