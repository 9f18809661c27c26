/*
 * Holds one constituency as filled by Dapper, linked to its parent greater constituency through
 * GreaterConstituencyId.
 */
namespace EVVEVAN.FV2016.Data.Politik.Models
{
    public class Constituency
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Slug { get; set; }

        public int AltingetId { get; set; }

        public int GreaterConstituencyId { get; set; }
    }
}
