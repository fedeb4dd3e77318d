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
        string pcip = "192.168.1.1";

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            LoginDTO sff = new LoginDTO();
            sff.Username = txtUS.Value.Trim();
            sff.Password = txtPass.Value.Trim();
            sff.PCIP = pcip;
            string sMessage = "";
            if (LoginBL.CheckAccountBL(ref sMessage, sff))
            {
                Session["US"] = sff.Username;
                Response.Redirect("DefaultA.aspx?searchtype=stop");
            }
            else
            {
                this.txtMessage.InnerHtml = "&nbsp;&nbsp;Username hoặc password không hợp lệ.";
            }
        }
    }
}
