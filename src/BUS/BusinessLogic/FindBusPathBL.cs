/*
 * Turns rows from the bus-stop, route and result data-access classes into parallel lists of
 * coordinates, HTML labels and comma-joined route numbers, plus an HTML text describing the trip,
 * for callers to read after each call. Every list, counter, cached table and the trip text is a
 * static property read and written through UserSession.Get and UserSession.Set, each with a
 * factory giving an empty list, 0, "" or null. ViewBusPathByBusStopBL fills the arrPointList
 * group. LoadAllBusStopBL fills the arrAllBusStop group and caches the table that
 * loadBusStopListBL returns. The three ViewDetail methods and ViewBusStopDetailByNameBL each clear
 * and refill the arrBusStopByRoute group and its counter.
 */
using System.Data;
using System.Collections;
using BusMapProject.BUS.DataAccess;

namespace BusMapProject.BUS.BusinessLogic
{
    public class FindBusPathBL
    {
 
        /// <summary>
        /// The three arrPointList lists are parallel: index i holds the X, Y and route type, all as
        /// strings, of the i-th point of the path built by ViewBusPathByBusStopBL.
        /// </summary>
        public static ArrayList arrPointList_CoorX { get { return UserSession.Get(typeof(FindBusPathBL), () => new ArrayList()); } }
        public static ArrayList arrPointList_CoorY { get { return UserSession.Get(typeof(FindBusPathBL), () => new ArrayList()); } }
        public static ArrayList arrPointList_RouteType { get { return UserSession.Get(typeof(FindBusPathBL), () => new ArrayList()); } }
        public static int iPointList_Index = 0;

        /// <summary>
        /// Text placed before a stop name where the trip text starts a riding leg; the walking and
        /// plain-stop cases write the same words inline instead of using this constant.
        /// </summary>
        private const string strPrefixName = "trạm xe tại ";
        private const string strColor = "DarkBlue";

        /// <summary>
        /// Number of entries in each of the five parallel arrAllBusStop lists. It is reset to 0
        /// when LoadAllBusStopBL starts and set to the list size only when the table load succeeds.
        /// </summary>
        public static int iAllBusStopIndex { get { return UserSession.Get(typeof(FindBusPathBL), () => 0); } set { UserSession.Set(typeof(FindBusPathBL), value); } }
        public static ArrayList arrAllBusStopCoorX { get { return UserSession.Get(typeof(FindBusPathBL), () => new ArrayList()); } }
        public static ArrayList arrAllBusStopCoorY { get { return UserSession.Get(typeof(FindBusPathBL), () => new ArrayList()); } }
        public static ArrayList arrAllBusStopName { get { return UserSession.Get(typeof(FindBusPathBL), () => new ArrayList()); } }
        public static ArrayList arrAllBusStopID { get { return UserSession.Get(typeof(FindBusPathBL), () => new ArrayList()); } }
        public static ArrayList arrAllBusStopRouteList { get { return UserSession.Get(typeof(FindBusPathBL), () => new ArrayList()); } }
        /// <summary>
        /// Table from the last successful LoadAllBusStopBL call; its factory gives null until one
        /// is stored.
        /// </summary>
        private static DataTable dtbAllBusStop { get { return UserSession.Get(typeof(FindBusPathBL), () => (DataTable)null); } set { UserSession.Set(typeof(FindBusPathBL), value); } }

        public static DataTable dtbViewPointInResult;

