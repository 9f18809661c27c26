/*
 * Result reporting stages; the default Nulvalg makes DominantParty return "Unknown".
 */
namespace EVVEVAN.FV2016.Data.Results.Models.banner
{
    public enum ResultType
    {
        Nulvalg,
        ExitPoll,
        Optælling,
        Prognose,
        Resultat,
        PersonligeStemmer,
        Valgte
    }
}
