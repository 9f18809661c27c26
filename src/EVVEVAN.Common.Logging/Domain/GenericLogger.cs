using System;
using System.Net;

namespace EVVEVAN.Common.Logging.Domain
{
    /// <summary>
    /// GenericLogger
    /// </summary>
    public abstract class GenericLogger : ILogger
    {
        #region ILogger Members

        /// <summary>
        /// Compare log level in log object with the one in LogData object and make decisions accordingly
        /// </summary>
        /// <param name="logDataContract">The log data contract.</param>
        /// <returns></returns>
        protected virtual ResponseStatus.Status Run(LogDataContract logDataContract)
        {
            // Always succeeds without logging. Subclasses override this to do the actual sending.
            return ResponseStatus.Status.Success;
        }

        /// <summary>
        /// Alarm serves as a button for operator to call you and your manager
        /// </summary>
        /// <param name="logDataContract">Log contract object</param>
        /// <returns>Response status</returns>
        public ResponseStatus.Status Alarm(LogDataContract logDataContract)
        {
            var status = ResponseStatus.Status.Success;
            // The same pattern is used for each level: if the entry carries this level's flag, the
            // level is narrowed to that single flag for the send and then restored. Entries
            // without the flag return Success without sending.
            if ((logDataContract.LogLevel & LogLevel.Alarm) != 0)
            {
                LogLevel logLevel = logDataContract.LogLevel;
                logDataContract.LogLevel = LogLevel.Alarm;
                status = FetchIP(logDataContract);
                logDataContract.LogLevel = logLevel;
            }
            return status;
        }

        /// <summary>
        /// Implements Debug
        /// </summary>
        /// <param name="logDataContract">Log contract object</param>
        /// <returns>Response status</returns>
        public ResponseStatus.Status Debug(LogDataContract logDataContract)
        {
            var status = ResponseStatus.Status.Success;
            if ((logDataContract.LogLevel & LogLevel.Debug) != 0)
            {
                var logLevel = logDataContract.LogLevel;
                logDataContract.LogLevel = LogLevel.Debug;
                status = FetchIP(logDataContract);
                logDataContract.LogLevel = logLevel;
            }
            return status;
        }

        /// <summary>
        /// Implements Error
        /// </summary>
        /// <param name="logDataContract">Log contract object</param>
        /// <returns>Response status</returns>
        public ResponseStatus.Status Error(LogDataContract logDataContract)
        {
            var status = ResponseStatus.Status.Success;
            if ((logDataContract.LogLevel & LogLevel.Error) != 0)
            {
                var logLevel = logDataContract.LogLevel;
                logDataContract.LogLevel = LogLevel.Error;
                status = FetchIP(logDataContract);
                logDataContract.LogLevel = logLevel;
            }
            return status;
        }

        /// <summary>
        /// Implements Fatal
        /// </summary>
        /// <param name="logDataContract">Log contract object</param>
        /// <returns>Response status</returns>
        public ResponseStatus.Status Fatal(LogDataContract logDataContract)
        {
            var status = ResponseStatus.Status.Success;
            if ((logDataContract.LogLevel & LogLevel.Fatal) != 0)
            {
                var logLevel = logDataContract.LogLevel;
                logDataContract.LogLevel = LogLevel.Fatal;
                status = FetchIP(logDataContract);
                logDataContract.LogLevel = logLevel;
            }
            return status;
        }

        /// <summary>
        /// Implements Information
        /// </summary>
        /// <param name="logDataContract">Log contract object</param>
        /// <returns>Response status</returns>
        public ResponseStatus.Status Info(LogDataContract logDataContract)
        {
            var status = ResponseStatus.Status.Success;
            if ((logDataContract.LogLevel & LogLevel.Information) != 0)
            {
                var logLevel = logDataContract.LogLevel;
                logDataContract.LogLevel = LogLevel.Information;
                status = FetchIP(logDataContract);
                logDataContract.LogLevel = logLevel;
            }
            return status;
        }

        /// <summary>
        /// Implements Mail logger that sends a mail directly or spools the message to a queue
        /// </summary>
        /// <param name="logDataContract">Log contract object</param>
        /// <returns>Response status</returns>
        public ResponseStatus.Status Mail(LogDataContract logDataContract)
        {
           // Mail and Operator check the destination flags, not the level, and leave the level
           // unchanged.
           return (logDataContract.LogDestinationType & LogDestinationType.Mail) != 0 ? FetchIP(logDataContract) : ResponseStatus.Status.Success;
        }

        /// <summary>
        /// Operator serves as a button for operator to call you and your manager
        /// </summary>
        /// <param name="logDataContract">Log contract object</param>
        /// <returns>Response status</returns>
        public ResponseStatus.Status Operator(LogDataContract logDataContract)
        {
            return (logDataContract.LogDestinationType & LogDestinationType.Operator) != 0 ? FetchIP(logDataContract) : ResponseStatus.Status.Success;
        }

        /// <summary>
        /// Implements Warning
        /// </summary>
        /// <param name="logDataContract">Log contract object</param>
        /// <returns>Response status</returns>
        public ResponseStatus.Status Warn(LogDataContract logDataContract)
        {
            var status = ResponseStatus.Status.Success;
            if ((logDataContract.LogLevel & LogLevel.Warning) != 0)
            {
                var logLevel = logDataContract.LogLevel;
                logDataContract.LogLevel = LogLevel.Warning;
                status = FetchIP(logDataContract);
                logDataContract.LogLevel = logLevel;
            }
            return status;
        }

        /// <summary>
        /// Write the log information to the store
        /// </summary>
        /// <param name="logDataContract">LogDataContract</param>
        public ResponseStatus.Status Write(LogDataContract logDataContract)
        {
            // Sends with no level or destination check here. Any filtering is left to Run.
            return FetchIP(logDataContract);
        }

        /// <summary>
        /// Implements Trace
        /// </summary>
        /// <param name="logDataContract">Log contract object</param>
        /// <returns>Response status</returns>
        public ResponseStatus.Status Trace(LogDataContract logDataContract)
        {
           var status = ResponseStatus.Status.Success;
           if ((logDataContract.LogLevel & LogLevel.Trace) != 0)
           {
               LogLevel logLevel = logDataContract.LogLevel;
               logDataContract.LogLevel = LogLevel.Trace;
               status = FetchIP(logDataContract);
               logDataContract.LogLevel = logLevel;
           }
           return status;
        }

        #endregion

        private ResponseStatus.Status FetchIP(LogDataContract logDataContract)
        {

            // Entries already marked as queued keep their ClientIP and skip the DNS lookup.
            if (logDataContract.IsQueued)
            {
                return Run(logDataContract);
            }
          
            // Every call that reaches this point does a DNS lookup for the local host.
            IPAddress[] ip = Dns.GetHostAddresses(Dns.GetHostName());
            logDataContract.ClientIP = "";
            foreach (IPAddress ipAddress in ip)
            {
                logDataContract.ClientIP = logDataContract.ClientIP + ipAddress.ToString();
                if(!ReferenceEquals(ipAddress, ip[ip.Length - 1])) { logDataContract.ClientIP += ";"; }
            }
            // Run in Logger sets this back to true before the entry is sent.
            logDataContract.IsQueued = false;
            return Run(logDataContract);
        }

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public virtual void Dispose()
        {
        }
        #endregion
     }
}
