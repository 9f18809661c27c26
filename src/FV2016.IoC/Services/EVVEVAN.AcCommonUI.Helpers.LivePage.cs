/*
 * Pairs an interface with a class that keeps, in a readonly field, the API URL it was constructed
 * with.
 */
namespace EVVEVAN.AcCommonUI.Helpers.LivePage
{
    public interface ILivePageService
    {
    }

    public class LivePageService : ILivePageService
    {
        private readonly string _livePageApiUrl;

        public LivePageService(string livePageApiUrl)
        {
            _livePageApiUrl = livePageApiUrl;
        }
    }
}
