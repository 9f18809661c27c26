/*
 * Tests Logger from the caller's side by listening on loopback port 3300 itself, so each test
 * drives a Logger and then reads what arrived. xUnit builds a new instance of this class for each
 * test and disposes it afterwards, so every test gets a fresh listener from the constructor, and
 * Dispose stops it. Received drains the waiting connections, one frame each, and the tests compare
 * the decoded entries. Together the tests pin down the frame format, the level and destination
 * gates, a limit of ten quick entries, a resend after a dropped connection, and the exception
 * thrown when nothing listens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using EVVEVAN.Common.Logging.Client;
using EVVEVAN.Common.Logging.Domain;
using Xunit;

namespace EVVEVAN.Backend.Tests
{
    /// <summary>
    /// Logger as a caller uses it, against a listener on the logging service's port 3300.
    /// All tests touching port 3300 stay in this class, so they do not run in parallel.
    /// </summary>
    public class LoggerTests : IDisposable
    {
        /// <summary>
        /// Bound to loopback only. If port 3300 is already taken, Start in the constructor throws
        /// and every test here fails.
        /// </summary>
        private readonly TcpListener _service = new TcpListener(IPAddress.Loopback, 3300);

        public LoggerTests()
        {
            _service.Start();
        }

        public void Dispose()
        {
            _service.Stop();
        }

        /// <summary>
        /// Accepts the connections that arrive within half a second of each other, reads one frame
        /// (0x1A, Int32 length, 0x1A, bytes) from each and decodes it.
        /// </summary>
        private List<LogDataContract> Received()
        {
            var entries = new List<LogDataContract>();
            // Poll waits 500000 microseconds, half a second, for a pending connection. The loop
            // ends at the first half-second with none, so an entry sent later than that is not
            // counted.
            while (_service.Server.Poll(500000, SelectMode.SelectRead))
            {
                using (var client = _service.AcceptTcpClient())
                {
                    var reader = new BinaryReader(client.GetStream());
                    // A frame is 0x1A, then a four-byte length that ReadInt32 reads as
                    // little-endian, then 0x1A again, then that many payload bytes.
                    Assert.Equal(0x1A, reader.ReadByte());
                    var length = reader.ReadInt32();
                    Assert.Equal(0x1A, reader.ReadByte());
                    entries.Add(LoggingQueue.Deserialize(reader.ReadBytes(length)));
                    // A read of -1 means the logger closed the connection after one frame, so each
                    // entry is expected on its own connection.
                    Assert.Equal(-1, client.GetStream().ReadByte());
                }
            }
            return entries;
        }

        private static LogDataContract Entry(string message, LogDestinationType destinations = LogDestinationType.DrSystemLog)
        {
            return new LogDataContract { Message = message, LogDestinationType = destinations };
        }

        [Fact]
        public void EntryArrivesAsOneFrame()
        {
            // The entry sets no level, so the Warning asserted below has to come from Warn.
            new Logger(LogDestinationType.DrSystemLog, LogLevel.All).Warn(Entry("valg"));

            var entry = Assert.Single(Received());
            Assert.Equal(LogLevel.Warning, entry.LogLevel);
            Assert.Equal("valg", entry.Message);
            // ClientIP is expected to hold every address of the local host name, joined by
            // semicolons in the order DNS returns them.
            Assert.Equal(string.Join(";", Dns.GetHostAddresses(Dns.GetHostName()).Select(a => a.ToString())), entry.ClientIP);
            Assert.True(entry.IsQueued);
        }

        [Fact]
        public void ConsoleEntryWithAMessageShowsItsException()
        {
            // Console is set on both the entry and the logger. DrSystemLog stays set as well, so
            // exactly one frame is still expected.
            var entry = Entry("valg", LogDestinationType.DrSystemLog | LogDestinationType.Console);
            entry.LogApplicationException = new LogApplicationException { Message = "disk full" };
            var console = new StringWriter();
            var standardOutput = Console.Out;
            // Captures what Logger writes to the console. The finally block restores standard
            // output even if Error throws, so later tests print normally.
            Console.SetOut(console);
            try
            {
                new Logger(LogDestinationType.DrSystemLog | LogDestinationType.Console, LogLevel.All).Error(entry);
            }
            finally
            {
                Console.SetOut(standardOutput);
            }

            Assert.Contains("Message: disk full", console.ToString());
            Assert.Single(Received());
        }

        [Fact]
        public void EntriesOutsideTheGatesSendNothing()
        {
            // The logger allows two destinations and two levels. Each of the first four calls
            // below fails one gate, and only the last is expected to arrive.
            var logger = new Logger(LogDestinationType.DrSystemLog | LogDestinationType.Mail, LogLevel.Warning | LogLevel.Information);
            var withoutWarning = Entry("no warning level");
            // Warn on an entry whose own level is already Information is expected to send nothing.
            withoutWarning.LogLevel = LogLevel.Information;

            logger.Warn(withoutWarning);
            // The entry carries only DrSystemLog, so it lacks the Mail destination.
            logger.Mail(Entry("no mail destination"));
            // Error is not one of the logger's levels, Warning and Information.
            logger.Error(Entry("error is not the logger's level"));
            // Console is not among the logger's destinations, even though Info is an allowed
            // level.
            logger.Info(Entry("console is not the logger's destination", LogDestinationType.Console));
            // Both the entry and the logger carry DrSystemLog and Mail, so this is the one message
            // expected.
            logger.Mail(Entry("mail", LogDestinationType.DrSystemLog | LogDestinationType.Mail));

            Assert.Equal(new[] { "mail" }, Received().Select(e => e.Message));
        }

        [Fact]
        public void EleventhEntryWithinAMinuteIsNotSent()
        {
            // The parameterless constructor is expected to send to port 3300 with a limit of ten.
            // Entries 1 to 10 arrive in order and the eleventh is dropped.
            var logger = new Logger();
            for (var i = 1; i <= 11; i++)
            {
                logger.Debug(Entry(i.ToString()));
            }

            Assert.Equal(Enumerable.Range(1, 10).Select(i => i.ToString()), Received().Select(e => e.Message));
        }

        [Fact]
        public void ServerConstructorWithoutALimitKeepsTheDefaultLimit()
        {
            // A limit argument of 0 is expected to leave the default of ten in place. It neither
            // removes the limit nor blocks every entry.
            var logger = new Logger(LogDestinationType.DrSystemLog, LogLevel.All, "localhost", 0);
            for (var i = 1; i <= 11; i++)
            {
                logger.Debug(Entry(i.ToString()));
            }

            Assert.Equal(Enumerable.Range(1, 10).Select(i => i.ToString()), Received().Select(e => e.Message));
        }

        [Fact]
        public void ConnectionDroppedWhileSendingIsRetriedWithTheWholeEntry()
        {
            // 32 * 1024 * 1024 = 33,554,432 characters, far more than the 64 KiB read before the
            // drop, so the connection fails partway through the frame.
            var message = new string('v', 32 * 1024 * 1024);
            // Debug runs on a task so this thread can accept and drop the first connection while
            // Debug is still sending.
            var logging = Task.Run(() => new Logger().Debug(Entry(message)));

            using (var dropped = _service.AcceptTcpClient())
            {
                // Reads only the first 64 KiB and leaves the rest of the frame unread.
                new BinaryReader(dropped.GetStream()).ReadBytes(64 * 1024);
                // A zero linger timeout makes the Dispose at the end of the using block reset the
                // connection rather than close it gracefully, so the sender sees the write fail.
                dropped.Client.LingerState = new LingerOption(true, 0);
            }

            // The resend must carry the whole message in a single frame on a new connection.
            Assert.Equal(message, Assert.Single(Received()).Message);
            // Wait rethrows any exception from Debug, so a failed resend fails the test.
            logging.Wait();
        }

        [Fact]
        public void WithoutTheServiceLoggingThrows()
        {
            // With the listener stopped, the logger's connection to port 3300 is refused.
            _service.Stop();

            var ex = Assert.Throws<Exception>(() => new Logger().Debug(Entry("nobody listens")));

            // Only this phrase in the message is checked, so the rest of the text may change.
            Assert.Contains("Try start or restart EVVEVAN.Common.Logging Service", ex.Message);
        }
    }
}
