// Stand-in for System.Data.OleDb with the Jet OLE DB provider (Microsoft.Jet.OLEDB.4.0, "Excel 8.0") reading an .xls
// workbook: Mono does not implement OleDb and Jet is a Windows component. Compiled into the web project, these types take
// the place of System.Data's (warning CS0436). Only the members ImportUI and WC_BusStopImportResultUI call: the connection
// string builder, the connection, and OleDbDataAdapter.Fill, which reads the sheet of "select * from [Sheet1$]" with
// ExcelDataReader, first row as column names, as Jet does.
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using ExcelDataReader;

namespace System.Data.OleDb
{
    public class OleDbConnectionStringBuilder : DbConnectionStringBuilder
    {
        public string Provider { get { return (string)this["Provider"]; } set { this["Provider"] = value; } }
        public string DataSource { get { return (string)this["Data Source"]; } set { this["Data Source"] = value; } }
    }

    public class OleDbConnection
    {
        internal readonly string DataSource;

        public OleDbConnection(string connectionString)
        {
            DataSource = (string)new DbConnectionStringBuilder { ConnectionString = connectionString }["Data Source"];
        }

        public void Close() { }
    }

    public class OleDbDataAdapter
    {
        readonly string sheet;
        readonly OleDbConnection connection;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            sheet = Regex.Match(selectCommandText, @"\[(.*)\$\]").Groups[1].Value;
            connection = selectConnection;
        }

        public int Fill(DataSet dataSet, string srcTable)
        {
            using (FileStream file = File.OpenRead(connection.DataSource))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateBinaryReader(file))
            {
                while (reader.Name != sheet)
                    if (!reader.NextResult())
                        throw new InvalidOperationException("The Microsoft Jet database engine could not find the object '" + sheet + "$'.");
                DataTable table = new DataTable(srcTable);
                if (reader.Read())
                {
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        string name = Convert.ToString(reader.GetValue(i));
                        table.Columns.Add(name.Length > 0 ? name : "F" + (i + 1), typeof(object));
                    }
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        for (int i = 0; i < row.Length; i++) row[i] = reader.GetValue(i) ?? DBNull.Value;
                        table.Rows.Add(row);
                    }
                }
                dataSet.Tables.Add(table);
                return table.Rows.Count;
            }
        }
    }
}
