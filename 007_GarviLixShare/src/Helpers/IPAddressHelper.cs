using System.Linq;

namespace GarviLix.Share.Helpers
{
    public static class IPAddressHelper
    {
        /// <summary>
        /// True for a dotted IPv4 address: four parts of one to three digits, each 0 to 255.
        /// </summary>
        public static bool IsValidIp(string text)
        {
            var parts = text?.Split('.');
            return parts != null && parts.Length == 4 &&
                   parts.All(p => p.Length >= 1 && p.Length <= 3 && p.All(c => c >= '0' && c <= '9') && int.Parse(p) <= 255);
        }
    }
}
