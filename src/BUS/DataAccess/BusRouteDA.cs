/*
 * Reads and writes bus routes, their ordered line segments and their map points through SQL Server
 * stored procedures. The static methods each build a fresh connection from cConnectDB and return a
 * DataTable. They report failure through a ref message or a returned string instead of throwing.
 * The instance methods share one connection and reuse one command and adapter field, and they map
 * result columns by position into BusRouteDTO and BUSLineDTO objects. Inserting or updating a
 * route writes the route row first and then its detail rows for both directions. LoadPointString
 * combines stop coordinates with stored line points into one coordinate string.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Web;
using System.Collections.Generic;
using BusMapProject.BUS.DataTransferObject;
using BusMapProject.BUS.BusinessLogic;
namespace BusMapProject.BUS.DataAccess
{
    /// <summary>
    /// Instance state is shared across calls, so calls on one object must not overlap. The static
    /// members touch none of it.
    /// </summary>
    public class BusRouteDA
    {
        /// <summary>
        /// Built once per instance from config.ConnectionString and reused by every instance
        /// method. Each method opens it before its work and closes it after.
        /// </summary>
        SqlConnection conn = new SqlConnection(config.ConnectionString);
        /// <summary>
        /// Each instance method replaces this command before using it, so its value after a call
        /// belongs to the last procedure run.
        /// </summary>
        SqlCommand command;
        /// <summary>
        /// Like command, reassigned by each method that reads results. Methods that fill on an
        /// already open conn leave closing to their own Close call.
        /// </summary>
        SqlDataAdapter adapter;
        /// <summary>
        /// Returns the rows of SP_VIEWPOINTINRESULT for one result id, or null with strMessageLog
        /// set to the exception text. On success strMessageLog is left unchanged.
        /// </summary>
        public static DataTable ViewPointInResultDA(ref string strMessageLog, string strResultID)
        {
            cConnectDB objCon = new cConnectDB();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(objCon.GetConnect());
            SqlCommand objCmd = new SqlCommand("SP_VIEWPOINTINRESULT");
            objCmd.Connection = conn;
            objCmd.CommandType = CommandType.StoredProcedure;
            // The id arrives as a string bound to an Int parameter. The conversion happens when
            // Fill executes, so a non-numeric id ends up in the catch below.
            objCmd.Parameters.Add(new SqlParameter("@RE_ID", SqlDbType.Int)).Value = strResultID;
            SqlDataAdapter da = new SqlDataAdapter(objCmd);
            try
            {
                // Fill opens the closed connection itself and closes it again, so the Close after
                // the try runs on an already closed connection.
                da.Fill(dt);
            }
            catch (Exception ex)
            {
                strMessageLog = ex.Message;
                // Null, not an empty table, marks failure; callers must check for it before
                // reading rows.
                return null;
            }
            conn.Close();
            return dt;
        }

        /// <summary>
        /// Runs SP_INSERTVITUALROUTE with two stop ids and a distance. It returns an empty string
        /// on success and the SQL error text otherwise.
        /// </summary>
        public static string CreateWalkingRouteDA(string BusStopID_Begin, string BusStopID_End, string strDistance)
        {
            cConnectDB objCon = new cConnectDB();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(objCon.GetConnect());
            SqlCommand objCmd = new SqlCommand("SP_INSERTVITUALROUTE");
            objCmd.Connection = conn;
            objCmd.CommandType = CommandType.StoredProcedure;

            objCmd.Parameters.Add(new SqlParameter("@BS_STARTED_ID", SqlDbType.NVarChar, 10)).Value = BusStopID_Begin;

            objCmd.Parameters.Add(new SqlParameter("@BS_END_ID", SqlDbType.NVarChar, 10)).Value = BusStopID_End;

            // The distance is bound as a string to a Float parameter; its conversion happens
            // during Fill.
            objCmd.Parameters.Add(new SqlParameter("@DISTANCE",SqlDbType.Float)).Value = strDistance;

            SqlDataAdapter da = new SqlDataAdapter(objCmd);
            try
            {
                // Fill is used even though no rows are read. The table is discarded and only
                // success or failure matters.
                da.Fill(dt);
                conn.Close();
                return "";
            }
            catch (SqlException ex)
            {
                // Only SqlException is turned into a returned message. Any other exception, such
                // as a failed value conversion, propagates to the caller.
                conn.Close();
                return ex.Message;
            }
        }

        /// <summary>
        /// Same pattern as ViewPointInResultDA, for SP_VIEWBUSROUTEDETAILBYID keyed by a route id
        /// string.
        /// </summary>
        public static DataTable ViewBusRouteDetailByIDDA(ref string strMessageLog, string strRouteID)
        {
            cConnectDB objCon = new cConnectDB();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(objCon.GetConnect());
            SqlCommand objCmd = new SqlCommand("SP_VIEWBUSROUTEDETAILBYID");
            objCmd.Connection = conn;
            objCmd.CommandType = CommandType.StoredProcedure;
            objCmd.Parameters.Add(new SqlParameter("@BR_ID", SqlDbType.Int)).Value = strRouteID;
            SqlDataAdapter da = new SqlDataAdapter(objCmd);
            try
            {
                da.Fill(dt);
            }
            catch (Exception ex)
            {
                strMessageLog = ex.Message;
                return null;
            }
            conn.Close();
            return dt;
        }
        /// <summary>
        /// Takes no parameters and returns every row SP_VIEWLISTOPENBUSROUTE yields, or null with
        /// the error text in strMessageLog.
        /// </summary>
        public static DataTable ViewAllBusRouteDetailDA(ref string strMessageLog)
        {
            cConnectDB objCon = new cConnectDB();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(objCon.GetConnect());
            SqlCommand objCmd = new SqlCommand("SP_VIEWLISTOPENBUSROUTE");
            objCmd.Connection = conn;
            objCmd.CommandType = CommandType.StoredProcedure;
            SqlDataAdapter da = new SqlDataAdapter(objCmd);
            try
            {
                da.Fill(dt);
            }
            catch (Exception ex)
            {
                strMessageLog = ex.Message;
                return null;
            }
            conn.Close();
            return dt;
        }
        /// <summary>
        /// Returns the rows of SP_VIEWPOINTINROUTE for one route id. Failure follows the same
        /// null-plus-message rule.
        /// </summary>
        public static DataTable ViewPointInRouteIDDA(ref string strMessageLog, string strRouteID)
        {
            cConnectDB objCon = new cConnectDB();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(objCon.GetConnect());
            SqlCommand objCmd = new SqlCommand("SP_VIEWPOINTINROUTE");
            objCmd.Connection = conn;
            objCmd.CommandType = CommandType.StoredProcedure;
            objCmd.Parameters.Add(new SqlParameter("@BR_ID", SqlDbType.Int)).Value = strRouteID;
            SqlDataAdapter da = new SqlDataAdapter(objCmd);
            try
            {
                da.Fill(dt);
            }
            catch (Exception ex)
            {
                strMessageLog = ex.Message;
                return null;
            }
            conn.Close();
            return dt;
        }
        /// <summary>
        /// Unlike the methods above, this clears strMessageLog to an empty string on success.
        /// Callers can therefore test the message as well as the null result.
        /// </summary>
        public static DataTable LoadBusStopByRouteIDDA(ref string strMessageLog, string strBusRouteID)
        {
            cConnectDB objCon = new cConnectDB();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(objCon.GetConnect());
            SqlCommand objCmd = new SqlCommand("SP_VIEWBUSSTOPONTHEROUTEBYID");
            objCmd.Parameters.Add(new SqlParameter("@BR_ID", SqlDbType.Int)).Value = strBusRouteID;
            // @Turn is fixed to true, so only the rows for that one direction flag are requested.
            objCmd.Parameters.Add(new SqlParameter("@Turn", SqlDbType.Bit)).Value = true;
            objCmd.Connection = conn;
            objCmd.CommandType = CommandType.StoredProcedure;
            SqlDataAdapter da = new SqlDataAdapter(objCmd);
            try
            {
                da.Fill(dt);
                strMessageLog = "";
            }
            catch (Exception ex)
            {
                strMessageLog = ex.Message;
                return null;
            }
            conn.Close();
            return dt;
        }


        /// <summary>
        /// Same contract as LoadBusStopByRouteIDDA but without a direction flag, using
        /// SP_VIEWBUSSTOPBEGINENDBYROUTEID.
        /// </summary>
        public static DataTable LoadBusStopBeginEndByRouteIDDA(ref string strMessageLog, string strBusRouteID)
        {
            cConnectDB objCon = new cConnectDB();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(objCon.GetConnect());
            SqlCommand objCmd = new SqlCommand("SP_VIEWBUSSTOPBEGINENDBYROUTEID");
            objCmd.Parameters.Add(new SqlParameter("@BR_ID", SqlDbType.Int)).Value = strBusRouteID;
            objCmd.Connection = conn;
            objCmd.CommandType = CommandType.StoredProcedure;
            SqlDataAdapter da = new SqlDataAdapter(objCmd);
            try
            {
                da.Fill(dt);
                strMessageLog = "";
            }
            catch (Exception ex)
            {
                strMessageLog = ex.Message;
                return null;
            }
            conn.Close();
            return dt;
        }
        /// <summary>
        /// Writes one SP_INSERTROUTEDETAIL row per line in br.line with TURN 1, then one per line
        /// in br.line_t2 with TURN 0. Both lists must be non-null.
        /// </summary>
        public void InsertDetailRoute(BusRouteDTO br)
        {
            // Order numbers restart at 1 for each direction. For example, three lines in line and
            // two in line_t2 give orders 1,2,3 with TURN 1 and orders 1,2 with TURN 0.
            int i = 1;
            if (br.line.Count > 0)
            {
                foreach (var item in br.line)
                {
                    command = new SqlCommand("SP_INSERTROUTEDETAIL", conn);
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add("@LINE_ID", SqlDbType.Int).Value = item.LineID;
                    command.Parameters.Add("@BS_ORDER", SqlDbType.Int).Value = i;
                    // No route id is sent with these rows. InsertRoute calls this method directly
                    // after inserting the route row, and that ordering is the only link the code
                    // shows.
                    command.Parameters.Add("@TURN", SqlDbType.Bit).Value = 1;
                    conn.Open();
                    command.ExecuteNonQuery();
                    conn.Close();
                    i++;
                }
            }
            // Reset so the second direction numbers its lines from 1 as well.
            i = 1;
            if (br.line_t2.Count > 0)
            {
                foreach (var item in br.line_t2)
                {
                    command = new SqlCommand("SP_INSERTROUTEDETAIL", conn);
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add("@LINE_ID", SqlDbType.Int).Value = item.LineID;
                    command.Parameters.Add("@BS_ORDER", SqlDbType.Int).Value = i;
                    // The connection is opened and closed around each row with no transaction. If
                    // a row fails partway through, the rows before it stay written.
                    command.Parameters.Add("@TURN", SqlDbType.Bit).Value = 0;
                    conn.Open();
                    command.ExecuteNonQuery();
                    conn.Close();
                    i++;
                }
            }
        }
        /// <summary>
        /// Updates the route row by br.nRouteID, then rewrites its detail rows through
        /// UpdateDetailRoute.
        /// </summary>
        public void UpdateRoute(BusRouteDTO br)
        {
            command = new SqlCommand("SP_UPDATEBUSROUTEbyID", conn);
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add("@BR_ID", SqlDbType.Int).Value = br.nRouteID;
            command.Parameters.Add("@ROUTE_NUMBER", SqlDbType.Int).Value = br.nRoutenumber;
            command.Parameters.Add("@LENGHTH", SqlDbType.NVarChar).Value = br.strLength;
            command.Parameters.Add("@BR_NAME", SqlDbType.NVarChar).Value = br.strName;
            command.Parameters.Add("@OPERATION_TYPE", SqlDbType.NVarChar).Value = br.strOperationtype;
            command.Parameters.Add("@QUANTITY", SqlDbType.NVarChar).Value = br.strQuantity;
            command.Parameters.Add("@BR_STATUS", SqlDbType.Bit).Value = br.bStatus;
            command.Parameters.Add("@TIMING", SqlDbType.NVarChar).Value = br.strTiming;
            command.Parameters.Add("@VEHICLE_TYPE", SqlDbType.NVarChar).Value = br.strVehicle;
            command.Parameters.Add("@OPERATION_TIME", SqlDbType.NVarChar).Value = br.strOperationtime;
            command.Parameters.Add("@DEPARTURE_ROUTE  ", SqlDbType.NVarChar).Value = br.strTurn1;
            command.Parameters.Add("@RETURN_ROUTE", SqlDbType.NVarChar).Value = br.strTurn2;
            command.Parameters.Add("@DELAY_TIME", SqlDbType.NVarChar).Value = br.strDelaytime;
            command.Parameters.Add("@NOTE", SqlDbType.NVarChar).Value = br.strNote;
            // The finally closes conn even if the update throws. In that case the exception skips
            // UpdateDetailRoute, so detail rows are left as they were.
            conn.Open();
            try { command.ExecuteNonQuery(); }
            finally { conn.Close(); }
            UpdateDetailRoute(br);
        }
        /// <summary>
        /// Replaces a route's detail rows with the lines in br.line (TURN 1) and br.line_t2 (TURN
        /// 0), numbering each direction from 1.
        /// </summary>
        public void UpdateDetailRoute(BusRouteDTO br)
        {
            int i = 1;
            // SP_DELETEROUTEDETAIL runs only when br.line has entries. With an empty line list
            // nothing is deleted before the line_t2 rows are written.
            if (br.line.Count != 0)
            {
                command = new SqlCommand("SP_DELETEROUTEDETAIL", conn);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add("@BR_ID", SqlDbType.Int).Value = br.nRouteID;
                conn.Open();
                command.ExecuteNonQuery();
                conn.Close();
                // Always true inside the enclosing check, since Count cannot be negative.
                if (br.line.Count > 0)
                {
                    foreach (var item in br.line)
                    {
                        command = new SqlCommand("SP_UPDATEROUTEDETAILBYID_S", conn);
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.Add("@BR_ID", SqlDbType.Int).Value = br.nRouteID;
                        command.Parameters.Add("@LINE_ID", SqlDbType.Int).Value = item.LineID;
                        command.Parameters.Add("@BS_ORDER", SqlDbType.Int).Value = i;
                        command.Parameters.Add("@TURN", SqlDbType.Bit).Value = 1;
                        conn.Open();
                        command.ExecuteNonQuery();
                        conn.Close();
                        i++;
                    }
                }
            }
            // Reset so the TURN 0 rows also start at order 1, matching InsertDetailRoute.
            i = 1;
            if (br.line_t2.Count != 0)
            {
                if (br.line_t2.Count > 0)
                {
                    foreach (var item in br.line_t2)
                    {
                        command = new SqlCommand("SP_UPDATEROUTEDETAILBYID_S", conn);
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.Add("@BR_ID", SqlDbType.Int).Value = br.nRouteID;
                        command.Parameters.Add("@LINE_ID", SqlDbType.Int).Value = item.LineID;
                        command.Parameters.Add("@BS_ORDER", SqlDbType.Int).Value = i;
                        command.Parameters.Add("@TURN", SqlDbType.Bit).Value = 0;
                        conn.Open();
                        command.ExecuteNonQuery();
                        conn.Close();
                        i++;
                    }
                }
            }
        }
        /// <summary>
        /// Inserts the route row through SP_INSERTROUTEWITHBUSTYPE, using nRouteTypeID where
        /// UpdateRoute uses nRouteID, then adds its detail rows.
        /// </summary>
        public void InsertRoute(BusRouteDTO br)
        {
            command = new SqlCommand("SP_INSERTROUTEWITHBUSTYPE", conn);
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add("@ROUTE_TYPE_ID", SqlDbType.Int).Value = br.nRouteTypeID;
            command.Parameters.Add("@ROUTE_NUMBER", SqlDbType.Int).Value = br.nRoutenumber;
            command.Parameters.Add("@LENGHTH", SqlDbType.NVarChar).Value = br.strLength;
            command.Parameters.Add("@BR_NAME", SqlDbType.NVarChar).Value = br.strName;
            command.Parameters.Add("@OPERATION_TYPE", SqlDbType.NVarChar).Value = br.strOperationtype;
            command.Parameters.Add("@QUANTITY", SqlDbType.NVarChar).Value = br.strQuantity;
            command.Parameters.Add("@BR_STATUS", SqlDbType.Bit).Value = br.bStatus;
            command.Parameters.Add("@TIMING", SqlDbType.NVarChar).Value = br.strTiming;
            command.Parameters.Add("@VEHICLE_TYPE", SqlDbType.NVarChar).Value = br.strVehicle;
            command.Parameters.Add("@OPERATION_TIME", SqlDbType.NVarChar).Value = br.strOperationtime;
            command.Parameters.Add("@DEPARTURE_ROUTE  ", SqlDbType.NVarChar).Value = br.strTurn1;
            command.Parameters.Add("@RETURN_ROUTE", SqlDbType.NVarChar).Value = br.strTurn2;
            command.Parameters.Add("@DELAY_TIME", SqlDbType.NVarChar).Value = br.strDelaytime;
            command.Parameters.Add("@NOTE", SqlDbType.NVarChar).Value = br.strNote;
            // There is no try/finally here. If the insert throws, conn stays open and
            // InsertDetailRoute does not run.
            conn.Open();
            command.ExecuteNonQuery();
            conn.Close();
            // Must follow the route insert, because the detail rows carry no route id of their
            // own.
            InsertDetailRoute(br);
        }

        /// <summary>
        /// Sets only the status bit of one route, leaving its other columns and detail rows
        /// untouched.
        /// </summary>
        public void UpdateBusRouteStatus(int id, bool status)
        {
            command = new SqlCommand("SP_UPDATEBUSROUTESTATUSbyID", conn);
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add("@BR_ID", SqlDbType.Int).Value = id;
            command.Parameters.Add("@BR_STATUS", SqlDbType.Bit).Value = status;
            conn.Open();
            command.ExecuteNonQuery();
            conn.Close();
        }

        /// <summary>
        /// Builds a BusRouteDTO holding only the id, name and route number of the first row from
        /// SP_VIEWBUSROUTEDETAILBYIDALL.
        /// </summary>
        public BusRouteDTO LoadBusRouteById(int id,bool turn)
        {
            command = new SqlCommand("SP_VIEWBUSROUTEDETAILBYIDALL", conn);
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add("@BR_ID", SqlDbType.Int).Value = id;
            DataTable dt = new DataTable();
            adapter = new SqlDataAdapter(command);
            conn.Open();
            // The id must match a row. With an empty table, Rows[0] throws before any DTO is
            // built.
            adapter.Fill(dt);
            conn.Close();
            BusRouteDTO route = new BusRouteDTO();
            // Columns are read by position: 0 is the id, 2 the route number and 3 the name. The
            // same positions are used by the other loaders below.
            route.nRouteID = Int32.Parse(dt.Rows[0][0].ToString());
            route.strName = dt.Rows[0][3].ToString();
            route.nRoutenumber = Int32.Parse(dt.Rows[0][2].ToString());

            return route;

        }
        /// <summary>
        /// Lists every route from SP_VIEWLISTBUSROUTEALL with id, name, route number and status; an
        /// empty result gives an empty list.
        /// </summary>
        public List<BusRouteDTO> LoadAllBusRoute()
        {
            List<BusRouteDTO> Listroute = new List<BusRouteDTO>();
            DataTable dt = new DataTable();
            command = new SqlCommand("SP_VIEWLISTBUSROUTEALL",conn);
            command.CommandType = CommandType.StoredProcedure;
            adapter = new SqlDataAdapter(command);
            // conn is opened before Fill, so the adapter leaves it open and the Close after the
            // loop is what releases it.
            conn.Open();
            adapter.Fill(dt);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                BusRouteDTO route = new BusRouteDTO(Int32.Parse(dt.Rows[i][0].ToString()), dt.Rows[i][3].ToString());
                // Column 7 is read as text, and Boolean.Parse accepts only "True" or "False" (any
                // case). A null status yields an empty string and throws.
                route.bStatus = Boolean.Parse(dt.Rows[i][7].ToString());
                route.nRoutenumber = Int32.Parse(dt.Rows[i][2].ToString());
                Listroute.Add(route);
            }
            conn.Close();
            return Listroute;
        }

        /// <summary>
        /// Fills Listroute with one id-only DTO per route. It then attaches lines to each route,
        /// first for TURN true through addLine and then for TURN false through addLine2.
        /// </summary>
        public void LoadBusRouteAll(List<BusRouteDTO> Listroute,List<BUSLineDTO> Listline)
        {
            DataTable dt = new DataTable();
            command = new SqlCommand("SP_VIEWLISTBUSROUTEALL", conn);
            command.CommandType = CommandType.StoredProcedure;
            adapter = new SqlDataAdapter(command);
            conn.Open();
            adapter.Fill(dt);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Only the id is set here; the detail rows below are matched back to these objects
                // by that id.
                BusRouteDTO route = new BusRouteDTO(Int32.Parse(dt.Rows[i][0].ToString()));
                Listroute.Add(route);
            }
            conn.Close();
            DataTable  dt1 = new DataTable();
            command = new SqlCommand("SP_VIEWLISTBUSROUTEdetailALL", conn);
            // The same procedure is called twice, once with TURN true and once with false. Each
            // result goes to a different add method.
            command.Parameters.Add("@TURN", SqlDbType.Bit).Value = true;
            command.CommandType = CommandType.StoredProcedure;
            adapter = new SqlDataAdapter(command);
            conn.Open();            
            adapter.Fill(dt1);
            // Every detail row is compared against every route, so the work grows with rows times
            // routes. A row whose route id matches none is ignored.
            for (int i = 0; i < dt1.Rows.Count; i++)
            {
                foreach (BusRouteDTO route in Listroute)
                {
                    // Column 0 is the route id and column 1 the line id. Listline is passed
                    // through so addLine can work with existing line objects; LoadLineAll here is
                    // one way to fill it beforehand.
                    if (route.nRouteID == Int32.Parse(dt1.Rows[i][0].ToString()))
                        route.addLine(Int32.Parse(dt1.Rows[i][1].ToString()),Int32.Parse(dt1.Rows[i][0].ToString()),Listline);
                    
                }
            }
            conn.Close();
            // Second pass for the other direction, identical except for TURN false and addLine2.
            DataTable dt2 = new DataTable();
            command = new SqlCommand("SP_VIEWLISTBUSROUTEdetailALL",conn);
            command.Parameters.Add("@TURN", SqlDbType.Bit).Value = false;
            command.CommandType = CommandType.StoredProcedure;
            adapter = new SqlDataAdapter(command);
            conn.Open();
            adapter.Fill(dt2);
            for (int i = 0; i < dt2.Rows.Count; i++)
            {
                foreach (BusRouteDTO route in Listroute)
                {
                    if (route.nRouteID == Int32.Parse(dt2.Rows[i][0].ToString()))
                        route.addLine2(Int32.Parse(dt2.Rows[i][1].ToString()), Int32.Parse(dt2.Rows[i][0].ToString()), Listline);

                }
            }
            conn.Close();
        }

        /// <summary>
        /// Appends one BUSLineDTO per row of SP_Viewallline to the caller's list without clearing
        /// it first, so calling twice duplicates entries.
        /// </summary>
        public void LoadLineAll(List<BUSLineDTO> Listline)
        {
            DataTable dt1 = new DataTable();
            command = new SqlCommand("SP_Viewallline",conn);
            command.CommandType = CommandType.StoredProcedure;
            adapter = new SqlDataAdapter(command);
            conn.Open();
            adapter.Fill(dt1);
            for (int i = 0; i < dt1.Rows.Count; i++)
            {
                // Columns 0 to 3 map to an int id, two strings and a double. Double.Parse uses the
                // current culture, so the fourth column's text must use that culture's decimal
                // separator.
                BUSLineDTO line = new BUSLineDTO(Int32.Parse(dt1.Rows[i][0].ToString()), dt1.Rows[i][1].ToString(), dt1.Rows[i][2].ToString(), Double.Parse(dt1.Rows[i][3].ToString())); 
               
                Listline.Add(line);
            }
            conn.Close();
        }

        /// <summary>
        /// Loads a full route: all fifteen header columns from the first row, plus its line ids for
        /// both directions.
        /// </summary>
        public BusRouteDTO LoadBusRByID(int id)
        {
            command = new SqlCommand("SP_VIEWBUSROUTEDETAILBYIDALL", conn);
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add("@BR_ID", SqlDbType.Int).Value = id;
            DataTable dt = new DataTable();
            adapter = new SqlDataAdapter(command);
            conn.Open();
            adapter.Fill(dt);
            BusRouteDTO route = new BusRouteDTO();
            // Column mapping: 0 id, 1 type id, 2 number, 3 name, 4 operation type, 5 length, 6
            // quantity, 7 status, then 8 to 14 timing, vehicle, operation time, both turns, delay
            // and note.
            route.nRouteID = Int32.Parse(dt.Rows[0][0].ToString());
            route.nRouteTypeID = Int32.Parse(dt.Rows[0][1].ToString());
            route.nRoutenumber = Int32.Parse(dt.Rows[0][2].ToString());
            route.strName = dt.Rows[0][3].ToString();
            route.strOperationtype = dt.Rows[0][4].ToString();
            route.strLength = dt.Rows[0][5].ToString();
            route.strQuantity = dt.Rows[0][6].ToString();
            route.bStatus = Boolean.Parse(dt.Rows[0][7].ToString());
            route.strTiming = dt.Rows[0][8].ToString();
            route.strVehicle = dt.Rows[0][9].ToString();
            route.strOperationtime = dt.Rows[0][10].ToString();
            route.strTurn1 = dt.Rows[0][11].ToString();
            route.strTurn2 = dt.Rows[0][12].ToString();
            route.strDelaytime = dt.Rows[0][13].ToString();
            route.strNote = dt.Rows[0][14].ToString();
            conn.Close();

            // Line rows come from SP_VIEWBUSROUTEDETAILBYIDINLINES, queried once per direction
            // flag.
            DataTable dt1 = new DataTable();
            command = new SqlCommand("SP_VIEWBUSROUTEDETAILBYIDINLINES", conn);
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add("@BR_ID", SqlDbType.Int).Value = id;
            // TURN true rows fill route.line and TURN false rows fill route.line_t2. This matches
            // the flags InsertDetailRoute and UpdateDetailRoute write for those lists.
            command.Parameters.Add("@TURN", SqlDbType.Bit).Value = true;
            adapter = new SqlDataAdapter(command);
            conn.Open();
            adapter.Fill(dt1);
            for (int i = 0; i < dt1.Rows.Count; i++)
            {
                // Only LineID is set from column 1. The rest of each BUSLineDTO keeps its default
                // values, and the rows keep the order the procedure returns them in.
                BUSLineDTO line = new BUSLineDTO();
                line.LineID = Int32.Parse(dt1.Rows[i][1].ToString());
                route.line.Add(line);
            }
            conn.Close();
            DataTable dt2 = new DataTable();
            command = new SqlCommand("SP_VIEWBUSROUTEDETAILBYIDINLINES",conn);
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add("@BR_ID", SqlDbType.Int).Value = id;
            command.Parameters.Add("@TURN", SqlDbType.Bit).Value = false;
            adapter = new SqlDataAdapter(command);
            conn.Open();
            adapter.Fill(dt2);
            for (int i = 0; i < dt2.Rows.Count; i++)
            {
                BUSLineDTO line = new BUSLineDTO();
                line.LineID = Int32.Parse(dt2.Rows[i][1].ToString());
                route.line_t2.Add(line);
            }
            conn.Close();
            return route;
        }

        /// <summary>
        /// Returns the routes SP_VIEWBUSROUTEDETAILBYNAMEALL matches for strName, using the same
        /// column positions as LoadAllBusRoute. No match gives an empty list.
        /// </summary>
        public List<BusRouteDTO> LoadSearchBusRAsName(string strName)
        {

            command = new SqlCommand("SP_VIEWBUSROUTEDETAILBYNAMEALL", conn);
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add("@BR_NAME", SqlDbType.NVarChar).Value = strName;
            DataTable dt = new DataTable();
            adapter = new SqlDataAdapter(command);
            conn.Open();
            adapter.Fill(dt);
            List<BusRouteDTO> listroute = new List<BusRouteDTO>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                BusRouteDTO route = new BusRouteDTO();
                route.nRouteID = Int32.Parse(dt.Rows[i][0].ToString());
                route.strName = dt.Rows[i][3].ToString();
                route.bStatus = Boolean.Parse(dt.Rows[i][7].ToString());
                route.nRoutenumber = Int32.Parse(dt.Rows[i][2].ToString());
                listroute.Add(route);
            }
            conn.Close();

            return listroute;
        }
        /// <summary>
        /// Builds a string of ":x,y" pairs for one line: the first stop's coordinates, then the
        /// stored inner points in row order, then the second stop's coordinates.
        /// </summary>
        public string LoadPointString(int id)
        {
            DataTable dt2 = new DataTable();
            command = new SqlCommand("SP_VIEWDETAILLINE", conn);
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add("@LINE_ID", SqlDbType.Int).Value = id;
            // conn is opened before Fill and closed right after, before the stop lookups below run
            // their own queries.
            conn.Open();
            adapter = new SqlDataAdapter(command);
            adapter.Fill(dt2);
            conn.Close();
            String line = "";
            // The two values from BusRouteBL.loadLineContent, called with 1 and 2, are passed
            // straight to LoadBustopByID. Their coordinates become the first and last pairs.
            String strBusStop1 = BusRouteBL.loadLineContent(id,1);
            String strBusStop2 = BusRouteBL.loadLineContent(id,2);
            
            BusStopDA bstinput = new BusStopDA();
            BusStopDTO busStop1 = bstinput.LoadBustopByID(strBusStop1);
            BusStopDTO busStop2 = bstinput.LoadBustopByID(strBusStop2);

            List<cSinglePoint> way = new List<cSinglePoint>();
            // The first and last rows are skipped and replaced by the stop coordinates. With 5
            // rows, only indexes 1 to 3 are used; with 2 rows or fewer, the loop adds nothing.
            for (int i = 1; i < dt2.Rows.Count - 1; i++)
            {
                cSinglePoint p = new cSinglePoint();
                p.pID = Int32.Parse(dt2.Rows[i][0].ToString());
                p.LineID = Int32.Parse(dt2.Rows[i][1].ToString());
                // float.Parse uses the current culture, so stored coordinates must be formatted in
                // it.
                p.X = float.Parse(dt2.Rows[i][2].ToString());
                p.Y = float.Parse(dt2.Rows[i][3].ToString());
                p.order = Int32.Parse(dt2.Rows[i][4].ToString());
                way.Add(p);
            }
            
                // Pairs are joined with no separator other than the leading colon. For example, a
                // stop at 1,2, one point at 3,4 and a stop at 5,6 give ":1,2:3,4:5,6".
                line = ":" + busStop1.BusStopCoorX.ToString() + "," + busStop1.BusStopCoorY.ToString();
                foreach (cSinglePoint j in way)
                {
                    line = line + ":" + j.X + "," + j.Y;
                }
                // The final stop's Y is appended through string concatenation rather than an
                // explicit ToString. Both forms produce the same text.
                line = line + ":" + busStop2.BusStopCoorX.ToString() + "," + busStop2.BusStopCoorY;

          return line;
        }
    }
}
