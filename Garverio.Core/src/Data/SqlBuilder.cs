using System;
using System.Collections.Generic;
using System.Linq;

namespace Garverio.Core.Data
{
    /// <summary>
    /// Builds SQL text by string formatting; names passed in are put in brackets with ']' doubled,
    /// and literals have quotes doubled.
    /// </summary>
    public static class SqlBuilder
    {
        private static string EscapeLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private static string EscapeIdentifier(string value)
        {
            return value == null ? null : value.Replace("]", "]]");
        }

        /// <summary>
        /// Builds the delete.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        public static string Delete(string tableName)
        {
            return String.Format("DELETE FROM [{0}]", EscapeIdentifier(tableName));
        }

        /// <summary>
        /// Builds the select.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="fieldsList">The fields list.</param>
        public static string Select(string tableName, List<String> fieldsList = null)
        {
            if (fieldsList == null)
                return String.Format("SELECT * FROM [{0}]", EscapeIdentifier(tableName));

            // Field names are inserted as given, without escaping, and an empty list yields
            // "SELECT  FROM", which is invalid.
            return String.Format("SELECT " + String.Join(",", fieldsList) + " FROM [{0}]", EscapeIdentifier(tableName));
        }

        /// <summary>
        /// Selects the record.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="id">The identifier.</param>
        public static string SelectRecord(string tableName, int id)
        {
            return String.Format("SELECT * FROM [{0}] WHERE Id = {1}", EscapeIdentifier(tableName), id);
        }

        /// <summary>
        /// Builds empty select statements for obtaining metadata only.
        /// (For SqlBulkCopy)
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="fieldsList">The fields list.</param>
        public static string SelectForMetadata(string tableName, List<String> fieldsList = null)
        {
            if (fieldsList == null)
                return String.Format("SELECT * FROM [{0}] WHERE 1 = 0", EscapeIdentifier(tableName));

            // WHERE 1 = 0 returns no rows but keeps the column schema, which is enough for
            // SqlBulkCopy mappings.
            return String.Format("SELECT " + String.Join(",", fieldsList) + " FROM [{0}] WHERE 1 = 0", EscapeIdentifier(tableName));
        }

        /// <summary>
        /// Resets the seed.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="seedValue">The seed value.</param>
        public static string ResetSeed(string tableName, int seedValue = 0)
        {
            // With RESEED 0 the next identity of a table that has had rows is 1.
            return String.Format("DBCC CHECKIDENT ([{0}] , RESEED, {1})", EscapeIdentifier(tableName), seedValue);
        }

        /// <summary>
        /// Tables the metadata.
        /// </summary>
        /// <param name="databaseName">Name of the database.</param>
        public static string TablesMetadata(string databaseName)
        {
            return String.Format(
            @"SELECT TABLE_CATALOG, TABLE_SCHEMA, TABLE_NAME, TABLE_TYPE FROM INFORMATION_SCHEMA.TABLES 
                                        WHERE TABLE_TYPE = 'BASE TABLE' AND TABLE_CATALOG = '{0}'", EscapeLiteral(databaseName));
        }

        /// <summary>
        /// Databases the exists.
        /// </summary>
        /// <param name="databaseName">Name of the database.</param>
        public static string DatabaseExists(string databaseName)
        {
            return "SELECT count(*) from sys.databases WHERE name = '" + EscapeLiteral(databaseName) + "'";
        }

        /// <summary>
        /// Kills all process.
        /// </summary>
        /// <param name="databaseName">Name of the database.</param>
        public static string KillAllProcess(string databaseName)
        {
            // Builds one string of kill statements for every session on the database; the
            // varchar(8000) limit cuts off the list when there are very many sessions.
            return @"DECLARE @kill varchar(8000) = ''; 
                            SELECT @kill = @kill + 'kill ' + CONVERT(varchar(5), spid) + ';'
                            FROM dbo.sysprocesses
                            WHERE dbid = db_id('" + EscapeLiteral(databaseName) + @"')
                            EXEC(@kill);";
        }

        /// <summary>
        /// Closes the connections database.
        /// </summary>
        /// <param name="databaseName">Name of the database.</param>
        public static string CloseConnectionsDatabase(string databaseName)
        {
            return String.Format("ALTER DATABASE [{0}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE", EscapeIdentifier(databaseName));
        }

        /// <summary>
        /// Deletes the backup history database.
        /// </summary>
        /// <param name="databaseName">Name of the database.</param>
        public static string DeleteBackupHistoryDatabase(string databaseName)
        {
            return String.Format("EXEC msdb.dbo.sp_delete_database_backuphistory @database_name = N'{0}'", EscapeLiteral(databaseName));
        }

        /// <summary>
        /// Drops the database.
        /// </summary>
        /// <param name="databaseName">Name of the database.</param>
        public static string DropDatabase(string databaseName)
        {
            return String.Format("DROP DATABASE [{0}]", EscapeIdentifier(databaseName));
        }

        /// <summary>
        /// Gets the fields values list.
        /// </summary>
        /// <param name="keyValuesAliasList">The key values alias list.</param>
        public static string GetFieldsValuesList(List<KeyValuePair<string, string>> keyValuesAliasList)
        {
            List<string> result = new List<string>();

            // Keys and values are joined as given; values must already be SQL literals, which is
            // why the default value is an empty string in quotes.
            foreach (var keyValue in keyValuesAliasList)
                result.Add(keyValue.Key + "=" + keyValue.Value);

            return String.Join(",", result);
        }

        /// <summary>
        /// Gets the key value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public static KeyValuePair<string, string> GetKeyValue(string key, string value = "''")
        {
            return new KeyValuePair<string, string>(key, value);
        }
    }
}
