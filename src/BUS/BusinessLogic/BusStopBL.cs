/*
 * Builds the HTML tables of bus stops for the admin pages, and validates and writes bus stop
 * changes through BusStopDA. The three table builders differ only in where their rows come from:
 * the stops of one route, every stop, or a name search. Each emits the same header row and one row
 * per stop, whose status cell hands the stop ID to the client-side fnChangeBusStopStatus handler.
 * The static bslist cache is shared by all callers, checked by addBusStop and updateBusStop, and
 * reloaded after each insert, status change and update. The stop selected for detail views lives
 * in the per-user session through the detail property, which loadBusStopDetail fills.
 */
using System;
using System.Collections.Generic;
using BusMapProject.BUS.DataTransferObject;
using BusMapProject.BUS.DataAccess;
using System.Web;
namespace BusMapProject.BUS.BusinessLogic
{
    public class BusStopBL
    {
        /// <summary>
        /// Returns the stops of the route with the given ID as one HTML table string; an empty list
        /// still yields the header row and the closing tag.
        /// </summary>
        public static string loadBusStopByBusRouteID(int ID)
        {
            List<BusStopDTO> liststop = BusStopDA.loadBusStopByRouteID(ID);
            // Row counter for the numbering column; it is incremented before each row is written,
            // so the first stop shows 1.
            int i = 0;
            string tableHTML = "\n" + "<table width=450 border=1 align=center class=dstram id=tables>" + "\n";
            tableHTML = tableHTML + "<tr>" + "\n";
               tableHTML = tableHTML + "<td width=22></td>" + "\n";
            tableHTML = tableHTML + "<td width=22><b>STT</b></td>" + "\n";
            tableHTML = tableHTML + "<td width=32><b>Mã trạm</b></td>" + "\n";
            tableHTML = tableHTML + "<td width=127><b>Tên trạm</b></td>" + "\n";
            tableHTML = tableHTML + "<td width=50><b>Tình trạng</b></td>" + "\n";
            tableHTML = tableHTML + "</tr>" + "\n";
            foreach (BusStopDTO bstop in liststop)
            {
                i++;
                // ID and name are HTML-encoded once here, and the encoded form is reused in every
                // attribute and cell of the row, including the id that clickedit receives.
                string stopID = HttpUtility.HtmlEncode(bstop.BusStopID);
                string stopName = HttpUtility.HtmlEncode(bstop.BusStopName);
                tableHTML = tableHTML + "<tr class = enable>" + "\n";
                tableHTML = tableHTML + "<td id ='" + stopID + "' OnClick = clickedit(this.id)><a href=DefaultA.aspx?viewtype=stopdetailed><img src=/Images/1349443233_stock_macro-watch-variable.png width=20px title= Xem chi tiết border=0 /></a></td>" + "\n";
                tableHTML = tableHTML + "<td style=color:#333>" + i + "</td>" + "\n";
                tableHTML = tableHTML + "<td style=color:#333>" + stopID + "</td>" + "\n";
                tableHTML = tableHTML + "<td style=color:#333>" + stopName + "</td>" + "\n";
                // Status 1 gets the green cell with a tick image, 2 the red cell with a lock
                // image, and any other value the gray cell with no image; in every variant the
                // link passes its title, which is the stop ID, and its element id to
                // fnChangeBusStopStatus.
                if (bstop.BusStopStatus == 1)
                {
                    tableHTML = tableHTML + "<td><a href= '#' id='status" + ID + stopID + "' onclick='fnChangeBusStopStatus(this.title,this.id)' title='" + stopID + "'><span style='color:green; font-weight:bold'>Mở </span><img src=/Images/1349458781_tick.png /></a></td>" + "\n";
                }
                else
                {
                    if (bstop.BusStopStatus == 2)
                    {
                        tableHTML = tableHTML + "<td><a href= '#' id='status" + stopID + "' onclick='fnChangeBusStopStatus(this.title,this.id)' title='" + stopID + "'><span style='color:red; font-weight:bold'>Khóa </span><img src=/Images/1356525985_lock.png /></a></td>" + "\n";
                    }
                    else
                    {
                        tableHTML = tableHTML + "<td><a href= '#' id='status" + stopID + "' onclick='fnChangeBusStopStatus(this.title,this.id)' title='" + stopID + "'><span style='color:gray; font-weight:bold'>Đã Xóa </span></a></td>" + "\n";
                    }
                }
                tableHTML = tableHTML + " </tr>" + "\n";
            }
            tableHTML = tableHTML + "</table>" + "\n";
            return tableHTML;
        }
        /// <summary>
        /// Shared cache of all stops, loaded once when the class is first used; addBusStop and
        /// updateBusStop check against it, so each write method reloads it after writing.
        /// </summary>
        public static List<BusStopDTO> bslist = loadBusStopList();
        /// <summary>
        /// Per-user selected stop: reading goes through UserSession keyed by this type, with a new
        /// empty BusStopDTO supplied for when none is stored, and assigning stores the value under
        /// the same key.
        /// </summary>
        public static BusStopDTO detail { get { return UserSession.Get(typeof(BusStopBL), () => new BusStopDTO()); } set { UserSession.Set(typeof(BusStopBL), value); } }
        /// <summary>
        /// Builds the same table as the route view over all stops, fetched anew from BusStopDA on
        /// each call rather than read from bslist.
        /// </summary>
        public static string loadTable()
        {
            List<BusStopDTO> liststop = loadBusStopList();                      
           
            int i = 0;
            string tableHTML = "\n" + "<table width=450 border=1 align=center class=dstram id=tables>" + "\n";
            tableHTML = tableHTML + "<tr>" + "\n";            
            tableHTML = tableHTML + "<td width=22></td>" + "\n";
            tableHTML = tableHTML + "<td width=22><b>STT</b></td>" + "\n";
            tableHTML = tableHTML + "<td width=32><b>Mã trạm</b></td>" + "\n";
            tableHTML = tableHTML + "<td width=127><b>Tên trạm</b></td>" + "\n";
            tableHTML = tableHTML + "<td width=50><b>Tình trạng</b></td>" + "\n";
            tableHTML = tableHTML + "</tr>" + "\n";
            foreach (BusStopDTO bstop in liststop)
            {
                i++;
                string stopID = HttpUtility.HtmlEncode(bstop.BusStopID);
                string stopName = HttpUtility.HtmlEncode(bstop.BusStopName);
                tableHTML = tableHTML + "<tr class = enable>" + "\n";
                tableHTML = tableHTML + "<td id ='" + stopID + "' OnClick = clickedit(this.id)><a href=DefaultA.aspx?viewtype=stopdetailed><img src=/Images/1349443233_stock_macro-watch-variable.png width=20px title= Xem chi tiết border=0 /></a></td>" + "\n";
                tableHTML = tableHTML + "<td style=color:#333>" + i + "</td>" + "\n";                
                tableHTML = tableHTML + "<td style=color:#333>" + stopID + "</td>" + "\n";
                tableHTML = tableHTML + "<td style=color:#333>" + stopName + "</td>" + "\n";
                if (bstop.BusStopStatus == 1)
                {
                    tableHTML = tableHTML + "<td><a href= '#' id='status" + stopID + "' onclick='fnChangeBusStopStatus(this.title,this.id)' title='" + stopID + "'><span style='color:green; font-weight:bold'>Mở </span><img src=/Images/1349458781_tick.png /></a></td>" + "\n";
                }
                else
                {
                    if (bstop.BusStopStatus == 2)
                    {
                        tableHTML = tableHTML + "<td><a href= '#' id='status" + stopID + "' onclick='fnChangeBusStopStatus(this.title,this.id)' title='" + stopID + "'><span style='color:red; font-weight:bold'>Khóa </span><img src=/Images/1356525985_lock.png /></a></td>" + "\n";
                    }
                    else
                    {
                        tableHTML = tableHTML + "<td><a href= '#' id='status" + stopID + "' onclick='fnChangeBusStopStatus(this.title,this.id)' title='" + stopID + "'><span style='color:gray; font-weight:bold'>Đã Xóa </span></a></td>" + "\n";
                    }
                }
                tableHTML = tableHTML + " </tr>" + "\n";
            }
            tableHTML = tableHTML + "</table>" + "\n";
            return tableHTML;
        }
        /// <summary>
        /// Builds the same table from BusStopDA's name search, passing the search term through
        /// unchanged.
        /// </summary>
        public static string searchByName(string strBStopname)
        {
            BusStopDA bsDA = new BusStopDA();
            List<BusStopDTO> temp = bsDA.LoadSearchBustopAsName(strBStopname);
            int i = 0;
            string tableHTML = "\n" + "<table width=450 border=1 align=center class=dstram id=tables>" + "\n";
            tableHTML = tableHTML + "<tr>" + "\n";
            tableHTML = tableHTML + "<td width=22></td>" + "\n";
            tableHTML = tableHTML + "<td width=22><b>STT</b></td>" + "\n";
            tableHTML = tableHTML + "<td width=32><b>Mã trạm</b></td>" + "\n";
            tableHTML = tableHTML + "<td width=127><b>Tên trạm</b></td>" + "\n";
            tableHTML = tableHTML + "<td width=50><b>Tình trạng</b></td>" + "\n";
            tableHTML = tableHTML + "</tr>" + "\n";
            foreach (BusStopDTO bstop in temp)
            {
                i++;
                string stopID = HttpUtility.HtmlEncode(bstop.BusStopID);
                string stopName = HttpUtility.HtmlEncode(bstop.BusStopName);
                tableHTML = tableHTML + "<tr class = enable>" + "\n";
                tableHTML = tableHTML + "<td id ='" + stopID + "' OnClick = clickedit(this.id)><a href=DefaultA.aspx?viewtype=stopdetailed><img src=/Images/1349443233_stock_macro-watch-variable.png width=20px title= Xem chi tiết border=0 /></a></td>" + "\n";
                tableHTML = tableHTML + "<td style=color:#333>" + i + "</td>" + "\n";
                tableHTML = tableHTML + "<td style=color:#333>" + stopID + "</td>" + "\n";
                tableHTML = tableHTML + "<td style=color:#333>" + stopName + "</td>" + "\n";
                if (bstop.BusStopStatus == 1)
                {
                    tableHTML = tableHTML + "<td><a href= '#' id='status" + stopID + "' onclick='fnChangeBusStopStatus(this.title,this.id)' title='" + stopID + "'><span style='color:green; font-weight:bold'>Mở </span><img src=/Images/1349458781_tick.png /></a></td>" + "\n";
                }
                else
                {
                    if (bstop.BusStopStatus == 2)
                    {
                        tableHTML = tableHTML + "<td><a href= '#' id='status" + stopID + "' onclick='fnChangeBusStopStatus(this.title,this.id)' title='" + stopID + "'><span style='color:red; font-weight:bold'>Khóa </span><img src=/Images/1356525985_lock.png /></a></td>" + "\n";
                    }
                    else
                    {
                        tableHTML = tableHTML + "<td><a href= '#' id='status" + stopID + "' onclick='fnChangeBusStopStatus(this.title,this.id)' title='" + stopID + "'><span style='color:gray; font-weight:bold'>Đã Xóa </span></a></td>" + "\n";
                    }
                }
                tableHTML = tableHTML + " </tr>" + "\n";
            }
            tableHTML = tableHTML + "</table>" + "\n";
            return tableHTML;
        }
        /// <summary>
        /// Creates a BusStopDA and returns its full list; it serves both the bslist initializer and
        /// every reload.
        /// </summary>
        public static List<BusStopDTO> loadBusStopList()
        {
            BusStopDA bsDA = new BusStopDA();
            return bsDA.LoadAllBusStop();
        }

