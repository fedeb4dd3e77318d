using System;
using System.Web;

namespace BusMapProject.BUS.BusinessLogic
{
    // What one user's requests hand on to the next ones (a search, then the Ajax calls that read its results; a capture,
    // then the page that shows it; an upload, then the view that reads it), kept in that user's session: users at the
    // same time neither see nor overwrite each other's. owner and name (the caller's member) name the value.
    public static class UserSession
    {
        /// <summary>
        /// The key is owner.FullName + "." + the calling member, e.g. "A.B.Results". create runs
        /// whenever the slot holds null, so storing null makes the next Get create it again.
        /// </summary>
        public static T Get<T>(Type owner, Func<T> create, [System.Runtime.CompilerServices.CallerMemberName] string name = "")
        {
            string key = owner.FullName + "." + name;
            if (HttpContext.Current.Session[key] == null) HttpContext.Current.Session[key] = create();
            return (T)HttpContext.Current.Session[key];
        }

        /// <summary>
        /// This matches Get's key only when called from a member with the same name.
        /// </summary>
        public static void Set(Type owner, object value, [System.Runtime.CompilerServices.CallerMemberName] string name = "")
        {
            HttpContext.Current.Session[owner.FullName + "." + name] = value;
        }
    }
}
