/*
 * Reads the BusMap connection string from application configuration once, when config first
 * initializes.
 */
namespace BusMapProject
{
    public static class config
    {
        public static string ConnectionString = System.Configuration.ConfigurationManager.ConnectionStrings["BusMap"].ConnectionString;
    }
}
