namespace EVMENIA.Model
{
    /// <summary>
    /// One line of an invoice; DetailIndex is its position, which with the header's id keys the
    /// stored line.
    /// </summary>
    public class InvoiceDetail
    {
        public byte DetailIndex { get; set; }
        public string Name { get; set; }
        public byte Unit { get; set; }
        public int PluId { get; set; }
        public int UnitPrice { get; set; }
        public int Amount { get; set; }
        public int Discount { get; set; }
        public int PluTax { get; set; }
        public int TotalTax { get; set; }
        public int TotalDiscount { get; set; }
        public int TotalPrice { get; set; }
    }
}
