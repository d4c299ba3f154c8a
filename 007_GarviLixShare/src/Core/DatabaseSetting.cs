using System.Data.SqlClient;

namespace GarviLix.Share.Core
{
    /// <summary>
    /// The database connection that every data context of the process opens.
    /// </summary>
    public static class DatabaseSetting
    {
        public static string ConnectionString { get; private set; }

        public static void UpdateConnectionString(string server, string database, string user, string password, bool integratedSecurity)
        {
            ConnectionString = MakeConnectionString(server, database, user, password, integratedSecurity);
        }

        /// <summary>
        /// Windows authentication when integratedSecurity is set; otherwise the user and password.
        /// </summary>
        public static string MakeConnectionString(string server, string database, string user, string password, bool integratedSecurity)
        {
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = server ?? string.Empty,
                InitialCatalog = database ?? string.Empty,
                IntegratedSecurity = integratedSecurity,
            };
            if (!integratedSecurity)
            {
                builder.UserID = user ?? string.Empty;
                builder.Password = password ?? string.Empty;
            }
            return builder.ConnectionString;
        }
    }
}
