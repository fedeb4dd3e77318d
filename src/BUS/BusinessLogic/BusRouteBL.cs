/*
 * Turns tables from the route and line data-access classes into lists, DTOs and HTML strings for
 * the map GUI and the route-editing pages. Query methods clear their output lists, call a
 * BusRouteDA or LineDA method, and then either fill index-aligned lists of coordinates, names and
 * IDs or return a message string when the table is null or empty. Static fields cache the route
 * list, the line list, the selected route detail and the selected line. So loadDetailRoute or
 * setLineContent must run before loadPointOfRoute, DrawLine or the line lookups read that state.
 * The plain static fields are shared by every caller in the process.
 */
using System;
using System.Data;
using System.Collections;
using BusMapProject.BUS.DataAccess; 
using BusMapProject.BUS.DataTransferObject;
using System.Collections.Generic;
using System.Net;

namespace BusMapProject.BUS.BusinessLogic
{
    public class BusRouteBL
    {
        // Truyền các message ra GUI
        public static ArrayList arrBusRouteName { get { return UserSession.Get(typeof(BusRouteBL), () => new ArrayList()); } }
        public static ArrayList arrBusRouteID { get { return UserSession.Get(typeof(BusRouteBL), () => new ArrayList()); } }
        /// <summary>
        /// LoadBusStopByRouteIDBL fills these four lists in step, so index i in each one refers to
        /// the same stop row.
        /// </summary>
        public static ArrayList arrBusStopByRouteCoorX { get { return UserSession.Get(typeof(BusRouteBL), () => new ArrayList()); } } 
        public static ArrayList arrBusStopByRouteCoorY { get { return UserSession.Get(typeof(BusRouteBL), () => new ArrayList()); } }
        public static ArrayList arrBusStopByRouteName { get { return UserSession.Get(typeof(BusRouteBL), () => new ArrayList()); } }     
        public static ArrayList arrBusStopByRouteID { get { return UserSession.Get(typeof(BusRouteBL), () => new ArrayList()); } }    
        /// <summary>
        /// Set by ViewBusRouteDetailByIDBL only when a detail row is found; otherwise it keeps its
        /// previous value, which is null if it was never set.
        /// </summary>
        public static BusRouteDTO _BusRoute { get { return UserSession.Get(typeof(BusRouteBL), () => (BusRouteDTO)null); } set { UserSession.Set(typeof(BusRouteBL), value); } }
        // Lại là truyền CoorX và CoorY của các đường đi trên bản đồ sang GUI
        public static ArrayList arrPointList_CoorX { get { return UserSession.Get(typeof(BusRouteBL), () => new ArrayList()); } }
        public static ArrayList arrPointList_CoorY { get { return UserSession.Get(typeof(BusRouteBL), () => new ArrayList()); } }
        public static DataTable dtbViewPointInResult;

        /// <summary>
        /// Loaded when the class is first used; an exception from the data layer here surfaces as a
        /// TypeInitializationException. addRoute checks duplicates against this list and appends to
        /// it.
        /// </summary>
        public static List<BusRouteDTO> busroutelist = loadRouteList();
        /// <summary>
        /// Reloaded by loadDetailRoute, updateLine and addLine; setLineContent, getLineContent,
        /// loadLineContent and DrawLine search it by LineID.
        /// </summary>
        public static List<BUSLineDTO> linelist = loadLineall();
        /// <summary>
        /// Set by loadDetailRoute; loadPointOfRoute reads its line and line_t2 lists.
        /// </summary>
        public static BusRouteDTO routedetail = new BusRouteDTO();
        /// <summary>
        /// lin, bst1, bst2 and connectionpoint are set together by setLineContent: the selected
        /// line, its source and target stops, and its stored point string.
        /// </summary>
        public static BUSLineDTO lin = new BUSLineDTO();
        public static BusStopDTO bst1 = new BusStopDTO();
        public static BusStopDTO bst2 = new BusStopDTO();
        public static cPoint bs1 = new cPoint();
        public static string connectionpoint = "";
        /// <summary>
        /// Coordinate parts rebuilt by each DrawLine call, X in lx and Y in ly at the same index.
        /// </summary>
        public static List<string> lx = new List<string>();
        public static List<string> ly = new List<string>();

