/*
 * Shows a captured image and hands related text to client script: each load copies values from
 * DefaultU cookies into session-backed properties and writes an img tag for the image path, and
 * the three Ajax getters return those stored values. Page_Load must run before the getters, or
 * they return the empty default or values left from an earlier load.
 */
namespace BusMapProject.BUS.GUI.PCWebPackage
{
    using System;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using BusMapProject.BUS.DataTransferObject;
    using BusMapProject.BUS.BusinessLogic;

    public class WC_CaptureUI : System.Web.UI.UserControl
    {
        protected HtmlGenericControl img;

        private static string sValue { get { return UserSession.Get(typeof(WC_CaptureUI), () => ""); } set { UserSession.Set(typeof(WC_CaptureUI), value); } }
        private static string sDuongdi { get { return UserSession.Get(typeof(WC_CaptureUI), () => ""); } set { UserSession.Set(typeof(WC_CaptureUI), value); } }
        private static string sTieuDe { get { return UserSession.Get(typeof(WC_CaptureUI), () => ""); } set { UserSession.Set(typeof(WC_CaptureUI), value); } }

        protected void Page_Load(object sender, EventArgs e)
        {
            Ajax.Utility.RegisterTypeForAjax(typeof(WC_CaptureUI));
            sValue = DefaultU.ck.Value;
            // The src is relative two folders up from the page URL, and the fixed 640 by 400 size
            // is applied whatever the image's own size.
            img.InnerHtml = "<img id='capture' src='../../" + sValue + "' height='400' width='640' />";

            // A null cookie value leaves the previously stored value in place instead of clearing
            // it.
            if (DefaultU.ckduongdi.Value != null)
            {
                sDuongdi = DefaultU.ckduongdi.Value;
            }
            if (DefaultU.cktieude.Value != null)
            {
                sTieuDe = DefaultU.cktieude.Value;
            }
        }

        [Ajax.AjaxMethod()]
        public string getImgAddress()
        {
            return sValue;
        }

        [Ajax.AjaxMethod()]
        public string getDivDuongDi()
        {
            return sDuongdi;
        }

        [Ajax.AjaxMethod()]
        public string getDivTieuDe()
        {
            return sTieuDe;
        }
    }
}
