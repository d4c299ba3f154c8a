using System;
using System.Collections.Generic;
using System.Text;
using EVMENIA.Model;

namespace EVMENIA.Net.Tools
{
    /// <summary>
    /// Reads an invoice's payload. The header comes first: UserName (30 bytes), WorkstationNo,
    /// InvoiceType, TaxPercent, CountOfItems, CountOfItemsFromPlu, PackingTareCount (1 byte each),
    /// PackingTareWeight, InvoiceNo, InvoiceSerialNo, Round, TotalDiscount, TotalPrice, TotalWeight,
    /// TotalTax, TotalChangePriceItem, InvoiceDiscountAmount (4 bytes each), InvoiceDiscountPercent
    /// (1), InvoiceDateTime (month, day, year as 2 bytes, hour, minute, second), ExtraData (20) and
    /// RFID (20). Then CountOfItems details: Name (30), Unit (1), PluId, UnitPrice, Amount,
    /// Discount, PluTax, TotalTax, TotalDiscount, TotalPrice (4 bytes each). A text is a fixed field
    /// of its maximum length + 1 in code page 1256, ended by the first zero; numbers are
    /// little-endian.
    /// </summary>
    internal class InvoiceParser
    {
        const int USER_NAME_SIZE = 30;
        const int EXTRA_SIZE = 20;
        const int NAME_SIZE = ConstDefined.Size.MAX_NAME_LENGTH + 1;
        const int HEADER_SIZE = USER_NAME_SIZE + 6 + 10 * 4 + 1 + 7 + 2 * EXTRA_SIZE;
        const int DETAIL_SIZE = NAME_SIZE + 1 + 8 * 4;
        const int COUNT_OF_ITEMS_OFFSET = USER_NAME_SIZE + 3;

        /// <summary>
        /// Fills header and details from buf at index and moves index past the invoice; false, with
        /// index unmoved, when the buffer is too short or the date is not a date.
        /// </summary>
        public bool Parse(byte[] buf, ref int index, InvoiceHeader header, List<InvoiceDetail> details)
        {
            if (buf == null || index < 0 || buf.Length < index + HEADER_SIZE)
                return false;
            var count = buf[index + COUNT_OF_ITEMS_OFFSET];
            if (buf.Length < index + HEADER_SIZE + count * DETAIL_SIZE)
                return false;

            var p = index;
            string Text(int size) { var s = GetText(buf, p, size); p += size; return s; }
            byte Byte() => buf[p++];
            int Int() { var n = BitConverter.ToInt32(buf, p); p += 4; return n; }

            header.UserName = Text(USER_NAME_SIZE);
            header.WorkstationNo = Byte();
            header.InvoiceType = Byte();
            header.TaxPercent = Byte();
            header.CountOfItems = Byte();
            header.CountOfItemsFromPlu = Byte();
            header.PackingTareCount = Byte();
            header.PackingTareWeight = Int();
            header.InvoiceNo = Int();
            header.InvoiceSerialNo = Int();
            header.Round = Int();
            header.TotalDiscount = Int();
            header.TotalPrice = Int();
            header.TotalWeight = Int();
            header.TotalTax = Int();
            header.TotalChangePriceItem = Int();
            header.InvoiceDiscountAmount = Int();
            header.InvoiceDiscountPercent = Byte();
            try
            {
                header.InvoiceDateTime = new DateTime(BitConverter.ToUInt16(buf, p + 2), buf[p], buf[p + 1], buf[p + 4], buf[p + 5], buf[p + 6]);
            }
            catch (ArgumentOutOfRangeException)
            {
                return false;
            }
            p += 7;
            header.ExtraData = Text(EXTRA_SIZE);
            header.RFID = Text(EXTRA_SIZE);

            details.Clear();
            for (var i = 0; i < count; i++)
            {
                details.Add(new InvoiceDetail
                {
                    DetailIndex = (byte)i,
                    Name = Text(NAME_SIZE),
                    Unit = Byte(),
                    PluId = Int(),
                    UnitPrice = Int(),
                    Amount = Int(),
                    Discount = Int(),
                    PluTax = Int(),
                    TotalTax = Int(),
                    TotalDiscount = Int(),
                    TotalPrice = Int(),
                });
            }

            index = p;
            return true;
        }

        static string GetText(byte[] buf, int index, int size)
        {
            var end = Array.IndexOf(buf, (byte)0, index, size);
            return Encoding.GetEncoding(1256).GetString(buf, index, (end < 0 ? index + size : end) - index);
        }
    }
}
