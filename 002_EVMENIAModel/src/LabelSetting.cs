/*
 * Holds a label's print settings as plain properties; the shop name and expiry date are kept as
 * text.
 */
namespace EVMENIA.Model
{
    public class LabelSetting
    {
        public bool IsActive { get; set; }
        public bool TakeSensorEnable { get; set; }
        public string ShopName { get; set; }
        public string ExpireDate { get; set; }
        public byte DefinedSize { get; set; }
        public byte PrintCount { get; set; }
    }
}
