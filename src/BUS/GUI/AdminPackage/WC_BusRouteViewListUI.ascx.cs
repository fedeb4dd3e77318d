/*
 * User control whose Ajax methods pass a route ID and a new status to BusRouteBL.changeStatus, or
 * a number to BusRouteBL.loadDetailRoute. It holds no state of its own.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BusMapProject.BUS.BusinessLogic;

namespace BusMapProject.BUS.GUI.AdminPackage
{
    public partial class WC_BusRouteViewListUI : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // This registration is what makes the two methods below callable from client script.
            Ajax.Utility.RegisterTypeForAjax(typeof(WC_BusRouteViewListUI));
        }

        [Ajax.AjaxMethod]
        public void UpdateBusRouteStatus(int id, int iStatus)
        {
            BusMapProject.BUS.BusinessLogic.BusRouteBL.changeStatus(id, iStatus);
        }
        [Ajax.AjaxMethod]
        public void load(int n)
        {
            BusMapProject.BUS.BusinessLogic.BusRouteBL.loadDetailRoute(n);
        }

    }
}
