<%@ Page Language="C#" AutoEventWireup="true" Inherits="BusMapProject.BUS.GUI.MobileWebPackage.ResultM" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width" />
    <title>BusMap - Kết quả</title>
    <script src="<%= System.Configuration.ConfigurationManager.AppSettings["FacebookScript"] %>"></script>
</head>
<body>
    <form id="Form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <h3 id="tieude"></h3>
    <div id="duongdi"></div>
    <h4>Các trạm</h4>
    <table id="stops" border="1"><tr><th>Trạm</th><th>Đi tuyến</th><th>Các tuyến qua trạm</th><th>Tọa độ</th></tr></table>
    <h4>Các điểm của đường đi</h4>
    <ol id="points"></ol>
    <p><input type="button" value="Chụp và chia sẻ" onclick="capture()" /> <span id="captureresult"></span></p>
    <h4>Tìm trạm</h4>
    <p><input type="text" id="txtBusStop" /> <input type="button" value="Tìm" onclick="findStop()" /></p>
    <table id="found" border="1"><tr><th>Trạm</th><th>Các tuyến</th><th>Tọa độ</th></tr></table>
    <p><a href="DefaultM.aspx">Trang chủ</a> | <a href="SearchM.aspx">Tra cứu tuyến</a></p>
    </form>
    <script type="text/javascript">
        function q(name) {
            var m = new RegExp('[?&]' + name + '=([^&]*)').exec(location.search);
            return m ? decodeURIComponent(m[1].replace(/\+/g, ' ')) : '';
        }
        function label(name) { return name.replace(/<[^>]*>/g, ' ').replace(/\s+/g, ' ').replace(/^ | $/g, ''); }
        var start = q('start'), end = q('end'), type = q('type');
        var criteria = { '1': 'Qua ít trạm nhất', '2': 'Ít đổi tuyến nhất', '3': 'Đường ngắn nhất' };
        document.getElementById('duongdi').innerHTML = ResultM.LoadBusStopByBS_Begin_End(type, start, end).value;
        var n = ResultM.LoadBusStopByBS_Begin_End_Index().value;
        var names = ResultM.LoadBusStopByBS_Begin_End_Name().value, numbers = ResultM.LoadBusStopByBS_Begin_End_Number().value;
        var routes = ResultM.LoadBusStopByBS_Begin_End_RouteList().value;
        var xs = ResultM.LoadBusStopByBS_Begin_End_CoorX().value, ys = ResultM.LoadBusStopByBS_Begin_End_CoorY().value;
        var table = document.getElementById('stops');
        for (var i = 0; i < n; i++) {
            var row = table.insertRow(-1);
            row.insertCell(-1).innerHTML = names[i];
            row.insertCell(-1).innerHTML = numbers[i];
            row.insertCell(-1).innerHTML = routes[i];
            row.insertCell(-1).innerHTML = xs[i] + ', ' + ys[i];
        }
        document.getElementById('tieude').innerHTML = 'Từ ' + (n > 0 ? label(names[0]) : start) + ' đến ' +
            (n > 0 ? label(names[n - 1]) : end) + ' (' + (criteria[type] || criteria['3']) + ')';
        if (n > 0) {
            ResultM.LoadBusPathByBusStop(type, start, end);
            var m = ResultM.loadPoint_Index().value;
            var px = ResultM.loadPoint_CoorX().value, py = ResultM.loadPoint_CoorY().value, pt = ResultM.loadPoint_RouteType().value;
            var points = document.getElementById('points');
            for (var j = 0; j < m; j++) {
                var li = document.createElement('li');
                li.innerHTML = px[j] + ', ' + py[j] + (pt[j] == '2' ? ' (đi bộ)' : ' (xe buýt)');
                points.appendChild(li);
            }
        }
        function findStop() {
            var routes = ResultM.LoadBusStopDetailByName(document.getElementById('txtBusStop').value).value;
            var k = ResultM.LoadBusStopByBS_Begin_End_Index().value;
            var names = ResultM.LoadBusStopByBS_Begin_End_Name().value;
            var xs = ResultM.LoadBusStopByBS_Begin_End_CoorX().value, ys = ResultM.LoadBusStopByBS_Begin_End_CoorY().value;
            var found = document.getElementById('found');
            while (found.rows.length > 1) found.deleteRow(1);
            for (var i = 0; i < k; i++) {
                var row = found.insertRow(-1);
                row.insertCell(-1).innerHTML = names[i];
                row.insertCell(-1).innerHTML = routes[i];
                row.insertCell(-1).innerHTML = xs[i] + ', ' + ys[i];
            }
            if (k == 0) found.insertRow(-1).insertCell(-1).innerHTML = 'Không tìm thấy trạm.';
        }
        function capture() {
            FB.login(function (r) {
                var res = ResultM.TakePicture(r.authResponse.userID, location.protocol + '//' + location.host + '/Images/map.png',
                    document.getElementById('duongdi').innerHTML, document.getElementById('tieude').innerHTML);
                if (res.error) document.getElementById('captureresult').innerHTML = 'Lỗi: ' + res.error;
                else location.href = 'ShareM.aspx';
            });
        }
    </script>
</body>
</html>
