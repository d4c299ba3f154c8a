/*
 * Maps the receipt printer setting carried by one request to evmenia.PrinterSetting: print count,
 * color, logo, font sizes, print type and seven title lines.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMENIA.DBService.DA.EF
{
    [Table("PrinterSetting", Schema = "evmenia")]
    public class PrinterSetting
    {
        /// <summary>
        /// The database generates Id, and RequestId must name an existing Request.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        [ForeignKey("Request"), Required]
        public int RequestId { get; set; }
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
        /// Each of the three lower and four upper title lines holds at most 39 characters.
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

        public virtual Request Request { get; set; }
    }
}
