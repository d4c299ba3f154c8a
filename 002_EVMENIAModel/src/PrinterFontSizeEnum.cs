/*
 * Byte-backed font sizes use implicit values, so SMALL is 0 and LARGE is 1.
 */
namespace EVMENIA.Model
{
    public enum PrinterFontSizeEnum : byte
    {
        SMALL,
        LARGE,
    }
}
