/*
 * Drives the mobile pages ResultM, SearchM and ShareM over HTTP. Each fact loads a page to check
 * that it references its Ajax proxy, then calls the page's methods through Site.Call. Many
 * getters, such as LoadBusStopByBS_Begin_End_Index or loadPoint_CoorX, take no arguments and
 * return what the previous call stored in the same session, so the order of calls matters.
 * AsOtherUser calls in between show that this state belongs to each session. The path fact calls
 * UpdateMap first.
 */
using Xunit;

namespace BusMap.Tests
{
    [Collection("mobilesite")]
    public class MobileSiteTests
    {
        readonly Site site;
        public MobileSiteTests(Site site) { this.site = site; }

        const string Pages = "/BUS.GUI/MobileWebPackage/";
        /// <summary>
        /// Site.Call posts to "/ajax/" + type name + ".ashx", the same URL each page must
        /// reference.
        /// </summary>
        const string R = "BusMapProject.BUS.GUI.MobileWebPackage.ResultM";
        const string S = "BusMapProject.BUS.GUI.MobileWebPackage.SearchM";
        const string Sh = "BusMapProject.BUS.GUI.MobileWebPackage.ShareM";

        [Fact]
        public void ResultM_shows_the_path_of_the_pair_DefaultM_passes_on()
        {
            // Paths between stops exist only after update map has stored them; UpdateMap does
            // nothing after its first run on this Site.
            site.UpdateMap();
            Assert.Contains("/ajax/" + R + ".ashx", site.Get(Pages + "ResultM.aspx?start=BS01&end=BS06&type=2"));
            // Type "2" with BS01 and BS06 asks for the stored path, whose directions board route 1
            // and then change to route 2.
            string text = (string)site.Call(R, "LoadBusStopByBS_Begin_End", "2", "BS01", "BS06");
            Assert.StartsWith("Lên <b>tuyến số 1 </b>ở trạm xe tại Bến Thành", text);
            Assert.Contains("Sau đó, lên <b>tuyến số 2 tại </b>trạm xe tại Bến xe Chợ Lớn", text);
            // The six stops BS01 to BS06 on the path; this count and the lists below are read from
            // what the previous call stored.
            Assert.Equal(6, site.Call(R, "LoadBusStopByBS_Begin_End_Index"));
            Assert.Equal(new[] { "BS01", "BS02", "BS03", "BS04", "BS05", "BS06" }, site.CallList(R, "LoadBusStopByBS_Begin_End_ID"));
            // Index 2 is BS03, the stop served by both routes, where the change happens.
            Assert.Equal("1,2", site.CallList(R, "LoadBusStopByBS_Begin_End_RouteList")[2]);
            // the points: the start stop, the shape of each line, the end stop
            site.Call(R, "LoadBusPathByBusStop", "2", "BS01", "BS06");
            // 18 points in all: index 0 holds BS01's coordinates, index 17 holds BS06's, and the
            // lines' shape points lie between them.
            Assert.Equal(18, site.Call(R, "loadPoint_Index"));
            string[] xs = site.CallList(R, "loadPoint_CoorX"), ys = site.CallList(R, "loadPoint_CoorY");
            Assert.Equal(new[] { "106.6981", "10.7724", "106.6385", "10.7675" }, new[] { xs[0], ys[0], xs[17], ys[17] });
            // a pair with no path says so
            Assert.Equal("Không tìm thấy tuyến đường bạn cần tìm.", site.Call(R, "LoadBusStopByBS_Begin_End", "1", "BS01", "BS08"));
            Assert.Equal(0, site.Call(R, "LoadBusStopByBS_Begin_End_Index"));
        }

        [Fact]
        public void ResultM_finds_open_stops_by_name()
        {
            // Each matching stop's route list comes back; the IDs and names of the same matches
            // are then read from the session, lined up by index.
            Assert.Equal(new[] { "1", "1,2", "2" }, site.CallList(R, "LoadBusStopDetailByName", "Chợ"));
            Assert.Equal(new[] { "BS02", "BS03", "BS04" }, site.CallList(R, "LoadBusStopByBS_Begin_End_ID"));
            Assert.Equal("<b>BS03</b><br>Bến xe Chợ Lớn", site.CallList(R, "LoadBusStopByBS_Begin_End_Name")[1]);
            // the locked stop is not found
            Assert.Empty(site.CallList(R, "LoadBusStopDetailByName", "Đức Bà"));
            Assert.Equal(0, site.Call(R, "LoadBusStopByBS_Begin_End_Index"));
        }

