/*
 * Serves a mobile page that, on each load, registers itself for Ajax calls and has FindBusPathBL
 * fill its bus stop data; the Ajax methods then return that data to client script. They read state
 * held on FindBusPathBL, not on the page, so they return what the latest load left there.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BusMapProject.BUS.DataAccess;
using BusMapProject.BUS.DataTransferObject;
using BusMapProject.BUS.BusinessLogic;

namespace BusMapProject.BUS.GUI.MobileWebPackage
{
    public partial class DefaultM : System.Web.UI.Page
    {
        /// <summary>
        /// Receives by reference whatever message FindBusPathBL.LoadAllBusStopBL writes while
        /// loading.
        /// </summary>
        string strBusStopMessageLog = "";
        int iType = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Registration lets client script call the methods marked Ajax.AjaxMethod.
            Ajax.Utility.RegisterTypeForAjax(typeof(DefaultM));

            FindBusPathBL.LoadAllBusStopBL(ref strBusStopMessageLog);
        }
     
        [Ajax.AjaxMethod]
        public Array loadAllBusStopListRouteByStop()
        {
            return FindBusPathBL.arrAllBusStopRouteList.ToArray();
        }
        [Ajax.AjaxMethod]
        public Array loadAllBusStopCoorX()
        {
            return FindBusPathBL.arrAllBusStopCoorX.ToArray();
        }
        [Ajax.AjaxMethod]
        public Array loadAllBusStopCoorY()
        {
            return FindBusPathBL.arrAllBusStopCoorY.ToArray();
        }
        [Ajax.AjaxMethod]
        public string loadAllBusStopIndex()
        {
            // Returned as text, unlike the other methods, which return arrays.
            return FindBusPathBL.iAllBusStopIndex.ToString();
        }
        [Ajax.AjaxMethod]
        public Array loadAllBusStopName()
        {
            return FindBusPathBL.arrAllBusStopName.ToArray();
        }
        [Ajax.AjaxMethod]
        public Array loadAllBusStopID()
        {
            return FindBusPathBL.arrAllBusStopID.ToArray();
        }
        [Ajax.AjaxMethod]
        public void switchType(int type)
        {
            // Stored on this page instance only.
            iType = type;
        }
    }
}
