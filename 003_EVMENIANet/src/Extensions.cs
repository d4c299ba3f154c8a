/*
 * Formats command fields: each value is written followed by a comma, and the final value by a
 * carriage return.
 */
using System.Text;

namespace EVMENIA.Net
{
    internal static class Extensions
    {
        internal static void AppendCmd(this StringBuilder sb,object value)
        {
            sb.Append($"{value},");
        }

        internal static void AppendCmdLast(this StringBuilder sb,object value)
        {
            sb.Append($"{value}\r");
        }
    }
}
