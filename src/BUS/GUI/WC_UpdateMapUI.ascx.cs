/*
 * Rebuilds the map's virtual routes on load: after FindBusPathBL reloads all bus stops, it empties
 * UpdateMapBL's six begin and end stop and coordinate lists, resets iCount to zero so nothing
 * stale is appended to, and feeds each row of the stop table to UpdateVirtualRouteBL.
 */
namespace BusMapProject.BUS.GUI
{
    using System;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Data;
    using BusMapProject.BUS.DataTransferObject;
    using BusMapProject.BUS.BusinessLogic;

    public class WC_UpdateMapUI : System.Web.UI.UserControl
    {
        protected Label lb1;

        protected void Page_Load(object sender, EventArgs e)
        {
            string output = "";


            FindBusPathBL.LoadAllBusStopBL(ref output);

            // Any message in output means the reload failed, so the label shows it and the shared
            // lists are left untouched.
            if (output != "")
            {          
                lb1.Text = "Lỗi: " + output;
            }
            else
            {

                UpdateMapBL.arrVirtualRoute_BSBegin.Clear();
                UpdateMapBL.arrVirtualRoute_BSBegin_CoorX.Clear();
                UpdateMapBL.arrVirtualRoute_BSBegin_CoorY.Clear();
                UpdateMapBL.arrVirtualRoute_BSEnd.Clear();
                UpdateMapBL.arrVirtualRoute_BSEnd_CoorX.Clear();
                UpdateMapBL.arrVirtualRoute_BSEnd_CoorY.Clear();
                UpdateMapBL.iCount = 0;
                DataTable tbl = FindBusPathBL.loadBusStopListBL();
                foreach (DataRow row in tbl.Rows) UpdateMapBL.UpdateVirtualRouteBL(ref output, row);
            }
        }


    }
}
