/*
 * Moves LogDataContract objects as BinaryFormatter bytes. Serialize and Deserialize convert
 * between an object and a byte array, and DoCopy round-trips through a stream to produce an
 * independent copy. SendLogData opens a fresh TCP connection to port 3300 on the given server for
 * each call, writes a six-byte header carrying the payload length, then writes the payload and
 * closes. Logger.Run calls Serialize and then SendLogData, which either returns Success or throws
 * with the error's message and stack trace wrapped in.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using EVVEVAN.Common.Logging.Domain;
using static EVVEVAN.Common.Logging.Domain.ResponseStatus;

namespace EVVEVAN.Common.Logging.Client
{
    public static class LoggingQueue
    {
        #region define

        /// <summary>
        /// Marker byte placed at both ends of the six-byte header.
        /// </summary>
        private const byte Eof = 0x1a;

        /// <summary>
        /// Fixed TCP port that SendLogData connects to on every attempt.
        /// </summary>
        private const int ServicePort = 3300; // Service Port where service is written
        #endregion

        /// <summary>
        /// Serialize logDataContract
        /// </summary>
        /// <param name="logDataContract"></param>
        /// <returns></returns>
        public static byte[] Serialize(LogDataContract logDataContract)
        {
            using (var ms = new MemoryStream())
            {
                var binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(ms, logDataContract);
                return ms.GetBuffer();
            }
        }

        /// <summary>
        /// Deserialize  logDataContract
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static LogDataContract Deserialize(byte[] data)
        {
            using (var ms = new MemoryStream(data))
            {
                var binaryFormatter = new BinaryFormatter();
                // The as cast yields null rather than an exception when the bytes hold some other
                // type.
                return binaryFormatter.Deserialize(ms) as LogDataContract;
            }
        }

        /// <summary>
        /// Used internal in service for deep copy
        /// </summary>
        /// <param name="objectToCopy"></param>
        /// <returns></returns>
        public static LogDataContract DoCopy(LogDataContract objectToCopy)
        {
            using (var ms = new MemoryStream())
            {
                var binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(ms, objectToCopy);
                // Rewinds to the start so the same stream can be read back; the result is a
                // separate object graph sharing no references with the input.
                ms.Seek(0, SeekOrigin.Begin);
                return binaryFormatter.Deserialize(ms) as LogDataContract;
            }
        }


        /// <summary>
        /// Send log data to round robin queue
        /// </summary>
        /// <param name="byteData"></param>
        /// <param name="server"></param>
        ///<returns></returns>
        public static Status SendLogData(byte[] byteData, string server)
        {
            // Read outside the try, so a null array throws NullReferenceException unwrapped
            // instead of the wrapped error.
            int length = byteData.Length;
            Socket winsock = null;
            // Allows up to 6 connection attempts; se starts at TryAgain so the loop runs at least
            // once.
            var retries = 6;
            SocketError se = SocketError.TryAgain;
            try
            {
                // An empty payload sends nothing and opens no socket.
                if (length == 0)
                {
                    return Status.Success;
                }

                //buffer header
                //eof					byte 0
                //buffersize        int 1-4
                //eof					byte 5
                //then buffer data
                //total byte size = n+6

                //4 bajty rozmiar bufora
                byte[] beginEndBuf = new byte[6];
                // Length bytes come in the machine's byte order; on a little-endian host a
                // 300-byte payload gives 2C 01 00 00, so the header is 1A 2C 01 00 00 1A.
                byte[] uintBufSize = BitConverter.GetBytes(length);


                beginEndBuf[0] = Eof;
                beginEndBuf[1] = uintBufSize[0];
                beginEndBuf[2] = uintBufSize[1];
                beginEndBuf[3] = uintBufSize[2];
                beginEndBuf[4] = uintBufSize[3];
                beginEndBuf[5] = Eof;


                int sentBytes = 0;


                // Ends on Success, on ProcessLimit, or after 6 attempts. A SocketException leaves
                // the loop at once because the catch below rethrows, so only attempts that end
                // without an exception, such as a failed send status or an unconnected socket, are
                // retried.
                while (retries > 0 && se != SocketError.Success && se != SocketError.ProcessLimit)
                {
                    try
                    {
                        retries--;
                        length = byteData.Length;
                        sentBytes = 0;

                        // Each attempt starts from a new socket, closing the previous attempt's
                        // socket first.
                        if (winsock != null)
                        {
                            winsock.Close();
                        }

                        //Construct the socket
                        winsock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp)
                        {
                            SendTimeout = 15 * 1000,
                            //15 sek time out
                            ReceiveTimeout = 15 * 1000,
                            //15 sek time out
                            SendBufferSize = 256 * 1024, //256 KB
                            Blocking = true
                        };

                        winsock.Connect(server, ServicePort);
                        if (winsock.Connected)
                        {
                            //wysyla tuylko 6 bajtow tylko beginEndBuf
                            int tmpResult = winsock.Send(beginEndBuf, 0, beginEndBuf.Length, SocketFlags.None, out se);

                            // Throws only when the send is short and se is neither Success nor
                            // InProgress.
                            if (tmpResult != beginEndBuf.Length &&
                                !(se == SocketError.InProgress || se == SocketError.Success))
                            {
                                throw new Exception("socket error sending 6 bytes");
                            }

                            //Send the real content
                            //send reszte - calosc               
                            while (length > 0 && (se == SocketError.Success || se == SocketError.InProgress))
                            {
                                // Sends the bytes still left, starting at offset sentBytes. The
                                // loop stops when all bytes are sent or se reports an error, and
                                // that status is left in se for the retry check.
                                tmpResult = winsock.Send(byteData, sentBytes, length, SocketFlags.None, out se);
                                //send the rest  
                                length -= tmpResult;
                                sentBytes += tmpResult;
                            }
                        }
                    }
                    catch (SocketException spe)
                    {
                        // A refused connection gets a message telling the user to start the
                        // service; every other socket error is rethrown with its codes.
                        if (spe.ErrorCode == (int)SocketError.ConnectionRefused)
                        {
                            throw new Exception(string.Format(
                                "Try start or restart EVVEVAN.Common.Logging Service on machine: {0}:{1}  (TCP ErrorCode=10061, SocketError={2} ) msg: {3}",
                                server, ServicePort, spe.SocketErrorCode, spe.Message));
                        }

                        throw new Exception(string.Format(
                            "EVVEVAN.Common.Logging Service on machine: {0}:{1}  (TCP ErrorCode={4}, SocketError={2} ) msg: {3}",
                            server, ServicePort, spe.SocketErrorCode, spe.Message, spe.ErrorCode));
                    }
                }

                // After the loop, any status other than Success, including ProcessLimit or
                // exhausted retries, becomes an exception.
                if (se != SocketError.Success)
                {
                    throw new Exception(string.Format("Service: {0}:{1} Send socket error: {2}", server, ServicePort,
                        se));
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error in  SendLogData  msg: {0} stacktrace: {1} ", ex.Message, ex.StackTrace), ex);
            }
            finally
            {
                // Shuts down only a connected socket, then closes the socket in all cases, so it
                // is released both on success and on every thrown error.
                if (winsock != null && winsock.Connected)
                {
                    winsock.Shutdown(SocketShutdown.Both);
                }

                if (winsock != null)
                {
                    winsock.Close();
                }
            }

            return Status.Success;
        }
    }
}
