/*
 * Declares ten service interfaces. Each is implemented by exactly one class:
 * MemoryConstituencyService in the memory-services namespace, and the other nine in the service
 * namespace.
 */
namespace EVVEVAN.FV2016.Service.Interfaces
{
    public interface ICompositeCandidateService
    {
    }

    public interface IMatchService
    {
    }

    public interface IResultsService
    {
    }

    public interface ICandidateService
    {
    }

    public interface IMemoryConstituencyService
    {
    }

    public interface IPartyService
    {
    }

    public interface IConstituencyService
    {
    }

    public interface IEventService
    {
    }

    public interface IFVConfigurationService
    {
    }

    public interface IAgreementService
    {
    }
}
