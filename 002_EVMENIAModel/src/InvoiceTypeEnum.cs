/*
 * Byte-backed invoice kinds run from 0 to 3, with SALE as the zero default.
 */
namespace EVMENIA.Model
{
    public enum InvoiceTypeEnum : byte
    {
        SALE = 0,
        REJECT = 1,
        PURCHASE = 2,
        EDITED = 3
    }
}
