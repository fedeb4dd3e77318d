namespace BusMapProject.BUS.GUI.AdminPackage
{
    using System;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Linq;
    using System.Data;
    using System.Data.OleDb;
    using System.IO;
    using BusMapProject.BUS.DataTransferObject;
    using BusMapProject.BUS.BusinessLogic;

    public class WC_BusStopImportResultUI : System.Web.UI.UserControl
    {
        protected HtmlGenericControl Label1;
        protected HtmlGenericControl table;
        protected Label lb1;

        DataTable dt = new DataTable();

        protected void Page_Load(object sender, EventArgs e)
        {
            Ajax.Utility.RegisterTypeForAjax(typeof(WC_BusStopImportResultUI));


            // A null or empty path means nothing was uploaded, so the import is marked failed.
            if (WC_BusStopCreateUI.ck.Value != null)
            {
                if (WC_BusStopCreateUI.ck.Value.ToString() != "")
                {
                    ExportToGrid(WC_BusStopCreateUI.ck.Value);
                    // Cleared after one use so a reload doesn't re-read a file that ExportToGrid
                    // has already deleted.
                    WC_BusStopCreateUI.ck.Value = null;
                }
                else
                {
                    bImportSuccessful = false;
                    lb1.Text = "Lỗi: File excel không hợp lệ";
                }
            }
            else
            {
                bImportSuccessful = false;
                lb1.Text = "Lỗi: File excel không hợp lệ";
            }
        }



        private void ExportToGrid(string path)
        {

            OleDbConnection myconnection = null;
            DataSet mydataSet = null;
            OleDbDataAdapter myDataAdapter = null;

           

            // Jet 4.0 with "Excel 8.0" reads only the .xls format. The sheet must be named Sheet1.
            myconnection = new OleDbConnection("provider=Microsoft.Jet.OLEDB.4.0; Data Source='" + path + "';Extended Properties=Excel 8.0;");

           

            myDataAdapter = new OleDbDataAdapter("select * from [Sheet1$]", myconnection);

           

            mydataSet = new DataSet();
            string strError = "";
            try
            {
                // If Fill throws, the error text is kept and the DataSet stays without tables,
                // which leads to the else branch below.
                myDataAdapter.Fill(mydataSet, "[Sheet1$]");
            }
            catch (Exception e)
            {
              
                bImportSuccessful = false;
                strError = e.Message;
                using (StreamWriter sw = new StreamWriter(Server.MapPath("~/temp/aaa.txt"), true))
                {
                    // Marker digits appended to aaa.txt: 1 when reading fails, 2 when there are no
                    // rows, 3 when the column count is wrong.
                    sw.WriteLine("1");
                }

            }

            
            if (mydataSet.Tables.Count > 0)
            {
              
                dt = mydataSet.Tables[0];
                myconnection.Close();

              


                if (dt.Rows.Count > 0)
                {
                    // The template has exactly two columns: stop ID first, stop name second.
                    if (dt.Columns.Count == 2)
                    {

                        // The hidden BusStopIndex field gives client script the row count so it
                        // can loop over the rows.
                        table.InnerHtml = "<input type='hidden' id='BusStopIndex' value=" + dt.Rows.Count + " /><table border='1' width='300' align=left class='dstram'>" + "\n";
                        table.InnerHtml += "<tr><td width='19'></td><td width='25' align=center><b>STT</b></td><td width='69' align=center><b>Mã Trạm</b></td><td width='187' align=center><b>Tên trạm</b></td></tr>" + "\n";

                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // The ids rad{i}, tda{i} and tdb{i} share the row index, so
                            // fnBusStopBinding can find a row's ID and name cells from the clicked
                            // radio. Cell text is HTML-encoded before insertion.
                            table.InnerHtml = table.InnerHtml + "<tr><td>" + "<input onclick='fnBusStopBinding(this.id)' type='radio' id='rad" + i + "' value='' name='group1' align=center></td><td align=center>" + (i + 1) + "</td><td align=center id='tda" + i + "' >" + System.Web.HttpUtility.HtmlEncode(dt.Rows[i][0].ToString()) + "</td><td align=center id='tdb" + i + "' >" + System.Web.HttpUtility.HtmlEncode(dt.Rows[i][1].ToString()) + "</td><tr>";
                        }

                        table.InnerHtml = table.InnerHtml + "</table>";
                        bImportSuccessful = true;
                        lb1.Text = "";
                    }
                    else
                    {
                        lb1.Text = "Lỗi: Nội dung file excel không đúng với mẫu import";
                        bImportSuccessful = false;
                        using (StreamWriter sw = new StreamWriter(Server.MapPath("~/temp/aaa.txt"), true))
                        {
                            sw.WriteLine("3");
                        }
                    }
                }
                else
                {
                    lb1.Text = strError +"\n" + "Bạn nên sử dụng file xls để import !";
                    bImportSuccessful = false;
                    using (StreamWriter sw = new StreamWriter(Server.MapPath("~/temp/aaa.txt"), true))
                    {
                        sw.WriteLine("2");
                    }
                }


                // The uploaded temp file is deleted whatever the outcome, so each upload is read
                // only once.
                if (System.IO.File.Exists(path))
                {
                    System.IO.File.Delete(path);
                }
            }
            else
            {
                lb1.Text = strError + "\n" + "Bạn nên sử dụng file xls để import !";
                if (System.IO.File.Exists(path))
                {
                    System.IO.File.Delete(path);
                }
            }
        }

        [Ajax.AjaxMethod()]
        public string AddNewBusStop(string id, string StrName, string coord)
        {
            string[] coor = coord.Split(',');
            float coorX = float.Parse(coor[0]);
            float coorY = float.Parse(coor[1]);

            BusStopDTO cbs = new BusStopDTO();
            cbs.BusStopID = id;
            cbs.BusStopName = StrName;
            cbs.BusStopCoorX = coorX;
            cbs.BusStopCoorY = coorY;

            return BusStopBL.addBusStop(cbs);

        }
        /// <summary>
        /// Session-scoped result of the last import. Defaults to false.
        /// </summary>
        public static bool bImportSuccessful { get { return UserSession.Get(typeof(WC_BusStopImportResultUI), () => false); } set { UserSession.Set(typeof(WC_BusStopImportResultUI), value); } }
    }
}
