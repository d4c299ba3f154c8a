using System.Threading;

namespace GarviLix.Share.Helpers
{
    /// <summary>
    /// One running instance per name, held by a named mutex.
    /// </summary>
    public static class ApplicationHelper
    {
        private static Mutex _mutex;
        private static bool _owned;

        /// <summary>
        /// True when no other process holds the name; this process then holds it until
        /// ReleaseMutex.
        /// </summary>
        public static bool IsSingleInstance(string name)
        {
            _mutex = new Mutex(true, name, out _owned);
            return _owned;
        }

        public static void ReleaseMutex()
        {
            if (_owned)
                _mutex.ReleaseMutex();
            _mutex?.Dispose();
            _mutex = null;
            _owned = false;
        }
    }
}
