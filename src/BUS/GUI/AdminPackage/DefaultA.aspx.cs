/*
 * Admin page whose Ajax methods expose bus stop and route searches from BusStopBL and BusRouteBL.
 * They also expose the virtual-route begin and end stops and coordinates held in UpdateMapBL's
 * static lists, each getter returning a fresh array copy. The remaining methods drive
 * recalculation: clearing old results through ResultDA, rerunning UpdateMapBL.NavigateAll, or both
 * after passing distance and travel-time strings to CreateWalkingRouteBL.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BusMapProject.BUS.BusinessLogic;
using BusMapProject.BUS.DataAccess;

namespace BusMapProject.BUS.GUI.AdminPackage
{
    public partial class DefaultA : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Registers this page's Ajax.AjaxMethod members so client script can call them.
            Ajax.Utility.RegisterTypeForAjax(typeof(DefaultA));
        }

        [Ajax.AjaxMethod]
        public string loadbslist()
        {
            return BusStopBL.loadTable();
        }
        [Ajax.AjaxMethod]
        public string searchbusstop(string s)
        {
            return BusStopBL.searchByName(s);
        }
        [Ajax.AjaxMethod]
        public string searchbusroute(string s)
        {
            return BusRouteBL.searchByName(s);
        }
        [Ajax.AjaxMethod]
        public void addnewbs(string s)
        {
        }

        [Ajax.AjaxMethod]
        public System.Array LoadVirtualRoute_BSBegin()
        {
            return UpdateMapBL.arrVirtualRoute_BSBegin.ToArray();
        }
        [Ajax.AjaxMethod]
        public static System.Array LoadVirtualRoute_BSEnd()
        {
            return UpdateMapBL.arrVirtualRoute_BSEnd.ToArray();
        }
        [Ajax.AjaxMethod]
        public static System.Array LoadVirtualRoute_BSEnd_CoorX()
        {
            return UpdateMapBL.arrVirtualRoute_BSEnd_CoorX.ToArray();
        }
        [Ajax.AjaxMethod]
        public static System.Array LoadVirtualRoute_BSEnd_CoorY()
        {
            return UpdateMapBL.arrVirtualRoute_BSEnd_CoorY.ToArray();
        }
        [Ajax.AjaxMethod]
        public static System.Array LoadVirtualRoute_BSBegin_CoorX()
        {
            return UpdateMapBL.arrVirtualRoute_BSBegin_CoorX.ToArray();
        }
        [Ajax.AjaxMethod]
        public static System.Array LoadVirtualRoute_BSBegin_CoorY()
        {
            return UpdateMapBL.arrVirtualRoute_BSBegin_CoorY.ToArray();
        }
        [Ajax.AjaxMethod]
        public static int LoadVirtualRoute_Index()
        {
            // The count comes from the begin-stop list alone, so it describes the other five
            // arrays only while UpdateMapBL keeps all six lists the same length.
            return UpdateMapBL.arrVirtualRoute_BSBegin.ToArray().Count();
        }

        [Ajax.AjaxMethod]
        public static void Delete()
        {
            ResultDA resultDA = new ResultDA();
            resultDA.DELETE_OLD_RESULT();
        }
        [Ajax.AjaxMethod]
        public static void Calculate()
        {
            UpdateMapBL.NavigateAll();
        }
        [Ajax.AjaxMethod]
        public static void GetDistanceAndTimeTravel(string strDistance, string strTimeTravel)
        {
            // CreateWalkingRouteBL runs first, then the same delete and NavigateAll steps that
            // Delete and Calculate perform separately. Navigation therefore runs after the new
            // strings are passed in and the old results are removed.
            UpdateMapBL.CreateWalkingRouteBL(strDistance, strTimeTravel);
            ResultDA resultDA = new ResultDA();
            resultDA.DELETE_OLD_RESULT();
            UpdateMapBL.NavigateAll();
        }
    }
}
