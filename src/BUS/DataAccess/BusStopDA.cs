/*
 * Reads and writes bus stop records through SQL Server stored procedures. Each static method
 * builds its own connection from cConnectDB and fills a DataTable. It reports failure by returning
 * null with the exception text in strMessageLog, which is emptied on success. Instance methods
 * share the conn, command and adapter fields, build BusStopDTO objects from fixed column
 * positions, and let exceptions reach the caller. loadBusStopByRouteID combines the stop, line and
 * route loaders to list the stops of one route in line order.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using BusMapProject.BUS.DataTransferObject;
using BusMapProject.BUS.GUI.MobileWebPackage;
using BusMapProject.BUS.GUI;
using BusMapProject.BUS.BusinessLogic;

namespace BusMapProject.BUS.DataAccess
{
    public class BusStopDA
    {

        /// <summary>
        /// Created once per instance from config.ConnectionString and reused by every instance
        /// method, each of which opens and closes it around its own query; calls on one instance
        /// must therefore not overlap.
        /// </summary>
        private SqlConnection conn = new SqlConnection(config.ConnectionString);
        /// <summary>
        /// Each instance method replaces command and adapter, so the values left here belong to the
        /// most recent call.
        /// </summary>
        private SqlCommand command;
        private SqlDataAdapter adapter;

        /// <summary>
        /// SqlDataAdapter.Fill opens a closed connection itself and closes it again when done, so
        /// no explicit Open is needed. A null return with a non-empty strMessageLog signals
        /// failure; an empty table with an empty log means the query ran and returned no rows.
        /// </summary>
        public static DataTable LoadAllBusStopDA(ref string strMessageLog)
        {

            cConnectDB cCon = new cConnectDB();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(cCon.GetConnect());
            SqlCommand command = new SqlCommand("SP_VIEWLISTBUSSTOP");
            command.Connection = conn;
            command.CommandType = CommandType.StoredProcedure;
            SqlDataAdapter adapter = new SqlDataAdapter(command);
            try
            {
                adapter.Fill(dt);
                // strMessageLog is a ref argument and may still hold text from an earlier call, so
                // it is cleared on success.
                strMessageLog = "";
            }
            catch (Exception exc)
            {

                // The exception text is handed back instead of thrown. The early return skips
                // conn.Close, but Fill closes a connection it opened itself even when it fails.
                strMessageLog = exc.Message;
                return null;
            }
            conn.Close();
            return dt;
        }
        public static DataTable LoadBusStopCoordinateDA(ref string strMessageLog, string strBusStopID)
        {
            cConnectDB cCon = new cConnectDB();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(cCon.GetConnect());
            SqlCommand command = new SqlCommand("SP_VIEWBUSSTOPCOORDINATEBYID");
            command.Parameters.Add(new SqlParameter("@BS_ID", SqlDbType.NVarChar, 10)).Value = strBusStopID;
            command.Connection = conn;
            command.CommandType = CommandType.StoredProcedure;
            SqlDataAdapter adapter = new SqlDataAdapter(command);
            try
            {
                adapter.Fill(dt);
                strMessageLog = "";
            }
            catch (Exception exc)
            {

                strMessageLog = exc.Message;
                return null;
            }
            conn.Close();
            return dt;
        }
        public static DataTable LoadBusStopDetailDA(ref string strMessageLog, string strBusStopID)
        {
            cConnectDB cCon = new cConnectDB();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(cCon.GetConnect());
            SqlCommand command = new SqlCommand("SP_VIEWBUSSTOPDETAILBYID");
            command.Parameters.Add(new SqlParameter("@BS_ID", SqlDbType.NVarChar, 10)).Value = strBusStopID;
            command.Connection = conn;
            command.CommandType = CommandType.StoredProcedure;
            SqlDataAdapter adapter = new SqlDataAdapter(command);
            try
            {
                adapter.Fill(dt);
                strMessageLog = "";
            }
            catch (Exception exc)
            {

                strMessageLog = exc.Message;
                return null;
            }
            conn.Close();
            return dt;
        }
        public static DataTable ViewBusStopDetailByNameDA(ref string strMessageLog, string strBusStopName)
        {
            cConnectDB cCon = new cConnectDB();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(cCon.GetConnect());
            SqlCommand command = new SqlCommand("SP_VIEWBUSSTOPDETAILBYNAME");
            // Same pattern, keyed by stop name with room for 100 characters.
            command.Parameters.Add(new SqlParameter("@BS_NAME", SqlDbType.NVarChar, 100)).Value = strBusStopName;
            command.Connection = conn;
            command.CommandType = CommandType.StoredProcedure;
            SqlDataAdapter adapter = new SqlDataAdapter(command);
            try
            {
                adapter.Fill(dt);
                strMessageLog = "";
            }
            catch (Exception exc)
            {

                strMessageLog = exc.Message;
                return null;
            }
            conn.Close();
            return dt;
        }
        /// <summary>
        /// The three readers starting here take the same begin and end stop IDs and differ only in
        /// the procedure they call; each returns the procedure's rows unchanged.
        /// </summary>
        public static DataTable ViewDetailAtLeastRouteDA(ref string strMessageLog, string strBusStopID_Begin, string strBusStopID_End)
        {
            cConnectDB cCon = new cConnectDB();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(cCon.GetConnect());
            SqlCommand command = new SqlCommand("SP_VIEWDETAILatleastroute");
            command.Parameters.Add(new SqlParameter("@BS_STARTED_ID", SqlDbType.NVarChar, 10)).Value = strBusStopID_Begin;
            command.Parameters.Add(new SqlParameter("@BS_END_ID", SqlDbType.NVarChar, 10)).Value = strBusStopID_End;
            command.Connection = conn;
            command.CommandType = CommandType.StoredProcedure;
            SqlDataAdapter adapter = new SqlDataAdapter(command);
            try
            {
                adapter.Fill(dt);
                strMessageLog = "";
            }
            catch (Exception exc)
            {

                strMessageLog = exc.Message;
                return null;
            }
            conn.Close();
            return dt;
        }
        public static DataTable ViewDetailAtLeastBSDA(ref string strMessageLog, string strBusStopID_Begin, string strBusStopID_End)
        {
            cConnectDB cCon = new cConnectDB();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(cCon.GetConnect());
            SqlCommand command = new SqlCommand("SP_VIEWDETAILatleastbs");
            command.Parameters.Add(new SqlParameter("@BS_STARTED_ID", SqlDbType.NVarChar, 10)).Value = strBusStopID_Begin;
            command.Parameters.Add(new SqlParameter("@BS_END_ID", SqlDbType.NVarChar, 10)).Value = strBusStopID_End;
            command.Connection = conn;
            command.CommandType = CommandType.StoredProcedure;
            SqlDataAdapter adapter = new SqlDataAdapter(command);
            try
            {
                adapter.Fill(dt);
                strMessageLog = "";
            }
            catch (Exception exc)
            {

                strMessageLog = exc.Message;
                return null;
            }
            conn.Close();
            return dt;
        }
        public static DataTable ViewDetailShortestPathDA(ref string strMessageLog, string strBusStopID_Begin, string strBusStopID_End)
        {
            cConnectDB cCon = new cConnectDB();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(cCon.GetConnect());
            SqlCommand command = new SqlCommand("SP_VIEWDETAILSHORTESTPATH");
            command.Parameters.Add(new SqlParameter("@BS_STARTED_ID", SqlDbType.NVarChar, 10)).Value = strBusStopID_Begin;
            command.Parameters.Add(new SqlParameter("@BS_END_ID", SqlDbType.NVarChar, 10)).Value = strBusStopID_End;
            command.Connection = conn;
            command.CommandType = CommandType.StoredProcedure;
            SqlDataAdapter adapter = new SqlDataAdapter(command);
            try
            {
                adapter.Fill(dt);
                strMessageLog = "";
            }
            catch (Exception exc)
            {

                strMessageLog = exc.Message;
                return null;
            }
            conn.Close();
            return dt;
        }
        /// <summary>
        /// Passes one stop ID to SP_VIEWLISTBUSSTOP_BY_BUSSTOP and returns its rows, with the same
        /// null-on-failure behaviour as the readers above.
        /// </summary>
        public static DataTable ViewListRoute_ByBusStop(ref string strMessageLog, string strBusStopID)
        {
            cConnectDB cCon = new cConnectDB();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(cCon.GetConnect());
            SqlCommand command = new SqlCommand("SP_VIEWLISTBUSSTOP_BY_BUSSTOP");
            command.Parameters.Add(new SqlParameter("@BS_ID", SqlDbType.NVarChar, 10)).Value = strBusStopID;
            command.Connection = conn;
            command.CommandType = CommandType.StoredProcedure;
            SqlDataAdapter adapter = new SqlDataAdapter(command);
            try
            {
                adapter.Fill(dt);
                strMessageLog = "";
            }
            catch (Exception exc)
            {

                strMessageLog = exc.Message;
                return null;
            }
            conn.Close();
            return dt;
        }

        /// <summary>
        /// Writes every field of bs through SP_UPDATEBUSSTOPALL. Unlike the static readers,
        /// failures propagate to the caller, and the finally block still closes the shared
        /// connection.
        /// </summary>
        public void UpdateBusStop(BusStopDTO bs)
        {
            command = new SqlCommand("SP_UPDATEBUSSTOPALL", conn);
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add("@BS_ID", SqlDbType.NVarChar).Value = bs.BusStopID;
            command.Parameters.Add("@BS_NAME", SqlDbType.NVarChar).Value = bs.BusStopName;
            command.Parameters.Add("@COORDINATE_X", SqlDbType.Float).Value = bs.BusStopCoorX;
            command.Parameters.Add("@COORDINATE_Y", SqlDbType.Float).Value = bs.BusStopCoorY;
            // A status of 4 on bs is never sent; the status of BusStopBL.detail goes in its place.
            // For example, bs.BusStopStatus 4 with BusStopBL.detail.BusStopStatus 1 writes 1,
            // while any other value is written as given.
            if (bs.BusStopStatus == 4)
                command.Parameters.Add("@BS_STATUS", SqlDbType.TinyInt).Value = BusStopBL.detail.BusStopStatus;
            else
                command.Parameters.Add("@BS_STATUS", SqlDbType.TinyInt).Value = bs.BusStopStatus;
            conn.Open();
            try { command.ExecuteNonQuery(); }
            finally { conn.Close(); }
        }

        /// <summary>
        /// Only bs.BusStopID is read from the object; the status written comes from the status
        /// argument.
        /// </summary>
        public void UpdateBusStopStatus(BusStopDTO bs, int status)
        {
            command = new SqlCommand("SP_UPDATEBUSSTOPSTATUS", conn);
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add("@BS_ID", SqlDbType.NVarChar).Value = bs.BusStopID;
            command.Parameters.Add("@BS_STATUS", SqlDbType.Int).Value = status;
            conn.Open();
            command.ExecuteNonQuery();
            conn.Close();
        }

        /// <summary>
        /// Sends ID, name and coordinates only; with no status parameter, the new row's status is
        /// left to the procedure.
        /// </summary>
        public void InsertBusStop(BusStopDTO bs)
        {
            command = new SqlCommand("SP_INSERTBUSSTOP", conn);
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add("@BS_ID", SqlDbType.NVarChar).Value = bs.BusStopID;
            command.Parameters.Add("@BS_NAME", SqlDbType.NVarChar).Value = bs.BusStopName;
            command.Parameters.Add("@COORDINATE_X", SqlDbType.Float).Value = bs.BusStopCoorX;
            command.Parameters.Add("@COORDINATE_Y", SqlDbType.Float).Value = bs.BusStopCoorY;
            conn.Open();
            command.ExecuteNonQuery();
            conn.Close();
        }

        /// <summary>
        /// Appends to the caller's list without clearing it, so two calls with one list duplicate
        /// every stop. Only columns 0 (ID), 1 (name) and 4 (status) are read, and coordinates are
        /// not taken from the row.
        /// </summary>
        public void LoadNodeAll(List<BusStopDTO> Listnode)
        {
            DataTable dt = new DataTable();
            command = new SqlCommand("SP_VIEWLISTBUSSTOP", conn);
            command.CommandType = CommandType.StoredProcedure;
            conn.Open();
            adapter = new SqlDataAdapter(command);
            adapter.Fill(dt);
            conn.Close();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                BusStopDTO bs = new BusStopDTO(dt.Rows[i][0].ToString());
                bs.BusStopName = dt.Rows[i][1].ToString();
                // ToString of a DBNull value gives an empty string, so a null status column makes
                // int.Parse throw FormatException.
                bs.BusStopStatus = int.Parse(dt.Rows[i][4].ToString());
                Listnode.Add(bs);
            }
        }

        public List<BusStopDTO> LoadBusStopOnBR(int id)
        {
            command = new SqlCommand("SP_VIEWBUSSTOPONTHEROUTEBYID", conn);
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add("@BR_ID", SqlDbType.Int).Value = id;
            command.Parameters.Add("@TURN", SqlDbType.Bit).Value = true;
            DataTable dt = new DataTable();
            adapter = new SqlDataAdapter(command);
            conn.Open();
            adapter.Fill(dt);
            List<BusStopDTO> bs = new List<BusStopDTO>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Rows from this procedure are read with coordinates in columns 3 and 4 and status
                // in column 5. Column 2 is skipped, unlike the other readers here, which use
                // columns 2, 3 and 4.
                BusStopDTO bu = new BusStopDTO(dt.Rows[i][0].ToString(), dt.Rows[i][1].ToString(), float.Parse(dt.Rows[i][3].ToString()), float.Parse(dt.Rows[i][4].ToString()), int.Parse(dt.Rows[i][5].ToString()));
                bs.Add(bu);
            }
            conn.Close();

            command = new SqlCommand("SP_VIEWBUSSTOPONTHEROUTEBYID", conn);
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add("@BR_ID", SqlDbType.Int).Value = id;
            command.Parameters.Add("@TURN", SqlDbType.Bit).Value = false;
            DataTable dt1 = new DataTable();
            adapter = new SqlDataAdapter(command);
            conn.Open();
            adapter.Fill(dt1);
            for (int i = 0; i < dt1.Rows.Count; i++)
            {
                BusStopDTO bu = new BusStopDTO(dt1.Rows[i][0].ToString(), dt1.Rows[i][1].ToString(), float.Parse(dt1.Rows[i][3].ToString()), float.Parse(dt1.Rows[i][4].ToString()), int.Parse(dt1.Rows[i][5].ToString()));
                bs.Add(bu);
            }
            conn.Close();
            return bs;
        }

        /// <summary>
        /// Returns null when no row matches. The finally block closes the connection on that early
        /// return and also when a parse throws.
        /// </summary>
        public BusStopDTO LoadBustopByID(string id)
        {
            command = new SqlCommand("SP_VIEWBUSSTOPDETAILBYIDALL", conn);
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add("@BS_ID", SqlDbType.NVarChar).Value = id;
            DataTable dt = new DataTable();
            adapter = new SqlDataAdapter(command);
            try
            {
                conn.Open();
                adapter.Fill(dt);
                if (dt.Rows.Count == 0) return null;
                BusStopDTO bs = new BusStopDTO(dt.Rows[0][0].ToString(), dt.Rows[0][1].ToString(), float.Parse(dt.Rows[0][2].ToString()), float.Parse(dt.Rows[0][3].ToString()), int.Parse(dt.Rows[0][4].ToString()));
                return bs;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Maps every returned row using the 0–4 column layout; an empty result gives an empty
        /// list, not null.
        /// </summary>
        public List<BusStopDTO> LoadSearchBustopAsName(string strName)
        {
            command = new SqlCommand("SP_VIEWBUSSTOPDETAILBYNAMEAll", conn);
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add("@BS_NAME", SqlDbType.NVarChar).Value = strName;
            DataTable dt = new DataTable();
            adapter = new SqlDataAdapter(command);
            conn.Open();
            adapter.Fill(dt);
            List<BusStopDTO> BusStopSearchList = new List<BusStopDTO>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                BusStopDTO bs = new BusStopDTO(dt.Rows[i][0].ToString(), dt.Rows[i][1].ToString(), float.Parse(dt.Rows[i][2].ToString()), float.Parse(dt.Rows[i][3].ToString()), int.Parse(dt.Rows[i][4].ToString()));
                BusStopSearchList.Add(bs);
            }
            conn.Close();
            return BusStopSearchList;
        }
        /// <summary>
        /// Reads coordinates from columns 2 and 3, which LoadNodeAll does not read from its own
        /// query.
        /// </summary>
        public List<BusStopDTO> LoadAllBusStop()
        {
            List<BusStopDTO> bslist = new List<BusStopDTO>();
            DataTable dt = new DataTable();
            command = new SqlCommand("SP_VIEWLISTBUSSTOPALL", conn);
            command.CommandType = CommandType.StoredProcedure;
            adapter = new SqlDataAdapter(command);
            conn.Open();
            adapter.Fill(dt);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                BusStopDTO bs = new BusStopDTO(dt.Rows[i][0].ToString(), dt.Rows[i][1].ToString(), float.Parse(dt.Rows[i][2].ToString()), float.Parse(dt.Rows[i][3].ToString()), int.Parse(dt.Rows[i][4].ToString()));
                bslist.Add(bs);
            }
            conn.Close();
            return bslist;
        }

        /// <summary>
        /// Lists the stops along bsRoute.line followed by those along bsRoute.line_t2. If no route
        /// has nRouteID n, every stop from LoadNodeAll is returned instead, so an unknown ID yields
        /// the full stop list rather than an empty one.
        /// </summary>
        public static List<BusStopDTO> loadBusStopByRouteID(int n)
        {
            BusStopDA bsDA = new BusStopDA();
            List<BusStopDTO> BusStopList = new List<BusStopDTO>();
            List<BUSLineDTO> LineList = new List<BUSLineDTO>();
            List<BusRouteDTO> BusRouteList = new List<BusRouteDTO>();

            // The DTOs that end up in the result all come from this LoadNodeAll call, so their
            // coordinates are not read from the database here.
            bsDA.LoadNodeAll(BusStopList);
            LineDA lineDA = new LineDA();
            BusRouteDA busRouteDA = new BusRouteDA();
            lineDA.LoadLineAll(LineList);
            busRouteDA.LoadBusRouteAll(BusRouteList, LineList);
            bool found = false;
            List<string> arrBSID = new List<string>();
            List<int> arrBSStatus = new List<int>();

            BusRouteDTO bsRoute = new BusRouteDTO();

            // The loop has no break, so if several routes share the ID, the last one in
            // BusRouteList is used.
            foreach (BusRouteDTO br in BusRouteList)
                if (br.nRouteID == n) { found = true; bsRoute = br; }

            List<BusStopDTO> list = new List<BusStopDTO>();

            if (found)
            {
                List<BUSLineDTO> listLine = bsRoute.line;
                List<BUSLineDTO> listLine_t2 = bsRoute.line_t2;

                int i = 0;
                // Each line adds its source stop, and the last line also adds its target, so lines
                // A→B, B→C, C→D give A, B, C, D. This relies on each line starting where the
                // previous one ended. A single line adds its source and target, and an empty list
                // adds nothing.
                foreach (BUSLineDTO bsline in listLine)
                {
                    if (listLine.Count == 1)
                    {
                        arrBSID.Add(bsline.sourceNode.ToString());
                        arrBSID.Add(bsline.targetNode.ToString());

                        break;
                    }
                    else
                    {
                        if (i == listLine.Count - 1)
                            { arrBSID.Add(bsline.sourceNode.ToString()); arrBSID.Add(bsline.targetNode.ToString()); }
                        else
                        {
                            arrBSID.Add(bsline.sourceNode.ToString());
                            i++;
                        }
                    }
                }

                i = 0;
                // line_t2 is walked the same way and its IDs are appended, so a stop found in both
                // lists, such as D in A→B, B→D followed by D→C, C→A, appears once per list.
                foreach (BUSLineDTO bsline in listLine_t2)
                {
                    if (listLine_t2.Count == 1)
                    {
                        arrBSID.Add(bsline.sourceNode.ToString());
                        arrBSID.Add(bsline.targetNode.ToString());

                        break;
                    }
                    else
                    {
                        if (i == listLine_t2.Count - 1)
                            { arrBSID.Add(bsline.sourceNode.ToString()); arrBSID.Add(bsline.targetNode.ToString()); }
                        else
                        {
                            arrBSID.Add(bsline.sourceNode.ToString());
                            i++;
                        }
                    }
                }

                // Resolves IDs in order to the stop objects from LoadNodeAll. An ID with no
                // matching stop is skipped, and the same object is added again each time its ID
                // repeats.
                foreach (string arr in arrBSID)
                {
                    foreach (BusStopDTO bstop in BusStopList)
                        if (arr.Equals(bstop.BusStopID))
                            list.Add(bstop);
                }
            }

            else
                return BusStopList;

            return list;
        }

        /// <summary>
        /// Runs the same query as LoadBustopByID but closes the connection before parsing and fills
        /// the DTO through setters. Returns null when no row matches.
        /// </summary>
        public BusStopDTO loadBSbyID(string id)
        {
            DataTable dt = new DataTable();
            command = new SqlCommand("SP_VIEWBUSSTOPDETAILBYIDALL", conn);
            command.Parameters.Add("@BS_ID", SqlDbType.NVarChar).Value = id;
            command.CommandType = CommandType.StoredProcedure;
            conn.Open();
            adapter = new SqlDataAdapter(command);
            adapter.Fill(dt);
            conn.Close();
            if (dt.Rows.Count == 0) return null;
            BusStopDTO bs = new BusStopDTO();
            bs.BusStopID = dt.Rows[0][0].ToString();
            bs.BusStopName = dt.Rows[0][1].ToString();
            bs.BusStopCoorX = float.Parse(dt.Rows[0][2].ToString());
            bs.BusStopCoorY = float.Parse(dt.Rows[0][3].ToString());
            bs.BusStopStatus = int.Parse(dt.Rows[0][4].ToString());
            return bs;
        }
    }
}
