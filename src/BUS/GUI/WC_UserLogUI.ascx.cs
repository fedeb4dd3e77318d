/*
 * Renders the user access log as an HTML table into the table element on every page load, taking
 * its rows from UserDA.LoadUserLog.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using BusMapProject.BUS.DataAccess;
namespace BusMapProject.BUS.GUI
{
    public partial class WC_UserLogUI : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            UserDA us = new UserDA();
            DataTable dt = us.LoadUserLog();
            // A null result leaves the element's markup as it is.
            if (dt!=null)
            {
                table.InnerHtml = "<table width='450' border='1' align='center' class='dstram'>" + '\n';
                table.InnerHtml += "<tr><td width='37'><b>STT</b></td><td width='180' align=center><b>Tên tài khoản</b></td><td width='138' align=center><b>Ngày truy cập gần nhất</b></td><td width='67' align=center><b>Số lần chia sẻ</b></td></tr>"+'\n';
                for(int i=0;i<dt.Rows.Count;i++)
                {
                    // Writes the first four columns of each row in order. Each value is
                    // HTML-encoded, so characters such as < and & display as text rather than
                    // being read as markup.
                    table.InnerHtml += "<tr class='enable'><td style='color:#333' align=center>" + HttpUtility.HtmlEncode(dt.Rows[i][0].ToString()) + "</td><td style='color:#333' align=center>" + HttpUtility.HtmlEncode(dt.Rows[i][1].ToString()) + "</td><td style='color:#333' align=center>" + HttpUtility.HtmlEncode(dt.Rows[i][2].ToString()) + "</td><td style='color:#333' align=center>" + HttpUtility.HtmlEncode(dt.Rows[i][3].ToString()) + "</td></tr>";
                }
                table.InnerHtml += "</table>";
            }
        }
    }
}
