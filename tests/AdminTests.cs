/*
 * Checks the admin login with a right and a wrong password, the paths the public page finds after
 * update map, and the count of the share log, all through one Site shared by the "admin"
 * collection.
 */
using Xunit;

namespace BusMap.Tests
{
    [Collection("admin")]
    public class AdminTests
    {
        readonly Site site;
        public AdminTests(Site site) { this.site = site; }

        const string Login = "/BUS.GUI/AdminPackage/LoginUI.aspx";
        const string PC = "BusMapProject.BUS.GUI.PCWebPackage.DefaultU";

        [Fact]
        public void Log_in_with_the_right_password_opens_the_dashboard()
        {
            // Each field goes as name=value; a valid login ends on the dashboard's stop search.
            site.PostBack(Login, "txtUS=admin", "txtPass=admin123", "Button1=Đăng nhập");
            Assert.EndsWith("/BUS.GUI/AdminPackage/DefaultA.aspx?searchtype=stop", site.LastUrl.PathAndQuery);
        }

        [Fact]
        public void Log_in_with_a_wrong_password_stays_and_says_so()
        {
            // A wrong password leaves the browser on the login page with the error text.
            string page = site.PostBack(Login, "txtUS=admin", "txtPass=sai", "Button1=Đăng nhập");
            Assert.EndsWith(Login, site.LastUrl.AbsolutePath);
            Assert.Contains("Username hoặc password không hợp lệ.", page);
        }

        [Fact]
        public void Update_map_stores_every_kind_of_path_with_each_line_on_its_own_route()
        {
            // Update map runs before the path searches, which read what it stored.
            site.UpdateMap();
            // BS01 -> BS06: route 1 to Bến xe Chợ Lớn (BS03), then route 2; every criterion finds it
            foreach (string type in new[] { "1", "2", "3" })
            {
                // The first argument is the criterion; all three give the same change at BS03.
                string text = (string)site.Call(PC, "LoadBusStopByBS_Begin_End", type, "BS01", "BS06");
                Assert.Contains("Sau đó, lên <b>tuyến số 2 tại </b>trạm xe tại Bến xe Chợ Lớn", text);
                // One route number per stop of that path: two stops on route 1, then four on route
                // 2.
                Assert.Equal(new[] { "1", "1", "2", "2", "2", "2" }, site.CallList(PC, "LoadBusStopByBS_Begin_End_Number"));
            }
            // the two close stops are joined by a walking link
            Assert.Contains("Đi bộ đến", (string)site.Call(PC, "LoadBusStopByBS_Begin_End", "1", "BS07", "BS02"));
        }

        [Fact]
        public void Share_log_counts_each_share()
        {
            // The same ID saved twice gives one log row with a count of 2; the middle cell may
            // hold any text.
            site.Call(PC, "saveUserInfo", "10001");
            site.Call(PC, "saveUserInfo", "10001");
            string page = site.Get("/BUS.GUI/AdminPackage/DefaultA.aspx?viewtype=userlog");
            Assert.Matches("<td[^>]*>10001</td><td[^>]*>[^<]+</td><td[^>]*>2</td>", page);
        }
    }

    [CollectionDefinition("admin")]
    public class AdminCollection : ICollectionFixture<Site> { }
}
