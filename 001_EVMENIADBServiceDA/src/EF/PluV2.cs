/*
 * Maps the extended product entry stored in evmenia.PluV2. It carries the same fields as Plu plus
 * flags, five text lines, reserved and data numbers, and optional dates and times. Like Plu, it is
 * keyed by RequestId and PluId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMENIA.DBService.DA.EF
{
    [Table("PluV2", Schema = "evmenia")]
    public class PluV2
    {
        /// <summary>
        /// The text lines start out empty rather than null, so a new entry stores empty strings
        /// unless they are set.
        /// </summary>
        public PluV2()
        {
            Text1 = Text2 = Text3 = Text4 = Text5 = string.Empty;
        }

        [Key, ForeignKey("Request"), DatabaseGenerated(DatabaseGeneratedOption.None),Column(Order =1)]
        public int RequestId { get; set; }
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None), Column(Order =2)]
        public int PluId { get; set; }
        /// <summary>
        /// Unlike Plu, the name is Required, so validation rejects null as well as an empty string.
        /// </summary>
        [StringLength(29, MinimumLength = 1), Required]
        public string Name { get; set; }
        [MaxLength(21)]
        public string Barcode { get; set; }
        public byte DiscountType { get; set; }
        public byte Unit { get; set; }
        public int Discount { get; set; }
        [Required]
        public int UnitPrice { get; set; }
        [Required]
        public int Memory { get; set; }
        public byte? Flags { get; set; }


        [MaxLength(29)]
        public string Text1 { get; set; } 
        [MaxLength(29)]
        public string Text2 { get; set; } 
        [MaxLength(29)]
        public string Text3 { get; set; } 
        [MaxLength(29)]
        public string Text4 { get; set; } 
        [MaxLength(29)]
        public string Text5 { get; set; }
        /// <summary>
        /// SQL Server has no unsigned types, so unsigned 32-bit values are held in long and limited
        /// by Range to 0 through 4294967295, and 16-bit values are held in int and limited to 0
        /// through 65535. EF checks these ranges when saving.
        /// </summary>
        [Range(0, 4294967295)]                
        public long Uint32_Reserved1 { get; set; } = 0;
        [Range(0, 4294967295)]
        public long Uint32_Reserved2 { get; set; } = 0;
        [Range(0, 65535)]                
        public int Uint16_Reserved1 { get; set; } = 0;
        [Range(0, 65535)]
        public int Uint16_Reserved2 { get; set; } = 0;
        /// <summary>
        /// A byte already covers the 8-bit range 0 to 255, so no Range is needed.
        /// </summary>
        public byte Uint8_Reserved1 { get; set; } = 0;
        public byte Uint8_Reserved2 { get; set; } = 0;
        [Range(0, 4294967295)]
        public long Uint32_Data1 { get; set; } = 0;
        [Range(0, 4294967295)]
        public long Uint32_Data2 { get; set; } = 0;
        /// <summary>
        /// Dates and times are nullable, so an entry may leave any of them unset.
        /// </summary>
        public DateTime? Date1 { get; set; }
        public DateTime? Date2 { get; set; }
        public TimeSpan? Time1 { get; set; }
        public TimeSpan? Time2 { get; set; }
        public virtual Request Request { get; set; }
    }
}
