using System;
using System.Runtime.Serialization;

namespace EVVEVAN.Common.Logging.Domain
{
    /// <summary>
    /// Enum LogLevel
    /// </summary>
    /// <remarks>
    /// Use the Alarm level to call the operator and wake him up at night
    /// </remarks>
    [DataContract(Name = "LogLevel", Namespace = "http://www.dr.dk/EVVEVAN/Common/Logging/Domain")]
    [Flags]
    public enum LogLevel
    {
        /// <summary>
        /// None
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// Debug
        /// </summary>
        [EnumMember]
        Debug = 1,

        /// <summary>
        /// Information
        /// </summary>
        [EnumMember]
        Information = 2,

        /// <summary>
        /// Warning
        /// </summary>
        [EnumMember]
        Warning = 4,

        /// <summary>
        /// Error
        /// </summary>
        [EnumMember]
        Error = 8,

        /// <summary>
        /// Fatal
        /// </summary>
        [EnumMember]
        Fatal = 16,

        /// <summary>
        /// Alarm
        /// </summary>
        [EnumMember]
        Alarm = 32,

        /// <summary>
        /// Security FailureAudit
        /// </summary>
        [EnumMember]
        FailureAudit = 64,

        /// <summary>
        /// Security Success Audit
        /// </summary>
        [EnumMember]
        SuccessAudit = 128,

        /// <summary>
        /// Break glass message - use only when something needs urgent attention
        /// </summary>
        [EnumMember]
        Operator = 256, // Breaking news

        /// <summary>
        /// Trace for logging entry and exit to functions/methods
        /// </summary>
        [EnumMember]
        Trace = 512,

        /// <summary>
        /// All
        /// </summary>
        [EnumMember]
        All = Fatal    |
              Error    | 
              Warning  |
              Information | 
              Debug | Trace | Operator |
              Alarm | FailureAudit | SuccessAudit
    }
}
