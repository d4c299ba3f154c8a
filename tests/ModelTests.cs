/*
 * Checks the bytes Plu and PluV2 write, how DateStruct parses a date and how long
 * SystemSetting.GorfehName may be. Fill gives a PLU known values and PluBytes lists, field by
 * field, the bytes they are expected to become; PluV2's own fields are expected after those same
 * bytes.
 */
using System;
using System.Linq;
using EVMENIA.Model;
using EVMENIA.Model.Core;
using Xunit;

namespace Backend.Tests
{
    public class ModelTests
    {
        /// <summary>
        /// Passes len + 1 as the size, so a 29-character field is asked for as 30 bytes.
        /// </summary>
        static byte[] Text(string text, int len) => ScaleLibraryTests.Text(text, len + 1);

        /// <summary>
        /// Flattens byte arrays and single bytes in order; any other part throws, so numbers go
        /// through BitConverter first.
        /// </summary>
        static byte[] Join(params object[] parts) => parts.SelectMany(p => p switch
        {
            byte[] b => b,
            byte b => new[] { b },
            _ => throw new ArgumentException()
        }).ToArray();

        static Plu Fill(Plu plu)
        {
            plu.Id = 7; plu.Memory = 3; plu.Name = "سیب"; plu.Barcode = "123"; plu.UnitPrice = 25000;
            plu.Unit = ConstDefined.Units.WEIGHT; plu.Attrib = ConstDefined.PluAtrib.NORMAL; plu.Tax = 9;
            plu.DiscountType = 1; plu.DiscountAmountMin = 2; plu.DiscountAmountMax = 10; plu.Tare = -5;
            plu.GroupId = 128; plu.IsHeadOfTheGroup = true; plu.PointOfOrder = 4; plu.StockAmount = 50;
            return plu;
        }

        /// <summary>
        /// Ints take four bytes each in BitConverter's order, Tare -5 two bytes as a short, and
        /// GroupId 128 one byte.
        /// </summary>
        static byte[] PluBytes => Join(BitConverter.GetBytes(7), BitConverter.GetBytes(3), Text("سیب", 29), Text("123", 21),
            BitConverter.GetBytes(25000), (byte)87, (byte)78, (byte)9, (byte)1, BitConverter.GetBytes(2), BitConverter.GetBytes(10),
            BitConverter.GetBytes((short)-5), (byte)128, BitConverter.GetBytes(-1), (byte)1, BitConverter.GetBytes(4), BitConverter.GetBytes(50));

        [Fact]
        public void PluToBytesWritesEveryFieldInItsPlace()
        {
            Assert.Equal(PluBytes, Fill(new Plu()).ToBytes());
        }

        [Fact]
        public void PluV2ToBytesAppendsItsFieldsWithDatesAndTimes()
        {
            // The cast holds because Fill returns the same PluV2 it was given.
            var plu = (PluV2)Fill(new PluV2());
            plu.Flags = 3; plu.Text1 = "a"; plu.Text5 = "e"; plu.Uint32_Reserved1 = uint.MaxValue; plu.Uint16_Reserved2 = 65535;
            plu.Uint8_Reserved1 = 8; plu.Uint32_Data2 = 70000; plu.Date1 = new DateTime(2024, 5, 17); plu.Time2 = new TimeSpan(13, 45, 30);

            // Unset Text2 to Text4 go out as empty fields, unset numbers as zeros, and an unset
            // date and time as four and three zero bytes.
            var expected = Join(PluBytes, (byte)3, Text("a", 29), Text("", 29), Text("", 29), Text("", 29), Text("e", 29),
                BitConverter.GetBytes(uint.MaxValue), BitConverter.GetBytes(0u), BitConverter.GetBytes((ushort)0), BitConverter.GetBytes((ushort)65535),
                (byte)8, (byte)0, BitConverter.GetBytes(0u), BitConverter.GetBytes(70000u),
                new byte[] { 5, 17, 0xE8, 0x07 }, new byte[4], new byte[3], new byte[] { 13, 45, 30 });
            Assert.Equal(expected, plu.ToBytes());
        }

        [Fact]
        public void DateStructReadsYearMonthDay()
        {
            // 0x07E8 is 2024, so a date goes out as month, day and then the year as two
            // little-endian bytes.
            Assert.Equal(new byte[] { 5, 17, 0xE8, 0x07 }, new DateStruct("2024-05-17").ToBytes());
            // A text without its day must throw exactly Exception, since Assert.Throws rejects
            // subclasses.
            Assert.Throws<Exception>(() => new DateStruct("2024-05"));
        }

        [Fact]
        public void GorfehNameIsKeptWithin29Characters()
        {
            // A 40-character name is cut to its first 29 on assignment.
            var setting = new SystemSetting { GorfehName = new string('x', 40) };
            Assert.Equal(new string('x', 29), setting.GorfehName);
        }
    }
}
