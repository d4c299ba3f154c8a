/*
 * Maps one label configuration for a Request to evmenia.LabelSetting. It holds whether the label
 * is active, whether sensor taking is enabled, an expiry date, a shop name, a defined size and a
 * print count. Each is a plain property over a private field.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMENIA.Service.DA.EF
{
    [Table("LabelSetting", Schema = "evmenia")]
    public class LabelSetting
    {
        #region Fields
        private int _id;

        private int _requestId;

        private bool _isActive;

        private bool _takeSensorEnable;

        private string _expireDate;

        private string _shopName;

        private byte _definedSize;
        private byte _printCount;

        private Request _request;
        #endregion

        #region Propertise

        [DatabaseGenerated(DatabaseGeneratedOption.Identity), Key]
        public int Id
        {
            get => _id;
            set => _id = value;
        }

        /// <summary>
        /// Required foreign key tied by the attribute to the Request navigation property below.
        /// Setting this value alone links the row, without loading the Request.
        /// </summary>
        [Required]
        [ForeignKey("Request")]
        public int RequestId
        {
            get => _requestId;
            set => _requestId = value;
        }

        /// <summary>
        /// فعال بیودن برچسب
        /// </summary>
        public bool IsActive
        {
            get => _isActive;
            set => _isActive = value;
        }

        public bool TakeSensorEnable
        {
            get => _takeSensorEnable;
            set => _takeSensorEnable = value;
        }
        /// <summary>
        /// تاریخ انقضا
        /// </summary>
        public string ExpireDate
        {
            // Kept as free text with no length attribute, so the date is stored in whatever form
            // the caller gives, in an unbounded column.
            get => _expireDate;
            set => _expireDate = value;
        }
        /// <summary>
        /// نام فروشگاه
        /// </summary>
        [StringLength(29)]
        public string ShopName
        {
            // Twenty-nine characters, the same limit as InvoiceHeader.UserName.
            get => _shopName;
            set => _shopName = value;
        }

        /// <summary>
        /// DefinedSize and PrintCount are bytes, so each ranges from 0 to 255.
        /// </summary>
        public byte DefinedSize
        {
            get => _definedSize;
            set => _definedSize = value;
        }

        public byte PrintCount
        {
            get => _printCount;
            set => _printCount = value;
        }

        public virtual Request Request
        {
            // Virtual so EF can lazy-load the Request. Its key comes from RequestId through the
            // ForeignKey attribute.
            get => _request;
            set => _request = value;
        }

        #endregion
    }
}
