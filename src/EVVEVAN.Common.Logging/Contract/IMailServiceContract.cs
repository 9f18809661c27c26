using System.ServiceModel;
using System.Net.Security;
using System.Security.Permissions;

namespace EVVEVAN.Common.Logging.Domain
{
    /// <summary>
    /// Interface ContractInterface
    /// </summary>
    [ServiceContract(ProtectionLevel = ProtectionLevel.None)]
    public interface IMailServiceContract
    {
        /// <summary>
        /// Sends the log entry as a mail
        /// </summary>
        /// <param name="logDataContract">LogData object</param>
        [OperationContract(IsOneWay = true)]
        void SendMail(LogDataContract logDataContract);
    }
}