        public static void ViewBusRouteDetailByIDBL(ref string strMessageLog, string strRouteID)
        {
            DataTable dtbViewBusRouteDetail = BusRouteDA.ViewBusRouteDetailByIDDA(ref strMessageLog, strRouteID);            
            BusRouteDTO br = new BusRouteDTO();
            // A null table is treated as a connection failure and an empty one as no match; in
            // both cases _BusRoute is left unchanged and only strMessageLog is set.
            if (dtbViewBusRouteDetail != null)
            {
                if (dtbViewBusRouteDetail.Rows.Count > 0)
                {                    
                    // Lấy thông tin 1 tuyến xe buýt
                    br.LuotVe = dtbViewBusRouteDetail.Rows[0][12].ToString();
                    br.LuotDi = dtbViewBusRouteDetail.Rows[0][11].ToString();
                    br.GhiChu = dtbViewBusRouteDetail.Rows[0][14].ToString();
                    br.LoaiXe = dtbViewBusRouteDetail.Rows[0][9].ToString();
                    br.ThoiGianHoatDong = dtbViewBusRouteDetail.Rows[0][10].ToString();
                    br.GianCach = dtbViewBusRouteDetail.Rows[0][13].ToString();
                    br.ThoiGianChuyen = dtbViewBusRouteDetail.Rows[0][8].ToString();
                    br.SoChuyen = dtbViewBusRouteDetail.Rows[0][6].ToString();
                    br.CuLy = dtbViewBusRouteDetail.Rows[0][5].ToString();
                    br.LoaiHinhHoatDong = dtbViewBusRouteDetail.Rows[0][4].ToString();
                    br.TenTuyen = dtbViewBusRouteDetail.Rows[0][3].ToString();
                    br.SoTuyen = dtbViewBusRouteDetail.Rows[0][2].ToString();
                    // _BusRoute is replaced only after every field has been copied.
                    _BusRoute = br;                    
                }
                else
                {
                    strMessageLog = "Không có dữ liệu phù hợp";
                }
            }
            else
            {
                strMessageLog = "Kết nối Database có vấn đề";
            }
        }

        public static void ViewAllBusRouteDetailBL(ref string strMessageLog)
        {
            // Both lists are cleared first so a repeated call does not append to old results; a
            // null table leaves them empty without setting a message here.
            arrBusRouteName.Clear();
            arrBusRouteID.Clear();
            DataTable dtbAllBusRouteDetail = BusRouteDA.ViewAllBusRouteDetailDA(ref strMessageLog);
            if (dtbAllBusRouteDetail != null)
            {
                string Temp = "";
                foreach (DataRow dr in dtbAllBusRouteDetail.Rows)
                {                                        
                    // Chỉ truyền số tuyến xe và tên tuyến xe
                    if (dr[1].ToString() == "2")
                    {
                        // Only rows whose column 1 is "2" are kept. Example: row ("15", "2", "08",
                        // "Route A") adds the name "08. Route A" and the ID "15" at the same
                        // index.
                        Temp = dr[2].ToString() + ". " + dr[3].ToString();
                        arrBusRouteName.Add(Temp);
                        arrBusRouteID.Add(dr[0].ToString());
                    }
                }
            }
        }

        public static String LoadBusStopByRouteIDBL(ref string strMessageLog, String strBusRouteID)
        {
            // All four lists are cleared before the query, so a failed lookup leaves them empty
            // rather than holding the previous route's stops.
            arrBusStopByRouteCoorX.Clear();
            arrBusStopByRouteCoorY.Clear();
            arrBusStopByRouteName.Clear();
            arrBusStopByRouteID.Clear();
            DataTable dtbBusStopByRoute = BusRouteDA.LoadBusStopByRouteIDDA(ref strMessageLog, strBusRouteID);

            if (dtbBusStopByRoute != null)
            {
                if (dtbBusStopByRoute.Rows.Count > 0)
                {
                    foreach (DataRow dr in dtbBusStopByRoute.Rows)
                    {
                        arrBusStopByRouteCoorX.Add(dr[3].ToString());
                        arrBusStopByRouteCoorY.Add(dr[4].ToString());
                        // The name entry is HTML: column 0 in bold, a line break, then column 1,
                        // each HTML-encoded; the ID list gets column 0 unencoded.
                        arrBusStopByRouteName.Add("<b>" + WebUtility.HtmlEncode(dr[0].ToString()) + "</b>" + "<br>" + WebUtility.HtmlEncode(dr[1].ToString()));
                        arrBusStopByRouteID.Add(dr[0].ToString());
                    }
                    // null signals success; on failure the message is both returned and written to
                    // strMessageLog.
                    return null;
                }
                else
                {
                    return strMessageLog = "Không có kết quả phù hợp";
                }
            }
            else
            {
                return strMessageLog = "Không kết nối được Database";
            }

        }