        /// <summary>
        /// Count of stops in the parallel arrBusStopByRoute lists. It is 0 while they are being
        /// rebuilt and is set only after a run that reaches the end of its rows.
        /// </summary>
        public static int iBusStopByRouteIndex { get { return UserSession.Get(typeof(FindBusPathBL), () => 0); } set { UserSession.Set(typeof(FindBusPathBL), value); } }
        public static ArrayList arrBusStopByRouteCoorX { get { return UserSession.Get(typeof(FindBusPathBL), () => new ArrayList()); } }
        public static ArrayList arrBusStopByRouteCoorY { get { return UserSession.Get(typeof(FindBusPathBL), () => new ArrayList()); } }
        public static ArrayList arrBusStopByRouteName { get { return UserSession.Get(typeof(FindBusPathBL), () => new ArrayList()); } }
        public static ArrayList arrBusStopByRouteID { get { return UserSession.Get(typeof(FindBusPathBL), () => new ArrayList()); } }
        public static ArrayList arrBusStopByRouteList { get { return UserSession.Get(typeof(FindBusPathBL), () => new ArrayList()); } }
        /// <summary>
        /// Route number of each stop in the detail results, one entry per row and in the same order
        /// as the coordinate, name, ID and route-list entries.
        /// </summary>
        public static ArrayList arrBusStopByRouteNumber { get { return UserSession.Get(typeof(FindBusPathBL), () => new ArrayList()); } }
        /// <summary>
        /// HTML trip text built by the ViewDetail methods, or a not-found or connection-error
        /// message when their query fails.
        /// </summary>
        public static string strThongTinDuongDi { get { return UserSession.Get(typeof(FindBusPathBL), () => ""); } set { UserSession.Set(typeof(FindBusPathBL), value); } }

        /// <summary>
        /// Looks up one stored result between two stops, loads its points, and rebuilds the
        /// arrPointList lists as begin stop, then every point, then end stop.
        /// </summary>
        public static void ViewBusPathByBusStopBL(ref string strMessageLog, string strResultType, string strBusStopID_Begin, string strBusStopID_End)
        {
            string strResultID = "";
            DataTable dtb;
            // strResultType picks the query: "2" asks for the fewest routes, "1" for the fewest
            // stops, and any other value, including null or empty, falls to the shortest path.
            if (strResultType == "2")
            {
                dtb = ResultDA.ViewResultAtLeastBusRouteDA(ref strMessageLog, strBusStopID_Begin, strBusStopID_End);
            }
            else if (strResultType == "1")
            {
                dtb = ResultDA.ViewResultAtLeastBusStopDA(ref strMessageLog, strBusStopID_Begin, strBusStopID_End);
            }
            else
            {
                dtb = ResultDA.ViewResultShortestPathDA(ref strMessageLog, strBusStopID_Begin, strBusStopID_End);
            }
            
            // When the first query returns null, nothing here changes: the point lists keep their
            // old contents and strMessageLog holds whatever the data-access call put there.
            if (dtb != null)
            {
                if (dtb.Rows.Count > 0)
                {
                    // Only the first result row is used; its column 0 is the result id that keys
                    // the point query, and dtb is then reused for the point rows.
                    strResultID = dtb.Rows[0][0].ToString();
                    dtb = BusRouteDA.ViewPointInResultDA(ref strMessageLog, strResultID);
                    if (dtb != null)
                    {
                        // The lists are cleared only after the point query has returned a table,
                        // so a failed point query leaves the previous path in place.
                        arrPointList_CoorX.Clear();
                        arrPointList_CoorY.Clear();
                        arrPointList_RouteType.Clear();

                        DataTable dtb_BusStopBegin = BusStopDA.LoadBusStopCoordinateDA(ref strMessageLog, strBusStopID_Begin);
                        DataTable dtb_BusStopEnd = BusStopDA.LoadBusStopCoordinateDA(ref strMessageLog, strBusStopID_End);

                        // If either end stop has no coordinate row, the cleared lists stay empty
                        // and no message is set.
                        if(dtb_BusStopBegin.Rows.Count >0 && dtb_BusStopEnd.Rows.Count >0)
                        {
                        arrPointList_CoorX.Add(dtb_BusStopBegin.Rows[0][0].ToString());
                        arrPointList_CoorY.Add(dtb_BusStopBegin.Rows[0][1].ToString());
                        // The begin stop takes the route type of the first point and the end stop
                        // that of the last. All three lists therefore grow by the same amount:
                        // three point rows give five entries in each.
                        arrPointList_RouteType.Add(dtb.Rows[0][4].ToString());
                        foreach (DataRow item in dtb.Rows)
                        {
                            arrPointList_CoorX.Add(item[2].ToString());
                            arrPointList_CoorY.Add(item[3].ToString());
                            arrPointList_RouteType.Add(item[4].ToString()); 
                        }
                        arrPointList_CoorX.Add(dtb_BusStopEnd.Rows[0][0].ToString());
                        arrPointList_CoorY.Add(dtb_BusStopEnd.Rows[0][1].ToString());
                        arrPointList_RouteType.Add(dtb.Rows[dtb.Rows.Count - 1][4].ToString());
                        }

                        

                    }
                    else
                    {
                        // Not-found message for the case where the point query returns null.
                        strMessageLog = "Không tìm thấy tuyến đường bạn cần tìm.";
                    }
                }
                else
                {
                    // The result query returned a table with no rows, so the same not-found
                    // message is set.
                    strMessageLog = "Không tìm thấy tuyến đường bạn cần tìm.";
                }
            }

        }

