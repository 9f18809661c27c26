/*
 * Reads and writes single configuration entries stored as Id/Value rows, opening a fresh
 * connection for each call through the base class and disposing it when the call ends.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using EVVEVAN.FV2016.Data.Politik.Models;

namespace EVVEVAN.FV2016.Data.Politik
{
    public class FVConfigurationRepository : DapperBaseRepository, IFVConfigurationRepository
    {

        public FVConfigurationRepository(string connectionString) : base(connectionString)
        {
        }

        public Configuration Get(string id)
        {
            using (IDbConnection cnn = GetConnection())
            {
                IEnumerable<Configuration> configurations = cnn.Query<Configuration>("select top 1 Id, Value from FV15_Configuration where Id = @id", new { id });
                // Single throws when no row matches the id, so a missing key ends in an
                // InvalidOperationException rather than null; top 1 keeps duplicate ids from
                // reaching it.
                return configurations.Single();
            }
        }

        public void Update(Configuration configuration)
        {
            using (IDbConnection cnn = GetConnection())
            {
                // Only Value is changed, matched by Id; if no row has that Id, nothing is written
                // and no row is added.
                cnn.Execute("update FV15_Configuration set Value = @value where Id = @id", new { configuration.Value , configuration.Id});
            }
        }
    }
}
