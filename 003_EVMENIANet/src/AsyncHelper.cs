using System;
using System.Threading.Tasks;

namespace EVMENIA.Net
{
    internal static class AsyncHelper
    {
        /// <summary>
        /// Runs the task on the thread pool and waits for it, so a caller's synchronisation
        /// context can't deadlock it.
        /// </summary>
        public static T RunSync<T>(Func<Task<T>> func) => Task.Run(func).GetAwaiter().GetResult();
    }
}
