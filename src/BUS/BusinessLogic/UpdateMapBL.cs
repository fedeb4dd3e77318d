/*
 * Finds and stores bus itineraries between stops, and builds walking links between nearby stops.
 * Navigate loads every line segment and runs the recursive Core search, which records each path it
 * finds from one stop to another as a ResultDTO. One of the release methods then picks the best
 * result, which is saved under a caller-supplied id and type. NavigateAll repeats this for every
 * ordered pair of distinct stops. UpdateVirtualRouteBL fills parallel session lists with candidate
 * stop pairs, and CreateWalkingRouteBL consumes those pairs one at a time through the iCount
 * cursor.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;

using BusMapProject.BUS.DataAccess;
using BusMapProject.BUS.DataTransferObject;

namespace BusMapProject.BUS.BusinessLogic
{
    // Lop xu ly Update
    public class UpdateMapBL
    {
        /// <summary>
        /// Kept as a string because it is copied straight into UpdateMapDTO.Radius for the boundary
        /// query.
        /// </summary>
        private const string Radius = "0.005";
        /// <summary>
        /// These six lists are parallel: UpdateVirtualRouteBL appends one entry to each per
        /// accepted pair, so index k in every list describes the same begin/end pair.
        /// </summary>
        public static ArrayList arrVirtualRoute_BSBegin { get { return UserSession.Get(typeof(UpdateMapBL), () => new ArrayList()); } }
        public static ArrayList arrVirtualRoute_BSEnd { get { return UserSession.Get(typeof(UpdateMapBL), () => new ArrayList()); } }
        public static ArrayList arrVirtualRoute_BSBegin_CoorX { get { return UserSession.Get(typeof(UpdateMapBL), () => new ArrayList()); } }
        public static ArrayList arrVirtualRoute_BSBegin_CoorY { get { return UserSession.Get(typeof(UpdateMapBL), () => new ArrayList()); } }
        public static ArrayList arrVirtualRoute_BSEnd_CoorX { get { return UserSession.Get(typeof(UpdateMapBL), () => new ArrayList()); } }
        public static ArrayList arrVirtualRoute_BSEnd_CoorY { get { return UserSession.Get(typeof(UpdateMapBL), () => new ArrayList()); } }
        /// <summary>
        /// Cursor into the parallel lists; only CreateWalkingRouteBL advances it, so its calls must
        /// come in the order the pairs were added.
        /// </summary>
        public static int iCount { get { return UserSession.Get(typeof(UpdateMapBL), () => 0); } set { UserSession.Set(typeof(UpdateMapBL), value); } }

        // Lay tram Xe Buyt trong Bo Dem Tram Xe Buyt
        public static DataTable ViewBusStopInBoundaryBL(ref string strMessageLog, UpdateMapDTO umBusStopRadius)
        {
            DataTable dtBusStopInBoundary = ResultDA.ViewBusStopInBoundaryDA(ref strMessageLog, umBusStopRadius);

            return dtBusStopInBoundary;
        }

        // Kiem Tra 2 Tram Da Nam Tren 1 Tuyen Xe Buyt Hay Chua
        public static int CheckBusStopInLineBL(ref string strMessageLog, string strBusStopID1, string strBusStopID2)
        {
            return ResultDA.CheckBusStopInLineDA(ref strMessageLog, strBusStopID1, strBusStopID2);
        }

        public static void CreateWalkingRouteBL(string strDistance, string strTimeTravel)
        {
            // The quotient is integer division, so 840 gives 14 and creates the route, while 900
            // gives 15 and does not; int.Parse throws on non-integer text.
            if ((int.Parse(strTimeTravel)/60) < 15)
            {
                BusRouteDA.CreateWalkingRouteDA(arrVirtualRoute_BSBegin[iCount].ToString(), arrVirtualRoute_BSEnd[iCount].ToString(), strDistance);
            }
            // Advanced even when no route is created, so the next call moves on to the next stored
            // pair.
            iCount++;
        }

        // Xu ly virtual route
        public static List<string> checknode = new List<string>();
        public static bool ab = true;
        public static void UpdateVirtualRouteBL(ref string strMessageLog2, DataRow dr1)
        {
            UpdateMapDTO umBusStopRadius = new UpdateMapDTO();
            int count = 0;
            // Columns 0, 2 and 3 of the row are read as stop id, X and Y; "r" (round-trip)
            // formatting keeps every digit of the double.
            umBusStopRadius.BusStopCoorX = Convert.ToDouble(dr1[2]).ToString("r"); //RFormat
            umBusStopRadius.BusStopCoorY = Convert.ToDouble(dr1[3]).ToString("r"); //RFormat
            umBusStopRadius.Radius = Radius;
            DataTable dtBusStopInBoundary = ViewBusStopInBoundaryBL(ref strMessageLog2, umBusStopRadius);
            // The stop itself comes back inside its own boundary, so it is skipped by comparing
            // ids.
            foreach (DataRow dr in dtBusStopInBoundary.Rows)
                if (dr1[0].ToString() != dr[0].ToString())
                {
                    count = CheckBusStopInLineBL(ref strMessageLog2, dr1[0].ToString(), dr[0].ToString());
                    // A pair is recorded only when the check returns exactly 1; its ids and both
                    // sets of coordinates are appended together to keep the lists aligned.
                    if (count == 1)
                    {
                        arrVirtualRoute_BSBegin.Add(dr1[0].ToString());
                        arrVirtualRoute_BSEnd.Add(dr[0].ToString());
                        arrVirtualRoute_BSBegin_CoorX.Add(Convert.ToDouble(dr1[2]).ToString("r")); //RFormat
                        arrVirtualRoute_BSBegin_CoorY.Add(Convert.ToDouble(dr1[3]).ToString("r")); //RFormat
                        arrVirtualRoute_BSEnd_CoorX.Add(Convert.ToDouble(dr[2]).ToString("r"));//RFormat
                        arrVirtualRoute_BSEnd_CoorY.Add(Convert.ToDouble(dr[3]).ToString("r")); //RFormat
                    }
                }
        }
        /// <summary>
        /// Shared static state for Core: the node the search just stepped from. Navigate resets it
        /// before each search.
        /// </summary>
        public static string cnod="";
        /// <summary>
        /// Depth-first enumeration of every path from node to lnode over the segments in line;
        /// every complete path is handed to SetResult, so the number of results can grow quickly
        /// with the size of the network.
        /// </summary>
        public static void Core(String fnode, String node, List<BUSLineDTO> resultline, String lnode, List<BUSLineDTO> line, List<ResultDTO> res)
        {       
            // Reaching the target records the path; the clear only empties this call's copy,
            // because every recursive call receives its own list.
            if (node.Equals(lnode)) {
                SetResult(resultline, fnode, res);
                resultline.Clear();
            } else {
                String guard = cnod;
                foreach (BUSLineDTO a in line) { 
                    // A segment is followed only if it leaves the current node, does not step
                    // straight back to cnod, and does not lead to a node that is already the
                    // source of a segment in the path, so no node repeats.
                    if (a.sourceNode.Equals(node) && !cnod.Equals( a.targetNode) && !resultline.Exists(l => l.sourceNode.Equals(a.targetNode))) {
                        cnod = node;
                        resultline.Add(a);
                        
                        // The callee gets a copy, so its additions and clears never disturb this
                        // call's list.
                        Core(fnode, a.targetNode, new List<BUSLineDTO>(resultline), lnode, line, res);
                        // cnod is restored and the just-added segment is removed (both branches
                        // drop the last element) so the next sibling segment starts from the same
                        // state.
                        cnod = guard;
                        if(resultline.Count==1)
                            resultline.RemoveAt(0);
                        else if (resultline.Count > 1) 
                            resultline.RemoveAt(resultline.Count - 1);
                    } 
                }
            }
        }

        public static void SetResult(List<BUSLineDTO> resultline, String fnode, List<ResultDTO> res)
        { 
            ResultDTO result = new ResultDTO();

            foreach ( BUSLineDTO a in resultline)
            {
                result.addLine(a);
            }
            // Stops are counted as segments plus one, so a 3-segment path gives 4; getLength also
            // stores the summed length in result.length.
            result.nodes = resultline.Count +1;
            result.getLength();

            res.Add(result);
        }

        public void insertResultToDatabase(List<ResultDTO> res) { 
        }

        /// <summary>
        /// Picks the minimum length with a strict comparison, so the earliest result wins ties; res
        /// must not be empty.
        /// </summary>
        public static ResultDTO releaseShortest(List<ResultDTO> res) {
            ResultDTO result = res[0];
            for (int i = 1; i < res.Count; i++) 
            {
                if (res[i].length < result.length) result = res[i];

            }
            result.print = result.getnumber() + "la duong di ngan nhat voi do dai bang " + result.getLength();
            // getnumber returns "0" when some segment has no route, and 8888 then marks the result
            // as having no usable route.
            if (result.getnumber().Equals("0")) result.ID = 8888;
            return result;
        }

        /// <summary>
        /// Same scan as releaseShortest, but comparing stop counts.
        /// </summary>
        public static ResultDTO releaseLeast(List<ResultDTO> res) {
            ResultDTO result = res[0];
            for (int i = 1; i < res.Count; i++) 
            {
                if (res[i].nodes < result.nodes) result = res[i];

            }
            result.print = result.getnumber() + "la duong di qua it tram nhat voi " + result.nodes + " tram";
            if (result.getnumber().Equals("0")) result.ID = 8888;
            return result;
        }
        
        public static ResultDTO releaseLeastChange(List<ResultDTO> res) 
        {
            // Calling getnumber fills res[0].change, which the loop below compares against.
            int number = res[0].getnumber().Length;
            ResultDTO result = res[0];
            for (int i = 1; i < res.Count; i++) 
            {
                // Each candidate's change count is computed by this getnumber call before the
                // comparison; candidates with no usable route are skipped, but res[0] is not
                // filtered.
                if (!(res[i].getnumber().Equals("0"))) 
                {
                    if (result.change > res[i].change) result = res[i];
                }
            }
            result.print = result.getnumber() + " la duong it doi tuyen nhat voi " + result.change+ " lan doi tuyen";
            if (result.getnumber().Equals("0")) result.ID = 8888;
            return result;
        }

        /// <summary>
        /// Each call reloads all segments and routes before searching, so NavigateAll pays that
        /// load for every pair and type.
        /// </summary>
        public static void Navigate(int id, int type, String node1, String node2)
        {
            List<BusRouteDTO> lroute = new List<BusRouteDTO>();
            List<BUSLineDTO> line = new List<BUSLineDTO>();
            BusRouteDA routeDA = new BusRouteDA();
            LineDA lineDA = new LineDA();
            lineDA.LoadLineAll(line);
            routeDA.LoadBusRouteAll(lroute, line); 
            List<BUSLineDTO> linein = new List<BUSLineDTO>();       
            List<ResultDTO> res = new List<ResultDTO>();
            List<int> listroute = new List<int>();
            // Must be reset so a value left over from an earlier search does not block the first
            // step.
            cnod = "";
            Core(node1, node1, linein, node2, line, res);
            Boolean no = false;
            if (res.Count == 0) no = true;
            ResultDA resultDa = new ResultDA();
            // Nothing is inserted when no path exists; type 1 saves the shortest path, 2 the one
            // with the fewest stops, and any other value the one with the fewest route changes,
            // saved with type code 3.
            if (no == false)
            {
                if (type == 1) resultDa.InsertResult(releaseShortest(res),id,1);         
                else if (type == 2) resultDa.InsertResult(releaseLeast(res),id,2);
                else resultDa.InsertResult(releaseLeastChange(res),id,3);
            }
        }
        public static void NavigateAll()
        {
            BusStopDA busstopDA = new BusStopDA();
            List<BusStopDTO> listNode = new List<BusStopDTO>();
            busstopDA.LoadNodeAll(listNode);
            // co ends as the square of the stop count.
            int id = 1, co = 0;
            foreach (BusStopDTO bus1 in listNode)
            {
                foreach (BusStopDTO bus2 in listNode)
                {
                    co++;
                }
            }
            foreach (BusStopDTO bus1 in listNode)
            {
                foreach (BusStopDTO bus2 in listNode)
                {                    
                    // Both directions of each pair are searched, and each pair takes three
                    // consecutive ids: the first pair uses 1, 2 and 3, the next 4, 5 and 6.
                    if (!(bus1.BusStopID.Equals(bus2.BusStopID))) {
                        ab = true;
                        Navigate(id, 1, bus1.BusStopID, bus2.BusStopID);
                        id++;
                        Navigate(id, 2, bus1.BusStopID, bus2.BusStopID);
                        id++;
                        Navigate(id, 3, bus1.BusStopID, bus2.BusStopID);
                        id++;
                    }
                }
            }
        }
    }
}
