<%@ Page Language="C#" AutoEventWireup="true" Inherits="BusMapProject.BUS.GUI.MobileWebPackage.DefaultM" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width" />
    <title>BusMap</title>
</head>
<body>
    <form id="Form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <h3>Tìm đường xe buýt</h3>
    <p>Điểm đi<br /><select id="start"></select></p>
    <p>Điểm đến<br /><select id="end"></select></p>
    <p>Tiêu chí<br />
        <select id="type">
            <option value="1">Qua ít trạm nhất</option>
            <option value="2">Ít đổi tuyến nhất</option>
            <option value="3">Đường ngắn nhất</option>
        </select></p>
    <p><input type="button" value="Tìm đường" onclick="findPath()" /></p>
    <h4>Các trạm</h4>
    <table id="stops" border="1"><tr><th>Trạm</th><th>Tuyến</th><th>Tọa độ</th></tr></table>
    <p><a href="SearchM.aspx">Tra cứu tuyến</a> | <a href="ContactM.aspx">Liên hệ</a></p>
    </form>
    <script type="text/javascript">
        var n = parseInt(DefaultM.loadAllBusStopIndex().value, 10);
        var ids = DefaultM.loadAllBusStopID().value, names = DefaultM.loadAllBusStopName().value;
        var xs = DefaultM.loadAllBusStopCoorX().value, ys = DefaultM.loadAllBusStopCoorY().value;
        var routes = DefaultM.loadAllBusStopListRouteByStop().value;
        var table = document.getElementById('stops');
        for (var i = 0; i < n; i++) {
            var row = table.insertRow(-1);
            row.insertCell(-1).innerHTML = names[i];
            row.insertCell(-1).innerHTML = routes[i];
            row.insertCell(-1).innerHTML = xs[i] + ', ' + ys[i];
            var label = names[i].replace(/<[^>]*>/g, ' ');
            document.getElementById('start').options.add(new Option(label, ids[i]));
            document.getElementById('end').options.add(new Option(label, ids[i]));
        }
        function findPath() {
            location.href = 'ResultM.aspx?start=' + encodeURIComponent(document.getElementById('start').value) +
                '&end=' + encodeURIComponent(document.getElementById('end').value) + '&type=' + document.getElementById('type').value;
        }
    </script>
</body>
</html>
