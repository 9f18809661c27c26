/*
 * At application start, builds the container once and installs resolvers over it for both MVC and
 * Web API, so both frameworks resolve from the same registrations.
 */
using System.Web.Http;
using StructureMap;
using System.Web.Mvc;
using EVVEVAN.FV2016.IoC.DependencyResolution;
using WebActivator;

[assembly: PreApplicationStartMethod(typeof(EVVEVAN.FV2016.IoC.StructuremapMvc), "Start")]

namespace EVVEVAN.FV2016.IoC
{
    public static class StructuremapMvc
    {
        /// <summary>
        /// The assembly attribute above makes WebActivator call this before the application starts.
        /// </summary>
        public static void Start()
        {
            IContainer container = DependencyResolution.IoC.Initialize();
            DependencyResolver.SetResolver(new StructureMapDependencyResolver(container));
            GlobalConfiguration.Configuration.DependencyResolver = new StructureMapDependencyResolver(container);
        }
    }
}
