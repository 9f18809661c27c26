/*
 * Declares the two configuration service interfaces, plain and media.
 */
namespace EVVEVAN.Redesign.Configuration.Service.Contract
{
    public interface IConfigurationService
    {
    }

    public interface IMediaConfigurationService
    {
    }
}
