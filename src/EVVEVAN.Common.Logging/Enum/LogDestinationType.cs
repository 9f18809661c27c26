using System;
using System.Runtime.Serialization;

namespace EVVEVAN.Common.Logging.Domain
{
    /// <summary>
    /// LogDestination
    /// </summary>
    [Flags]
    [DataContract(Name = "LogDestinationType", Namespace = "http://www.dr.dk/EVVEVAN/Common/Logging/Domain")]
    public enum LogDestinationType
    {
        /// <summary>
        /// Windows Event Log
        /// </summary>
        [EnumMember]
        EventLog = 1,

        /// <summary>
        /// Destination is EVVEVAN Asynchronous logging system
        /// </summary>
        [EnumMember]
        DrSystemLog = 2,

        /// <summary>
        /// FileSystem Log
        /// </summary>
        [EnumMember]
        FileSystem = 4,

        /// <summary>
        /// Wcf callback endpoint
        /// </summary>
        [EnumMember]
        WcfCallBack = 8,

        /// <summary>
        /// Destination is EVVEVAN Drift Websystem User Interface
        /// </summary>
        [EnumMember]
        DrDrift = 16,

        /// <summary>
        /// Highvolume trace system
        /// </summary>
        [EnumMember]
        HighVolume = 32,

        /// <summary>
        /// Normal volume log system
        /// </summary>
        [EnumMember]
        NormalVolume = 64,

        /// <summary>
        /// Low volume logging system
        /// </summary>
        [EnumMember]
        LowVolume = 128,

        /// <summary>
        /// Destination is Email directly through an smtp server
        /// </summary>
        [EnumMember]
        Mail = 256,

        /// <summary>
        /// Destination is Sms Queue
        /// </summary>
        [EnumMember]
        Sms = 512,

        /// <summary>
        /// Destination is Console
        /// </summary>
        [EnumMember]
        Console = 1024,
        
        /// <summary>
        /// Operator zone
        /// </summary>
        [EnumMember]
        Operator = 4096,

        /// <summary>
        /// Destination is trace log system
        /// </summary>
        [EnumMember]
        TraceLog = 8192,

        /// <summary>
        /// Destination is DrSystemLog
        /// </summary>
        [EnumMember]
        LowLevel = DrSystemLog,

        /// <summary>
        /// Destination is combination of EventLog, DrSystemLog
        /// </summary>
        [EnumMember]
        NormalLevel = EventLog | DrSystemLog,

        /// <summary>
        /// Destination is combination of EventLog, DrSystemLog, DrDrift
        /// </summary>
        [EnumMember]
        HighLevel = EventLog | DrSystemLog | DrDrift,

        /// <summary>
        /// Destination is combination of FileSystem, EventLog, DrSystemLog, DrDrift, Mail, Sms, Console, WcfCallBack, Operator, TraceLog
        /// </summary>
        [EnumMember]
        All = FileSystem | EventLog | DrSystemLog | DrDrift | Mail | Sms | Console | WcfCallBack | Operator | TraceLog
    }
}
