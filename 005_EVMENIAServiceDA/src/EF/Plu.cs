/*
 * Maps one Plu row of a request to the evmenia.Plu table, keyed jointly by RequestId and PluId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMENIA.Service.DA.EF
{
    [Table("Plu", Schema = "evmenia")]
    public class Plu
    {
        /// <summary>
        /// The composite key is ordered RequestId then PluId, and the database generates neither,
        /// so callers must supply both; the same PluId may recur under different requests.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [ForeignKey("Request")]
        [Column(Order = 1)]
        public int RequestId { get; set; }

        [Key]
        [Column(Order = 2)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int PluId { get; set; }

        [StringLength(29, MinimumLength = 1)]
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

        public virtual Request Request { get; set; }
    }
}
