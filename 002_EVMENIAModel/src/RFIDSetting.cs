/*
 * Holds three RFID on/off flags that all start false; unlike the ModelBase models here, changing
 * them raises no notifications.
 */
namespace EVMENIA.Model
{
    public class RFIDSetting
    {
        public bool IsActive { get; set; }
        public bool IsPrintActive { get; set; }
        public bool IsPaymentControlActive { get; set; }
       
        public RFIDSetting()
        {
            IsActive = false;
            IsPrintActive = false;
            IsPaymentControlActive = false;
        }
    }
}
