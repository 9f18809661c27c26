/*
 * Builds the application's StructureMap container from appSettings and connection strings, in
 * three passes over the static ObjectFactory. Initialize maps each service interface to an
 * implementation and feeds URLs, connection strings and the election name into constructor
 * parameters. The first Configure replaces the constituency and party services with singleton
 * proxies backed by in-process dictionary caches. The second Configure attaches Sleipner cache
 * settings to many services registered in the first pass. The passes must run in this order
 * because the later two resolve or change registrations made by Initialize.
 */
using System;
using System.Configuration;
using AutoMapper;
using EVVEVAN.AcCommonUI.Helpers.LivePage;
using EVVEVAN.Common.RESTClient;
using EVVEVAN.FV2016.Data.Altinget;
using EVVEVAN.FV2016.Data.Politik;
using EVVEVAN.FV2016.Data.Results;
using EVVEVAN.FV2016.Logging;
using EVVEVAN.FV2016.Service;
using EVVEVAN.FV2016.Service.Interfaces;
using EVVEVAN.FV2016.Service.MemoryServices;
using EVVEVAN.Redesign.Configuration.Repository;
using EVVEVAN.Redesign.Configuration.Repository.Contract;
using EVVEVAN.Redesign.Configuration.Service;
using EVVEVAN.Redesign.Configuration.Service.Contract;
using EVVEVAN.Redesign.Data.Services.Share.Repository.Contract;
using EVVEVAN.Redesign.Data.Services.Share.Repository;
using EVVEVAN.Redesign.PsdbService.Service;
using EVVEVAN.Redesign.PsdbService.Service.Contract;
using EVVEVAN.Sleipner;
using EVVEVAN.Sleipner.CacheProviders.DictionaryCache;
using EVVEVAN.Sleipner.Config.Expressions;
using EVVEVAN.Sleipner.EnyimMemcachedProvider;
using EVVEVAN.Sosy;
using EVVEVAN.Sosy.Contract;
using EVVEVAN.WCMS.Web.Mvc.IO;
using EVVEVAN.WCMS.Web.Mvc.IO.Contract;
using EVVEVAN.WCMS.Web.Mvc.Logging;
using EVVEVAN.WCMS.Web.Mvc.Logging.Contract;
using Enyim.Caching;
using StructureMap;

