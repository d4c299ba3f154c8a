/*
 * Byte-backed currency codes start at 1, so zero names no currency.
 */
namespace EVMENIA.Model
{
    public enum CurrencyEnum : byte
    {
        RIAL = 1,
        TOMAN = 2
    }
}
