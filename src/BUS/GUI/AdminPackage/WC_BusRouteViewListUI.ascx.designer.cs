namespace BusMapProject.BUS.GUI.AdminPackage {
    
    
    /// <summary>
    /// WC_BusRouteViewListUI class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    public partial class WC_BusRouteViewListUI {
    }
}
