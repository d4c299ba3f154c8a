/*
 * Stores a date-time value for a request in evmenia.ScaleDateTime; the database generates Id, and
 * nothing here stops several rows from sharing one RequestId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMENIA.Service.DA.EF
{
    [Table("ScaleDateTime" , Schema = "evmenia")]
    public class ScaleDateTime
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [Required]
        [ForeignKey("Request")]
        public int RequestId { get; set; }

        [Required]
        public DateTime NewDateTime { get; set; }

        public virtual Request Request { get; set; }
    }
}
