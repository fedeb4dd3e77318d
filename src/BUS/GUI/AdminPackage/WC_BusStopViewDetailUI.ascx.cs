/*
 * Code-behind of a user control that registers itself for Ajax on each load. It exposes
 * UpdateBusStop, which turns its arguments into a BusStopDTO and returns BusStopBL.updateBusStop's
 * result.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BusMapProject.BUS.DataTransferObject;
using BusMapProject.BUS.BusinessLogic;
using Ajax;

namespace BusMapProject.BUS.GUI.AdminPackage
{
    public partial class WC_BusStopViewDetailUI : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(WC_BusStopViewDetailUI));
            if (Page.IsPostBack)
            {
                
            }
        
        }
        /// <summary>
        /// coord must be "x,y" with both parts parsable as float. Unlike ImportUI.AddNewBusStop,
        /// this method sets the status from iStatus.
        /// </summary>
        [AjaxMethod]
        public string UpdateBusStop(string id, string StrName, string coord, int iStatus)
        {
            string[] temp = coord.Split(',');

            float x = float.Parse(temp[0]);
            float y = float.Parse(temp[1]);

            BusStopDTO bst = new BusStopDTO();
            bst.BusStopID = id;
            bst.BusStopName = StrName;
            bst.BusStopCoorX = x;
            bst.BusStopCoorY = y;
            bst.BusStopStatus = iStatus;
            return BusStopBL.updateBusStop(bst);
    
        }

    }
}
