/*
 * Serves an admin bus-stop page through Ajax calls: three loaders walk BusStopBL.bslist to return
 * stop IDs, X and Y coordinates as separate arrays, AddNewBusStop builds a BusStopDTO from a
 * coordinate pair for BusStopBL.addBusStop, and ExcelImportX stores an uploaded spreadsheet. All
 * three loaders read the list in the same order, so index i in each array is the same stop while
 * the list is unchanged.
 */
namespace BusMapProject.BUS.GUI.AdminPackage
{
    using System;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Collections.Generic;
    using System.Linq;
    using BusMapProject.BUS.DataTransferObject;
    using BusMapProject.BUS.BusinessLogic;

   
    public class WC_BusStopCreateUI : System.Web.UI.UserControl
    {
        public static String strPath = "";
        public static System.Web.HttpCookie ck { get { return UserSession.Get(typeof(WC_BusStopCreateUI), () => new System.Web.HttpCookie("path")); } }
        protected FileUpload FileUpload1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Registering on each load is what lets the client script call the methods marked
            // AjaxMethod.
            Ajax.Utility.RegisterTypeForAjax(typeof(WC_BusStopCreateUI));
        }

        [Ajax.AjaxMethod()]
        public System.Array loadAllBusStopInfo()
        {
            List<string> strBusStopID = new List<string>();

            foreach (BusStopDTO o in BusStopBL.bslist)
            {
                strBusStopID.Add(o.BusStopID);
            }

            return strBusStopID.ToArray();
        }

        [Ajax.AjaxMethod()]
        public System.Array loadAllBusStopCoorX()
        {
            List<float> strBusStopID = new List<float>();

            foreach (BusStopDTO o in BusStopBL.bslist)
            {
                strBusStopID.Add(o.BusStopCoorX);
            }

            return strBusStopID.ToArray();
        }

        [Ajax.AjaxMethod()]
        public System.Array loadAllBusStopCoorY()
        {
            List<float> strBusStopID = new List<float>();

            foreach (BusStopDTO o in BusStopBL.bslist)
            {
                strBusStopID.Add(o.BusStopCoorY);
            }

            return strBusStopID.ToArray();
        }

        [Ajax.AjaxMethod()]
        public string AddNewBusStop(string id, string StrName, string coord)
        {
            // coord must be "x,y", e.g. "10.5,20.25" gives coorX 10.5 and coorY 20.25; text after
            // a second comma is ignored, and a missing or non-numeric part makes the indexing or
            // float.Parse throw.
            string[] coor = coord.Split(',');
            float coorX = float.Parse(coor[0]);
            float coorY = float.Parse(coor[1]);

            BusStopDTO cbs = new BusStopDTO();
            cbs.BusStopID = id;
            cbs.BusStopName = StrName;
            cbs.BusStopCoorX = coorX;
            cbs.BusStopCoorY = coorY;
         
            return BusStopBL.addBusStop(cbs);

        }

        public void ExcelImportX(object sender, EventArgs e)
        {
            if (FileUpload1.HasFile)
            {
                string path = Server.MapPath("~/temp/" + Guid.NewGuid().ToString("N") + ".xls");
                FileUpload1.PostedFile.SaveAs(path);
                ck.Value = path;
            }
            // The redirect runs whether or not a file was posted, so an empty upload just returns
            // to the import view.
            Response.Redirect("~/BUS.GUI/AdminPackage/DefaultA.aspx?viewtype=stopimport", true);
        }
    }
}
