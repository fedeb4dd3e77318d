/*
 * Handles the admin login form. The button handler trims the typed username and password, adds the
 * client address, and asks LoginBL.CheckAccountBL to verify them.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BusMapProject.BUS.DataTransferObject;
using BusMapProject.BUS.BusinessLogic;
namespace BusMapProject.BUS.GUI.AdminPackage
{
    public partial class LoginUI : System.Web.UI.Page
    {
        string pcip { get { return Request.UserHostAddress; } }

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            LoginDTO loginDTO = new LoginDTO();
            loginDTO.Username = txtUS.Value.Trim();
            loginDTO.Password = txtPass.Value.Trim();
            loginDTO.PCIP = pcip;
            string sMessage = "";
            if (LoginBL.CheckAccountBL(ref sMessage, loginDTO))
            {
                // On success the username goes into Session["US"] and the browser is sent to the
                // admin page with searchtype=stop. On failure an invalid-credentials message is
                // shown in place.
                Session["US"] = loginDTO.Username;
                Response.Redirect("DefaultA.aspx?searchtype=stop");
            }
            else
            {
                this.txtMessage.InnerHtml = "&nbsp;&nbsp;Username hoặc password không hợp lệ.";
            }
        }
    }
}
