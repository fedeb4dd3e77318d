<%@ Page Language="C#" AutoEventWireup="true" Inherits="BusMapProject.BUS.GUI.MobileWebPackage.SearchM" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width" />
    <title>BusMap - Tra cứu tuyến</title>
</head>
<body>
    <form id="Form2" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <p>
        <asp:ImageButton ID="td" runat="server" ImageUrl="/Images/blank.png" AlternateText="Tìm đường" ToolTip="Tìm đường" OnClientClick="location.href='DefaultM.aspx'; return false;" /> Tìm đường
        <asp:ImageButton ID="td_hover" runat="server" ImageUrl="/Images/blank.png" AlternateText="Tìm đường" Visible="false" />
        <asp:ImageButton ID="tt" runat="server" ImageUrl="/Images/blank.png" AlternateText="Tra cứu tuyến" Visible="false" />
        <asp:ImageButton ID="tt_hover" runat="server" ImageUrl="/Images/blank.png" AlternateText="Tra cứu tuyến" ToolTip="Tra cứu tuyến" OnClientClick="loadRoutes(); return false;" /> <b>Tra cứu tuyến</b>
    </p>
    <h3>Các tuyến xe buýt</h3>
    <ul id="routes"></ul>
    <table id="detail" border="1"></table>
    <p><a href="DefaultM.aspx">Trang chủ</a> | <a href="ContactM.aspx">Liên hệ</a></p>
    </form>
    <script type="text/javascript">
        var fields = [['SoTuyen', 'Số tuyến'], ['TenTuyen', 'Tên tuyến'], ['LoaiHinhHoatDong', 'Loại hình hoạt động'], ['CuLy', 'Cự ly'],
            ['SoChuyen', 'Số chuyến'], ['ThoiGianChuyen', 'Thời gian chuyến'], ['GianCach', 'Giãn cách'], ['ThoiGianHoatDong', 'Thời gian hoạt động'],
            ['LoaiXe', 'Loại xe'], ['GhiChu', 'Ghi chú'], ['LuotDi', 'Lượt đi'], ['LuotVe', 'Lượt về']];
        function loadRoutes() {
            SearchM.loadAllBusRoute();
            var names = SearchM.loadAllBusRoute_RouteName().value, ids = SearchM.loadAllBusRoute_RouteID().value;
            var list = document.getElementById('routes');
            list.innerHTML = '';
            for (var i = 0; i < ids.length; i++) {
                var a = document.createElement('a');
                a.href = '#';
                a.textContent = names[i];
                a.onclick = (function (id) { return function () { showRoute(id); return false; }; })(ids[i]);
                list.appendChild(document.createElement('li')).appendChild(a);
            }
        }
        function showRoute(id) {
            SearchM.loadBusRouteByRouteID(id);
            var table = document.getElementById('detail');
            while (table.rows.length > 0) table.deleteRow(0);
            for (var i = 0; i < fields.length; i++) {
                var row = table.insertRow(-1);
                row.insertCell(-1).textContent = fields[i][1];
                row.insertCell(-1).textContent = SearchM['BusRoute_' + fields[i][0]]().value;
            }
        }
        loadRoutes();
    </script>
</body>
</html>
