/*
 * Implements the eight IO contract interfaces, one class each. IArticleService is implemented by
 * MimerArticleService. MimerService is the only class here that depends on another type: it needs
 * an IJsonStreamProvider, which HttpJsonStreamProvider implements, plus an API Uri. Whatever
 * builds it must therefore supply both.
 */
using System;
using EVVEVAN.WCMS.Web.Mvc.IO.Contract;

namespace EVVEVAN.WCMS.Web.Mvc.IO
{
    public class ArticleWrapperService : IArticleWrapperService
    {
    }

    public class PartialArticleWrapperService : IPartialArticleWrapperService
    {
    }

    public class PartialRawXmlService : IPartialRawXmlService
    {
    }

    public class MimerArticleService : IArticleService
    {
    }

    public class MimerService : IMimerService
    {
        private readonly IJsonStreamProvider _jsonStreamProvider;
        private readonly Uri _apiUrl;

        public MimerService(IJsonStreamProvider jsonStreamProvider, Uri apiUrl)
        {
            _jsonStreamProvider = jsonStreamProvider;
            _apiUrl = apiUrl;
        }
    }

    public class HttpJsonStreamProvider : IJsonStreamProvider
    {
    }

    public class NewtonsoftJsonArticleStreamReader : IArticleJsonStreamReader
    {
    }

    public class WebClientHtmlResourceService : IHtmlResourceService
    {
    }
}