        /// <summary>
        /// Clears the arrAllBusStop lists and counter, loads every stop, and appends one entry per
        /// stop row to each of the five lists.
        /// </summary>
        public static void LoadAllBusStopBL(ref string strMessageLog)
        {
            arrAllBusStopCoorX.Clear();
            arrAllBusStopCoorY.Clear();
            iAllBusStopIndex = 0;
            arrAllBusStopName.Clear();
            arrAllBusStopID.Clear();
            arrAllBusStopRouteList.Clear();

            // The table is kept in session so loadBusStopListBL can return it later without
            // another query.
            dtbAllBusStop = BusStopDA.LoadAllBusStopDA(ref strMessageLog);
            if (dtbAllBusStop != null)
            {
                DataTable dtbRouteList;
                string strRouteList = "";

                foreach (DataRow item in dtbAllBusStop.Rows)
                {
                    arrAllBusStopID.Add(item[0].ToString());
                    // Label is HTML: the stop ID in bold, a line break, then the name from column
                    // 1.
                    arrAllBusStopName.Add("<b>" + item[0].ToString() + "</b><br>" + item[1].ToString());
                    arrAllBusStopCoorX.Add(item[2].ToString());
                    arrAllBusStopCoorY.Add(item[3].ToString());

                    // One extra query per stop gets the routes that serve it; strMessageLog can be
                    // overwritten by any of these calls.
                    dtbRouteList = BusStopDA.ViewListRoute_ByBusStop(ref strMessageLog, item[0].ToString());
                    if (dtbRouteList != null)
                    {
                        foreach (DataRow row in dtbRouteList.Rows)
                        {
                            strRouteList = strRouteList + "," + row[0].ToString();
                        }

                        if (strRouteList.Length > 0)
                        {
                            // Drops the leading comma added before each item: routes 8 and 19
                            // build ",8,19", which becomes "8,19". A stop with no routes keeps "".
                            strRouteList = strRouteList.Substring(1, strRouteList.Length-1);
                        }

                    }
                    // An entry is added even when the route query returns null, so this list stays
                    // index-aligned with the ID, name and coordinate lists.
                    arrAllBusStopRouteList.Add(strRouteList);
                    strRouteList = "";

                }
                // The counter is set only on success; after a null table it stays 0 and the lists
                // stay empty.
                iAllBusStopIndex = arrAllBusStopCoorX.Count;
            }
        }

        /// <summary>
        /// Returns the cached table without querying; the factory default is null before
        /// LoadAllBusStopBL has stored one.
        /// </summary>
        public static DataTable loadBusStopListBL()
        {
            return dtbAllBusStop;
        }

