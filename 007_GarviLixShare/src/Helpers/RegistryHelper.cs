using System;
using Microsoft.Win32;

namespace GarviLix.Share.Helpers
{
    /// <summary>
    /// Values kept under one key of the current user's registry, named by Initialize.
    /// </summary>
    public static class RegistryHelper
    {
        private static string _subKey;

        public static void Initialize(string subKey)
        {
            _subKey = subKey;
        }

        /// <summary>
        /// The stored value converted to T, or defaultValue when there is none.
        /// </summary>
        public static T GetValue<T>(string name, T defaultValue)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(_subKey))
            {
                var value = key?.GetValue(name);
                return value == null ? defaultValue : (T)Convert.ChangeType(value, typeof(T));
            }
        }

        public static void SetValue(string name, object value)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(_subKey))
            {
                key.SetValue(name, value ?? string.Empty);
            }
        }
    }
}
