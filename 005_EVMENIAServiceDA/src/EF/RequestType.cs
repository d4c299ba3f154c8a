/*
 * Lookup table of request kinds, keyed by a byte that Request.RequestTypeId refers to.
 */
namespace EVMENIA.Service.DA.EF
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("RequestType", Schema = "evmenia")]
    public class RequestType
    {
        [Key]
        public byte Id { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Lists every Request with this type.
        /// </summary>
        public ICollection<Request> Requests { get; set; }
    }
}