        /// <summary>
        /// Builds the stop lists and the trip text for the fewest-routes path. Each row is one
        /// stop: column 0 ID, 1 name, 3 and 4 coordinates, 6 a type where "2" marks a walking step,
        /// and 7 the route number.
        /// </summary>
        public static void ViewDetailAtLeastRouteBL(ref string strMessageLog, string strBusStopBegin, string strBusStopEnd)
        {
            arrBusStopByRouteCoorX.Clear();
            arrBusStopByRouteCoorY.Clear();
            arrBusStopByRouteName.Clear();
            arrBusStopByRouteID.Clear();
            iBusStopByRouteIndex = 0;
            arrBusStopByRouteList.Clear();
            arrBusStopByRouteNumber.Clear();
            strThongTinDuongDi = "";

            // strStyle holds the previous row's route number and starts as "start" to mark the
            // first row. style holds the previous row's type. isFirstTime makes the next stop name
            // be written as the opening stop of a leg.
            bool isFirstTime = false;
            string strStyle = "start";
            string style = "";
            string strRouteList = "";
            DataTable dtbRouteList;
            DataTable dtb = BusStopDA.ViewDetailAtLeastRouteDA(ref strMessageLog, strBusStopBegin, strBusStopEnd);
            if (dtb != null)
            {
                if (dtb.Rows.Count > 0)
                {
                    foreach (DataRow item in dtb.Rows)
                    {
                        dtbRouteList = BusStopDA.ViewListRoute_ByBusStop(ref strMessageLog, item[0].ToString());
                        if (dtbRouteList != null)
                        {
                            foreach (DataRow row in dtbRouteList.Rows)
                            {
                                strRouteList = strRouteList + "," + row[0].ToString();
                            }

                            if (strRouteList.Length > 0)
                            {
                                strRouteList = strRouteList.Substring(1, strRouteList.Length - 1);
                            }

                        }
                        arrBusStopByRouteList.Add(strRouteList);
                        strRouteList = "";

                        arrBusStopByRouteCoorX.Add(item[3].ToString());
                        arrBusStopByRouteCoorY.Add(item[4].ToString());

                        // A heading is written only when the route number changes; consecutive
                        // rows on one route add only stop lines.
                        if (strStyle != item[7].ToString())
                        {
                            if (item[6].ToString() != "2")
                            {
                                // First row: "Board route N at", and the opening flag is set.
                                if (strStyle == "start")
                                {
                                    strThongTinDuongDi = strThongTinDuongDi + "Lên <b>tuyến số " + item[7].ToString() + " </b>ở ";
                                    isFirstTime = true;
                                }
                                else if (style != "2")
                                {
                                    strThongTinDuongDi = strThongTinDuongDi + " và xuống tại <b>tuyến số " + strStyle + "</b>";
                                    strThongTinDuongDi = strThongTinDuongDi + "<br>Sau đó, lên <b>tuyến số " + item[7].ToString() + " tại </b>";
                                    isFirstTime = true;
                                }
                                else if (style == "2")
                                {
                                    strThongTinDuongDi = strThongTinDuongDi + " để lên <b>tuyến số " + item[7].ToString() + "</b>. Xe buýt sẽ đi qua các trạm theo thứ tự sau";
                                }
                            }
                            else
                            {
                                // Entering a walking step closes the current route and adds a
                                // dark-blue "Walk to" heading; the flag makes the next name appear
                                // in dark blue.
                                strThongTinDuongDi = strThongTinDuongDi + "<b> và xuống tại tuyến số " + strStyle + "</b>";

                                strThongTinDuongDi = strThongTinDuongDi + "<font color='DarkBlue'><br><b>Đi bộ đến </b></font>";
                                isFirstTime = true;
                            }
                        }


                        // Trace for stops A and B on route 8, then C and D on route 19, all
                        // non-walking. A gives "Board route 8 at" + prefix + A + the stop-order
                        // phrase. B gives "<br>- stop at B". C closes route 8, boards route 19,
                        // and writes C with the prefix. D gives a plain line. The text after the
                        // loop closes route 19.
                        if (!isFirstTime)
                        {
                            strThongTinDuongDi = strThongTinDuongDi + "<br>- trạm xe tại " + item[1];
                        }
                        else
                        {
                            // The flag covers only one row, so the following stops on the same leg
                            // go back to plain lines.
                            isFirstTime = false;
                            if (item[6].ToString() == "2")
                            {
                                strThongTinDuongDi = strThongTinDuongDi + "<font color='DarkBlue'>trạm xe tại " + item[1] + "</font>";
                            }
                            else
                            {
                                strThongTinDuongDi = strThongTinDuongDi + strPrefixName + item[1] + ". Xe buýt sẽ đi qua các trạm theo thứ tự sau";
                            }
                        }


                        // Both type and route number are stored after the row is written, so the
                        // next row compares against this one.
                        style = item[6].ToString();
                        strStyle = item[7].ToString();
                        arrBusStopByRouteNumber.Add(strStyle);

                        arrBusStopByRouteID.Add(item[0].ToString());
                        arrBusStopByRouteName.Add("<b>" + item[0].ToString() + "</b><br>" + item[1].ToString());
                    }
                    // Closes the last leg with the route number of the final row.
                    strThongTinDuongDi = strThongTinDuongDi + " và xuống <b>tuyến số " + strStyle + "</b>";
                    // Set only here, so it reads 0 while rows are missing or the query has failed.
                    iBusStopByRouteIndex = arrBusStopByRouteCoorX.Count;
                }
                else
                {
                    // No rows: the trip text becomes the not-found message and all lists stay
                    // empty.
                    strThongTinDuongDi = "Không tìm thấy tuyến đường bạn cần tìm.";
                }
            }
            else
            {
                // A null table replaces the trip text with a connection-error message.
                strThongTinDuongDi = "Lỗi kết nối.";
            }
            
        }

