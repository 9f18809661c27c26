/*
 * Implements IArticleColliderLogService with ArticleColliderApiLogService, which keeps the API URL
 * passed to its constructor.
 */
using EVVEVAN.WCMS.Web.Mvc.Logging.Contract;

namespace EVVEVAN.WCMS.Web.Mvc.Logging
{
    public class ArticleColliderApiLogService : IArticleColliderLogService
    {
        private readonly string _articleColliderApiUrl;

        public ArticleColliderApiLogService(string articleColliderApiUrl)
        {
            _articleColliderApiUrl = articleColliderApiUrl;
        }
    }
}
