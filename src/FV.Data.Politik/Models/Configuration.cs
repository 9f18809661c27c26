/*
 * Holds one configuration entry, filled by Dapper from the Id and Value columns.
 */
namespace EVVEVAN.FV2016.Data.Politik.Models
{
    public class Configuration
    {
        public string Id { get; set; }
        public string Value { get; set; }
    }
}
