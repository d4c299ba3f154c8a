/*
 * Links a Request to a Scale in evmenia.RequestScale and records the status of that pair through
 * RequestStatusId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMENIA.Service.DA.EF
{
    [Table("RequestScale", Schema = "evmenia")]
    public class RequestScale
    {
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Key]
        [Column(Order = 1)]
        [ForeignKey("Request")]
        public int RequestId { get; set; }

        /// <summary>
        /// As a foreign key, ScaleId refers to Scale's primary key Id, not to Scale.ScaleId; each
        /// (RequestId, ScaleId) pair can appear only once.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Column(Order = 2)]
        [ForeignKey("Scale")]
        public int ScaleId { get; set; }

        [ForeignKey("RequestStatus")]
        public byte RequestStatusId { get; set; }


        public virtual Request Request { get; set; }

        public virtual Scale Scale { get; set; }

        public virtual RequestStatus RequestStatus { get; set; }
    }
}
