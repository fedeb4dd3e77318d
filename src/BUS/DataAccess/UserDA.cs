/*
 * Runs stored procedures for user records. Three static methods insert, look up and update a
 * Facebook ID with a timestamp, and a fourth fetches account rows by user ID. Each of them builds
 * its own connection from cConnectDB.GetConnect, catches errors from Fill, and reports them
 * through its return value or a ref message. The one instance method reads the user log through
 * the object's shared conn, command and adapter fields and lets its exceptions propagate.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BusMapProject.BUS.DataTransferObject;

namespace BusMapProject.BUS.DataAccess
{
    public class UserDA
    {
        /// <summary>
        /// Reassigned on every LoadUserLog call; the static methods use locals instead.
        /// </summary>
        private SqlCommand command;
        private SqlDataAdapter adapter;
        /// <summary>
        /// Built once per UserDA from config.ConnectionString, whereas the static methods take
        /// their connection string from cConnectDB.
        /// </summary>
        private SqlConnection conn = new SqlConnection(config.ConnectionString);

        public static string createUserInfoDA(string strFacebookID, DateTime dtNow)
        {
            cConnectDB conn = new cConnectDB();

            DataTable myTable = new DataTable();
            SqlConnection cs = new SqlConnection(conn.GetConnect());
            SqlCommand myCommand = new SqlCommand("SP_INSERTUSERLOG");
           
            myCommand.Connection = cs;
            myCommand.CommandType = CommandType.StoredProcedure;
            myCommand.Parameters.Add(new SqlParameter("@FACEBOOK_ID", SqlDbType.NVarChar, 50)).Value = strFacebookID;
            myCommand.Parameters.Add(new SqlParameter("@DATETIME ", SqlDbType.DateTime)).Value = dtNow;

            SqlDataAdapter adapter = new SqlDataAdapter(myCommand);
            // Fill opens the closed connection itself and closes it again, so the procedure runs
            // even though nothing calls Open. Success returns an empty string and a SqlException
            // returns its message, while other exception types reach the caller.
            try
            {
                adapter.Fill(myTable);
                cs.Close();
                return "";
            }
            catch (SqlException e)
            {
                cs.Close();
                return e.Message;
            }
        }
        /// <summary>
        /// There are three outcomes: true when the procedure returns at least one row, false with
        /// an empty message when it returns none, and false with the exception text when the call
        /// fails. Callers tell "not found" from "error" by whether strMessageLog is empty.
        /// </summary>
        public static bool checkUserInfoDA(ref string strMessageLog, string strFacebookID)
        {
            cConnectDB conn = new cConnectDB();
            DataTable myTable = new DataTable();
            SqlConnection cs = new SqlConnection(conn.GetConnect());
            SqlCommand myCommand = new SqlCommand("SP_CHECKFACEBOOKID");
            myCommand.Connection = cs;
            myCommand.CommandType = CommandType.StoredProcedure;
            myCommand.Parameters.Add(new SqlParameter("@FACEBOOK_ID ", SqlDbType.NVarChar, 50)).Value = strFacebookID;

            SqlDataAdapter adapter = new SqlDataAdapter(myCommand);
            try
            {
                adapter.Fill(myTable);
            }
            catch (Exception e)
            {
                strMessageLog = e.Message;
                return false;
            }
            cs.Close();
            if (myTable.Rows.Count == 0)
            {
                strMessageLog = "";
                return false;
            }
            else
                return true;
        }

        public static string updateUserInfoDA(string strFacebookID, DateTime dtNow)
        {
            cConnectDB conn = new cConnectDB();

            DataTable myTable = new DataTable();
            SqlConnection cs = new SqlConnection(conn.GetConnect());
            SqlCommand myCommand = new SqlCommand("SP_UPDATEUSERLOG");
            myCommand.Connection = cs;
            myCommand.CommandType = CommandType.StoredProcedure;
            myCommand.Parameters.Add(new SqlParameter("@FACEBOOK_ID", SqlDbType.NVarChar, 50)).Value = strFacebookID;
            myCommand.Parameters.Add(new SqlParameter("@DATETIME ", SqlDbType.DateTime)).Value = dtNow;

            SqlDataAdapter adapter = new SqlDataAdapter(myCommand);
            try
            {
                adapter.Fill(myTable);
                cs.Close();
                return "";
            }
            catch (SqlException e)
            {
                cs.Close();
                return e.Message;
            }
        }
        /// <summary>
        /// Returns the filled table, possibly with zero rows, and an empty message; on any
        /// exception it returns null and the exception text, so callers check for null before
        /// reading rows.
        /// </summary>
        public static DataTable CheckAccountDA(ref string strMessage, string UserName)
        {
            cConnectDB conn = new cConnectDB();
            DataTable myTable = new DataTable();

            SqlConnection cs = new SqlConnection(conn.GetConnect());
            SqlCommand myCommand = new SqlCommand("SP_CHECKACCOUNT");
            myCommand.Parameters.Add(new SqlParameter("@USERID", SqlDbType.VarChar, 32)).Value = UserName;
            myCommand.Connection = cs;
            myCommand.CommandType = CommandType.StoredProcedure;

            SqlDataAdapter adapter = new SqlDataAdapter(myCommand);

            try
            {
                adapter.Fill(myTable);
                cs.Close();
                strMessage = "";
                return myTable;
            }
            catch (Exception e)
            {
                strMessage = e.Message;
                cs.Close();
                return null;

            }
        }

        public DataTable LoadUserLog()
        {
            command = new SqlCommand("SP_VIEWUSERLOG", conn);
            DataTable dt = new DataTable();
            adapter = new SqlDataAdapter(command);
            // The connection is opened before Fill, so Fill leaves it open and the finally block
            // is what closes it, even when Fill throws.
            conn.Open();
            try { adapter.Fill(dt); }
            finally { conn.Close(); }
            return dt;
        }


    }
}
