/*
 * Maps a label printing setting that belongs to one request, stored in evmenia.LabelSetting.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMENIA.DBService.DA.EF
{
    [Table("LabelSetting", Schema = "evmenia")]
    public class LabelSetting
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// Every row must point at an existing Request through RequestId.
        /// </summary>
        [ForeignKey("Request"), Required]
        public int RequestId { get; set; }
        public bool IsActive { get; set; }
        public bool TakeSensorEnable { get; set; }
        /// <summary>
        /// The expiry date is kept as free text, not as a date column.
        /// </summary>
        public string ExpireDate { get; set; }
        [StringLength(29)]
        public string ShopName { get; set; }
        public byte DefinedSize { get; set; }
        public byte PrintCount { get; set; }

        public virtual Request Request { get; set; }
    }
}
