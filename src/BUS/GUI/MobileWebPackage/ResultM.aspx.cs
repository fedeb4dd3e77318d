/*
 * Code-behind for the mobile result page, exposing Ajax methods that the page's script calls after
 * registration in Page_Load. TakePicture saves a map image from the site's own host and stores its
 * path and the route text in session-held cookies. The other methods either start a path lookup in
 * FindBusPathBL or return its static lists and text as arrays and values.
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
using BusMapProject.BUS.BusinessLogic;
using System.Net;
namespace BusMapProject.BUS.GUI.MobileWebPackage
{
    public partial class ResultM : System.Web.UI.Page
    {
        /// <summary>
        /// Each cookie comes from UserSession, with a cookie of the given name created as the
        /// default.
        /// </summary>
        public static HttpCookie ck { get { return UserSession.Get(typeof(ResultM), () => new HttpCookie("imgURL")); } }
        public static HttpCookie ckduongdi { get { return UserSession.Get(typeof(ResultM), () => new HttpCookie("duongdi")); } }
        public static HttpCookie cktieude { get { return UserSession.Get(typeof(ResultM), () => new HttpCookie("tieude")); } }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Registration on every load makes the [Ajax.AjaxMethod] members below callable from
            // the page script.
            Ajax.Utility.RegisterTypeForAjax(typeof(ResultM));
        }
        [Ajax.AjaxMethod]
        public void TakePicture(string strFacebookID, string strURL, string sDuongDi, string sTieuDe)
        {
            string folderUrl = "fb-pics-shared/";
            // GetFileName keeps only the final path segment of the combined string, and the binary
            // timestamp makes names from the same id differ.
            string fileName = System.IO.Path.GetFileName(strFacebookID + DateTime.Now.ToBinary() + ".png");
            // strURL is resolved against the request URL, and only a scheme, host and port equal
            // to the page's own are accepted, so relative addresses pass and other hosts throw
            // before any download.
            if (new Uri(Context.Request.Url, strURL).GetLeftPart(UriPartial.Authority) != Context.Request.Url.GetLeftPart(UriPartial.Authority)) throw new ArgumentException("Địa chỉ ảnh bản đồ không hợp lệ.");
            using (WebClient wc = new WebClient())
                wc.DownloadFile(strURL, Server.MapPath("~/fb-pics-shared/") + fileName);
            ck.Value = folderUrl + fileName;
            // Only the image cookie gets an expiry, four hours from now; the route and title
            // cookies only get new values.
            ck.Expires = DateTime.Now.AddHours(4);
            ckduongdi.Value = sDuongDi;
            cktieude.Value = sTieuDe;
        }
        [Ajax.AjaxMethod]
        public Array LoadBusStopByBS_Begin_End_RouteList()
        {
            // These getters return the FindBusPathBL lists as they are when called, converted with
            // ToArray.
            return FindBusPathBL.arrBusStopByRouteList.ToArray();
        }
        [Ajax.AjaxMethod]
        public Array LoadBusStopByBS_Begin_End_CoorY()
        {
            return FindBusPathBL.arrBusStopByRouteCoorY.ToArray();
        }
        [Ajax.AjaxMethod]
        public Array LoadBusStopByBS_Begin_End_CoorX()
        {
            return FindBusPathBL.arrBusStopByRouteCoorX.ToArray();
        }
        [Ajax.AjaxMethod]
        public int LoadBusStopByBS_Begin_End_Index()
        {
            return FindBusPathBL.iBusStopByRouteIndex;
        }
        [Ajax.AjaxMethod]
        public Array LoadBusStopByBS_Begin_End_Name()
        {
            return FindBusPathBL.arrBusStopByRouteName.ToArray();
        }
        [Ajax.AjaxMethod]
        public Array LoadBusStopByBS_Begin_End_ID()
        {
            return FindBusPathBL.arrBusStopByRouteID.ToArray();
        }
        [Ajax.AjaxMethod]
        public Array LoadBusStopByBS_Begin_End_Number()
        {
            return FindBusPathBL.arrBusStopByRouteNumber.ToArray();
        }
        [Ajax.AjaxMethod]
        public string LoadBusStopByBS_Begin_End(string strType, string strBS_Begin, string strBS_End)
        {
            string strBusStopMessageLog = "";
            // "2" and "1" choose the two at-least lookups and any other value the shortest path;
            // the message log is discarded and the page gets strThongTinDuongDi read after the
            // call.
            if (strType == "2")
            {
                FindBusPathBL.ViewDetailAtLeastRouteBL(ref strBusStopMessageLog, strBS_Begin, strBS_End);
            }
            else if (strType == "1")
            {
                FindBusPathBL.ViewDetailAtLeastBSBL(ref strBusStopMessageLog, strBS_Begin, strBS_End);
            }
            else
            {
                FindBusPathBL.ViewDetailShortestPathBL(ref strBusStopMessageLog, strBS_Begin, strBS_End);
            }
            return FindBusPathBL.strThongTinDuongDi;
        }
        [Ajax.AjaxMethod]
        public Array LoadBusStopDetailByName(string strBS)
        {
            string strBusStopMessageLog = "";
            return FindBusPathBL.ViewBusStopDetailByNameBL(ref strBusStopMessageLog, strBS).ToArray();
        }
        [Ajax.AjaxMethod]
        public Array loadPoint_CoorY()
        {
            return FindBusPathBL.arrPointList_CoorY.ToArray();
        }
        [Ajax.AjaxMethod]
        public Array loadPoint_CoorX()
        {
            return FindBusPathBL.arrPointList_CoorX.ToArray();
        }
        [Ajax.AjaxMethod]
        public Array loadPoint_RouteType()
        {
            return FindBusPathBL.arrPointList_RouteType.ToArray();
        }
        [Ajax.AjaxMethod]
        public int loadPoint_Index()
        {
            // The point count is taken from the route-type list.
            return FindBusPathBL.arrPointList_RouteType.Count;
        }
        [Ajax.AjaxMethod]
        public void LoadBusPathByBusStop(string strType, string strBS_Begin, string strBS_End)
        {
            string strBusStopMessageLog = "";
            // Returns nothing to the client; the message log filled by the call is dropped.
            FindBusPathBL.ViewBusPathByBusStopBL(ref strBusStopMessageLog, strType, strBS_Begin, strBS_End);
        }
    }
}
