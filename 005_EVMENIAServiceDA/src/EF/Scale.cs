using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMENIA.Service.DA.EF
{
    /// <summary>
    /// Scale rows live in the evmenia schema; Id is the database identity, while ScaleId is a separate
    /// value with no key or uniqueness rule here.
    /// </summary>
    [Table("Scale", Schema = "evmenia")]
    public class Scale
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public int ScaleId { get; set; }

        [Required]
        [MaxLength(15)]
        public string IP { get; set; }

        [MaxLength(300)]
        public string Description { get; set; }

        public DateTime? LastStatusUpdate { get; set; }

        /// <summary>
        /// Nullable, so a scale may have no status yet.
        /// </summary>
        [ForeignKey("ScaleStatus")]
        public byte? ScaleStatusID { get; set; }

        public virtual ScaleStatus ScaleStatus { get; set; }

        public virtual ICollection<RequestScale> RequestScales { get; set; }
    }
}
