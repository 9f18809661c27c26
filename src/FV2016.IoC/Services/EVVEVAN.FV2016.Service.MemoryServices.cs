/*
 * Implements IMemoryConstituencyService with the class MemoryConstituencyService.
 */
using EVVEVAN.FV2016.Service.Interfaces;

namespace EVVEVAN.FV2016.Service.MemoryServices
{
    public class MemoryConstituencyService : IMemoryConstituencyService
    {
    }
}
