/*
 * Reads and writes bus line rows and their ordered coordinate points through stored procedures,
 * using one SqlConnection per LineDA instance. LoadLineAll fills a caller-supplied list from
 * SP_Viewallline. InsertLine and UpdateLine both call it on a fresh LineDA to find a line by its
 * source and target stops. Each write looks up the two end stops' coordinates, writes the line
 * row, then writes point rows in order: source stop, the DTO's intermediate points, target stop.
 * Each command opens the connection just before it runs and closes it right after.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using BusMapProject.BUS.DataTransferObject;

namespace BusMapProject.BUS.DataAccess
{
    public class LineDA
    {
        /// <summary>
        /// Each LineDA builds its own connection in this initializer, and every command in the
        /// instance shares it. It is opened before and closed after each execution because
        /// ExecuteNonQuery needs an open connection.
        /// </summary>
        SqlConnection conn = new SqlConnection(config.ConnectionString);

        private SqlCommand command;
        private SqlDataAdapter adapter;

        /// <summary>
        /// Appends one DTO per row of SP_Viewallline to Listline without clearing it, so a caller
        /// that reloads must clear the list first. Columns are read by position and passed in that
        /// order to the BUSLineDTO constructor: 0 parsed as int, 1 and 2 as strings, 3 parsed as
        /// double. A value that doesn't parse throws.
        /// </summary>
        public void LoadLineAll(List<BUSLineDTO> Listline)
        {

            DataTable _dt;


            _dt = new DataTable();
            command = new SqlCommand("SP_Viewallline", conn);
            command.CommandType = CommandType.StoredProcedure;
            adapter = new SqlDataAdapter(command);


            // Because the connection is already open, Fill leaves it open, which is why the method
            // closes it itself after the loop.
            conn.Open();
            adapter.Fill(_dt);

            for (int i = 0; i < _dt.Rows.Count; i++)
            {
                BUSLineDTO line = new BUSLineDTO(
                    int.Parse(_dt.Rows[i][0].ToString()),
                    _dt.Rows[i][1].ToString(),
                    _dt.Rows[i][2].ToString(),
                    double.Parse(_dt.Rows[i][3].ToString()));

                Listline.Add(line);
            }
            conn.Close();
        }
        /// <summary>
        /// Adds a line unless one with the same source and target already exists. It returns false
        /// for a duplicate and true after the inserts; parsing or database errors propagate as
        /// exceptions.
        /// </summary>
        public bool InsertLine(BUSLineDTO input)
        {
            // A second LineDA with its own connection loads all lines for the duplicate check.
            // Matching is on the ordered pair, so A→B and B→A count as different lines.
            LineDA temp = new LineDA();
            List<BUSLineDTO> templine = new List<BUSLineDTO>();
            temp.LoadLineAll(templine);

            foreach (BUSLineDTO onein in templine)
            {
                if (onein.sourceNode.Equals(input.sourceNode) && onein.targetNode.Equals(input.targetNode))
                {
                    return false;
                }
            }
            
            // Reads the source stop's coordinates from the first row: column 0 is X, column 1 is
            // Y. The adapter opens and closes the still-closed connection on its own. If the stop
            // has no row, Rows[0] throws before anything is written.
            DataTable temptable1 = new DataTable();
            SqlCommand temptablecommand1 = new SqlCommand("SP_VIEWBUSSTOPCOORDINATEBYID", conn);
            temptablecommand1.Parameters.Add(new SqlParameter("@BS_ID", SqlDbType.NVarChar, 10)).Value = input.sourceNode;
            temptablecommand1.CommandType = CommandType.StoredProcedure;
            SqlDataAdapter temptableadapter = new SqlDataAdapter(temptablecommand1);
            temptableadapter.Fill(temptable1);
            float xsource = float.Parse(temptable1.Rows[0][0].ToString());
            float ysource = float.Parse(temptable1.Rows[0][1].ToString());

            // The same lookup for the target stop, also done before any write.
            DataTable temptable2 = new DataTable();
            SqlCommand temptablecommand2 = new SqlCommand("SP_VIEWBUSSTOPCOORDINATEBYID", conn);
            temptablecommand2.Parameters.Add(new SqlParameter("@BS_ID", SqlDbType.NVarChar, 10)).Value = input.targetNode;
            temptablecommand2.CommandType = CommandType.StoredProcedure;
            SqlDataAdapter temptableadapter2 = new SqlDataAdapter(temptablecommand2);
            temptableadapter2.Fill(temptable2);
            float xtarget = float.Parse(temptable2.Rows[0][0].ToString());
            float ytarget = float.Parse(temptable2.Rows[0][1].ToString());

            // The line row is written from the DTO's stops and nLength. Its new LineID is not
            // returned here, so it is found afterwards by reloading.
            temptablecommand1 = new SqlCommand("SP_INSERTLINE", conn);
            temptablecommand1.CommandType = CommandType.StoredProcedure;
            temptablecommand1.Parameters.Add("@BS_STARTED", SqlDbType.NVarChar).Value = input.sourceNode;
            temptablecommand1.Parameters.Add("@BS_END", SqlDbType.NVarChar).Value = input.targetNode;
            temptablecommand1.Parameters.Add("@DISTANCE", SqlDbType.Float).Value = input.nLength;
            conn.Open();
            temptablecommand1.ExecuteNonQuery();
            conn.Close();

            // Cleared because LoadLineAll appends. The reload finds the just-inserted line by its
            // source and target to get the LineID that the point rows need.
            templine.Clear();
            temp.LoadLineAll(templine);
            foreach (BUSLineDTO onein in templine)
            {
                if (onein.sourceNode.Equals(input.sourceNode) && onein.targetNode.Equals(input.targetNode))
                {
                    // iorder counts the points written so far, and ORDER_POINT is iorder + 1,
                    // which gives the source stop order 1.
                    int iorder = 0;
                    temptablecommand1 = new SqlCommand("SP_INSERTPOINT", conn);
                    temptablecommand1.CommandType = CommandType.StoredProcedure;
                    temptablecommand1.Parameters.Add("@LINE_ID", SqlDbType.NVarChar).Value = onein.LineID;
                    temptablecommand1.Parameters.Add("@POINT_COORDINATE_X", SqlDbType.NVarChar).Value = xsource;
                    temptablecommand1.Parameters.Add("@POINT_COORDINATE_Y", SqlDbType.Float).Value = ysource;
                    temptablecommand1.Parameters.Add("@ORDER_POINT", SqlDbType.Float).Value = iorder + 1;
                    iorder++;
                    conn.Open();
                    temptablecommand1.ExecuteNonQuery();
                    conn.Close();
                    // x sets the number of iterations, but each point is indexed through iorder -
                    // 1, which starts at 0 after the source point. With two intermediate points,
                    // x[0],y[0] get order 2, x[1],y[1] get order 3, and the target below gets
                    // order 4. y must have at least as many entries as x.
                    foreach (float xtemppoint in input.point.x)
                    {
                        temptablecommand1 = new SqlCommand("SP_INSERTPOINT", conn);
                        temptablecommand1.CommandType = CommandType.StoredProcedure;
                        temptablecommand1.Parameters.Add("@LINE_ID", SqlDbType.NVarChar).Value = onein.LineID;
                        temptablecommand1.Parameters.Add("@POINT_COORDINATE_X", SqlDbType.NVarChar).Value = input.point.x[iorder-1];
                        temptablecommand1.Parameters.Add("@POINT_COORDINATE_Y", SqlDbType.Float).Value = input.point.y[iorder-1];
                        temptablecommand1.Parameters.Add("@ORDER_POINT", SqlDbType.Float).Value = iorder + 1;
                        iorder++;
                        conn.Open();
                        temptablecommand1.ExecuteNonQuery();
                        conn.Close();
                    }
                    temptablecommand1 = new SqlCommand("SP_INSERTPOINT", conn);
                    temptablecommand1.CommandType = CommandType.StoredProcedure;
                    temptablecommand1.Parameters.Add("@LINE_ID", SqlDbType.NVarChar).Value = onein.LineID;
                    temptablecommand1.Parameters.Add("@POINT_COORDINATE_X", SqlDbType.NVarChar).Value = xtarget;
                    temptablecommand1.Parameters.Add("@POINT_COORDINATE_Y", SqlDbType.Float).Value = ytarget;
                    temptablecommand1.Parameters.Add("@ORDER_POINT", SqlDbType.Float).Value = iorder + 1;
                    iorder++;
                    conn.Open();
                    temptablecommand1.ExecuteNonQuery();
                    conn.Close();
                    // Stops after the first loaded line with this source and target, so points are
                    // written for one line only.
                    break;
                }
            }
            return true;
        }

        /// <summary>
        /// Rewrites a line's row by LineID, then replaces its point rows. SP_DELETEPOINT removes
        /// the old ones, and the same source, intermediate, target sequence as in InsertLine is
        /// written again. Returns true; failures throw.
        /// </summary>
        public bool UpdateLine(BUSLineDTO input)
        {
            command = new SqlCommand("SP_UPDATELINE", conn);
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add("@LINE_ID", SqlDbType.Int).Value = input.LineID;
            command.Parameters.Add("@BS_STARTED", SqlDbType.NVarChar).Value = input.sourceNode;
            command.Parameters.Add("@BS_END", SqlDbType.NVarChar).Value = input.targetNode;
            command.Parameters.Add("@DISTANCE", SqlDbType.Float).Value = input.nLength;
            conn.Open();
            command.ExecuteNonQuery();
            conn.Close();

            // The stop coordinates are read after the line row is updated but before the old
            // points are deleted. A missing stop therefore throws with the new line row saved and
            // the old point rows still in place.
            DataTable temptable1 = new DataTable();
            SqlCommand temptablecommand1 = new SqlCommand("SP_VIEWBUSSTOPCOORDINATEBYID", conn);
            temptablecommand1.Parameters.Add(new SqlParameter("@BS_ID", SqlDbType.NVarChar, 10)).Value = input.sourceNode;
            temptablecommand1.CommandType = CommandType.StoredProcedure;
            SqlDataAdapter temptableadapter = new SqlDataAdapter(temptablecommand1);
            temptableadapter.Fill(temptable1);
            float xsource = float.Parse(temptable1.Rows[0][0].ToString());
            float ysource = float.Parse(temptable1.Rows[0][1].ToString());

            DataTable temptable2 = new DataTable();
            SqlCommand temptablecommand2 = new SqlCommand("SP_VIEWBUSSTOPCOORDINATEBYID", conn);
            temptablecommand2.Parameters.Add(new SqlParameter("@BS_ID", SqlDbType.NVarChar, 10)).Value = input.targetNode;
            temptablecommand2.CommandType = CommandType.StoredProcedure;
            SqlDataAdapter temptableadapter2 = new SqlDataAdapter(temptablecommand2);
            temptableadapter2.Fill(temptable2);
            float xtarget = float.Parse(temptable2.Rows[0][0].ToString());
            float ytarget = float.Parse(temptable2.Rows[0][1].ToString());



            command = new SqlCommand("SP_DELETEPOINT", conn);
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add("@LINE_ID", SqlDbType.Int).Value = input.LineID;
            conn.Open();
            command.ExecuteNonQuery();
            conn.Close();

            // The new points go under the LineID of the first loaded line whose source and target
            // match the input, not directly under input.LineID.
            LineDA t1 = new LineDA();
            List<BUSLineDTO> lindata = new List<BUSLineDTO>();
            t1.LoadLineAll(lindata);
            foreach (BUSLineDTO onein in lindata)
            {
                if (onein.sourceNode.Equals(input.sourceNode) && onein.targetNode.Equals(input.targetNode))
                {
                    int iorder = 0;
                    command = new SqlCommand("SP_INSERTPOINT", conn);
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add("@LINE_ID", SqlDbType.NVarChar).Value = onein.LineID;
                    command.Parameters.Add("@POINT_COORDINATE_X", SqlDbType.NVarChar).Value = xsource;
                    command.Parameters.Add("@POINT_COORDINATE_Y", SqlDbType.Float).Value = ysource;
                    command.Parameters.Add("@ORDER_POINT", SqlDbType.Float).Value = iorder + 1;
                    iorder++;
                    conn.Open();
                    command.ExecuteNonQuery();
                    conn.Close();
                    // Same numbering as in InsertLine: source gets order 1, the n intermediate
                    // points get 2 to n+1, and the target gets n+2.
                    foreach (float xtemppoint in input.point.x)
                    {
                        command = new SqlCommand("SP_INSERTPOINT", conn);
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.Add("@LINE_ID", SqlDbType.NVarChar).Value = onein.LineID;
                        command.Parameters.Add("@POINT_COORDINATE_X", SqlDbType.NVarChar).Value = input.point.x[iorder - 1];
                        command.Parameters.Add("@POINT_COORDINATE_Y", SqlDbType.Float).Value = input.point.y[iorder - 1];
                        command.Parameters.Add("@ORDER_POINT", SqlDbType.Float).Value = iorder + 1;
                        iorder++;
                        conn.Open();
                        command.ExecuteNonQuery();
                        conn.Close();
                    }
                    command = new SqlCommand("SP_INSERTPOINT", conn);
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add("@LINE_ID", SqlDbType.NVarChar).Value = onein.LineID;
                    command.Parameters.Add("@POINT_COORDINATE_X", SqlDbType.NVarChar).Value = xtarget;
                    command.Parameters.Add("@POINT_COORDINATE_Y", SqlDbType.Float).Value = ytarget;
                    command.Parameters.Add("@ORDER_POINT", SqlDbType.Float).Value = iorder + 1;
                    iorder++;
                    conn.Open();
                    command.ExecuteNonQuery();
                    conn.Close();
                    break;
                }
            }
            
           
            return true;
        }
    }
}
