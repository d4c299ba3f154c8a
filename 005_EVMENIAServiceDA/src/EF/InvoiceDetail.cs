/*
 * Maps one invoice line to evmenia.InvoiceDetail: item name, unit, PLU id, unit price, amount,
 * discounts, taxes and total, each as a plain property over a private field. A row has no identity
 * column of its own and is found by its header and its position within that header.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMENIA.Service.DA.EF
{
    [Table("InvoiceDetail", Schema = "evmenia")]
    public class InvoiceDetail
    {
        #region Fields

        private int _invoiceHeaderId;
        private byte _detailIndex;

        private  string _name;
        private byte _unit;
        private int _pluId;
        private int _unitPrice;
        private int _amount;

        private int _discount;

        private int _pluTax;
        private int _totalTax;

        private int _totalDiscount;
        private int _totalPrice;

        #endregion

        #region Properties

        /// <summary>
        /// First part of the composite key. Its name fits EF's convention for a foreign key to
        /// InvoiceHeader.Id, which is how lines end up in a header's Details collection.
        /// </summary>
        [Key, Column(Order = 1)]
        public int InvoiceHeaderId
        {
            get { return _invoiceHeaderId; }
            set { _invoiceHeaderId = value; }
        }

        /// <summary>
        /// Second part of the key. As a byte it runs from 0 to 255, so one header can hold at most
        /// 256 distinct lines.
        /// </summary>
        [Key, Column(Order = 2)]
        public byte DetailIndex
        {
            get { return _detailIndex; }
            set { _detailIndex = value; }
        }

        /// <summary>
        /// The model gives no length, but the Seed in DbConfig alters this column on the database
        /// to nvarchar(20).
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public byte Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }

        public int PluId
        {
            get { return _pluId; }
            set { _pluId = value; }
        }

        public int UnitPrice
        {
            get { return _unitPrice; }
            set { _unitPrice = value; }
        }

        public int Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

        public int Discount
        {
            get { return _discount; }
            set { _discount = value; }
        }

        public int PluTax
        {
            get { return _pluTax; }
            set { _pluTax = value; }
        }

        public int TotalTax
        {
            get { return _totalTax; }
            set { _totalTax = value; }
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


        #endregion
    }
}
