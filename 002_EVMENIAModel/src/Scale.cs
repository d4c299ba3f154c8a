/*
 * Describes a scale by id, number and IP address text. Each setter stores the new value and calls
 * RaisePropertyChanged with the property's name, but only when the value differs from the current
 * one.
 */
namespace EVMENIA.Model
{
    public class Scale : ModelBase
    {
        private int _nId;
        private int _nScaleNumber;
        private string _stIPAddress;

        public string IPAddress 
        {
            get { return _stIPAddress; }
            set
            {
                if (_stIPAddress != value)
                {
                    _stIPAddress = value;
                    RaisePropertyChanged("IPAddress");
                }
            }
        }
        public int ScaleNumber
        {
            get { return _nScaleNumber; }
            set
            {
                if (_nScaleNumber != value)
                {
                    _nScaleNumber = value;
                    RaisePropertyChanged("ScaleNumber");
                }
            }
        }
        public int Id
        {
            get { return _nId; }
            set
            {
                if (_nId != value)
                {
                    _nId = value;
                    RaisePropertyChanged("Id");
                }
            }
        }

        public Scale()
        {
            // The constructor goes through the setters: Id and ScaleNumber already hold 0, so they
            // raise nothing, while IPAddress moves from null to empty and raises one notification.
            Id = ScaleNumber = 0;
            IPAddress = string.Empty;
        }
    }
}
