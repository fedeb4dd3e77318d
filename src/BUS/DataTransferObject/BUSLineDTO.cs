/*
 * Plain data holders for bus map lines. cSinglePoint carries one coordinate with its ids and
 * order, and cPoint collects coordinates as two parallel float lists. BUSLineDTO describes a line
 * from a source to a target node with a length, an optional cPoint polyline and a duplicate-free
 * list of route numbers. cPoint.addPoint(cSinglePoint) copies only X and Y and drops the ids and
 * order.
 */
using System.Collections.Generic;

namespace BusMapProject.BUS.DataTransferObject
{
    public class cSinglePoint
    {
        private float xCoor, yCoor;

        private int id, lineid, iOrder;

        public float X
        {
            set { xCoor = value; }
            get { return xCoor; }

        }
        public float Y
        {
            set { yCoor = value; }
            get { return yCoor; }
        }
        public int pID
        {
            set { id = value; }
            get { return id; }
        }
        public int LineID
        {
            set { lineid = value; }
            get { return lineid; }
        }
        public int order
        {
            set { iOrder = value; }
            get { return iOrder; }
        }

        public cSinglePoint()
        {

        }
        public cSinglePoint(float x, float y)
        {
            this.X = x;
            this.Y = y;
        }
    }

    public class cPoint
    {
        /// <summary>
        /// x[i] and y[i] form one point. addPoint and reset change both lists together and keep
        /// their lengths equal, but both lists are public and can also be changed one at a time.
        /// </summary>
        public List<float> x = new List<float>();
        public List<float> y = new List<float>();

        public cPoint()
        {
        }

        public void addPoint(float X, float Y)
        {
            x.Add(X);
            y.Add(Y);
        }

        public void addPoint(cSinglePoint s)
        {
            x.Add(s.X);
            y.Add(s.Y);
        }

        public void reset()
        {
            x.Clear();
            y.Clear();
        }
    }

    public class BUSLineDTO
    {
        public int LineID;
        public string sourceNode;
        public string targetNode;
        public double nLength;

        public int nLong;
        /// <summary>
        /// Stays null unless the four-argument constructor or the setter assigns it.
        /// </summary>
        public cPoint point { get; set; } // 1th -> last
        public List<int> nRoute = new List<int>();

        public BUSLineDTO(int nID, string source, string target, double nL)
        {
            this.sourceNode = source;
            this.targetNode = target;
            this.nLength = nL;
            this.LineID = nID;
        }

        public BUSLineDTO(string source, string target, double nL, cPoint pon)
        {
            this.sourceNode = source;
            this.targetNode = target;
            this.nLength = nL;
            this.point = pon;
        }

        public BUSLineDTO()
        {
        }

        public BUSLineDTO(int nID)
        {
            this.LineID = nID;
        }

        public BUSLineDTO(int nID, string source)
        {
            this.sourceNode = source;
            this.LineID = nID;
        }

        /// <summary>
        /// Keeps nRoute free of duplicates with a linear scan: with [3, 7], addRoute(7) changes
        /// nothing and addRoute(5) gives [3, 7, 5].
        /// </summary>
        public void addRoute(int route)
        {
            bool exist = false;
            foreach (int rou in nRoute)
            {
                if (route == rou)
                {
                    exist = true;
                    break;
                }
            }
            if (!exist) nRoute.Add(route);
        }

        /// <summary>
        /// Joins the route numbers in insertion order with no separator: [3, 12] gives "312", and
        /// an empty list gives an empty string.
        /// </summary>
        public string printR()
        {
            string str = "";
            foreach (int i in nRoute)
            {
                str += i.ToString();
            }
            return str;
        }
    }
}
