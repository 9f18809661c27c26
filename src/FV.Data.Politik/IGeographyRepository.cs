/*
 * Contract for fetching the full lists of constituencies and greater constituencies, taking no
 * filter parameters.
 */
using System.Collections.Generic;
using EVVEVAN.FV2016.Data.Politik.Models;

namespace EVVEVAN.FV2016.Data.Politik
{
    public interface IGeographyRepository
    {
        IEnumerable<Constituency> GetConstituencies();

        IEnumerable<GreaterConstituency> GetGreaterConstituencies();
    }
}
