/*
 * Declares the log service interface for the article collider.
 */
namespace EVVEVAN.WCMS.Web.Mvc.Logging.Contract
{
    public interface IArticleColliderLogService
    {
    }
}
