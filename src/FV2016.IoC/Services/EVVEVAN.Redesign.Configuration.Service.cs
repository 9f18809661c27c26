/*
 * Implements the two configuration service interfaces, one class for each.
 */
using EVVEVAN.Redesign.Configuration.Service.Contract;

namespace EVVEVAN.Redesign.Configuration.Service
{
    public class ConfigurationService : IConfigurationService
    {
    }

    public class MediaConfigurationService : IMediaConfigurationService
    {
    }
}
