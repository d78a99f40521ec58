/*
 * Creates, drops, inspects and upgrades SQL Server databases using the server settings held in a
 * DatabaseManagerParams. Existence checks and drops run through DatabaseSqlClient on the master
 * database, with SQL text built by SqlBuilder. Creation reads script files and splits them into
 * batches on lines reading GO. Update reads versioned SQL from an XML file through
 * GetDbVersionUpdateList and applies each newer entry in its own transaction. It stores the new
 * number in the SystemSettings row named DatabaseVersion, which GetDatabaseVersion reads back.
 */
using Garverio.Core.App_LocalResource;
using Garverio.Core.Helpers;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;

namespace Garverio.Core.Data
{
    public class DatabaseManagerParams
    {
        public string Directory { get; set; }
        public string UpdateFilePathName { get; set; }
        public string SqlServerName { get; set; }
        public string SqlServerUsername { get; set; }
        public string SqlServerPassword { get; set; }
    }

    public class DatabaseManager
    {
        /// <summary>
        /// Gets or sets the parameters.
        /// </summary>
        /// <value>
        /// The parameters.
        /// </value>
        private DatabaseManagerParams Parameters { get; set; }

        /// <summary>
        /// Gets the connection string.
        /// </summary>
        /// <param name="databasename">The databasename.</param>
        private string getConnectionString(string databasename)
        {
            // A new builder is made on each call from the same three server settings, so master
            // and every named database are reached with the same server and login.
            var connectionString = new SqlConnectionString(Parameters.SqlServerName, Parameters.SqlServerUsername, Parameters.SqlServerPassword);
            return connectionString.GetConnectionString(databasename);
        }

        /// <summary>
        /// Determines whether the specified database exists.
        /// </summary>
        /// <param name="databaseName">Name of the database.</param>
        /// <returns>
        ///   <c>true</c> if the specified database exists; otherwise, <c>false</c>.
        /// </returns>
        public bool DatabaseExists(string databaseName)
        {
            // Runs on master so the check works whether or not the database exists; the count from
            // sys.databases is 1 when the name is present and 0 otherwise.
            var sqlClient = new DatabaseSqlClient(getConnectionString("master"));
            return Convert.ToInt32(sqlClient.ExecuteScalar(SqlBuilder.DatabaseExists(databaseName))) == 1;
        }

