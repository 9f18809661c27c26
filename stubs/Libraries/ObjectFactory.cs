// Stand-in for StructureMap 2's static ObjectFactory (StructureMap 4, which is served, no longer has it):
// Initialize, Configure, GetInstance<T> and Container over one StructureMap 4 container.
using System;

namespace StructureMap
{
    public static class ObjectFactory
    {
        private static IContainer _container = new Container();

        public static IContainer Container
        {
            get { return _container; }
        }

        public static void Initialize(Action<ConfigurationExpression> action)
        {
            _container = new Container(action);
        }

        public static void Configure(Action<ConfigurationExpression> action)
        {
            _container.Configure(action);
        }

        public static T GetInstance<T>()
        {
            return _container.GetInstance<T>();
        }
    }
}
