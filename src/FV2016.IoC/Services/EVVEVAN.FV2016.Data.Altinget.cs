/*
 * Declares a repository interface and a class that keeps the connection string and election name
 * given to its constructor in readonly fields.
 */
namespace EVVEVAN.FV2016.Data.Altinget
{
    public interface IAltingetRepository
    {
    }

    public class AltingetRepository : IAltingetRepository
    {
        private readonly string _connectionString;
        private readonly string _electionName;

        public AltingetRepository(string connectionString, string electionName)
        {
            _connectionString = connectionString;
            _electionName = electionName;
        }
    }
}
