using System.ServiceModel;
using System.Security.Permissions;

namespace EVVEVAN.Common.Logging.Domain
{
    /// <summary>
    /// ILogger Contracts
    /// </summary>
    [ServiceContract]
    public interface ILogger
    {
         /// <summary>
        /// Write the log information to the store
        /// </summary>
        /// <param name="logDataContract">Log contract system</param>
        /// <returns></returns>
        [OperationContract]
        ResponseStatus.Status Write(LogDataContract logDataContract);

        /// <summary>
        /// Implements Debug
        /// </summary>
        /// <param name="logDataContract">Log contract system</param>
        /// <returns></returns>
        [OperationContract]
        ResponseStatus.Status Debug(LogDataContract logDataContract);

        /// <summary>
        /// Implements Info
        /// </summary>
        /// <param name="logDataContract">Log contract system</param>
        /// <returns></returns>
        [OperationContract]
        ResponseStatus.Status Info(LogDataContract logDataContract);

        /// <summary>
        /// Implements Warning
        /// </summary>
        /// <param name="logDataContract">Log contract system</param>
        /// <returns></returns>
        [OperationContract]
        ResponseStatus.Status Warn(LogDataContract logDataContract);

        /// <summary>
        /// Implements Error
        /// </summary>
        /// <param name="logDataContract">Log contract system</param>
        /// <returns></returns>
        [OperationContract]
        ResponseStatus.Status Error(LogDataContract logDataContract);

        /// <summary>
        /// Implements Fatal
        /// </summary>
        /// <param name="logDataContract">Log contract system</param>
        /// <returns></returns>
        [OperationContract]
        ResponseStatus.Status Fatal(LogDataContract logDataContract);

        /// <summary>
        /// Operatore serves as a button for operator to call you and your manager
        /// </summary>
        /// <param name="logDataContract">Log contract system</param>
        /// <returns></returns>
        [OperationContract]
        ResponseStatus.Status Operator(LogDataContract logDataContract);

        /// <summary>
        /// Alarm serves as a button for operator to call you and your manager
        /// </summary>
        /// <param name="logDataContract">Log contract system</param>
        /// <returns></returns>
        [OperationContract]
        ResponseStatus.Status Alarm(LogDataContract logDataContract);

        /// <summary>
        /// Implements Email logger that sends a mail directly to an smtp server
        /// </summary>
        /// <param name="logDataContract">Log contract system</param>
        /// <returns></returns>
        [OperationContract]
        ResponseStatus.Status Mail(LogDataContract logDataContract);

        /// <summary>
        /// Implements method to write logs for debugging performance
        /// </summary>
        /// <param name="logDataContract">Log contract system</param>
        /// <returns></returns>
        [OperationContract]
        ResponseStatus.Status Trace(LogDataContract logDataContract);
    }
}
