/*
 * Drives one networked device at a fixed IP address and port. Most public methods check their
 * input and a busy flag, pack a command into a CommandPacket built with a 4-byte signature derived
 * from that IP, and hand the bytes to SendDataAsync. SendDataAsync opens a fresh TCP connection
 * for each packet, writes it, and then waits on the shared Feedback object until DataReceived sets
 * it; DataReceived is called from outside with the device's answer frame. Status text, ping
 * results and invoice frames also arrive through internal entry points. These update
 * WorkstationStatus, which raises StatusChanged, or raise the invoice events and send an
 * acknowledgement back. Most failures come back as CommandResult codes rather than exceptions, and
 * the synchronous wrappers block on the async versions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using EVMENIA.Model;
using EVMENIA.Net.Tools;
using UDP_To_AA_Bridge.Presentation;

namespace EVMENIA.Net
{
    /// <summary>
    /// Instances are created only inside this assembly, from an IP string that must parse as an
    /// address. Dispose closes the stored client and cancels the token source.
    /// </summary>
    public sealed class Workstation : IDisposable
    {
        #region private Variables

        /// <summary>
        /// Filled once by CalHash in the constructor. Every CommandPacket built here is given it,
        /// and IsSignatureValid compares four incoming bytes against it, so it must match what the
        /// device derives from the same IP.
        /// </summary>
        private readonly byte[] _arHash = new byte[4];

        /// <summary>
        /// Read by the NetStream, WorkstationClient and IsConnected properties and closed by
        /// CloseClient. SendDataAsync does not use it; it opens its own TcpClient for each packet.
        /// </summary>
        TcpClient _tcpWorkstation;

        /// <summary>
        /// Cancelled by Dispose; _pToken is the token taken from it at construction.
        /// </summary>
        private readonly CancellationTokenSource _pTokenSource;
        private CancellationToken _pToken;
        private readonly IPAddress _pClientIP;
        /// <summary>
        /// Handshake shared by all answered commands. SendDataAsync resets it for the command and
        /// waits on it, and DataReceived sets it and adds any parameters parsed from the answer.
        /// The sender reads those parameters, as PingAsync does, before the next command resets it.
        /// </summary>
        private readonly Feedback _pFeedback;
        /// <summary>
        /// The same header and detail list instances are passed to every Parse call and to the
        /// invoice events, so a handler that keeps them holds the objects handed to the next parse.
        /// </summary>
        private readonly InvoiceHeader _pInvoiceHeader;
        private readonly List<InvoiceDetail> _pInvoiceDetails;
        /// <summary>
        /// Serial of the last invoice the handlers accepted; InvoiceDataReceived treats a parsed
        /// invoice with this serial as a repeat. It starts at 0, so a first invoice whose serial is
        /// 0 counts as a repeat.
        /// </summary>
        private int _pLastInvoiceSerialReceived;
        private readonly InvoiceParser _pInvoiceParser;
        /// <summary>
        /// Holds a WorkstationStatuses value cast to byte. Write it through the WorkstationStatus
        /// property so StatusChanged fires.
        /// </summary>
        private byte _btWorkstationStatus;
        /// <summary>
        /// Last value passed to NetworkPingResult, compared with the next one to detect a run of
        /// identical results; starts as NONE.
        /// </summary>
        private byte _btPingResult;

        /// <summary>
        /// Countdown for the current run of identical ping results. The constructor sets it to 3,
        /// the same value NetworkPingResult resets it to when the result changes.
        /// </summary>
        private byte _btPingTry = 2;
        /// <summary>
        /// Number of qualifying YES runs that NetworkPingResult swallows before moving an Unknown
        /// or Unavailable workstation to Offline; it only counts down.
        /// </summary>
        private int _deviceFoundTry = 5;
        /// <summary>
        /// Starts as WiFi and is switched by status answers carrying LAN or WIFI. SendPluFastAsync
        /// uses it to choose the chunk limit and whether to pause after each send.
        /// </summary>
        private NetworkConnectionTypes _pLanWiFi;
        private int _pWorkstationPort;
        private int _pWorkstationNo;
        /// <summary>
        /// Milliseconds SendPluFastAsync sleeps after each send attempt while on LAN; the
        /// constructor sets 100.
        /// </summary>
        private int _iNetworkLanDelay;
        private String _pWorkstationIP;
        #endregion

        #region Events

        /// <summary>
        /// When at least one handler is attached, this event is raised instead of InvoiceReceived.
        /// The done value it returns decides whether the invoice is accepted, recorded and
        /// acknowledged; with several handlers, the value written by the last one wins.
        /// </summary>
        public event InvoiceReceivedWithConfirmDelegate InvoiceReceivedWithConfirm;

        public delegate void InvoiceReceivedWithConfirmDelegate(Workstation ws, InvoiceHeader header, IList<InvoiceDetail> details, out bool done);

        /// <summary>
        /// Raised only when InvoiceReceivedWithConfirm has no handlers. The invoice then counts as
        /// accepted unless a handler throws.
        /// </summary>
        public event InvoiceReceivedDelegate InvoiceReceived;

        public delegate void InvoiceReceivedDelegate(Workstation ws, InvoiceHeader header, IList<InvoiceDetail> details);

        /// <summary>
        /// Raised by the WorkstationStatus setter only when the value changes, and by
        /// RaiseStatusChanged with the current value regardless.
        /// </summary>
        public event StatusChangedDelegate StatusChanged;

        public delegate void StatusChangedDelegate(Workstation ws, byte status);

        /// <summary>
        /// Raised by the bulk PLU senders with a whole percentage, only when it differs from the
        /// last value reported in that transfer.
        /// </summary>
        public event SendingPluProgressChangedDelegate SendingPluProgressChanged;

        public delegate void SendingPluProgressChangedDelegate(Workstation ws, int percent);

        /// <summary>
        /// Per-call progress callback that the bulk PLU senders invoke with the same value right
        /// after SendingPluProgressChanged.
        /// </summary>
        public delegate void ProgressCallbackDelegate(int percent);

        #endregion

        #region Properties

        public int LastInvoiceSerialReceived
        {
            get => _pLastInvoiceSerialReceived;
            private set => _pLastInvoiceSerialReceived = value;
        }

        public NetworkConnectionTypes NetworkConnectionType
        {
            get => _pLanWiFi;
            private set => _pLanWiFi = value;
        }

        public int WorkstationPort
        {
            get => _pWorkstationPort;
            private set => _pWorkstationPort = value;
        }

        public int WorkstationNo
        {
            get => _pWorkstationNo;
            private set => _pWorkstationNo = value;
        }

        public byte WorkstationStatus
        {
            get => _btWorkstationStatus;
            private set
            {
                // Writes of the same value return early, so repeated status answers that report no
                // change raise nothing.
                if (_btWorkstationStatus == value) return;
                _btWorkstationStatus = value;
                StatusChanged?.Invoke(this, _btWorkstationStatus);
            }
        }

        /// <summary>
        /// Public so callers can tune the per-chunk pause in SendPluFastAsync. No range is
        /// enforced, and the value goes to Thread.Sleep, which throws for negatives other than -1;
        /// inside a transfer that ends as ExeptionError.
        /// </summary>
        public int NetworkLanDelay
        {
            get => _iNetworkLanDelay;
            set => _iNetworkLanDelay = value;
        }

        public string WorkstationIP
        {
            get => _pWorkstationIP;
            private set => _pWorkstationIP = value;
        }

        /// <summary>
        /// Each read calls GetStream on the stored client, so it throws while no client is stored.
        /// </summary>
        private NetworkStream NetStream => _tcpWorkstation.GetStream();
        private TcpClient WorkstationClient => _tcpWorkstation;

        /// <summary>
        /// False both when no client is stored and when the stored one reports itself disconnected.
        /// </summary>
        private bool IsConnected => _tcpWorkstation?.Connected ?? false;

        /// <summary>
        /// Set wherever an exception is turned into CommandResult.ExeptionError, so a caller seeing
        /// that result can read the cause here. Later successful calls never clear it.
        /// </summary>
        public Exception LastException { get; private set; }

        public bool IsBusy { get; private set; }

        #endregion

        #region - Constructor -

        /// <summary>
        /// Stores the endpoint and derives the signature before anything else. IPAddress.Parse
        /// throws on a string that is not an address, so a bad IP fails construction; wsNo defaults
        /// to 0.
        /// </summary>
        internal Workstation(String wsIP, int wsPort, int wsNo = 0)
        {
            WorkstationPort = wsPort;
            WorkstationIP = wsIP;
            WorkstationNo = wsNo;
            CalHash(wsIP);

            _pTokenSource = new CancellationTokenSource();
            _pToken = _pTokenSource.Token;

            _pClientIP = IPAddress.Parse(wsIP);

            _pFeedback = new Feedback();
            _pInvoiceHeader = new InvoiceHeader();
            _pInvoiceDetails = new List<InvoiceDetail>();
            _pInvoiceParser = new InvoiceParser();

            // Matches the value NetworkPingResult resets to when the result changes. Overriding
            // the initializer only matters if the first reported result equals NONE.
            _btPingTry = 3;
            _btPingResult = ConstDefined.PingResult.NONE;

            // Assumed until a status answer names the connection type, so fast PLU transfers use
            // the smaller non-LAN chunk limit until then.
            NetworkConnectionType = NetworkConnectionTypes.WiFi;
            NetworkLanDelay = 100;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Blocks the calling thread through AsyncHelper until the async command finishes; every
        /// wrapper below goes through it.
        /// </summary>
        private CommandResult RunSync(Func<Task<CommandResult>> task)
        {
            return AsyncHelper.RunSync(task);
        }

        /// <summary>
        /// Synchronous wrappers: each blocks the caller until the matching async method returns its
        /// CommandResult.
        /// </summary>
        public CommandResult SendSystemSetting(SystemSetting setting) => RunSync(() => SendSystemSettingAsync(setting));
        public CommandResult SendPaidInvoiceRFID(string code) => RunSync(() => SendPaidInvoiceRFIDAsync(code));
        public CommandResult SendRFIDSetting(RFIDSetting setting) => RunSync(() => SendRFIDSettingAsync(setting));
        public CommandResult SendPrinterSetting(PrinterSetting setting) => RunSync(() => SendPrinterSettingAsync(setting));
        public CommandResult SendUserSetting(UserSetting setting) => RunSync(() => SendUserSettingAsync(setting));
        public CommandResult SendBarcodeSetting(BarcodeSetting setting) => RunSync(() => SendBarcodeSettingAsync(setting));
        public CommandResult UpdateDateTime(DateTime dt) => RunSync(() => UpdateDateTimeAsync(dt));

        /// <summary>
        /// Blocks the same way, but returns the PingResult with the device number and user name.
        /// </summary>
        public PingResult Ping() => AsyncHelper.RunSync(()=>PingAsync());

        /// <summary>
        /// The list wrappers pass no groups and no progress callback, so no PLU links are built and
        /// progress is reported only through SendingPluProgressChanged.
        /// </summary>
        public CommandResult SendPluAll(List<IPlu> plus) => RunSync(() => SendPluAllAsync(plus));
        public CommandResult SendPluFast(List<IPlu> plus) => RunSync(() => SendPluFastAsync(plus));
        public CommandResult SendPluSingle(Plu plu) => RunSync(() => SendPluSingleAsync(plu));

        /// <summary>
        /// Asks the device for its number and user name with a WorkstationName packet that carries
        /// only the signature. DataReceived splits the answer text at commas and, when it has
        /// exactly two fields, stores them as feedback parameters; an answer of 7,Cashier gives
        /// WorkstationNo 7 and UserName Cashier. Unlike most commands, it runs even when the status
        /// is Unavailable.
        /// </summary>
        public async Task<PingResult> PingAsync()
        {
            PingResult res = new PingResult();

            try
            {
                if (_pFeedback.IsBusy)
                    return new PingResult() { Result = CommandResult.Busy };

                var cmd = (byte)NetSDK.TransferTypes.WorkstationName;
                var cl = new CommandPacket(cmd, _arHash);

                res.Result = await SendDataAsync(cl.GetPacketBytes(), cmd);

                if (res.Result == CommandResult.Ok)
                {
                    // An Ok result with no parameters means an answer arrived but did not split
                    // into two fields, which DataReceived acknowledges without parameters.
                    if (_pFeedback.Params.Count == 0)
                        res.Result = CommandResult.PingError;
                    else
                    {
                        // Convert.ToInt16 parses the text field, so a non-numeric or out-of-range
                        // number throws and the call ends as ExeptionError.
                        res.WorkstationNo = Convert.ToInt16(_pFeedback[0]);
                        res.UserName = (string)_pFeedback[1];
                    }
                }

                return res;
            }
            catch (Exception ex)
            {
                LastException = ex;
                res.Result = CommandResult.ExeptionError;
                return res;
            }
        }

        #region New Methods

        /// <summary>
        /// Answers a test request with a fixed text in a RespondToTest packet. SendDataAsync does
        /// not wait for a reply to this command, and any exception is swallowed; nothing is sent
        /// while another command is in flight.
        /// </summary>
        internal async Task ResponseToTest()
        {
            if (_pFeedback.IsBusy)
                return;
            try
            {
                byte cmd = (byte)NetSDK.TransferTypes.RespondToTest;
                CommandPacket commandList = new CommandPacket(cmd, _arHash);
                commandList.AddRange(DataPacking.GetStringBytes("ER490"));
                // Thread.Sleep blocks the calling thread for one second before sending, rather
                // than yielding as an await would.
                Thread.Sleep(1000);
                await SendDataAsync(commandList.GetPacketBytes(), cmd);
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Sends a paid-invoice code as a 32-bit unsigned number: "12345" becomes the four bytes of
        /// 12345 in the machine's byte order. Only the code is checked here, not the busy flag or
        /// the workstation status.
        /// </summary>
        public async Task<CommandResult> SendPaidInvoiceRFIDAsync(string code)
        {
            try
            {
                if (string.IsNullOrEmpty(code))
                    return CommandResult.CodeIsEmpty;
                // Rejects text that is not a whole number from 0 to 4294967295, including negative
                // values.
                if (!uint.TryParse(code, out var uintCode))
                    return CommandResult.BadFormat;

                byte cmd = (byte)NetSDK.TransferTypes.PaidInvoiceRFID;

                CommandPacket commandList = new CommandPacket(cmd, _arHash);
                commandList.AddRange(BitConverter.GetBytes(uintCode));

                var res = await SendDataAsync(commandList.GetPacketBytes(), cmd);

                return res;
            }
            catch (Exception ex)
            {
                LastException = ex;
                return CommandResult.ExeptionError;
            }
        }

        /// <summary>
        /// Common pattern: refuse while busy, refuse when the status is Unavailable, append the
        /// packed setting to a packet built from the command and signature, send, and wait for the
        /// device's acknowledgement.
        /// </summary>
        public async Task<CommandResult> SendRFIDSettingAsync(RFIDSetting setting)
        {
            try
            {
                if (_pFeedback.IsBusy)
                    return CommandResult.Busy;

                if (WorkstationStatus == (byte)WorkstationStatuses.Unavailable)
                    return CommandResult.Unavailable;

                byte cmd = (byte)NetSDK.TransferTypes.RFIDEnabled;

                CommandPacket commandList = new CommandPacket(cmd, _arHash);
                commandList.AddRange(DataPacking.GetRFIDSettingBytes(setting));

                var res = await SendDataAsync(commandList.GetPacketBytes(), cmd);

                return res;
            }
            catch (Exception ex)
            {
                LastException = ex;
                return CommandResult.ExeptionError;
            }
        }

        /// <summary>
        /// Same pattern as the RFID setting, for label settings; DataReceived acknowledges
        /// LabelSetting answers.
        /// </summary>
        public async Task<CommandResult> SendLabelSettingAsync(LabelSetting setting)
        {
            try
            {
                if (_pFeedback.IsBusy)
                    return CommandResult.Busy;

                if (WorkstationStatus == (byte)WorkstationStatuses.Unavailable)
                    return CommandResult.Unavailable;

                byte cmd = (byte)NetSDK.TransferTypes.LabelSetting;

                CommandPacket commandList = new CommandPacket(cmd, _arHash);
                commandList.AddRange(DataPacking.GetLabelSettingBytes(setting));

                var res = await SendDataAsync(commandList.GetPacketBytes(), cmd);

                return res;
            }
            catch (Exception ex)
            {
                LastException = ex;
                return CommandResult.ExeptionError;
            }
        }

        /// <summary>
        /// Packs without a try block and without the Unavailable check, so an exception from
        /// DataPacking reaches the caller instead of becoming ExeptionError. Connection failures
        /// still come back as results from SendDataAsync.
        /// </summary>
        public async Task<CommandResult> SendBarcodeSettingAsync(Model.BarcodeSetting setting)
        {
            if (_pFeedback.IsBusy)
                return CommandResult.Busy;

            byte cmd = (byte)NetSDK.TransferTypes.BarcodeSetting;

            CommandPacket commandList = new CommandPacket(cmd, _arHash);
            commandList.AddRange(DataPacking.GetBarcodeSettingBytes(setting));

            var res = await SendDataAsync(commandList.GetPacketBytes(), cmd);

            return res;
        }

        /// <summary>
        /// Checks ranges before packing: a workstation number up to 99, a currency equal to one of
        /// the two defined constants, and a display brightness from 0 to 15. The first failing
        /// check decides the result.
        /// </summary>
        public async Task<CommandResult> SendSystemSettingAsync(SystemSetting setting)
        {
            try
            {
                if (_pFeedback.IsBusy)
                    return CommandResult.Busy;

                if (WorkstationStatus == (byte)WorkstationStatuses.Unavailable)
                    return CommandResult.Unavailable;

                if (setting.WorkstationNo > 99)
                    return CommandResult.IncorrectWorkstationNo;

                if (setting.CurrencyType != ConstDefined.Currency.RIAL && setting.CurrencyType != ConstDefined.Currency.TOMAN)
                    return CommandResult.ErrorInCurrency;

                if (setting.DisplayBrightness > 15 || setting.DisplayBrightness < 0)
                    return CommandResult.ErrorInDisplayBrightness;

                byte cmd = (byte)NetSDK.TransferTypes.SystemSetting;

                CommandPacket commandList = new CommandPacket(cmd, _arHash);
                commandList.AddRange(DataPacking.GetSystemSettingBytes(setting));

                var res = await SendDataAsync(commandList.GetPacketBytes(), cmd);

                return res;
            }
            catch (Exception ex)
            {
                LastException = ex;
                return CommandResult.ExeptionError;
            }
        }

        public async Task<CommandResult> SendPrinterSettingAsync(PrinterSetting setting)
        {
            try
            {
                if (_pFeedback.IsBusy)
                    return CommandResult.Busy;

                if (WorkstationStatus == (byte)WorkstationStatuses.Unavailable)
                    return CommandResult.Unavailable;

                byte cmd = (byte)NetSDK.TransferTypes.PrinterSetting;
                CommandPacket commandList = new CommandPacket(cmd, _arHash);

                // A print colour above 100 is rejected. The packet already exists at this point,
                // but nothing is sent on a failed check.
                if (setting.PrintColor > 100)
                    return CommandResult.ErrorPrinterColor;

                // Rounds the print colour down to a multiple of ten: 57 becomes 50, and 100 stays
                // 100.
                setting.PrintColor -= (byte)(setting.PrintColor % 10);

                // Both the header and the title font size must be LARGE or SMALL.
                if (setting.HeaderFontSize != ConstDefined.PrinterFontSize.LARGE && setting.HeaderFontSize != ConstDefined.PrinterFontSize.SMALL)
                    return CommandResult.ErrorInFontSize;

                if (setting.TitleFontSize != ConstDefined.PrinterFontSize.LARGE && setting.TitleFontSize != ConstDefined.PrinterFontSize.SMALL)
                    return CommandResult.ErrorInFontSize;

                // Keeps only the last two digits of the count: 105 becomes 5 and 100 becomes 0.
                setting.PrintCount %= 100;

                commandList.AddRange(DataPacking.GetPrinterSettingBytes(setting));

                var res = await SendDataAsync(commandList.GetPacketBytes(), cmd);

                return res;
            }
            catch (Exception ex)
            {
                LastException = ex;
                return CommandResult.ExeptionError;
            }
        }

        /// <summary>
        /// Validates a keyboard-to-memory map of 1 to 200 entries with keys from 0 to 200, each key
        /// used once. GetMemoryMapBytes can then reject the list with its own result before
        /// anything is sent. The busy and Unavailable checks sit outside the try.
        /// </summary>
        public async Task<CommandResult> SendMemoryMapAsync(List<MemoryMap> maps)
        {
            CommandResult ret = CommandResult.Ok;
            if (_pFeedback.IsBusy)
                return CommandResult.Busy;
            if (WorkstationStatus == (byte)WorkstationStatuses.Unavailable)
                return CommandResult.Unavailable;
            try
            {
                if (maps.Count == 0)
                    return CommandResult.EmptyList;

                if (maps.Count > 200)
                    return CommandResult.MoreThan200Items;

                // Counts keys that appear more than once. This is computed first but reported only
                // after the range check, so an out-of-range key wins over a duplicate.
                int duplicate = maps.GroupBy(x => x.Keyboard)
                              .Where(e => e.Count() > 1)
                              .Count();

                foreach (var map in maps)
                {
                    if (map.Keyboard<0 || map.Keyboard>200)
                        return CommandResult.IncorrectKeyboard;
                }

                if (duplicate > 0)
                    return CommandResult.DuplicateKeyboard;

                byte cmd = (byte)NetSDK.TransferTypes.MemoryMap;
                CommandPacket commandList = new CommandPacket(cmd, _arHash);

                // GetMemoryMapBytes reports its own validation through ret; a non-Ok value is
                // returned without sending.
                var mapBytes = DataPacking.GetMemoryMapBytes(maps, out ret);

                if (ret != CommandResult.Ok)
                    return ret;

                commandList.AddRange(mapBytes);

                var res = await SendDataAsync(commandList.GetPacketBytes(), cmd);

                return res;
            }
            catch (Exception ex)
            {
                LastException = ex;
                return CommandResult.ExeptionError;
            }
        }

        /// <summary>
        /// Validates the user list, moves the first full-access user to the front, and sends the
        /// adjusted setting.
        /// </summary>
        public async Task<CommandResult> SendUserSettingAsync(UserSetting setting)
        {
            try
            {
                if (_pFeedback.IsBusy)
                    return CommandResult.Busy;

                if (WorkstationStatus == (byte)WorkstationStatuses.Unavailable)
                    return CommandResult.Unavailable;

                byte cmd = (byte)NetSDK.TransferTypes.UserSetting;
                var actionsIndex = -1;

                CommandPacket commandList = new CommandPacket(cmd, _arHash);
                {

                    // Checked before the count, so an empty user list with ActiveUserIndex 0
                    // returns InvalidActiveUserIndex rather than InvalidNumberOfUsers.
                    if (setting.ActiveUserIndex >= setting.Users.Count)
                        return CommandResult.InvalidActiveUserIndex;

                    if (setting.Users.Count == 0 || setting.Users.Count > ConstDefined.Size.MAX_USER_COUNT)
                        return CommandResult.InvalidNumberOfUsers;

                    var userIndex = 0;

                    foreach (var user in setting.Users)
                    {
                        // User names must have 1 to 10 characters, and passwords 1 to 4 digits.
                        if (string.IsNullOrEmpty(user.UserName) || string.IsNullOrEmpty(user.Password))
                            return CommandResult.UserNameOrPasswordEmpty;

                        if (user.UserName.Length >= 11)
                            return CommandResult.InvalidUserNameLength;

                        if (user.Password.Length >= 5 || user.Password.Length == 0)
                            return CommandResult.InvalidPasswordLength;

                        // In .NET, \d matches any Unicode decimal digit, so digits from other
                        // scripts pass this check as well as 0 to 9.
                        if (!Regex.IsMatch(user.Password, @"^\d+$"))
                            return CommandResult.PasswordAcceptOnlyDigits;

                        // A full-access user has all nine permission flags set; only the first
                        // such user in list order is remembered.
                        if (user.AccessSetting && user.EditInvoice && user.EditPlu && user.ManualSale && user.RejectInvoice && user.Report && user.SaleChangePrice && user.SaleManualWeight && user.Discount && actionsIndex == -1)
                            actionsIndex = userIndex;

                        userIndex++;

                    }

                    if (actionsIndex == -1)
                        return CommandResult.DefineAtleastOneFullaccessUser;

                    if (actionsIndex > 0)
                    {
                        // Example: with the full-access user at index 2, an active index of 0
                        // becomes 1, 2 becomes 0, and 3 stays 3.
                        setting.Users.Move(actionsIndex, 0);
                        // The active user is kept: the moved user is now first, and those before it
                        // are one place later.
                        if (setting.ActiveUserIndex <= actionsIndex)
                            setting.ActiveUserIndex = (byte)(setting.ActiveUserIndex == actionsIndex ? 0 : setting.ActiveUserIndex + 1);
                    }

                    // Packing uses the reordered list and the adjusted active index.
                    commandList.AddRange(DataPacking.GetUserSettingBytes(setting));

                    var res = await SendDataAsync(commandList.GetPacketBytes(), cmd);

                    return res;
                }
            }
            catch (Exception ex)
            {
                LastException = ex;
                return CommandResult.ExeptionError;
            }
        }

        /// <summary>
        /// Expands the caller's tare list into exactly 20 entries numbered 1 to 20, filling each
        /// missing number with a default PackingTare of that number. For input numbers 3 and 7, the
        /// packed list keeps those two entries at positions 3 and 7 and has defaults everywhere
        /// else.
        /// </summary>
        public async Task<CommandResult> SendPackingTareListAsync(List<PackingTare> tareList)
        {
            if (_pFeedback.IsBusy)
                return CommandResult.Busy;
            if (WorkstationStatus == (byte)WorkstationStatuses.Unavailable)
                return CommandResult.Unavailable;
            try
            {
                var newTareList = new List<PackingTare>();
                var cmd = (byte)NetSDK.TransferTypes.PackingTareList;
                var commandList = new CommandPacket(cmd, _arHash);
                {
                    // Numbers must lie from 1 to 20. On an empty list, Max throws and the call
                    // ends as ExeptionError.
                    if (tareList.Max(x => x.No) > 20 || tareList.Min(x => x.No) <= 0)
                        return CommandResult.WrongTareNo;

                    for (var i = 0; i < 20; i++)
                    {
                        var tare = tareList.Where(x => x.No == i + 1);

                        if (tare == null || tare.Count() == 0)
                            newTareList.Add(new PackingTare() { No = i + 1 });
                        else
                        {
                            // The same number given twice is rejected, and each given amount must
                            // not exceed 5000.
                            if (tare.Count() > 1)
                                return CommandResult.DuplicateTareNo;

                            if (tare.ElementAt(0).Amount > 5000)
                                return CommandResult.TareOverweight;

                            newTareList.Add(tare.ElementAt(0));
                        }
                    }

                    commandList.AddRange(DataPacking.GetPackingTareListBytes(newTareList));

                    return await SendDataAsync(commandList.GetPacketBytes(), cmd);
                }
            }
            catch (Exception ex)
            {
                LastException = ex;
                return CommandResult.ExeptionError;
            }
        }

        #endregion

        /// <summary>
        /// Sends the date and time as text from GetUpdateDateTimeString. DataReceived answers a
        /// Synchronize reply by adding true as a parameter before setting the feedback.
        /// </summary>
        public async Task<CommandResult> UpdateDateTimeAsync(DateTime dt)
        {
            if (_pFeedback.IsBusy)
                return CommandResult.Busy;
            if (WorkstationStatus == (byte)WorkstationStatuses.Unavailable)
                return CommandResult.Unavailable;
            try
            {
                var cmd = (byte)NetSDK.TransferTypes.Synchronize;
                var cl = new CommandPacket(cmd, _arHash);
                cl.AppendText(DataPacking.GetUpdateDateTimeString(dt));

                var res = await SendDataAsync(cl.GetPacketBytes(), cmd);

                return res;
            }
            catch (Exception ex)
            {
                LastException = ex;
                return CommandResult.ExeptionError;
            }
        }

        /// <summary>
        /// Sends a whole PLU list in chunks. After the per-PLU, duplicate and group checks,
        /// NormalizePluGroup sorts the list in place by memory number and builds the group links.
        /// GetPluFastBytes then fills each packet from a cursor kept in ctr, completed and first
        /// across calls. Each packet gets up to three retries, and progress is reported as a
        /// percentage of the list.
        /// </summary>
        public async Task<CommandResult> SendPluFastAsync<T>(List<T> plus, List<PluGroup> groups = null, ProgressCallbackDelegate ProgressCallback = null) where T : IPlu
        {
            if (_pFeedback.IsBusy)
                return CommandResult.Busy;
            if (WorkstationStatus == (byte)WorkstationStatuses.Unavailable)
                return CommandResult.Unavailable;

            int i = 0;
            int ctr = 0;
            int progress = 0;
            int faults = 0;

            int progressRate = 0;

            bool completed = false;

            bool first = true;

            byte cmd = (byte)NetSDK.TransferTypes.PluFast;

            CommandPacket commandList = new CommandPacket(cmd, _arHash);
            CommandResult ret = CommandResult.NONE;

            try
            {
                // Every PLU is validated before anything is sent. The first failure, scanning from
                // the end of the list, is returned, and each PLU that passes has its attribute set
                // to NORMAL.
                for (i = (plus.Count - 1); i >= 0; i--)
                {
                    ret = ValidatePlu(plus[i]);
                    if (ret != CommandResult.Ok)
                        return ret;

                    var plu = plus[i];
                    plu.Attrib = ConstDefined.PluAtrib.NORMAL;
                }

                //validation of plues for repeat
                if (plus.GroupBy(x => x.Memory)
                            .Where(e => e.Count() > 1)
                            .Count() > 0)
                    return CommandResult.DuplicatePluIndex;

                // Barcodes must be unique among the PLUs that have one; empty and null barcodes
                // are left out of the check.
                if (plus.Where(x => !string.IsNullOrEmpty(x.Barcode))
                            .GroupBy(x => x.Barcode)
                            .Where(e => e.Count() > 1)
                            .Count() > 0)
                    return CommandResult.DuplicateBarcode;

                //validation of groups
                if (groups != null)
                {
                    ret = ValidateGroups(groups);
                    if (ret != CommandResult.Ok)
                        return ret;
                }

                // Sorts the caller's list in place and, when groups are given, rewrites GroupId
                // and RefPluIndex. A group naming a memory number absent from the list makes
                // PluByMemory throw, and the call ends as ExeptionError.
                ret = NormalizePluGroup(plus, groups);

                if (ret != CommandResult.Ok)
                {
                    Logger.Log("NormalizePluGroup Faulty !!!");
                    return ret;
                }

                // Here Global.Counter only numbers the "Send Data" log lines; each transfer
                // restarts it at 0.
                Global.Counter = 0;

                // Limit handed to GetPluFastBytes for one packet: 4000 on LAN, and 1350 on WiFi or
                // any other connection type.
                var maxplu = 4000;

                if (NetworkConnectionType != NetworkConnectionTypes.Lan)
                    maxplu = 1350;

                while (!completed)
                {
                    // Appends the next chunk and advances ctr; GetPluFastBytes sets completed,
                    // which ends the outer loop.
                    commandList.AddRange(DataPacking.GetPluFastBytes(plus, maxplu, ref ctr, ref completed, ref first));

                    _pFeedback.Reset(cmd);

                    Logger.Log(string.Format("Send Data #{0:d}", ++Global.Counter));

                    faults = 0;
                    // One attempt plus up to three retries, so four sends at most. On LAN, each
                    // attempt, failed or not, is followed by the NetworkLanDelay pause.
                    while (true)
                    {
                        ret = await SendDataAsync(commandList.GetPacketBytes(), cmd);
                        if (NetworkConnectionType == NetworkConnectionTypes.Lan)
                            Thread.Sleep(NetworkLanDelay);

                        if (ret != CommandResult.Ok && faults < 3)
                        {
                            faults++;
                            Logger.Log(string.Format(">>>>>> Retry : {0:d} >>>>>>>", faults));
                            continue;
                        }
                        else
                            break;
                    }

                    if (ret != CommandResult.Ok)
                    {
                        Logger.Log("<<<<<<<<<<<< Error : Data Sending Failed >>>>>>>>>>>>");
                        return ret;
                    }

                    // Reset is called before the next chunk is appended, so each packet carries
                    // one chunk rather than everything sent so far.
                    commandList.Reset(cmd);

                    // ctr serves as the number of PLUs packed so far: 500 of 2000 gives 25, and
                    // integer division rounds down.
                    progress = ctr * 100 / plus.Count;

                    if (progress != progressRate)
                    {
                        SendingPluProgressChanged?.Invoke(this, progress);
                        ProgressCallback?.Invoke(progress);
                        progressRate = progress;
                    }
                }

                Logger.Log("<<<<<<<<<< Data Send Completely >>>>>>>>>>");

                return CommandResult.Ok;
            }
            catch (Exception ex)
            {
                LastException = ex;
                return CommandResult.ExeptionError;
            }
        }


        /// <summary>
        /// Sends the PLU list page by page with GetPluAllBytes, after the same validation and group
        /// linking as SendPluFastAsync. Progress is reported as pages sent over pages expected.
        /// </summary>
        public async Task<CommandResult> SendPluAllAsync<T>(List<T> plus, List<PluGroup> groups = null, ProgressCallbackDelegate ProgressCallback = null) where T : IPlu
        {
            CommandResult ret = CommandResult.Ok;

            if (_pFeedback.IsBusy)
                return CommandResult.Busy;
            if (WorkstationStatus == (byte)WorkstationStatuses.Unavailable)
                return CommandResult.Unavailable;
            try
            {
                int faults = 0;
                // ctr starts at -1 here, unlike 0 in the fast transfer; it and pageIndex are
                // cursor state that GetPluAllBytes advances.
                int ctr = -1;
                int pageIndex = 0;
                int cnt = 0;
                int sent = 0;
                int progress = 0;
                bool completed = false;
                // Starting at -1 means the first computed percentage is always reported.
                int progressRate = -1;
                bool first = true;
                byte cmd = (byte)NetSDK.TransferTypes.PluAll;
                CommandPacket commandList = new CommandPacket(cmd, _arHash);


                for (int i = (plus.Count - 1); i >= 0; i--)
                {
                    ret = ValidatePlu(plus[i]);
                    if (ret != CommandResult.Ok)
                        return ret;

                    var plu = plus[i];
                    plu.Attrib = ConstDefined.PluAtrib.NORMAL;
                }

                //validation of plues for repeat
                if (plus.GroupBy(x => x.Memory)
                            .Where(e => e.Count() > 1)
                            .Count() > 0)
                    return CommandResult.DuplicatePluIndex;

                if (plus.Where(x => !string.IsNullOrEmpty(x.Barcode))
                            .GroupBy(x => x.Barcode)
                            .Where(e => e.Count() > 1)
                            .Count() > 0)
                    return CommandResult.DuplicateBarcode;

                //validation of groups
                if (groups != null)
                {
                    ret = ValidateGroups(groups);
                    if (ret != CommandResult.Ok)
                        return ret;
                }

                ret = NormalizePluGroup<T>(plus, groups);

                if (ret != CommandResult.Ok)
                {
                    Logger.Log("NormalizePluGroup Faulty !!!");
                    return ret;
                }

                // The page size is read from the first PLU, so an empty list throws here and ends
                // as ExeptionError.
                var pluPerPage = plus[0].PLU_PER_PAGE;

                // Rounds the page count up: 250 PLUs at 100 per page give 2 full pages plus one
                // for the remaining 50, so 3.
                cnt = plus.Count / pluPerPage;

                if (plus.Count % pluPerPage > 0)
                    cnt++;

                Global.Counter = 0;

                while (!completed)
                {
                    commandList.AddRange(DataPacking.GetPluAllBytes(plus, ref ctr, ref pageIndex, out completed, ref first));

                    _pFeedback.Reset(cmd);

                    Logger.Log(string.Format("Send Data #{0:d}", ++Global.Counter));

                    faults = 0;

                    // Same retry rule as the fast transfer, but with no pause between attempts on
                    // LAN.
                    while (true)
                    {
                        ret = await SendDataAsync(commandList.GetPacketBytes(), cmd);

                        if (ret != CommandResult.Ok && faults < 3)
                        {
                            faults++;
                            Logger.Log(string.Format(">>>>>> Retry : {0:d} >>>>>>>", faults));
                            continue;
                        }
                        else
                            break;
                    }

                    if (ret != CommandResult.Ok)
                    {
                        Logger.Log("<<<<<<<<<<<< Error : Data Sending Failed >>>>>>>>>>>>");
                        return ret;
                    }

                    commandList.Reset(cmd);

                    sent++;
                    // With 3 pages, progress goes 33, 66, 100.
                    progress = sent * 100 / cnt;

                    if (progress != progressRate)
                    {
                        SendingPluProgressChanged?.Invoke(this, progress);
                        ProgressCallback?.Invoke(progress);
                        progressRate = progress;
                    }
                }

                Logger.Log("<<<<<<<<<< Data Send Completely >>>>>>>>>>");

                return CommandResult.Ok;
            }
            catch (Exception ex)
            {
                LastException = ex;
                return CommandResult.ExeptionError;
            }
        }

        /// <summary>
        /// Forwards to SendGenericPluSingleAsync.
        /// </summary>
        public async Task<CommandResult> SendPluSingleAsync<T>(T plu) where T : IPlu
        {
            return await SendGenericPluSingleAsync<T>(plu);
        }

        /// <summary>
        /// Sends one PLU and passes DateTime.Now to the packer. It checks the busy flag and
        /// ValidatePlu, but not the Unavailable status, and builds no group links.
        /// </summary>
        private async Task<CommandResult> SendGenericPluSingleAsync<T>(T plu) where T : IPlu
        {
            //register Plu
            try
            {
                if (_pFeedback.IsBusy)
                    return CommandResult.Busy;

                byte cmd;

                cmd = (byte)NetSDK.TransferTypes.SinglePlu;

                CommandPacket commandList = new CommandPacket(cmd, _arHash);

                try
                {
                    var ret = ValidatePlu(plu);
                    if (ret != CommandResult.Ok)
                        return ret;
                }
                catch (Exception ex)
                {
                    LastException = ex;
                    return CommandResult.ExeptionError;
                }

                commandList.AddRange(DataPacking.GetPluSingleBytes(plu, DateTime.Now));

                var res = await SendDataAsync(commandList.GetPacketBytes(), cmd);

                return res;
            }
            catch (Exception ex)
            {
                LastException = ex;
                return CommandResult.ExeptionError;
            }
        }
        #endregion
        #region private methods
        /// <summary>
        /// Each group needs a header memory above 0 and from 1 to MAX_GROUP_ITEMS items. Whether
        /// these memory numbers exist is not checked here; PluByMemory throws later in
        /// NormalizePluGroup when one is missing.
        /// </summary>
        private CommandResult ValidateGroups(List<PluGroup> groups)
        {
            foreach (var group in groups)
            {
                if (group.GroupHeaderMemory <= 0)
                    return CommandResult.NoHeaderInGroupDefined;

                if (group.GroupItemsMemory.Count <= 0)
                    return CommandResult.NoItemsInGroupDefined;

                if (group.GroupItemsMemory.Count > ConstDefined.Size.MAX_GROUP_ITEMS)
                    return CommandResult.CountOfGroupItemsMoreThanMaxNumber;
            }

            return CommandResult.Ok;
        }

        /// <summary>
        /// Checks in this order: a memory number of at least 1, a name, a non-zero unit price, tax
        /// of at most 50, and percentage discount bounds of at most 100. NORMAL PLUs must also have
        /// a unit price above 10, so 10 is rejected and 11 passes.
        /// </summary>
        private CommandResult ValidatePlu(IPlu plu)
        {
            if (plu.Memory < 1)
                return CommandResult.InvalidPluMemoryNumber;

            if (string.IsNullOrEmpty(plu.Name))
                return CommandResult.PluWithEmptyName;

            if (plu.UnitPrice == 0)
                return CommandResult.PluWithEmptyUnitPrice;

            if (plu.Tax > 50) { return CommandResult.IncorrectTaxAmount; }

            if (plu.DiscountType == ConstDefined.DiscountType.PERCENT)
            {
                if(plu.DiscountAmountMin>100 || plu.DiscountAmountMax > 100)
                    return CommandResult.IncorrectDiscountAmount;
            }

            if (plu.Attrib == ConstDefined.PluAtrib.NORMAL && plu.UnitPrice <= 10)
                return CommandResult.IncorrectPluSalePrice;

            return CommandResult.Ok;
        }

        /// <summary>
        /// Memory numbers start at 1, as ValidatePlu requires, while the index is 0-based, so
        /// memory 1 gives 0. The RefPluIndex links use the same Memory - 1 rule.
        /// </summary>
        private int PluIndex(Plu plu)
        {
            return plu.Memory - 1;
        }

        /// <summary>
        /// Single throws InvalidOperationException when no PLU, or more than one, has this memory
        /// number; the bulk senders turn that into ExeptionError.
        /// </summary>
        private T PluByMemory<T>(List<T> plus, int memory) where T : IPlu
        {
            var plu = plus.Where(x => x.Memory == memory)
                                         .Single();
            return plu;
        }
        private PluV2 PluByMemory(List<PluV2> plus, int memory)
        {
            var plu = plus.Where(x => x.Memory == memory)
                                         .Single();
            return plu;
        }

        /// <summary>
        /// Sorts the list in place by memory number and, when groups are given, chains each group
        /// through RefPluIndex. The header gets GroupId 128 and points at the first item, each item
        /// points at the next, and the last item keeps 0. For header 5 and items 8, 12, 3: memory 5
        /// gets RefPluIndex 7, 8 gets 11, 12 gets 2, and 3 keeps 0. Without groups, GroupId and
        /// RefPluIndex are left as they are.
        /// </summary>
        private CommandResult NormalizePluGroup<T>(List<T> plus, List<PluGroup> groups) where T : IPlu
        {
            //sorting plues by memory
            plus.Sort((a, b) => { return a.Memory.CompareTo(b.Memory); });

            if (groups != null)
            {
                // Links left by an earlier send of these PLUs are cleared, so only these groups count.
                plus.ForEach(p => { p.GroupId = 0; p.RefPluIndex = -1; });

                foreach (var group in groups)
                {
                    if (group.GroupItemsMemory.Count > ConstDefined.Size.MAX_GROUP_ITEMS)
                        return CommandResult.NumberOfItemsInGroupsMoreThanMaxNumber;

                    for (int j = 0; j < group.GroupItemsMemory.Count; j++)
                    {
                        T tempPlu = PluByMemory(plus, group.GroupItemsMemory[j]);

                        // After the reset, every PLU not yet placed holds -1. Any other value
                        // means it was already linked as an item, or as the header of a group
                        // handled earlier.
                        if (tempPlu.RefPluIndex != -1)
                            return CommandResult.PluUsedInMultipleGroups;

                        // Setting 0 marks the item as placed, and 0 stays as its link if it turns
                        // out to be the group's last item.
                        tempPlu.GroupId = 0;
                        tempPlu.RefPluIndex = 0;

                        if (j == 0)
                        {
                            T headerPlu = PluByMemory(plus, group.GroupHeaderMemory);

                            // GroupId 128 marks a group header; items keep GroupId 0.
                            headerPlu.GroupId = 128;
                            headerPlu.RefPluIndex = tempPlu.Memory - 1;
                        }
                        else
                        {
                            var refPlu = PluByMemory(plus, group.GroupItemsMemory[j - 1]);
                            refPlu.RefPluIndex = tempPlu.Memory - 1;
                        }

                    }
                }
            }

            return CommandResult.Ok;
        }

        /// <summary>
        /// Same linking for PluV2 lists, but earlier links are not cleared first. Each item PLU
        /// must therefore arrive with RefPluIndex -1, or the call returns PluUsedInMultipleGroups.
        /// Without groups it only sorts.
        /// </summary>
        private CommandResult NormalizePluGroup(List<PluV2> plus, List<PluGroup> groups)
        {
            //sorting plues by memory
            plus.Sort((a, b) => { return a.Memory.CompareTo(b.Memory); });

            if (groups != null)
            {
                foreach (var group in groups)
                {
                    if (group.GroupItemsMemory.Count > ConstDefined.Size.MAX_GROUP_ITEMS)
                        return CommandResult.NumberOfItemsInGroupsMoreThanMaxNumber;

                    for (int j = 0; j < group.GroupItemsMemory.Count; j++)
                    {
                        var tempPlu = PluByMemory(plus, group.GroupItemsMemory[j]);

                        if (tempPlu.RefPluIndex != -1)
                            return CommandResult.PluUsedInMultipleGroups;

                        tempPlu.GroupId = 0;
                        tempPlu.RefPluIndex = 0;

                        if (j == 0)
                        {
                            var headerPlu = PluByMemory(plus, group.GroupHeaderMemory);

                            headerPlu.GroupId = 128;
                            headerPlu.RefPluIndex = tempPlu.Memory - 1;
                        }
                        else
                        {
                            var refPlu = PluByMemory(plus, group.GroupItemsMemory[j - 1]);
                            refPlu.RefPluIndex = tempPlu.Memory - 1;
                        }

                    }
                }
            }

            return CommandResult.Ok;
        }

        #endregion
        #region methods

        /// <summary>
        /// Sends a text message with a subject of up to 10 characters and a text of up to 35.
        /// Either may be empty or null, but not both. The duration must be at most 60, with no
        /// lower bound checked here; the defaults are 15 and beep on.
        /// </summary>
        public async Task<CommandResult> SendMessageAsync(string subject, string text, int duration = 15, bool beep = true)
        {
            if (_pFeedback.IsBusy)
                return CommandResult.Busy;

            if (WorkstationStatus == (byte)WorkstationStatuses.Unavailable)
                return CommandResult.Unavailable;

            try
            {
                //Message length is not more than 35 chars
                if (string.IsNullOrEmpty(subject) && string.IsNullOrEmpty(text))
                    return CommandResult.NothingToSend;
                // The null-conditional length lets a null subject or text skip its length check.
                if (subject?.Length > 10)
                    return CommandResult.SubjectMoreThan_10;
                if (text?.Length > 35)
                    return CommandResult.TextMoreThan_35;
                if (duration > 60)
                    return CommandResult.DurationMoreThan_60;

                byte cmd = (byte)NetSDK.TransferTypes.Message;
                CommandPacket commandList = new CommandPacket(cmd, _arHash);

                commandList.AddRange(DataPacking.GetMessageBytes(subject, text, duration, beep));

                var res = await SendDataAsync(commandList.GetPacketBytes(), cmd);

                return res;
            }
            catch (Exception ex)
            {
                LastException = ex;
                return CommandResult.ExeptionError;
            }
        }

        /// <summary>
        /// Invoice settings need a discount percent of up to 100, tax of up to 50, a round type of
        /// DOWN or NORMAL, and a round amount equal to one of the five RoundAmount constants
        /// listed. Anything else returns before packing.
        /// </summary>
        public async Task<CommandResult> SendInvoiceSettingAsync(InvoiceSetting setting)
        {
            try
            {
                if (_pFeedback.IsBusy)
                    return CommandResult.Busy;

                if (WorkstationStatus == (byte)WorkstationStatuses.Unavailable)
                    return CommandResult.Unavailable;

                if (setting.DiscountPercent > 100)
                    return CommandResult.IncorrectDiscountAmount;

                if (setting.TaxPercent > 50)
                    return CommandResult.IncorrectTaxAmount;

                if (setting.RoundType != ConstDefined.RoundType.DOWN && setting.RoundType != ConstDefined.RoundType.NORMAL)
                    return CommandResult.ErrorRoundType;

                switch (setting.Round)
                {
                    case ConstDefined.RoundAmount.NONE:
                    case ConstDefined.RoundAmount.ROUND_50:
                    case ConstDefined.RoundAmount.ROUND_100:
                    case ConstDefined.RoundAmount.ROUND_250:
                    case ConstDefined.RoundAmount.ROUND_500:
                        break;
                    default:
                        return CommandResult.ErrorRoundAmount;
                }

                byte cmd = (byte)NetSDK.TransferTypes.InvoiceSetting;

                CommandPacket commandList = new CommandPacket(cmd, _arHash);
                commandList.AddRange(DataPacking.GetInvoiceSettingBytes(setting));

                var res = await SendDataAsync(commandList.GetPacketBytes(), cmd);

                return res;
            }
            catch (Exception ex)
            {
                LastException = ex;
                return CommandResult.ExeptionError;
            }
        }
        #endregion
        #region private method

        /// <summary>
        /// Debounces ping results reported from outside. A new value restarts the count at 3 and
        /// each repeat lowers it; the status changes only when it reaches 0, on the fourth
        /// identical result in a row. Further repeats return early, so each run acts once.
        /// </summary>
        public void NetworkPingResult(byte res)
        {
            if (_btPingResult != res)
            {
                _btPingTry = 3;
                _btPingResult = res;
            }
            else
            {
                if (_btPingTry == 0)
                    return;
                if (_btPingTry > 0)
                    _btPingTry--;
            }

            if (_btPingTry != 0)
                return;

            // NO makes the workstation Unavailable. YES moves it to Offline only from Unknown or
            // Unavailable, and only once _deviceFoundTry is used up at one per such run, so the
            // sixth qualifying YES run changes the status. Ok, NotReady and Offline are left alone
            // by YES, and other values change nothing.
            switch (res)
            {
                case ConstDefined.PingResult.YES:
                    if (WorkstationStatus == (byte)WorkstationStatuses.Unknown || WorkstationStatus == (byte)WorkstationStatuses.Unavailable)
                    {
                        if (_deviceFoundTry > 0)
                        {
                            _deviceFoundTry--;
                            return;
                        }

                        WorkstationStatus = (byte)WorkstationStatuses.Offline;
                    }
                    break;
                case ConstDefined.PingResult.NO:
                    WorkstationStatus = (byte)WorkstationStatuses.Unavailable;
                    break;
            }
        }

        /// <summary>
        /// Parses an invoice frame into the shared header and details; as in DataReceived, the
        /// payload starts at offset 9, after a 16-bit length at offset 7. A repeat of the last
        /// accepted serial is logged and acknowledged again without raising events. A new invoice
        /// is acknowledged only if the handlers accept it. A rejected invoice gets no
        /// acknowledgement and its serial is not recorded, so the same serial goes to the handlers
        /// again if it arrives again. A failed parse sends nothing.
        /// </summary>
        internal async Task InvoiceDataReceived(byte[] buf, int count, int part = 1, int parts = 1)
        {
            var index = 7;

            short size;
            size = BitConverter.ToInt16(buf, index);

            index += 2;

            if (_pInvoiceParser.Parse(buf, ref index, _pInvoiceHeader, _pInvoiceDetails))
            {
                if (_pInvoiceHeader.InvoiceSerialNo == LastInvoiceSerialReceived)
                {
                    Logger.Log(string.Format("<<< Invoice Repeat (Ignored) : {0:d} - Serial: {1:d}", _pInvoiceHeader.InvoiceNo, _pInvoiceHeader.InvoiceSerialNo));
                }
                else if (OnInvoiceReceiveCompleted())
                {
                    LastInvoiceSerialReceived = _pInvoiceHeader.InvoiceSerialNo;
                    Logger.Log(string.Format("<<< Invoice Received : {0:d}", _pInvoiceHeader.InvoiceNo));
                }
                else
                {
                    Logger.Log(string.Format("<<< Invoice Received (Ignored) : {0:d}", _pInvoiceHeader.InvoiceNo));
                    return;
                }

                // The acknowledgement carries the serial and true for a complete invoice.
                await SendInvoiceOK(_pInvoiceHeader.InvoiceSerialNo, true);
            }
            else
            {
                Logger.Log("<<< Invoice Received But Parse Failed !!!");
            }
        }

        /// <summary>
        /// Compares the four signature bytes starting at index with this workstation's own. data
        /// must hold at least index + 4 bytes, or the indexer throws.
        /// </summary>
        internal bool IsSignatureValid(byte[] data, int index)
        {
            for (int i = 0; i < 4; i++)
            {
                if (data[index + i] != _arHash[i])
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Handles an answer frame from the device. While the feedback is already set, only Status
        /// frames get through, so other answers that arrive before the next reset are dropped. The
        /// payload is decoded as code page 1256 text; on .NET Core and later that code page needs
        /// CodePagesEncodingProvider registered. Any exception, such as a frame shorter than its
        /// length field, is swallowed.
        /// </summary>
        internal void DataReceived(byte cmd, byte[] data, int count)
        {
            if (this._pFeedback.IsSet)
            {
                if (cmd != (byte)NetSDK.TransferTypes.Status)
                    return;
            }

            try
            {

                var p = 7;

                // The frame holds a 16-bit length at offset 7, read in machine byte order,
                // followed by the payload from offset 9.
                var size = BitConverter.ToInt16(data, p);

                p += 2;

                string str = Encoding.GetEncoding(1256).GetString(data, p, size);

                switch (cmd)
                {
                    case (byte)NetSDK.TransferTypes.Status:
                        StatusReceived(str);
                        break;
                    case (byte)NetSDK.TransferTypes.Synchronize:
                        this._pFeedback.AddParam(true);
                        this._pFeedback.Set();
                        break;
                    case (byte)NetSDK.TransferTypes.WorkstationName:
                        // Expects "number,name". Any other field count sets the feedback with no
                        // parameters, which PingAsync reports as PingError.
                        String[] rValue = str.Split(new char[] { ',' });
                        if (rValue.Count() == 2)
                        {
                            this._pFeedback.AddParam(rValue[0]);
                            this._pFeedback.AddParam(rValue[1]);
                            this._pFeedback.Set();
                        }
                        else
                            this._pFeedback.Set();
                        break;
                    // These commands only need to know that an answer arrived, so setting the
                    // feedback is enough. Command bytes not listed here, including Feedback and
                    // RespondToTest, are ignored.
                    case (byte)NetSDK.TransferTypes.PluAll:
                    case (byte)NetSDK.TransferTypes.SinglePlu:
                    case (byte)NetSDK.TransferTypes.SystemSetting:
                    case (byte)NetSDK.TransferTypes.PrinterSetting:
                    case (byte)NetSDK.TransferTypes.UserSetting:
                    case (byte)NetSDK.TransferTypes.InvoiceSetting:
                    case (byte)NetSDK.TransferTypes.PackingTareList:
                    case (byte)NetSDK.TransferTypes.Message:
                    case (byte)NetSDK.TransferTypes.MemoryMap:
                    case (byte)NetSDK.TransferTypes.LabelSetting:
                    case (byte)NetSDK.TransferTypes.BarcodeSetting:
                    case (byte)NetSDK.TransferTypes.PaidInvoiceRFID:
                    case (byte)NetSDK.TransferTypes.RFIDEnabled:
                    case (byte)NetSDK.TransferTypes.PluFast:
                        this._pFeedback.Set();
                        break;
                }

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Raises StatusChanged with the current status even when it has not changed.
        /// </summary>
        public void RaiseStatusChanged()
        {
            StatusChanged?.Invoke(this, WorkstationStatus);
        }

        /// <summary>
        /// Acknowledges an invoice by serial. SendDataAsync treats Feedback as unanswered and
        /// returns as soon as the packet is written.
        /// </summary>
        private async Task<CommandResult> SendInvoiceOK(int serial, bool isComplete)
        {
            byte cmd = (byte)NetSDK.TransferTypes.Feedback;

            CommandPacket commandList = new CommandPacket(cmd, _arHash);

            Logger.Log(String.Format(">>> Send Feedback OK : {0:d}", serial));

            commandList.AddRange(DataPacking.GetInvoiceFeedbackBytes(serial, isComplete));

            var res = await SendDataAsync(commandList.GetPacketBytes(), cmd);

            // A command that awaits its own answer keeps the shared feedback.
            if (!_pFeedback.IsBusy)
            {
                _pFeedback.Set();
                _pFeedback.Clear();
            }

            return res;
        }

        /// <summary>
        /// The first field is "OK" or something else, optionally followed by a connection type.
        /// "OK,LAN" gives status Ok and LAN, while "ERR" gives NotReady and keeps the connection
        /// type. Comparisons are case-sensitive, and a second value other than LAN or WIFI is
        /// ignored.
        /// </summary>
        private void StatusReceived(string text)
        {
            String[] values = text.Split(new char[] { ',' });

            if (values[0].Equals("OK"))
                WorkstationStatus = (byte)WorkstationStatuses.Ok;
            else
                WorkstationStatus = (byte)WorkstationStatuses.NotReady;
            if (values.Count() == 2)
            {
                if (values[1].Equals("LAN"))
                    NetworkConnectionType = NetworkConnectionTypes.Lan;
                else if (values[1].Equals("WIFI"))
                    NetworkConnectionType = NetworkConnectionTypes.WiFi;
            }
        }

        /// <summary>
        /// Sends one packet over a new TCP connection and, for answered commands, waits for
        /// DataReceived to set the shared feedback. The result is Ok when the command is unanswered
        /// or the feedback was set after the wait, and Timout when the wait ended without it. If
        /// connecting or writing throws, the result is Error with only a log line, and
        /// LastException stays untouched.
        /// </summary>
        private async Task<CommandResult> SendDataAsync(byte[] buf, byte cmd)
        {
            CommandResult res = CommandResult.Error;
            // The invoice feedback and the test answer get no answer, so they leave the shared
            // feedback to a command that may be waiting for its own.
            var answered = cmd != (byte)NetSDK.TransferTypes.Feedback && cmd != (byte)NetSDK.TransferTypes.RespondToTest;
            try
            {
                // Reset comes before connecting, so an answer arriving right after the write sets
                // the feedback for this command instead of being cleared by a later reset.
                if (answered)
                    _pFeedback.Reset(cmd);
                using (var client = new TcpClient())
                {
                    // NetworkManager.NetworkDelay is a blocking pause before each connection; it
                    // also blocks the thread of an async caller.
                    Thread.Sleep(NetworkManager.NetworkDelay);
                    // A linger time of 3 seconds makes closing the socket wait up to 3 seconds for
                    // unsent data to go out.
                    client.LingerState = new LingerOption(true, 3);
                    await client.ConnectAsync(IPAddress.Parse(WorkstationIP), WorkstationPort);

                    using (NetworkStream str = client.GetStream())
                    {
                        await str.WriteAsync(buf, 0, buf.Length);
                        await str.FlushAsync();

                        // Blocks 50 ms with the stream still open, before the using blocks close
                        // the stream and the client.
                        Thread.Sleep(50);
                    }
                }

                // Feedback decides how long Wait blocks; afterwards, only whether it was set is
                // checked.
                if (answered)
                    _pFeedback.Wait();

                res = !answered || _pFeedback.IsSet ? CommandResult.Ok : CommandResult.Timout;
            }
            catch (Exception ex)
            {
                Logger.Log(ex.Message);
            }
            finally
            {
                // For answered commands, Complete runs on every path, including after an
                // exception.
                if (answered)
                    _pFeedback.Complete();
            }

            return res;
        }

        /// <summary>
        /// Prefers the confirming event, whose done value decides. With no handler at all, valid
        /// stays true and the invoice counts as accepted; a handler that throws makes it rejected.
        /// An accepted invoice's serial is recorded here.
        /// </summary>
        private bool OnInvoiceReceiveCompleted()
        {
            bool valid=true;

            try
            {
                if (InvoiceReceivedWithConfirm != null)
                    InvoiceReceivedWithConfirm(this, _pInvoiceHeader, _pInvoiceDetails, out valid);
                else
                    InvoiceReceived?.Invoke(this, _pInvoiceHeader, _pInvoiceDetails);
            }
            catch (Exception)
            {
                valid =false;
            }


            if (valid)
                LastInvoiceSerialReceived = _pInvoiceHeader.InvoiceSerialNo;
            return valid;
        }

        /// <summary>
        /// Closes and forgets the stored client; exceptions from Close are swallowed.
        /// </summary>
        private void CloseClient()
        {
            try
            {
                if (_tcpWorkstation != null)
                    _tcpWorkstation.Close();

                _tcpWorkstation = null;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Computes the 32-bit FNV-1a hash of a fixed prefix followed by the IP string, and stores
        /// its four bytes, in machine byte order, as the signature. Each char is cut to its low
        /// byte before mixing, and the uint multiply wraps on overflow in the default unchecked
        /// context.
        /// </summary>
        private void CalHash(String wsIP)
        {
            const uint fnvOffsetBasis = 2166136261, fnvPrime = 16777619;

            var str = "Code Prilalin@2020@Code Prilalin" + wsIP;

            var chk = fnvOffsetBasis;

            foreach(char ch in str)
            {
                chk ^= (byte)ch;
                chk *= fnvPrime;
            }

            BitConverter.GetBytes(chk).CopyTo(_arHash, 0);
        }

        #endregion

        #region dispose
        /// <summary>
        /// Closes any stored client and cancels the token source; it does not wait for commands in
        /// flight.
        /// </summary>
        public void Dispose()
        {
            CloseClient();
            _pTokenSource.Cancel();
        }


        public async Task SendCustomBarcodeSettingAsync(IEnumerable<byte> customBarcodeDataBuffer)
        {
            await Task.Delay(10);
        }

        #endregion
    }
}
