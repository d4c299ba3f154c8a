/*
 * Byte-backed attribute codes have gaps: NONE is 0, then come 69 and 78.
 */
namespace EVMENIA.Model
{
    public enum PluAttribEnum : byte
    {
        NONE = 0,
        EMPTY = 69,
        NORMAL = 78
    }
}
