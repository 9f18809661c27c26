/*
 * Declares the configuration repository interface that ConfigurationRepository implements.
 */
namespace EVVEVAN.Redesign.Configuration.Repository.Contract
{
    public interface IConfigurationRepository
    {
    }
}
