/*
 * Declares a client interface and one class that implements it.
 */
namespace EVVEVAN.Common.RESTClient
{
    public interface IRESTClient
    {
    }

    public class RESTClient : IRESTClient
    {
    }
}
