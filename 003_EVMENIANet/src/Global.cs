/*
 * Holds process-wide values: a timeout defaulting to 7000 and a shared counter.
 */
namespace EVMENIA.Net
{
    public static class Global
    {
        public static int Timeout { get; internal set; } = 7000;
        public static int Counter { get; set; } = 0;
    }
}