        public static String ViewBusRouteInLineBL(ref string strMessageLog, String strRouteID)
        {
            arrPointList_CoorX.Clear();
            arrPointList_CoorY.Clear();
            DataTable dtbBusRouteInLine = BusRouteDA.ViewPointInRouteIDDA(ref strMessageLog, strRouteID);
            if (dtbBusRouteInLine != null)
            {                
                arrPointList_CoorX.Clear();
                arrPointList_CoorY.Clear();
                
                #region Them tram dau va tram cuoi vao duong di cua tuyen
                // The route's first and last stops come from a separate query and are wrapped
                // around the intermediate points.
                DataTable dtBusStopBeginEnd = BusRouteDA.LoadBusStopBeginEndByRouteIDDA(ref strMessageLog, strRouteID);
                if (dtBusStopBeginEnd != null)
                {
                    // Exactly two rows are required, with row 0 used as the start and row 1 as the
                    // end, so their order comes from the query. Example: three point rows give
                    // five coordinates.
                    if (dtBusStopBeginEnd.Rows.Count == 2)
                    {
                        // Tao mot tram dung xe buyt xuat phat cua lo trinh xe di moi tuyen
                        arrPointList_CoorX.Add(dtBusStopBeginEnd.Rows[0][2].ToString());
                        arrPointList_CoorY.Add(dtBusStopBeginEnd.Rows[0][3].ToString());
                        // Intermediate points keep the table's row order, using columns 2 and 3.
                        foreach (DataRow dr in dtbBusRouteInLine.Rows)
                        {
                            arrPointList_CoorX.Add(dr[2].ToString());
                            arrPointList_CoorY.Add(dr[3].ToString());
                        }
                        arrPointList_CoorX.Add(dtBusStopBeginEnd.Rows[1][2].ToString()); 
                        arrPointList_CoorY.Add(dtBusStopBeginEnd.Rows[1][3].ToString());// Tao mot tram dung xe buyt ket thuc cua lo trinh xe di moi tuyen
                        return null;
                    }
                    else
                    {
                        // On this failure and on the null cases below, the coordinate lists stay
                        // empty.
                        return strMessageLog = "Danh sách đường đi giữa 2 trạm này bị lỗi";
                    }                   
                }
                else
                {
                    return strMessageLog = "Không kết nối được Database";
                }
                #endregion
            }
            else
            {
                return strMessageLog = "Danh sách đường đi giữa 2 trạm này vẫn chưa cập nhật";
            }
        }

