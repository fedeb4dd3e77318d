// Stand-in for Ajax.NET (namespace Ajax), which no package registry serves.
// RegisterTypeForAjax adds to the current page a script that defines a client proxy named as the class
// (e.g. DefaultU.loadAllBusStopID(...)); AjaxHandler (mapped in Web.config to ajax/*.ashx) serves that
// script and runs a posted call of an [AjaxMethod] method by reflection, answering {"value": ...} or {"error": "..."}.
// A proxy call without a callback is synchronous and returns that object; with a callback as last argument it is asynchronous.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Compilation;
using System.Web.Script.Serialization;
using System.Web.SessionState;
using System.Web.UI;

namespace Ajax
{
    [AttributeUsage(AttributeTargets.Method)]
    public class AjaxMethodAttribute : Attribute
    {
    }

    public static class Utility
    {
        public static void RegisterTypeForAjax(Type type)
        {
            Page page = HttpContext.Current.Handler as Page;
            if (page == null) return;
            page.ClientScript.RegisterClientScriptInclude(typeof(Utility), type.FullName,
                VirtualPathUtility.ToAbsolute("~/ajax/" + type.FullName + ".ashx"));
        }
    }

    public class AjaxHandler : IHttpHandler, IRequiresSessionState
    {
        public bool IsReusable { get { return true; } }

        public void ProcessRequest(HttpContext context)
        {
            string name = VirtualPathUtility.GetFileName(context.Request.Path);
            name = name.Substring(0, name.Length - ".ashx".Length);
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name, false)).FirstOrDefault(t => t != null)
                ?? BuildManager.GetType(name, false);
            if (type == null) { context.Response.StatusCode = 404; return; }
            MethodInfo[] methods = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .Where(m => m.IsDefined(typeof(AjaxMethodAttribute), true)).ToArray();
            JavaScriptSerializer json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
            context.Response.ContentEncoding = Encoding.UTF8;
            if (context.Request.HttpMethod != "POST")
            {
                context.Response.ContentType = "application/javascript";
                context.Response.Write(Script(type.Name, context.Request.Path, methods, json));
                return;
            }
            context.Response.ContentType = "application/json";
            try
            {
                string body = new System.IO.StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                var call = json.Deserialize<System.Collections.Generic.Dictionary<string, object>>(body);
                object[] args = ((System.Collections.ArrayList)call["args"]).ToArray();
                MethodInfo method = methods.FirstOrDefault(m => m.Name == (string)call["method"] && m.GetParameters().Length == args.Length);
                if (method == null) throw new MissingMethodException(type.Name, (string)call["method"]);
                ParameterInfo[] ps = method.GetParameters();
                for (int i = 0; i < args.Length; i++)
                    args[i] = args[i] == null ? null : Convert.ChangeType(args[i], ps[i].ParameterType, CultureInfo.InvariantCulture);
                object target = method.IsStatic ? null : Activator.CreateInstance(type);
                object value = method.Invoke(target, args);
                context.Response.Write(json.Serialize(new { value = value }));
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                context.Response.Write(json.Serialize(new { error = e.Message }));
            }
        }

        static string Script(string className, string url, MethodInfo[] methods, JavaScriptSerializer json)
        {
            StringBuilder s = new StringBuilder();
            s.Append("var ").Append(className).Append(" = {};\n");
            s.Append("(function (proxy, url) {\n");
            s.Append("function call(method, n, a) {\n");
            s.Append("  var args = Array.prototype.slice.call(a, 0, n), cb = a.length > n && typeof a[n] == 'function' ? a[n] : null;\n");
            s.Append("  var x = new XMLHttpRequest(); x.open('POST', url, cb != null);\n");
            s.Append("  x.setRequestHeader('Content-Type', 'application/json; charset=utf-8');\n");
            s.Append("  function done() { var r; try { r = JSON.parse(x.responseText); } catch (e) { r = { error: x.status + ' ' + x.statusText }; } r.request = x; return r; }\n");
            s.Append("  if (cb) x.onreadystatechange = function () { if (x.readyState == 4) cb(done()); };\n");
            s.Append("  x.send(JSON.stringify({ method: method, args: args }));\n");
            s.Append("  return cb ? x : done();\n}\n");
            foreach (MethodInfo m in methods)
                s.Append("proxy.").Append(m.Name).Append(" = function () { return call(").Append(json.Serialize(m.Name))
                 .Append(", ").Append(m.GetParameters().Length).Append(", arguments); };\n");
            s.Append("})(").Append(className).Append(", ").Append(json.Serialize(url)).Append(");\n");
            return s.ToString();
        }
    }
}
