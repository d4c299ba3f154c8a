/*
 * Byte-backed unit codes are 65, 81 and 87, so zero names no unit.
 */
namespace EVMENIA.Model
{
    public enum UnitsEnum : byte
    {
        AUTO = 65,
        WEIGHT = 87,
        QUANTITY = 81
    }
}
