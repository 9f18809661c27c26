/*
 * Seeds rows with direct SQL on the politik_db connection, reads them back through the geography
 * and configuration repositories, and checks that every column survives the round trip. The
 * connection string and election name are read from the test config once for the whole class. A
 * missing configuration id and an election with no stored procedures must both surface as
 * exceptions rather than as empty results.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Linq;
using EVVEVAN.FV2016.Data.Politik;
using Configuration = EVVEVAN.FV2016.Data.Politik.Models.Configuration;
using Xunit;

namespace EVVEVAN.Backend.Tests
{
    /// <summary>
    /// Geography and configuration repositories against politik_db: start the SQL Server stand-in first (bash stubs/start.sh sql).
    /// </summary>
    public class PolitikRepositoryTests
    {
        private const string Name = "Århus Østkreds";
        /// <summary>
        /// These are read in the static initializer, so a config without a politik_db entry fails
        /// every test in the class when the type loads, not just one test.
        /// </summary>
        private static readonly string ConnectionString = ConfigurationManager.ConnectionStrings["politik_db"].ConnectionString;
        private static readonly string ElectionName = ConfigurationManager.AppSettings["ElectionName"];

        private static void Insert(string sql, object id)
        {
            using (var connection = new SqlConnection(ConnectionString))
            using (var command = new SqlCommand(sql, connection))
            {
                connection.Open();
                command.Parameters.AddWithValue("@id", id);
                command.Parameters.AddWithValue("@name", Name);
                command.ExecuteNonQuery();
            }
        }

        [Fact]
        public void InsertedGeographyComesBackWithEveryColumn()
        {
            // Masking the sign bit keeps the random hash non-negative: a hash of -5 becomes
            // 2147483643. A fresh value on each run keeps Single below from meeting rows left by
            // earlier runs.
            var id = Guid.NewGuid().GetHashCode() & int.MaxValue;
            Insert("insert into FV15_GreaterConstituency (Id, Name, Slug, AltingetId) values (@id, @name, 'oestjylland', 7)", id);
            // The same id is both the constituency's own key and its GreaterConstituencyId, which
            // links it to the row inserted just above.
            Insert("insert into FV15_Constituency (Id, Name, Slug, AltingetId, GreaterConstituencyId) values (@id, @name, 'aarhus-oest', 8, @id)", id);
            var repository = new GeographyRepository(ConnectionString, ElectionName);

            var greater = repository.GetGreaterConstituencies().Single(g => g.Id == id);
            var constituency = repository.GetConstituencies().Single(c => c.Id == id);

            // Comparing boxed object arrays also pins the types: a boxed int 7 equals only another
            // boxed int, so AltingetId must come back as int.
            Assert.Equal(new object[] { Name, "oestjylland", 7 }, new object[] { greater.Name, greater.Slug, greater.AltingetId });
            Assert.Equal(new object[] { Name, "aarhus-oest", 8, id }, new object[] { constituency.Name, constituency.Slug, constituency.AltingetId, constituency.GreaterConstituencyId });
        }

        [Fact]
        public void UpdateThenGetReturnsTheNewValue()
        {
            var id = Guid.NewGuid().ToString();
            Insert("insert into FV15_Configuration (Id, Value) values (@id, 'old')", id);
            var repository = new FVConfigurationRepository(ConnectionString);

            repository.Update(new Configuration { Id = id, Value = Name });
            var configuration = repository.Get(id);

            Assert.Equal(id, configuration.Id);
            Assert.Equal(Name, configuration.Value);
        }

        [Fact]
        public void GetOfAMissingIdThrows()
        {
            var repository = new FVConfigurationRepository(ConnectionString);

            Assert.Throws<InvalidOperationException>(() => repository.Get(Guid.NewGuid().ToString()));
        }

        [Fact]
        public void ElectionWithoutProceduresThrowsSqlException()
        {
            var repository = new GeographyRepository(ConnectionString, "FV99");

            var exception = Assert.Throws<SqlException>(() => repository.GetConstituencies());

            // The expected message requires the called procedure to be named after the election,
            // followed by _GetConstituencies, so an unknown prefix fails in SQL Server instead of
            // returning an empty list.
            Assert.Contains("FV99_GetConstituencies", exception.Message);
        }
    }
}
