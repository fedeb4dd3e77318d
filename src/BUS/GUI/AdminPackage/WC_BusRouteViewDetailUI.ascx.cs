/*
 * Serves AJAX calls from the route-detail screen. All methods work on the route already loaded
 * into the static BusRouteBL.routedetail and on the segment list BusRouteBL.linelist, so that
 * detail must be loaded before any of them run. EditRoute rebuilds a DTO from the form and saves
 * it. The Load methods return the route's status, its end stops and its points.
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
    public class WC_BusRouteViewDetailUI : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(WC_BusRouteViewDetailUI));
        }
        /*view bus route detail function*/
         [AjaxMethod]
         public string EditRoute(int sotuyen, string tentuyen, string loaihinh, string culy, string sochuyen, string tgchuyen, string giancach, string thoigianhoatdong, string loaixe, string donvidamnhan, string luotdi, string luotve, string status)
         {
             BusRouteDTO newroute = new BusRouteDTO();
             // The route ID is taken from the loaded detail, not from the form, so the edit
             // targets the route currently held in routedetail.
             newroute.nRouteID = BusRouteBL.routedetail.nRouteID;
             newroute.nRouteTypeID = 1;
             newroute.nRoutenumber = sotuyen;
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
             // This overwrites the bStatus set above: only the text "1" gives true, and any other
             // value gives false.
             if (status.Equals("1")) newroute.bStatus = true;
             else newroute.bStatus = false;
             string[] aa = luotdi.Split(':');
             for (int i = 1; i < aa.Length; i++)
             {
                 BUSLineDTO BL = new BUSLineDTO();
                 BL.LineID = Int32.Parse(aa[i]);
                 newroute.line.Add(BL);
             }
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
             // updateRoute returning 0 means success; any other value gives the generic "unknown
             // error" message.
             int kq = BusRouteBL.updateRoute(newroute);
             if (kq == 0) return "Đã chỉnh sửa tuyến xe thành công";
             else return "Không rõ lỗi";
         }
         [AjaxMethod]
         public string LoadStatus()
         {
             return BusRouteBL.routedetail.bStatus.ToString();
         }
         [AjaxMethod]
         public string LoadMap()
         {
             string aa = "";
             // Keeps every colon-separated piece after the first and joins them with nothing
             // between: ":1,2:3,4" becomes "1,23,4".
             string temp = BusRouteBL.loadPointOfRoute(1);
             string[] a;
             a = temp.Split(':');
             for (int i = 1; i < a.Length; i++)
             {
                 aa += a[i];
             }
             return aa;
         }
         [AjaxMethod]
         public string Loadbs(int type)           // 1-first; 2-end
         {
             // type 1 returns the source stop of the route's first segment and type 2 the target
             // stop of its last, both looked up by LineID in linelist. No match, or any other
             // type, gives an empty string.
             if (type == 1)
             {
                 int temp1 = BusRouteBL.routedetail.line[0].LineID;
                 foreach (BUSLineDTO bs in BusRouteBL.linelist)
                 {
                     if (bs.LineID == temp1) return bs.sourceNode;
                 }
             }
             else if (type == 2)
             {
                 int temp1 = BusRouteBL.routedetail.line[BusRouteBL.routedetail.line.Count - 1].LineID;
                 foreach (BUSLineDTO bs in BusRouteBL.linelist)
                 {
                     if (bs.LineID == temp1) return bs.targetNode;
                 }
             }
             return "";
         }
         [AjaxMethod]
         public Array LoadX(int type)
         {
             List<String> liststring = new List<string>();
             string temp = "";
             // type 1 passes 1 to loadPointOfRoute; any other value passes 2.
             if (type == 1) temp = BusRouteBL.loadPointOfRoute(1);
             else temp = BusRouteBL.loadPointOfRoute(2);
             string[] temp2;
             // The string is a colon list of "x,y" pairs after an ignored first piece.
             // ":10.5,20.1:11,21" yields X values "10.5" and "11" here, and Y values "20.1" and
             // "21" in LoadY, all kept as strings.
             temp2 = temp.Split(':');
             for (int i = 1; i < temp2.Length; i++)
             {

                 string[] temp3;
                 temp3 = temp2[i].Split(',');
                 liststring.Add(temp3[0]);
             }


             return liststring.ToArray();
         }
         [AjaxMethod]
         public Array LoadY(int type)
         {
             List<string> liststring = new List<string>();
             string temp = "";
             if (type == 1) temp = BusRouteBL.loadPointOfRoute(1);
             else temp = BusRouteBL.loadPointOfRoute(2);
             string[] temp2;
             temp2 = temp.Split(':');
             for (int i = 1; i < temp2.Length; i++)
             {

                 string[] temp3;
                 temp3 = temp2[i].Split(',');
                 // A piece without a comma has no index 1, and this line throws.
                 liststring.Add(temp3[1]);
             }


             return liststring.ToArray();
         }
    }
}
