/*
 * Drives the dashboard's stop views (create, list, detail, edit, search and a route's stops) and
 * the mobile page's stop list through their pages and Ajax proxies, checking each answer and what
 * later calls read back. The Ids helper pulls stop IDs out of the HTML tables the search and list
 * calls return, so that ordered lists can be compared. The tests share one Site through the
 * "adminstops" collection and use different new IDs (BS30, BS40, BS50), so any order of running
 * leaves each test's stops as it expects.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace BusMap.Tests
{
    // The stop views of the dashboard. Each test makes its own stops; the sample ones are only read.
    [Collection("adminstops")]
    public class AdminStopTests
    {
        readonly Site site;
        public AdminStopTests(Site site) { this.site = site; }

        const string Dashboard = "/BUS.GUI/AdminPackage/DefaultA.aspx";
        const string A = "BusMapProject.BUS.GUI.AdminPackage.DefaultA";
        const string Create = "BusMapProject.BUS.GUI.AdminPackage.WC_BusStopCreateUI";
        const string List = "BusMapProject.BUS.GUI.AdminPackage.WC_BusStopViewListUI";
        const string Detail = "BusMapProject.BUS.GUI.AdminPackage.WC_BusStopViewDetailUI";
        const string M = "BusMapProject.BUS.GUI.MobileWebPackage.DefaultM";

        // the stop IDs of one of the BL's stop tables, in order
        static string[] Ids(string table)
        {
            // Every cell with exactly that style whose text starts with BS, in page order, with
            // repeats kept: a table of rows BS02 then BS03 gives ["BS02", "BS03"].
            return Regex.Matches(table, "<td style=color:#333>(BS[^<]*)</td>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        [Fact]
        public void Stop_added_and_the_answers_for_a_taken_id_taken_coordinates_and_too_long_values()
        {
            string page = site.Get(Dashboard + "?searchtype=stop&viewtype=stopcreate");
            // The page registers the create class for Ajax, and its script calls AddNewBusStop.
            Assert.Contains("/ajax/" + Create + ".ashx", page);
            Assert.Contains("WC_BusStopCreateUI.AddNewBusStop(", page);
            // Coordinates go as one "x,y" string.
            Assert.Equal("Thêm trạm thành công", site.Call(Create, "AddNewBusStop", "BS30", "Trạm mới", "106.71,10.81"));
            // The ID list and the X and Y lists run in parallel, so BS30's index in the first one
            // finds its coordinates in the others.
            int i = System.Array.IndexOf(site.CallList(Create, "loadAllBusStopInfo"), "BS30");
            Assert.Equal("106.71", site.CallList(Create, "loadAllBusStopCoorX")[i]);
            Assert.Equal("10.81", site.CallList(Create, "loadAllBusStopCoorY")[i]);

            // Each refusal is tested on its own: a taken ID, BS01's coordinates, an ID of 11
            // characters against a limit of 10, and a name of 51 against a limit of 50.
            Assert.Equal("Trạm BS30 đã tồn tại", site.Call(Create, "AddNewBusStop", "BS30", "Trạm khác", "106.72,10.82"));
            Assert.Equal("Trạm BS31 trùng tọa độ", site.Call(Create, "AddNewBusStop", "BS31", "Trạm khác", "106.6981,10.7724"));
            Assert.Equal("Mã trạm dài quá 10 kí tự", site.Call(Create, "AddNewBusStop", "BS31234567X", "Trạm khác", "106.72,10.82"));
            Assert.Equal("Tên trạm dài quá 50 kí tự", site.Call(Create, "AddNewBusStop", "BS31", new string('a', 51), "106.72,10.82"));
            // None of the refused BS31 calls added the stop.
            Assert.DoesNotContain("BS31", site.CallList(Create, "loadAllBusStopInfo"));
        }

        [Fact]
        public void Stop_edited_through_its_detail_and_edit_views()
        {
            site.Call(Create, "AddNewBusStop", "BS40", "Trạm sửa", "106.73,10.83");
            site.Call(List, "load", "BS40");    // the detail link of the stop list
            Assert.Contains("WC_BusStopViewListUI.LoadBusStopDetailType(", site.Get(Dashboard + "?viewtype=stopdetailed"));
            // Types 1 to 5 answer ID, name, x, y and status; a new stop has status "1".
            Assert.Equal(new[] { "BS40", "Trạm sửa", "106.73", "10.83", "1" }, Enumerable.Range(1, 5).Select(t => (string)site.Call(List, "LoadBusStopDetailType", t)));

            Assert.Contains("WC_BusStopViewDetailUI.UpdateBusStop(", site.Get(Dashboard + "?viewtype=stopdetailed_enable"));
            // The arguments are ID, name, "x,y" and status; these first two calls are refused and
            // change nothing.
            Assert.Equal("Tên trạm dài quá 50 kí tự", site.Call(Detail, "UpdateBusStop", "BS40", new string('a', 51), "106.73,10.83", 4));
            Assert.Equal("Trạm BS40trùng tọa độ với trạm BS01", site.Call(Detail, "UpdateBusStop", "BS40", "Trạm sửa", "106.6981,10.7724", 4));
            Assert.Equal("Chỉnh sửa trạm thành công", site.Call(Detail, "UpdateBusStop", "BS40", "Trạm đã sửa", "106.74,10.84", 4));
            // status 4 kept it open
            string found = (string)site.Call(A, "searchbusstop", "Trạm đã sửa");
            Assert.Equal(new[] { "BS40" }, Ids(found));
            Assert.Contains("Mở", found);
            // The detail is loaded again after the edit and shows the new x.
            site.Call(List, "load", "BS40");
            Assert.Equal("106.74", site.Call(List, "LoadBusStopDetailType", 3));
        }

        [Fact]
        public void Stop_locked_from_the_stop_list_leaves_the_public_stop_list()
        {
            site.Call(Create, "AddNewBusStop", "BS50", "Trạm khóa", "106.75,10.85");
            // The mobile page is requested before its proxy is called, as a browser would, and
            // again before the second read at 383.
            site.Get("/BUS.GUI/MobileWebPackage/DefaultM.aspx");
            Assert.Contains("BS50", site.CallList(M, "loadAllBusStopID"));

            Assert.Contains("fnChangeBusStopStatus", site.Get(Dashboard + "?searchtype=stop"));
            // Status 2 locks the stop; the dashboard's stop list then shows "Khóa" in its status
            // cell.
            site.Call(List, "UpdateBusStopStatus", "BS50", 2);
            Assert.Matches("id='statusBS50'[^>]*><span[^>]*>Khóa", (string)site.Call(A, "loadbslist"));
            site.Get("/BUS.GUI/MobileWebPackage/DefaultM.aspx");
            // A locked stop no longer appears among the public stop IDs.
            Assert.DoesNotContain("BS50", site.CallList(M, "loadAllBusStopID"));
        }

        [Fact]
        public void Search_by_name_lists_every_stop_whose_name_holds_it()
        {
            Assert.Contains("DefaultA.searchbusstop(", site.Get(Dashboard + "?searchtype=stop&viewtype=stopsearch"));
            // A part of a name matches anywhere in it: the three stops whose names hold "Chợ", in
            // ID order.
            Assert.Equal(new[] { "BS02", "BS03", "BS04" }, Ids((string)site.Call(A, "searchbusstop", "Chợ")));
            // The locked sample stop still appears in the admin search, marked as locked.
            Assert.Contains("Khóa", (string)site.Call(A, "searchbusstop", "Nhà thờ"));
        }

        [Fact]
        public void Route_stops_listed_in_order_both_turns()
        {
            string page = site.Get(Dashboard + "?searchtype=stop&viewtype=stopviewlist");
            Assert.Contains("<option value=\"2\">Tuyến số 2 - ", page);
            // Route 2's outward turn runs BS06 to BS03 and its return turn BS03 back to BS06, so
            // BS03 appears twice, once at the end of a turn and once at the start of the next.
            Assert.Equal(new[] { "BS06", "BS05", "BS04", "BS03", "BS03", "BS04", "BS05", "BS06" }, Ids((string)site.Call(List, "LoadBusStopByBRID", 2)));
            Assert.Equal(new[] { "BS01", "BS02", "BS03", "BS03", "BS02", "BS01" }, Ids((string)site.Call(List, "LoadBusStopByBRID", 1)));
        }
    }

    /// <summary>
    /// Ties the "adminstops" tests to one shared Site.
    /// </summary>
    [CollectionDefinition("adminstops")]
    public class AdminStopCollection : ICollectionFixture<Site> { }
}
