/*
 * Filters, throttles and forwards log entries. Run checks an entry's level and destination flags
 * against the logger's own and counts it in a one-minute window shared under a lock. It then trims
 * the entry's destinations to those the logger handles, optionally echoes it to the console, and
 * sends it to the configured server through LoggingQueue. The static helpers turn SocketException,
 * IOException, SqlException or any Exception into a LogApplicationException, and
 * MakeExceptionString renders one as text for the console path. Each constructor fixes level,
 * destinations, per-minute cap and server; afterwards only the counters change.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using EVVEVAN.Common.Logging.Domain;
using static EVVEVAN.Common.Logging.Domain.ResponseStatus;

namespace EVVEVAN.Common.Logging.Client
{
    public class Logger : GenericLogger
    {
        #region define

        /// <summary>
        /// Cap used when no cap is given; a zero or negative argument also falls back to it.
        /// </summary>
        private const int DefaultMaxLogsEveryMinuts = 10;
        private readonly int _maxLogsEveryMinuts;
        /// <summary>
        /// Times the current one-minute counting window; it is first started by the first Run call
        /// that passes the level and destination filter, not by a constructor.
        /// </summary>
        private readonly Stopwatch _stopWatch;
        /// <summary>
        /// Guards the stopwatch and the counter properties so concurrent Run calls update them one
        /// at a time.
        /// </summary>
        private readonly object _lockObject;

        /// <summary>
        /// Target host for SendLogData; every constructor overwrites this initializer.
        /// </summary>
        private readonly string _server = "localhost";
        /// <summary>
        /// Computed once when the type is initialized, by a DNS lookup of this host; used when no
        /// server argument is given, or when it is null or empty.
        /// </summary>
        private static readonly string Server = GetEndPointAddress();

        #endregion

        #region constructors

        /// <summary>
        /// Defaults: DrSystemLog destination, Debug level, a cap of 10 per minute, and the server
        /// from Server.
        /// </summary>
        public Logger()
        {
            _stopWatch = new Stopwatch();
            _lockObject = new object();

            CurrentLogDestinationType = LogDestinationType.DrSystemLog;
            CurrentLogLevel = LogLevel.Debug;
            _maxLogsEveryMinuts = DefaultMaxLogsEveryMinuts;
            _server = Server;
        }

        public Logger(LogLevel loglevel)
        {
            _stopWatch = new Stopwatch();
            _lockObject = new object();

            CurrentLogDestinationType = LogDestinationType.DrSystemLog;
            CurrentLogLevel = loglevel;
            _maxLogsEveryMinuts = DefaultMaxLogsEveryMinuts;
            _server = Server;
        }

        public Logger(LogDestinationType currrentLogDestinationType)
        {
            _stopWatch = new Stopwatch();
            _lockObject = new object();

            CurrentLogDestinationType = currrentLogDestinationType;
            CurrentLogLevel = LogLevel.Debug;
            _maxLogsEveryMinuts = DefaultMaxLogsEveryMinuts;
            _server = Server;
        }

        public Logger(LogDestinationType currrentLogDestinationType, LogLevel loglevel)
        {
            _stopWatch = new Stopwatch();
            _lockObject = new object();

            CurrentLogDestinationType = currrentLogDestinationType;
            CurrentLogLevel = loglevel;
            _maxLogsEveryMinuts = DefaultMaxLogsEveryMinuts;
            _server = Server;
        }

        /// <summary>
        /// A cap of 0 or less is replaced by the default 10, so passing 0 does not switch
        /// throttling off.
        /// </summary>
        public Logger(LogDestinationType currrentLogDestinationType, LogLevel loglevel, int maxLogsEveryMinuts)
        {
            _stopWatch = new Stopwatch();
            _lockObject = new object();

            CurrentLogDestinationType = currrentLogDestinationType;
            CurrentLogLevel = loglevel;
            _maxLogsEveryMinuts = maxLogsEveryMinuts > 0 ? maxLogsEveryMinuts : DefaultMaxLogsEveryMinuts;
            _server = Server;
        }

        public Logger(LogDestinationType currrentLogDestinationType, LogLevel loglevel, string server)
        {
            _stopWatch = new Stopwatch();
            _lockObject = new object();

            CurrentLogDestinationType = currrentLogDestinationType;
            CurrentLogLevel = loglevel;
            // Null or empty falls back to the static Server value.
            _server = string.IsNullOrEmpty(server) ? Server : server;

            _maxLogsEveryMinuts = DefaultMaxLogsEveryMinuts;
        }

        public Logger(LogDestinationType currrentLogDestinationType, LogLevel loglevel, string server, int maxLogsEveryMinuts)
        {
            _stopWatch = new Stopwatch();
            _lockObject = new object();

            CurrentLogDestinationType = currrentLogDestinationType;
            CurrentLogLevel = loglevel;
            _server = string.IsNullOrEmpty(server) ? Server : server;
            // Sets the default first and overwrites it only for a positive cap, the same rule as
            // the other constructors.
            _maxLogsEveryMinuts = DefaultMaxLogsEveryMinuts;
            if (maxLogsEveryMinuts <= 0)
                return;

            _maxLogsEveryMinuts = maxLogsEveryMinuts;
        }

        #endregion

        #region properties

        public LogLevel CurrentLogLevel { get; private set; }
        public LogDestinationType CurrentLogDestinationType { get; private set; }
        /// <summary>
        /// Set to 100000 when the stopwatch is first started and raised by one for each counted
        /// entry, including entries later dropped by the cap.
        /// </summary>
        public int SequenseNo { get; private set; }
        /// <summary>
        /// Entries counted in the current window; reset to 0 when a Run call finds more than 60000
        /// ms elapsed.
        /// </summary>
        public int CurrentLogsEveryMinuts { get; private set; }
        /// <summary>
        /// Incremented and reset together with CurrentLogsEveryMinuts on each counted entry.
        /// </summary>
        public int CurrentExceptionEveryMinuts { get; private set; }

        #endregion

        #region methods

        /// <summary>
        /// runs logdatacontract and sends it to the queue
        /// </summary>
        /// <param name="logDataContract"></param>
        /// <returns></returns>
        protected override Status Run(LogDataContract logDataContract)
        {
            bool valid = true;

            // A null entry throws rather than returning a status.
            if (logDataContract == null)
            {
                throw new NullReferenceException("LogDataContrat is missing");
            }

            // Level and destination are both used as bit flags. Unless the entry shares at least
            // one level bit and one destination bit with this logger, it returns Success without
            // being counted or sent.
            if ((CurrentLogLevel & logDataContract.LogLevel) == 0 ||
                (CurrentLogDestinationType & logDataContract.LogDestinationType) == 0)
            {
                return Status.Success;
            }

            lock (_lockObject)
            {
                // Only the first passing call finds the stopwatch stopped; it seeds the counters
                // and starts the window.
                if (_stopWatch.IsRunning == false)
                {
                    SequenseNo = 100000;
                    CurrentLogsEveryMinuts = 0;
                    CurrentExceptionEveryMinuts = 0;
                    _stopWatch.Restart();
                }
            }

            lock (_lockObject)
            {
                // The window resets only when a call arrives after it has expired, so after a
                // quiet spell longer than a minute the next call starts a fresh count.
                if (_stopWatch.ElapsedMilliseconds > 60000) //1 min
                {
                    _stopWatch.Restart();
                    CurrentLogsEveryMinuts = 0;
                    CurrentExceptionEveryMinuts = 0;
                }

                CurrentLogsEveryMinuts++;
                CurrentExceptionEveryMinuts++;
                SequenseNo++;

                // Example with the default cap of 10: calls 1 to 10 in a window pass, and the 11th
                // and later get valid = false until the window resets.
                if (CurrentLogsEveryMinuts > _maxLogsEveryMinuts)
                {
                    valid = false;
                }

            }

            // Throttled entries are dropped but still reported as Success.
            if (!valid)
            {
                return Status.Success;
            }

            //flag that its from queue
            logDataContract.IsQueued = true;

            //remove flags that already got logged
            logDataContract.LogDestinationType = logDataContract.LogDestinationType & ~(CurrentLogDestinationType ^ logDataContract.LogDestinationType);

            // The mask above reduces the entry's destinations to those it shares with the logger.
            // For logger bits 011 and entry bits 110, the XOR is 101 and its complement keeps 010,
            // so only 010 remains. If Console survives, the entry is written locally before being
            // sent.
            if ((logDataContract.LogDestinationType & LogDestinationType.Console) > 0)
            {
                LoggerConsole(logDataContract);
            }

            // Serialization and the TCP send run outside the lock; SendLogData either returns
            // Success or throws, so send failures reach the caller as exceptions.
            return LoggingQueue.SendLogData(LoggingQueue.Serialize(logDataContract), _server);
        }

        /// <summary>
        /// Walks the host's addresses, skipping any with one byte or fewer, and returns "localhost"
        /// on a match; every path, including a host with no addresses, returns "localhost".
        /// </summary>
        private static string GetEndPointAddress()
        {
            var iPAddresses = Dns.GetHostAddresses(Dns.GetHostName());
            foreach (IPAddress iPAddress in iPAddresses)
            {
                var addressBytes = iPAddress.GetAddressBytes();
                if (addressBytes.Length <= 1)
                    continue;

                // local
                if (addressBytes[0] <= 10 || addressBytes[0] == 127 || (addressBytes[0] == 172 && addressBytes[1] == 19))
                    return "localhost";
            }

            return "localhost";
        }

        /// <summary>
        /// Extract information from SocketException 
        /// </summary>
        /// <param name="socketException"></param>
        /// <returns></returns>
        public static LogApplicationException ExtractSocketException(SocketException socketException)
        {
            // Copies the message, inner message, error codes and call-site data into a new record
            // stamped with local time; any exception while building it, including one from a null
            // argument, yields null instead.
            LogApplicationException lae;
            try
            {
                lae = new LogApplicationException
                {
                    Message = socketException.Message,
                    ExceptionDescription = socketException.InnerException == null
                        ? ""
                        : socketException.InnerException.Message,
                    ExceptionNumber = socketException.ErrorCode,
                    AssemblyName = Assembly.GetExecutingAssembly().FullName,
                    CurrentDateTime = DateTime.Now,
                    MachineName = Dns.GetHostName(),
                    ExceptionType = socketException.NativeErrorCode.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    MessageId = socketException.SocketErrorCode.ToString(),
                    Source = socketException.Source,
                    StackTrace = socketException.StackTrace
                };
            }
            catch (Exception)
            {
                return null;
            }

            return lae;
        }

        /// <summary>
        /// Extract information from IOException 
        /// </summary>
        /// <param name="ioException"></param>
        /// <returns></returns>
        public static LogApplicationException ExtractIoException(IOException ioException)
        {
            try
            {
                // Same shape as the socket version but with ExceptionNumber -1, an empty
                // ExceptionType, no MessageId and a UTC timestamp; any failure returns null.
                var lae = new LogApplicationException
                {
                    Message = ioException.Message,
                    ExceptionDescription = ioException.InnerException == null
                        ? ""
                        : ioException.InnerException.Message,
                    ExceptionNumber = -1,
                    AssemblyName = Assembly.GetExecutingAssembly().FullName,
                    CurrentDateTime = DateTime.UtcNow,
                    MachineName = Dns.GetHostName(),
                    ExceptionType = "",
                    Source = ioException.Source,
                    StackTrace = ioException.StackTrace
                };
                return lae;
            }
            catch (Exception)
            {
                return null;
            }
        }


        /// <summary>
        /// Extract info from SqlException
        /// </summary>
        /// <param name="sqlException"></param>
        /// <returns></returns>
        public static LogApplicationException ExtractSqlException(System.Data.SqlClient.SqlException sqlException)
        {
            try
            {
                // Builds one line per SqlError, each ending in an HTML break plus CRLF, so the
                // message holds every error in the collection, in order.
                var sb = new StringBuilder();
                var errors = sqlException.Errors;
                foreach (System.Data.SqlClient.SqlError sqlError in errors)
                {
                    sb.Append(string.Format("{0} at line {1} : {2} - {3} - {4} -  {5}   <br/>\r\n",
                        sqlError.Procedure, sqlError.LineNumber, sqlError.Message, sqlError.Source, sqlError.Server,
                        sqlError.Number));

                }

                // ExceptionType records the error count, for example "count = 2 errors", MessageId
                // repeats Number as invariant-culture text, and the timestamp is UTC.
                var lae = new LogApplicationException
                {
                    Message = sb.ToString(),
                    ExceptionDescription = sqlException.InnerException == null ? "" : sqlException.InnerException.Message,
                    ExceptionNumber = sqlException.Number,
                    AssemblyName = Assembly.GetExecutingAssembly().FullName,
                    CurrentDateTime = DateTime.UtcNow,
                    MachineName = Dns.GetHostName(),
                    Source = sqlException.Source,
                    ExceptionType = string.Format("count = {0} errors", errors.Count),
                    MessageId = sqlException.Number.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    StackTrace = sqlException.StackTrace
                };
                return lae;

            }
            catch (Exception)
            {
                return null;
            }
        }


        /// <summary>
        /// Extract general information from Exception 
        /// </summary>
        /// <param name="exception"></param>
        /// <returns></returns>
        public static LogApplicationException ExtractException(Exception exception)
        {
            // InnerException is read before any validation, so a null argument throws
            // NullReferenceException here instead of the message in UpdateLogApplicationException.
            var lae = new LogApplicationException
            {
                ExceptionDescription = exception.InnerException == null ? "" : exception.InnerException.Message,
                ExceptionNumber = -1
            };

            return UpdateLogApplicationException(exception, lae);
        }

        /// <summary>
        /// Fills the message, local timestamp, source, stack trace, assembly and host name into the
        /// given record, creating one if it is null; other fields such as ExceptionNumber are left
        /// as they are.
        /// </summary>
        public static LogApplicationException UpdateLogApplicationException(Exception exception,
            LogApplicationException logApplicationException)
        {
            if (logApplicationException == null)
            {
                logApplicationException = new LogApplicationException();
            }

            if (exception == null)
            {
                // A null exception is an error here, unlike a null record.
                throw new NullReferenceException("exception missing");
            }

            try
            {
                logApplicationException.Message = exception.Message;
                logApplicationException.CurrentDateTime = DateTime.Now;
                logApplicationException.Source = exception.Source;
                logApplicationException.StackTrace = exception.StackTrace;

                logApplicationException.AssemblyName = Assembly.GetExecutingAssembly().FullName;
                logApplicationException.MachineName = Dns.GetHostName();

            }
            catch (Exception ex)
            {
                // Failures while filling the record, such as the DNS host-name lookup, are
                // rethrown wrapped with their message and stack trace.
                throw new Exception(string.Format("Error in Logger msg: {0} stacktrace: {1} ", ex.Message, ex.StackTrace), ex);
            }
            return logApplicationException;
        }

        /// <summary>
        /// Logger that just logs to the output Console
        /// </summary>
        /// <param name="logDataContract"></param>
        /// <returns></returns>
        static Status LoggerConsole(LogDataContract logDataContract)
        {
            // Stays null when there is neither an exception record nor a message, so only the
            // level is printed.
            string text = null;

            try
            {
                if (logDataContract == null)
                {
                    throw new NullReferenceException("LogDataContract missing");
                }

                if (logDataContract.LogApplicationException != null)
                {
                    // An exception record takes precedence over timing, and the message is
                    // prefixed to the formatted record.
                    text = logDataContract.Message + " " + MakeExceptionString(logDataContract.LogApplicationException);
                }
                else if (string.IsNullOrEmpty(logDataContract.Message) == false)
                {
                    // ElapsedTicks is divided by 10 and labelled µs; for example, 25000 ticks
                    // prints Elapsed=2500 µs.
                    text = string.Format("{0} - Elapsed={1} µs", logDataContract.Message, logDataContract.ElapsedTicks / 10);
                }

                Console.WriteLine(" [{0}] {1} ", logDataContract.LogLevel, text);
                return Status.Success;
            }
            catch (Exception ex)
            {
                // Any failure, including a null entry, is rethrown wrapped with its message and
                // stack trace.
                throw new Exception(string.Format("Error in Logger msg: {0} stacktrace: {1} ", ex.Message, ex.StackTrace), ex);
            }
        }

        /// <summary>
        /// Makes a readable string from LogApplicationException
        /// </summary>
        /// <param name="lae"></param>
        /// <returns></returns>
        public static string MakeExceptionString(LogApplicationException lae)
        {
            try
            {
                // Output is wrapped in <pre> tags with CRLF line breaks; null string fields become
                // empty text, and the date uses yyyy-MM-dd HH:mm:ss.
                var sb = new StringBuilder("<pre>");
                sb.Append(string.Format(
                    "\r\nMessage: {0}\r\nCurrentDateTime: {1}\r\nExceptionDescription: {2}\r\nExceptionNumber: {3}\r\nExceptionType: {4}\r\nMachineName: {5}\r\nMessageId: {6}\r\nSource: {7}\r\nAssemblyName: {8}\r\n\r\n",
                    lae.Message ?? "",
                    lae.CurrentDateTime.ToString("yyyy-MM-dd HH:mm:ss"),
                    lae.ExceptionDescription ?? "",
                    lae.ExceptionNumber,
                    lae.ExceptionType ?? "",
                    lae.MachineName ?? "",
                    lae.MessageId,
                    lae.Source ?? "",
                    lae.AssemblyName ?? ""));
                sb.Append("\r\n");
                sb.Append(string.Format("\r\n\r\nStack Trace: \r\n{0}</pre>", lae.StackTrace));
                return sb.ToString();
            }
            catch (Exception ex)
            {
                // Formatting errors, including those from a null record, return the error message
                // as the result instead of throwing.
                return ex.Message;
            }
        }

        #endregion
    }
}
