/*
 * Named scale connection states backed by int values 0 to 4.
 */
namespace EVMENIA.DBService.DA.Enums;

public enum Status
{
    NONE = 0,
    DISCONNECT_OFF = 1,
    ON = 2,
    STANDBY = 3,
    UNKNOWN_DEVICE = 4
}
