<%@ Page Language="C#" AutoEventWireup="true" Inherits="BusMapProject.BUS.GUI.AdminPackage.DefaultA" %>
<%@ Register TagPrefix="uc" TagName="UpdateMap" Src="WC_UpdateMapUI.ascx" %>
<%@ Register TagPrefix="uc" TagName="UserLog" Src="WC_UserLogUI.ascx" %>
<%@ Register TagPrefix="uc" TagName="RouteCreate" Src="WC_BusRouteCreateUI.ascx" %>
<%@ Register TagPrefix="uc" TagName="RouteDetail" Src="WC_BusRouteViewDetailUI.ascx" %>
<%@ Register TagPrefix="uc" TagName="RouteEdit" Src="WC_BusRouteEditUI.ascx" %>
<%@ Register TagPrefix="uc" TagName="RouteList" Src="WC_BusRouteViewListUI.ascx" %>
<%@ Register TagPrefix="uc" TagName="StopCreate" Src="WC_BusStopCreateUI.ascx" %>
<%@ Register TagPrefix="uc" TagName="StopDetail" Src="WC_BusStopViewDetailUI.ascx" %>
<%@ Register TagPrefix="uc" TagName="StopImport" Src="WC_BusStopImportResultUI.ascx" %>
<%@ Register TagPrefix="uc" TagName="StopEdit" Src="WC_BusStopEditUI.ascx" %>
<%@ Register TagPrefix="uc" TagName="ConnectionCreate" Src="WC_CreateBusStopConnectionUI.ascx" %>
<%@ Register TagPrefix="uc" TagName="ConnectionEdit" Src="WC_BusStopConnectionEditUI.ascx" %>
<%@ Register TagPrefix="uc" TagName="RouteSearch" Src="WC_BusRouteSearchUI.ascx" %>
<%@ Register TagPrefix="uc" TagName="StopSearch" Src="WC_BusStopSearchUI.ascx" %>
<%@ Register TagPrefix="uc" TagName="StopViewList" Src="WC_BusStopViewListUI.ascx" %>
<script runat="server">
    // The view shown: viewtype, else the list that searchtype names (stop list, or route list for "tt").
    string View
    {
        get { return Request.QueryString["viewtype"] ?? (Request.QueryString["searchtype"] == "tt" ? "routeviewlist" : "stoplist"); }
    }
</script>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>BusMap - Quản trị</title>
</head>
<body>
    <form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <p>
        <a href="DefaultA.aspx?searchtype=stop">Trạm xe buýt</a> |
        <a href="DefaultA.aspx?searchtype=stop&amp;viewtype=stopsearch">Tìm trạm</a> |
        <a href="DefaultA.aspx?searchtype=stop&amp;viewtype=stopcreate">Thêm trạm</a> |
        <a href="DefaultA.aspx?searchtype=stop&amp;viewtype=stopviewlist">Trạm theo tuyến</a> |
        <a href="ImportUI.aspx">Nhập trạm từ Excel</a> |
        <a href="DefaultA.aspx?viewtype=connectioncreate">Thêm kết nối</a> |
        <a href="DefaultA.aspx?viewtype=connectionedit">Sửa kết nối</a> |
        <a href="DefaultA.aspx?searchtype=tt">Tuyến xe buýt</a> |
        <a href="DefaultA.aspx?searchtype=tt&amp;viewtype=routesearch">Tìm tuyến</a> |
        <a href="DefaultA.aspx?searchtype=tt&amp;viewtype=routecreate">Thêm tuyến</a> |
        <a href="DefaultA.aspx?viewtype=updatebusmap">Cập nhật bản đồ</a> |
        <a href="DefaultA.aspx?viewtype=userlog">Lịch sử chia sẻ</a> |
        <a href="LoginUI.aspx">Đăng xuất</a>
    </p>
    <% if (View == "stoplist") { %>
    <h3>Danh sách trạm</h3>
    <div id="bslist"></div>
    <script type="text/javascript">document.getElementById('bslist').innerHTML = DefaultA.loadbslist().value;</script>
    <% } %>
    <script type="text/javascript">
        // links of the stop tables: a status link opens or locks the stop; a detail link loads the stop its view shows
        function fnChangeBusStopStatus(id, linkid) {
            var a = document.getElementById(linkid), open = a.innerHTML.indexOf('Mở') >= 0;
            var res = WC_BusStopViewListUI.UpdateBusStopStatus(id, open ? 2 : 1);
            if (res.error) { alert('Lỗi: ' + res.error); return; }
            a.innerHTML = open ? "<span style='color:red; font-weight:bold'>Khóa </span><img src=/Images/1356525985_lock.png />"
                : "<span style='color:green; font-weight:bold'>Mở </span><img src=/Images/1349458781_tick.png />";
        }
        function clickedit(id) { WC_BusStopViewListUI.load(id); }
    </script>
    <% if (View == "updatebusmap") { %><uc:UpdateMap ID="updatebusmap" runat="server" /><% } %>
    <% if (View == "userlog") { %><uc:UserLog ID="WC_UpdateMapUI1" runat="server" /><% } %>
    <% if (View == "routecreate") { %><uc:RouteCreate ID="routecreate" runat="server" /><% } %>
    <% if (View == "routedetailed") { %><uc:RouteDetail ID="routedetailed" runat="server" /><% } %>
    <% if (View == "routedetailed_enable") { %><uc:RouteEdit ID="routedetailed_enable" runat="server" /><% } %>
    <% if (View == "routeviewlist") { %><uc:RouteList ID="routeviewlist" runat="server" /><% } %>
    <% if (View == "stopcreate") { %><uc:StopCreate ID="stopcreate" runat="server" /><% } %>
    <% if (View == "stopdetailed") { %><uc:StopDetail ID="stopdetailed" runat="server" /><% } %>
    <% if (View == "stopimport") { %><uc:StopImport ID="stopimport" runat="server" /><% } %>
    <% if (View == "stopdetailed_enable") { %><uc:StopEdit ID="stopdetailed_enable" runat="server" /><% } %>
    <% if (View == "connectioncreate") { %><uc:ConnectionCreate ID="connectioncreate" runat="server" /><% } %>
    <% if (View == "connectionedit") { %><uc:ConnectionEdit ID="connectionedit" runat="server" /><% } %>
    <% if (View == "routesearch") { %><uc:RouteSearch ID="routesearch" runat="server" /><% } %>
    <% if (View == "stopsearch") { %><uc:StopSearch ID="stopsearch" runat="server" /><% } %>
    <% if (View == "stopviewlist") { %><uc:StopViewList ID="stopviewlist" runat="server" /><% } %>
    </form>
</body>
</html>
