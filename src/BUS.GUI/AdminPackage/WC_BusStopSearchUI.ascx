<%@ Control Language="C#" AutoEventWireup="true" Inherits="BusMapProject.BUS.GUI.AdminPackage.WC_BusStopSearchUI" %>
<h3>Tìm trạm</h3>
<p>Tên trạm <input type="text" id="txtSearchStop" /> <input type="button" id="btnSearchStop" value="Tìm" onclick="searchStop()" /></p>
<div id="stopsearchresult"></div>
<script type="text/javascript">
    function searchStop() {
        var res = DefaultA.searchbusstop(document.getElementById('txtSearchStop').value);
        document.getElementById('stopsearchresult').innerHTML = res.error ? 'Lỗi: ' + res.error : res.value;
    }
</script>
