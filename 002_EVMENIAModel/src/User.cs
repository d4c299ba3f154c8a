/*
 * Represents one user account: a name, a password string and nine permission flags. Every setter
 * compares the new value with the current one and, only if they differ, stores it and calls
 * RaisePropertyChanged with the property's name. The password is kept exactly as assigned, and the
 * getter returns it unchanged. The constructor writes fields directly, so a new user raises no
 * notifications, starts with an empty name and password, and has every permission off.
 */
using EVMENIA.Model.Core;

namespace EVMENIA.Model
{
    public sealed class User:ModelBase
    {
        #region Private Members
        private string _stUserName;
        private string _stPassword;
        private bool _bEditPlu;
        private bool _bReport;
        private bool _bAccessSetting;
        private bool _bSaleChangePrice;
        private bool _bRejectInvoice;
        private bool _bSaleManualWeight;
        private bool _bEditInvoice;
        private bool _bManualSale;
        private bool _bDiscount;
        #endregion
        #region Properties

        public bool ManualSale
        {
            get { return _bManualSale; }
            set
            {
                // Assigning the value already held neither stores nor notifies, so bindings hear
                // only real changes; every other flag setter below works the same way.
                if (_bManualSale != value)
                {
                    _bManualSale = value;
                    RaisePropertyChanged("ManualSale");
                }
            }
        }
        public bool EditInvoice
        {
            get { return _bEditInvoice; }
            set
            {
                if (_bEditInvoice != value)
                {
                    _bEditInvoice = value;
                    RaisePropertyChanged("EditInvoice");
                }
            }
        }
        public bool SaleManualWeight
        {
            get { return _bSaleManualWeight; }
            set
            {
                if (_bSaleManualWeight != value)
                {
                    _bSaleManualWeight = value;
                    RaisePropertyChanged("SaleManualWeight");
                }
            }
        }
        public bool SaleChangePrice
        {
            get { return _bSaleChangePrice; }
            set
            {
                if (_bSaleChangePrice != value)
                {
                    _bSaleChangePrice = value;
                    RaisePropertyChanged("SaleChangePrice");
                }
            }
        }
        public bool AccessSetting
        {
            get { return _bAccessSetting; }
            set
            {
                if (_bAccessSetting != value)
                {
                    _bAccessSetting = value;
                    RaisePropertyChanged("AccessSetting");
                }
            }
        }
        public bool Report
        {
            get { return _bReport; }
            set
            {
                if (_bReport != value)
                {
                    _bReport = value;
                    RaisePropertyChanged("Report");
                }
            }
        }
        public bool EditPlu
        {
            get { return _bEditPlu; }
            set
            {
                if (_bEditPlu != value)
                {
                    _bEditPlu = value;
                    RaisePropertyChanged("EditPlu");
                }
            }
        }
        public bool Discount
        {
            get { return _bDiscount; }
            set
            {
                if (_bDiscount != value)
                {
                    _bDiscount = value;
                    RaisePropertyChanged("Discount");
                }
            }
        }
        public bool RejectInvoice
        {
            get { return _bRejectInvoice; }
            set
            {
                if (_bRejectInvoice != value)
                {
                    _bRejectInvoice = value;
                    RaisePropertyChanged("RejectInvoice");
                }
            }
        }
        public string Password
        {
            get { return _stPassword; }
            set
            {
                // String != compares contents, so assigning an equal string held in a different
                // instance raises nothing.
                if (_stPassword != value)
                {
                    _stPassword = value;
                    RaisePropertyChanged("Password");
                }
            }
        }
        public string UserName
        {
            get { return _stUserName; }
            set
            {
                // A new user holds an empty name, so assigning an empty string to it does nothing,
                // while null differs from empty and does notify.
                if (_stUserName != value)
                {
                    _stUserName = value;
                    RaisePropertyChanged("UserName");
                }
            }
        }
        #endregion

        public User()
        {
            // Name and password start empty rather than null, so readers always get a string.
            _stPassword = _stUserName = string.Empty;
            // Six flags are cleared here; RejectInvoice, ManualSale and Discount are not listed
            // but are false by default, so every permission starts off.
            _bAccessSetting = _bSaleChangePrice = _bEditInvoice = _bEditPlu = _bReport = _bSaleManualWeight = false;
        }
    }
}
