/*
 * Reads route-search results from SQL Server stored procedures and writes computed results back.
 * The static methods each build their own connection from cConnectDB and fill a DataTable through
 * a SqlDataAdapter. On failure they return null (or 0) and put the exception message in the ref
 * string, which is otherwise left untouched. The instance methods share the class-level connection
 * and command fields, opening and closing the connection around each stored procedure call, so
 * calls on one instance must not overlap.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BusMapProject.BUS.DataTransferObject;
namespace BusMapProject.BUS.DataAccess
{
    public class ResultDA
    {
        /// <summary>
        /// Shared by the instance methods below, which open it just before each command and close
        /// it right after. It must be closed when any of them starts, because Open on an already
        /// open SqlConnection throws.
        /// </summary>
        SqlConnection conn = new SqlConnection(config.ConnectionString);
        SqlCommand command;
        SqlDataAdapter adapter;
        /// <summary>
        /// Returns the bus stops the procedure finds around a point within a radius, with the X, Y
        /// and radius taken from the DTO as floats. On error it returns null and sets
        /// strMessageLog.
        /// </summary>
        public static DataTable ViewBusStopInBoundaryDA(ref string strMessageLog, UpdateMapDTO umBusStopRadius)
        {
            cConnectDB cnn = new cConnectDB();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(cnn.GetConnect());
            SqlCommand cmd = new SqlCommand("SP_VIEWBUSSTOPINBOUNDARY");
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@COORDINATE_X", SqlDbType.Float)).Value = umBusStopRadius.BusStopCoorX;
            cmd.Parameters.Add(new SqlParameter("@COORDINATE_Y", SqlDbType.Float)).Value = umBusStopRadius.BusStopCoorY;
            cmd.Parameters.Add(new SqlParameter("@RADIUS", SqlDbType.Float)).Value = umBusStopRadius.Radius;
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            try
            {
                // Fill opens the closed connection itself and closes it again when it finishes, so
                // no explicit Open is needed.
                adapter.Fill(dt);
            }
            catch (Exception e)
            {
                strMessageLog = e.Message;
                return null;
            }
            conn.Close();
            return dt;
        }
        /// <summary>
        /// Encodes the outcome as an int: 0 when the query throws (message in strMessageLog), 1
        /// when it returns no rows for the stop pair, 2 when it returns at least one. A pair with
        /// three matching rows gives 2.
        /// </summary>
        public static int CheckBusStopInLineDA(ref string strMessageLog, string strBusStopID1, string strBusStopID2)
        {
            cConnectDB cnn = new cConnectDB();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(cnn.GetConnect());
            SqlCommand cmd = new SqlCommand("SP_VIEWLISTBUSROUTEBYIDinline");
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@BS_STARTED_ID", SqlDbType.NVarChar, 10)).Value = strBusStopID1;
            cmd.Parameters.Add(new SqlParameter("@BS_END_ID", SqlDbType.NVarChar, 10)).Value = strBusStopID2;
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            try
            {
                adapter.Fill(dt);
            }
            catch (Exception e)
            {
                strMessageLog = e.Message;
                return 0;
            }
            conn.Close();
            if (dt.Rows.Count == 0)
            {
                return 1;
            }
            else
            {
                return 2;
            }
        }
        /// <summary>
        /// Same pattern as the other static readers, sending the start and end stop IDs as
        /// NVarChar(10). A null return means failure.
        /// </summary>
        public static DataTable ViewResultAtLeastBusRouteDA(ref string strMessageLog, string strBusStopBegin, string strBusStopEnd)
        {
            cConnectDB cnn = new cConnectDB();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(cnn.GetConnect());
            SqlCommand cmd = new SqlCommand("SP_VIEWATLEASTROUTE");
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@BS_STARTED_ID", SqlDbType.NVarChar, 10)).Value = strBusStopBegin;
            cmd.Parameters.Add(new SqlParameter("@BS_END_ID", SqlDbType.NVarChar, 10)).Value = strBusStopEnd;
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            try
            {
                adapter.Fill(dt);
            }
            catch (Exception e)
            {
                strMessageLog = e.Message;
                return null;
            }
            conn.Close();
            return dt;
        }
        /// <summary>
        /// Same pattern with a different procedure. Callers tell a failure (null) from an empty
        /// search (a table with zero rows) by checking for null first.
        /// </summary>
        public static DataTable ViewResultAtLeastBusStopDA(ref string strMessageLog, string strBusStopBegin, string strBusStopEnd)
        {
            cConnectDB cnn = new cConnectDB();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(cnn.GetConnect());
            SqlCommand cmd = new SqlCommand("SP_VIEWATLEASTBS");
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@BS_STARTED_ID", SqlDbType.NVarChar, 10)).Value = strBusStopBegin;
            cmd.Parameters.Add(new SqlParameter("@BS_END_ID", SqlDbType.NVarChar, 10)).Value = strBusStopEnd;
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            try
            {
                adapter.Fill(dt);
            }
            catch (Exception e)
            {
                strMessageLog = e.Message;
                return null;
            }
            conn.Close();
            return dt;
        }
        /// <summary>
        /// Same pattern again, returning the procedure's table, or null with the message set.
        /// </summary>
        public static DataTable ViewResultShortestPathDA(ref string strMessageLog, string strBusStopBegin, string strBusStopEnd)
        {
            cConnectDB cnn = new cConnectDB();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(cnn.GetConnect());
            SqlCommand cmd = new SqlCommand("SP_VIEWSHORTESTPATH");
            cmd.Connection = conn;

            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@BS_STARTED_ID", SqlDbType.NVarChar, 10)).Value = strBusStopBegin;
            cmd.Parameters.Add(new SqlParameter("@BS_END_ID", SqlDbType.NVarChar, 10)).Value = strBusStopEnd;
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            try
            {
                adapter.Fill(dt);
            }
            catch (Exception e)
            {
                strMessageLog = e.Message;
                return null;
            }
            conn.Close();
            return dt;
        }
        /// <summary>
        /// Writes one detail row per line segment of result, linking each to the result row id
        /// passed in. result.line and result.routeid are read as parallel lists, so routeid needs
        /// at least as many entries as line. Nothing is written when result.ID is 8888.
        /// </summary>
        public void InsertResultDetail(ResultDTO result, int id)
        {
            if (result.ID != 8888)
            {
                for (int i = 0; i < result.line.Count; i++)
                {
                    command = new SqlCommand("SP_INSERTdetailRESULT", conn);
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add("@RE_ID", SqlDbType.Int).Value = id;
                    command.Parameters.Add("@LINE_ID", SqlDbType.Int).Value = result.line[i].LineID;
                    command.Parameters.Add("@BR_ID", SqlDbType.Int).Value = result.routeid[i];
                    // Order is one-based: with three segments the rows get RE_ORDER 1, 2 and 3 in
                    // path order.
                    command.Parameters.Add("@RE_ORDER", SqlDbType.Int).Value = (i + 1);
                    // Each iteration opens and closes the shared connection, so one call makes one
                    // round trip per segment.
                    conn.Open();
                    command.ExecuteNonQuery();
                    conn.Close();
                }
            }
        }
        /// <summary>
        /// Runs the procedure with no parameters over the shared connection; what it changes is
        /// decided entirely inside the procedure.
        /// </summary>
        public void DELETE_OLD_RESULT()
        {
            command = new SqlCommand("SP_TRAN_DELETETOUPDATEMAP", conn);
            command.CommandType = CommandType.StoredProcedure;
            conn.Open();
            command.ExecuteNonQuery();
            conn.Close();
        }
        /// <summary>
        /// Writes the summary row of a found path, then its detail rows. indicate is stored as
        /// TYPE_RESULT; distance comes from getLength(), stop count from nodes and route count from
        /// change.
        /// </summary>
        public void InsertResult(ResultDTO result, int id, int indicate)
        {
            if (result.ID != 8888)
            {
                command = new SqlCommand("SP_INSERTRESULT", conn);
                command.CommandType = CommandType.StoredProcedure;
                // Start and end stops come from the ends of the segment list: for segments A→B and
                // B→C the row gets BS_STARTED A and BS_END C. An empty line list throws here at
                // line[0].
                command.Parameters.Add("@BS_STARTED", SqlDbType.NVarChar).Value = result.line[0].sourceNode;
                command.Parameters.Add("@BS_END", SqlDbType.NVarChar).Value = result.line[(result.line.Count - 1)].targetNode;
                command.Parameters.Add("@TOTAL_DISTANCE", SqlDbType.Float).Value = result.getLength();
                command.Parameters.Add("@TOTAL_BS", SqlDbType.Int).Value = result.nodes;
                command.Parameters.Add("@TOTAL_ROUTE", SqlDbType.Int).Value = result.change;
                command.Parameters.Add("@TYPE_RESULT", SqlDbType.Int).Value = indicate;
                conn.Open();
                command.ExecuteNonQuery();
                conn.Close();
                // Detail rows use the same one-based RE_ORDER and are written only after the
                // summary insert succeeds, since an exception there leaves the method before this
                // loop.
                for (int i = 0; i < result.line.Count; i++)
                {
                    command = new SqlCommand("SP_INSERTdetailRESULT", conn);
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add("@LINE_ID", SqlDbType.Int).Value = result.line[i].LineID;
                    command.Parameters.Add("@BR_ID", SqlDbType.Int).Value = result.routeid[i];
                    command.Parameters.Add("@RE_ORDER", SqlDbType.Int).Value = (i + 1);
                    conn.Open();
                    command.ExecuteNonQuery();
                    conn.Close();
                }
                
            }
        }
    }
}
