namespace BusMapProject.BUS.GUI.AdminPackage {
    
    
    public partial class DefaultA {
        
        /// <summary>
        /// Head1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        
        /// <summary>
        /// ScriptManager1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        
        /// <summary>
        /// updatebusmap control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::BusMapProject.BUS.GUI.WC_UpdateMapUI updatebusmap;
        
        /// <summary>
        /// WC_UpdateMapUI1 control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::BusMapProject.BUS.GUI.WC_UserLogUI WC_UpdateMapUI1;
        
        /// <summary>
        /// routecreate control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::BusMapProject.BUS.GUI.AdminPackage.WC_BusRouteCreateUI routecreate;
        
        /// <summary>
        /// routedetailed control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::BusMapProject.BUS.GUI.AdminPackage.WC_BusRouteViewDetailUI routedetailed;
        
        /// <summary>
        /// routedetailed_enable control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::BusMapProject.BUS.GUI.AdminPackage.WC_BusRouteEditUI routedetailed_enable;
        
        /// <summary>
        /// routeviewlist control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::BusMapProject.BUS.GUI.AdminPackage.WC_BusRouteViewListUI routeviewlist;
        
        /// <summary>
        /// stopcreate control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::BusMapProject.BUS.GUI.AdminPackage.WC_BusStopCreateUI stopcreate;
        
        /// <summary>
        /// stopdetailed control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::BusMapProject.BUS.GUI.AdminPackage.WC_BusStopViewDetailUI stopdetailed;
        
        /// <summary>
        /// stopimport control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::BusMapProject.BUS.GUI.AdminPackage.WC_BusStopImportResultUI stopimport;
        
        /// <summary>
        /// stopdetailed_enable control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::BusMapProject.BUS.GUI.AdminPackage.WC_BusStopEditUI stopdetailed_enable;
        
        /// <summary>
        /// connectioncreate control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::BusMapProject.BUS.GUI.WC_CreateBusStopConnectionUI connectioncreate;
        
        /// <summary>
        /// connectionedit control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::BusMapProject.BUS.GUI.AdminPackage.WC_BusStopConnectionEditUI connectionedit;
        
        /// <summary>
        /// routesearch control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::BusMapProject.BUS.GUI.AdminPackage.WC_BusRouteSearchUI routesearch;
        
        /// <summary>
        /// stopsearch control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::BusMapProject.BUS.GUI.AdminPackage.WC_BusStopSearchUI stopsearch;
        
        /// <summary>
        /// stopviewlist control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::BusMapProject.BUS.GUI.AdminPackage.WC_BusStopViewListUI stopviewlist;
    }
}
