/*
 * Builds SQL Server connection strings that log in with a user name and password for one server
 * held from construction. GetConnectionString fills a SqlConnectionStringBuilder for a chosen
 * database, and GetEntityConnectionString wraps that result with the SqlClient provider and model
 * metadata for Entity Framework.
 */
using System.Data.Entity.Core.EntityClient;
using System.Data.SqlClient;

namespace Garverio.Core.Data
{
    /// <summary>
    /// Builds SQL-authentication connection strings for one server, for ADO.NET and Entity
    /// Framework.
    /// </summary>
    public class SqlConnectionString
    {
        private string sqlServerName;
        private string sqlServerUser;
        private string sqlServerPassword;

        public SqlConnectionString(string sqlServerName, string sqlServerUser, string sqlServerPassword)
        {
            this.sqlServerName = sqlServerName;
            this.sqlServerUser = sqlServerUser;
            this.sqlServerPassword = sqlServerPassword;
        }

        public string GetConnectionString(string databaseName)
        {
            return GetConnectionString(databaseName, false);
        }

        public string GetConnectionString(string databaseName, bool multipleActiveResultSets)
        {
            // PersistSecurityInfo keeps the password readable in an open connection's
            // ConnectionString, and the application name ends with the database name, so server
            // sessions show which database they use.
            var sqlStringBuilder = new SqlConnectionStringBuilder
            {
                MultipleActiveResultSets = multipleActiveResultSets,
                DataSource = this.sqlServerName,
                InitialCatalog = databaseName,
                IntegratedSecurity = false,
                PersistSecurityInfo = true,
                ApplicationName = "MCH-" + databaseName,
                UserID = this.sqlServerUser,
                Password = this.sqlServerPassword
            };

            return sqlStringBuilder.ToString();
        }

        public string GetEntityConnectionString(string databaseName, string metadata)
        {
            string provider = "System.Data.SqlClient";
            // Uses the one-argument overload, so Multiple Active Result Sets stays off for every
            // Entity Framework connection built here.
            string providerConnectionString = GetConnectionString(databaseName);
            var entityConnectionStringBuilder = new EntityConnectionStringBuilder
            {
                Provider = provider,
                ProviderConnectionString = providerConnectionString,
                Metadata = metadata,
            };
            return entityConnectionStringBuilder.ToString();
        }

    }
}
