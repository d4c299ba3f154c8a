/*
 * Maps one line item of an invoice to evmenia.InvoiceDetail, holding its name, unit, product id,
 * price, amount, and discount, tax and price totals as integers.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMENIA.DBService.DA.EF
{
    [Table("InvoiceDetail", Schema = "evmenia")]
    public class InvoiceDetail
    {
        /// <summary>
        /// InvoiceHeaderId and DetailIndex together form the key, so each index appears once per
        /// invoice; as a byte, the index runs from 0 to 255.
        /// </summary>
        [Key, Column(Order = 1)]
        public int InvoiceHeaderId { get; set; }
        [Key, Column(Order = 2)]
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
