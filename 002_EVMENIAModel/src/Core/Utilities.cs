/*
 * Builds the same trimmed, truncated, zero-padded code page 1256 bytes as the ToBytesArray string
 * extension, returned as a list.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace EVMENIA.Model.Core
{
    static class Utilities
    {
        internal static IEnumerable<byte> GetStringBytes(string text, int len)
        {
            var item = new List<byte>();
            if (text == null || text == string.Empty)
            {
                // Null or empty text yields len + 1 zero bytes because the loop bound is
                // inclusive, so len 4 gives five zeros.
                for (int j = 0; j <= len; j++)
                    item.Add(0);
            }
            else
            {
                text = text.Trim();
                if (text.Length > len)
                    text = text.Substring(0, len);
                item.AddRange(Encoding.GetEncoding(1256).GetBytes(text));
                for (int i = text.Length; i <= len; i++)
                    item.Add(0);
            }

            return item;
        }
    }
}
