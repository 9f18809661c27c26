/*
 * Contract for reading one configuration entry by id and writing its value back.
 */
using EVVEVAN.FV2016.Data.Politik.Models;

namespace EVVEVAN.FV2016.Data.Politik
{
    public interface IFVConfigurationRepository
    {

        Configuration Get(string id);

        void Update(Configuration configuration);
    }
}
