using System;
using System.Runtime.Serialization;

namespace EVVEVAN.Common.Logging.Domain
{
    /// <summary>
    /// LogEntryType
    /// </summary>
    [DataContract(Name = "LogEntryType", Namespace = "http://www.dr.dk/EVVEVAN/Common/Logging/Domain")]
    [Flags]
    public enum LogEntryType
    {
        /// <summary>
        /// Log as a single log entry
        /// </summary>
        [EnumMember]
        Log = 1,

        /// <summary>
        /// Start of a section i.e. function
        /// </summary>
        [EnumMember]
        SectionBegin = 2,

        /// <summary>
        /// End of a section
        /// </summary>
        [EnumMember]
        SectionEnd = 4
    }
}
