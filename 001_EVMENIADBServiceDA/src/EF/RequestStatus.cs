/*
 * Lookup table of request states; DbConfig seeds its rows and ids from ERequestStatus, and
 * RequestScale rows refer to them.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMENIA.DBService.DA.EF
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
