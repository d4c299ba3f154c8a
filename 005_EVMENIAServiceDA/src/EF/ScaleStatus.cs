/*
 * Lookup table of scale statuses whose byte Ids the application assigns; Scale.ScaleStatusID is
 * nullable, so a scale may reference no entry.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMENIA.Service.DA.EF
{
    [Table("ScaleStatus", Schema = "evmenia")]
    public class ScaleStatus
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public byte Id { get; set; }

        [Required]
        [MaxLength(50)]
        public string Title { get; set; }

        public virtual ICollection<Scale> Scales { get; set; }
    }
}
