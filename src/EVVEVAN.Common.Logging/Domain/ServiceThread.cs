using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Text;

namespace EVVEVAN.Common.Logging.Domain
{
    /// <summary>
    /// Description: ServiceThread
    /// </summary>
    public class ServiceThread
    {
        /// <summary>
        /// The stopwatch is created but not started, so it reads zero until Start is called.
        /// </summary>
        public Stopwatch _Stopwatch = new Stopwatch();

        /// <summary>
        /// Output to user
        /// </summary>
        protected StringBuilder OutputData = new StringBuilder();

        /// <summary>
        /// ThreadID stays 0 and both status flags stay false.
        /// </summary>
        public ServiceThread()
        {
        }

        /// <summary>
        /// TaskID and TraceCount stay 0. StartedDateTime stays default(DateTime) until set.
        /// UrlBytes, Client and TaskStatus stay null until set.
        /// </summary>
        public ServiceThread(int threadID)
        {
            ThreadID = threadID;
            IsActive = false;
            IsFinished = false;
        }

        /// <summary>
        /// Description: Result
        /// </summary>
        public bool IsFinished { get; set; }

        /// <summary>
        /// Count of trace messages
        /// </summary>
        public int TraceCount { get; set; }

        /// <summary>
        /// Udaterede URL-bytes
        /// </summary>
        public byte[] UrlBytes;

        /// <summary>
        /// Description: TaskId
        /// </summary>
        public int TaskID { get; set; }

        /// <summary>
        /// Description: Socket
        /// </summary>
        protected Socket ClientSocket { get; set; }

        /// <summary>
        /// Description: TcpClient
        /// </summary>
        public TcpClient Client { get; set; }

        /// <summary>
        /// Description: Started
        /// </summary>
        public DateTime StartedDateTime { get; set; }

        /// <summary>
        /// Description: SourceThreadId
        /// </summary>
        public int ThreadID { get; set; }

        /// <summary>
        /// Description: Kb received
        /// </summary>
        protected long InputLength { get; set; }

        /// <summary>
        /// Description: Active status
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Description: Status
        /// </summary>
        public string TaskStatus { get; set; }
    }
}
