using System;

namespace EVMENIA.Model
{
    /// <summary>
    /// An invoice's header as a scale sends it. The names and types match the data access
    /// entity, which copies them by name.
    /// </summary>
    public class InvoiceHeader
    {
        public string UserName { get; set; }
        public byte WorkstationNo { get; set; }
        public byte InvoiceType { get; set; }
        public byte TaxPercent { get; set; }
        public byte CountOfItems { get; set; }
        public byte CountOfItemsFromPlu { get; set; }
        public byte PackingTareCount { get; set; }
        public int PackingTareWeight { get; set; }
        public int InvoiceNo { get; set; }
        public int InvoiceSerialNo { get; set; }
        public int Round { get; set; }
        public int TotalDiscount { get; set; }
        public int TotalPrice { get; set; }
        public int TotalWeight { get; set; }
        public int TotalTax { get; set; }
        public int TotalChangePriceItem { get; set; }
        public int InvoiceDiscountAmount { get; set; }
        public byte InvoiceDiscountPercent { get; set; }
        public DateTime InvoiceDateTime { get; set; }
        public string ExtraData { get; set; }
        public string RFID { get; set; }
    }
}
