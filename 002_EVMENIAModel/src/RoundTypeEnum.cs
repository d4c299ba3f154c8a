/*
 * Byte-backed rounding type codes 1 and 2 leave zero unnamed.
 */
namespace EVMENIA.Model
{
    public enum RoundTypeEnum : byte
    {
        DOWN = 1,
        NORMAL = 2
    }
}
