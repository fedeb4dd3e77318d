/*
 * Holds one bus route as plain property-backed fields plus two ordered lists of BUSLineDTO
 * segments, one per direction. There are two separate field groups: one read through unprefixed
 * properties such as SoTuyen, and one read through properties carrying str, n or b prefixes. No
 * property reads or writes the other group's fields. Segments enter through the two-list
 * constructor, or through addLine and addLine2, which pick entries from a supplied list by LineID.
 * printLength and printNodeinRoute read only line, never line_t2, to build their summary strings.
 */
namespace BusMapProject.BUS.DataTransferObject
{
    using System.Collections.Generic;

    public class BusRouteDTO
    {
        /// <summary>
        /// Backing fields for the unprefixed properties; every one is a string and stays null until
        /// assigned.
        /// </summary>
        private string strSoTuyen;
        private string strTenTuyen;
        private string strLoaiHinhHoatDong;
        private string strCuLy;
        private string strSoChuyen;
        private string strThoiGianChuyen;
        private string strGianCach;
        private string strThoiGianHoatDong;
        private string strLoaiXe;
        private string strGhiChu;
        private string strLuotDi;
        private string strLuotVe;

        /// <summary>
        /// Backing fields for the prefixed properties; the ints default to 0 and status to false
        /// until assigned.
        /// </summary>
        private int routeID;
        private int routeTypeID;
        private string name;
        private string length;
                
        private bool status;

        private string timing;
        private string vehicle;
        private string operationTime;
        
        private int routeNumber;
        private string delayTime;
        private string note;
        private string operationType;
        private string quantity;
        private string turn1;
        private string turn2;
        
        /// <summary>
        /// Every property below passes its value straight through to one field with no checks, so
        /// null or any string is stored as given.
        /// </summary>
        public int nRouteID
        {
            get
            {
                return routeID;
            }
            set
            {
                routeID = value;
            }
        }

        public int nRouteTypeID
        {
            get
            {
                return routeTypeID;
            }
            set
            {
                routeTypeID = value;
            }
        }
        
        public string strName
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
        
        public string strLength
        {
            get
            {
                return length;
            }
            set
            {
                length = value;
            }
        }
        
        public bool bStatus
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }
                
        public string strTiming
        {
            get
            {
                return timing;
            }
            set
            {
                timing = value;
            }
        }
        
        public string strVehicle
        {
            get
            {
                return vehicle;
            }
            set
            {
                vehicle = value;
            }
        }

        public string strOperationtime
        {
            get
            {
                return operationTime;
            }
            set
            {
                operationTime = value;
            }
        }
        
        public int nRoutenumber
        {
            get
            {
                return routeNumber;
            }
            set
            {
                routeNumber = value;
            }
        }

        public string strDelaytime
        {
            get
            {
                return delayTime;
            }
            set
            {
                delayTime = value;
            }
        }
        
        public string strNote
        {
            get
            {
                return note;
            }
            set
            {
                note = value;
            }
        }
        
        public string strOperationtype
        {
            get
            {
                return operationType;
            }
            set
            {
                operationType = value;
            }
        }

        public string strQuantity
        {
            get
            {
                return quantity;
            }
            set
            {
                quantity = value;
            }
        }
        
        public string strTurn1
        {
            get
            {
                return turn1;
            }
            set
            {
                turn1 = value;
            }
        }
        
        public string strTurn2
        {
            get
            {
                return turn2;
            }
            set
            {
                turn2 = value;
            }
        }

