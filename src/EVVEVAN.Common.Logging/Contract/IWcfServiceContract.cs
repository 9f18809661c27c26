using System.ServiceModel;
using System.Net.Security;
using System.Security.Permissions;

namespace EVVEVAN.Common.Logging.Domain
{
    /// <summary>
    /// Interface ContractInterface
    /// </summary>
    [ServiceContract(ProtectionLevel = ProtectionLevel.None)]
    public interface IWcfServiceContract
    {
        /// <summary>
        /// Implements callback endpoint
        /// </summary>
        /// <param name="logDataContract">LogData object</param>
        [OperationContract(IsOneWay = true)]
        void CallBackEndPoint(LogDataContract logDataContract);
    }
}