        public static string searchByName(string strBRname)
        {
            List<BusRouteDTO> searchresult = new List<BusRouteDTO>();
            BusRouteDA input = new BusRouteDA();
            searchresult = input.LoadSearchBusRAsName(strBRname);
            // Builds an HTML table with one row per matching route; the route number and name are
            // HTML-encoded, while nRouteID is inserted directly into attributes.
            string sreturn = '\n' + "<table width=450 border=1 align=center class=dstram>" + '\n';
            sreturn += "<tr>" + '\n';
            sreturn += "<td width=22></td>" + '\n';
            sreturn += "<td width=32><b>Số tuyến</b></td>" + '\n';
            sreturn += "<td width=127><b>Tên tuyến</b></td>" + '\n';
            sreturn += "<td width=50><b>Tình trạng</b></td>" + '\n';
            sreturn += "</tr>" + '\n';
            foreach (BusRouteDTO item in searchresult)
            {
                sreturn += "<tr class = enable>" + '\n';
                // The cell id is the route ID, so clickeditforroute receives it before the detail
                // link is followed.
                sreturn += "<td id=" + item.nRouteID + " onclick=clickeditforroute(this.id)>" + "<a href=DefaultA.aspx?searchtype=tt&viewtype=routedetailed><img src=/Images/1349443233_stock_macro-watch-variable.png width=20px " + "title= Xem chi tiết" + " border=0 /></a>" + "</td>" + '\n';
                sreturn += "<td style=color:#333>" + WebUtility.HtmlEncode(Convert.ToString(item.nRoutenumber)) + "</td>" + '\n';
                sreturn += "<td style=color:#333>" + WebUtility.HtmlEncode(Convert.ToString(item.strName)) + "</td>" + '\n';
                // Both status branches call fnChangeBusRouteStatus with the link title (the route
                // ID) and its id ("status" plus the route ID); only the label colour, text and
                // icon differ.
                if (item.bStatus == true)
                {
                    sreturn += "<td>" + "<a href= '#' id='status" + item.nRouteID + "' onclick='fnChangeBusRouteStatus(this.title,this.id)' title='" + item.nRouteID + "'>" + "<span style='color:green; font-weight:bold'>Mở </span>" + "<img src=/Images/1349458781_tick.png /></a>" + "</td>" + '\n';
                }
                else if (item.bStatus == false)
                {
                    sreturn += "<td>" + "<a href= '#' id='status" + item.nRouteID + "' onclick='fnChangeBusRouteStatus(this.title,this.id)' title='" + item.nRouteID + "'>" + "<span style='color:red; font-weight:bold'>Khóa </span>" + "<img src=/Images/1356525985_lock.png /></a>" + "</td>" + '\n';
                }
                sreturn += " </tr>" + '\n';
            }
            sreturn += "</table>" + '\n';
            return sreturn;
        }
        public static string loadTable()
        {
            // Renders the same markup as searchByName, but over a fresh load of every route
            // instead of the cached busroutelist.
            List<BusRouteDTO> allbusroutelist = loadRouteList();
            string sreturn = '\n' + "<table width=450 border=1 align=center class=dstram>" + '\n';
            sreturn += "<tr>" + '\n';
            sreturn += "<td width=22></td>" + '\n';
            sreturn += "<td width=32><b>Số tuyến</b></td>" + '\n';
            sreturn += "<td width=127><b>Tên tuyến</b></td>" + '\n';
            sreturn += "<td width=50><b>Tình trạng</b></td>" + '\n';
            sreturn += "</tr>" + '\n';
            foreach (BusRouteDTO item in allbusroutelist)
            {
                sreturn += "<tr class = enable>" + '\n';
                sreturn += "<td id=" + item.nRouteID + " onclick=clickeditforroute(this.id)>" + "<a href=DefaultA.aspx?searchtype=tt&viewtype=routedetailed><img src=/Images/1349443233_stock_macro-watch-variable.png width=20px " + "title= Xem chi tiết" + " border=0 /></a>" + "</td>" + '\n';
                sreturn += "<td style=color:#333>" + WebUtility.HtmlEncode(Convert.ToString(item.nRoutenumber)) + "</td>" + '\n';
                sreturn += "<td style=color:#333>" + WebUtility.HtmlEncode(Convert.ToString(item.strName)) + "</td>" + '\n';
                if (item.bStatus == true)
                {
                    sreturn += "<td>" + "<a href= '#' id='status" + item.nRouteID + "' onclick='fnChangeBusRouteStatus(this.title,this.id)' title='" + item.nRouteID + "'>" + "<span style='color:green; font-weight:bold'>Mở </span>" + "<img src=/Images/1349458781_tick.png /></a>" + "</td>" + '\n';
                }
                else if (item.bStatus == false)
                {
                    sreturn += "<td>" + "<a href= '#' id='status" + item.nRouteID + "' onclick='fnChangeBusRouteStatus(this.title,this.id)' title='" + item.nRouteID + "'>" + "<span style='color:red; font-weight:bold'>Khóa </span>" + "<img src=/Images/1356525985_lock.png /></a>" + "</td>" + '\n';
                }
                sreturn += " </tr>" + '\n';
            }
            sreturn += "</table>" + '\n';

            return sreturn;

        }
        public static List<BusRouteDTO> loadRouteList()
        {
            BusRouteDA input = new BusRouteDA();
            return input.LoadAllBusRoute();
        }

