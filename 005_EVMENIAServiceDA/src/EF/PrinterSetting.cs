/*
 * Entity Framework row that holds printer options for one Request, linked by RequestId. It stores
 * a print count, a colour value, logo and font choices, and up to seven title lines.
 */
namespace EVMENIA.Service.DA.EF
{
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("PrinterSetting", Schema = "evmenia")]
    public class PrinterSetting
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [Required]
        [ForeignKey("Request")]
        public int RequestId { get; set; }

        /// <summary>
        /// DefaultValue is only metadata. It does not set the property, so a new object still holds
        /// 0 or false until a value is assigned.
        /// </summary>
        [DefaultValue(1)]
        public byte PrintCount { get; set; }

        [DefaultValue(80)]
        public byte PrintColor { get; set; }

        [DefaultValue(false)]
        public bool PrintReceiptLogo { get; set; }
        public byte HeaderFontSize { get; set; }
        public byte TitleFontSize { get; set; }
        public byte PrintType { get; set; }

        /// <summary>
        /// Each of the seven title lines holds at most 39 characters under validation.
        /// </summary>
        [MaxLength(39)]
        public string LowerTitle1 { get; set; }
        [MaxLength(39)]
        public string LowerTitle2 { get; set; }
        [MaxLength(39)]
        public string LowerTitle3 { get; set; }
        [MaxLength(39)]
        public string UpperTitle1 { get; set; }
        [MaxLength(39)]
        public string UpperTitle2 { get; set; }
        [MaxLength(39)]
        public string UpperTitle3 { get; set; }
        [MaxLength(39)]
        public string UpperTitle4 { get; set; }

        /// <summary>
        /// Navigation to the owning Request, resolved through the RequestId foreign key.
        /// </summary>
        public virtual Request Request { get; set; }
    }
}
