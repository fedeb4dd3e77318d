/*
 * Ajax endpoints for editing a line between two stops, made callable from script once Page_Load
 * registers the type. EditConnection parses the edited points into a cPoint and passes a
 * BUSLineDTO to BusRouteBL.updateLine. The other methods return parts of static state on
 * BusRouteBL. LoadLineContent calls BusRouteBL.setLineContent(id) before reading. LoadX, LoadY and
 * LoadCoor read connectionpoint, bst1 and bst2 without choosing a line, so their results depend on
 * what was last set there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BusMapProject.BUS.DataTransferObject;
using BusMapProject.BUS.BusinessLogic;
using Ajax;

namespace BusMapProject.BUS.GUI.AdminPackage
{
    public partial class WC_BusStopConnectionEditUI : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(WC_BusStopConnectionEditUI));
        }
        /// <summary>
        /// coord is a ':'-separated list whose first element is skipped, and each later element is
        /// "x,y". For ":10,20:30,40" the parts are "", "10,20" and "30,40", giving points (10,20)
        /// and (30,40). With no ':' no points are added, and an element without a comma throws.
        /// leng is parsed as double and id as int.
        /// </summary>
        [AjaxMethod]
        public string EditConnection(string id,string bs1,string bs2,string leng,string coord)
        {
            if (coord.Length == 0 || leng.Length == 0)
                return "Chưa chọn điểm kết nối";



            string[] coordinatestring = coord.Split(':');
            
            List<string> listcoordinate = new List<string>();
            foreach (string strone in coordinatestring)
            {
                listcoordinate.Add(strone);
            }
            List<string> coordinatex = new List<string>();
            List<string> coordinatey = new List<string>();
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
        
            BusMapProject.BUS.DataTransferObject.BUSLineDTO newline = new DataTransferObject.BUSLineDTO(bs1, bs2, double.Parse(leng), cpointnew);
            newline.LineID = int.Parse(id);
            return BusRouteBL.updateLine(newline);
        
        }
        /// <summary>
        /// Applies EditConnection's parsing to BusRouteBL.connectionpoint and returns the X parts
        /// as unparsed strings. LoadY returns the matching Y parts, so index i of both arrays
        /// describes one point.
        /// </summary>
        [AjaxMethod]
        public Array LoadX()
        {
            string fncoordinate = BusRouteBL.connectionpoint;
            string[] coordinatestring = fncoordinate.Split(':');

            List<string> listcoordinate = new List<string>();
            foreach (string strone in coordinatestring)
            {
                listcoordinate.Add(strone);
            }
            List<string> coordinatex = new List<string>();
            List<string> coordinatey = new List<string>();
            for (int i = 1; i < listcoordinate.Count; i++)
            {
                string[] oneconvert = listcoordinate[i].Split(',');
                coordinatex.Add(oneconvert[0]);
                coordinatey.Add(oneconvert[1]);

            }

            return coordinatex.ToArray();
        
        }
        [AjaxMethod]
        public Array LoadY()
        {
            string fncoordinate = BusRouteBL.connectionpoint;
            string[] coordinatestring = fncoordinate.Split(':');
            List<string> listcoordinate = new List<string>();
            foreach (string strone in coordinatestring)
            {
                listcoordinate.Add(strone);
            }
            List<string> coordinatex = new List<string>();
            List<string> coordinatey = new List<string>();
            for (int i = 1; i < listcoordinate.Count; i++)
            {
                string[] oneconvert = listcoordinate[i].Split(',');
                coordinatex.Add(oneconvert[0]);
                coordinatey.Add(oneconvert[1]);

            }


            return coordinatey.ToArray();
        }
        /// <summary>
        /// t picks the value: 1 and 2 give bst1's X and Y, 3 gives bst2's X, and any other value
        /// falls through to bst2's Y.
        /// </summary>
        [AjaxMethod]
        public string LoadCoor(int t)
        {
            if (t == 1)
                return BusRouteBL.bst1.BusStopCoorX.ToString();
            else if (t == 2)
                return BusRouteBL.bst1.BusStopCoorY.ToString();
            else if (t == 3)
                return BusRouteBL.bst2.BusStopCoorX.ToString();

            return BusRouteBL.bst2.BusStopCoorY.ToString();
        
        }

        /// <summary>
        /// Sets the line for id on BusRouteBL on every call, whatever t is, then returns by t. 1
        /// gives bst1's ID, 2 gives bst2's ID, 3 gives connectionpoint, 4 gives the line's nLength
        /// as text, and anything else gives an empty string.
        /// </summary>
        [AjaxMethod]
        public string LoadLineContent(int id, int t)
        {
            BusMapProject.BUS.BusinessLogic.BusRouteBL.setLineContent(id);
            if (t == 1)
                return BusMapProject.BUS.BusinessLogic.BusRouteBL.bst1.BusStopID;
            else if (t == 2)
                return BusMapProject.BUS.BusinessLogic.BusRouteBL.bst2.BusStopID;
            else if (t == 3)
            {
                return BusMapProject.BUS.BusinessLogic.BusRouteBL.connectionpoint;
            }
            else if (t == 4)
                return BusMapProject.BUS.BusinessLogic.BusRouteBL.lin.nLength.ToString();
            
                return "";
        }

    }
}