        public static void loadDetailRoute(int ID)
        {
            BusRouteDA input = new BusRouteDA();
            // Reloading linelist here keeps loadLineContent in step with the lines referenced by
            // the new routedetail.
            routedetail = input.LoadBusRByID(ID);
            linelist = loadLineall();
        }
        public static string updateLine(BUSLineDTO input)
        {
            LineDA dtlink = new LineDA();
            // linelist is refreshed only on success, so a failed update leaves the cache as it
            // was.
            if (dtlink.UpdateLine(input))
            {
                linelist = loadLineall();
                return ("Chỉnh sửa liên kết thành công");
            }
            else
            {
                return ("Chỉnh sửa liên kết thất bại");
            }

        }

        public static string addLine(BUSLineDTO input)
        {
            LineDA dtlink = new LineDA();
            if (dtlink.InsertLine(input))
            {
                // Clears the old list object before linelist is pointed at a freshly loaded one.
                linelist.Clear();
                linelist = loadLineall();
                return ("Thêm mới một liên kết thành công");
            }
            else
            {
                return ("Thêm mới một liên kết thất bại");
            }
        }
        public static void changeStatus(int id, int status)
        {
            // Any status other than 0 means open. Example: status 2 gives true and status 0 gives
            // false.
            bool istatus = true;
            if (status == 0)
                istatus = false;
            BusRouteDA input = new BusRouteDA();
            BusRouteDTO temp = input.LoadBusRByID(id);
            // The database is written only when the stored status differs; setting temp.bStatus
            // changes only the loaded copy.
            if (temp.bStatus != istatus)
            {
                temp.bStatus = istatus;
                input.UpdateBusRouteStatus(temp.nRouteID, istatus);
            }   
        }

        public static string addRoute(BusRouteDTO input)
        {
            BusRouteDA routeDA = new BusRouteDA();
            // Duplicate route numbers are checked only against the cached busroutelist; on a match
            // nothing is inserted and the duplicate message is returned.
            foreach (BusRouteDTO item in busroutelist)
            {
                if (input.nRoutenumber == item.nRoutenumber)
                    return ("Số trạm xe đã bị trùng");// Trùng số tuyến
            }
            routeDA.InsertRoute(input);
            // Appending to the cache lets later addRoute calls in this process see this route
            // number as taken.
            busroutelist.Add(input);
            return ("Thêm tuyến xe mới thành công");// Thêm tuyến mới thành công
        }

        public static int updateRoute(BusRouteDTO route)
        {
            BusRouteDA input = new BusRouteDA();
            input.UpdateRoute(route);
            // Reloads routedetail and linelist so that later reads show the update; the method
            // always returns 0.
            loadDetailRoute(route.nRouteID);
            return 0;
        }
        public static List<BUSLineDTO> loadLineall()
        {
            BusRouteDA input = new BusRouteDA();
            List<BUSLineDTO> templinelist = new List<BUSLineDTO>();
            // LoadLineAll fills the list passed to it, and the filled list is returned.
            input.LoadLineAll(templinelist);
            return templinelist;
        }
        public static void setLineContent(int id)
        {
            // If no line matches, lin keeps whatever it held before, so the stops loaded below
            // belong to that earlier line.
            foreach (BUSLineDTO line in linelist)
            {
                if (id == line.LineID)
                {
                    lin = line;
                    break;
                }
            }
            BusStopDA input = new BusStopDA();
            bst1 = input.loadBSbyID(lin.sourceNode);
            bst2 = input.loadBSbyID(lin.targetNode);
            BusRouteDA input2 = new BusRouteDA();
            // connectionpoint is loaded for the requested id itself, not for lin.
            connectionpoint = input2.LoadPointString(id);
        }

