/*
 * Mobile capture page code-behind with an empty Page_Load and no server-side members.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace BusMapProject.BUS.GUI.MobileWebPackage
{
    public partial class CaptureM : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

    }
}
