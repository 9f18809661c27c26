using System;
using System.Runtime.Serialization;

namespace EVVEVAN.Common.Logging.Domain
{
    /// <summary>
    /// LogData is a data contract that is passed around WCF entities to relay logging type information that passes between the logging entities.
    /// </summary>
    [DataContract(Name = "LogDataContract", Namespace = "http://www.dr.dk/EVVEVAN/Common/Logging/Domain")]
    [Serializable]
    public class LogDataContract
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the name of the application.
        /// </summary>
        /// <value>The name of the application.</value>
        [DataMember]
        public string ApplicationName { get; set; }

        /// <summary>
        /// Gets or sets the args.
        /// </summary>
        /// <value>The args.</value>
        [DataMember]
        public object[] Args { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
        [DataMember]
        public string Category { get; set; }

        /// <summary>
        /// Gets or sets the cat id.
        /// </summary>
        /// <value>The cat id.</value>
        [DataMember]
        public short CatId { get; set; }

        /// <summary>
        /// Gets or sets the seq no.
        /// </summary>
        /// <value>The seq no.</value>
        [DataMember]
        public int SequenceNo { get;  set; }

        /// <summary>
        /// Gets or sets the client IP.
        /// </summary>
        /// <value>The client IP.</value>
        [DataMember]
        public string ClientIP { get; set; }

        /// <summary>
        /// Gets or sets the ticks.
        /// </summary>
        /// <value>The ticks.</value>
        [DataMember]
        public long ElapsedTicks { get; set; }

        /// <summary>
        /// Gets or sets the emails.
        /// </summary>
        /// <value>The emails.</value>
        [DataMember]
        public string Emails { get; set; }

        /// <summary>
        /// Gets or sets the email from.
        /// </summary>
        /// <value>The email from.</value>
        [DataMember]
        public string EmailFrom { get; set; }

        /// <summary>
        /// Gets or sets the email cc.
        /// </summary>
        /// <value>The email cc.</value>
        [DataMember]
        public string EmailCc { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is queued.
        /// </summary>
        /// <value><c>true</c> if this instance is queued; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool IsQueued { get; set; }
        
        /// <summary>
        /// Gets or sets the application exception.
        /// </summary>
        /// <value>The application exception.</value>
        [DataMember]
        public LogApplicationException LogApplicationException { get; set; }

        /// <summary>
        /// Gets or sets the type of the log file destination.
        /// </summary>
        /// <value>The type of the log file destination.</value>
        [DataMember]
        public LogDestinationType LogDestinationType { get; set; }

        /// <summary>
        /// Gets or sets the type of the log entry.
        /// </summary>
        /// <value>The type of the log entry.</value>
        [DataMember]
        public LogEntryType LogEntryType { get; set; }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        [DataMember]
        public int LogId { get; set; }

        /// <summary>
        /// Gets or sets the level.
        /// </summary>
        /// <value>The level.</value>
        [DataMember]
        public LogLevel LogLevel { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember]
        public string LogName { get; set; }

        /// <summary>
        /// Gets or sets the log path.
        /// </summary>
        /// <value>The log path.</value>
        [DataMember]
        public string LogPath { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        [DataMember]
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the parent id.
        /// </summary>
        /// <value>The parent id.</value>
        [DataMember]
        public Guid ParentId { get; set; }

        /// <summary>
        /// Gets or sets the phone.
        /// </summary>
        /// <value>The phone.</value>
        [DataMember]
        public string Phone { get; set; }

        /// <summary>
        /// Gets or sets the subject.
        /// </summary>
        /// <value>The subject.</value>
        [DataMember]
        public string Subject { get; set; }

        /// <summary>
        /// Gets or sets the time stamp.
        /// </summary>
        /// <value>The time stamp.</value>
        [DataMember]
        public DateTime TimeStamp { get; set; }
        #endregion

        /// <summary>
        /// Gets or sets the WCF call back end point.
        /// </summary>
        /// <value>The WCF call back end point.</value>
        [DataMember]
        public string WcfCallBackEndPoint { get; set; }

        #region Constructors

        /// <summary>
        /// Default constructor to set default LogLevel=All
        /// </summary>
        public LogDataContract()
        {
            // LogLevel is a Flags enum, and All ORs every level except None:
            // 1|2|4|8|16|32|64|128|256|512 = 1023. A contract created with new therefore admits
            // every level until narrowed. A level added to LogLevel but not to All is left out of
            // this default. The data contract serializer does not run this constructor when
            // deserializing. A received instance takes the sent LogLevel, or 0 (None) if the
            // member is absent. LogDestinationType is not set here, so it keeps 0, which matches
            // no named destination.
            LogLevel = LogLevel.All;
        }
        #endregion
    }
}
