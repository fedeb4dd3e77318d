namespace BusMapProject.BUS.GUI
{
    public partial class WC_UserLogUI
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl table;
    }
}
