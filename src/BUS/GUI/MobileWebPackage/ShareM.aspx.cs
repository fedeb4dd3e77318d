/*
 * Share page for a captured map. On load it copies ResultM's ck, ckduongdi and cktieude values
 * into properties kept through UserSession and writes an image tag for the stored path. Its Ajax
 * methods return those values and save a Facebook ID through UserInfoBL.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BusMapProject.BUS.BusinessLogic;

namespace BusMapProject.BUS.GUI.MobileWebPackage
{
    public partial class ShareM : System.Web.UI.Page
    {
        /// <summary>
        /// These read and write through UserSession, with an empty-string factory as the fallback
        /// when nothing is stored.
        /// </summary>
        static string sValue { get { return UserSession.Get(typeof(ShareM), () => ""); } set { UserSession.Set(typeof(ShareM), value); } }
        static string sDuongdi { get { return UserSession.Get(typeof(ShareM), () => ""); } set { UserSession.Set(typeof(ShareM), value); } }
        static string sTieuDe { get { return UserSession.Get(typeof(ShareM), () => ""); } set { UserSession.Set(typeof(ShareM), value); } }
        protected void Page_Load(object sender, EventArgs e)
        {
           
            Ajax.Utility.RegisterTypeForAjax(typeof(ShareM)); //ajax function
            sValue = ResultM.ck.Value;
            // The stored path is relative and is prefixed with two ../ steps up from this page's
            // folder. For example, fb-pics-shared/x.png becomes src='../../fb-pics-shared/x.png',
            // shown 290px wide.
            img.InnerHtml = "<img id='capture' src='../../" + sValue + "' width='290px' />";
            if (ResultM.ckduongdi.Value != null)
            {
                sDuongdi = ResultM.ckduongdi.Value;
            }
            if (ResultM.cktieude.Value != null)
            {
                sTieuDe = ResultM.cktieude.Value;
            }
        }
        [Ajax.AjaxMethod]
        public void saveUserInfo(string strFacebookID)
        {
            UserInfoBL.saveUserInfoBL(strFacebookID);
        }
        [Ajax.AjaxMethod]
        public string getImgAddress()
        {
            return sValue;
        }
        [Ajax.AjaxMethod]
        public string getDivDuongDi()
        {
            return sDuongdi;
        }
        [Ajax.AjaxMethod]
        public string getDivTieuDe()
        {
            return sTieuDe;
        }
    }
}
