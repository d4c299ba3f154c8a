/*
 * Byte-backed invoice print type codes 1 and 2, which leave zero unnamed.
 */
namespace EVMENIA.Model
{
    public enum InvoicePrintTypeEnum : byte
    {
        TYPE_1 = 1,
        TYPE_2 = 2
    }
}
