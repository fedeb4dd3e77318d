/*
 * Exposes bus-route lookups to client script through the Ajax library's [AjaxMethod] calls. Data
 * moves in two steps: a loader call asks BusRouteBL to fill its static members, and later calls
 * read those members back one field at a time. The results live in static BusRouteBL state rather
 * than in the request. A reader therefore returns whatever the latest loader call in the process
 * left there, so the client must call the matching loader first.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Ajax;
using BusMapProject.BUS.BusinessLogic;
using BusMapProject.BUS.DataTransferObject;
using BusMapProject.BUS.DataAccess;
using System.Data.SqlClient;



namespace BusMapProject.BUS.GUI.MobileWebPackage
{
    public partial class SearchM : System.Web.UI.Page
    {
        /// <summary>
        /// Registering the page type on each load is what lets the client-side proxy reach the
        /// [AjaxMethod] members below.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //Ajax Method
            Utility.RegisterTypeForAjax(typeof(SearchM));
        }
        [AjaxMethod]
        public void loadAllBusRoute()
        {
            string strmessage = "";
            // The error text returned through strmessage is not passed back to the client, so a
            // failed load shows only through the values the reader calls return.
            BusRouteBL.ViewAllBusRouteDetailBL(ref strmessage);
        }

        [AjaxMethod]
        public Array loadAllBusRoute_RouteName()
        {
            // Returns the names left by the latest loadAllBusRoute call; loadAllBusRoute_RouteID
            // reads the matching IDs from the same static state.
            return BusRouteBL.arrBusRouteName.ToArray();
        }
        [AjaxMethod]
        public Array loadAllBusRoute_RouteID()
        {
            return BusRouteBL.arrBusRouteID.ToArray();
        }
        [AjaxMethod]
        public void loadBusRouteByRouteID(string strRouteID)
        {
            string strmessage = "";
            BusRouteBL.ViewBusRouteDetailByIDBL(ref strmessage, strRouteID);
        }

        [AjaxMethod]
        public string BusRoute_TenTuyen()
        {
            // Each BusRoute_ getter reads one field of the route loaded by loadBusRouteByRouteID;
            // if _BusRoute is null, the access throws NullReferenceException.
            return BusRouteBL._BusRoute.TenTuyen;
        }
        [AjaxMethod]
        public string BusRoute_SoTuyen()
        {
            return BusRouteBL._BusRoute.SoTuyen;
        }
        [AjaxMethod]
        public string BusRoute_LoaiHinhHoatDong()
        {
            return BusRouteBL._BusRoute.LoaiHinhHoatDong;
        }
        [AjaxMethod]
        public string BusRoute_CuLy()
        {
            return BusRouteBL._BusRoute.CuLy;
        }
        [AjaxMethod]
        public string BusRoute_SoChuyen()
        {
            return BusRouteBL._BusRoute.SoChuyen;
        }
        [AjaxMethod]
        public string BusRoute_ThoiGianChuyen()
        {
            return BusRouteBL._BusRoute.ThoiGianChuyen;
        }
        [AjaxMethod]
        public string BusRoute_GianCach()
        {
            return BusRouteBL._BusRoute.GianCach;
        }
        [AjaxMethod]
        public string BusRoute_ThoiGianHoatDong()
        {
            return BusRouteBL._BusRoute.ThoiGianHoatDong;
        }
        [AjaxMethod]
        public string BusRoute_LoaiXe()
        {
            return BusRouteBL._BusRoute.LoaiXe;
        }
        [AjaxMethod]
        public string BusRoute_GhiChu()
        {
            return BusRouteBL._BusRoute.GhiChu;
        }
        [AjaxMethod]
        public string BusRoute_LuotDi()
        {
            return BusRouteBL._BusRoute.LuotDi;
        }
        [AjaxMethod]
        public string BusRoute_LuotVe()
        {
            return BusRouteBL._BusRoute.LuotVe;
        }

    }
}
