/*
 * Uploads .xls sheets as a browser posts a form with a file chosen, both on ImportUI.aspx and on
 * the dashboard's create-stop view, then checks the rows listed, the stops added from them, the
 * refusal of wrong or unreadable sheets, that a refused file is not left in src/temp, and that
 * names are written HTML-encoded. Upload first requests the page for its hidden form fields, then
 * builds the multipart body by hand and posts it with the fixture's cookie container, setting
 * LastUrl as the fixture's checks read it.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace BusMap.Tests
{
    // Import of stops from an .xls sheet (tests/stops.xls: ID, name; tests/stops-3-columns.xls: one column too many),
    // on ImportUI.aspx and on the dashboard's create-stop view, which opens the stopimport view.
    [Collection("import")]
    public class ImportTests
    {
        readonly Site site;
        public ImportTests(Site site) { this.site = site; }

        const string Import = "/BUS.GUI/AdminPackage/ImportUI.aspx";
        const string CreateView = "/BUS.GUI/AdminPackage/DefaultA.aspx?searchtype=stop&viewtype=stopcreate";
        const string A = "BusMapProject.BUS.GUI.AdminPackage.DefaultA";
        const string WrongSheet = "Lỗi: Nội dung file excel không đúng với mẫu import";

        // Opens a page and posts its form as a browser does with a file chosen: hidden fields, the button, the file (multipart).
        string Upload(string path, string fileField, string button, string file, bool followRedirect = true)
        {
            // The page is fetched for its hidden fields (such as the WebForms view state), which
            // the postback needs; the random boundary keeps the separator out of the file's bytes.
            string page = site.Get(path), boundary = "----busmap" + Guid.NewGuid().ToString("N");
            var body = new MemoryStream();
            Action<string> write = s => { byte[] b = Encoding.UTF8.GetBytes(s); body.Write(b, 0, b.Length); };
            // The pattern matches hidden inputs written in the order type, name, id, value. Values
            // are decoded because the multipart body carries them raw. The button goes as
            // "name=value" split at '=', and only its first two parts are written.
            var fields = Regex.Matches(page, "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\"").Cast<Match>()
                .Select(m => new[] { m.Groups[1].Value, WebUtility.HtmlDecode(m.Groups[2].Value) }).Concat(new[] { button.Split('=') });
            foreach (var f in fields) write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f[0] + "\"\r\n\r\n" + f[1] + "\r\n");
            // The file part carries the file name and the Excel content type, and is followed by
            // the raw bytes of the sheet from the tests folder.
            write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + fileField + "\"; filename=\"" + file + "\"\r\nContent-Type: application/vnd.ms-excel\r\n\r\n");
            byte[] xls = File.ReadAllBytes(Path.Combine(Site.Root, "tests", file));
            body.Write(xls, 0, xls.Length);
            write("\r\n--" + boundary + "--\r\n");
            var req = (HttpWebRequest)WebRequest.Create(site.Url + path);
            req.CookieContainer = site.Cookies;
            req.Method = "POST";
            // With followRedirect false the post's own response is returned, so the page it
            // redirects to is not loaded by this call.
            req.AllowAutoRedirect = followRedirect;
            req.ContentType = "multipart/form-data; boundary=" + boundary;
            using (var s = req.GetRequestStream()) body.WriteTo(s);
            using (var resp = (HttpWebResponse)req.GetResponse())
            using (var r = new StreamReader(resp.GetResponseStream(), Encoding.UTF8))
            {
                // ResponseUri is the final URL after any redirects, which the tests check to see
                // where the post led.
                site.LastUrl = resp.ResponseUri;
                return r.ReadToEnd();
            }
        }

        static void AssertRowsListed(string page)
        {
            page = WebUtility.HtmlDecode(page);
            // Three rows listed, with cell ids counted from 0; the first and last are checked by
            // ID and name.
            Assert.Contains("<input type='hidden' id='BusStopIndex' value=3 />", page);
            Assert.Contains("id='tda0' >BS60</td><td align=center id='tdb0' >Nhà hát Thành phố</td>", page);
            Assert.Contains("id='tda2' >BS62</td><td align=center id='tdb2' >Chợ Tân Định</td>", page);
        }

        [Fact]
        public void ImportUI_lists_the_rows_of_an_uploaded_sheet_and_adds_a_picked_one()
        {
            string page = Upload(Import, "FileUpload1", "Button1=Tải lên", "stops.xls");
            // A good sheet leads to ?type=import on the same page.
            Assert.EndsWith(Import + "?type=import", site.LastUrl.PathAndQuery);
            Assert.Contains("/ajax/BusMapProject.BUS.GUI.AdminPackage.ImportUI.ashx", page);
            AssertRowsListed(page);
            // A row picked from the list is added with the coordinates given here.
            Assert.Equal("Thêm trạm thành công", site.Call("BusMapProject.BUS.GUI.AdminPackage.ImportUI", "AddNewBusStop", "BS61", "Bưu điện Thành phố", "106.7,10.78"));
            Assert.Contains("<td style=color:#333>BS61</td>", (string)site.Call(A, "searchbusstop", "Bưu điện"));
            // another admin's upload between this one's upload and its page leaves this one's sheet as it was
            Upload(Import, "FileUpload1", "Button1=Tải lên", "stops.xls", false);
            site.AsOtherUser(() => Upload(Import, "FileUpload1", "Button1=Tải lên", "stops-3-columns.xls"));
            AssertRowsListed(site.Get(Import + "?type=import"));
        }

        [Fact]
        public void Stopimport_view_lists_the_rows_of_a_sheet_uploaded_on_the_create_view_and_adds_a_picked_one()
        {
            // The dashboard hosts the upload control in the stopcreate container, so its fields
            // carry that prefix with '$'.
            string page = Upload(CreateView, "stopcreate$FileUpload1", "stopcreate$Button1=Tải lên", "stops.xls");
            Assert.EndsWith("/DefaultA.aspx?viewtype=stopimport", site.LastUrl.PathAndQuery);
            Assert.Contains("WC_BusStopImportResultUI.AddNewBusStop(", page);
            AssertRowsListed(page);
            Assert.Equal("Thêm trạm thành công", site.Call("BusMapProject.BUS.GUI.AdminPackage.WC_BusStopImportResultUI", "AddNewBusStop", "BS62", "Chợ Tân Định", "106.69,10.79"));
            Assert.Contains("<td style=color:#333>BS62</td>", (string)site.Call(A, "searchbusstop", "Tân Định"));
            // The same check as in the ImportUI test, for the stopimport view.
            Upload(CreateView, "stopcreate$FileUpload1", "stopcreate$Button1=Tải lên", "stops.xls", false);
            site.AsOtherUser(() => Upload(CreateView, "stopcreate$FileUpload1", "stopcreate$Button1=Tải lên", "stops-3-columns.xls"));
            AssertRowsListed(site.Get("/BUS.GUI/AdminPackage/DefaultA.aspx?viewtype=stopimport"));
        }

        [Fact]
        public void A_sheet_of_three_columns_is_refused_both_ways()
        {
            string page = Upload(Import, "FileUpload1", "Button1=Tải lên", "stops-3-columns.xls");
            // The sheet with one column too many gives the error and no rows.
            Assert.Contains(WrongSheet, page);
            Assert.DoesNotContain("id='tda0'", page);
            page = Upload(CreateView, "stopcreate$FileUpload1", "stopcreate$Button1=Tải lên", "stops-3-columns.xls");
            Assert.Contains(WrongSheet, page);
            Assert.DoesNotContain("id='tda0'", page);
        }

        [Fact]
        public void A_sheet_that_cant_be_read_is_refused_both_ways_and_not_kept()
        {
            string temp = Path.Combine(Site.Root, "src", "temp");
            // Files in src/temp are counted except aaa.txt, before and after two refused .xlsx
            // uploads; an equal count means neither file was left there.
            Func<int> kept = () => Directory.GetFiles(temp).Count(f => Path.GetFileName(f) != "aaa.txt");
            int before = kept();
            Assert.Contains("Bạn nên sử dụng file xls để import !", Upload(Import, "FileUpload1", "Button1=Tải lên", "stops.xlsx"));
            Assert.Contains("Bạn nên sử dụng file xls để import !", Upload(CreateView, "stopcreate$FileUpload1", "stopcreate$Button1=Tải lên", "stops.xlsx"));
            Assert.Equal(before, kept());
        }

        [Fact]
        public void Names_in_a_sheet_are_shown_as_text_both_ways()
        {
            foreach (string page in new[] { Upload(Import, "FileUpload1", "Button1=Tải lên", "stops-ampersand.xls"),
                Upload(CreateView, "stopcreate$FileUpload1", "stopcreate$Button1=Tải lên", "stops-ampersand.xls") })
            {
                // The raw page holds the '&' of the name as &amp;, and once decoded the cell shows
                // the whole name.
                Assert.Contains(" &amp; Th", page);
                Assert.Contains("id='tdb0' >Chợ Bình Tây & Tháp Mười</td>", WebUtility.HtmlDecode(page));
            }
        }
    }

    /// <summary>
    /// Ties the "import" tests to one shared Site.
    /// </summary>
    [CollectionDefinition("import")]
    public class ImportCollection : ICollectionFixture<Site> { }
}
