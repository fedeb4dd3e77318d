<%@ Control Language="C#" AutoEventWireup="true" Inherits="BusMapProject.BUS.GUI.AdminPackage.WC_BusRouteSearchUI" %>
<h3>Tìm tuyến xe buýt</h3>
<p>Tên tuyến <input type="text" id="routeSearchName" /> <input type="button" value="Tìm" onclick="searchRoute()" /></p>
<div id="routeSearchResult"></div>
<script type="text/javascript">
    function searchRoute() {
        document.getElementById('routeSearchResult').innerHTML = DefaultA.searchbusroute(document.getElementById('routeSearchName').value).value;
    }
    // the links of the found routes, as in the route list
    function clickeditforroute(id) {
        WC_BusRouteViewListUI.load(id);
    }
    function fnChangeBusRouteStatus(id, linkid) {
        var open = document.getElementById(linkid).textContent.indexOf('Mở') >= 0;
        WC_BusRouteViewListUI.UpdateBusRouteStatus(id, open ? 0 : 1);
        searchRoute();
    }
</script>
