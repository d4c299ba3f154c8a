/*
 * Lookup table of request statuses; each RequestScale row points to one entry through its byte Id,
 * so at most 256 ids fit.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMENIA.Service.DA.EF
{
    [Table("RequestStatus", Schema = "evmenia")]
    public class RequestStatus
    {
        [Key]
        public byte Id { get; set; }

        public string Title { get; set; }

        public virtual ICollection<RequestScale> RequestScales { get; set; }
    }
}
