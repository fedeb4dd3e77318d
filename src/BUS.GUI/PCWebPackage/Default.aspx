<%@ Page Language="C#" AutoEventWireup="true" Inherits="BusMapProject.BUS.GUI.PCWebPackage.DefaultU" %>
<%@ Register TagPrefix="uc" TagName="Capture" Src="WC_CaptureUI.ascx" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>BusMap</title>
    <script src="<%= System.Configuration.ConfigurationManager.AppSettings["FacebookScript"] %>"></script>
</head>
<body>
    <form id="form1" runat="server">
    <h2>Bản đồ xe buýt Thành phố Hồ Chí Minh</h2>
    <asp:Panel ID="pn_tabmenutd" runat="server" style="display:none"><asp:ImageButton ID="td" runat="server" ImageUrl="~/Images/blank.png" AlternateText="Tìm đường" OnClientClick="showTab('td'); return false;" /> Tìm đường</asp:Panel>
    <asp:Panel ID="pn_tabmenutd_hover" runat="server"><asp:ImageButton ID="td_hover" runat="server" ImageUrl="~/Images/blank.png" AlternateText="Tìm đường" OnClientClick="showTab('td'); return false;" /> <b>Tìm đường</b></asp:Panel>
    <asp:Panel ID="pn_tabmenutt" runat="server"><asp:ImageButton ID="tt" runat="server" ImageUrl="~/Images/blank.png" AlternateText="Tuyến xe buýt" OnClientClick="showTab('tt'); return false;" /> Tuyến xe buýt</asp:Panel>
    <asp:Panel ID="pn_tabmenutt_hover" runat="server" style="display:none"><asp:ImageButton ID="tt_hover" runat="server" ImageUrl="~/Images/blank.png" AlternateText="Tuyến xe buýt" OnClientClick="showTab('tt'); return false;" /> <b>Tuyến xe buýt</b></asp:Panel>

    <div id="tabtd">
        <h3>Tìm đường</h3>
        <p>Điểm đi <select id="start"></select> Điểm đến <select id="end"></select>
            Tiêu chí <select id="type">
                <option value="1">Qua ít trạm nhất</option>
                <option value="2">Ít đổi tuyến nhất</option>
                <option value="3">Đường ngắn nhất</option>
            </select>
            <input type="button" id="btnFind" value="Tìm đường" onclick="findPath()" /></p>
        <div id="duongdi"></div>
        <table id="pathstops" border="1"></table>
        <p id="pathpoints"></p>
        <p id="capturebox" style="display:none">Tiêu đề <input type="text" id="txtTieuDe" />
            <input type="button" id="btnCapture" value="Chụp bản đồ" onclick="takePicture()" /> <span id="captureresult"></span></p>
        <h3>Tìm trạm</h3>
        <p>Tên trạm <input type="text" id="txtStop" /> <input type="button" id="btnStop" value="Tìm trạm" onclick="searchStop()" /></p>
        <table id="foundstops" border="1"></table>
        <h3>Các trạm</h3>
        <table id="stops" border="1"><tr><th>Trạm</th><th>Tuyến</th><th>Tọa độ</th></tr></table>
    </div>

    <div id="tabtt" style="display:none">
        <h3>Tuyến xe buýt</h3>
        <p><select id="route"></select> <input type="button" id="btnRoute" value="Xem tuyến" onclick="showRoute()" /></p>
        <table id="routedetail" border="1"></table>
        <p id="routemsg"></p>
        <table id="routestops" border="1"></table>
        <p id="routepoints"></p>
    </div>

    <div id="capturetab" style="display:none">
        <uc:Capture ID="tabcapture" runat="server" />
        <p><input type="button" id="btnShare" value="Chia sẻ lên Facebook" onclick="share()" /> <span id="shareresult"></span></p>
    </div>

    <h3>Liên hệ</h3>
    <p>Họ tên <input type="text" id="txtName" /> Email <input type="text" id="txtEmail" /></p>
    <p>Câu hỏi<br /><textarea id="txtQuestion" rows="4" cols="60"></textarea></p>
    <p><input type="button" id="btnSend" value="Gửi" onclick="sendMail()" /> <span id="mailresult"></span></p>
    </form>
    <script type="text/javascript">
        function show(id, on) { document.getElementById(id).style.display = on ? '' : 'none'; }
        function showTab(tab) {
            show('tabtd', tab == 'td'); show('tabtt', tab == 'tt'); show('capturetab', tab == 'capture');
            show('<%= pn_tabmenutd.ClientID %>', tab != 'td'); show('<%= pn_tabmenutd_hover.ClientID %>', tab == 'td');
            show('<%= pn_tabmenutt.ClientID %>', tab != 'tt'); show('<%= pn_tabmenutt_hover.ClientID %>', tab == 'tt');
        }
        function fill(table, head, rows) {
            var t = document.getElementById(table);
            t.innerHTML = '';
            if (rows.length == 0) return;
            var h = t.insertRow(-1);
            for (var j = 0; j < head.length; j++) h.insertCell(-1).innerHTML = '<b>' + head[j] + '</b>';
            for (var i = 0; i < rows.length; i++) {
                var r = t.insertRow(-1);
                for (var j = 0; j < rows[i].length; j++) r.insertCell(-1).innerHTML = rows[i][j];
            }
        }
        function points(xs, ys, kinds) {
            var s = [];
            for (var i = 0; i < xs.length; i++) s.push(xs[i] + ', ' + ys[i] + (kinds && kinds[i] == '2' ? ' (đi bộ)' : ''));
            return s.join('<br>');
        }

        // the open stops, offered as start and end
        var n = parseInt(DefaultU.loadAllBusStopIndex().value, 10);
        var ids = DefaultU.loadAllBusStopID().value, names = DefaultU.loadAllBusStopName().value;
        var xs = DefaultU.loadAllBusStopCoorX().value, ys = DefaultU.loadAllBusStopCoorY().value;
        var routes = DefaultU.loadAllBusStopListRouteByStop().value;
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
            var type = document.getElementById('type').value, s = document.getElementById('start').value, e = document.getElementById('end').value;
            document.getElementById('duongdi').innerHTML = DefaultU.LoadBusStopByBS_Begin_End(type, s, e).value;
            var k = DefaultU.LoadBusStopByBS_Begin_End_Index().value, rows = [];
            var id = DefaultU.LoadBusStopByBS_Begin_End_ID().value, name = DefaultU.LoadBusStopByBS_Begin_End_Name().value;
            var x = DefaultU.LoadBusStopByBS_Begin_End_CoorX().value, y = DefaultU.LoadBusStopByBS_Begin_End_CoorY().value;
            var list = DefaultU.LoadBusStopByBS_Begin_End_RouteList().value, num = DefaultU.LoadBusStopByBS_Begin_End_Number().value;
            for (var i = 0; i < k; i++) rows.push([name[i], num[i], list[i], x[i] + ', ' + y[i]]);
            fill('pathstops', ['Trạm', 'Đi tuyến', 'Các tuyến qua trạm', 'Tọa độ'], rows);
            var p = '';
            if (k > 0) {
                DefaultU.LoadBusPathByBusStop(type, s, e);
                p = '<b>Đường đi (' + DefaultU.loadPoint_Index().value + ' điểm)</b><br>' +
                    points(DefaultU.loadPoint_CoorX().value, DefaultU.loadPoint_CoorY().value, DefaultU.loadPoint_RouteType().value);
            }
            document.getElementById('pathpoints').innerHTML = p;
            show('capturebox', k > 0);
        }

        function searchStop() {
            var list = DefaultU.LoadBusStopDetailByName(document.getElementById('txtStop').value).value;
            var k = DefaultU.LoadBusStopByBS_Begin_End_Index().value, rows = [];
            var name = DefaultU.LoadBusStopByBS_Begin_End_Name().value;
            var x = DefaultU.LoadBusStopByBS_Begin_End_CoorX().value, y = DefaultU.LoadBusStopByBS_Begin_End_CoorY().value;
            for (var i = 0; i < k; i++) rows.push([name[i], list[i], x[i] + ', ' + y[i]]);
            fill('foundstops', ['Trạm', 'Tuyến', 'Tọa độ'], rows);
            if (k == 0) document.getElementById('foundstops').innerHTML = '<tr><td>Không có kết quả phù hợp</td></tr>';
        }

        // the routes tab
        DefaultU.loadAllBusRoute();
        var rnames = DefaultU.loadAllBusRoute_RouteName().value, rids = DefaultU.loadAllBusRoute_RouteID().value;
        for (var i = 0; i < rids.length; i++) document.getElementById('route').options.add(new Option(rnames[i], rids[i]));

        function showRoute() {
            var id = document.getElementById('route').value;
            DefaultU.loadBusRouteByRouteID(id);
            var f = [['Số tuyến', 'SoTuyen'], ['Tên tuyến', 'TenTuyen'], ['Loại hình hoạt động', 'LoaiHinhHoatDong'], ['Cự ly', 'CuLy'],
                ['Số chuyến', 'SoChuyen'], ['Thời gian chuyến', 'ThoiGianChuyen'], ['Giãn cách', 'GianCach'],
                ['Thời gian hoạt động', 'ThoiGianHoatDong'], ['Loại xe', 'LoaiXe'], ['Ghi chú', 'GhiChu'], ['Lượt đi', 'LuotDi'], ['Lượt về', 'LuotVe']];
            var rows = [];
            for (var i = 0; i < f.length; i++) {
                rows.push([f[i][0], DefaultU['BusRoute_' + f[i][1]]().value]);
            }
            fill('routedetail', ['Thông tin tuyến', ''], rows);
            var msg = DefaultU.loadBusStop_ByRouteID(id).value || '';
            var name = DefaultU.loadBusStopByRoute_Name().value, x = DefaultU.loadBusStopByRouteID_CoorX().value, y = DefaultU.loadBusStopByRouteID_CoorY().value;
            rows = [];
            if (!msg) for (var i = 0; i < name.length; i++) rows.push([name[i], x[i] + ', ' + y[i]]);
            fill('routestops', ['Trạm (lượt đi)', 'Tọa độ'], rows);
            var msg2 = DefaultU.loadBusRoute_ByRouteID(id).value || '';
            document.getElementById('routemsg').innerHTML = msg + ' ' + msg2;
            document.getElementById('routepoints').innerHTML = msg2 ? '' :
                '<b>Đường đi của tuyến</b><br>' + points(DefaultU.loadBusRoute_CoorX().value, DefaultU.loadBusRoute_CoorY().value);
        }

        // capture: a copy of the site's map image with the directions and a title, then the capture tab
        function takePicture() {
            FB.login(function (r) {
                var res = DefaultU.TakePicture(r.authResponse.userID, location.protocol + '//' + location.host + '/Images/map.png',
                    document.getElementById('duongdi').innerHTML, document.getElementById('txtTieuDe').value);
                if (res.error) document.getElementById('captureresult').innerHTML = 'Lỗi: ' + res.error;
                else location.href = 'Default.aspx?tab=capture';
            });
        }
        function share() {
            FB.login(function (r) {
                var res = DefaultU.saveUserInfo(r.authResponse.userID);
                document.getElementById('shareresult').innerHTML = res.error ? 'Lỗi: ' + res.error : 'Đã chia sẻ.';
            });
        }

        function sendMail() {
            var res = DefaultU.SendingMail(document.getElementById('txtEmail').value, '<%= System.Configuration.ConfigurationManager.AppSettings["ContactAddress"] %>',
                document.getElementById('txtName').value, document.getElementById('txtQuestion').value);
            document.getElementById('mailresult').innerHTML = res.value ? 'Thư của bạn đã được gửi.' : 'Lỗi: ' + res.error;
        }

        if (/[?&]tab=capture/.test(location.search)) showTab('capture');
    </script>
</body>
</html>
