<%@ Control Language="C#" AutoEventWireup="true" Inherits="BusMapProject.BUS.GUI.AdminPackage.WC_BusRouteEditUI" %>
<%@ Import Namespace="BusMapProject.BUS.BusinessLogic" %>
<% var r = BusRouteBL.routedetail; %>
<h3>Sửa tuyến xe buýt</h3>
<table>
    <tr><td>Số tuyến</td><td><input type="text" id="reSoTuyen" value="<%= r.nRoutenumber %>" /></td></tr>
    <tr><td>Tên tuyến</td><td><input type="text" id="reTenTuyen" size="50" value="<%= HttpUtility.HtmlAttributeEncode(r.strName) %>" /></td></tr>
    <tr><td>Loại hình hoạt động</td><td><input type="text" id="reLoaiHinh" value="<%= HttpUtility.HtmlAttributeEncode(r.strOperationtype) %>" /></td></tr>
    <tr><td>Cự ly</td><td><input type="text" id="reCuLy" value="<%= HttpUtility.HtmlAttributeEncode(r.strLength) %>" /></td></tr>
    <tr><td>Số chuyến</td><td><input type="text" id="reSoChuyen" value="<%= HttpUtility.HtmlAttributeEncode(r.strQuantity) %>" /></td></tr>
    <tr><td>Thời gian chuyến</td><td><input type="text" id="reTgChuyen" value="<%= HttpUtility.HtmlAttributeEncode(r.strTiming) %>" /></td></tr>
    <tr><td>Giãn cách</td><td><input type="text" id="reGianCach" value="<%= HttpUtility.HtmlAttributeEncode(r.strDelaytime) %>" /></td></tr>
    <tr><td>Thời gian hoạt động</td><td><input type="text" id="reTgHoatDong" value="<%= HttpUtility.HtmlAttributeEncode(r.strOperationtime) %>" /></td></tr>
    <tr><td>Loại xe</td><td><input type="text" id="reLoaiXe" value="<%= HttpUtility.HtmlAttributeEncode(r.strVehicle) %>" /></td></tr>
    <tr><td>Đơn vị đảm nhận</td><td><input type="text" id="reDonVi" size="50" value="<%= HttpUtility.HtmlAttributeEncode(r.strNote) %>" /></td></tr>
    <tr><td>Lượt đi (các kết nối ":id:id")</td><td><input type="text" id="reTurn1" value="<% foreach (var l in r.line) { %>:<%= l.LineID %><% } %>" /></td></tr>
    <tr><td>Lượt về (các kết nối ":id:id")</td><td><input type="text" id="reTurn2" value="<% foreach (var l in r.line_t2) { %>:<%= l.LineID %><% } %>" /></td></tr>
    <tr><td>Tình trạng</td><td><select id="reStatus"><option value="1">Mở</option><option value="0"<%= r.bStatus ? "" : " selected=\"selected\"" %>>Khóa</option></select></td></tr>
</table>
<p><input type="button" value="Lưu tuyến" onclick="editRoute()" /></p>
<p id="reResult"></p>
<p><a href="DefaultA.aspx?searchtype=tt&amp;viewtype=routedetailed">Chi tiết tuyến</a> | <a href="DefaultA.aspx?searchtype=tt">Danh sách tuyến</a></p>
<script type="text/javascript">
    function editRoute() {
        var f = ['reSoTuyen', 'reTenTuyen', 'reLoaiHinh', 'reCuLy', 'reSoChuyen', 'reTgChuyen', 'reGianCach', 'reTgHoatDong', 'reLoaiXe', 'reDonVi', 'reTurn1', 'reTurn2', 'reStatus'];
        for (var i = 0; i < f.length; i++) f[i] = document.getElementById(f[i]).value;
        var res = WC_BusRouteViewDetailUI.EditRoute.apply(null, f);
        document.getElementById('reResult').textContent = res.error ? 'Lỗi: ' + res.error : res.value;
    }
</script>
