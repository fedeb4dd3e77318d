/*
 * Serves AJAX calls from the route-creation screen. Page_Load registers the control so its
 * AjaxMethod members can be called from the browser. Each method reads or feeds the static lists
 * in BusRouteBL and BusStopBL rather than page state.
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
    public class WC_BusRouteCreateUI : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(WC_BusRouteCreateUI)); 
        }
        /*view bus route function*/
         [AjaxMethod]
        public string addRoute(string sotuyen, string tentuyen, string loaihinh, string culy, string sochuyen, string tgchuyen, string giancach, string thoigianhoatdong, string loaixe, string donvidamnhan, string luotdi, string luotve)
        {
            BusRouteDTO newroute = new BusRouteDTO();
            // A non-numeric route number stops here with the message "route number must be a
            // number". The Int32.Parse below therefore only runs on input that isNumberic accepts.
            bool test = ad_Processings.isNumberic(sotuyen);
            if (test == false) return "Số tuyến xe phải là số";
            newroute.nRouteTypeID = 1;
            newroute.nRoutenumber = Int32.Parse(sotuyen);
            newroute.strLength = culy;
            newroute.strName = tentuyen;
            newroute.strOperationtype = loaihinh;
            newroute.strQuantity = sochuyen;
            newroute.strTiming = tgchuyen;
            newroute.bStatus = true;
            newroute.strVehicle = loaixe;
            newroute.strOperationtime = thoigianhoatdong;
            newroute.strTurn1 = luotdi;
            newroute.strTurn2 = luotve;
            newroute.strDelaytime = giancach;
            newroute.strNote = donvidamnhan;
            // luotdi is a colon-separated list of segment IDs whose first piece is skipped:
            // ":12:15" splits into "", "12", "15" and yields LineIDs 12 and 15. A piece that is
            // not an integer makes Int32.Parse throw.
            string[] aa = luotdi.Split(':');
            for (int i = 1; i < aa.Length; i++)
            {
                BUSLineDTO BL = new BUSLineDTO();
                BL.LineID = Int32.Parse(aa[i]);
                newroute.line.Add(BL);
            }
            // The return direction is optional; an empty luotve adds no return segments.
            if (luotve.Length != 0)
            {
                string[] aa2 = luotve.Split(':');
                for (int i = 1; i < aa2.Length; i++)
                {
                    BUSLineDTO BL = new BUSLineDTO();
                    BL.LineID = Int32.Parse(aa2[i]);
                    newroute.line_t2.Add(BL);
                }
            }

            return BusRouteBL.addRoute(newroute);
        }
        [AjaxMethod]
        public string CheckLineS(string bs1, string bs2)
        {
            // Finds the segment running from bs1 to bs2 and returns the point string
            // BusRouteDA.LoadPointString gives for the first match, or the literal "not match".
            foreach (BUSLineDTO BL in BusRouteBL.linelist)
            {

                if ((BL.sourceNode.Equals(bs1)) && (BL.targetNode.Equals(bs2)))
                {
                    BusRouteDA busrouteDA = new BusRouteDA();
                    return busrouteDA.LoadPointString(BL.LineID);
                }
            }
            return "not match";
        }
        [AjaxMethod]
        public Array Xpoint()
        {
            
            // Returns the X values currently held in the static BusRouteBL.lx list; Ypoint does
            // the same for ly.
            return BusRouteBL.lx.ToArray();
        }
        [AjaxMethod]
        public Array Ypoint()
        {

            return BusRouteBL.ly.ToArray();
        }
        [AjaxMethod]
        public string CheckLine(string bs1, string bs2)
        {
            foreach (BUSLineDTO BL in BusRouteBL.linelist)
            {

                // Unlike CheckLineS, the direction is reversed: bs1 must be the segment's target
                // and bs2 its source. On a match it calls DrawLine and returns the LineID as text;
                // otherwise it returns "donothing".
                if ((BL.targetNode.Equals(bs1)) && (BL.sourceNode.Equals(bs2)))
                {
                    BusRouteBL.DrawLine(BL.LineID);
                    return BL.LineID.ToString();
                }
            }
            return "donothing";
        }
        /*view bus stop function*/
         [AjaxMethod]
         public Array loadAllBusStopInfo()
         {
             List<String> liststring = new List<string>();
             // These three methods walk bslist in the same order, so the ID, X and Y arrays line
             // up index by index as long as the list does not change between calls.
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
        
    }
}
