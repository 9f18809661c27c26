/*
 * Contract for fetching share items for a base URL, a set of services and an hour limit.
 */
using EVVEVAN.Redesign.Data.Services.Share.Repository.Model;

namespace EVVEVAN.Redesign.Data.Services.Share.Repository.Contract
{
    public interface IShareStatsRepository
    {
        System.Collections.Generic.List<ShareItem> GetShareItems(string baseUrl, string[] services, int maxHours);
    }
}
