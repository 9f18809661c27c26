/*
 * Declares the PSDB repository and service interfaces, one each.
 */
namespace EVVEVAN.Redesign.PsdbService.Service.Contract
{
    public interface IPsdbRepository
    {
    }

    public interface IPsdbService
    {
    }
}
