/*
 * Checks Logger's static exception helpers, how Run handles a null entry, and that LoggingQueue's
 * DoCopy and its Serialize/Deserialize round trip keep every field. One Entry fixture fills every
 * field with a distinct value. AssertSame then compares the fields one by one and also requires a
 * different instance, so a copy that returns the same object or drops a field fails.
 */
using System;
using EVVEVAN.Common.Logging.Client;
using EVVEVAN.Common.Logging.Domain;
using Xunit;

namespace EVVEVAN.Backend.Tests
{
    public class LoggingDataTests
    {
        [Fact]
        public void ExtractedExceptionStringCarriesMessageAndStackTrace()
        {
            LogApplicationException lae;
            try
            {
                // The inner exception's message is expected under ExceptionDescription and the
                // outer one's under Message.
                throw new InvalidOperationException("outer", new ArgumentException("inner"));
            }
            catch (Exception ex)
            {
                lae = Logger.ExtractException(ex);
            }

            var text = Logger.MakeExceptionString(lae);

            Assert.Contains("Message: outer", text);
            Assert.Contains("ExceptionDescription: inner", text);
            // The test method's own name appears only if the stack trace of the caught exception
            // is kept in the text.
            Assert.Contains(nameof(ExtractedExceptionStringCarriesMessageAndStackTrace), text);
        }

        [Fact]
        public void UpdateLogApplicationExceptionWithoutExceptionThrows()
        {
            // Null arguments are expected to end in a NullReferenceException, not in an argument
            // exception.
            Assert.Throws<NullReferenceException>(() => Logger.UpdateLogApplicationException(null, null));
        }

        /// <summary>
        /// A subclass is used to call Run with a null entry.
        /// </summary>
        private class LoggerWithoutEntry : Logger
        {
            public void RunWithoutEntry()
            {
                Run(null);
            }
        }

        [Fact]
        public void RunWithoutAnEntryThrowsThatItIsMissing()
        {
            var ex = Assert.Throws<NullReferenceException>(() => new LoggerWithoutEntry().RunWithoutEntry());

            // The assertion checks the exact message text, so any change to that text breaks this
            // test.
            Assert.Equal("LogDataContrat is missing", ex.Message);
        }

        /// <summary>
        /// The Guid is new on each call, but both sides of every comparison come from one call, so
        /// the values still match.
        /// </summary>
        private static LogDataContract Entry()
        {
            return new LogDataContract
            {
                ApplicationName = "FV2016",
                Message = "valg",
                LogLevel = LogLevel.Warning,
                LogDestinationType = LogDestinationType.DrSystemLog | LogDestinationType.Mail,
                SequenceNo = 7,
                ParentId = Guid.NewGuid(),
                LogApplicationException = new LogApplicationException(new DateTime(2015, 6, 18), "web1", "IOException",
                    "disk", "at X", "FV2016.dll", "failed", "m1", "source", 42)
            };
        }

        private static void AssertSame(LogDataContract expected, LogDataContract actual)
        {
            // NotSame rules out a copy that just hands back its input.
            Assert.NotSame(expected, actual);
            Assert.Equal(expected.ApplicationName, actual.ApplicationName);
            Assert.Equal(expected.Message, actual.Message);
            Assert.Equal(expected.LogLevel, actual.LogLevel);
            Assert.Equal(expected.LogDestinationType, actual.LogDestinationType);
            Assert.Equal(expected.SequenceNo, actual.SequenceNo);
            Assert.Equal(expected.ParentId, actual.ParentId);
            var lae = actual.LogApplicationException;
            Assert.Equal(new DateTime(2015, 6, 18), lae.CurrentDateTime);
            // Follows the constructor's argument order: web1 is MachineName, IOException is
            // ExceptionType, disk is ExceptionDescription, at X is StackTrace, and so on through
            // source as Source.
            Assert.Equal(new[] { "web1", "IOException", "disk", "at X", "FV2016.dll", "failed", "m1", "source" },
                new[] { lae.MachineName, lae.ExceptionType, lae.ExceptionDescription, lae.StackTrace, lae.AssemblyName, lae.Message, lae.MessageId, lae.Source });
            Assert.Equal(42, lae.ExceptionNumber);
        }

        [Fact]
        public void DoCopyKeepsTheFields()
        {
            var entry = Entry();

            AssertSame(entry, LoggingQueue.DoCopy(entry));
        }

        [Fact]
        public void SerializeThenDeserializeKeepsTheFields()
        {
            var entry = Entry();

            // The bytes from Serialize are the same payload the logger frames on port 3300.
            AssertSame(entry, LoggingQueue.Deserialize(LoggingQueue.Serialize(entry)));
        }
    }
}
