/*
 * Receives one message per TCP connection. The whole stream is read until the peer closes it,
 * collected into a byte list, and then passed once to ProcessData, which checks it through the
 * workstation and routes it by its command byte. Start runs the blocking reader on the thread
 * pool, while StartAsync awaits the asynchronous reader instead. Any exception while reading or
 * dispatching is swallowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using EVMENIA.Model;

namespace EVMENIA.Net
{
    internal class ClientReader
    {
        readonly Workstation _ws;

        public ClientReader(Workstation ws) => _ws = ws;

        /// <summary>
        /// Thread-pool callback where state must be the TcpClient; the client and its stream are
        /// disposed once the message has been handled.
        /// </summary>
        void DoWork(object state)
        {
            int len = 0;
            List<byte> list = new List<byte>();

            try
            {
                using (TcpClient client = state as TcpClient)
                using (NetworkStream stream = client.GetStream())
                {
                    const int DATA_BUFFER_SIZE = 5000;

                    byte[] buf = new byte[DATA_BUFFER_SIZE];
                    // Read returns 0 only when the peer shuts down its side, so the loop ends at
                    // the end of the message; each chunk is appended, followed by a 100 ms pause.
                    while ((len = stream.Read(buf, 0, DATA_BUFFER_SIZE)) > 0)
                    {
                        list.AddRange(buf.Take(len));
                        Thread.Sleep(100);
                    }
                    // Wait blocks this pool thread until dispatch finishes, so the client is not
                    // disposed mid-processing.
                    if (list.Count > 0) ProcessData(list.ToArray(), list.Count).Wait();
                }
            }
            catch (Exception)
            {
            }
            finally { list.Clear(); }
        }

        /// <summary>
        /// Uses the same read-until-close loop as DoWork but awaited; only the stream is disposed
        /// here, not the client.
        /// </summary>
        private async Task DoWorkAsync(TcpClient client)
        {
            int len;
            var list = new List<byte>();
            var buf = new byte[5000];
            try
            {
                using (var stream = client.GetStream())
                {
                    while ((len = await stream.ReadAsync(buf, 0, 5000)) > 0)
                    {
                        list.AddRange(buf.Take(len));
                        Thread.Sleep(100);
                    }
                    if (list.Count > 0)
                        await ProcessData(list.ToArray(), list.Count);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                list.Clear();
            }
        }

        /// <summary>
        /// Reads a number whose width is given by the byte at index: 1 reads the next byte, 2 an
        /// Int16, and any other value an Int32, all starting right after that prefix in machine
        /// byte order.
        /// </summary>
        int GetNum(byte[] buf, int index)
        {
            int n;
            byte b = buf[index++];

            switch (b)
            {
                case 1: n = buf[index]; break;
                case 2: n = BitConverter.ToInt16(buf, index); break;
                default: n = BitConverter.ToInt32(buf, index); break;
            }
            index += b;
            return n;
        }
        private async Task ProcessData(byte[] data, int count)
        {
            // At least 7 bytes are needed because the command byte sits at offset 6; count may be
            // smaller than the array length.
            if (data == null || count < 7 || data.Length < count) return;
            // The signature check starts at offset 2, and data that fails it is dropped without
            // any reply.
            if (!_ws.IsSignatureValid(data, 2)) return;
            var cmd = data[6];
            if (cmd == 117) await _ws.ResponseToTest();
            else if (cmd == 100) await _ws.InvoiceDataReceived(data, count, 1, 1);
            else _ws.DataReceived(cmd, data, count);
        }

        internal async Task StartAsync(TcpClient client)
        {
            await DoWorkAsync(client);
        }

        internal void Start(TcpClient client)
        {
            ThreadPool.QueueUserWorkItem(DoWork, client);
        }

    }
}
