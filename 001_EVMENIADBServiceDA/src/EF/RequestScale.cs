/*
 * Links a request to a scale it goes to and records the request's status on that scale.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMENIA.DBService.DA.EF
{
    [Table("RequestScale", Schema = "evmenia")]
    public class RequestScale
    {
        /// <summary>
        /// RequestId and ScaleId form the key, so each request has at most one status per scale.
        /// </summary>
        [Key, ForeignKey("Request"), DatabaseGenerated(DatabaseGeneratedOption.None),Column(Order =1)]
        public int RequestId { get; set; }
        [Key, ForeignKey("Scale"), DatabaseGenerated(DatabaseGeneratedOption.None), Column(Order = 2)]
        public int ScaleId { get; set; }
        /// <summary>
        /// Points at one of the four seeded RequestStatus rows.
        /// </summary>
        [ForeignKey("RequestStatus")]
        public byte RequestStatusId { get; set; }

        public virtual Request Request { get; set; }
        public virtual Scale Scale { get; set; }
        public virtual RequestStatus RequestStatus { get; set; }
    }
}
