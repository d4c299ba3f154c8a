/*
 * Byte-backed line barcode kinds run from 0 to 4, and ConstDefined adds CUSTOM as 5.
 */
namespace EVMENIA.Model
{
    public enum LineBarcodeTypeEnum : byte
    {
        NONE = 0,
        RC7000 = 1,
        DEFAULT = 2,
        PLU_CODE = 3,
        PLU_BARCODE = 4
    }
}
