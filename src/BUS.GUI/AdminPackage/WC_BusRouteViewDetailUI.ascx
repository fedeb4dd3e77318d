<%@ Control Language="C#" AutoEventWireup="true" Inherits="BusMapProject.BUS.GUI.AdminPackage.WC_BusRouteViewDetailUI" %>
<%@ Import Namespace="BusMapProject.BUS.BusinessLogic" %>
<% var r = BusRouteBL.routedetail; %>
<h3>Chi tiết tuyến xe buýt</h3>
<table border="1">
    <tr><td>Số tuyến</td><td><%= r.nRoutenumber %></td></tr>
    <tr><td>Tên tuyến</td><td><%= HttpUtility.HtmlEncode(r.strName) %></td></tr>
    <tr><td>Loại hình hoạt động</td><td><%= HttpUtility.HtmlEncode(r.strOperationtype) %></td></tr>
    <tr><td>Cự ly</td><td><%= HttpUtility.HtmlEncode(r.strLength) %></td></tr>
    <tr><td>Số chuyến</td><td><%= HttpUtility.HtmlEncode(r.strQuantity) %></td></tr>
    <tr><td>Thời gian chuyến</td><td><%= HttpUtility.HtmlEncode(r.strTiming) %></td></tr>
    <tr><td>Giãn cách</td><td><%= HttpUtility.HtmlEncode(r.strDelaytime) %></td></tr>
    <tr><td>Thời gian hoạt động</td><td><%= HttpUtility.HtmlEncode(r.strOperationtime) %></td></tr>
    <tr><td>Loại xe</td><td><%= HttpUtility.HtmlEncode(r.strVehicle) %></td></tr>
    <tr><td>Đơn vị đảm nhận</td><td><%= HttpUtility.HtmlEncode(r.strNote) %></td></tr>
    <tr><td>Lượt đi</td><td><%= HttpUtility.HtmlEncode(r.strTurn1) %></td></tr>
    <tr><td>Lượt về</td><td><%= HttpUtility.HtmlEncode(r.strTurn2) %></td></tr>
    <tr><td>Tình trạng</td><td id="rdStatus"></td></tr>
    <tr><td>Trạm đầu - trạm cuối</td><td id="rdStops"></td></tr>
</table>
<h4>Đường đi lượt đi</h4>
<p id="rdPoints1"></p>
<h4>Đường đi lượt về</h4>
<p id="rdPoints2"></p>
<p><a href="DefaultA.aspx?searchtype=tt&amp;viewtype=routedetailed_enable">Sửa tuyến</a> | <a href="DefaultA.aspx?searchtype=tt">Danh sách tuyến</a></p>
<script type="text/javascript">
    (function () {
        var status = WC_BusRouteViewDetailUI.LoadStatus().value;
        document.getElementById('rdStatus').textContent = status == 'True' ? 'Mở' : 'Khóa';
        var first = WC_BusRouteViewDetailUI.Loadbs(1), last = WC_BusRouteViewDetailUI.Loadbs(2);
        document.getElementById('rdStops').textContent = first.error ? 'Tuyến chưa có lộ trình' : first.value + ' - ' + last.value;
        if (!WC_BusRouteViewDetailUI.LoadMap().value) return;
        // the points of each turn, in order (a point shared by two connections once)
        for (var t = 1; t <= 2; t++) {
            var xs = WC_BusRouteViewDetailUI.LoadX(t).value, ys = WC_BusRouteViewDetailUI.LoadY(t).value, s = [];
            for (var i = 0; i < xs.length; i++)
                if (i == 0 || xs[i] != xs[i - 1] || ys[i] != ys[i - 1]) s.push('(' + xs[i] + ', ' + ys[i] + ')');
            document.getElementById('rdPoints' + t).textContent = s.join(' → ');
        }
    })();
</script>
