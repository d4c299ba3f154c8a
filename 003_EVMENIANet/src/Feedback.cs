using System.Collections.Generic;
using System.Threading;

namespace EVMENIA.Net
{
    /// <summary>
    /// One command's wait for the scale's answer: Reset starts it, the answer's parameters are
    /// added and Set is called when it arrives, and Complete ends it.
    /// </summary>
    internal class Feedback
    {
        private readonly ManualResetEventSlim _event = new ManualResetEventSlim(false);
        private readonly List<object> _params = new List<object>();

        /// <summary>
        /// True from Reset until Complete.
        /// </summary>
        public bool IsBusy { get; private set; }

        public bool IsSet => _event.IsSet;

        public List<object> Params => _params;

        public object this[int index] => _params[index];

        public void Reset(byte cmd)
        {
            IsBusy = true;
            _params.Clear();
            _event.Reset();
        }

        public void AddParam(object value) => _params.Add(value);

        public void Set() => _event.Set();

        /// <summary>
        /// Returns when Set is called, or after Global.Timeout milliseconds.
        /// </summary>
        public void Wait() => _event.Wait(Global.Timeout);

        public void Clear() => _params.Clear();

        public void Complete() => IsBusy = false;
    }
}
