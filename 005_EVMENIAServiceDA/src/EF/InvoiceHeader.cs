/*
 * Maps an invoice header to evmenia.InvoiceHeader. It records where the invoice came from (IP,
 * user, workstation), its type, item counts, tare, numbers, totals, discount, date, extra data and
 * RFID, plus a New flag and a received time. Each property is a plain accessor over a private
 * field. Details holds the InvoiceDetail lines, which point back through InvoiceHeaderId and are
 * ordered within the header by a byte index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMENIA.Service.DA.EF
{
    [Table("InvoiceHeader", Schema = "evmenia")]
    public class InvoiceHeader
    {
        #region Fields

        private int _id;
        
        private string _ip;
        private string _userName;

        private byte _workstationNo;
        private byte _invoiceType;
        private byte _taxPercent;
        private byte _countOfItems;
        private byte _countOfItemsFromPlu;

        private byte _packingTareCount;
        private int _packingTareWeight;

        private int _invoiceNo;

        private int _invoiceSerialNo;

        private int _round;
        private int _totalDiscount;
        private int _totalPrice;
        private int _totalWeight;
        private int _totalTax;
        private int _totalChangePriceItem;
        private int _invoiceDiscountAmount;
        private byte _invoiceDiscountPercent;

        private DateTime _invoiceDateTime;

        private string _extraData;
        private string _rfid;

        private bool _isNew;
        private DateTime _receivedDateTime;

        private ICollection<InvoiceDetail> _details;

        #endregion

        #region Properties

        /// <summary>
        /// The database assigns this identity value on insert, and it stays 0 until saved.
        /// InvoiceDetail rows reference it through InvoiceHeaderId.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Identity), Key]
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }


        [MaxLength(15)]
        public string IP
        {
            get { return _ip; }
            set { _ip = value; }
        }

        [MaxLength(29)]
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }


        public byte WorkstationNo
        {
            get { return _workstationNo; }
            set { _workstationNo = value; }
        }

        public byte InvoiceType
        {
            get { return _invoiceType; }
            set { _invoiceType = value; }
        }

        public byte TaxPercent
        {
            get { return _taxPercent; }
            set { _taxPercent = value; }
        }

        /// <summary>
        /// Byte counts stop at 255. Assigning from an int needs a cast, which wraps in unchecked
        /// code: (byte)300 gives 44.
        /// </summary>
        public byte CountOfItems
        {
            get { return _countOfItems; }
            set { _countOfItems = value; }
        }

        public byte CountOfItemsFromPlu
        {
            get { return _countOfItemsFromPlu; }
            set { _countOfItemsFromPlu = value; }
        }


        public byte PackingTareCount
        {
            get { return _packingTareCount; }
            set { _packingTareCount = value; }
        }

        public int PackingTareWeight
        {
            get { return _packingTareWeight; }
            set { _packingTareWeight = value; }
        }


        public int InvoiceNo
        {
            get { return _invoiceNo; }
            set { _invoiceNo = value; }
        }



        public int InvoiceSerialNo
        {
            get { return _invoiceSerialNo; }
            set { _invoiceSerialNo = value; }
        }



        public int Round
        {
            get { return _round; }
            set { _round = value; }
        }


        public int TotalDiscount
        {
            get { return _totalDiscount; }
            set { _totalDiscount = value; }
        }


        public int TotalPrice
        {
            get { return _totalPrice; }
            set { _totalPrice = value; }
        }


        public int TotalWeight
        {
            get { return _totalWeight; }
            set { _totalWeight = value; }
        }


        public int TotalTax
        {
            get { return _totalTax; }
            set { _totalTax = value; }
        }


        public int TotalChangePriceItem
        {
            get { return _totalChangePriceItem; }
            set { _totalChangePriceItem = value; }
        }


        public int InvoiceDiscountAmount
        {
            get { return _invoiceDiscountAmount; }
            set { _invoiceDiscountAmount = value; }
        }

        public byte InvoiceDiscountPercent
        {
            get { return _invoiceDiscountPercent; }
            set { _invoiceDiscountPercent = value; }
        }

        /// <summary>
        /// DateTime is a value type, so this and ReceivedDateTime map to required columns. An unset
        /// one holds DateTime.MinValue.
        /// </summary>
        public DateTime InvoiceDateTime
        {
            get { return _invoiceDateTime; }
            set { _invoiceDateTime = value; }
        }

        /// <summary>
        /// With EF's default validation on save, a value over 19 characters here or in RFID fails
        /// validation instead of reaching the database.
        /// </summary>
        [MaxLength(19)]
        public string ExtraData
        {
            get { return _extraData; }
            set { _extraData = value; }
        }

        [MaxLength(19)]
        public string RFID
        {
            get { return _rfid; }
            set { _rfid = value; }
        }


        /// <summary>
        /// DefaultValue is only a component-model hint. It sets neither the field nor a column
        /// default, so a new instance has New false unless the caller assigns true.
        /// </summary>
        [DefaultValue(true)]
        public bool New
        {
            get { return _isNew; }
            set { _isNew = value; }
        }

        public DateTime ReceivedDateTime
        {
            get { return _receivedDateTime; }
            set { _receivedDateTime = value; }
        }

        /// <summary>
        /// Virtual so EF can lazy-load the lines through a proxy. _details is never initialised
        /// here, so on an instance made with new the collection is null until assigned.
        /// </summary>
        public virtual ICollection<InvoiceDetail> Details
        {
            get { return _details; }
            set { _details = value; }
        }


        #endregion
    }
}
