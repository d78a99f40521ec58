/*
 * Runs several parameterized commands on one caller-supplied connection inside a single local
 * transaction. The order is construction, which opens the connection, then Begin, then any number
 * of ExecuteSqlNonQuery calls, then Commit or Rollback. The connection is never closed here, so
 * the caller must dispose it.
 */
using System.Collections.Generic;

namespace Garverio.Core.Data
{
    public class SqlClientTransaction
    {
        System.Data.SqlClient.SqlConnection connection;
        System.Data.SqlClient.SqlTransaction transaction;

        public SqlClientTransaction(System.Data.SqlClient.SqlConnection connection)
        {
            this.connection = connection;
            // Opening here means a connection that is already open makes the constructor throw.
            this.connection.Open();
        }

        public void Begin()
        {
            transaction = connection.BeginTransaction();
        }

        public int ExecuteSqlNonQuery(string sqlQuery, List<System.Data.SqlClient.SqlParameter> sqlParameters)
        {

            System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand();
            command.Connection = connection;
            // Before Begin this is null, and each command commits on its own.
            command.Transaction = transaction;
            command.CommandText = sqlQuery;

            if (sqlParameters == null)
            {
                sqlParameters = new List<System.Data.SqlClient.SqlParameter>();
            }

            foreach (System.Data.SqlClient.SqlParameter param in sqlParameters)
            {
                System.Data.SqlClient.SqlParameter param1 = new System.Data.SqlClient.SqlParameter();
                param1.ParameterName = param.ParameterName;
                param1.Value = param.Value;
                command.Parameters.Add(param1);
            }

            return command.ExecuteNonQuery();
        }

        public void Commit()
        {
            // Throws if Begin was not called first.
            transaction.Commit();
        }

        public void Rollback()
        {
            transaction.Rollback();
        }
    }
}
