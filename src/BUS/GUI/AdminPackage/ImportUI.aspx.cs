/*
 * Takes an uploaded Excel file, lists its rows as bus stops in an HTML table, and exposes
 * AddNewBusStop to client script for adding a stop. ExcelImport saves the upload under ~/temp with
 * a random name, stores the path in the ck cookie, and redirects back to this page. On that next
 * request, Page_Load finds the path, and ExportToGrid reads Sheet1, builds the table markup into
 * the table control and deletes the file. The outcome is kept in bImportSuccessful, and messages
 * go to lb1 and Label1.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;//used for htmlcontrol
using System.Data.OleDb;// used for exceldata
using BusMapProject.BUS.BusinessLogic;
using BusMapProject.BUS.DataTransferObject;
using Ajax;
using System.IO;




namespace BusMapProject.BUS.GUI.AdminPackage
{
    public partial class ImportUI : System.Web.UI.Page
    {
       
      
        /// <summary>
        /// A static property whose value is read and written through UserSession, keyed by the
        /// ImportUI type, with false as the default.
        /// </summary>
        public static bool bImportSuccessful { get { return UserSession.Get(typeof(ImportUI), () => false); } set { UserSession.Set(typeof(ImportUI), value); } }
        public static string strPath = "";
        /// <summary>
        /// Carries the saved upload path from ExcelImport to the following Page_Load. When
        /// UserSession has nothing stored, the factory supplies a new cookie named "path".
        /// </summary>
        public static HttpCookie ck { get { return UserSession.Get(typeof(ImportUI), () => new HttpCookie("path")); } }
        DataTable dt = new DataTable();
        /// <summary>
        /// Runs on every request, including the upload postback, and ASP.NET raises it before the
        /// button's click event. So on the upload postback no path is set yet, and the grid is
        /// built on the request after the redirect.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(ImportUI));

        
        if (ck.Value != null)
        {
            if(ck.Value.ToString() != "")
            {
                ExportToGrid(ck.Value);
                // Cleared after use so a later load does not try the already deleted file again.
                ck.Value = null;
            }
            else
            {
                bImportSuccessful = false;
                lb1.Text = "Lỗi: File excel không hợp lệ 1";
            }
        }
        else
        {
            bImportSuccessful = false;
            lb1.Text = "Lỗi: File excel không hợp lệ 2";
        }
    }

    /// <summary>
    /// coord is "x,y". For "10.5,106.7", temp is ["10.5","106.7"], giving x = 10.5 and y = 106.7;
    /// fewer than two parts throws. The status is left at the DTO default of 0, and
    /// BusStopBL.addBusStop's string is returned as is.
    /// </summary>
    [AjaxMethod]
    public string AddNewBusStop(string id, string StrName, string coord)
    {
        string[] temp = coord.Split(',');

        float x = float.Parse(temp[0]);
        float y = float.Parse(temp[1]);

        BusStopDTO bst = new BusStopDTO();
        bst.BusStopID = id;
        bst.BusStopName = StrName;
        bst.BusStopCoorX = x;
        bst.BusStopCoorY =y;
        return BusStopBL.addBusStop(bst);
    
    }
    /// <summary>
    /// Reads Sheet1 of the .xls at path through the Jet OLE DB provider. With no HDR setting, Jet
    /// takes the first sheet row as column names, so dt's rows are the data below it. Failing
    /// outcomes append a marker line "1", "2" or "3" to ~/temp/aaa.txt. Both branches after the
    /// read delete the file at path.
    /// </summary>
    private void ExportToGrid(string path)
    {
        OleDbConnection conn = null;
        DataSet myDataSet = null;
        OleDbDataAdapter myCommand = null;


       
         OleDbConnectionStringBuilder connBuilder = new OleDbConnectionStringBuilder();
         connBuilder.Provider = "Microsoft.Jet.OLEDB.4.0";
         connBuilder.DataSource = path;
         connBuilder["Extended Properties"] = "Excel 8.0";
         conn = new OleDbConnection(connBuilder.ConnectionString);
            myCommand = new OleDbDataAdapter(
         "select * from [Sheet1$]", conn);
            myDataSet = new DataSet();
        string tempss="";

        try
        {  
            myCommand.Fill(myDataSet, "[Sheet1$]");
        }
        catch (System.Exception e)
        {
            bImportSuccessful = false;
            tempss = e.Message;
            StreamWriter w = new StreamWriter(Server.MapPath("~/temp/aaa.txt"),true);
            try
            {
                w.WriteLine("1");
            }

            finally
            {


                if (w != null)
                    w.Dispose();
            }
        }
        if (myDataSet.Tables.Count > 0)
        {
            dt = myDataSet.Tables[0];
            
            conn.Close();

            if (dt.Rows.Count > 0)
            {

                // Exactly two columns are accepted, stop ID then stop name, matching the table
                // headers. Any other count is reported as not matching the import template.
                if (dt.Columns.Count == 2)
                {
                    // The hidden BusStopIndex input holds the row count. Each row gets radio
                    // rad{i} and cells tda{i} and tdb{i} with the HTML-encoded ID and name, and
                    // the radio's id is passed to fnBusStopBinding.
                    table.InnerHtml = "<input type='hidden' id='BusStopIndex' value=" + dt.Rows.Count + " /><table border='1' width='420' align=center class='dstram'>" + '\n';
                    table.InnerHtml = table.InnerHtml + "<tr><td width='19'></td><td width='25' align=center><b>STT</b></td><td width='69' align=center><b>Mã Trạm</b></td><td width='187' align=center><b>Tên trạm</b></td></tr>" + '\n';
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        table.InnerHtml = table.InnerHtml + "<tr><td><input onclick='fnBusStopBinding(this.id)' type='radio' id='rad" + i + "' value='' name='group1' align=center></td><td align=center>" + (i + 1) + "</td><td align=center id='tda" + i + "' >" + HttpUtility.HtmlEncode(dt.Rows[i][0].ToString()) + "</td><td align=center id='tdb" + i + "' >" + HttpUtility.HtmlEncode(dt.Rows[i][1].ToString()) + "</td><tr>";
                    }
                    table.InnerHtml = table.InnerHtml + "</table>";
                    bImportSuccessful = true;
                    lb1.Text = "";
                }
                else
                {
                    lb1.Text = "Lỗi: Nội dung file excel không đúng với mẫu import";
                    bImportSuccessful = false;
                    StreamWriter w = new StreamWriter(Server.MapPath("~/temp/aaa.txt"),true);
                    try
                    {
                        w.WriteLine("3");
                    }

                    finally
                    {


                        if (w != null)
                            w.Dispose();
                    }
                }
            }
            else
            {
                lb1.Text = tempss +'\n'+"Bạn nên sử dụng file xls để import !";
                bImportSuccessful = false;
                StreamWriter w = new StreamWriter(Server.MapPath("~/temp/aaa.txt"),true);
                    try
                    {
                        w.WriteLine("2");
                    }

                    finally
                    {


                        if (w != null)
                            w.Dispose();
                    }

            }
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
        else
        {
            lb1.Text = tempss + '\n' + "Bạn nên sử dụng file xls để import !";
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
  
    }

    /// <summary>
    /// Upload button handler. It rejects a missing file, or a content type other than the two Excel
    /// MIME types, with the numbered messages in Label1. Otherwise it saves the file under ~/temp
    /// with a 32-hex-digit GUID name ending in .xls for both types. It stores that path in ck for
    /// four hours and redirects to ImportUI.aspx?type=import.
    /// </summary>
    public void ExcelImport(object sender, EventArgs e)
    {          
            Label1.Text = "Vui lòng chọn file 0";
            string excelContentType = "application/vnd.ms-excel";
            string excelContentTypeone = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";            
          
            //Tải file Excel về thư mục trên.
            if (FileUpload1 != null)
            {
                if (FileUpload1.HasFile == false)
                {
                    Label1.Text = "Vui lòng chọn file 1";
                    FileUpload1.Focus();
                }
                else
                {



                    try
                    {
                        if (FileUpload1.PostedFile.ContentType != excelContentType && FileUpload1.PostedFile.ContentType != excelContentTypeone)
                        {
                            Label1.Text = "Vui lòng chọn file 2";
                        }
                        else
                        {
                            string path = Server.MapPath("~/temp/" + Guid.NewGuid().ToString("N") + ".xls");


                            FileUpload1.PostedFile.SaveAs(path);
                            //Tải file thành công!
                            ck.Value = path;
                            ck.Expires = DateTime.Now.AddHours(4);
                            Response.Redirect("~/BUS.GUI/AdminPackage/ImportUI.aspx?type=import",true);
                            
                        }
                    }
                    catch
                    {
                        Label1.Text = "Không thể import được file này";
                    }
                }
            }
        

    }

}
}
