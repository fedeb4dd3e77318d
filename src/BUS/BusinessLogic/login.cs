/*
 * Keeps the signed-in user name in per-user session storage: Login stores the name only after
 * LoginBL.CheckAccountBL accepts the name and password, CheckAuthorize treats any non-empty name
 * as signed in, and Logout resets it to empty.
 */
namespace BusMapProject.BUS.BusinessLogic
{
    class login
    {
        public static string username { get { return UserSession.Get(typeof(login), () => ""); } set { UserSession.Set(typeof(login), value); } }
      
        public static bool CheckAuthorize()
        {
            if (username.Length == 0) return false;

            return true;
        }

        public static bool Login(string Username, string pass)
        {
            string strMessage = "";
            if (!LoginBL.CheckAccountBL(ref strMessage, new BusMapProject.BUS.DataTransferObject.LoginDTO { Username = Username, Password = pass }))
            {
                return false;
            }

            username = Username;

            return true;
        }

        public void Logout()
        {
            username = "";
        }
    }
}
