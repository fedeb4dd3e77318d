/*
 * Mobile email page that registers one Ajax method, which hands the sender, recipient, subject and
 * body to UserInfoBL.Send_Mail.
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
    public partial class EmailM : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Ajax.Utility.RegisterTypeForAjax(typeof(EmailM)); //ajax function
        }

        [Ajax.AjaxMethod]
        public bool SendingMail(string strSendFrom, string strSendTo, string strSubject, string strContent)
        {
            BusMapProject.BUS.BusinessLogic.UserInfoBL.Send_Mail(strSendFrom, strSendTo, strSubject, strContent);
            // True only means Send_Mail returned; an exception from it reaches the Ajax caller
            // instead.
            return true;
        }
    }
}
