using System;
using System.Runtime.Serialization;

namespace EVVEVAN.Common.Logging.Domain
{
    /// <summary>
    /// ApplicationException Definition for use in Logging Application Block
    /// </summary>
    [Serializable]
    public sealed class LogApplicationException : ISerializable
    {
        #region Constructors

        /// <summary>
        /// Default constructor for the <see cref="LogApplicationException"/> used for serialization.
        /// </summary>
        public LogApplicationException()
        {
        }

        /// <summary>
        /// Construtor for class log application exception
        /// </summary>
        public LogApplicationException(DateTime currentDateTime, string machineName, string exceptionType, string exceptionDescription, string stackTrace, string assemblyName, string message, string messageId, string source, int exceptionNumber)
        {
            // Assigns each argument to the property of the same name, with no checks, so nulls are
            // stored as given. Nine of the parameters are strings passed by position, so swapping
            // two of them still compiles and only shows up as wrongly labelled data.
            CurrentDateTime = currentDateTime;
            MachineName = machineName;
            ExceptionType = exceptionType;
            ExceptionDescription = exceptionDescription;
            StackTrace = stackTrace;
            AssemblyName = assemblyName;
            Message = message;
            MessageId = messageId;
            Source = source;
            ExceptionNumber = exceptionNumber;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LogApplicationException"/> class from serialized data.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        private LogApplicationException(SerializationInfo info, StreamingContext context)
        {
            // Only the serializer calls this constructor, which is why it can stay private. Values
            // are looked up by key name, not position, so the read order may differ from the write
            // order. Each key must match one written in GetObjectData exactly, or the Get call
            // throws a SerializationException.
            CurrentDateTime = info.GetDateTime("CurrentDateTime");
            MachineName = info.GetString("MachineName");
            StackTrace = info.GetString("StackTrace");
            ExceptionDescription = info.GetString("ExceptionDescription");
            ExceptionNumber = info.GetInt32("ExceptionNumber");
            ExceptionType = info.GetString("ExceptionType");
            AssemblyName = info.GetString("AssemblyName");
            Message = info.GetString("Message");
            MessageId = info.GetString("MessageId");
            Source = info.GetString("Source");
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the current date time.
        /// </summary>
        /// <value>The current date time.</value>
        public DateTime CurrentDateTime { get; set; }

        /// <summary>
        /// Gets or sets the name of the machine.
        /// </summary>
        /// <value>The name of the machine.</value>
        public string MachineName { get; set; }

        /// <summary>
        /// Gets or sets the type of the exception.
        /// </summary>
        /// <value>The type of the exception.</value>
        public string ExceptionType { get; set; }

        /// <summary>
        /// Gets or sets the exception description.
        /// </summary>
        /// <value>The exception description.</value>
        public string ExceptionDescription { get; set; }

        /// <summary>
        /// Gets or sets the stack trace.
        /// </summary>
        /// <value>The stack trace.</value>
        public string StackTrace { get; set; }

        /// <summary>
        /// Gets or sets the name of the assembly.
        /// </summary>
        /// <value>The name of the assembly.</value>
        public string AssemblyName { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the message id.
        /// </summary>
        /// <value>The message id.</value>
        public string MessageId { get; set; }

        /// <summary>
        /// Gets or sets the source.
        /// </summary>
        /// <value>The source.</value>
        public string Source { get; set; }

        /// <summary>
        /// Gets or sets the exception number.
        /// </summary>
        /// <value>The exception number.</value>
        public int ExceptionNumber { get; set; }
        #endregion

        #region Serialization Implementation

        /// <summary>
        /// Populates a <see cref="T:System.Runtime.Serialization.SerializationInfo"/> with the data needed to serialize the target object.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> to populate with data.</param>
        /// <param name="context">The destination (see <see cref="T:System.Runtime.Serialization.StreamingContext"/>) for this serialization.</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // These key names are the stored format. A renamed key cannot be read back from data
            // written under the old name unless the constructor above is changed to match. A null
            // string is written as null and comes back as null. ExceptionNumber and
            // CurrentDateTime must keep the same types here and in the constructor, because they
            // are read with GetInt32 and GetDateTime.
            info.AddValue("CurrentDateTime", CurrentDateTime);
            info.AddValue("MachineName", MachineName);
            info.AddValue("StackTrace", StackTrace);
            info.AddValue("ExceptionDescription", ExceptionDescription);
            info.AddValue("ExceptionNumber", ExceptionNumber);
            info.AddValue("ExceptionType", ExceptionType);
            info.AddValue("AssemblyName", AssemblyName);
            info.AddValue("Message", Message);
            info.AddValue("MessageId", MessageId);
            info.AddValue("Source", Source);
        }

        #endregion
    }
}
