<%@ Control Language="C#" AutoEventWireup="true" Inherits="BusMapProject.BUS.GUI.WC_CreateBusStopConnectionUI" %>
<%@ Import Namespace="BusMapProject.BUS.BusinessLogic" %>
<h3>Thêm kết nối giữa hai trạm</h3>
<p>Trạm đầu<br /><select id="conBs1" onchange="showStop(1)"><option value="">-- Chọn trạm --</option>
    <% foreach (var bs in BusStopBL.bslist) { %><option value="<%= HttpUtility.HtmlAttributeEncode(bs.BusStopID) %>"><%= HttpUtility.HtmlEncode(bs.BusStopID + " - " + bs.BusStopName) %></option><% } %></select>
    <span id="conBsInfo1"></span></p>
<p>Trạm cuối<br /><select id="conBs2" onchange="showStop(2)"><option value="">-- Chọn trạm --</option>
    <% foreach (var bs in BusStopBL.bslist) { %><option value="<%= HttpUtility.HtmlAttributeEncode(bs.BusStopID) %>"><%= HttpUtility.HtmlEncode(bs.BusStopID + " - " + bs.BusStopName) %></option><% } %></select>
    <span id="conBsInfo2"></span></p>
<p>Chiều dài (m)<br /><input type="text" id="conLength" /></p>
<p>Các điểm trên đường nối (":x,y:x,y", không kể hai trạm)<br /><input type="text" id="conPoints" size="60" /></p>
<p><input type="button" value="Thêm kết nối" onclick="addConnection()" /></p>
<p id="conResult"></p>
<script type="text/javascript">
    function showStop(n) {
        var info = document.getElementById('conBsInfo' + n), id = document.getElementById('conBs' + n).value;
        if (id == '') { info.textContent = ''; return; }
        WC_CreateBusStopConnectionUI.load(id);
        var d = [];
        for (var t = 1; t <= 5; t++) d.push(WC_CreateBusStopConnectionUI.LoadBusStopDetailType(t).value);
        info.textContent = d[0] + ' - ' + d[1] + ': (' + d[2] + ', ' + d[3] + '), ' + (d[4] == '1' ? 'Mở' : d[4] == '2' ? 'Khóa' : 'Đã xóa');
    }
    function addConnection() {
        var res = WC_CreateBusStopConnectionUI.AddNewConnection(document.getElementById('conBs1').value, document.getElementById('conBs2').value,
            document.getElementById('conLength').value, document.getElementById('conPoints').value);
        document.getElementById('conResult').textContent = res.error ? 'Lỗi: ' + res.error : res.value;
    }
</script>
