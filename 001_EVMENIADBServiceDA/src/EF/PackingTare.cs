/*
 * Maps one packing tare entry carried by a request to evmenia.PackingTare, with its number,
 * amount, a name of up to 29 characters and a database-generated Id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMENIA.DBService.DA.EF
{
    [Table("PackingTare", Schema = "evmenia")]
    public class PackingTare
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        [ForeignKey("Request"), Required]
        public int RequestId { get; set; }
        [Required]
        public int No { get; set; }
        public int Amount { get; set; }
        [StringLength(29)]
        public string Name { get; set; }

        public virtual Request Request { get; set; }
    }
}
