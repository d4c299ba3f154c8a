/*
 * Maps one invoice to evmenia.InvoiceHeader: the address, user and workstation it came from, its
 * item counts, its integer totals and discounts, and the times it was issued and received. Its
 * Details collection holds the line items stored in InvoiceDetail.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMENIA.DBService.DA.EF
{
    [Table("InvoiceHeader", Schema = "evmenia")]
    public class InvoiceHeader
    {
        /// <summary>
        /// The database assigns Id on insert, so new headers are saved without setting it.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// 15 characters fit the longest dotted IPv4 text, such as 255.255.255.255.
        /// </summary>
        [MaxLength(15)]
        public string IP { get; set; }
        [MaxLength(29)]
        public string UserName { get; set; }
        public Byte WorkstationNo { get; set; }
        public Byte InvoiceType { get; set; }
        public Byte TaxPercent { get; set; }
        public Byte CountOfItems { get; set; }
        public Byte CountOfItemsFromPlu { get; set; }
        public Byte PackingTareCount { get; set; }
        public Int32 PackingTareWeight { get; set; }
        public Int32 InvoiceNo { get; set; }
        public Int32 InvoiceSerialNo { get; set; }
        public Int32 Round { get; set; }
        public Int32 TotalDiscount { get; set; }
        public Int32 TotalPrice { get; set; }
        public Int32 TotalWeight { get; set; }
        public Int32 TotalTax { get; set; }
        public Int32 TotalChangePriceItem { get; set; }
        public Int32 InvoiceDiscountAmount { get; set; }
        public Byte InvoiceDiscountPercent { get; set; }
        public DateTime InvoiceDateTime { get; set; }
        /// <summary>
        /// ExtraData and RFID are each limited to 19 characters.
        /// </summary>
        [MaxLength(19)]
        public string ExtraData { get; set; }
        [MaxLength(19)]
        public string RFID { get; set; }
        [DefaultValue(true)]
        public bool New { get; set; }
        /// <summary>
        /// ReceivedDateTime is kept apart from InvoiceDateTime, so both the invoice's own time and
        /// its arrival time are stored.
        /// </summary>
        public DateTime ReceivedDateTime { get; set; }
        public virtual ICollection<InvoiceDetail> Details { get; set; }
    }
}
