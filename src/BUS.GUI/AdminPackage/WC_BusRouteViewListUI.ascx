<%@ Control Language="C#" AutoEventWireup="true" Inherits="BusMapProject.BUS.GUI.AdminPackage.WC_BusRouteViewListUI" %>
<h3>Danh sách tuyến xe buýt</h3>
<div id="routelist"><%= BusMapProject.BUS.BusinessLogic.BusRouteBL.loadTable() %></div>
<script type="text/javascript">
    // the detail link: load the route, then its link opens the routedetailed view
    function clickeditforroute(id) {
        WC_BusRouteViewListUI.load(id);
    }
    // the status link: open a locked route, lock an open one, and show the list again
    function fnChangeBusRouteStatus(id, linkid) {
        var open = document.getElementById(linkid).textContent.indexOf('Mở') >= 0;
        WC_BusRouteViewListUI.UpdateBusRouteStatus(id, open ? 0 : 1);
        setTimeout(function () { location.reload(); }, 0);
    }
</script>
