/*
 * Runs SQL and stored procedures against SQL Server for one connection string given at
 * construction. Methods without a connection argument open and dispose their own connection;
 * methods that take one open it if it is closed and leave it open for the caller. A transaction
 * stored by SetTransaction is attached to a command only when it belongs to that command's
 * connection, so it never reaches the self-connecting methods. ExecuteSqlTransaction makes and
 * ends its own transaction. Caller parameters are copied by name and value into new SqlParameter
 * objects before use.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;

namespace Garverio.Core.Data
{
    /// <summary>
    /// Pairs SQL text with its parameters for ExecuteSqlTransaction. A null parameter list is
    /// allowed; it is replaced there by an empty one, which changes this object.
    /// </summary>
    public class SqlParameterizedQueryModel
    {
        public string sqlQuery { get; set; }
        public List<SqlParameter> sqlParameters { get; set; }
    }

    public class DatabaseSqlClient
    {
        /// <summary>
        /// The connection string
        /// </summary>
        private string connectionString;

        /// <summary>
        /// The transaction
        /// </summary>
        private SqlTransaction transaction;

        /// <summary>
        /// Sets the transaction.
        /// </summary>
        /// <param name="transaction">The transaction.</param>
        public void SetTransaction(SqlTransaction transaction)
        {
            // Kept until replaced, and passing null stops any transaction from being attached. The
            // caller owns the transaction and its connection and must commit or roll back itself.
            this.transaction = transaction;
        }

        /// <summary>
        /// Gets the SQL parameterized query model.
        /// </summary>
        /// <param name="sql">The sql.</param>
        /// <param name="parameters">The parameters.</param>
        public static SqlParameterizedQueryModel GetSqlParameterizedQueryModel(string sql, List<SqlParameter> parameters)
        {
            // Only wraps the two arguments; nothing is copied or checked.
            return new SqlParameterizedQueryModel {sqlQuery = sql, sqlParameters = parameters };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseSqlClient"/> class.
        /// </summary>
        /// <param name="connString">The conn string.</param>
        public DatabaseSqlClient(string connString)
        {
            // Stored without checks; a malformed string fails only when a connection opens or
            // ParseDefaultConnectionString is called.
            connectionString = connString;
        }

        /// <summary>
        /// Parses the default connection string.
        /// </summary>
        public SqlConnectionStringBuilder ParseDefaultConnectionString()
        {
            // Returns a fresh builder on each call, so changes to it do not alter the stored
            // string; a malformed string throws here.
            return new SqlConnectionStringBuilder { ConnectionString = connectionString };
        }

        /// <summary>
        /// Executes the non query.
        /// </summary>
        /// <param name="sql">The SQL.</param>
        /// <param name="connection">The connection.</param>
        public void ExecuteNonQuery(string sql, SqlConnection connection)
        {
            // The caller keeps ownership of the connection: it is opened if closed but never
            // closed here.
            openConnection(connection);
            using (var command = connection.CreateCommand())
            {
                // Attaches the stored transaction when it was begun on this connection; SqlClient
                // rejects a command on a connection with a pending transaction unless that
                // transaction is set on the command.
                prepareCommandTransaction(command);

                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Executes the non query.
        /// </summary>
        /// <param name="sql">The SQL.</param>
        public void ExecuteNonQuery(string sql)
        {
            using (var connection = new SqlConnection(connectionString))
            {
                // A new connection never matches the stored transaction, so this overload runs
                // outside it and commits on its own.
                ExecuteNonQuery(sql, connection);
            }
        }

        /// <summary>
        /// Executes the SQL transaction.
        /// </summary>
        /// <param name="CommandsList">The commands list.</param>
        public void ExecuteSqlTransaction(List<SqlParameterizedQueryModel> CommandsList)
        {
            using (var connection = new SqlConnection(connectionString))
            {
                connection.Open();

                // A local transaction that ignores the one from SetTransaction and spans every
                // command in the list, in list order.
                var transaction = connection.BeginTransaction();

                try
                {
                    foreach (var queryParam in CommandsList)
                    {
                        // A fresh command for each entry, so parameters from one entry never carry
                        // over into the next.
                        SqlCommand command = new SqlCommand();
                        command.Connection = connection;
                        command.Transaction = transaction;
                        command.CommandText = queryParam.sqlQuery;

                        if (queryParam.sqlParameters == null)
                        {
                            // Replaces a null list on the caller's model itself, so the model
                            // holds an empty list afterwards.
                            queryParam.sqlParameters = new List<SqlParameter>();
                        }

                        foreach (SqlParameter param in queryParam.sqlParameters)
                        {
                            // Only name and value are copied, so the database type is inferred
                            // from the value, and direction or size set on the caller's parameter
                            // is dropped. A new object is needed because a SqlParameter can belong
                            // to only one parameter collection at a time.
                            SqlParameter param1 = new SqlParameter();
                            param1.ParameterName = param.ParameterName;
                            param1.Value = param.Value;
                            command.Parameters.Add(param1);
                        }

                        command.ExecuteNonQuery();
                    }

                    // Reached only when every command has succeeded; an empty list commits a
                    // transaction that did nothing.
                    transaction.Commit();
                }
                catch (Exception dbException)
                {
                    // Rolls back every command from the list and then passes the error on; the
                    // using block then disposes the connection.
                    transaction.Rollback();

                    throw dbException;
                }
            }
        }

        /// <summary>
        /// Executes the SQL non query.
        /// </summary>
        /// <param name="sqlQuery">The SQL query.</param>
        /// <param name="sqlParameters">The SQL parameters.</param>
        public int ExecuteSqlNonQuery(string sqlQuery, List<SqlParameter> sqlParameters)
        {
            using (var connection = new SqlConnection(connectionString))
            {
                // Returns the row count from the shared overload; the connection is disposed on
                // return.
                return ExecuteSqlNonQuery(sqlQuery, sqlParameters, connection);
            }
        }

        /// <summary>
        /// Executes the SQL non query.
        /// </summary>
        /// <param name="sqlQuery">The SQL query.</param>
        /// <param name="sqlParameters">The SQL parameters.</param>
        /// <param name="connection">The connection.</param>
        public int ExecuteSqlNonQuery(string sqlQuery, List<SqlParameter> sqlParameters, SqlConnection connection)
        {
            // Opened only when closed, so an open connection from the caller is reused as it is.
            if (connection.State == System.Data.ConnectionState.Closed)
                connection.Open();

            using (var command = connection.CreateCommand())
            {
                // A transaction set here is attached only when this is the connection it belongs to.
                prepareCommandTransaction(command);

                command.CommandText = sqlQuery;

                if (sqlParameters == null)
                {
                    sqlParameters = new List<SqlParameter>();
                }

                foreach (SqlParameter param in sqlParameters)
                {
                    SqlParameter param1 = new SqlParameter();
                    param1.ParameterName = param.ParameterName;
                    param1.Value = param.Value;
                    command.Parameters.Add(param1);
                }

                // Returns the number of affected rows, or -1 for statements such as DDL that
                // report none.
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Prepares the command transaction.
        /// </summary>
        /// <param name="cmd">The command.</param>
        private void prepareCommandTransaction(DbCommand cmd)
        {
            if (transaction != null && transaction.Connection == cmd.Connection)
            {
                cmd.Transaction = transaction;
            }
        }

        /// <summary>
        /// Opens the connection.
        /// </summary>
        /// <param name="connection">The connection.</param>
        private void openConnection(SqlConnection connection)
        {
            if (connection.State == System.Data.ConnectionState.Closed)
                connection.Open();
        }

        /// <summary>
        /// Executes the SQL query select.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="sqlQuery">The SQL query.</param>
        /// <param name="sqlParameters">The SQL parameters.</param>
        public DbDataReader ExecuteSqlQuerySelect(SqlConnection connection, string sqlQuery, List<SqlParameter> sqlParameters)
        {
            openConnection(connection);

            using (var command = connection.CreateCommand())
            {
                prepareCommandTransaction(command);
                command.CommandText = sqlQuery;

                if (sqlParameters == null)
                {
                    sqlParameters = new List<SqlParameter>();
                }

                foreach (SqlParameter param in sqlParameters)
                {
                    SqlParameter param1 = new SqlParameter();
                    param1.ParameterName = param.ParameterName;
                    param1.Value = param.Value;
                    command.Parameters.Add(param1);
                }

                // The reader stays usable after the command is disposed. The caller must close it
                // and keep the connection open while reading, and no other command can run on this
                // connection until then unless MARS is enabled.
                return command.ExecuteReader();
            }
        }

        /// <summary>
        /// Executes the scalar.
        /// </summary>
        /// <param name="sql">The SQL.</param>
        public object ExecuteScalar(string sql)
        {
            using (var connection = new SqlConnection(connectionString))
            {
                // Returns the first column of the first row, or null when there are no rows;
                // DatabaseManager uses this for its existence check.
                return ExecuteScalar(sql, connection);
            }
        }

        /// <summary>
        /// Executes the scalar.
        /// </summary>
        /// <param name="sql">The SQL.</param>
        /// <param name="connection">The connection.</param>
        public object ExecuteScalar(string sql, SqlConnection connection)
        {
            openConnection(connection);
            using (var command = connection.CreateCommand())
            {
                prepareCommandTransaction(command);

                command.CommandText = sql;
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Gets the json data from store procedure.
        /// </summary>
        /// <param name="storeProcedureName">Name of the store procedure.</param>
        /// <param name="sqlParameters">The SQL parameters.</param>
        public string GetJsonDataFromStoreProcedure(string storeProcedureName, List<SqlParameter> sqlParameters)
        {
            using (var connection = new SqlConnection(connectionString))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = storeProcedureName;
                    // CommandText is taken as a procedure name, not as SQL text.
                    command.CommandType = CommandType.StoredProcedure;

                    // The list is required here; pass an empty list for a procedure without
                    // parameters.
                    foreach (SqlParameter param in sqlParameters)
                    {
                        SqlParameter param1 = new SqlParameter();
                        param1.ParameterName = param.ParameterName;
                        param1.Value = param.Value;
                        command.Parameters.Add(param1);
                    }

                    DbDataReader oReader = command.ExecuteReader();
                    StringBuilder sb = new StringBuilder();
                    StringWriter sw = new StringWriter(sb);
                    JsonWriter jsonWriter = new JsonTextWriter(sw);

                    jsonWriter.Formatting = Newtonsoft.Json.Formatting.Indented;

                    jsonWriter.WriteStartArray();

                    // Only the first result set is read, and each row becomes one JSON object
                    // keyed by its column names.
                    while (oReader.Read())
                    {
                        jsonWriter.WriteStartObject();

                        for (int i = 0; i < oReader.FieldCount; i++)
                        {
                            string name = oReader.GetName(i);
                            jsonWriter.WritePropertyName(name);
                            // Every value is written as its ToString text, so numbers and dates
                            // become strings and NULL becomes an empty string. Example: a row with
                            // Id 5 and a NULL Name gives {"Id": "5", "Name": ""}.
                            jsonWriter.WriteValue(oReader[i].ToString());
                        }
                        jsonWriter.WriteEndObject();
                    }

                    // With no rows, the result is an empty array.
                    jsonWriter.WriteEndArray();

                    var jsonResult = sw.ToString();

                    jsonWriter.Close();
                    sw.Close();
                    oReader.Close();
                    return jsonResult;
                }
            }
        }

        /// <summary>
        /// Executes the store procedure.
        /// </summary>
        /// <param name="storeProcedureName">Name of the store procedure.</param>
        /// <param name="sqlParameters">The SQL parameters.</param>
        public void ExecuteStoreProcedure(string storeProcedureName, List<SqlParameter> sqlParameters)
        {
            // Every failure, including connection and SQL errors, is thrown on to the caller.
            try
            {
                using (var connection = new SqlConnection(connectionString))
                {
                    connection.Open();
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = storeProcedureName;
                        command.CommandType = CommandType.StoredProcedure;

                        // Unlike GetJsonDataFromStoreProcedure, this method accepts null and then
                        // runs the procedure with no parameters.
                        if (sqlParameters != null)
                        {
                            foreach (SqlParameter param in sqlParameters)
                            {
                                SqlParameter param1 = new SqlParameter();
                                param1.ParameterName = param.ParameterName;
                                param1.Value = param.Value;
                                command.Parameters.Add(param1);
                            }
                        }

                        // Any result rows and the return value are discarded; only errors reach
                        // the caller.
                        command.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