        /// <summary>
        /// Loads one stop by ID into the session-backed detail property, replacing whichever stop
        /// was selected before.
        /// </summary>
        public static void loadBusStopDetail(string id)
        {
            BusStopDA dao = new BusStopDA();
            detail = dao.LoadBustopByID(id);
        }
        /// <summary>
        /// Returns a message string instead of throwing. For each cached stop an equal ID is tested
        /// before equal coordinates, so the first conflicting entry decides the message: with
        /// cached A at (1,1) before cached B, a new B at (1,1) gets the coordinate message, not the
        /// exists one. bs.BusStopID must be non-null, since Equals is called on it.
        /// </summary>
        public static string addBusStop(BusStopDTO bs)
        {
            foreach (BusStopDTO temp in bslist)
            {
                if (bs.BusStopID.Equals(temp.BusStopID))
                {
                    return "Trạm " + bs.BusStopID + " đã tồn tại";
                }
               else  if (bs.BusStopCoorX == temp.BusStopCoorX && bs.BusStopCoorY == temp.BusStopCoorY) return "Trạm " + bs.BusStopID + " trùng tọa độ";
                
            }
            // CheckInputValue runs on the ID with 10, then on the name with 50; a true result
            // returns that message and nothing is inserted.
            if (ad_Processings.CheckInputValue(bs.BusStopID, 10)) return "Mã trạm dài quá 10 kí tự";
            else
            if (ad_Processings.CheckInputValue(bs.BusStopName, 50)) return "Tên trạm dài quá 50 kí tự";
            else
            {
                BusStopDA dao = new BusStopDA();
                dao.InsertBusStop(bs);
                
                // Reload so that later duplicate checks see the new stop.
                bslist = loadBusStopList();
              
                return "Thêm trạm thành công";
            }

        }
        /// <summary>
        /// Does nothing when no stop has this ID or it already has the requested status; otherwise
        /// it sets the status on the loaded DTO, writes it, and reloads bslist. The stop held in
        /// the session through detail is not refreshed here.
        /// </summary>
        public static void changeStatus(string id,int status)
        {
            BusStopDA dao = new BusStopDA();
            BusStopDTO chdetail = dao.loadBSbyID(id);
            if (chdetail != null && chdetail.BusStopStatus!=status)
            {
                chdetail.BusStopStatus = status;
                dao.UpdateBusStopStatus(chdetail, status);
                bslist = loadBusStopList();
            }
            
            
        } 
        /// <summary>
        /// Rejects the update only when a stop with a different ID has the same X and Y, so a stop
        /// that keeps its own coordinates passes. Unlike addBusStop there is no ID check; the name
        /// goes through CheckInputValue with 50 before UpdateBusStop runs and bslist is reloaded.
        /// </summary>
        public static string updateBusStop(BusStopDTO bs)
        {
            foreach (BusStopDTO temp in bslist)
            {
               if ((bs.BusStopCoorX == temp.BusStopCoorX && bs.BusStopCoorY == temp.BusStopCoorY) && !(bs.BusStopID.Equals(temp.BusStopID))) return "Trạm "+bs.BusStopID+"trùng tọa độ với trạm "+temp.BusStopID;
            }
            if (ad_Processings.CheckInputValue(bs.BusStopName, 50)) return "Tên trạm dài quá 50 kí tự";
            else
            {
                BusStopDA dao = new BusStopDA();
                dao.UpdateBusStop(bs);
                bslist = loadBusStopList();
                return "Chỉnh sửa trạm thành công";
            }

        }

    }
}