        public string SoTuyen
        {
            get
            {
                return strSoTuyen;
            }
            set
            {
                strSoTuyen = value;
            }
        }
        public string TenTuyen
        {
            get
            {
                return strTenTuyen;
            }
            set
            {
                strTenTuyen = value;
            }
        }
        public string LoaiHinhHoatDong
        {
            get
            {
                return strLoaiHinhHoatDong;
            }

            set
            {
                strLoaiHinhHoatDong = value;
            }
        }
        public string CuLy
        {
            get
            {
                return strCuLy;
            }

            set
            {
                strCuLy = value;
            }
        }
        public string SoChuyen
        {
            get
            {
                return strSoChuyen;
            }

            set
            {
                strSoChuyen = value;
            }
        }
        public string ThoiGianChuyen
        {
            get
            {
                return strThoiGianChuyen;
            }

            set
            {
                strThoiGianChuyen = value;
            }
        }
        public string GianCach
        {
            get
            {
                return strGianCach;
            }

            set
            {
                strGianCach = value;
            }
        }
        public string ThoiGianHoatDong
        {
            get
            {
                return strThoiGianHoatDong;
            }

            set
            {
                strThoiGianHoatDong = value;
            }
        }
        public string LoaiXe
        {
            get
            {
                return strLoaiXe;
            }

            set
            {
                strLoaiXe = value;
            }
        }
        public string GhiChu
        {
            get
            {
                return strGhiChu;
            }

            set
            {
                strGhiChu = value;
            }
        }
        public string LuotDi
        {
            get
            {
                return strLuotDi;
            }

            set
            {
                strLuotDi = value;
            }
        }
        public string LuotVe
        {
            get
            {
                return strLuotVe;
            }

            set
            {
                strLuotVe = value;
            }
        }
        /// <summary>
        /// Segments for the first direction; both print methods read only this list and follow its
        /// insertion order.
        /// </summary>
        public List<BUSLineDTO> line = new List<BUSLineDTO>();
        /// <summary>
        /// Segments for the second direction, filled by addLine2 or the two-list constructor; no
        /// method in this class reads it.
        /// </summary>
        public List<BUSLineDTO> line_t2 = new List<BUSLineDTO>();

        public BusRouteDTO()
        {

        }
              
        /// <summary>
        /// Sets only the ID; both lists start empty and every string field is null.
        /// </summary>
        public BusRouteDTO(int ID)
        {
            nRouteID = ID;
        }

        public BusRouteDTO(int id, string name)
        {
            nRouteID = id;
            strName = name;
        }

        /// <summary>
        /// Copies each element of both arguments into this object's own lists, so a later Add or
        /// Remove on linein1 or linein2 does not change line or line_t2. A null argument makes
        /// foreach throw NullReferenceException.
        /// </summary>
        public BusRouteDTO(List<BUSLineDTO> linein1, List<BUSLineDTO> linein2)
        {
            foreach (BUSLineDTO p in linein1)
            {
                line.Add(p);
            }
            foreach (BUSLineDTO p in linein2)
            {
                line_t2.Add(p);
            }
        }

        /// <summary>
        /// Scans all of listline and, for every entry whose LineID equals LineID, calls addRoute
        /// with routein and then appends that entry to line. With no match nothing is added, and
        /// two matching entries are both appended in listline order.
        /// </summary>
        public void addLine(int LineID, int routein, List<BUSLineDTO> listline)
        {
            foreach (BUSLineDTO p in listline)
            {
                if (LineID == p.LineID)
                {
                    p.addRoute(routein);
                    line.Add(p);
                }
            }
        }

        /// <summary>
        /// Same selection as addLine, but matching entries are appended to line_t2.
        /// </summary>
        public void addLine2(int LineID, int routein, List<BUSLineDTO> listline)
        {
            foreach (BUSLineDTO p in listline)
            {
                if (LineID == p.LineID)
                {
                    p.addRoute(routein);
                    line_t2.Add(p);
                }
            }
        }

        /// <summary>
        /// Sums nLength over line; for lengths 1.5 and 2 it returns "Length = 3.5", with the number
        /// formatted by the current culture. A zero total, from an empty list or lengths that
        /// cancel out, returns the fixed message instead.
        /// </summary>
        public string printLength()
        {
            string str = "";
            double l = 0;
            foreach (BUSLineDTO p in line)
            {
                l += p.nLength;
            }
            str = "Length = " + l.ToString();
            // Checked after str is built, so in the zero case that string is discarded.
            if (l == 0) return "tuyen khong co tram xe";
            return str;
        }

        /// <summary>
        /// Chains nodes: each segment except the last contributes its sourceNode and an arrow, and
        /// the last adds both its sourceNode and its targetNode. For segments A-&gt;B, B-&gt;C,
        /// C-&gt;D the result is "A-&gt;B-&gt;C-&gt;D", and an empty line gives "". Inner
        /// targetNode values are never printed, so the string shows the real path only when each
        /// target equals the next segment's source.
        /// </summary>
        public string printNodeinRoute()
        {
            string str = "";
            int s = 0;
            foreach (BUSLineDTO p in line)
            {
                // s counts segments already printed and grows only in the else branch, so it
                // reaches Count - 1 exactly on the final segment. With a single segment, that
                // first segment is also the last.
                if (s == line.Count - 1)
                {
                    str += p.sourceNode + "->" + p.targetNode;
                }
                else {
                    str += p.sourceNode + "->";
                    s++;
                }
            }
            return str;
        }


    }
}
