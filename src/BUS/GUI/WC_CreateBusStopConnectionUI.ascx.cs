/*
 * Backs a page for drawing a link between two bus stops: Page_Load reloads all stops through
 * FindBusPathBL, load asks BusStopBL for one stop's detail, and LoadBusStopDetailType then reads
 * BusStopBL.detail one field per call, so load must come first. AddNewConnection parses the drawn
 * polyline into a cPoint and passes a BUSLineDTO to BusRouteBL.addLine, while the two route
 * loaders return BusRouteBL's point coordinates as parallel arrays.
 */
namespace BusMapProject.BUS.GUI
{
    using System;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Collections.Generic;
    using System.Linq;
    using BusMapProject.BUS.DataTransferObject;
    using BusMapProject.BUS.BusinessLogic;

    public class WC_CreateBusStopConnectionUI : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string output = "";

             Ajax.Utility.RegisterTypeForAjax(typeof(WC_CreateBusStopConnectionUI));

             FindBusPathBL.LoadAllBusStopBL(ref output);
        }

        [Ajax.AjaxMethod()]
        public void load(string n)
        {
            BusStopBL.loadBusStopDetail(n);
        }

        [Ajax.AjaxMethod()]
        public string LoadBusStopDetailType(int type)
        {
            // Types 1 to 5 pick ID, name, X, Y and status; any other number returns an empty
            // string.
            BusStopDTO bs = BusStopBL.detail;

            if (type == 1) return bs.BusStopID;

            if (type == 2) return bs.BusStopName;

            if (type == 3) return bs.BusStopCoorX.ToString();

            if (type == 4) return bs.BusStopCoorY.ToString();

            if (type == 5) return bs.BusStopStatus.ToString();

            return "";
        }

        [Ajax.AjaxMethod()]
        public string AddNewConnection(string bs1, string bs2, string leng, string coord)           // bs1: bus stop begin, bs2: bus stop end
        {
            // Missing path or length returns a message string to the client instead of throwing.
            if ((coord.Length == 0) || (leng.Length == 0)) return "Chưa chọn điểm kết nối";

            string[] coordinatestring = coord.Split(':');

            List<string> listcoordinate = new List<string>();

            foreach (string strone in coordinatestring)
            {
                listcoordinate.Add(strone);
            }

            List<string> coordinatex = new List<string>();
            List<string> coordinatey = new List<string>();
            // The loop starts at index 1, so the first colon-separated piece is skipped; e.g.
            // ":1,2:3,4" splits into "", "1,2", "3,4" and yields points (1,2) and (3,4).
            for (int i = 1; i < listcoordinate.Count; i++)
            {
                string[] oneconvert = listcoordinate[i].Split(',');
                coordinatex.Add(oneconvert[0]);
                coordinatey.Add(oneconvert[1]);
            }

            cPoint cpointnew = new cPoint();
            int j = 0;
            foreach (string strone in coordinatex)
            {
                cpointnew.addPoint(float.Parse(coordinatex[j]), float.Parse(coordinatey[j]));
                j++;
            }

            // leng must parse as a double, or double.Parse throws before anything is added.
            BUSLineDTO newline = new BUSLineDTO(bs1, bs2, double.Parse(leng), cpointnew);
            return BusRouteBL.addLine(newline);
        }

        [Ajax.AjaxMethod()]
        public System.Array loadBusRoute_CoorX()
        {
            return BusRouteBL.arrPointList_CoorX.ToArray();
        }

        [Ajax.AjaxMethod()]
        public System.Array loadBusRoute_CoorY()
        {
            return BusRouteBL.arrPointList_CoorY.ToArray();
        }
    }
}
