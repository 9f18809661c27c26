/*
 * Reads results from an HTTP JSON service. Each call makes a new synchronous WebClient download
 * decoded as UTF-8 and parses it with Json.NET using an ISO date converter. Nothing is cached, so
 * every call costs a network round trip. Errors in the download or the JSON pass to the caller as
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Configuration;
using System.Net;
using System.Text;
using EVVEVAN.FV2016.Data.Results.Models;
using EVVEVAN.FV2016.Data.Results.Models.banner;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Banner = EVVEVAN.FV2016.Data.Results.Models.banner.Banner;
using Candidate = EVVEVAN.FV2016.Data.Results.Models.Candidate;
using Map = EVVEVAN.FV2016.Data.Results.Models.Map;

namespace EVVEVAN.FV2016.Data.Results
{
    public class ResultsRepository : IResultsRepository
    {
        readonly string _resultUrl;
        readonly string _electionName;

        /// <summary>
        /// The base URL is joined to paths with no separator, so it needs a trailing slash. The
        /// election name is read once from app settings and is null when the key is absent.
        /// </summary>
        public ResultsRepository( string resultsUrl)
        {
            _resultUrl = resultsUrl;
            _electionName = ConfigurationManager.AppSettings["ElectionNameLong"];
        }
        
        public IEnumerable<Candidate> CandidatesByGreaterConstituency(int id)
        {
            using (var wc = new WebClient())
            {
                wc.Encoding = Encoding.UTF8;
                
                // The request path is {base}candidates/{election name}/storkreds/{id}.
                var json = wc.DownloadString(new Uri(string.Format("{0}candidates/{1}/storkreds/{2}", _resultUrl, _electionName, id)));
                var serializer = new JsonSerializer();
                serializer.Converters.Add(new IsoDateTimeConverter());

                using (var sr = new StringReader(json))
                using (var reader = new JsonTextReader(sr))
                {
                    // The response is an object whose keys each map to a list of candidates.
                    var result =
                            serializer.Deserialize<Dictionary<string, List<Candidate>>>(reader);

                    // Concatenates every list in dictionary order. The dictionary is already
                    // built, so the lazy SelectMany still works after the readers are disposed.
                    return result.SelectMany(p => p.Value);
                }
            }
        }

        public Banner GetBannerData()
        {
            using (var wc = new WebClient())
            {
                wc.Encoding = Encoding.UTF8;
                
                // The banner comes from {base}banner, a request that takes no parameters.
                var json = wc.DownloadString(new Uri(string.Format("{0}banner", _resultUrl)));
                var serializer = new JsonSerializer();
                serializer.Converters.Add(new IsoDateTimeConverter());

                using (var sr = new StringReader(json))
                using (var reader = new JsonTextReader(sr))
                {
                    return serializer.Deserialize<Banner>(reader);
                }
                
            }
        }
    }
}
