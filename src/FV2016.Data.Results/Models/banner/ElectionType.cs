/*
 * Identifies the election; FV2015 is its only value.
 */
namespace EVVEVAN.FV2016.Data.Results.Models.banner
{
    public enum ElectionType
    {
        FV2015
    }
}
