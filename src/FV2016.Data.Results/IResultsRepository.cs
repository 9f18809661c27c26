/*
 * Contract for reading election results: the candidates of one greater constituency, flattened,
 * and the banner summary. The aliases pick the Models types over banner ones.
 */
using System.Collections.Generic;
using EVVEVAN.FV2016.Data.Results.Models;
using EVVEVAN.FV2016.Data.Results.Models.banner;
using Candidate = EVVEVAN.FV2016.Data.Results.Models.Candidate;
using Map = EVVEVAN.FV2016.Data.Results.Models.Map;

namespace EVVEVAN.FV2016.Data.Results
{
    public interface IResultsRepository
    {
        IEnumerable<Candidate> CandidatesByGreaterConstituency(int greaterConstituencyId);

        Banner GetBannerData();
    }
}
