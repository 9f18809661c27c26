/*
 * Implements IPsdbRepository and IPsdbService, with one class for each.
 */
using EVVEVAN.Redesign.PsdbService.Service.Contract;

namespace EVVEVAN.Redesign.PsdbService.Service
{
    public class PsdbRepository : IPsdbRepository
    {
    }

    public class PsdbService : IPsdbService
    {
    }
}
