/*
 * Log categories; NONE is first, so it is zero and the default value.
 */
namespace GarviLix.Share.Enums
{
    public enum LogType
    {
        NONE,
        INFO,
        WARNING,
        ERROR,
        DEBUG
    }
}