        [Fact]
        public void SearchM_lists_the_routes_and_shows_a_routes_details()
        {
            Assert.Contains("/ajax/" + S + ".ashx", site.Get(Pages + "SearchM.aspx"));
            // Its result is not checked; it fills the name and ID lists that the next two getters
            // return.
            site.Call(S, "loadAllBusRoute");
            Assert.Equal(new[] { "1. Bến Thành - Bến xe Chợ Lớn", "2. Công viên Đầm Sen - Bến xe Chợ Lớn" }, site.CallList(S, "loadAllBusRoute_RouteName"));
            Assert.Equal(new[] { "1", "2" }, site.CallList(S, "loadAllBusRoute_RouteID"));
            // Route 2 is loaded in this session; the other session's load of route 1 must not
            // change what the BusRoute_ getters return here.
            site.Call(S, "loadBusRouteByRouteID", "2");
            // another user's route in between leaves this user's route as it was
            site.AsOtherUser(() => site.Call(S, "loadBusRouteByRouteID", "1"));
            Assert.Equal("2", site.Call(S, "BusRoute_SoTuyen"));
            Assert.Equal("Công viên Đầm Sen - Bến xe Chợ Lớn", site.Call(S, "BusRoute_TenTuyen"));
            Assert.Equal("120 chuyến/ngày", site.Call(S, "BusRoute_SoChuyen"));
            Assert.Equal("10 - 15 phút", site.Call(S, "BusRoute_GianCach"));
            Assert.StartsWith("Bến xe Chợ Lớn - Nguyễn Chí Thanh", (string)site.Call(S, "BusRoute_LuotVe"));
        }

        [Fact]
        public void ShareM_shows_what_ResultM_captured_and_counts_each_share()
        {
            // User 20001's capture stores a copy of the image at the URL, plus the directions and
            // title texts, for ShareM to show in this session.
            site.Call(R, "TakePicture", "20001", site.Url + "/Images/map.png", "Lên <b>tuyến số 1</b>", "Từ Bến Thành đến Chợ An Đông");
            // another user's capture and share page in between are that user's own
            site.AsOtherUser(() => { site.Call(R, "TakePicture", "20002", site.Url + "/Images/map.png", "Lên <b>tuyến số 2</b>", "Đi Đầm Sen"); site.Get(Pages + "ShareM.aspx"); });
            string page = site.Get(Pages + "ShareM.aspx");
            Assert.Contains("/ajax/" + Sh + ".ashx", page);
            string img = (string)site.Call(Sh, "getImgAddress");
            // The copy sits under fb-pics-shared and is named from the user ID, an optional minus,
            // digits and .png.
            Assert.Matches("^fb-pics-shared/20001-?[0-9]+\\.png$", img);
            Assert.Contains("<img id='capture' src='../../" + img + "'", page);
            // The served copy must match the source image as read back through the site.
            Assert.Equal(site.Get("/Images/map.png"), site.Get("/" + img));
            Assert.Equal("Lên <b>tuyến số 1</b>", site.Call(Sh, "getDivDuongDi"));
            Assert.Equal("Từ Bến Thành đến Chợ An Đông", site.Call(Sh, "getDivTieuDe"));
            // Sharing twice as 20001 must show as a count of 2 on that user's row in the admin
            // user log.
            site.Call(Sh, "saveUserInfo", "20001");
            site.Call(Sh, "saveUserInfo", "20001");
            Assert.Matches("<td[^>]*>20001</td><td[^>]*>[^<]+</td><td[^>]*>2</td>", site.Get("/BUS.GUI/AdminPackage/DefaultA.aspx?viewtype=userlog"));
        }
    }

    [CollectionDefinition("mobilesite")]
    public class MobileSiteCollection : ICollectionFixture<Site> { }
}
