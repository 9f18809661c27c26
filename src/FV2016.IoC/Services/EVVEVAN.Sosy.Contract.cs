/*
 * Declares three interfaces: the scribble service, its repository, and the API wrapper.
 */
namespace EVVEVAN.Sosy.Contract
{
    public interface IScribbleService
    {
    }

    public interface IScribbleRestRepository
    {
    }

    public interface IApiMethodsWrapper
    {
    }
}
