// Stand-in for AutoMapper's IMappingEngine and Mapper.Engine (the served AutoMapper 8+ lacks them).
// The web application registers the engine and maps nothing through it.
namespace AutoMapper
{
    public interface IMappingEngine
    {
    }

    public static class Mapper
    {
        private static readonly IMappingEngine MappingEngine = new MappingEngineStandIn();

        public static IMappingEngine Engine
        {
            get { return MappingEngine; }
        }

        private class MappingEngineStandIn : IMappingEngine
        {
        }
    }
}
