<%@ Control Language="C#" AutoEventWireup="true" Inherits="BusMapProject.BUS.GUI.AdminPackage.WC_BusStopConnectionEditUI" %>
<h3>Sửa kết nối giữa hai trạm</h3>
<p>Mã kết nối<br /><input type="text" id="edLineId" /> <input type="button" value="Xem" onclick="loadConnection()" /></p>
<p>Trạm đầu<br /><input type="text" id="edBs1" /> <span id="edBsCoor1"></span></p>
<p>Trạm cuối<br /><input type="text" id="edBs2" /> <span id="edBsCoor2"></span></p>
<p>Đường nối: <span id="edLine"></span></p>
<p>Chiều dài (m)<br /><input type="text" id="edLength" /></p>
<p>Các điểm trên đường nối (":x,y:x,y", không kể hai trạm)<br /><input type="text" id="edPoints" size="60" /></p>
<p><input type="button" value="Lưu kết nối" onclick="saveConnection()" /></p>
<p id="edResult"></p>
<script type="text/javascript">
    function loadConnection() {
        var id = document.getElementById('edLineId').value, first = WC_BusStopConnectionEditUI.LoadLineContent(id, 1);
        document.getElementById('edResult').textContent = first.error ? 'Lỗi: ' + first.error : '';
        if (first.error) return;
        document.getElementById('edBs1').value = first.value;
        document.getElementById('edBs2').value = WC_BusStopConnectionEditUI.LoadLineContent(id, 2).value;
        document.getElementById('edLine').textContent = WC_BusStopConnectionEditUI.LoadLineContent(id, 3).value;
        document.getElementById('edLength').value = WC_BusStopConnectionEditUI.LoadLineContent(id, 4).value;
        document.getElementById('edBsCoor1').textContent = '(' + WC_BusStopConnectionEditUI.LoadCoor(1).value + ', ' + WC_BusStopConnectionEditUI.LoadCoor(2).value + ')';
        document.getElementById('edBsCoor2').textContent = '(' + WC_BusStopConnectionEditUI.LoadCoor(3).value + ', ' + WC_BusStopConnectionEditUI.LoadCoor(4).value + ')';
        // the line's points run from the first stop to the last: the shape points are those between
        var xs = WC_BusStopConnectionEditUI.LoadX().value, ys = WC_BusStopConnectionEditUI.LoadY().value, points = '';
        for (var i = 1; i < xs.length - 1; i++) points += ':' + xs[i] + ',' + ys[i];
        document.getElementById('edPoints').value = points;
    }
    function saveConnection() {
        var res = WC_BusStopConnectionEditUI.EditConnection(document.getElementById('edLineId').value, document.getElementById('edBs1').value,
            document.getElementById('edBs2').value, document.getElementById('edLength').value, document.getElementById('edPoints').value);
        document.getElementById('edResult').textContent = res.error ? 'Lỗi: ' + res.error : res.value;
    }
</script>
