namespace BusMapProject.BUS.GUI.AdminPackage
{
    public partial class LoginUI
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtUS;
        protected global::System.Web.UI.HtmlControls.HtmlInputPassword txtPass;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl txtMessage;
        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
