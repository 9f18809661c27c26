/*
 * Holds one municipality, with Ids linking it to both its constituency and its greater
 * constituency.
 */
namespace EVVEVAN.FV2016.Data.Politik.Models
{
    public class Municipality
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int GreaterConstituencyId { get; set; }

        public int ConstituencyId { get; set; }
    }
}
