/*
 * Holds two fixed error texts as string constants: one for use before NetworkManager.Init, one for
 * an invalid IP address.
 */
namespace EVMENIA.Net
{
    internal static class Messages
    {
        public const string NotInitializedException = "NetworkManager is not initialized: call NetworkManager.Init first.";
        public const string InvalidIPException = "The IP address is not valid.";
    }
}
