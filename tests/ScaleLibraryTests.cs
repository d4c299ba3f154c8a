/*
 * Tests InvoiceParser by writing an invoice payload in the byte layout the parser reads, then
 * checking what Parse fills in and how far it moves the index. The success test wraps the payload
 * in extra bytes so it can check where parsing starts and stops. The failure test checks that
 * Parse returns false on truncated input or an invalid month, and that the index stays at 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EVMENIA.Model;
using EVMENIA.Net.Tools;
using Xunit;

namespace Backend.Tests
{
    public class ScaleLibraryTests
    {
        /// <summary>
        /// The text is encoded with code page 1256 into a zero-padded field of the given size; text
        /// that needs more bytes than size makes CopyTo throw.
        /// </summary>
        internal static byte[] Text(string text, int size)
        {
            var bytes = new byte[size];
            Encoding.GetEncoding(1256).GetBytes(text).CopyTo(bytes, 0);
            return bytes;
        }

        /// <summary>
        /// An invoice's payload written from InvoiceParser's layout: header, then two details.
        /// </summary>
        internal static byte[] InvoicePayload(int serial, int invoiceNo)
        {
            var b = new List<byte>();
            b.AddRange(Text("علي", 30));
            // Of these bytes, 4, 9 and 2 come back as WorkstationNo, TaxPercent and CountOfItems;
            // the 2 matches the two details written below.
            b.AddRange(new byte[] { 4, 0, 9, 2, 1, 0 });
            // Ten Int32 fields in BitConverter's byte order; invoiceNo, serial, 91000 and 1250
            // come back as InvoiceNo, InvoiceSerialNo, TotalPrice and TotalWeight.
            foreach (var n in new[] { 0, invoiceNo, serial, 0, 500, 91000, 1250, 0, 0, 0 })
                b.AddRange(BitConverter.GetBytes(n));
            b.Add(0);
            // These bytes read back as 2024-05-17 13:45:30: month, day, a little-endian two-byte
            // year, then hour, minute and second.
            b.AddRange(new byte[] { 5, 17, 0xE8, 0x07, 13, 45, 30 });
            b.AddRange(Text("extra", 20));
            b.AddRange(Text("RF1", 20));
            foreach (var (name, unit, price) in new[] { ("سيب", (byte)87, 60000), ("نان", (byte)81, 31000) })
            {
                b.AddRange(Text(name, 30));
                b.Add(unit);
                // Price is written twice and comes back as both UnitPrice and TotalPrice; 11 comes
                // back as PluId.
                foreach (var n in new[] { 11, price, 1000, 0, 0, 0, 0, price })
                    b.AddRange(BitConverter.GetBytes(n));
            }
            return b.ToArray();
        }

        [Fact]
        public void InvoiceParserReadsHeaderAndDetails()
        {
            // The two leading bytes and one trailing byte check that parsing starts at index 2 and
            // stops just before the last byte.
            var buf = new byte[] { 1, 2 }.Concat(InvoicePayload(77, 1234)).Concat(new byte[] { 0xBB }).ToArray();
            var header = new InvoiceHeader();
            // The list starts with one entry and must end with exactly two, so that entry is not
            // kept alongside the two parsed ones.
            var details = new List<InvoiceDetail> { new InvoiceDetail() };
            var index = 2;

            Assert.True(new InvoiceParser().Parse(buf, ref index, header, details));

            Assert.Equal(buf.Length - 1, index);
            Assert.Equal("علي", header.UserName);
            Assert.Equal((byte)4, header.WorkstationNo);
            Assert.Equal((byte)9, header.TaxPercent);
            Assert.Equal((byte)2, header.CountOfItems);
            Assert.Equal(1234, header.InvoiceNo);
            Assert.Equal(77, header.InvoiceSerialNo);
            Assert.Equal(91000, header.TotalPrice);
            Assert.Equal(1250, header.TotalWeight);
            Assert.Equal(new DateTime(2024, 5, 17, 13, 45, 30), header.InvoiceDateTime);
            Assert.Equal("extra", header.ExtraData);
            Assert.Equal("RF1", header.RFID);
            Assert.Equal(2, details.Count);
            Assert.Equal(new byte[] { 0, 1 }, details.Select(d => d.DetailIndex));
            Assert.Equal(new[] { "سيب", "نان" }, details.Select(d => d.Name));
            Assert.Equal((byte)81, details[1].Unit);
            Assert.Equal(11, details[1].PluId);
            Assert.Equal(31000, details[1].UnitPrice);
            Assert.Equal(31000, details[1].TotalPrice);
        }

        [Fact]
        public void InvoiceParserRefusesAShortOrMalformedBuffer()
        {
            var payload = InvoicePayload(1, 1);
            var index = 0;
            Assert.False(new InvoiceParser().Parse(payload.Take(payload.Length - 1).ToArray(), ref index, new InvoiceHeader(), new List<InvoiceDetail>()));
            Assert.False(new InvoiceParser().Parse(payload.Take(100).ToArray(), ref index, new InvoiceHeader(), new List<InvoiceDetail>()));
            // Offset 77 is 30 + 6 + 40 + 1, the month byte.
            payload[77] = 13; // month 13
            Assert.False(new InvoiceParser().Parse(payload, ref index, new InvoiceHeader(), new List<InvoiceDetail>()));
            Assert.Equal(0, index);
        }
    }
}
