/*
 * Checks the mobile start page DefaultM: it references its Ajax proxy, and its load methods return
 * the stops BS01 to BS07 as parallel lists of IDs, route lists and HTML names. The count comes
 * back as a string. BS07 has an empty route list, yet it is still listed.
 */
using System.Linq;
using Xunit;

namespace BusMap.Tests
{
    [Collection("mobile")]
    public class MobileTests
    {
        readonly Site site;
        public MobileTests(Site site) { this.site = site; }

        const string M = "BusMapProject.BUS.GUI.MobileWebPackage.DefaultM";

        [Fact]
        public void DefaultM_lists_the_open_stops_with_their_routes()
        {
            Assert.Contains("/ajax/" + M + ".ashx", site.Get("/BUS.GUI/MobileWebPackage/DefaultM.aspx"));
            Assert.Equal("7", site.Call(M, "loadAllBusStopIndex"));
            Assert.Equal(new[] { "BS01", "BS02", "BS03", "BS04", "BS05", "BS06", "BS07" }, site.CallList(M, "loadAllBusStopID"));
            Assert.Equal(new[] { "1", "1", "1,2", "2", "2", "2", "" }, site.CallList(M, "loadAllBusStopListRouteByStop"));
            Assert.Equal("<b>BS03</b><br>Bến xe Chợ Lớn", site.CallList(M, "loadAllBusStopName")[2]);
        }
    }

    [CollectionDefinition("mobile")]
    public class MobileCollection : ICollectionFixture<Site> { }
}
