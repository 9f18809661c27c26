/*
 * Loads the constituency and greater-constituency lists through stored procedures whose names are
 * built from the election name passed in, so one class can serve each election's set of
 * procedures.
 */
using System.Collections.Generic;
using System.Data;
using Dapper;
using EVVEVAN.FV2016.Data.Politik.Models;

namespace EVVEVAN.FV2016.Data.Politik
{
    public class GeographyRepository : DapperBaseRepository, IGeographyRepository
    {
        /// <summary>
        /// Joined to the procedure name with an underscore: an election name of "E" calls
        /// "E_GetConstituencies".
        /// </summary>
        private readonly string _electionName;

        public GeographyRepository(string connectionString, string electionName)
            : base(connectionString)
        {
            _electionName = electionName;
        }

        public IEnumerable<Constituency> GetConstituencies()
        {
            using (IDbConnection cnn = GetConnection())
            {
                // Dapper buffers all rows by default, so the list is fully read before the using
                // block disposes the connection.
                return cnn.Query<Constituency>(_electionName + "_GetConstituencies", commandType: CommandType.StoredProcedure);
            }
        }

        public IEnumerable<GreaterConstituency> GetGreaterConstituencies()
        {
            using (IDbConnection cnn = GetConnection())
            {
                return cnn.Query<GreaterConstituency>(_electionName + "_GetGreaterConstituencies", commandType: CommandType.StoredProcedure);
            }
        }
    }
}