        /// <summary>
        /// Same steps as ViewDetailAtLeastRouteBL, with rows from ViewDetailAtLeastBSDA for the
        /// fewest-stops path. The column layout and text rules are copied line for line, so a
        /// change to the trip text must be made in each ViewDetail method separately.
        /// </summary>
        public static void ViewDetailAtLeastBSBL(ref string strMessageLog, string strBusStopBegin, string strBusStopEnd)
        {
            arrBusStopByRouteCoorX.Clear();
            arrBusStopByRouteCoorY.Clear();
            arrBusStopByRouteName.Clear();
            arrBusStopByRouteID.Clear();
            iBusStopByRouteIndex = 0;
            arrBusStopByRouteList.Clear();
            arrBusStopByRouteNumber.Clear();
            strThongTinDuongDi = "";

            string strRouteList = "";
            DataTable dtbRouteList;


            bool isFirstTime = false;
            string strStyle = "start";
            string style = "";

            DataTable dtb = BusStopDA.ViewDetailAtLeastBSDA(ref strMessageLog, strBusStopBegin, strBusStopEnd);
            if (dtb != null)
            {
                if (dtb.Rows.Count > 0)
                {
                    foreach (DataRow item in dtb.Rows)
                    {
                        dtbRouteList = BusStopDA.ViewListRoute_ByBusStop(ref strMessageLog, item[0].ToString());
                        if (dtbRouteList != null)
                        {
                            foreach (DataRow row in dtbRouteList.Rows)
                            {
                                strRouteList = strRouteList + "," + row[0].ToString();
                            }

                            if (strRouteList.Length > 0)
                            {
                                strRouteList = strRouteList.Substring(1, strRouteList.Length - 1);
                            }

                        }
                        arrBusStopByRouteList.Add(strRouteList);
                        strRouteList = "";

                        arrBusStopByRouteCoorX.Add(item[3].ToString());
                        arrBusStopByRouteCoorY.Add(item[4].ToString());

                        // Same route-change rules as the fewest-routes method: first row, a change
                        // between riding legs, a change after walking, or entering a walking step.
                        if (strStyle != item[7].ToString())
                        {
                            if (item[6].ToString() != "2")
                            {
                                if (strStyle == "start")
                                {
                                    strThongTinDuongDi = strThongTinDuongDi + "Lên <b>tuyến số " + item[7].ToString() + " </b>ở ";
                                    isFirstTime = true;
                                }
                                else if (style != "2")
                                {
                                    strThongTinDuongDi = strThongTinDuongDi + " và xuống tại <b>tuyến số " + strStyle + "</b>";
                                    strThongTinDuongDi = strThongTinDuongDi + "<br>Sau đó, lên <b>tuyến số " + item[7].ToString() + " tại </b>";
                                    isFirstTime = true;
                                }
                                else if (style == "2")
                                {
                                    strThongTinDuongDi = strThongTinDuongDi + " để lên <b>tuyến số " + item[7].ToString() + "</b>. Xe buýt sẽ đi qua các trạm theo thứ tự sau";
                                }
                            }
                            else
                            {
                                strThongTinDuongDi = strThongTinDuongDi + "<b> và xuống tại tuyến số " + strStyle + "</b>";

                                strThongTinDuongDi = strThongTinDuongDi + "<font color='DarkBlue'><br><b>Đi bộ đến </b></font>";
                                isFirstTime = true;
                            }
                        }


                        if (!isFirstTime)
                        {
                            strThongTinDuongDi = strThongTinDuongDi + "<br>- trạm xe tại " + item[1];
                        }
                        else
                        {
                            isFirstTime = false;
                            if (item[6].ToString() == "2")
                            {
                                strThongTinDuongDi = strThongTinDuongDi + "<font color='DarkBlue'>trạm xe tại " + item[1] + "</font>";
                            }
                            else
                            {
                                strThongTinDuongDi = strThongTinDuongDi + strPrefixName + item[1] + ". Xe buýt sẽ đi qua các trạm theo thứ tự sau";
                            }
                        }


                        style = item[6].ToString();
                        strStyle = item[7].ToString();
                        arrBusStopByRouteNumber.Add(strStyle);

                        arrBusStopByRouteID.Add(item[0].ToString());
                        arrBusStopByRouteName.Add("<b>" + item[0].ToString() + "</b><br>" + item[1].ToString());
                    }
                    // Closes the final leg and sets the stop count only after every row has been
                    // processed.
                    strThongTinDuongDi = strThongTinDuongDi + " và xuống <b>tuyến số " + strStyle + "</b>";
                    iBusStopByRouteIndex = arrBusStopByRouteCoorX.Count;
                }
                else
                {
                    strThongTinDuongDi = "Không tìm thấy tuyến đường bạn cần tìm.";
                }
            }
            else
            {
                strThongTinDuongDi = "Lỗi kết nối.";
            }
        }


