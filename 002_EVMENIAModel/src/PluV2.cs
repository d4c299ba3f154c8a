/*
 * Turns a second-layout PLU into one flat byte array. It starts from the base Plu bytes and
 * appends a fixed-width block of extra fields in one set order, so any reader of this layout finds
 * each field at a known offset. The properties only hold values. ToBytes reads them all in one
 * pass and never changes them.
 */
using System;
using System.Collections.Generic;
using EVMENIA.Model.Core;

namespace EVMENIA.Model
{
    /// <summary>
    /// A PLU with the extra fields of the second layout. ToBytes writes Plu's bytes, then Flags (1),
    /// Text1 to Text5 (30 each), Uint32_Reserved1, Uint32_Reserved2 (4 each), Uint16_Reserved1,
    /// Uint16_Reserved2 (2 each), Uint8_Reserved1, Uint8_Reserved2 (1 each), Uint32_Data1,
    /// Uint32_Data2 (4 each), Date1, Date2 (4 each, as DateStruct) and Time1, Time2 (3 each, as
    /// TimeStruct).
    /// </summary>
    [Serializable]
    public class PluV2 : Plu
    {
        /// <summary>
        /// Nullable so that an unset flag can be told apart in code, but ToBytes writes null the
        /// same as 0.
        /// </summary>
        public byte? Flags { get; set; }
        /// <summary>
        /// The texts start as empty strings, so ToBytes has a value to encode even when a text is
        /// never assigned.
        /// </summary>
        public string Text1 { get; set; } = string.Empty;
        public string Text2 { get; set; } = string.Empty;
        public string Text3 { get; set; } = string.Empty;
        public string Text4 { get; set; } = string.Empty;
        public string Text5 { get; set; } = string.Empty;
        /// <summary>
        /// Held as long but written as uint. Only values from 0 to 4294967295 fit the 4 bytes
        /// written.
        /// </summary>
        public long Uint32_Reserved1 { get; set; }
        public long Uint32_Reserved2 { get; set; }
        /// <summary>
        /// Held as int but written as ushort. Only values from 0 to 65535 fit the 2 bytes written.
        /// </summary>
        public int Uint16_Reserved1 { get; set; }
        public int Uint16_Reserved2 { get; set; }
        public byte Uint8_Reserved1 { get; set; }
        public byte Uint8_Reserved2 { get; set; }
        public long Uint32_Data1 { get; set; }
        public long Uint32_Data2 { get; set; }
        /// <summary>
        /// Nullable dates and times are handed as they are to DateStruct and TimeStruct, which
        /// produce their bytes.
        /// </summary>
        public DateTime? Date1 { get; set; }
        public DateTime? Date2 { get; set; }
        public TimeSpan? Time1 { get; set; }
        public TimeSpan? Time2 { get; set; }

        public override byte[] ToBytes()
        {
            // Base bytes come first so that the extra fields sit after the whole Plu record.
            // Changing the order of any step below shifts every later offset.
            var ret = new List<byte>(base.ToBytes());
            ret.Add(Flags ?? 0);
            // Each text goes through ToBytesArray at MAX_NAME_LENGTH, so all five take the same
            // fixed width no matter how long the string is.
            foreach (var text in new[] { Text1, Text2, Text3, Text4, Text5 })
                ret.AddRange(text.ToBytesArray(ConstDefined.Size.MAX_NAME_LENGTH));
            // BitConverter follows the machine's byte order, which is little-endian on common
            // platforms.
            ret.AddRange(BitConverter.GetBytes((uint)Uint32_Reserved1));
            ret.AddRange(BitConverter.GetBytes((uint)Uint32_Reserved2));
            ret.AddRange(BitConverter.GetBytes((ushort)Uint16_Reserved1));
            ret.AddRange(BitConverter.GetBytes((ushort)Uint16_Reserved2));
            ret.Add(Uint8_Reserved1);
            ret.Add(Uint8_Reserved2);
            ret.AddRange(BitConverter.GetBytes((uint)Uint32_Data1));
            ret.AddRange(BitConverter.GetBytes((uint)Uint32_Data2));
            ret.AddRange(new DateStruct(Date1).ToBytes());
            ret.AddRange(new DateStruct(Date2).ToBytes());
            ret.AddRange(new TimeStruct(Time1).ToBytes());
            ret.AddRange(new TimeStruct(Time2).ToBytes());
            return ret.ToArray();
        }
    }
}
