/*
 * Exercises the desktop page Default.aspx and its two Ajax classes, DefaultU and WC_CaptureUI. The
 * facts cover a path search with a change of route, a pair with no path, stop search by name, the
 * routes tab, the map capture and the contact form. Most getters return what the previous call
 * stored in the session, so each fact calls them in order, and AsOtherUser shows that another
 * session's calls leave that state alone. One fact stops the database process with Site.Without,
 * and the mail fact reuses MailTests.AssertMailed.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace BusMap.Tests
{
    [Collection("pcsite")]
    public class PcSiteTests
    {
        readonly Site site;
        public PcSiteTests(Site site) { this.site = site; }

        const string Page = "/BUS.GUI/PCWebPackage/Default.aspx";
        const string U = "BusMapProject.BUS.GUI.PCWebPackage.DefaultU";
        const string Capture = "BusMapProject.BUS.GUI.PCWebPackage.WC_CaptureUI";

        [Fact]
        public void Find_path_with_a_change_of_route_lists_its_stops_and_points()
        {
            // Both path facts call UpdateMap, so either can run first; it runs only once per Site.
            site.UpdateMap();
            string page = site.Get(Page);
            Assert.Contains("/ajax/" + U + ".ashx", page);
            // The page must reference both proxies, since the capture tab's getters are methods of
            // WC_CaptureUI.
            Assert.Contains("/ajax/" + Capture + ".ashx", page);
            Assert.Equal(new[] { "BS01", "BS02", "BS03", "BS04", "BS05", "BS06", "BS07" }, site.CallList(U, "loadAllBusStopID"));

            // Type "2" from BS01 to BS06 gives a path that boards route 1 and later changes to
            // route 2.
            string text = (string)site.Call(U, "LoadBusStopByBS_Begin_End", "2", "BS01", "BS06");
            Assert.Contains("Lên <b>tuyến số 1 </b>ở trạm xe tại Bến Thành", text);
            Assert.Contains("Sau đó, lên <b>tuyến số 2 tại </b>", text);
            // another user's search in between leaves this user's path as it was
            site.AsOtherUser(() => site.Call(U, "LoadBusStopDetailByName", "Chợ"));
            Assert.Equal(6, site.Call(U, "LoadBusStopByBS_Begin_End_Index"));
            Assert.Equal(new[] { "BS01", "BS02", "BS03", "BS04", "BS05", "BS06" }, site.CallList(U, "LoadBusStopByBS_Begin_End_ID"));
            // Index 2 is BS03, the stop where routes 1 and 2 meet.
            Assert.Equal("1,2", site.CallList(U, "LoadBusStopByBS_Begin_End_RouteList")[2]);

            site.Call(U, "LoadBusPathByBusStop", "2", "BS01", "BS06");
            string[] x = site.CallList(U, "loadPoint_CoorX"), y = site.CallList(U, "loadPoint_CoorY");
            // The count getter must agree with the array length; the ends are BS01's and BS06's
            // coordinates, as in the mobile test.
            Assert.Equal(x.Length, site.Call(U, "loadPoint_Index"));
            Assert.Equal(new[] { "106.6981", "10.7724" }, new[] { x[0], y[0] });
            Assert.Equal(new[] { "106.6385", "10.7675" }, new[] { x[x.Length - 1], y[y.Length - 1] });
        }

        [Fact]
        public void A_pair_with_no_path_says_so_and_lists_no_stops()
        {
            site.UpdateMap();
            // BS08 is locked: update map gives it no path
            Assert.Equal("Không tìm thấy tuyến đường bạn cần tìm.", site.Call(U, "LoadBusStopByBS_Begin_End", "1", "BS01", "BS08"));
            // The failed search leaves the count at 0 and the ID list empty, not the previous
            // path's stops.
            Assert.Equal(0, site.Call(U, "LoadBusStopByBS_Begin_End_Index"));
            Assert.Empty(site.CallList(U, "LoadBusStopByBS_Begin_End_ID"));
        }

        [Fact]
        public void Stop_search_finds_the_open_stops_by_name_with_their_routes()
        {
            // Three stops match; their route lists line up by index with the IDs read next, so
            // "1,2" belongs to BS03.
            Assert.Equal(new[] { "1", "1,2", "2" }, site.CallList(U, "LoadBusStopDetailByName", "Chợ"));
            Assert.Equal(3, site.Call(U, "LoadBusStopByBS_Begin_End_Index"));
            Assert.Equal(new[] { "BS02", "BS03", "BS04" }, site.CallList(U, "LoadBusStopByBS_Begin_End_ID"));
            Assert.Equal("<b>BS03</b><br>Bến xe Chợ Lớn", site.CallList(U, "LoadBusStopByBS_Begin_End_Name")[1]);
            // the locked stop is not found
            Assert.Empty(site.CallList(U, "LoadBusStopDetailByName", "Nhà thờ"));
            // A search with no match also clears the count to 0.
            Assert.Equal(0, site.Call(U, "LoadBusStopByBS_Begin_End_Index"));
            // with the database down the search finds nothing, and fails no more
            site.Without("sql", () => Assert.Empty(site.CallList(U, "LoadBusStopDetailByName", "Chợ")));
        }

        [Fact]
        public void Routes_tab_shows_a_route_with_its_details_stops_and_points()
        {
            // Its result is not checked; it fills the name and ID lists read next.
            site.Call(U, "loadAllBusRoute");
            Assert.Equal(new[] { "1. Bến Thành - Bến xe Chợ Lớn", "2. Công viên Đầm Sen - Bến xe Chợ Lớn" }, site.CallList(U, "loadAllBusRoute_RouteName"));
            Assert.Equal(new[] { "1", "2" }, site.CallList(U, "loadAllBusRoute_RouteID"));

            // After the load, route 1's number, name, trip count and headway each come from a
            // separate getter.
            site.Call(U, "loadBusRouteByRouteID", "1");
            Assert.Equal("1", site.Call(U, "BusRoute_SoTuyen"));
            Assert.Equal("Bến Thành - Bến xe Chợ Lớn", site.Call(U, "BusRoute_TenTuyen"));
            Assert.Equal("180 chuyến/ngày", site.Call(U, "BusRoute_SoChuyen"));
            Assert.Equal("5 - 10 phút", site.Call(U, "BusRoute_GianCach"));

            // The call answers null and stores route 1's stops for the getters below; the other
            // session then loads route 2 in between.
            Assert.Null(site.Call(U, "loadBusStop_ByRouteID", "1"));
            // another user's route in between leaves this user's stops and points as they were
            site.AsOtherUser(() => site.Call(U, "loadBusStop_ByRouteID", "2"));
            // Route 1 runs through BS01, BS02 and BS03; index 2 of the longitudes is BS03's.
            Assert.Equal(new[] { "BS01", "BS02", "BS03" }, site.CallList(U, "loadBusStopByRoute_ID"));
            Assert.Equal("106.6513", site.CallList(U, "loadBusStopByRouteID_CoorX")[2]);

            // The same pattern holds for the route's drawn points, stored by one call and read
            // back after another session's call.
            Assert.Null(site.Call(U, "loadBusRoute_ByRouteID", "1"));
            site.AsOtherUser(() => site.Call(U, "loadBusRoute_ByRouteID", "2"));
            string[] x = site.CallList(U, "loadBusRoute_CoorX");
            Assert.Equal(9, x.Length); // the first stop, the 7 points of lines 1 and 2, the last stop
            // The first and last points are the end stops: BS01's longitude, and BS03's, the same
            // value as index 2 above.
            Assert.Equal(new[] { "106.6981", "106.6513" }, new[] { x[0], x[8] });
        }

        [Fact]
        public void Capture_keeps_a_copy_of_the_map_that_the_site_serves_on_the_capture_tab()
        {
            // User 20001 captures the site's own map image with a directions text and a title; the
            // capture tab then shows the copy.
            site.Call(U, "TakePicture", "20001", site.Url + "/Images/map.png", "Lên <b>tuyến số 1 </b>ở trạm xe tại Bến Thành", "Đi Chợ Lớn");
            string page = site.Get(Page + "?tab=capture");
            // another user's capture and capture tab in between are that user's own
            site.AsOtherUser(() => { site.Call(U, "TakePicture", "20002", site.Url + "/Images/map.png", "Lên <b>tuyến số 2 </b>", "Đi Đầm Sen"); site.Get(Page + "?tab=capture"); });
            // The copy's path is taken from the img tag, relative to the site root; an empty match
            // means the tab showed no capture for 20001.
            string file = Regex.Match(page, "<img id='capture' src='../../(fb-pics-shared/20001[^']*\\.png)'").Groups[1].Value;
            Assert.NotEqual("", file);
            using (var web = new WebClient())
                Assert.Equal(web.DownloadData(site.Url + "/Images/map.png"), web.DownloadData(site.Url + "/" + file));
            // The getters return this session's file and texts, not the other user's 20002
            // capture.
            Assert.Equal(file, site.Call(Capture, "getImgAddress"));
            Assert.Equal("Lên <b>tuyến số 1 </b>ở trạm xe tại Bến Thành", site.Call(Capture, "getDivDuongDi"));
            Assert.Equal("Đi Chợ Lớn", site.Call(Capture, "getDivTieuDe"));
        }

        [Fact]
        public void Contact_form_sends_the_question_to_the_mail_stand_in()
        {
            // The page embeds the contact address in single quotes, as a script value.
            Assert.Contains("'contact@busmap.example'", site.Get(Page));
            Assert.Equal(true, site.Call(U, "SendingMail", "binh@example.com", "contact@busmap.example", "Trần Thị Bình", "Tuyến số 2 có chạy Chủ nhật không?"));
            MailTests.AssertMailed(site, "Trần Thị Bình", "binh@example.com", "Tuyến số 2 có chạy Chủ nhật không?");
            // the question goes to the site's contact address, whatever address the call names
            Assert.Equal(true, site.Call(U, "SendingMail", "binh@example.com", "ban@example.com", "Trần Thị Bình", "Tuyến số 1 có chạy ban đêm không?"));
            MailTests.AssertMailed(site, "Trần Thị Bình", "binh@example.com", "Tuyến số 1 có chạy ban đêm không?");
        }
    }

    [CollectionDefinition("pcsite")]
    public class PcSiteCollection : ICollectionFixture<Site> { }
}
