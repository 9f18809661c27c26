// SQL Server stand-in (not the real thing): replaces the SQL Server behind connection string politik_db.
// A TDS endpoint on 127.0.0.1:1433 that hands the SQL to an in-memory SQLite database (Mono.Data.Sqlite).
// It answers only what System.Data.SqlClient sends for the repositories' calls: PRELOGIN (no encryption), LOGIN7,
// SQL batch, RPC sp_executesql and RPC of a stored procedure by name, with int and nvarchar parameters and columns
// (NULLs too); an error goes back as an ERROR token. T-SQL translated: SELECT TOP n -> LIMIT n;
// CREATE PROCEDURE name AS <select> is kept and run when called. Parameter names match case-insensitively.
// Usage: mono SqlServer.exe schema.sql [seed.sql ...]   (each file is split into batches at GO lines)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;

namespace EVVEVAN.Stubs.SqlServer
{
    public static class Program
    {
        private const int PacketSize = 4096;
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private static readonly Dictionary<string, string> Procedures = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private static SqliteConnection _db;

        public static void Main(string[] args)
        {
            _db = new SqliteConnection("Data Source=:memory:");
            _db.Open();
            foreach (var file in args)
            {
                foreach (var batch in Regex.Split(File.ReadAllText(file), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                {
                    if (batch.Trim().Length > 0)
                    {
                        Execute(new BinaryWriter(new MemoryStream()), batch, new KeyValuePair<string, object>[0], false);
                    }
                }
            }

            var listener = new TcpListener(IPAddress.Loopback, 1433);
            listener.Start();
            Console.WriteLine("SQL Server stand-in listens on 127.0.0.1:1433");
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private static void Serve(TcpClient client)
        {
            try
            {
                using (client)
                using (var stream = client.GetStream())
                {
                    byte type;
                    byte[] message;
                    while ((message = Receive(stream, out type)) != null)
                    {
                        var reply = new BinaryWriter(new MemoryStream());
                        if (type == 0x12)
                        {
                            // PRELOGIN options VERSION, ENCRYPTION (2: not supported), INSTOPT, MARS (off): token, offset, length
                            reply.Write(new byte[] { 0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF, 14, 0, 0, 0, 0, 0, 2, 0, 0 });
                        }
                        else if (type == 0x10)
                        {
                            // Any LOGIN7 is accepted without reading the user, password or
                            // database; SQL Server checks the login and rejects a bad one.
                            Login(reply);
                        }
                        else if (type == 0x01 || type == 0x03)
                        {
                            Request(reply, type == 0x03, message);
                        }
                        else
                        {
                            // An attention (cancel) packet or any other unknown type ends the
                            // connection, whereas SQL Server acknowledges a cancel with a DONE
                            // token and keeps the session.
                            return;
                        }

                        Send(stream, ((MemoryStream)reply.BaseStream).ToArray());
                    }
                }
            }
            catch (IOException)
            {
            }
        }

        private static byte[] Receive(Stream stream, out byte type)
        {
            var message = new MemoryStream();
            var header = new byte[8];
            type = 0;
            do
            {
                if (!ReadFully(stream, header))
                {
                    return null;
                }

                var body = new byte[(header[2] << 8 | header[3]) - 8];
                if (!ReadFully(stream, body))
                {
                    return null;
                }

                type = header[0];
                message.Write(body, 0, body.Length);
            }
            while ((header[1] & 1) == 0);
            return message.ToArray();
        }

        private static bool ReadFully(Stream stream, byte[] buffer)
        {
            for (int read = 0, n; read < buffer.Length; read += n)
            {
                if ((n = stream.Read(buffer, read, buffer.Length - read)) == 0)
                {
                    return false;
                }
            }

            return true;
        }

        private static void Send(Stream stream, byte[] message)
        {
            byte id = 1;
            var offset = 0;
            do
            {
                var length = Math.Min(PacketSize - 8, message.Length - offset);
                var packet = new byte[length + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(offset + length == message.Length ? 1 : 0);
                packet[2] = (byte)((length + 8) >> 8);
                packet[3] = (byte)(length + 8);
                packet[6] = id++;
                Array.Copy(message, offset, packet, 8, length);
                stream.Write(packet, 0, packet.Length);
                offset += length;
            }
            while (offset < message.Length);
        }

        private static void Login(BinaryWriter w)
        {
            Token(w, 0xE3, b => { b.Write((byte)7); b.Write((byte)5); b.Write(Collation); b.Write((byte)0); });
            // The packet size is fixed at 4096 whatever LOGIN7 asks for, where SQL Server takes
            // the client's requested size and reports that in this change.
            Token(w, 0xE3, b => { b.Write((byte)4); BVarchar(b, PacketSize.ToString()); BVarchar(b, PacketSize.ToString()); });
            Token(w, 0xAD, b => { b.Write((byte)1); b.Write(new byte[] { 0x74, 0, 0, 4 }); BVarchar(b, "SQL Server stand-in"); b.Write(new byte[] { 12, 0, 0, 0 }); });
            Done(w, 0xFD, 0, 0);
        }

        private static void Request(BinaryWriter w, bool rpc, byte[] message)
        {
            var r = new BinaryReader(new MemoryStream(message));
            r.BaseStream.Position = r.ReadInt32();
            try
            {
                // Requests from all connections run one at a time against one shared in-memory
                // database, with no state kept per session, unlike SQL Server's concurrent
                // sessions.
                lock (Procedures)
                {
                    if (!rpc)
                    {
                        Execute(w, Text(r, (message.Length - (int)r.BaseStream.Position) / 2), new KeyValuePair<string, object>[0], false);
                        Done(w, 0xFD, 0, 0);
                        return;
                    }

                    var length = r.ReadUInt16();
                    var name = length == 0xFFFF ? (r.ReadUInt16() == 10 ? "sp_executesql" : "?") : Text(r, length);
                    r.ReadUInt16();
                    var args = new List<KeyValuePair<string, object>>();
                    while (r.BaseStream.Position < message.Length)
                    {
                        var parameter = Text(r, r.ReadByte());
                        // The parameter status byte is skipped, so output parameters are never
                        // sent back, where SQL Server returns them as RETURNVALUE tokens.
                        r.ReadByte();
                        args.Add(new KeyValuePair<string, object>(parameter, Value(r)));
                    }

                    string sql;
                    if (name == "sp_executesql")
                    {
                        Execute(w, (string)args[0].Value, args.Skip(2), true);
                    }
                    else if (Procedures.TryGetValue(name, out sql))
                    {
                        Execute(w, sql, args, true);
                    }
                    else
                    {
                        throw new InvalidOperationException("Could not find stored procedure '" + name + "'.");
                    }

                    w.Write((byte)0x79);
                    w.Write(0);
                    Done(w, 0xFE, 0, 0);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                // On error the request's earlier results are dropped and the error is always
                // number 50000, severity 16; SQL Server keeps earlier results and sends the real
                // number.
                w.BaseStream.SetLength(0);
                Token(w, 0xAA, b =>
                {
                    b.Write(50000);
                    b.Write((byte)1);
                    b.Write((byte)16);
                    b.Write((ushort)e.Message.Length);
                    b.Write(Encoding.Unicode.GetBytes(e.Message));
                    BVarchar(b, "127.0.0.1");
                    BVarchar(b, "");
                    b.Write(1);
                });
                Done(w, (byte)(rpc ? 0xFE : 0xFD), 2, 0);
            }
        }

        private static object Value(BinaryReader r)
        {
            var type = r.ReadByte();
            if (type == 0x26)
            {
                r.ReadByte();
                var length = r.ReadByte();
                return length == 0 ? null : length == 4 ? (object)r.ReadInt32() : r.ReadInt64();
            }

            if (type == 0xE7)
            {
                r.ReadUInt16();
                r.ReadBytes(5);
                var length = r.ReadUInt16();
                return length == 0xFFFF ? null : Encoding.Unicode.GetString(r.ReadBytes(length));
            }

            throw new NotSupportedException("parameter type 0x" + type.ToString("X2"));
        }

        private static void Execute(BinaryWriter w, string sql, IEnumerable<KeyValuePair<string, object>> args, bool inProc)
        {
            Console.WriteLine(sql.Trim());
            var done = (byte)(inProc ? 0xFF : 0xFD);
            var procedure = Regex.Match(sql, @"^\s*CREATE\s+PROC(EDURE)?\s+(\S+)\s+AS\s+(.*)$", Options);
            if (procedure.Success)
            {
                // Creating a name again replaces the stored body, where SQL Server refuses a
                // CREATE for a procedure that already exists.
                Procedures[procedure.Groups[2].Value] = procedure.Groups[3].Value;
                Done(w, done, 1, 0);
                return;
            }

            using (var command = new SqliteCommand(Regex.Replace(sql, @"\bSELECT\s+TOP\s+(\d+)\s+(.*?)\s*;?\s*$", "SELECT $2 LIMIT $1", Options), _db))
            {
                foreach (Match name in Regex.Matches(command.CommandText, @"@\w+"))
                {
                    if (!command.Parameters.Contains(name.Value))
                    {
                        var value = args.Where(a => string.Equals(a.Key, name.Value, StringComparison.OrdinalIgnoreCase)).Select(a => a.Value).FirstOrDefault();
                        // A parameter the SQL uses but the call did not pass is bound as NULL; SQL
                        // Server reports an error for such a parameter instead.
                        command.Parameters.AddWithValue(name.Value, value ?? DBNull.Value);
                    }
                }

                using (var reader = command.ExecuteReader())
                {
                    var results = 0;
                    do
                    {
                        if (reader.FieldCount > 0)
                        {
                            Done(w, done, 0x11, Result(w, reader));
                            results++;
                        }
                    }
                    while (reader.NextResult());

                    if (results == 0)
                    {
                        Done(w, done, 0x11, reader.RecordsAffected);
                    }
                }
            }
        }

        private static int Result(BinaryWriter w, SqliteDataReader reader)
        {
            var rows = new List<object[]>();
            while (reader.Read())
            {
                var row = new object[reader.FieldCount];
                reader.GetValues(row);
                rows.Add(row);
            }

            var isInt = new bool[reader.FieldCount];
            w.Write((byte)0x81);
            w.Write((ushort)reader.FieldCount);
            for (var i = 0; i < isInt.Length; i++)
            {
                var value = rows.Select(row => row[i]).FirstOrDefault(v => v != DBNull.Value);
                // Each column is sent as int or nvarchar only, so dates, decimals, bits and other
                // types reach the client as text.
                isInt[i] = value == null ? reader.GetDataTypeName(i).ToUpperInvariant().Contains("INT") : value is int || value is long;
                w.Write(0);
                w.Write((ushort)1);
                if (isInt[i])
                {
                    w.Write(new byte[] { 0x26, 4 });
                }
                else
                {
                    w.Write((byte)0xE7);
                    w.Write((ushort)8000);
                    w.Write(Collation);
                }

                BVarchar(w, reader.GetName(i));
            }

            foreach (var row in rows)
            {
                w.Write((byte)0xD1);
                for (var i = 0; i < row.Length; i++)
                {
                    if (isInt[i])
                    {
                        w.Write((byte)(row[i] == DBNull.Value ? 0 : 4));
                        if (row[i] != DBNull.Value)
                        {
                            w.Write(Convert.ToInt32(row[i]));
                        }
                    }
                    else
                    {
                        var bytes = row[i] == DBNull.Value ? null : Encoding.Unicode.GetBytes(Convert.ToString(row[i], CultureInfo.InvariantCulture));
                        w.Write((ushort)(bytes == null ? 0xFFFF : bytes.Length));
                        w.Write(bytes ?? new byte[0]);
                    }
                }
            }

            return rows.Count;
        }

        private static void Done(BinaryWriter w, byte token, ushort status, long count)
        {
            w.Write(token);
            w.Write(status);
            w.Write((ushort)0);
            w.Write(count);
        }

        private static void Token(BinaryWriter w, byte token, Action<BinaryWriter> body)
        {
            var b = new BinaryWriter(new MemoryStream());
            body(b);
            var bytes = ((MemoryStream)b.BaseStream).ToArray();
            w.Write(token);
            w.Write((ushort)bytes.Length);
            w.Write(bytes);
        }

        private static void BVarchar(BinaryWriter w, string s)
        {
            w.Write((byte)s.Length);
            w.Write(Encoding.Unicode.GetBytes(s));
        }

        private static string Text(BinaryReader r, int chars)
        {
            return Encoding.Unicode.GetString(r.ReadBytes(chars * 2));
        }
    }
}