        public static string getLineContent(int id, int type)
        {
            foreach (BUSLineDTO line in linelist)
            {
                if (id == line.LineID)
                {
                    // Type 1 returns the source stop ID, type 2 the target and type 3 a fixed
                    // text; an unknown type or an ID not in linelist returns "check".
                    if (type == 1)
                        return line.sourceNode;
                    if (type == 2)
                        return line.targetNode;
                    if (type == 3)
                        return "request point list";
                    break;
                }
            }
            return "check";
        }
        public static string loadLineContent(int id, int type)
        {
            foreach (BUSLineDTO line in linelist)
            {
                // Same lookup as getLineContent but compared with Equals; loadPointOfRoute uses it
                // to find a line's end stops.
                if (id.Equals(line.LineID))
                {
                    if (type == 1)
                        return line.sourceNode;
                    if (type == 2)
                        return line.targetNode;
                    if (type == 3)
                        return "request point list";
                    break;
                }
            }
            return "check";
        }
        public static string loadPointOfRoute(int t)
        {
            string sreturn = "";
            BusStopDA bstinput = new BusStopDA();
            BusRouteDA brinput = new BusRouteDA();
            // t selects the direction: 1 reads routedetail.line, 2 reads line_t2, and any other
            // value or an empty list returns an empty string.
            if (t == 1)
            {
                if (routedetail.line.Count > 0)
                {
                    string s = loadLineContent(routedetail.line[0].LineID, 1);
                    string des = loadLineContent(routedetail.line[routedetail.line.Count - 1].LineID, 2);

                    BusStopDTO bstemp = bstinput.LoadBustopByID(s);
                    BusStopDTO bstemp1 = bstinput.LoadBustopByID(des);
                    // The string starts with ":" and the first line's source stop as X,Y, then
                    // each line's point string is appended in list order. Example: if the source
                    // is 10,20 and the point strings are ":11,21" and ":12,22", the result is
                    // ":10,20:11,21:12,22".
                    sreturn = ":" + bstemp.BusStopCoorX.ToString() + "," + bstemp.BusStopCoorY.ToString();
                    foreach (BUSLineDTO line in routedetail.line)
                    {
                        sreturn += brinput.LoadPointString(line.LineID);
                    }
                }
            }
            else
            {
                if (t == 2)
                {
                    if (routedetail.line_t2.Count > 0)
                    {
                        string s = loadLineContent(routedetail.line_t2[0].LineID, 1);
                        string des = loadLineContent(routedetail.line_t2[routedetail.line_t2.Count - 1].LineID, 2);

                        BusStopDTO bstemp = bstinput.LoadBustopByID(s);
                        BusStopDTO bstemp1 = bstinput.LoadBustopByID(des);
                        sreturn = ":" + bstemp.BusStopCoorX.ToString() + "," + bstemp.BusStopCoorY.ToString();
                        foreach (BUSLineDTO line in routedetail.line_t2)
                        {
                            sreturn += brinput.LoadPointString(line.LineID);
                        }
                    }
                }
            }
            return sreturn;
        }

        public static string DrawLine(int id)
        {
            // Cleared on each call, so lx and ly hold only this line's coordinates.
            lx.Clear();
            ly.Clear();
            BUSLineDTO temp = new BUSLineDTO();
            // If the id does not match, temp stays a new BUSLineDTO, and its node IDs are then
            // used for the stop lookups.
            foreach (BUSLineDTO line in linelist)
            {
                if (id == line.LineID)
                {
                    temp = line;
                    break;
                }

            }
            BusRouteDA input = new BusRouteDA();
            BusStopDA bstinput = new BusStopDA();
            string tam = input.LoadPointString(id);
            // These locals hide the static bst1 and bst2, so the stops set by setLineContent are
            // not changed here.
            BusStopDTO bst1 = new BusStopDTO();
            BusStopDTO bst2 = new BusStopDTO();
            bst1 = bstinput.LoadBustopByID(temp.sourceNode);
            bst2 = bstinput.LoadBustopByID(temp.targetNode);
            // Joins the source stop, the stored intermediate points and the target stop with ":".
            // The point string must be empty or a run of ":X,Y" pieces for the split below to give
            // clean pairs.
            string sreturn = bst1.BusStopCoorX + "," + bst1.BusStopCoorY + tam + ":" + bst2.BusStopCoorX + "," + bst2.BusStopCoorY;
            string[] str = sreturn.Split(':');
            List<string> listcoordinate = new List<string>();
            foreach (string item in str)
            {
                listcoordinate.Add(item);
            }
            for (int i = 0; i < listcoordinate.Count; i++)
            {
                // Each piece is split on ","; a piece without a comma throws
                // IndexOutOfRangeException at tt[1]. Example: "10,20:11,21:12,22" gives lx
                // 10,11,12 and ly 20,21,22.
                string[] tt = listcoordinate[i].Split(',');
                lx.Add(tt[0]);
                ly.Add(tt[1]);
            }
            // Unlike loadPointOfRoute, the returned string has no leading ":" and includes the
            // target stop.
            return sreturn;
        }

    }
}
