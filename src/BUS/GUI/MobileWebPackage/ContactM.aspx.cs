/*
 * Code-behind for the mobile contact page; its load handler is empty, so no server-side work runs
 * on load.
 */
namespace BusMapProject.BUS.GUI.MobileWebPackage
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;


    public class ContactM : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {



        }
    }
}