        /// <summary>
        /// Same steps as the other two ViewDetail methods, with rows from ViewDetailShortestPathDA
        /// for the shortest path. The row layout and trip-text rules are the same.
        /// </summary>
        public static void ViewDetailShortestPathBL(ref string strMessageLog, string strBusStopBegin, string strBusStopEnd)
        {
            arrBusStopByRouteCoorX.Clear();
            arrBusStopByRouteCoorY.Clear();
            arrBusStopByRouteName.Clear();
            arrBusStopByRouteID.Clear();
            arrBusStopByRouteList.Clear();
            arrBusStopByRouteNumber.Clear();
            iBusStopByRouteIndex = 0;
            strThongTinDuongDi = "";
            string strRouteList = "";
            DataTable dtbRouteList;


            bool isFirstTime = false;
            string strStyle = "start";
            string style = "";
            DataTable dtb = BusStopDA.ViewDetailShortestPathDA(ref strMessageLog, strBusStopBegin, strBusStopEnd);
            if (dtb != null)
            {
                if (dtb.Rows.Count > 0)
                {
                    foreach (DataRow item in dtb.Rows)
                    {
                        dtbRouteList =  BusStopDA.ViewListRoute_ByBusStop(ref strMessageLog, item[0].ToString());
                        if (dtbRouteList != null)
                        {
                            foreach (DataRow row in dtbRouteList.Rows)
                            {
                                strRouteList = strRouteList + "," + row[0].ToString();
                            }

                            if (strRouteList.Length > 0)
                            {
                                strRouteList = strRouteList.Substring(1, strRouteList.Length - 1);
                            }

                        }
                        arrBusStopByRouteList.Add(strRouteList);
                        strRouteList = "";

                        arrBusStopByRouteCoorX.Add(item[3].ToString());
                        arrBusStopByRouteCoorY.Add(item[4].ToString());

                        // Headings appear only on a change of route number, as in the other
                        // ViewDetail methods.
                        if (strStyle != item[7].ToString())
                        {
                            if (item[6].ToString() != "2")
                            {
                                if (strStyle == "start" )
                                {
                                    strThongTinDuongDi = strThongTinDuongDi + "Lên <b>tuyến số " + item[7].ToString() + " </b>ở ";
                                    isFirstTime = true;
                                }
                                else if (style != "2")
                                {
                                    strThongTinDuongDi = strThongTinDuongDi + " và xuống tại <b>tuyến số " + strStyle + "</b>";
                                    strThongTinDuongDi = strThongTinDuongDi + "<br>Sau đó, lên <b>tuyến số " + item[7].ToString() + " tại </b>";
                                    isFirstTime = true;
                                }
                                else if (style == "2")
                                {
                                    strThongTinDuongDi = strThongTinDuongDi + " để lên <b>tuyến số " + item[7].ToString() + "</b>. Xe buýt sẽ đi qua các trạm theo thứ tự sau";
                                }
                            }
                            else
                            {
                                strThongTinDuongDi = strThongTinDuongDi + "<b> và xuống tại tuyến số " + strStyle + "</b>";

                                strThongTinDuongDi = strThongTinDuongDi + "<font color='DarkBlue'><br><b>Đi bộ đến </b></font>";
                                isFirstTime = true;                          
                            }
                        }


                        if (!isFirstTime)
                        {
                            strThongTinDuongDi = strThongTinDuongDi + "<br>- trạm xe tại " + item[1];
                        }
                        else
                        {
                            isFirstTime = false;
                            if (item[6].ToString() == "2")
                            {
                                strThongTinDuongDi = strThongTinDuongDi + "<font color='DarkBlue'>trạm xe tại " + item[1] + "</font>";
                            }
                            else
                            {
                                strThongTinDuongDi = strThongTinDuongDi + strPrefixName + item[1] + ". Xe buýt sẽ đi qua các trạm theo thứ tự sau";
                            }
                        }


                        style = item[6].ToString();
                        strStyle = item[7].ToString();
                        arrBusStopByRouteNumber.Add(strStyle);

                        arrBusStopByRouteID.Add(item[0].ToString());
                        arrBusStopByRouteName.Add("<b>" + item[0].ToString() + "</b><br>" + item[1].ToString());
                    }
                    // Closing phrase and stop count are written only for a non-empty result.
                    strThongTinDuongDi = strThongTinDuongDi + " và xuống <b>tuyến số " + strStyle + "</b>";
                    iBusStopByRouteIndex = arrBusStopByRouteCoorX.Count;
                }
                else
                {
                    strThongTinDuongDi = "Không tìm thấy tuyến đường bạn cần tìm.";
                }
            }
            else
            {
                strThongTinDuongDi = "Lỗi kết nối.";
            }
        }

