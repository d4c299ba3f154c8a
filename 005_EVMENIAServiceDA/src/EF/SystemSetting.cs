/*
 * Holds setting flags and values tied to a request in evmenia.SystemSetting; nothing here limits a
 * request to one row.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMENIA.Service.DA.EF
{
    [Table("SystemSetting", Schema = "evmenia")]
    public class SystemSetting
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [ForeignKey("Request")]
        [Required]
        public int RequestId { get; set; }

        public bool MemoryMap { get; set; }

        public bool PackingTareActive { get; set; }

        /// <summary>
        /// DefaultValue is metadata only: a new instance still starts with Beep false and
        /// CurrencyType 0 unless code sets them.
        /// </summary>
        [DefaultValue(true)]
        public bool Beep { get; set; }

        [DefaultValue((byte)1)]
        public byte CurrencyType { get; set; }

        public string GorfehName { get; set; }

        public byte WorkstationNo { get; set; }


        public virtual Request Request { get; set; }
    }
}
