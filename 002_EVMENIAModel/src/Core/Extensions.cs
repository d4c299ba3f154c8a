/*
 * Trims the text, cuts it to at most len characters and encodes it with code page 1256 into a byte
 * array padded with zeros.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace EVMENIA.Model.Core
{
    static class Extensions
    {
        internal static byte[] ToBytesArray(this string text, int len)
        {
            List<byte> bytes = new List<byte>();
            if (string.IsNullOrEmpty(text))
            {
                for (int j = 0; j <= len; j++)
                    bytes.Add(0);
            }
            else
            {
                text = text.Trim();


                if (text.Length > len)
                    text = text.Substring(0, len);
                bytes.AddRange(Encoding.GetEncoding(1256).GetBytes(text));
                // Padding counts from the character count through len inclusive, so "abc" with len
                // 5 gives 3 bytes plus 3 zeros, 6 in all; null or empty text gives len + 1 zeros.
                for (int i = text.Length; i <= len; i++)
                    bytes.Add(0);
            }
            return bytes.ToArray();
        }
    }
}