namespace EVVEVAN.FV2016.IoC.DependencyResolution {
  public static class IoC {
    public static IContainer Initialize() {

      #region Read settings
      // If the setting is missing or is not a whole number, TryParse leaves this at 0, and that 0
      // becomes the cache time for the partial article and raw XML services below.
      int articleBodyCacheTime;
      int.TryParse(ConfigurationManager.AppSettings["ArticleBodyCacheTime"], out articleBodyCacheTime);

      // A missing key reads as null; for the mimer URL that makes the Uri constructor throw while
      // the container is being initialized.
      string articleColliderApiUrl = ConfigurationManager.AppSettings["article-collider-api-url"];
      string webCmsHostName = ConfigurationManager.AppSettings["webCmsHostName"];
      string webCmsElectionChannelPath = ConfigurationManager.AppSettings["webCmsElectionChannelPath"];
      string livepageApiUrl = ConfigurationManager.AppSettings["live-page-api-url"];
      string mimerApiUrl = ConfigurationManager.AppSettings["mimer-api-url"];
      #endregion


      ObjectFactory.Initialize(x => {
        string electionName = ConfigurationManager.AppSettings["ElectionName"];
        string resultUrl = ConfigurationManager.AppSettings["ResultsDataUrl"];
        // A missing connection string name makes the indexer return null, so reading
        // ConnectionString throws and no container is built.
        string politikConnectionString = ConfigurationManager.ConnectionStrings["politik_db"].ConnectionString;
        string altingetConnectionString = ConfigurationManager.ConnectionStrings["altingetdk_db"].ConnectionString;
        string shareServiceUrl = ConfigurationManager.AppSettings["ShareServiceUrl"];

        // Ctor<string>("name") binds by constructor parameter name, so renaming that parameter in
        // the implementation breaks the binding.
        x.For<IResultsRepository>().Use<ResultsRepository>().Ctor<string>("resultsUrl").Is(resultUrl);
        x.For<IAltingetRepository>().Use<AltingetRepository>().Ctor<string>("connectionString").Is(altingetConnectionString).Ctor<string>("electionName").Is(electionName);
        x.For<IGeographyRepository>().Use<GeographyRepository>().Ctor<string>("connectionString").Is(politikConnectionString).Ctor<string>("electionName").Is(electionName);
        x.For<IFVConfigurationRepository>().Use<FVConfigurationRepository>().Ctor<string>("connectionString").Is(politikConnectionString);

        x.For<ICompositeCandidateService>().Use<CompositeCandidateService>();

        #region WCMS setup

        x.For<IArticleWrapperService>().Use<ArticleWrapperService>();
        x.For<IPartialArticleWrapperService>().Use<PartialArticleWrapperService>();
        x.For<IPartialRawXmlService>().Use<PartialRawXmlService>();

        x.For<IArticleColliderLogService>()
          .Use<ArticleColliderApiLogService>()
            .Ctor<string>("articleColliderApiUrl").Is(articleColliderApiUrl);

        #endregion

        x.For<IMatchService>().Use<MatchService>();
        x.For<IResultsService>().Use<ResultsService>();
        x.For<ICandidateService>().Use<CandidateService>();
        x.For<ICompositeCandidateService>().Use<CompositeCandidateService>();

        x.For<IMemoryConstituencyService>().Use<MemoryConstituencyService>();
        x.For<IPartyService>().Use<PartyService>();
        x.For<IConstituencyService>().Use<ConstituencyService>();
        x.For<IArticleService>().Use<MimerArticleService>();
        x.For<ILivePageService>().Use<LivePageService>().Ctor<string>("livePageApiUrl").Is(livepageApiUrl);
        x.For<IEventService>().Use<EventService>();
        x.For<IApiMethodsWrapper>().Use<ApiMethodsWrapper>().Ctor<string>("apiUrl").Is("http://apiv1.scribblelive.com").Ctor<string>("token").Is("YOUR_SCRIBBLELIVE_TOKEN");
        x.For<IRESTClient>().Use<RESTClient>();
        x.For<IHtmlResourceService>().Use<WebClientHtmlResourceService>();

        x.For<IFVConfigurationService>().Use<FVConfigurationService>();

        // These constructor arguments are matched by type, not by name: the stream provider type
        // and a Uri built from the mimer setting.
        x.For<IMimerService>().Use<MimerService>().Ctor<IJsonStreamProvider>().Is<HttpJsonStreamProvider>().Ctor<Uri>().Is(new Uri(mimerApiUrl));
        // One MemcachedClient is created here, at registration time, and that same instance is
        // handed to every consumer.
        x.For<IMemcachedClient>().Singleton().Use<MemcachedClient>(new MemcachedClient());

        x.For<IJsonStreamProvider>().Use<HttpJsonStreamProvider>();
        x.For<IArticleJsonStreamReader>().Use<NewtonsoftJsonArticleStreamReader>();

        x.For<IConfigurationRepository>().Use<ConfigurationRepository>();
        x.For<IConfigurationService>().Use<ConfigurationService>();
        x.For<IScribbleService>().Use<ScribbleService>();
        x.For<IScribbleRestRepository>().Use<ScribbleRestRepository>();
        x.For<IShareStatsRepository>().Use<ShareStatsRepository>().Ctor<string>("serviceUrl").Is(shareServiceUrl);
        x.For<IAgreementService>().Use<EuclideanDistanceMethod>();

        x.For<IPsdbRepository>().Use<PsdbRepository>();
        x.For<IPsdbService>().Use<PsdbService>();
        x.For<IMediaConfigurationService>().Use<MediaConfigurationService>();
        // Mapper.Engine is AutoMapper's static engine, so mappings configured on the static Mapper
        // are what consumers of this registration receive.
        x.For<IMappingEngine>().Use(Mapper.Engine);

        x.For<ILogUtility>().Use<LogUtility>();

      });


      // This pass runs after Initialize, so GetInstance below can build the concrete services with
      // the dependencies registered there.
      ObjectFactory.Configure(x => {
        // Each proxied service gets its own dictionary cache.
        DictionaryCache<IMemoryConstituencyService> memoryConstituencyServiceDictionaryCache = new DictionaryCache<IMemoryConstituencyService>();
        // The concrete class is resolved rather than the interface, so the proxy wraps the real
        // service; that one instance then serves the whole application.
        var memoryConstituencyService = new SleipnerProxy<IMemoryConstituencyService>(ObjectFactory.GetInstance<MemoryConstituencyService>(), memoryConstituencyServiceDictionaryCache);

        // 60 * 24 * 30 = 43200, the cache duration applied by default to the interface's methods.
        memoryConstituencyService.Config(c => c.DefaultIs<IMemoryConstituencyService>().CacheFor(60 * 24 * 30));

        // Registering the proxy's Object as a singleton makes it the interface's default in place
        // of the plain mapping from Initialize, so callers go through the cache.
        x.For<IMemoryConstituencyService>().Singleton().Use(memoryConstituencyService.Object);

        DictionaryCache<IPartyService> partyServiceDictionaryCache = new DictionaryCache<IPartyService>();
        var partyService = new SleipnerProxy<IPartyService>(ObjectFactory.GetInstance<PartyService>(), partyServiceDictionaryCache);

        partyService.Config(c => c.DefaultIs<IPartyService>().CacheFor(60 * 24 * 30));

        x.For<IPartyService>().Singleton().Use(partyService.Object);
      });

      // Each entry keeps the implementation registered in Initialize and attaches a Sleipner cache
      // setting with the CacheFor value shown.
      ObjectFactory.Configure(x => {
        x.For<IScribbleService>()
          .Sleipner(
          config => config.DefaultIs<IScribbleService>().CacheFor(15));

        // 60 * 60 = 3600; BubbleExceptionsWhenStale appears only here and on the two article
        // wrapper services.
        x.For<ICandidateService>()
          .Sleipner(
          config =>
          config.DefaultIs<ICandidateService>()
            .CacheFor(60 * 60)
            .BubbleExceptionsWhenStale());

        x.For<IArticleWrapperService>()
          .Sleipner(
          config =>
          config.DefaultIs<IArticleWrapperService>().CacheFor(600).BubbleExceptionsWhenStale());

        // The value comes from ArticleBodyCacheTime and is 0 when that setting could not be
        // parsed.
        x.For<IPartialArticleWrapperService>()
          .Sleipner(
          config =>
          config.DefaultIs<IPartialArticleWrapperService>().CacheFor(articleBodyCacheTime).BubbleExceptionsWhenStale());

        x.For<IMimerService>()
          .Sleipner(
          config => config.DefaultIs<IMimerService>().CacheFor(120));

        x.For<IPartialRawXmlService>()
          .Sleipner(
          config => config.DefaultIs<IPartialRawXmlService>().CacheFor(articleBodyCacheTime));

        // 120 * 2 = 240.
        x.For<ILivePageService>()
          .Sleipner(
          config => config.DefaultIs<ILivePageService>().CacheFor(120 * 2));

        // 5 * 60 = 300, the same value used for constituencies and HTML resources.
        x.For<IResultsService>()
          .Sleipner(
          config => config.DefaultIs<IResultsService>().CacheFor(5 * 60));

        x.For<IConstituencyService>()
          .Sleipner(
          config => config.DefaultIs<IConstituencyService>().CacheFor(5 * 60));

        x.For<IHtmlResourceService>()
          .Sleipner(
            config => {
              config.DefaultIs<IHtmlResourceService>().CacheFor(5 * 60);
            });

        // 10 * 60 = 600, shared with media configuration.
        x.For<IPsdbService>()
          .Sleipner(
            config => {
              config.DefaultIs<IPsdbService>().CacheFor(10 * 60);
            });

        x.For<IMediaConfigurationService>()
          .Sleipner(
            config => {
              config.DefaultIs<IMediaConfigurationService>().CacheFor(10 * 60);
            });

        // 2 * 60 = 120, shared with share stats.
        x.For<IConfigurationService>()
          .Sleipner(config => {
            config.DefaultIs<IConfigurationService>().CacheFor(2 * 60);
          });

        x.For<IShareStatsRepository>()
          .Sleipner(config => {
            config.DefaultIs<IShareStatsRepository>().CacheFor(2 * 60);
          });
      });

      // This is the same static container ObjectFactory uses, so code that resolves through
      // ObjectFactory sees these registrations too.
      return ObjectFactory.Container;
    }
  }
}
