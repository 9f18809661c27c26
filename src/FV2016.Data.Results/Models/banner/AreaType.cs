/*
 * Geographic levels a result covers; Ukendt is the zero default.
 */
namespace EVVEVAN.FV2016.Data.Results.Models.banner
{
    public enum AreaType
    {
        Ukendt,
        Landet,
        Landsdel,
        Storkreds,
        Kreds,
        Afstemningssted
    }
}
