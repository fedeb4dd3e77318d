/*
 * Carries one login attempt's username, password and client PC IP as plain get/set properties,
 * with no validation or transformation.
 */
namespace BusMapProject.BUS.DataTransferObject
{
    public class LoginDTO
    {
        string strUsername;

        public string Username
        {
            get { return strUsername; }
            set { strUsername = value; }
        }
        string strPassword;

        public string Password
        {
            get { return strPassword; }
            set { strPassword = value; }
        }
        string strPCIP;

        public string PCIP
        {
            get { return strPCIP; }
            set { strPCIP = value; }
        }
    }
}
