/*
 * Gives repositories one shared connection string and a way to open SQL Server connections from
 * it; each GetConnection call returns a new connection the caller must dispose.
 */
using System.Data;
using System.Data.SqlClient;

namespace EVVEVAN.FV2016.Data.Politik
{
    public abstract class DapperBaseRepository
    {

        private readonly string _connectionString;

        protected DapperBaseRepository(string connectionString)
        {
            _connectionString = connectionString;
        }

        protected IDbConnection GetConnection()
        {
            var connection = new SqlConnection(_connectionString);
            // Opened before returning, so callers can run commands on it straight away.
            connection.Open();
            return connection;
        }
    }
}
