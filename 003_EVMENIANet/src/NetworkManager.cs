/*
 * Keeps a static list of workstations keyed by IP address, accepts their TCP connections on one
 * port, and pings each of them about once per second. Init must run first, because it creates the
 * list and the cancellation source that the other methods rely on. The first successful
 * AddWorkstation starts both the listener task and the ping loop. Each accepted client is matched
 * to a workstation by its remote address and handed to a ClientReader. Stop cancels the listener,
 * ends the ping loop, and disposes and clears the workstations. All access to the shared list that
 * goes through _locker is serialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Global = EVMENIA.Net.Global;

namespace EVMENIA.Net
{
    /// <summary>
    /// Static Class for Scales Management
    /// </summary>
    public static class NetworkManager
    {
        private static TcpListener _tcpListener;
        /// <summary>
        /// Copied from the source in Init; the callback registered on it in StartListening stops
        /// the listener when Stop cancels.
        /// </summary>
        private static CancellationToken _pCancellationToken;
        private static CancellationTokenSource _pCancellationTokenSource;
        /// <summary>
        /// Checked by the ping loop before each pass; Stop clears it to end the loop.
        /// </summary>
        private static bool _bPingRunning;
        /// <summary>
        /// The ping loop sets this when it exits, and Stop waits up to 2 seconds for it.
        /// </summary>
        private static ManualResetEvent _eventStop;
        private static Task _pServerTask;

        /// <summary>
        /// Stays null until Init runs, and CheckForInit throws while it is null.
        /// </summary>
        private static List<Workstation> WorkstationList { get; set; }
        /// <summary>
        /// When true, the listener awaits each reader's StartAsync before accepting the next
        /// connection; otherwise it calls Start and loops straight back.
        /// </summary>
        public static bool IsAsync { get; set; } = false;
        public static int NetworkDelay { get; set; } = 100;
        public static int Port { get; private set; }
        /// <summary>
        /// Unlike CountOfScales, this throws a NullReferenceException before Init, while
        /// CountOfScales returns 0.
        /// </summary>
        public static int Count => WorkstationList.Count;
        public static int Timeout
        {
            get => Global.Timeout;
            set => Global.Timeout = value;
        }
        public static bool IsServerRunning { get; private set; }
        public static int CountOfScales => WorkstationList?.Count ?? 0;
        static readonly object _locker = new object();
        public delegate void InvoiceReceivedDelegate(string ip, Model.InvoiceHeader header, List<Model.InvoiceDetail> details);

        /// <summary>
        /// Calling Init again replaces the list and the cancellation source, so the previous
        /// workstations are dropped.
        /// </summary>
        public static void Init(int port = 3000)
        {
            Port = port;
            WorkstationList = new List<Workstation>();
            _pCancellationTokenSource = new CancellationTokenSource();
            _pCancellationToken = _pCancellationTokenSource.Token;
        }


        /// <summary>
        /// Network Ping for whole IP list
        /// </summary>
        private static void StartNetworkPing()
        {
            _bPingRunning = true;
            _eventStop = new ManualResetEvent(false);
            Task.Factory.StartNew(async () =>
            {
                while (_bPingRunning)
                {
                    // Walks a copy taken under the lock, so AddWorkstation or Stop may change the
                    // list during a pass.
                    Workstation[] list;
                    lock (_locker) list = WorkstationList.ToArray();
                    foreach (var wks in list)
                    {
                        var result = await PingNetworkAsync(wks.WorkstationIP);
                        wks.NetworkPingResult(result);
                    }
                    // Pings run one after another with a one second timeout each, so a pass over
                    // three unreachable hosts takes about 3 s plus this 1 s pause.
                    await Task.Delay(1000);
                }
                // Lets Stop know that the loop has finished.
                _eventStop.Set();
            }, TaskCreationOptions.LongRunning);
        }

        private static async Task<byte> PingNetworkAsync(string ip)
        {
            using var ping = new Ping();
            var reply = await ping.SendPingAsync(ip, 1000);
            // YES means the host answered within one second, NO means any other status.
            return reply.Status == IPStatus.Success ? Model.ConstDefined.PingResult.YES : Model.ConstDefined.PingResult.NO;
        }


        /// <summary>
        /// Add New Workstation
        /// </summary>
        public static CommandResult AddWorkstation(string ip, int wsNo, out Workstation ws)
        {
            var result = AddWorkstation(ip, wsNo);
            if (result == CommandResult.Ok)
            {
                // The call above appends a new workstation to the end of the list, so Last returns
                // it.
                ws = WorkstationList.Last();
                return result;
            }

            ws = null;
            return result;
        }

        private static void CheckForInit()
        {
            if (WorkstationList == null)
                throw new Exception(Messages.NotInitializedException);
        }
        /// <summary>
        /// Add New Workstation
        /// </summary>
        public static CommandResult AddWorkstation(string ip, int wsNo)
        {
            // Any exception, including the one for a missing Init, is shown in a message box and
            // reported as Error.
            try
            {
                CheckForInit();
                if (!ValidateIP(ref ip))
                {
                    return CommandResult.InvalidIP;
                }

                lock (_locker)
                {
                    if (WorkstationList.Exists(e => e.WorkstationIP.Equals(ip)))
                    {
                        return CommandResult.DuplicateIP;
                    }

                    var wks = new Workstation(ip, Port, wsNo);
                    WorkstationList.Add(wks);
                }
                // Only the first successful add starts the listener and the ping loop.
                if (!IsServerRunning)
                {
                    StartServer();
                }
                return CommandResult.Ok;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return CommandResult.Error;
            }
        }



        private static void StartServer()
        {
            // Does nothing if the list is empty or the server is already running.
            if (WorkstationList.Count <= 0)
            {
                return;
            }
            if (IsServerRunning)
            {
                return;
            }

            StartListeningTask();
            StartNetworkPing();
        }

        private static bool ValidateIP(ref string ip)
        {
            try
            {
                // Empty parts are dropped, so a trailing dot as in "1.2.3.4." still yields four
                // parts and is accepted.
                string[] ipArray = ip.Split(new[] { "." }, StringSplitOptions.RemoveEmptyEntries);
                if (ipArray.Count() != 4)
                {
                    return false;
                }

                // Each part must parse as a byte, so values from 0 to 255 pass and "256" or "a"
                // fail.
                if (!byte.TryParse(ipArray[0], out byte b1))
                {
                    return false;
                }

                if (!byte.TryParse(ipArray[1], out byte b2))
                {
                    return false;
                }

                if (!byte.TryParse(ipArray[2], out byte b3))
                {
                    return false;
                }

                if (!byte.TryParse(ipArray[3], out byte b4))
                {
                    return false;
                }

                if (b1 <= 0 || b1 > 255 || b2 < 0 || b2 > 255 || b3 < 0 || b3 > 255 || b4 < 0 || b4 > 255)
                {
                    return false;
                }

                ip = $"{b1}.{b2}.{b3}.{b4}";
                return true;
            }
            catch
            {
                return false;
            }
        }

        private static void StartListeningTask()
        {
            // The flag is set before the task starts, so a later AddWorkstation does not start a
            // second listener.
            IsServerRunning = true;
            _pServerTask = new Task(async () => await StartListening(), _pCancellationToken, TaskCreationOptions.LongRunning);
            _pServerTask.Start();
        }


        private static async Task StartListening()
        {
            try
            {
                _tcpListener = new TcpListener(new IPEndPoint(IPAddress.Any, Port));
                _tcpListener.Start();
                // Cancelling stops the listener, which makes the pending accept throw; the first
                // catch below then swallows that exception.
                _pCancellationToken.Register(() =>
                {
                    _tcpListener.Stop();
                    _tcpListener = null;
                });

                while (true)
                {
                    var client = await (_tcpListener?.AcceptTcpClientAsync());
                    // The remote address is looked up in the list, and GetScaleByIP validates and
                    // normalizes it first.
                    var clientWorkstation = GetScaleByIP(GetClientIP(client));
                    // Connections from unknown addresses are closed and skipped.
                    if (clientWorkstation == null)
                    {
                        client.Close();
                        continue;
                    }
                    var reader = new ClientReader(clientWorkstation);
                    if (IsAsync)
                    {
                        await reader.StartAsync(client);
                        continue;
                    }
                    reader.Start(client);
                }
            }
            catch (Exception) when (_pCancellationToken.IsCancellationRequested)
            { }
            catch (Exception)
            {
                // The listener couldn't start or accept, so the server no longer runs.
                IsServerRunning = false;
            }
            finally
            {
                // The listener may already be null if the cancellation callback has run.
                if (_tcpListener != null)
                {
                    _tcpListener.Stop();
                    _tcpListener = null;
                }
            }
        }

        private static string GetClientIP(TcpClient client)
        {
            return ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString();
        }

        /// <summary>
        /// Returns null for an index out of range or before Init.
        /// </summary>
        public static Workstation GetScaleByIndex(int index)
        {
            try
            {
                lock (_locker)
                {
                    CheckForInit();
                    return WorkstationList[index];
                }
            }
            catch (Exception)
            {
                return null;
            }

        }

        public static Workstation GetScaleByIP(string ip)
        {
            try
            {
                lock (_locker)
                {
                    CheckForInit();
                    // An invalid address is shown in a message box and yields null.
                    if (!ValidateIP(ref ip))
                        throw new Exception(Messages.InvalidIPException);
                    // SingleOrDefault returns null when no workstation has this IP;
                    // AddWorkstation's duplicate check keeps a match unique.
                    return WorkstationList.SingleOrDefault(x => x.WorkstationIP.Equals(ip));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy, so callers read it without taking the lock.
        /// </summary>
        public static IList<Workstation> GetScaleList()
        {
            return WorkstationList;
        }

        /// <summary>
        /// Order matters: the listener is cancelled first, then the ping loop is ended and awaited
        /// for up to 2 s, and only then are workstations disposed. The token stays cancelled, so
        /// Init has to run again before the server can be restarted.
        /// </summary>
        public static void Stop()
        {
            _pCancellationTokenSource.Cancel();
            _bPingRunning = false;
            _eventStop?.WaitOne(2000);
            foreach (var wks in WorkstationList)
            {
                wks.Dispose();
            }
            WorkstationList.Clear();
            IsServerRunning = false;
        }
    }
}
