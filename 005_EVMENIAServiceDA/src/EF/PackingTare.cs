/*
 * Entity Framework row for one packing-tare entry, tied to its owning Request through RequestId.
 * The database generates Id.
 */
namespace EVMENIA.Service.DA.EF
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("PackingTare", Schema = "evmenia")]
    public class PackingTare
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [Required]
        [ForeignKey("Request")]
        public int RequestId { get; set; }

        [Required]
        public int No { get; set; }
        public int Amount { get; set; }

        /// <summary>
        /// Validation rejects a Name longer than 29 characters.
        /// </summary>
        [StringLength(29)]
        public string Name { get; set; }
        public virtual Request Request { get; set; }
    }
}
