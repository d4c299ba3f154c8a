/*
 * Runs the scale library's commands through NetworkManager and the fixture's Workstation against
 * the scale process, checking what each refuses, the payload it puts on the wire, and how the
 * server handles status reports, invoices and silent scales. Each test sends through Ws and reads
 * the printed frame with _scale.Sent, or pushes a frame with _scale.Push; tests that stop
 * NetworkManager end with _scale.Serve so the shared fixture works again.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using EVMENIA.Model;
using EVMENIA.Net;
using EVMENIA.Net.Tools;
using Xunit;
using static Backend.Tests.ScaleFixture;

namespace Backend.Tests
{
    /// <summary>
    /// The scale library's jobs, run through NetworkManager and Workstation against the stand-in.
    /// </summary>
    public class ScaleJobTests : IClassFixture<ScaleFixture>
    {
        readonly ScaleFixture _scale;
        Workstation Ws => _scale.Ws;

        public ScaleJobTests(ScaleFixture scale)
        {
            _scale = scale;
            // xUnit builds this class anew for each test while the fixture is shared, so lines an
            // earlier test left are dropped here.
            _scale.Drain();
        }

        /// <summary>
        /// Four bytes in BitConverter's order, as every expected int is written.
        /// </summary>
        static byte[] Int(int n) => BitConverter.GetBytes(n);

        [Fact]
        public void ScalesAreRegisteredServedAndStopped()
        {
            Assert.Equal(CommandResult.InvalidIP, NetworkManager.AddWorkstation("169.254.77", 2));
            // With leading zeros the address is expected to count as the fixture's ScaleIP and be
            // refused as a duplicate.
            Assert.Equal(CommandResult.DuplicateIP, NetworkManager.AddWorkstation("169.254.077.02", 2));
            Assert.Same(Ws, NetworkManager.GetScaleByIP(ScaleIP));
            Assert.Same(Ws, NetworkManager.GetScaleByIndex(0));
            // Only the fixture's scale is registered, so index 1 and a three-part address find
            // nothing.
            Assert.Null(NetworkManager.GetScaleByIndex(1));
            Assert.Null(NetworkManager.GetScaleByIP("169.254.77"));

            // A scale added while the ping loop walks the list (from a status event that the loop
            // raises) is pinged as well: the loop goes on.
            Assert.Equal(CommandResult.Ok, NetworkManager.AddWorkstation("169.254.77.3", 3, out var absent));
            Workstation added = null;
            absent.StatusChanged += (w, s) => { if (added == null) NetworkManager.AddWorkstation("169.254.77.4", 4, out added); };
            Assert.True(SpinWait.SpinUntil(() => added?.WorkstationStatus == (byte)WorkstationStatuses.Unavailable, 40000));

            // Stop is expected to empty the list, which the Count of 1 after Serve confirms: both
            // extra scales are gone.
            NetworkManager.Stop();
            Assert.Equal(0, NetworkManager.Count);
            Assert.False(NetworkManager.IsServerRunning);

            // A listener that can't start (its port is held) leaves the server not running.
            var holder = new TcpListener(IPAddress.Any, Port + 1);
            holder.Start();
            NetworkManager.Init(Port + 1);
            NetworkManager.AddWorkstation(ScaleIP, 7);
            Assert.True(SpinWait.SpinUntil(() => !NetworkManager.IsServerRunning, 5000));
            holder.Stop();
            NetworkManager.Stop();

            _scale.Serve();
            Assert.Equal(1, NetworkManager.Count);
            Assert.Equal(CommandResult.Ok, Ws.Ping().Result);
        }

        [Fact]
        public void PingReadsTheScalesNumberAndUser()
        {
            var ping = Ws.Ping();
            Assert.Equal(CommandResult.Ok, ping.Result);
            Assert.Equal(7, ping.WorkstationNo);
            Assert.Equal("ali", ping.UserName);
            // A ping frame carries an empty payload.
            Assert.Equal("", _scale.Sent(1));
        }

        [Fact]
        public void StatusReportsSetStatusAndConnectionType()
        {
            var statuses = new List<byte>();
            // The handler runs on another thread, so the list is locked on both sides.
            Ws.StatusChanged += (w, s) => { lock (statuses) statuses.Add(s); };

            // Command 2 is a status report: status and connection type as ASCII separated by a
            // comma.
            _scale.Push(2, Ascii("BUSY,WIFI"));
            Assert.True(SpinWait.SpinUntil(() => Ws.WorkstationStatus == (byte)WorkstationStatuses.NotReady, 5000));
            Assert.Equal(NetworkConnectionTypes.WiFi, Ws.NetworkConnectionType);

            _scale.Push(2, Ascii("OK,LAN"));
            Assert.True(SpinWait.SpinUntil(() => Ws.WorkstationStatus == (byte)WorkstationStatuses.Ok, 5000));
            Assert.Equal(NetworkConnectionTypes.Lan, Ws.NetworkConnectionType);
            // The last two raised values, 3 then 2, follow the two reports in order.
            lock (statuses) Assert.Equal(new byte[] { 3, 2 }, statuses.Skip(statuses.Count - 2));
        }

        [Fact]
        public void UnansweredPingsMakeTheScaleUnavailable()
        {
            // Makes the namespace's kernel ignore ICMP echo requests with 1, or answer them again
            // with 0.
            static void IgnorePings(int on) => Process.Start("ip", $"netns exec evscale sysctl -qw net.ipv4.icmp_echo_ignore_all={on}").WaitForExit();
            IgnorePings(1);
            try
            {
                // Failed pings get up to 30 seconds to mark the scale Unavailable; a send is then
                // answered with Unavailable.
                Assert.True(SpinWait.SpinUntil(() => Ws.WorkstationStatus == (byte)WorkstationStatuses.Unavailable, 30000));
                Assert.Equal(CommandResult.Unavailable, Ws.SendSystemSetting(new SystemSetting()));
            }
            finally
            {
                // Pings are answered again and an OK status is pushed so the following tests find
                // the scale Ok; this wait is not asserted.
                IgnorePings(0);
                _scale.Push(2, Ascii("OK,LAN"));
                SpinWait.SpinUntil(() => Ws.WorkstationStatus == (byte)WorkstationStatuses.Ok, 5000);
            }
        }

        [Fact]
        public void SystemPrinterAndUserSettingsAreCheckedAndSent()
        {
            var system = new SystemSetting { GorfehName = "Shop", WorkstationNo = 7, CurrencyType = 3 };
            Assert.Equal(CommandResult.ErrorInCurrency, Ws.SendSystemSetting(system));
            system.CurrencyType = ConstDefined.Currency.TOMAN;
            Assert.Equal(CommandResult.Ok, Ws.SendSystemSetting(system));
            // The name fills a 30-byte field, then come workstation number 7 and four more bytes.
            Assert.Equal(Hex(Text("Shop", 30), new byte[] { 7, 1, 0, 0, 2 }), _scale.Sent(4));

            var printer = new PrinterSetting { PrintColor = 101 };
            Assert.Equal(CommandResult.ErrorPrinterColor, Ws.SendPrinterSetting(printer));
            printer.PrintColor = 85;
            printer.PrintCount = 105;
            printer.UpperTitle[0] = "Welcome";
            printer.LowerTitle[2] = "Bye";
            Assert.Equal(CommandResult.Ok, Ws.SendPrinterSetting(printer));
            // Each title takes 40 bytes: UpperTitle[0] opens a 160-byte upper block, and
            // LowerTitle[2] follows the 80 empty bytes of the first two lower titles.
            Assert.Equal(Hex(Text("Welcome", 40), new byte[120], new byte[80], Text("Bye", 40), new byte[] { 0, 0, 0, 80, 5, 0 }), _scale.Sent(5));

            var users = new UserSetting { ActiveUserIndex = 1 };
            users.Users.Add(new User { UserName = "cashier", Password = "12" });
            users.Users.Add(new User { UserName = "boss", Password = "12345", AccessSetting = true, EditInvoice = true, EditPlu = true, ManualSale = true, RejectInvoice = true, Report = true, SaleChangePrice = true, SaleManualWeight = true, Discount = true });
            // A five-character password is refused; four characters are accepted.
            Assert.Equal(CommandResult.InvalidPasswordLength, Ws.SendUserSetting(users));
            users.Users[1].Password = "1234";
            Assert.Equal(CommandResult.Ok, Ws.SendUserSetting(users));
            // The caller's list is reordered in place, so boss, added second, now comes first.
            Assert.Equal("boss", users.Users[0].UserName);
            var sent = _scale.Sent(6);
            // 906 hex characters are 453 bytes: three header bytes and ten 45-byte records, each
            // nine flag bytes, a 30-byte name and a 6-byte password, unused records included.
            Assert.Equal(2 * (3 + 10 * 45), sent.Length);
            Assert.StartsWith(Hex(new byte[] { 1, 0, 2, 1, 1, 1, 1, 1, 1, 1, 1, 1 }, Text("boss", 30), Text("1234", 6), new byte[9], Text("cashier", 30)), sent);
        }

        [Fact]
        public void InvoiceLabelBarcodeAndRfidSettingsAreCheckedAndSent()
        {
            var invoice = new InvoiceSetting { Round = 30, RoundType = ConstDefined.RoundType.DOWN, TaxPercent = 9, DiscountPercent = 10 };
            Assert.Equal(CommandResult.ErrorRoundAmount, AsyncRun(Ws.SendInvoiceSettingAsync(invoice)));
            invoice.Round = ConstDefined.RoundAmount.ROUND_250;
            Assert.Equal(CommandResult.Ok, AsyncRun(Ws.SendInvoiceSettingAsync(invoice)));
            // The last two bytes, 09 and 0a, are the tax and discount percentages 9 and 10.
            Assert.Equal("1901090a", _scale.Sent(7));

            var label = new LabelSetting { IsActive = true, ShopName = "Shop", ExpireDate = "1404-01-01", DefinedSize = ConstDefined.LabelSize.LABEL40X60, PrintCount = 2 };
            Assert.Equal(CommandResult.Ok, AsyncRun(Ws.SendLabelSettingAsync(label)));
            Assert.Equal(Hex(new byte[] { 1, 0 }, Text("Shop", 30), Text("1404-01-01", 30), new byte[] { 2, 2 }), _scale.Sent(11));

            var barcode = new BarcodeSetting { LineBarcodeType = ConstDefined.LineBarcodeType.CUSTOM, TotalBarcodeType = 2, IsReadlineBarcodeActive = true, QBarcode = 21, WBarcode = 22 };
            barcode.CustomBarcodeData.AddRange(new byte[] { 9, 8 });
            Assert.Equal(CommandResult.Ok, Ws.SendBarcodeSetting(barcode));
            // The custom bytes 9 and 8 follow QBarcode 21 and WBarcode 22, and 58 zero bytes close
            // the payload.
            Assert.Equal(Hex(new byte[] { 5, 2, 0, 0, 1, 21, 22, 9, 8 }, new byte[58]), _scale.Sent(12));

            Assert.Equal(CommandResult.Ok, Ws.SendRFIDSetting(new RFIDSetting { IsActive = true, IsPaymentControlActive = true }));
            Assert.Equal("010001", _scale.Sent(17));
        }

        /// <summary>
        /// Blocks the test thread on the task; GetResult rethrows a failure's own exception rather
        /// than an AggregateException.
        /// </summary>
        static CommandResult AsyncRun(System.Threading.Tasks.Task<CommandResult> task) => task.GetAwaiter().GetResult();

        [Fact]
        public void PaidInvoiceCodeMustBeANumber()
        {
            Assert.Equal(CommandResult.CodeIsEmpty, Ws.SendPaidInvoiceRFID(""));
            Assert.Equal(CommandResult.BadFormat, Ws.SendPaidInvoiceRFID("12a"));
            Assert.Equal(CommandResult.Ok, Ws.SendPaidInvoiceRFID("305419896"));
            // 305419896 is 0x12345678, sent as a little-endian int: 78 56 34 12.
            Assert.Equal("78563412", _scale.Sent(16));
        }

        [Fact]
        public void MemoryMapFillsTwoHundredKeys()
        {
            // Two entries for key 1 are a duplicate, and memory 0 is refused while -1 is allowed.
            Assert.Equal(CommandResult.DuplicateKeyboard, AsyncRun(Ws.SendMemoryMapAsync(new List<MemoryMap> { new MemoryMap { Keyboard = 1, Memory = 1 }, new MemoryMap { Keyboard = 1, Memory = 2 } })));
            Assert.Equal(CommandResult.InvalidMemoryNumber, AsyncRun(Ws.SendMemoryMapAsync(new List<MemoryMap> { new MemoryMap { Keyboard = 1, Memory = 0 } })));
            Assert.Equal(CommandResult.Ok, AsyncRun(Ws.SendMemoryMapAsync(new List<MemoryMap> { new MemoryMap { Keyboard = 2, Memory = 5 }, new MemoryMap { Keyboard = 1, Memory = -1 } })));
            // The payload is 200 ints, one per key, -1 where none is set: key 2 lands in slot 1
            // with memory 5 sent as 4, and key 1's -1 stays -1.
            var keys = Enumerable.Repeat(-1, 200).ToArray();
            keys[1] = 4;
            Assert.Equal(Hex(keys.Select(Int).ToArray()), _scale.Sent(10));
        }

        [Fact]
        public void PackingTaresFillTwentyPlaces()
        {
            Assert.Equal(CommandResult.WrongTareNo, AsyncRun(Ws.SendPackingTareListAsync(new List<PackingTare> { new PackingTare { No = 21 } })));
            Assert.Equal(CommandResult.TareOverweight, AsyncRun(Ws.SendPackingTareListAsync(new List<PackingTare> { new PackingTare { No = 1, Amount = 5001 } })));
            Assert.Equal(CommandResult.Ok, AsyncRun(Ws.SendPackingTareListAsync(new List<PackingTare> { new PackingTare { No = 2, Name = "box", Amount = 150 } })));
            // Twenty 38-byte records, each its slot index as an int and 34 zero bytes; tare No 2
            // fills slot 1 with its name in 30 bytes and amount 150.
            var tares = Enumerable.Range(0, 20).Select(i => i == 1 ? Hex(Int(1), Text("box", 30), Int(150)) : Hex(Int(i), new byte[34]));
            Assert.Equal(string.Concat(tares), _scale.Sent(8));
        }

        [Fact]
        public void MessageSubjectIsAtMostTenCharacters()
        {
            Assert.Equal(CommandResult.SubjectMoreThan_10, AsyncRun(Ws.SendMessageAsync("Subject 11!", "text")));
            Assert.Equal(CommandResult.Ok, AsyncRun(Ws.SendMessageAsync("Hi", "Sale", 15, true)));
            // Subject in 10 bytes, text in 35, the int 15 and one byte 1 for true.
            Assert.Equal(Hex(Text("Hi", 10), Text("Sale", 35), Int(15), new byte[] { 1 }), _scale.Sent(9));
        }

        /// <summary>
        /// A UI thread's context: what is posted to it runs only when that thread takes it.
        /// </summary>
        sealed class UiContext : SynchronizationContext
        {
            /// <summary>
            /// Post only queues the callback; nothing runs until the test drains the queue after
            /// the call.
            /// </summary>
            public readonly BlockingCollection<Action> Posted = new BlockingCollection<Action>();
            public override void Post(SendOrPostCallback d, object state) => Posted.Add(() => d(state));
        }

        [Fact]
        public void DateAndTimeAreSentAsText()
        {
            // Called from a UI thread, which runs nothing posted to it while the call waits.
            var ui = new UiContext();
            var result = CommandResult.NONE;
            var thread = new Thread(() =>
            {
                // UpdateDateTime runs on a thread whose context runs no posted work during the
                // call; had it needed a posted continuation to finish, Join would give up after
                // ten seconds and returned would be false.
                SynchronizationContext.SetSynchronizationContext(ui);
                try { result = Ws.UpdateDateTime(new DateTime(2025, 3, 4, 5, 6, 7)); }
                finally { ui.Posted.CompleteAdding(); }
            });
            thread.Start();
            var returned = thread.Join(10000);
            foreach (var posted in ui.Posted.GetConsumingEnumerable())
                posted(); // frees a call that waits for its own thread
            Assert.True(returned);
            Assert.Equal(CommandResult.Ok, result);
            // Hour, minute, second, two-digit year, month and day as comma-separated ASCII ended
            // by a carriage return: 5,6,7,25,3,4.
            Assert.Equal(Hex(Ascii("5,6,7,25,3,4\r")), _scale.Sent(3));
        }

        /// <summary>
        /// PLUs 1 to count with id and memory i, price 100 * i and weight unit.
        /// </summary>
        static List<Plu> Plus(int count) => Enumerable.Range(1, count).Select(i => new Plu { Id = i, Memory = i, Name = "p" + i, UnitPrice = 100 * i, Unit = ConstDefined.Units.WEIGHT }).ToList();

        [Fact]
        public void PluAllGoesInPagesWithGroupsNormalised()
        {
            var twice = new List<PluGroup> { new PluGroup { GroupHeaderMemory = 1, GroupItemsMemory = { 2 } }, new PluGroup { GroupHeaderMemory = 4, GroupItemsMemory = { 2 } } };
            // Memory 2 in two groups is refused, as are two PLUs sharing memory 1.
            Assert.Equal(CommandResult.PluUsedInMultipleGroups, AsyncRun(Ws.SendPluAllAsync(Plus(5), twice)));
            var duplicate = Plus(2);
            duplicate[1].Memory = 1;
            Assert.Equal(CommandResult.DuplicatePluIndex, AsyncRun(Ws.SendPluAllAsync(duplicate)));

            var plus = Plus(50);
            // Reversed so the send itself must put the PLUs in memory order.
            plus.Reverse();
            var progress = new List<int>();
            var groups = new List<PluGroup> { new PluGroup { GroupHeaderMemory = 1, GroupItemsMemory = { 2, 3 } } };
            Assert.Equal(CommandResult.Ok, AsyncRun(Ws.SendPluAllAsync(plus, groups, progress.Add)));

            // Progress reports 50 after the first page and 100 after the second.
            Assert.Equal(new[] { 50, 100 }, progress);
            // The caller's list is left sorted by memory, and the group head at memory 1 gets
            // GroupId 128.
            Assert.Equal(new[] { 1, 2, 3 }, plus.Take(3).Select(p => p.Memory));
            Assert.Equal((byte)128, plus[0].GroupId);
            // RefPluIndex links the group: the head gets 1, its items 2 and 0, and a PLU outside
            // any group -1.
            Assert.Equal(new[] { 1, 2, 0, -1 }, plus.Take(4).Select(p => p.RefPluIndex));
            var pages = new[] { _scale.Sent(13), _scale.Sent(13) };
            // Each page starts with the total 50 as an int, the page number in two bytes and the
            // count on that page, 42 then 8, followed by two bytes that differ between first and
            // last page.
            Assert.Equal(Hex(new byte[] { 50, 0, 0, 0, 0, 0, 42, 1, 0 }, plus.Take(42).SelectMany(p => p.ToBytes()).ToArray()), pages[0]);
            Assert.Equal(Hex(new byte[] { 50, 0, 0, 0, 1, 0, 8, 0, 1 }, plus.Skip(42).SelectMany(p => p.ToBytes()).ToArray()), pages[1]);

            // The same list and groups sent again go out the same.
            Assert.Equal(CommandResult.Ok, AsyncRun(Ws.SendPluAllAsync(plus, groups)));
            Assert.Equal(pages, new[] { _scale.Sent(13), _scale.Sent(13) });
        }

        [Fact]
        public void PluFastAndSingleAreSent()
        {
            var plus = Plus(2);
            Assert.Equal(CommandResult.Ok, AsyncRun(Ws.SendPluFastAsync(plus)));
            // The count as an int and two bytes precede all PLUs as one comma-separated ASCII
            // list.
            Assert.Equal(Hex(Int(2), new byte[] { 1, 1 }, Ascii(",0,p1,100,1,0,W,-1,0,0,1,p2,200,2,0,W,-1,0,0")), _scale.Sent(14));

            plus[0].Name = "";
            Assert.Equal(CommandResult.PluWithEmptyName, Ws.SendPluSingle(plus[0]));
            Assert.Equal(CommandResult.Ok, Ws.SendPluSingle(plus[1]));
            var sent = _scale.Sent(15);
            // The single-PLU payload is the PLU's bytes plus seven more, and the current year as
            // an unsigned short sits two bytes into those seven.
            Assert.Equal(2 * (plus[1].ToBytes().Length + 7), sent.Length);
            Assert.StartsWith(Hex(plus[1].ToBytes()), sent);
            Assert.Equal(Hex(BitConverter.GetBytes((ushort)DateTime.Now.Year)), sent.Substring(sent.Length - 14 + 4, 4));
        }

        [Fact]
        public void InvoicesFromTheScaleAreRaisedAnsweredAndRepeatsIgnored()
        {
            var received = new List<(InvoiceHeader header, List<InvoiceDetail> details)>();
            // The handler runs on another thread, so details are copied to a list under a lock.
            Ws.InvoiceReceived += (w, h, d) => { lock (received) received.Add((h, d.ToList())); };

            // Command 100 carries an invoice; the answer, command 18, is its serial 9001 as an int
            // followed by a 1.
            _scale.Push(100, ScaleLibraryTests.InvoicePayload(serial: 9001, invoiceNo: 1234));
            Assert.Equal(Hex(Int(9001), new byte[] { 1 }), _scale.Sent(18));
            lock (received)
            {
                Assert.Single(received);
                Assert.Equal(1234, received[0].header.InvoiceNo);
                Assert.Equal(new[] { "سيب", "نان" }, received[0].details.Select(d => d.Name));
            }
            Assert.Equal(9001, Ws.LastInvoiceSerialReceived);

            // The same serial again is answered the same way but not raised a second time.
            _scale.Push(100, ScaleLibraryTests.InvoicePayload(serial: 9001, invoiceNo: 1234));
            Assert.Equal(Hex(Int(9001), new byte[] { 1 }), _scale.Sent(18));
            lock (received) Assert.Single(received);

            // A second scale at 127.0.0.1, whose frames the same listener takes: what the server
            // sends it comes back to that listener, which can't read it, so it never answers.
            Assert.Equal(CommandResult.Ok, NetworkManager.AddWorkstation("127.0.0.1", 8, out var silent));
            // The private _arHash bytes are read by reflection to build a frame the server takes
            // as this scale's.
            var signature = (byte[])typeof(Workstation).GetField("_arHash", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(silent);
            var timeout = NetworkManager.Timeout;
            // A two-second timeout keeps the wait short; finally restores the old value.
            NetworkManager.Timeout = 2000;
            try
            {
                var message = silent.SendMessageAsync("Hi", "Sale");
                // Gives the message time to go out before the invoice frame arrives.
                Thread.Sleep(500);
                // Its invoice is answered while the message waits for its own answer.
                var payload = ScaleLibraryTests.InvoicePayload(serial: 9002, invoiceNo: 1235);
                // The frame as built here: 0xAB, 0, the signature, command 100, payload length as
                // a short, the payload and 0xBB.
                var frame = new byte[] { 0xAB, 0 }.Concat(signature).Concat(new byte[] { 100 }).Concat(BitConverter.GetBytes((short)payload.Length)).Concat(payload).Concat(new byte[] { 0xBB }).ToArray();
                using (var client = new TcpClient("127.0.0.1", Port))
                    client.GetStream().Write(frame, 0, frame.Length);
                Assert.Equal(CommandResult.Timout, AsyncRun(message));
            }
            finally
            {
                NetworkManager.Timeout = timeout;
                // Stopping removes the extra scale, and Serve registers the fixture's scale again.
                NetworkManager.Stop();
                _scale.Serve();
            }
        }

        [Fact]
        public void TestRequestIsAnswered()
        {
            _scale.Push(117, new byte[0]);
            // Command 117 with an empty payload is answered with command 19 carrying the ASCII
            // text ER490.
            Assert.Equal(Hex(Ascii("ER490")), _scale.Sent(19));
        }
    }
}
