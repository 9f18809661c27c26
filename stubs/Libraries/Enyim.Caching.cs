// Stand-in for Enyim.Caching (not served): a memcached client speaking memcached's text protocol
// to 127.0.0.1:11211, with only what the Sleipner stand-in calls. Values are one line of text (JSON).
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace Enyim.Caching
{
    public interface IMemcachedClient
    {
        string Get(string key);

        bool Store(string key, string value);
    }

    public class MemcachedClient : IMemcachedClient
    {
        private const string Host = "127.0.0.1";
        private const int Port = 11211;

        public string Get(string key)
        {
            using (var client = new TcpClient(Host, Port))
            using (var reader = Send(client, "get " + key + "\r\n"))
            {
                return reader.ReadLine().StartsWith("VALUE ") ? reader.ReadLine() : null;
            }
        }

        /// <summary>
        /// This is always a plain set with flags and expiry 0, where Enyim's Store takes a
        /// StoreMode that chooses set, add or replace.
        /// </summary>
        public bool Store(string key, string value)
        {
            using (var client = new TcpClient(Host, Port))
            using (var reader = Send(client, string.Format("set {0} 0 0 {1}\r\n{2}\r\n", key, Encoding.UTF8.GetByteCount(value), value)))
            {
                return reader.ReadLine() == "STORED";
            }
        }

        private static StreamReader Send(TcpClient client, string command)
        {
            var stream = client.GetStream();
            var bytes = Encoding.UTF8.GetBytes(command);
            stream.Write(bytes, 0, bytes.Length);
            return new StreamReader(stream, Encoding.UTF8);
        }
    }
}
