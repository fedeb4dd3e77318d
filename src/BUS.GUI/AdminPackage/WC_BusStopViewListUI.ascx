<%@ Control Language="C#" AutoEventWireup="true" Inherits="BusMapProject.BUS.GUI.AdminPackage.WC_BusStopViewListUI" %>
<h3>Trạm theo tuyến</h3>
<p>Tuyến
    <select id="selRoute">
    <% foreach (var r in BusMapProject.BUS.BusinessLogic.BusRouteBL.loadRouteList()) { %>
        <option value="<%= r.nRouteID %>">Tuyến số <%= r.nRoutenumber %> - <%: r.strName %></option>
    <% } %>
    </select>
    <input type="button" id="btnRouteStops" value="Xem trạm" onclick="loadRouteStops()" /></p>
<div id="routestops"></div>
<script type="text/javascript">
    function loadRouteStops() {
        var res = WC_BusStopViewListUI.LoadBusStopByBRID(parseInt(document.getElementById('selRoute').value, 10));
        document.getElementById('routestops').innerHTML = res.error ? 'Lỗi: ' + res.error : res.value;
    }
</script>
