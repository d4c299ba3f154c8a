/*
 * Holds twelve on/off print options for an invoice layout as boolean properties on a ModelBase
 * subclass. Every property follows the same pattern: a private backing field, a getter that
 * returns it, and a setter that writes it and calls RaisePropertyChanged with the property's name
 * only when the new value differs. The constructor sets the defaults, so a new instance starts
 * with every option on except BarcodeNumber, and no change calls are issued for these starting
 * values.
 */
using System;


namespace EVMENIA.Model
{
    /// <summary>
    /// Sealed, so every option is declared here and no subclass can add or override one.
    /// </summary>
    public sealed class PrintInvoiceFormat : ModelBase
    {

        /// <summary>
        /// Backing fields are written only by the constructor and by the matching property setters,
        /// so routing any other write through the setter keeps change calls consistent.
        /// </summary>
        private bool _bUnitPrice;
        private bool _bTotalLinePrice;
        private bool _bInvoiceLine;
        private bool _bHeader;
        private bool _bFooter;
        private bool _bInvoiceNumber;
        private bool _bDateTime;
        private bool _bGorfeh;
        private bool _bTotalWeightQuantity;
        private bool _bDiscountTax;
        private bool _bTotalPrice;
        private bool _bBarcodeNumber;
        public bool BarcodeNumber
        {
            get
            {
                return _bBarcodeNumber;
            }
            set
            {
                // Assigning the value a property already holds makes no call to
                // RaisePropertyChanged, so repeated assignments of the same value are silent.
                if (_bBarcodeNumber != value)
                {
                    _bBarcodeNumber = value;
                    // nameof yields the literal "BarcodeNumber", keeping the name passed to
                    // RaisePropertyChanged in step with the property if it is renamed through
                    // tooling.
                    RaisePropertyChanged(nameof(BarcodeNumber));
                }
            }
        }
        public bool TotalPrice
        {
            get
            {
                return _bTotalPrice;
            }
            set
            {
                if (_bTotalPrice != value)
                {
                    _bTotalPrice = value;
                    RaisePropertyChanged(nameof(TotalPrice));
                }
            }
        }
        public bool DiscountTax
        {
            get
            {
                return _bDiscountTax;
            }
            set
            {
                if (_bDiscountTax != value)
                {
                    _bDiscountTax = value;
                    RaisePropertyChanged(nameof(DiscountTax));
                }
            }
        }
        public bool TotalWeightQuantity
        {
            get
            {
                return _bTotalWeightQuantity;
            }
            set
            {
                if (_bTotalWeightQuantity != value)
                {
                    _bTotalWeightQuantity = value;
                    RaisePropertyChanged(nameof(TotalWeightQuantity));
                }
            }
        }

        public bool Gorfeh
        {
            get
            {
                return _bGorfeh;
            }
            set
            {
                if (_bGorfeh != value)
                {
                    _bGorfeh = value;
                    RaisePropertyChanged(nameof(Gorfeh));
                }
            }
        }

        /// <summary>
        /// Inside this class the simple name DateTime binds to this bool property rather than to
        /// System.DateTime, so any use of the date type in this class would need the qualified name
        /// System.DateTime.
        /// </summary>
        public bool DateTime
        {
            get
            {
                return _bDateTime;
            }
            set
            {
                if (_bDateTime != value)
                {
                    _bDateTime = value;
                    // nameof here resolves to the property and yields the string "DateTime".
                    RaisePropertyChanged(nameof(DateTime));
                }
            }
        }

        public bool InvoiceNumber
        {
            get
            {
                return _bInvoiceNumber;
            }
            set
            {
                if (_bInvoiceNumber != value)
                {
                    _bInvoiceNumber = value;
                    RaisePropertyChanged(nameof(InvoiceNumber));
                }
            }
        }

        public bool Footer
        {
            get
            {
                return _bFooter;
            }
            set
            {
                if (_bFooter != value)
                {
                    _bFooter = value;
                    RaisePropertyChanged(nameof(Footer));
                }
            }
        }

        public bool Header
        {
            get
            {
                return _bHeader;
            }
            set
            {
                if (_bHeader != value)
                {
                    _bHeader = value;
                    RaisePropertyChanged(nameof(Header));
                }
            }
        }

        public bool InvoiceLine
        {
            get
            {
                return _bInvoiceLine;
            }
            set
            {
                if (_bInvoiceLine != value)
                {
                    _bInvoiceLine = value;
                    RaisePropertyChanged(nameof(InvoiceLine));
                }
            }
        }

        public bool TotalLinePrice
        {
            get
            {
                return _bTotalLinePrice;
            }
            set
            {
                if (_bTotalLinePrice != value)
                {
                    _bTotalLinePrice = value;
                    RaisePropertyChanged(nameof(TotalLinePrice));
                }
            }
        }

        public bool UnitPrice
        {
            get
            {
                return _bUnitPrice;
            }
            set
            {
                if (_bUnitPrice != value)
                {
                    _bUnitPrice = value;
                    RaisePropertyChanged(nameof(UnitPrice));
                }
            }
        }

        /// <summary>
        /// Backing fields are assigned directly rather than through the setters, so building an
        /// instance makes no RaisePropertyChanged calls.
        /// </summary>
        public PrintInvoiceFormat()
        {
            // Chained assignment gives each named field the same value, true; six options are
            // enabled here and five more on the next line.
            _bUnitPrice = _bTotalLinePrice = _bInvoiceLine = _bHeader = _bFooter = _bInvoiceNumber = true;
            _bDateTime = _bGorfeh = _bTotalWeightQuantity = _bDiscountTax = _bTotalPrice = true;
            // BarcodeNumber is the only option off by default; a caller must set it to true to
            // enable it.
            _bBarcodeNumber = false;
        }
    }
}
