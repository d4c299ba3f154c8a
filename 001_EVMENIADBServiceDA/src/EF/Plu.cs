/*
 * Maps one product entry sent with a request to evmenia.Plu, with its name, barcode, discount,
 * unit, price and memory values.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMENIA.DBService.DA.EF
{
    [Table("Plu", Schema = "evmenia")]
    public class Plu
    {
        /// <summary>
        /// The key is RequestId plus PluId, both supplied by the caller, so the same PluId can
        /// appear once in each request.
        /// </summary>
        [Key, ForeignKey("Request")]
        [DatabaseGenerated(DatabaseGeneratedOption.None),Column(Order =1)]
        public int RequestId { get; set; }
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None), Column(Order =2)]
        public int PluId { get; set; }
        /// <summary>
        /// A null name passes because it is not Required, but an empty string fails the
        /// one-character minimum.
        /// </summary>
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
