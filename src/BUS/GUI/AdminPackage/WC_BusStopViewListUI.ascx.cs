/*
 * Serves AJAX calls from the bus-stop list screen. It passes status changes and detail requests to
 * BusStopBL and returns stop IDs and coordinates from its static bslist. Detail is fetched in two
 * steps: load stores the chosen stop in BusStopBL.detail, then LoadBusStopDetailType reads single
 * fields from it, so load must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BusMapProject.BUS.DataTransferObject;
using BusMapProject.BUS.DataAccess;
using BusMapProject.BUS.BusinessLogic;
using Ajax;
namespace BusMapProject.BUS.GUI.AdminPackage
{
    public class WC_BusStopViewListUI : System.Web.UI.UserControl
    {
        public void Page_Load(object sender, EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(WC_BusStopViewListUI));    
        }
        /*update status of bus stop*/
         [AjaxMethod]
        public void UpdateBusStopStatus(String id, int iStatus)
        {
            // Passes the stop ID and status code straight to BusStopBL.changeStatus and returns
            // nothing to the caller.
            BusStopBL.changeStatus(id, iStatus);
        }
         [AjaxMethod]
         public Array loadAllBusStopInfo()
         {
             List<String> liststring = new List<string>();
             // These three methods walk bslist in the same order, so the ID, X and Y arrays
             // correspond index by index.
             foreach (BusStopDTO bs in BusStopBL.bslist)
             {
                 liststring.Add(bs.BusStopID);
             }
             return liststring.ToArray();
         }
         [AjaxMethod]
         public Array loadAllBusStopCoorX()
         {
             List<float> listfloat = new List<float>();
             foreach (BusStopDTO bs in BusStopBL.bslist)
             {
                 listfloat.Add(bs.BusStopCoorX);
             }
             return listfloat.ToArray();
         }
         [AjaxMethod]
         public Array loadAllBusStopCoorY()
         {
             List<float> listfloat = new List<float>();
             foreach (BusStopDTO bs in BusStopBL.bslist)
             {
                 listfloat.Add(bs.BusStopCoorY);
             }
             return listfloat.ToArray();
         }
        /*load bus stop of a bus route*/
         [AjaxMethod]
         public string LoadBusStopByBRID(int n)
         {
             return BusStopBL.loadBusStopByBusRouteID(n);
         }
        /*view bus stop detail function*/
        [AjaxMethod]
         public void load(String n)
         {            
             BusStopBL.loadBusStopDetail(n);
         }
        [AjaxMethod]
         public string LoadBusStopDetailType(int type)
         {
             BusStopDTO detail = BusStopBL.detail;
             // Field codes: 1 ID, 2 name, 3 X, 4 Y, 5 status, each returned as text. Any other
             // code returns an empty string.
             if (type == 1) return detail.BusStopID;
             else if (type == 2) return detail.BusStopName;
             else if (type == 3) return detail.BusStopCoorX.ToString();
             else if (type == 4) return detail.BusStopCoorY.ToString();
             else if (type == 5) return detail.BusStopStatus.ToString();
             else return "";
         }
     }
}
