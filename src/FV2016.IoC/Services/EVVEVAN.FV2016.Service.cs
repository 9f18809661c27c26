/*
 * Implements nine service interfaces, one class each. Only IAgreementService is implemented by a
 * class whose name differs from its interface's, EuclideanDistanceMethod, so a search for
 * AgreementService does not find it.
 */
using EVVEVAN.FV2016.Service.Interfaces;

namespace EVVEVAN.FV2016.Service
{
    public class CompositeCandidateService : ICompositeCandidateService
    {
    }

    public class MatchService : IMatchService
    {
    }

    public class ResultsService : IResultsService
    {
    }

    public class CandidateService : ICandidateService
    {
    }

    public class PartyService : IPartyService
    {
    }

    public class ConstituencyService : IConstituencyService
    {
    }

    public class EventService : IEventService
    {
    }

    public class FVConfigurationService : IFVConfigurationService
    {
    }

    public class EuclideanDistanceMethod : IAgreementService
    {
    }
}
