using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
using Xunit;

namespace BusMap.Tests
{
    // The site as a browser sees it: start.sh on a fresh copy of the shipped database, pages and Ajax calls over HTTP.
    // Each collection of tests gets a site of its own (the collections run one after another).
    public class Site : IDisposable
    {
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", ".."));
        /// <summary>
        /// A new directory for each site, so no two collections share data or mail.
        /// </summary>
        public readonly string Run = Path.Combine(Path.GetTempPath(), "busmap-test-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Every site answers on this one port, 8080 unless BUSMAP_HTTP_PORT says otherwise.
        /// </summary>
        public readonly string Url = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("BUSMAP_HTTP_PORT") ?? "8080");
        public CookieContainer Cookies = new CookieContainer();
        public Uri LastUrl;
        /// <summary>
        /// Without this, the default limit would make long answers, such as coordinate lists,
        /// throw.
        /// </summary>
        static readonly JavaScriptSerializer Json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };

        public Site()
        {
            Start("");
            Get("/BUS.GUI/MobileWebPackage/ContactM.aspx");
        }

        void Start(string arg)
        {
            // Environment variables can only be set with UseShellExecute off.
            var p = new ProcessStartInfo("bash", Path.Combine(Root, "start.sh") + " " + arg) { UseShellExecute = false };
            p.EnvironmentVariables["BUSMAP_RUN"] = Run;
            p.EnvironmentVariables["BUSMAP_NOBUILD"] = "1";
            // A non-zero exit fails the whole collection.
            using (var proc = Process.Start(p)) { proc.WaitForExit(); Assert.Equal(0, proc.ExitCode); }
        }

        public void Dispose()
        {
            Start("stop");
        }

        public string Get(string path)
        {
            return Send(path, null, null);
        }

        public string Post(string path, string form)
        {
            return Send(path, form, "application/x-www-form-urlencoded");
        }

        string Send(string path, string body, string type)
        {
            var req = (HttpWebRequest)WebRequest.Create(Url + path);
            // AsOtherUser swaps this container, and with it the session.
            req.CookieContainer = Cookies;
            req.Timeout = 600000;
            req.AllowAutoRedirect = true;
            if (body != null)
            {
                req.Method = "POST";
                req.ContentType = type;
                byte[] b = Encoding.UTF8.GetBytes(body);
                using (var s = req.GetRequestStream()) s.Write(b, 0, b.Length);
            }
            try
            {
                using (var resp = (HttpWebResponse)req.GetResponse())
                using (var r = new StreamReader(resp.GetResponseStream(), Encoding.UTF8))
                {
                    LastUrl = resp.ResponseUri;
                    return r.ReadToEnd();
                }
            }
            catch (WebException e) when (e.Response != null)
            {
                using (var r = new StreamReader(e.Response.GetResponseStream(), Encoding.UTF8))
                    throw new Exception(path + ": " + r.ReadToEnd());
            }
        }

        // Opens a page and posts its form back as the browser does: its hidden fields, plus the given ones.
        public string PostBack(string path, params string[] fields)
        {
            string page = Get(path);
            // Hidden inputs must show type, name, id and value in that order. Given fields are
            // "name=value", and only the part after the first '=' is escaped: "q=a b" sends
            // "q=a%20b".
            var form = System.Text.RegularExpressions.Regex.Matches(page, "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
                .Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value + "=" + Uri.EscapeDataString(System.Net.WebUtility.HtmlDecode(m.Groups[2].Value)))
                .Concat(fields.Select(f => f.Substring(0, f.IndexOf('=') + 1) + Uri.EscapeDataString(f.Substring(f.IndexOf('=') + 1))));
            return Post(path, string.Join("&", form));
        }

        // Runs the calls as another user: a browser of its own, with its own cookies and so its own session.
        public void AsOtherUser(Action calls)
        {
            CookieContainer mine = Cookies;
            Cookies = new CookieContainer();
            // The caller's cookies come back even when the calls throw.
            try { calls(); } finally { Cookies = mine; }
        }

        // Runs the calls with one stand-in of the site stopped ("sql", "smtp"), then starts the site again on the same data.
        public void Without(string part, Action calls)
        {
            // Waiting for the exit makes sure the part is down before the calls run.
            using (var p = Process.GetProcessById(int.Parse(File.ReadAllText(Path.Combine(Run, part + ".pid")).Trim()))) { p.Kill(); p.WaitForExit(); }
            try { calls(); } finally { Start(""); }
        }

        // Runs "update map" once for the tests, as the dashboard's view does.
        bool mapUpdated;
        public void UpdateMap()
        {
            // Once per site; mapUpdated is set only after every step, so a failed run tries again
            // on the next call.
            if (mapUpdated) return;
            Get("/BUS.GUI/AdminPackage/DefaultA.aspx?viewtype=updatebusmap");
            const string a = "BusMapProject.BUS.GUI.AdminPackage.DefaultA";
            // One GetDistanceAndTimeTravel per virtual route the view lists.
            int n = Convert.ToInt32(Call(a, "LoadVirtualRoute_Index"));
            for (int i = 0; i < n; i++)
            {
                Call(a, "GetDistanceAndTimeTravel", "450", "324");
                // another admin opening the view meanwhile leaves this one's walking links as they were
                if (i == 0) AsOtherUser(() => Get("/BUS.GUI/AdminPackage/DefaultA.aspx?viewtype=updatebusmap"));
            }
            Call(a, "Delete");
            Call(a, "Calculate");
            mapUpdated = true;
        }

        // Calls an [AjaxMethod] through the page's proxy handler; returns the answer's value, fails on its error.
        public object Call(string type, string method, params object[] args)
        {
            var r = Answer(type, method, args);
            Assert.False(r.ContainsKey("error"), method + ": " + (r.ContainsKey("error") ? r["error"] : ""));
            return r["value"];
        }

        // Calls an [AjaxMethod]; returns the error it answers, null when none.
        public string CallError(string type, string method, params object[] args)
        {
            var r = Answer(type, method, args);
            return r.ContainsKey("error") ? (string)r["error"] : null;
        }

        Dictionary<string, object> Answer(string type, string method, object[] args)
        {
            string answer = Send("/ajax/" + type + ".ashx", Json.Serialize(new { method = method, args = args }), "application/json; charset=utf-8");
            return Json.Deserialize<Dictionary<string, object>>(answer);
        }

        public string[] CallList(string type, string method, params object[] args)
        {
            // Lists come back as ArrayList; the invariant culture keeps the decimal point, as in
            // "106.6981", whatever the machine's culture.
            return ((System.Collections.ArrayList)Call(type, method, args)).Cast<object>().Select(o => Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        }

        // The messages the mail stand-in received, decoded.
        public string[] Mails()
        {
            return Directory.GetFiles(Path.Combine(Run, "mail", "new")).OrderBy(File.GetLastWriteTimeUtc).Select(f =>
            {
                string m = File.ReadAllText(f);
                // Headers end at the first blank line; a base64 body is joined across its line
                // breaks before decoding.
                int i = m.IndexOf("\n\n");
                string body = m.Substring(i + 2);
                if (m.Contains("Content-Transfer-Encoding: base64")) body = Encoding.UTF8.GetString(Convert.FromBase64String(body.Replace("\n", "")));
                return m.Substring(0, i) + "\n\n" + body;
            }).ToArray();
        }
    }
}
