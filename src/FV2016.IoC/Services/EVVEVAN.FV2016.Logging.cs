/*
 * Declares a logging interface and the one class implementing it.
 */
namespace EVVEVAN.FV2016.Logging
{
    public interface ILogUtility
    {
    }

    public class LogUtility : ILogUtility
    {
    }
}
