namespace EVMENIA.Model
{
    /// <summary>
    /// Round holds a RoundAmountEnum value and RoundType a RoundTypeEnum value, as bytes.
    /// </summary>
    public class InvoiceSetting
    {
        public byte Round { get; set; }
        public byte RoundType { get; set; }
        public byte TaxPercent { get; set; }
        public byte DiscountPercent { get; set; }
    }
}
