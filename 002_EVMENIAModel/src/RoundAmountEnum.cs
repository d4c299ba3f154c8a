/*
 * Byte-backed rounding codes store the values 0, 5, 10, 25 and 50.
 */
namespace EVMENIA.Model
{
    public enum RoundAmountEnum : byte
    {
        NONE = 0,
        ROUND_50 = 5,
        ROUND_100 = 10,
        ROUND_250 = 25,
        ROUND_500 = 50
    }
}
