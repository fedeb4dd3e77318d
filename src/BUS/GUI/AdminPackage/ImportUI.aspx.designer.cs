namespace BusMapProject.BUS.GUI.AdminPackage
{
    public partial class ImportUI
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Label2;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl table;

        protected global::System.Web.UI.WebControls.Label lb1;

        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
