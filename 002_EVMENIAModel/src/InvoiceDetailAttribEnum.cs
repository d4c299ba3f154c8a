/*
 * Byte-backed invoice line states, where NEW is 0, the default value.
 */
namespace EVMENIA.Model
{
    public enum InvoiceDetailAttribEnum : byte
    {
        NEW = 0,
        MODIFIED = 1,
        REJECT = 2
    }
}
