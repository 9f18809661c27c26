/*
 * Implements IConfigurationRepository with the class ConfigurationRepository.
 */
using EVVEVAN.Redesign.Configuration.Repository.Contract;

namespace EVVEVAN.Redesign.Configuration.Repository
{
    public class ConfigurationRepository : IConfigurationRepository
    {
    }
}
