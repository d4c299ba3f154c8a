/*
 * Holds device settings as ModelBase properties that store a value and raise a notification named
 * after the property, only when the value differs from the current one. GorfehName also passes the
 * stored string through SafeText with MAX_NAME_LENGTH before notifying. The constructor writes the
 * backing fields directly, so building the object raises no notifications. It also turns beep on
 * and sets the currency to ConstDefined.Currency.RIAL.
 */
using EVMENIA.Model.Core;

namespace EVMENIA.Model
{
    public sealed class SystemSetting : ModelBase
    {
        #region Properties
        private string _stGorfehName;
        private bool _bBeep;
        private bool _bPackingTareActive;
        private bool _bMemoryMap;
        private byte _btCurrencyType;
        private byte _btWorkstationNo;
        /// <summary>
        /// The constructor does not set this field, so brightness starts at 0.
        /// </summary>
        private byte _btDisplayBrightness;

        public byte DisplayBrightness
        {
            get { return _btDisplayBrightness; }
            set
            {
                if (_btDisplayBrightness != value)
                {
                    _btDisplayBrightness = value;
                    RaisePropertyChanged("DisplayBrightness");
                }
            }
        }
        public bool MemoryMap
        {
            get { return _bMemoryMap; }
            set
            {
                if (_bMemoryMap != value)
                {
                    _bMemoryMap = value;
                    RaisePropertyChanged("MemoryMap");
                }
            }
        }
        public bool PackingTareActive
        {
            get { return _bPackingTareActive; }
            set
            {
                if (_bPackingTareActive != value)
                {
                    _bPackingTareActive = value;
                    RaisePropertyChanged("PackingTareActive");
                }
            }
        }
        public bool Beep
        {
            get { return _bBeep; }
            set
            {
                if (_bBeep != value)
                {
                    _bBeep = value;
                    RaisePropertyChanged("Beep");
                }
            }
        }
        public byte CurrencyType
        {
            get { return _btCurrencyType; }
            set
            {
                if (_btCurrencyType != value)
                {
                    _btCurrencyType = value;
                    RaisePropertyChanged("CurrencyType");
                }
            }
        }
        /// <summary>
        /// The stored value is the one SafeText leaves after being given MAX_NAME_LENGTH, so reading
        /// it back may not equal what was assigned.
        /// </summary>
        public string GorfehName
        {
            get { return _stGorfehName; }
            set
            {
                // The check compares against the stored value, which SafeText has already
                // processed. Reassigning a string that SafeText alters therefore passes the check
                // again, is processed again and raises another notification.
                if (_stGorfehName != value)
                {
                    _stGorfehName = value;
                    SafeText(ref _stGorfehName, ConstDefined.Size.MAX_NAME_LENGTH);
                    RaisePropertyChanged("GorfehName");
                }
            }
        }
        public byte WorkstationNo
        {
            get { return _btWorkstationNo; }
            set
            {
                if (_btWorkstationNo != value)
                {
                    _btWorkstationNo = value;
                    RaisePropertyChanged("WorkstationNo");
                }
            }
        }
        #endregion

        public SystemSetting() 
        {
            _bBeep = true;
            // Packing tare and memory map start off.
            _bPackingTareActive = _bMemoryMap = false;


            // Currency type defaults to RIAL, not 0.
            _btCurrencyType = ConstDefined.Currency.RIAL;
            // Workstation number starts at 0 and the name as an empty string rather than null.
            _btWorkstationNo = 0;
            _stGorfehName = string.Empty;
        }
    }
}
