/*
 * Maps a known scale with its address, description, and last reported status and status time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMENIA.DBService.DA.EF
{
    [Table("Scale", Schema = "evmenia")]
    public class Scale
    {
        /// <summary>
        /// The caller supplies ScaleId; the database does not generate it.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Int32 ScaleId { get; set; }
        /// <summary>
        /// An address is required and holds at most 15 characters.
        /// </summary>
        [Required, MaxLength(15)]
        public string IP { get; set; }
        [MaxLength(300)]
        public string Description { get; set; }
        public DateTime? LastStatusUpdate { get; set; }
        /// <summary>
        /// Nullable, so a scale may have no status; when set, it names one of the seeded
        /// ScaleStatus ids.
        /// </summary>
        [ForeignKey("ScaleStatus")]
        public byte? ScaleStatusID { get; set; }

        public virtual ScaleStatus ScaleStatus { get; set; }
        public virtual ICollection<RequestScale> RequestScales { get; set; }
    }
}
