/*
 * Drives the dashboard's stop connection and bus route views through their page URLs and the Ajax
 * proxy calls of their classes, checking the message each call answers and what later views,
 * searches and the public path search read back. One test adds a connection from BS06 to BS08 and
 * edits it, one checks the two refusals of a new route number, and one builds route 50 on the
 * connections between BS01 and BS07. All three share one Site through the "adminroute" collection,
 * so a connection added by one test is still there for the others, and they run one at a time in
 * an order xunit picks.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace BusMap.Tests
{
    // Connections between stops and bus routes on the dashboard. The connections they add:
    // a one-way connection to the locked stop BS08, and a route over new connections BS01 <-> BS07 (so that
    // update map makes no walking link of them).
    [Collection("adminroute")]
    public class AdminRouteTests
    {
        /// <summary>
        /// Given by xunit from the collection fixture: the same instance for every test in
        /// "adminroute", made once before the first of them.
        /// </summary>
        readonly Site site;
        public AdminRouteTests(Site site) { this.site = site; }

        const string Dashboard = "/BUS.GUI/AdminPackage/DefaultA.aspx";
        /// <summary>
        /// Full type names, as in the /ajax/&lt;name&gt;.ashx URLs the pages are checked to
        /// include; the Ajax handler looks the class up by that full name and answers 404 when it
        /// finds none.
        /// </summary>
        const string ConnCreate = "BusMapProject.BUS.GUI.WC_CreateBusStopConnectionUI";
        const string ConnEdit = "BusMapProject.BUS.GUI.AdminPackage.WC_BusStopConnectionEditUI";
        const string RouteCreate = "BusMapProject.BUS.GUI.AdminPackage.WC_BusRouteCreateUI";
        const string RouteList = "BusMapProject.BUS.GUI.AdminPackage.WC_BusRouteViewListUI";
        const string RouteDetail = "BusMapProject.BUS.GUI.AdminPackage.WC_BusRouteViewDetailUI";
        const string Admin = "BusMapProject.BUS.GUI.AdminPackage.DefaultA";
        const string PC = "BusMapProject.BUS.GUI.PCWebPackage.DefaultU";

        /// <summary>
        /// Decoded so that the assertions can hold plain Vietnamese text whether or not the page
        /// writes some characters as HTML entities.
        /// </summary>
        string Page(string query)
        {
            return WebUtility.HtmlDecode(site.Get(Dashboard + query));
        }

        [Fact]
        public void Connection_is_created_then_edited_and_read_back()
        {
            // The view is opened first, as a browser would before using its proxy; the URL shows
            // the page registered this class for Ajax.
            Assert.Contains("/ajax/" + ConnCreate + ".ashx", Page("?viewtype=connectioncreate"));
            site.Call(ConnCreate, "load", "BS08");
            // another admin's stop in between leaves this one's as it was
            site.AsOtherUser(() => site.Call(ConnCreate, "load", "BS01"));
            // Type 2 answers the name of the stop loaded above (BS08), not that of BS01, which was
            // loaded only in the other user's session.
            Assert.Equal("Nhà thờ Đức Bà", site.Call(ConnCreate, "LoadBusStopDetailType", 2));
            // An empty points string here, and an empty distance in the next call, each give the
            // same refusal, and nothing is added.
            Assert.Equal("Chưa chọn điểm kết nối", site.Call(ConnCreate, "AddNewConnection", "BS06", "BS08", "6500", ""));
            Assert.Equal("Chưa chọn điểm kết nối", site.Call(ConnCreate, "AddNewConnection", "BS06", "BS08", "", ":106.66,10.77"));
            Assert.Equal("Thêm mới một liên kết thành công", site.Call(ConnCreate, "AddNewConnection", "BS06", "BS08", "6500", ":106.66,10.77"));
            // The same pair in the same direction a second time is refused.
            Assert.Equal("Thêm mới một liên kết thất bại", site.Call(ConnCreate, "AddNewConnection", "BS06", "BS08", "6500", ":106.66,10.77"));

            // CheckLine takes the later stop first: called with BS08 and BS06, it answers the id
            // of the connection just added from BS06 to BS08.
            string id = (string)site.Call(RouteCreate, "CheckLine", "BS08", "BS06");
            Assert.Contains("/ajax/" + ConnEdit + ".ashx", Page("?viewtype=connectionedit"));
            // The stored line is the first stop's point, then the points given (":106.66,10.77"),
            // then the last stop's point; type 3 answers it with each point led by ':'.
            Assert.Equal(":106.6385,10.7675:106.66,10.77:106.699,10.7798", site.Call(ConnEdit, "LoadLineContent", id, 3));
            Assert.Equal("Chỉnh sửa liên kết thành công",
                site.Call(ConnEdit, "EditConnection", id, "BS06", "BS08", "7000", ":106.65,10.772:106.69,10.778"));
            // After the edit, type 1 gives the start stop and type 4 the distance, 7000 in place
            // of 6500.
            Assert.Equal("BS06", site.Call(ConnEdit, "LoadLineContent", id, 1));
            Assert.Equal("7000", site.Call(ConnEdit, "LoadLineContent", id, 4));
            // LoadX and LoadY take no id and answer for this same connection: the two end stops'
            // points around the two edited middle points, four values in order.
            Assert.Equal(new[] { "106.6385", "106.65", "106.69", "106.699" }, site.CallList(ConnEdit, "LoadX"));
            Assert.Equal(new[] { "10.7675", "10.772", "10.778", "10.7798" }, site.CallList(ConnEdit, "LoadY"));
        }

        [Fact]
        public void Route_number_must_be_a_number_not_yet_taken()
        {
            // "5x" fails the number check; "1" is an existing route number; neither call adds the
            // route, as the route list shows.
            Assert.Equal("Số tuyến xe phải là số", site.Call(RouteCreate, "addRoute", "5x", "Tuyến thử", "", "", "", "", "", "", "", "", "", ""));
            Assert.Equal("Số trạm xe đã bị trùng", site.Call(RouteCreate, "addRoute", "1", "Tuyến thử", "", "", "", "", "", "", "", "", "", ""));
            Assert.DoesNotContain("Tuyến thử", Page("?searchtype=tt"));
        }

        [Fact]
        public void Route_created_with_both_turns_is_found_locked_edited_and_carries_a_path()
        {
            Assert.Equal("Thêm mới một liên kết thành công", site.Call(ConnCreate, "AddNewConnection", "BS01", "BS07", "430", ":106.6965,10.7712"));
            Assert.Equal("Thêm mới một liên kết thành công", site.Call(ConnCreate, "AddNewConnection", "BS07", "BS01", "430", ":106.6965,10.7712"));

            // the stops picked one after another give each turn's connections
            Assert.Contains("/ajax/" + RouteCreate + ".ashx", Page("?searchtype=tt&viewtype=routecreate"));
            // BS07 is among the stops the create view offers to pick.
            Assert.Contains("BS07", site.CallList(RouteCreate, "loadAllBusStopInfo"));
            // go is the connection from BS01 to BS07 and back the one from BS07 to BS01, since
            // CheckLine takes the later stop first.
            string go = (string)site.Call(RouteCreate, "CheckLine", "BS07", "BS01"), back = (string)site.Call(RouteCreate, "CheckLine", "BS01", "BS07");
            // With no connection between the two stops the answer is "donothing" rather than an
            // id.
            Assert.Equal("donothing", site.Call(RouteCreate, "CheckLine", "BS02", "BS07"));
            // The last two arguments are the outward and return turns, each a list of connection
            // ids with every id led by ':', here one connection per turn.
            Assert.Equal("Thêm tuyến xe mới thành công", site.Call(RouteCreate, "addRoute", "50", "Bến Thành - Công viên 23/9", "Phổ thông", "0,4 km",
                "60 chuyến/ngày", "5 phút", "20 phút", "06:00 - 18:00", "30 chỗ", "HTX 50", ":" + go, ":" + back));

            // found by search, then locked from the list
            string found = WebUtility.HtmlDecode((string)site.Call(Admin, "searchbusroute", "23/9"));
            // The row's id is the value UpdateBusRouteStatus and load take, whereas EditRoute
            // below is given the route number 50.
            string id = Regex.Match(found, @"<td id=(\d+) onclick=clickeditforroute\(this.id\)>").Groups[1].Value;
            Assert.Contains("Bến Thành - Công viên 23/9", found);
            // Status 0 locks the route; the list then shows "Khóa" in that route's status cell,
            // and LoadStatus below answers "False".
            site.Call(RouteList, "UpdateBusRouteStatus", int.Parse(id), 0);
            Assert.Matches("id='status" + id + "'[^>]*><span[^>]*>Khóa", Page("?searchtype=tt"));

            // its detail, as the list's link opens it
            site.Call(RouteList, "load", int.Parse(id));
            string detail = Page("?searchtype=tt&viewtype=routedetailed");
            Assert.Contains("<td>Thời gian chuyến</td><td>5 phút</td>", detail);
            Assert.Contains("<td>Giãn cách</td><td>20 phút</td>", detail);
            Assert.Equal("False", site.Call(RouteDetail, "LoadStatus"));
            // Loadbs 1 and 2 give the ends, BS01 then BS07. In the return turn's y values asserted
            // next, 10.77 is BS07's, and 10.7712 is the middle point of the connection from BS07
            // to BS01, followed by BS01's 10.7724.
            Assert.Equal(new[] { "BS01", "BS07" }, new[] { (string)site.Call(RouteDetail, "Loadbs", 1), (string)site.Call(RouteDetail, "Loadbs", 2) });
            // the return turn's points: its first stop, then each connection's points from stop to stop
            Assert.Equal(new[] { "10.77", "10.77", "10.7712", "10.7724" }, site.CallList(RouteDetail, "LoadY", 2));

            // edited and opened again
            Assert.Contains("id=\"reTurn2\" value=\":" + back + "\"", Page("?searchtype=tt&viewtype=routedetailed_enable"));
            // The interval changes from 20 to 15 minutes and the last argument "1" opens the
            // locked route again, so the search row below shows "Mở".
            Assert.Equal("Đã chỉnh sửa tuyến xe thành công", site.Call(RouteDetail, "EditRoute", 50, "Bến Thành - Công viên 23/9 (mới)", "Phổ thông", "0,4 km",
                "60 chuyến/ngày", "5 phút", "15 phút", "06:00 - 18:00", "30 chỗ", "HTX 50", ":" + go, ":" + back, "1"));
            // the detail and the edit view, reached again, show what was stored
            Assert.Contains("<td>Giãn cách</td><td>15 phút</td>", Page("?searchtype=tt&viewtype=routedetailed"));
            Assert.Contains("id=\"reGianCach\" value=\"15 phút\"", Page("?searchtype=tt&viewtype=routedetailed_enable"));
            Assert.Matches("Công viên 23/9 \\(mới\\)</td>\n<td><a [^>]*><span[^>]*>Mở", WebUtility.HtmlDecode((string)site.Call(Admin, "searchbusroute", "(mới)")));

            // after update map the public site finds a path on it: route 50 to Bến Thành, then route 1
            site.UpdateMap();
            // The first argument "2" picks one search criterion. The answer names route 50 for the
            // first leg, from BS07.
            Assert.Contains("tuyến số 50", (string)site.Call(PC, "LoadBusStopByBS_Begin_End", "2", "BS07", "BS03"));
            // It takes no arguments and answers for the path found by the call before, one route
            // number per stop: route 50 once, then route 1 three times.
            Assert.Equal(new[] { "50", "1", "1", "1" }, site.CallList(PC, "LoadBusStopByBS_Begin_End_Number"));
        }
    }

    /// <summary>
    /// Ties the "adminroute" tests to one shared Site, apart from the fixtures of the other
    /// collections.
    /// </summary>
    [CollectionDefinition("adminroute")]
    public class AdminRouteCollection : ICollectionFixture<Site> { }
}
