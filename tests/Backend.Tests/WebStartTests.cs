/*
 * Runs the assembly's WebActivator pre-start methods by hand, as ASP.NET does before the
 * application starts, then checks the MVC and Web API resolvers those methods install. One test
 * maps each repository interface to its concrete type. The other serves one share response from a
 * local HttpListener and checks that the same answer comes back after the listener is closed.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Mvc;
using EVVEVAN.FV2016.Data.Politik;
using EVVEVAN.FV2016.Data.Results;
using EVVEVAN.FV2016.IoC;
using EVVEVAN.Redesign.Data.Services.Share.Repository.Contract;
using Xunit;

namespace EVVEVAN.Backend.Tests
{
    public class WebStartTests
    {
        private static void StartAsAspNetDoes()
        {
            // Every PreApplicationStartMethod attribute on the StructuremapMvc assembly is
            // invoked. Both tests do this, so the start methods can run more than once in a single
            // test run.
            var attributes = typeof(StructuremapMvc).Assembly.GetCustomAttributes(typeof(WebActivator.PreApplicationStartMethodAttribute), false);
            foreach (WebActivator.PreApplicationStartMethodAttribute attribute in attributes)
            {
                attribute.InvokeMethod();
            }
        }

        [Fact]
        public void StartSetsResolversThatResolveTheRepositories()
        {
            StartAsAspNetDoes();

            var webApi = GlobalConfiguration.Configuration.DependencyResolver;
            using (var scope = webApi.BeginScope())
            {
                // The MVC resolver, the global Web API resolver and a Web API scope must each
                // yield the same concrete type for all three interfaces.
                foreach (var resolve in new Func<Type, object>[] { DependencyResolver.Current.GetService, webApi.GetService, scope.GetService })
                {
                    Assert.IsType<ResultsRepository>(resolve(typeof(IResultsRepository)));
                    Assert.IsType<GeographyRepository>(resolve(typeof(IGeographyRepository)));
                    Assert.IsType<FVConfigurationRepository>(resolve(typeof(IFVConfigurationRepository)));
                }
                Assert.IsType<GeographyRepository>(scope.GetServices(typeof(IGeographyRepository)).Single());
            }
        }

        [Fact]
        public void ShareStatsRepositoryAnswersFromTheCacheOnceTheServiceIsGone()
        {
            StartAsAspNetDoes();
            var repository = (IShareStatsRepository)DependencyResolver.Current.GetService(typeof(IShareStatsRepository));
            // A fresh GUID in the base URL keeps this query distinct from any made earlier in the
            // same process.
            var baseUrl = "http://127.0.0.1/" + Guid.NewGuid() + "/";

            using (var service = new HttpListener())
            {
                service.Prefixes.Add(ConfigurationManager.AppSettings["ShareServiceUrl"]);
                service.Start();
                var answer = Task.Run(() =>
                {
                    // Answers exactly one request, with a single item whose URL lies under
                    // baseUrl, so any second request would get no reply.
                    var context = service.GetContext();
                    var body = Encoding.UTF8.GetBytes("[{\"Url\": \"" + baseUrl + "a\", \"Shares\": 3}]");
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                });

                Assert.Equal(3, repository.GetShareItems(baseUrl, new[] { "facebook" }, 24).Single().Shares);
                // Waiting rethrows any failure of the answering task and makes sure the response
                // is written before the listener is disposed.
                answer.Wait();
            }

            // The listener is disposed by now, so matching URL and share values show that the
            // repository answered without the service.
            var cached = repository.GetShareItems(baseUrl, new[] { "facebook" }, 24).Single();
            Assert.Equal(baseUrl + "a", cached.Url);
            Assert.Equal(3, cached.Shares);
        }
    }
}
