/*
 * Fetches share items from a remote stats service. The constructor fixes the service URL; each
 * GetShareItems call builds a query string from baseUrl, the joined services and maxHours, then
 * deserializes the response into a list through ApiRequest.GetData.
 */
using System;
using EVVEVAN.Redesign.Data.Services.Helpers;
using EVVEVAN.Redesign.Data.Services.Share.Repository.Contract;
using EVVEVAN.Redesign.Data.Services.Share.Repository.Model;

namespace EVVEVAN.Redesign.Data.Services.Share.Repository
{
    public class ShareStatsRepository : IShareStatsRepository
    {
        private readonly string _serviceUrl;

        public ShareStatsRepository(string serviceUrl)
        {
            // An empty URL is rejected too, because every request string begins with it.
            if (string.IsNullOrEmpty(serviceUrl)) throw new ArgumentNullException("serviceUrl", "serviceUrl cannot be null or empty!");

            _serviceUrl = serviceUrl;
        }

        public System.Collections.Generic.List<ShareItem> GetShareItems(string baseUrl, string[] services, int maxHours)
        {
            if (services == null || services.Length == 0) throw new ArgumentNullException("services", "service cannot be null or empty!");

            var uri = BuildRequestString(baseUrl, services, maxHours);
            return ApiRequest.GetData<System.Collections.Generic.List<ShareItem>>(4000, uri);
        }

        private string BuildRequestString(string baseUrl, string[] services, int maxHours)
        {
            // For services { "a", "b" } this yields "a,b", which is sent as the metricTypes
            // parameter.
            var metricTypes = string.Join(",", services);
            return string.Format("{0}?baseUrl={1}&metricTypes={2}&maxHours={3}", _serviceUrl, baseUrl, metricTypes, maxHours);
        }
    }
}
