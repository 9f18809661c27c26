using System;

namespace EVVEVAN.Common.Logging.Domain
{
    /// <summary>
    /// ResponseStatus
    /// </summary>
    public static class ResponseStatus
    {
        /// <summary>
        /// Status
        /// </summary>
        public enum Status
        {
            /// <summary>
            /// Success
            /// </summary>
            Success = 0,

            /// <summary>
            /// Generic Exception
            /// </summary>
            UnhandledException = 10112
        }
    }
}
