/*
 * Code-behind of the public map page. Each load registers the Ajax methods and has FindBusPathBL
 * load every bus stop. Nearly every other method either runs a lookup in FindBusPathBL or
 * BusRouteBL, or returns one of those classes' static lists, route fields or result strings,
 * copying lists into new arrays. Because that state is static, every request shares it, and a
 * getter returns whatever the latest call into those classes left there, from this page or any
 * other. TakePicture saves a map image on the server and records its path and texts in cookies,
 * and SendingMail forwards an email.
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


namespace BusMapProject.BUS.GUI.PCWebPackage
{
    public partial class DefaultU : System.Web.UI.Page
    {
        /// <summary>
        /// Receives the message LoadAllBusStopBL writes through its ref parameter; each new page
        /// object starts it empty.
        /// </summary>
        private string strBusStopMessageLog = "";

        /// <summary>
        /// Each cookie is fetched through UserSession with a factory that creates a new cookie
        /// under the given name; TakePicture sets their values.
        /// </summary>
        public static HttpCookie ck { get { return UserSession.Get(typeof(DefaultU), () => new HttpCookie("imgURL")); } }
        public static HttpCookie ckduongdi { get { return UserSession.Get(typeof(DefaultU), () => new HttpCookie("duongdi")); } }
        public static HttpCookie cktieude { get { return UserSession.Get(typeof(DefaultU), () => new HttpCookie("tieude")); } }
        protected void Page_Load(object sender, EventArgs e)
        {
            Ajax.Utility.RegisterTypeForAjax(typeof(DefaultU));
            // Runs on every load of the page, refreshing the FindBusPathBL stop lists that the
            // loadAllBusStop getters return.
            FindBusPathBL.LoadAllBusStopBL(ref strBusStopMessageLog);
        }
        [Ajax.AjaxMethod]
        public void TakePicture(string strFacebookID, string strURL, string sDuongDi, string sTieuDe)
        {
            string folder = "fb-pics-shared/";
            // The name is the Facebook ID followed by the current time as DateTime.ToBinary's
            // 64-bit number, then .png. GetFileName keeps only what follows the last directory
            // separator, so an ID of a/b yields a name starting with b.
            string filename = System.IO.Path.GetFileName(strFacebookID + DateTime.Now.ToBinary() + ".png");
            if (new Uri(Context.Request.Url, strURL).GetLeftPart(UriPartial.Authority) != Context.Request.Url.GetLeftPart(UriPartial.Authority)) throw new ArgumentException("Địa chỉ ảnh bản đồ không hợp lệ.");
            using (System.Net.WebClient myWebClient = new System.Net.WebClient())
                myWebClient.DownloadFile(strURL, Server.MapPath("~/fb-pics-shared/") + filename);
            ck.Value = folder + filename;
            // Only the image cookie gets the four-hour expiry; the route and title cookies keep
            // their defaults.
            ck.Expires = DateTime.Now.AddHours(4);
            ckduongdi.Value = sDuongDi;
            cktieude.Value = sTieuDe;
        }

        [Ajax.AjaxMethod]
        public void saveUserInfo(string strFacebookID)
        {
            UserInfoBL.saveUserInfoBL(strFacebookID);
        }

        /// <summary>
        /// The all-stop getters return array copies of the lists refreshed in Page_Load.
        /// loadAllBusStopIndex returns FindBusPathBL.iAllBusStopIndex as text rather than as an
        /// int.
        /// </summary>
        [Ajax.AjaxMethod]
        /*-- auto complete textbox --*/
        public System.Array loadAllBusStopListRouteByStop()
        {
            return FindBusPathBL.arrAllBusStopRouteList.ToArray();
        }
        [Ajax.AjaxMethod]
        public System.Array loadAllBusStopCoorX()
        {
            return FindBusPathBL.arrAllBusStopCoorX.ToArray();
        }
        [Ajax.AjaxMethod]
        public System.Array loadAllBusStopCoorY()
        {
            return FindBusPathBL.arrAllBusStopCoorY.ToArray();
        }
        [Ajax.AjaxMethod]
        public string loadAllBusStopIndex()
        {
            return FindBusPathBL.iAllBusStopIndex.ToString();
        }
        [Ajax.AjaxMethod]
        public System.Array loadAllBusStopName()
        {
            return FindBusPathBL.arrAllBusStopName.ToArray();
        }
        [Ajax.AjaxMethod]
        public System.Array loadAllBusStopID()
        {
            return FindBusPathBL.arrAllBusStopID.ToArray();
        }
        private int iType = 0;
        [Ajax.AjaxMethod]
        public void switchType(int type)
        {
            iType = type;
        }

        /// <summary>
        /// These getters copy FindBusPathBL's per-route stop lists and index as they stand after
        /// the latest FindBusPathBL call that set them; none of them runs a lookup itself.
        /// </summary>
        [Ajax.AjaxMethod]
        /*-- table index change : xem danh sách bus được chọn --*/
        public System.Array LoadBusStopByBS_Begin_End_RouteList()
        {
            return FindBusPathBL.arrBusStopByRouteList.ToArray();
        }
        [Ajax.AjaxMethod]
        public System.Array LoadBusStopByBS_Begin_End_CoorY()
        {
            return FindBusPathBL.arrBusStopByRouteCoorY.ToArray();
        }
        [Ajax.AjaxMethod]
        public System.Array LoadBusStopByBS_Begin_End_CoorX()
        {
            return FindBusPathBL.arrBusStopByRouteCoorX.ToArray();
        }
        [Ajax.AjaxMethod]
        public int LoadBusStopByBS_Begin_End_Index()
        {
            return FindBusPathBL.iBusStopByRouteIndex;
        }
        [Ajax.AjaxMethod]
        public System.Array LoadBusStopByBS_Begin_End_Name()
        {
            return FindBusPathBL.arrBusStopByRouteName.ToArray();
        }
        [Ajax.AjaxMethod]
        public System.Array LoadBusStopByBS_Begin_End_ID()
        {
            return FindBusPathBL.arrBusStopByRouteID.ToArray();
        }
        [Ajax.AjaxMethod]
        public System.Array LoadBusStopByBS_Begin_End_Number()
        {
            return FindBusPathBL.arrBusStopByRouteNumber.ToArray();
        }

        /*-- chi tiết quá trình chọn bus --*/
        [Ajax.AjaxMethod]
        public string LoadBusStopByBS_Begin_End(string strType, string strBS_Begin, string strBS_End)
        {
            // strType selects the detail lookup: "2" runs ViewDetailAtLeastRouteBL and "1" runs
            // ViewDetailAtLeastBSBL. Any other value, null included, runs
            // ViewDetailShortestPathBL, so "0" and "3" both give the shortest path. The caller
            // then receives FindBusPathBL.strThongTinDuongDi as the chosen method left it, not the
            // message log.
            string strBusStopDetailMessageLog = "";
            if (strType == "2") //at least route
            {
                FindBusPathBL.ViewDetailAtLeastRouteBL(ref strBusStopDetailMessageLog, strBS_Begin, strBS_End);
            }
            else
            {
                if (strType == "1") //at least bus stop
                {
                    FindBusPathBL.ViewDetailAtLeastBSBL(ref strBusStopDetailMessageLog, strBS_Begin, strBS_End);
                }
                else //shortest path
                {
                    FindBusPathBL.ViewDetailShortestPathBL(ref strBusStopDetailMessageLog, strBS_Begin, strBS_End);
                }
            }
            return FindBusPathBL.strThongTinDuongDi;
        }

        /*-- poppup BUS STOP INFO --*/
        [Ajax.AjaxMethod]
        public System.Array LoadBusStopDetailByName(string strBS)
        {
            string strBusStopDetailByNameMessageLog = "";
            // Converts the list ViewBusStopDetailByNameBL returns into an array for the Ajax
            // reply.
            return FindBusPathBL.ViewBusStopDetailByNameBL(ref strBusStopDetailByNameMessageLog, strBS).ToArray();
        }

        /*-- bán đồ bus tuyến đường hiện trong project này --*/
        [Ajax.AjaxMethod]
        public System.Array loadPoint_CoorY()
        {
            return FindBusPathBL.arrPointList_CoorY.ToArray();
        }
        [Ajax.AjaxMethod]
        public System.Array loadPoint_CoorX()
        {
            return FindBusPathBL.arrPointList_CoorX.ToArray();
        }
        [Ajax.AjaxMethod]
        public System.Array loadPoint_RouteType()
        {
            return FindBusPathBL.arrPointList_RouteType.ToArray();
        }
        [Ajax.AjaxMethod]
        public int loadPoint_Index()
        {
            // Counts the route-type list only, so it sizes the two coordinate arrays only while
            // all three lists stay the same length.
            return FindBusPathBL.arrPointList_RouteType.Count;
        }
        /*-- generate : cách đi bus 1 -> 2 --*/
        [Ajax.AjaxMethod]
        public void LoadBusPathByBusStop(string strType, string strBS_Begin, string strBS_End)
        {
            string strBusPathMessageLog = "";
            // Returns nothing: whatever ViewBusPathByBusStopBL produces stays in FindBusPathBL's
            // static members, and strType is passed through unchanged for it to interpret.
            FindBusPathBL.ViewBusPathByBusStopBL(ref strBusPathMessageLog, strType, strBS_Begin, strBS_End);
        }


        /*-- tab BUS ROUTE --*/
        [Ajax.AjaxMethod]
        public void loadAllBusRoute()
        {
            string strAllBusRouteDetailMessageLog = "";
            // Returns nothing; the route name and ID getters below read BusRouteBL's static lists
            // afterwards.
            BusMapProject.BUS.BusinessLogic.BusRouteBL.ViewAllBusRouteDetailBL(ref strAllBusRouteDetailMessageLog);
        }
        [Ajax.AjaxMethod]
        public System.Array loadAllBusRoute_RouteName()
        {
            return BusMapProject.BUS.BusinessLogic.BusRouteBL.arrBusRouteName.ToArray();
        }
        [Ajax.AjaxMethod]
        public System.Array loadAllBusRoute_RouteID()
        {
            return BusMapProject.BUS.BusinessLogic.BusRouteBL.arrBusRouteID.ToArray();
        }
        [Ajax.AjaxMethod]
        public void loadBusRouteByRouteID(string strRouteID)
        {
            string strBusRouteDetailMessageLog = "";
            // Loads one route into BusRouteBL._BusRoute. The BusRoute_ getters that follow each
            // read one field of that shared object, so they describe whichever route was loaded
            // last by any request.
            BusMapProject.BUS.BusinessLogic.BusRouteBL.ViewBusRouteDetailByIDBL(ref strBusRouteDetailMessageLog, strRouteID);
        }
        [Ajax.AjaxMethod]
        public System.String BusRoute_TenTuyen()
        {
            return BusMapProject.BUS.BusinessLogic.BusRouteBL._BusRoute.TenTuyen;
        }
        [Ajax.AjaxMethod]
        public System.String BusRoute_SoTuyen()
        {
            return BusMapProject.BUS.BusinessLogic.BusRouteBL._BusRoute.SoTuyen;
        }
        [Ajax.AjaxMethod]
        public System.String BusRoute_LoaiHinhHoatDong()
        {
            return BusMapProject.BUS.BusinessLogic.BusRouteBL._BusRoute.LoaiHinhHoatDong;
        }
        [Ajax.AjaxMethod]
        public System.String BusRoute_CuLy()
        {
            return BusMapProject.BUS.BusinessLogic.BusRouteBL._BusRoute.CuLy;
        }
        [Ajax.AjaxMethod]
        public System.String BusRoute_SoChuyen()
        {
            return BusMapProject.BUS.BusinessLogic.BusRouteBL._BusRoute.SoChuyen;
        }
        [Ajax.AjaxMethod]
        public System.String BusRoute_ThoiGianChuyen()
        {
            return BusMapProject.BUS.BusinessLogic.BusRouteBL._BusRoute.ThoiGianChuyen;
        }
        [Ajax.AjaxMethod]
        public System.String BusRoute_GianCach()
        {
            return BusMapProject.BUS.BusinessLogic.BusRouteBL._BusRoute.GianCach;
        }
        [Ajax.AjaxMethod]
        public System.String BusRoute_ThoiGianHoatDong()
        {
            return BusMapProject.BUS.BusinessLogic.BusRouteBL._BusRoute.ThoiGianHoatDong;
        }
        [Ajax.AjaxMethod]
        public System.String BusRoute_LoaiXe()
        {
            return BusMapProject.BUS.BusinessLogic.BusRouteBL._BusRoute.LoaiXe;
        }
        [Ajax.AjaxMethod]
        public System.String BusRoute_GhiChu()
        {
            return BusMapProject.BUS.BusinessLogic.BusRouteBL._BusRoute.GhiChu;
        }
        [Ajax.AjaxMethod]
        public System.String BusRoute_LuotDi()
        {
            return BusMapProject.BUS.BusinessLogic.BusRouteBL._BusRoute.LuotDi;
        }
        [Ajax.AjaxMethod]
        public System.String BusRoute_LuotVe()
        {
            return BusMapProject.BUS.BusinessLogic.BusRouteBL._BusRoute.LuotVe;
        }
        [Ajax.AjaxMethod]
        public System.Array loadBusRoute_CoorX()
        {
            return BusMapProject.BUS.BusinessLogic.BusRouteBL.arrPointList_CoorX.ToArray();
        }
        [Ajax.AjaxMethod]
        public System.Array loadBusRoute_CoorY()
        {
            return BusMapProject.BUS.BusinessLogic.BusRouteBL.arrPointList_CoorY.ToArray();
        }
        [Ajax.AjaxMethod]
        public string loadBusRoute_ByRouteID(string strRouteID)
        {
            string strBusRouteInLineMessageLog = "";
            // Unlike the loaders above, this method and loadBusStop_ByRouteID return the BL's
            // string result directly.
            return BusMapProject.BUS.BusinessLogic.BusRouteBL.ViewBusRouteInLineBL(ref strBusRouteInLineMessageLog, strRouteID);
        }
        [Ajax.AjaxMethod]
        public System.Array loadBusStopByRouteID_CoorX()
        {
            return BusMapProject.BUS.BusinessLogic.BusRouteBL.arrBusStopByRouteCoorX.ToArray();
        }
        [Ajax.AjaxMethod]
        public System.Array loadBusStopByRouteID_CoorY()
        {
            return BusMapProject.BUS.BusinessLogic.BusRouteBL.arrBusStopByRouteCoorY.ToArray();
        }
        [Ajax.AjaxMethod]
        public System.Array loadBusStopByRoute_Name()
        {
            return BusMapProject.BUS.BusinessLogic.BusRouteBL.arrBusStopByRouteName.ToArray();
        }
        [Ajax.AjaxMethod]
        public System.Array loadBusStopByRoute_ID()
        {
            return BusMapProject.BUS.BusinessLogic.BusRouteBL.arrBusStopByRouteID.ToArray();
        }
        [Ajax.AjaxMethod]
        public string loadBusStop_ByRouteID(string strRouteID)
        {
            string strBusStopByRouteIDMessageLog = "";
            return BusMapProject.BUS.BusinessLogic.BusRouteBL.LoadBusStopByRouteIDBL(ref strBusStopByRouteIDMessageLog, strRouteID);
        }

        /*-- Email --*/
        [Ajax.AjaxMethod]
        public bool SendingMail(string strSendFrom, string strSendTo, string strSubject, string strContent)
        {
            // As on the mobile email page, the result is true whenever Send_Mail returns without
            // throwing.
            BusMapProject.BUS.BusinessLogic.UserInfoBL.Send_Mail(strSendFrom, strSendTo, strSubject, strContent);
            return true;
        }
    }
}