        /// <summary>
        /// Searches stops by address text and rebuilds the route, name, coordinate and ID lists
        /// from the matches, returning the route-list list itself. arrBusStopByRouteNumber and
        /// strThongTinDuongDi are not reset here.
        /// </summary>
        public static ArrayList ViewBusStopDetailByNameBL(ref string strMessageLog, string strAddress)
        {
            arrBusStopByRouteCoorX.Clear();
            arrBusStopByRouteCoorY.Clear();
            arrBusStopByRouteName.Clear();
            arrBusStopByRouteID.Clear();
            arrBusStopByRouteList.Clear();
            iBusStopByRouteIndex = 0;

            DataTable dtb = BusStopDA.ViewBusStopDetailByNameDA(ref strMessageLog, strAddress);
            // On a null table the caller gets back the list that was just cleared, and the count
            // stays 0.
            if (dtb == null) return arrBusStopByRouteList;
            string strRouteList = "";
            DataTable dtb1;
            foreach (DataRow item in dtb.Rows)
            {
                dtb1 = BusStopDA.ViewListRoute_ByBusStop(ref strMessageLog, item[0].ToString());
                if (dtb1 != null)
                {
                    foreach (DataRow row in dtb1.Rows)
                    {
                        strRouteList = strRouteList + "," + row[0].ToString();
                    }

                    if (strRouteList.Length > 0)
                    {
                        strRouteList = strRouteList.Substring(1, strRouteList.Length - 1);
                    }

                }
                arrBusStopByRouteList.Add(strRouteList);
                strRouteList = "";
                arrBusStopByRouteName.Add("<b>" + item[0].ToString() + "</b><br>" + item[1].ToString());
                // This query puts coordinates in columns 2 and 3, unlike the ViewDetail rows,
                // which use 3 and 4.
                arrBusStopByRouteCoorX.Add(item[2].ToString());
                arrBusStopByRouteCoorY.Add(item[3].ToString());
                arrBusStopByRouteID.Add(item[0].ToString());
            }
            // Each row adds one entry to every list, so the row count equals the size of each
            // list.
            iBusStopByRouteIndex = dtb.Rows.Count;
            return arrBusStopByRouteList;
        }
    }
}
