namespace BusMapProject.BUS.BusinessLogic
{
    class login
    {
        public static string username = "";
      
        public static bool CheckAuthorize()
        {
            if (username.Length == 0) return false;

            return true;
        }

        public static bool Login(string Username, string pass)
        {
            if (!Username.Equals("user") || !pass.Equals("user"))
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
