/*
 * Byte-backed total barcode kinds run from 0 to 2, and ConstDefined adds CUSTOM as 3.
 */
namespace EVMENIA.Model
{
    public enum TotalBarcodeTypeEnum : byte
    {
        NONE = 0,
        RC7000 = 1,
        DEFAULT = 2
    }
}
