/*
 * Banner phases: nothing yet, counting in progress, finished.
 */
namespace EVVEVAN.FV2016.Data.Results.Models.banner
{
    public enum BannerMode
    {
        NoResults,
        Ongoing,
        Completed
    }
}
