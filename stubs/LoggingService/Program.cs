// Stand-in for the EVVEVAN.Common.Logging service (not in the repo), which Logger sends its entries to
// through LoggingQueue.SendLogData on port 3300. It listens on 127.0.0.1:3300, reads each frame
// (0x1A, Int32 length little-endian, 0x1A, then the bytes), decodes it with LoggingQueue.Deserialize
// and prints the entry. It stores and forwards nothing.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using EVVEVAN.Common.Logging.Client;

namespace EVVEVAN.Stubs.LoggingService
{
    public static class Program
    {
        private const byte Eof = 0x1a;

        public static void Main()
        {
            var listener = new TcpListener(IPAddress.Loopback, 3300);
            listener.Start();
            Console.WriteLine("logging service stand-in listens on 127.0.0.1:3300");
            while (true)
            {
                using (var client = listener.AcceptTcpClient())
                {
                    var stream = client.GetStream();
                    var reader = new BinaryReader(stream);
                    try
                    {
                        while (stream.ReadByte() == Eof)
                        {
                            var length = reader.ReadInt32();
                            reader.ReadByte();
                            Print(reader.ReadBytes(length));
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("bad frame: {0}", ex.Message);
                    }
                }
            }
        }

        private static void Print(byte[] data)
        {
            var entry = LoggingQueue.Deserialize(data);
            Console.WriteLine("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2} seq={3} ip={4} {5}", DateTime.Now, entry.LogLevel,
                entry.LogDestinationType, entry.SequenceNo, entry.ClientIP, entry.Message);
            if (entry.LogApplicationException != null)
            {
                Console.WriteLine(Logger.MakeExceptionString(entry.LogApplicationException).Replace("\r\n", "\n"));
            }
        }
    }
}