        /// <summary>
        /// Drops the database.
        /// </summary>
        /// <param name="databaseName">Name of the database.</param>
        public void DropDatabase(string databaseName)
        {
            // A missing database is left alone instead of letting DROP DATABASE raise an error.
            if (!DatabaseExists(databaseName)) return;

            var sqlClient = new DatabaseSqlClient(getConnectionString("master"));
            // Order matters: SINGLE_USER WITH ROLLBACK IMMEDIATE ends other sessions and rolls
            // back their work, because DROP DATABASE fails while the database is in use; the msdb
            // backup history is removed before the drop. Each call opens its own connection to
            // master.
            sqlClient.ExecuteSqlNonQuery(SqlBuilder.CloseConnectionsDatabase(databaseName), null);
            sqlClient.ExecuteSqlNonQuery(SqlBuilder.DeleteBackupHistoryDatabase(databaseName), null);
            sqlClient.ExecuteSqlNonQuery(SqlBuilder.DropDatabase(databaseName), null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseManager"/> class.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        public DatabaseManager(DatabaseManagerParams parameters)
        {
            Parameters = parameters;
        }

        /// <summary>
        /// Creates the database.
        /// </summary>
        /// <param name="databaseName">Name of the database.</param>
        /// <param name="databaseScriptFilePathName">Name of the database script file path.</param>
        public void CreateDatabase(string databaseName, string databaseScriptFilePathName)
        {
            try
            {
                // The whole script is read into memory, so a missing file throws before any
                // connection is opened.
                string scriptDefinition = System.IO.File.ReadAllText(databaseScriptFilePathName);

                using (SqlConnection conn = new SqlConnection(getConnectionString("master")))
                {
                    conn.Open();

                    using (var command = conn.CreateCommand())
                    {
                        // Placeholders are replaced as plain, case-sensitive text wherever they
                        // appear, including inside string literals and SQL comments.
                        scriptDefinition = scriptDefinition.Replace("@DATABASEDIRECTORY", Parameters.Directory);
                        scriptDefinition = scriptDefinition.Replace("@DATABASENAME", databaseName);

                        // Splitting on "GO" is case sensitive and matches it only on a line of its
                        // own. Parts holding only whitespace are still sent to the server.
                        foreach (string batch in Regex.Split(scriptDefinition, @"^\s*GO\s*$", RegexOptions.Multiline))
                        {
                            // Batches run one at a time on master with no transaction, so a
                            // failing batch stops the rest while earlier batches stay applied.
                            // Example: a script with CREATE DATABASE X, then a GO line, then USE X
                            // gives one batch holding the CREATE and one holding the USE.
                            if (!string.IsNullOrEmpty(batch))
                            {
                                command.CommandText = batch;
                                command.ExecuteNonQuery();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Creates the database rennotor.
        /// </summary>
        /// <param name="databaseName">Name of the database.</param>
        /// <param name="createDatabaseScriptFilePathName">Name of the create database script file path.</param>
        /// <param name="databaseScriptFilePathName">Name of the database script file path.</param>
        public void CreateDatabaseRennotor(string databaseName, string createDatabaseScriptFilePathName, string databaseScriptFilePathName)
        {
            try
            {
                // Runs in two phases: the creation script on master, then the second script on the
                // new database. If the second phase fails, its batches are rolled back, but the
                // database made by the first phase remains.
                string scriptDefinition = System.IO.File.ReadAllText(createDatabaseScriptFilePathName);

                using (SqlConnection conn = new SqlConnection(getConnectionString("master")))
                {
                    conn.Open();

                    using (var command = conn.CreateCommand())
                    {
                        // Only @DATABASENAME is substituted here; the second script is run exactly
                        // as read from disk.
                        scriptDefinition = scriptDefinition.Replace("@DATABASENAME", databaseName);

                        foreach (string batch in Regex.Split(scriptDefinition, @"^\s*GO\s*$", RegexOptions.Multiline))
                        {
                            if (!string.IsNullOrEmpty(batch))
                            {
                                // Each creation batch may run for 200 seconds instead of the
                                // 30-second ADO.NET default; the second phase keeps the default.
                                command.CommandTimeout = 200;
                                command.CommandText = batch;
                                command.ExecuteNonQuery();
                            }
                        }
                    }
                }

                scriptDefinition = System.IO.File.ReadAllText(databaseScriptFilePathName);

                // Connects to the database just created, so the first phase must have made a
                // database with exactly this name.
                using (SqlConnection conn = new SqlConnection(getConnectionString(databaseName)))
                {
                    conn.Open();

                    using (var command = conn.CreateCommand())
                    {
                        // All batches of the second script share one transaction, so they commit
                        // together or not at all.
                        SqlTransaction transaction = conn.BeginTransaction();

                        try
                        {
                            command.Transaction = transaction;

                            foreach (string batch in Regex.Split(scriptDefinition, @"^\s*GO\s*$", RegexOptions.Multiline))
                            {
                                if (!string.IsNullOrEmpty(batch))
                                {
                                    command.CommandText = batch;
                                    command.ExecuteNonQuery();
                                }
                            }

                            transaction.Commit();
                        }
                        catch (Exception e)
                        {
                            // Undoes every batch run so far in this phase before the error is
                            // passed on.
                            transaction.Rollback();
                            throw e;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Gets the database version.
        /// </summary>
        /// <param name="databaseName">Name of the database.</param>
        public int GetDatabaseVersion(string databaseName)
        {
            // Checked first so that a missing database produces the Error004 message instead of a
            // login or connection error.
            if (!DatabaseExists(databaseName))
            {
                throw new Exception(ErrorHelper.PrintError("Error004", 
                    String.Format(LanguageResource.Error004, databaseName)));
            }

            using (SqlConnection conn = new SqlConnection(getConnectionString(databaseName)))
            {
                conn.Open();
                // The value is stored as text, as Update writes it, and Convert.ToInt32 parses it.
                // If there is no DatabaseVersion row, ExecuteScalar returns null and the result is
                // 0.
                return Convert.ToInt32(new SqlCommand("SELECT Value FROM SystemSettings WHERE Name='DatabaseVersion'", conn).ExecuteScalar());
            }
        }

        /// <summary>
        /// Updates the specified database model.
        /// </summary>
        /// <param name="databaseModel">The database model.</param>
        public void Update(DatabaseUpdaterModel databaseModel)
        {
            // Entries keep their order from the file; they are not sorted.
            var updateList = GetDbVersionUpdateList().Where(x => x.Version > databaseModel.Version).ToList();

            using (SqlConnection conn = new SqlConnection(getConnectionString(databaseModel.Name)))
            {
                conn.Open();

                var currentDatabaseVersion = databaseModel.Version;

                foreach (var dbVersionUpdate in updateList)
                {
                    // Skips any entry that is not above the last applied version. Example: at
                    // version 3 with file entries 4, 6 and 5, the filter keeps all three; 4 and 6
                    // are applied, and 5 is skipped because the database is already at 6.
                    if (currentDatabaseVersion < dbVersionUpdate.Version)
                    {
                        // Each entry gets its own transaction, so entries applied before a failure
                        // stay committed and the database ends at the last good version.
                        var transaction = conn.BeginTransaction();
                        SqlCommand sqlCmd = new SqlCommand();
                        sqlCmd.Connection = conn;
                        sqlCmd.Transaction = transaction;

                        try
                        {
                            // The version row is changed first but inside the same transaction, so
                            // a failing query rolls it back too.
                            sqlCmd.CommandText = "UPDATE SystemSettings SET Value='" + dbVersionUpdate.Version.ToString() + "' WHERE Name='DatabaseVersion'";
                            sqlCmd.ExecuteNonQuery();

                            foreach (var query in dbVersionUpdate.Queries)
                            {
                                // The CDATA text is the SQL exactly as written in the file; each
                                // query is sent as a single batch and is not split on GO.
                                sqlCmd.CommandText = query.Sql.InnerText;
                                sqlCmd.ExecuteNonQuery();
                            }

                            transaction.Commit();
                            // Advanced only after the commit, so the skip test above compares
                            // against versions that are actually stored.
                            currentDatabaseVersion = dbVersionUpdate.Version;
                        }
                        catch (Exception e)
                        {
                            transaction.Rollback();
                            throw e;
                        }
                    }//end currentDatabaseVersion
                }//end foreach
            }//end using
        }//end method

        /// <summary>
        /// Gets the database update list.
        /// </summary>
        public List<DbVersionUpdate> GetDbVersionUpdateList()
        {
            // A missing update file means there is nothing to apply, not an error.
            if (!System.IO.File.Exists(Parameters.UpdateFilePathName))
            {
                return new List<DbVersionUpdate>();
            }

            using (TextReader reader = new StreamReader(Parameters.UpdateFilePathName))
            {
                // A file with no DbVersionUpdates element gives an empty list.
                return ((UpdateXmlDataSchema)XmlHelper.Deserialize(reader.ReadToEnd(), typeof(UpdateXmlDataSchema))).DbVersionUpdates ?? new List<DbVersionUpdate>();
            }
        }

        /// <summary>
        /// Name is the database to connect to; Version is its current version, and only file
        /// entries above it are applied.
        /// </summary>
        public class DatabaseUpdaterModel
        {
            public string Name { get; set; }
            public int Version { get; set; }
        }

        public class Query
        {
            /// <summary>
            /// Holding the SQL in a CDATA section lets the file contain characters such as &lt; and
            /// &amp; without escaping.
            /// </summary>
            public XmlCDataSection Sql;
        }

        /// <summary>
        /// With XmlSerializer defaults, the root element is UpdateXmlDataSchema, which holds a
        /// DbVersionUpdates element of DbVersionUpdate elements. Each of these carries Version as
        /// an attribute and a Queries element of Query elements, each with a Sql child whose CDATA
        /// holds the statement.
        /// </summary>
        public class DbVersionUpdate
        {
            [XmlAttribute]
            public int Version;
            public List<Query> Queries;
        }

        public class UpdateXmlDataSchema
        {
            public List<DbVersionUpdate> DbVersionUpdates;
        }
    }
}
