/*
 * Declares eight interfaces, from IArticleWrapperService to IHtmlResourceService. The IO namespace
 * implements each one with a single class.
 */
namespace EVVEVAN.WCMS.Web.Mvc.IO.Contract
{
    public interface IArticleWrapperService
    {
    }

    public interface IPartialArticleWrapperService
    {
    }

    public interface IPartialRawXmlService
    {
    }

    public interface IArticleService
    {
    }

    public interface IMimerService
    {
    }

    public interface IJsonStreamProvider
    {
    }

    public interface IArticleJsonStreamReader
    {
    }

    public interface IHtmlResourceService
    {
    }
}
