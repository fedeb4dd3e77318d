/*
 * Holds server, database, user name and password as plain get/set properties and hands out a
 * connection string. GetConnect does not build anything from those properties; it returns
 * config.ConnectionString, so every caller connects to the same configured database.
 */
namespace BusMapProject.BUS.DataAccess
{
    public class cConnectDB
    {

        private string server;
        public string sServer
        {
            get { return server; }
            set { server = value; }
        }
        private string database;
        public string sDatabase
        {
            get { return database; }
            set { database = value; }
        }
        private string userName;
        public string sUserName
        {
            get { return userName; }
            set { userName = value; }
        }
        private string password;
        public string sPassword
        {
            get { return password; }
            set { password = value; }
        }

        public cConnectDB()
        {
        }

        public string GetConnect()
        {
            return config.ConnectionString; 
        }

    }
}
