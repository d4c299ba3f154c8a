/*
 * Byte-backed discount type codes start at 1, which leaves zero unnamed.
 */
namespace EVMENIA.Model
{
    public enum DiscountTypeEnum : byte
    {
        PERCENT = 1,
        AMOUNT = 2
    }
}
