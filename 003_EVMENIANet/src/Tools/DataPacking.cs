/*
 * Turns model objects into the byte sequences or strings sent for each command: a date and time,
 * PLU lists, a single PLU, user, invoice, label, RFID, barcode, system and printer settings, the
 * key-to-memory map, packing tares and messages. Multi-byte numbers come from BitConverter in the
 * machine's byte order, each bool becomes a 1 or 0 byte, and fixed-width text goes through
 * GetStringBytes using code page 1256. The two PLU paging methods take the position and flags by
 * ref, so a caller repeats the call with the same variables until isCompleted is set.
 * GetBarcodeSettingBytes and GetMemoryMapBytes also change the objects passed to them.
 */
using EVMENIA.Model;
using EVMENIA.Model.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace EVMENIA.Net.Tools
{
    static class DataPacking
    {
        /// <summary>
        /// ساختن بایت برای ارسال زمان و تاریخ به تابع
        /// </summary>
        public static string GetUpdateDateTimeString(DateTime dt)
        {
            StringBuilder res = new StringBuilder();

            // Fields are written in the order hour, minute, second, two-digit year, month, day,
            // with AppendCmdLast closing the sequence.
            res.AppendCmd(dt.Hour);
            res.AppendCmd(dt.Minute);
            res.AppendCmd(dt.Second);
            // The year is sent as an offset from 2000, e.g. 2024 becomes 24.
            res.AppendCmd(dt.Year - 2000);
            res.AppendCmd(dt.Month);
            res.AppendCmdLast(dt.Day);

            return res.ToString();
        }

        /// <summary>
        /// اقلام به همراه قیمت را برگشت می‌دهد
        /// </summary>
        public static IEnumerable<byte> GetPluFastBytes<T>(IList<T> plus, int max, ref int index, ref bool isCompleted, ref bool isFirst) where T : IPlu
        {
            List<byte> res = new List<byte>();
            string temp = "";
            // A call that starts at position 0 is taken as the first chunk; index stays where the
            // previous call left it.
            isFirst = index == 0;
            while (index < plus.Count)
            {
                var item = plus[index];
                // Each PLU becomes one comma-led text record. The 1-based Memory is sent 0-based,
                // and a null barcode is sent as "0".
                string line = $",{item.Memory - 1},{item.Name},{item.UnitPrice}," +
                        $"{item.Id},{item.Barcode ?? "0"}" +
                        $",{(char)item.Unit},{item.RefPluIndex},{item.DiscountAmountMax},{item.GroupId}";
                // Stops before a record that would push the encoded chunk past max bytes, but only
                // while more PLUs follow it. E.g. max 100, chunk 90 bytes, next record 15 bytes:
                // 105 > 100, so the loop breaks and that record starts the next call.
                if (Encoding.GetEncoding(1256).GetByteCount(temp + line) > max && index < plus.Count - 1) break;
                index++;
                temp += line;
            }

            isCompleted = index == plus.Count;

            var bytes = Encoding.GetEncoding(1256).GetBytes(temp);

            // Header: the 4-byte total PLU count, then the first and completed flag bytes; the
            // text records follow.
            res.AddRange(BitConverter.GetBytes(plus.Count()));
            res.Add(ConvertBoolToByte(isFirst));
            res.Add(ConvertBoolToByte(isCompleted));
            res.AddRange(bytes);
            return res;
        }

        /// <summary>
        /// One page of PLUs: at most PLU_PER_PAGE of them after index, the last one already sent
        /// (-1 before the first page). Header: the 4-byte total count, the page index as 2 bytes,
        /// the count in this page, then the first and completed flags; then each PLU's ToBytes.
        /// </summary>
        public static IEnumerable<byte> GetPluAllBytes<T>(IList<T> plus, ref int index, ref int pageIndex, out bool isCompleted, ref bool isFirst) where T : IPlu
        {
            var res = new List<byte>();
            var page = new List<byte>();
            // The page size comes from the first PLU. An empty list gives 0, so the loop adds
            // nothing and the page is marked completed.
            var perPage = plus.Count > 0 ? plus[0].PLU_PER_PAGE : 0;
            byte count = 0;
            isFirst = index == -1;
            // index points at the last PLU already sent. E.g. with 10 per page and 25 PLUs,
            // starting at -1: the first call sends 0 to 9, the second 10 to 19, the third 20 to 24
            // and sets isCompleted.
            while (index + 1 < plus.Count && count < perPage)
            {
                page.AddRange(plus[++index].ToBytes());
                count++;
            }

            isCompleted = index + 1 >= plus.Count;

            res.AddRange(BitConverter.GetBytes(plus.Count));
            // The current page number is written, then pageIndex is advanced for the next call.
            // The ushort cast keeps only the low 16 bits.
            res.AddRange(BitConverter.GetBytes((ushort)pageIndex++));
            res.Add(count);
            res.Add(ConvertBoolToByte(isFirst));
            res.Add(ConvertBoolToByte(isCompleted));
            res.AddRange(page);
            return res;
        }

        /// <summary>
        /// The PLU's bytes, then the given time stamp as DateStruct and TimeStruct bytes.
        /// </summary>
        public static IEnumerable<byte> GetPluSingleBytes<T>(T plu, DateTime stamp) where T : IPlu
        {
            var res = new List<byte>(plu.ToBytes());
            res.AddRange(new DateStruct(stamp).ToBytes());
            // Only the time of day of the stamp goes into the time part.
            res.AddRange(new TimeStruct(stamp.TimeOfDay).ToBytes());
            return res;
        }

        /// <summary>
        /// ساخت بایت مربوط به تنظیمات نرم افزار
        /// </summary>
        public static IEnumerable<byte> GetUserSettingBytes(UserSetting setting)
        {
            var res = new List<byte>();
            var dummyUser = new User();
            // Unused user slots are filled with the bytes of a default User, so the block always
            // holds MAX_USER_COUNT records.
            var dummyUserBytes = GetUserBytes(dummyUser);

            res.Add(ConvertBoolToByte(setting.AutoLogin));
            res.Add(setting.ActiveUserIndex);
            // Holds the real user count as a byte, while the loop below writes a fixed number of
            // records.
            res.Add((byte)setting.Users.Count);


            for (int i = 0; i < ConstDefined.Size.MAX_USER_COUNT; i++)
            {
                if (i < setting.Users.Count)
                {
                    var user = setting.Users[i];
                    res.AddRange(GetUserBytes(user));
                }
                else
                {
                    res.AddRange(dummyUserBytes);
                }
            }

            return res.ToArray();
        }

        private static IEnumerable<byte> GetUserBytes(User user)
        {
            // Nine permission flag bytes in a fixed order, then the user name and password at
            // their fixed widths.
            List<byte> res = new List<byte>
            {
                ConvertBoolToByte(user.Report),
                ConvertBoolToByte(user.EditPlu),
                ConvertBoolToByte(user.AccessSetting),
                ConvertBoolToByte(user.ManualSale),
                ConvertBoolToByte(user.SaleChangePrice),
                ConvertBoolToByte(user.SaleManualWeight),
                ConvertBoolToByte(user.EditInvoice),
                ConvertBoolToByte(user.Discount),
                ConvertBoolToByte(user.RejectInvoice)
            };
            res.AddRange(GetStringBytes(user.UserName, ConstDefined.Size.MAX_NAME_LENGTH));
            res.AddRange(GetStringBytes(user.Password, ConstDefined.Size.MAX_PASSWORD_LENGTH));
            return res;
        }

        /// <summary>
        /// ساخت بایت تنظیمات فاکتور
        /// </summary>
        public static IEnumerable<byte> GetInvoiceSettingBytes(InvoiceSetting setting)
        {
            // Four single bytes in this order: rounding, rounding type, tax percent, discount
            // percent.
            return new List<byte>
            {
                setting.Round,
                setting.RoundType,
                setting.TaxPercent,
                setting.DiscountPercent
            };
        }

        /// <summary>
        /// ساخت بایت فرمت چاپ فاکتور
        /// </summary>
        public static IEnumerable<byte> GetPrintInvoiceFormatBytes(PrintInvoiceFormat format)
        {
            // The twelve flags are packed into one ushort, from bit 0 (UnitPrice) to bit 11
            // (DiscountTax), and bits 12 to 15 stay 0. E.g. only UnitPrice and Header set gives
            // bits 0 and 4, value 17, sent as two bytes.
            ushort res = 0, mask = 1;

            SetBit(format.UnitPrice, ref res, ref mask);
            SetBit(format.TotalLinePrice, ref res, ref mask);
            SetBit(format.InvoiceLine, ref res, ref mask);
            SetBit(format.TotalPrice, ref res, ref mask);
            SetBit(format.Header, ref res, ref mask);
            SetBit(format.Footer, ref res, ref mask);
            SetBit(format.BarcodeNumber, ref res, ref mask);
            SetBit(format.InvoiceNumber, ref res, ref mask);
            SetBit(format.DateTime, ref res, ref mask);
            SetBit(format.Gorfeh, ref res, ref mask);
            SetBit(format.TotalWeightQuantity, ref res, ref mask);
            SetBit(format.DiscountTax, ref res, ref mask);

            return BitConverter.GetBytes(res);
        }

        /// <summary>
        /// ساخت بایت تنظیمات برچسب به منظور ارسال
        /// </summary>
        internal static IEnumerable<byte> GetLabelSettingBytes(LabelSetting setting)
        {
            List<byte> res = new List<byte>();

            // BitConverter sizes these fields by their property types.
            res.AddRange(BitConverter.GetBytes(setting.IsActive));
            res.AddRange(BitConverter.GetBytes(setting.TakeSensorEnable));
            res.AddRange(GetStringBytes(setting.ShopName, ConstDefined.Size.MAX_NAME_LENGTH));
            // The expire date is text at a fixed width of 29 characters, so it takes 30 bytes.
            res.AddRange(GetStringBytes(setting.ExpireDate, 29));
            res.Add(setting.DefinedSize);
            res.Add(setting.PrintCount);

            return res;
        }

        internal static IEnumerable<byte> GetRFIDSettingBytes(RFIDSetting setting)
        {
            List<byte> res = new List<byte>();

            res.AddRange(BitConverter.GetBytes(setting.IsActive));
            res.AddRange(BitConverter.GetBytes(setting.IsPrintActive));
            res.AddRange(BitConverter.GetBytes(setting.IsPaymentControlActive));

            return res;
        }

        internal static IEnumerable<byte> GetLabelItemsBytes(IList<LabelItem> items)
        {
            List<byte> res = new List<byte>();
            // A count byte comes first, then one record per item: six single bytes, then StartX,
            // StartY and LengthX through BitConverter.
            res.Add((byte)items.Count());
            foreach (var item in items)
            {
                res.Add(ConvertBoolToByte(item.IsActive));
                res.Add(ConvertBoolToByte(item.IsBorder));
                res.Add(item.Type);
                res.Add(item.FontSize);
                res.Add(item.Align);
                res.Add(item.BorderWidth);
                res.AddRange(BitConverter.GetBytes(item.StartX));
                res.AddRange(BitConverter.GetBytes(item.StartY));
                res.AddRange(BitConverter.GetBytes(item.LengthX));
            }
            return res;
        }

        internal static IEnumerable<byte> GetBarcodeSettingBytes(BarcodeSetting setting)
        {
            List<byte> res = new List<byte>();
            // Pads the caller's own CustomBarcodeData list with zeros up to
            // MAX_CUSTOM_BARCODE_LENGTH. A longer list is left as it is and sent whole.
            while (setting.CustomBarcodeData.Count < ConstDefined.Size.MAX_CUSTOM_BARCODE_LENGTH)
                setting.CustomBarcodeData.Add(0);

            res.Add(setting.LineBarcodeType);
            res.Add(setting.TotalBarcodeType);
            res.Add(ConvertBoolToByte(setting.IsBarcodeNumberActive));
            res.Add(ConvertBoolToByte(setting.IsActiveNomericalCoeficent));
            res.Add(ConvertBoolToByte(setting.IsReadlineBarcodeActive));
            res.Add(setting.QBarcode);
            res.Add(setting.WBarcode);
            res.AddRange(setting.CustomBarcodeData);

            return res;
        }

        /// <summary>
        /// ساختن بایت از تنظیمات مربوط به سیستمهای نرم‌افزاری
        /// </summary>
        public static IEnumerable<byte> GetSystemSettingBytes(SystemSetting setting)
        {
            var res = new List<byte>();
            // The fixed-width Gorfeh name, then the workstation number, three flag bytes and the
            // currency type.
            res.AddRange(GetStringBytes(setting.GorfehName, ConstDefined.Size.MAX_NAME_LENGTH));
            res.Add(setting.WorkstationNo);
            res.Add(ConvertBoolToByte(setting.Beep));
            res.Add(ConvertBoolToByte(setting.PackingTareActive));
            res.Add(ConvertBoolToByte(setting.MemoryMap));
            res.Add(setting.CurrencyType);
            return res;
        }

        /// <summary>
        /// ساختن بایت از مشخصات چاپگر حرارتی
        /// </summary>
        public static IEnumerable<byte> GetPrinterSettingBytes(PrinterSetting setting)
        {
            var res = new List<byte>();

            // Writes four upper and three lower title lines at a fixed width. UpperTitle needs at
            // least 4 entries and LowerTitle at least 3, or indexing throws.
            for (int i = 0; i < 4; i++)
            {
                res.AddRange(GetStringBytes(setting.UpperTitle[i], ConstDefined.Size.MAX_HEADER_FOOTER_LENGTH));
            }

            for (int i = 0; i < 3; i++)
            {
                res.AddRange(GetStringBytes(setting.LowerTitle[i], ConstDefined.Size.MAX_HEADER_FOOTER_LENGTH));
            }

            res.Add(setting.HeaderFontSize);
            res.Add(setting.TitleFontSize);
            res.Add(setting.PrintType);
            res.Add(setting.PrintColor);
            res.Add(setting.PrintCount);
            res.Add(Convert.ToByte(setting.PrintReceiptLogo));
            return res;
        }

        /// <summary>
        /// ساختن بایت از حافظه یو اچ پی
        /// </summary>
        internal static IEnumerable<byte> GetMemoryMapBytes(List<MemoryMap> maps, out CommandResult res)
        {
            List<byte> memoryByte = new List<byte>();
            List<int> mem = new List<int>();
            res = CommandResult.Ok;
            // All entries are checked before any output is built. A Memory below 1 other than -1
            // sets InvalidMemoryNumber and returns null.
            foreach (var item in maps)
            {
                if (item.Memory < 1 && item.Memory  != -1) { res = CommandResult.InvalidMemoryNumber; return null; }
            }

            // One 4-byte slot for each of 200 keys, with -1 for keys that have no memory.
            for(int i = 0; i < 200; i++)
            {
                mem.Add(-1);
            }
            // Sorts the caller's list in place by Keyboard.
            maps.Sort((a, b) => a.Keyboard.CompareTo(b.Keyboard));
            foreach (var item in maps)
            {
                // Keyboard is 1-based, so it must lie from 1 to 200 or indexing throws. E.g.
                // Keyboard 3 with Memory 5 sets slot 2 to 4, and -1 stays -1. With duplicate keys,
                // the last one written wins.
                mem[item.Keyboard-1] = item.Memory == -1 ? -1 : item.Memory - 1;
            }
            // The result is always 200 × 4 = 800 bytes.
            foreach (var item in mem)
            {
                memoryByte.AddRange(BitConverter.GetBytes(item));
            }
            return memoryByte;
        }

        /// <summary>
        /// The mask moves one bit left on every call, set or not, so each flag keeps its own bit
        /// position by call order.
        /// </summary>
        private static void SetBit(bool value, ref ushort result, ref ushort mask)
        {
            if (value)
                result |= mask;
            mask <<= 1;
        }

        internal static byte ConvertBoolToByte(bool value)
        {
            return value ? (byte)1 : (byte)0;
        }

        /// <summary>
        /// Gives len + 1 bytes for text: the text, then zeros, so at least one zero byte ends it.
        /// Code page 1256 uses one byte per character.
        /// </summary>
        internal static IEnumerable<byte> GetStringBytes(string text, int len)
        {
            List<byte> bytes = new List<byte>();

            if (string.IsNullOrEmpty(text))
            {
                for (int i = 0; i <= len; i++)
                {
                    bytes.Add(0);
                }
            }
            else
            {
                // Surrounding spaces are dropped before the length check. Text made only of spaces
                // becomes empty and gives all zeros.
                text = text.Trim();

                if (text.Length > len)
                    text = text.Substring(0, len);

                bytes.AddRange(Encoding.GetEncoding(1256).GetBytes(text));
                // Pads from the character count up to len, inclusive. E.g. len 5 and "ab": 2 text
                // bytes plus 4 zeros makes 6 bytes.
                for (int i = text.Length; i <= len; i++)
                {
                    bytes.Add(0);
                }
            }

            return bytes;
        }

        internal static IEnumerable<byte> GetInvoiceFeedbackBytes(int serial, bool isComplete)
        {
            List<byte> bytes = new List<byte>();
            // A 4-byte serial, then the completion flag byte.
            bytes.AddRange(BitConverter.GetBytes(serial));
            bytes.Add(ConvertBoolToByte(isComplete));
            return bytes;
        }

        internal static IEnumerable<byte> GetPackingTareListBytes(List<PackingTare> tares)
        {
            List<byte> bytes = new List<byte>();

            // No count is written first; records follow one after another. The 1-based No is sent
            // 0-based.
            foreach (var item in tares)
            {
                bytes.AddRange(BitConverter.GetBytes(item.No - 1));
                bytes.AddRange(GetStringBytes(item.Name, ConstDefined.Size.MAX_NAME_LENGTH));
                bytes.AddRange(BitConverter.GetBytes(item.Amount));
            }

            return bytes;
        }

        internal static IEnumerable<byte> GetMessageBytes(string subject, string text, int duration, bool beep)
        {
            List<byte> bytes = new List<byte>();
            bytes.AddRange(GetStringBytes(subject, ConstDefined.Size.MAX_MESSAGE_SUBJECT_LENGTH));
            bytes.AddRange(GetStringBytes(text, ConstDefined.Size.MAX_MESSAGE_TEXT_LENGTH));
            // duration is an int, so it takes 4 bytes, after the fixed-width subject and text.
            bytes.AddRange(BitConverter.GetBytes(duration));
            bytes.Add(ConvertBoolToByte(beep));

            return bytes;
        }

        /// <summary>
        /// Unlike the overload above, this does no trimming, padding or zero ending, so the length
        /// follows the text; a null text throws from Encoding.GetBytes.
        /// </summary>
        internal static IEnumerable<byte> GetStringBytes(string text)
        {
            return Encoding.GetEncoding(1256).GetBytes(text);
        }
    }
}
