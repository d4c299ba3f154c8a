/*
 * Parent row that the setting tables point to through RequestId. Each child kind is reachable from
 * here as a collection, and RequestTypeId ties the request to a row of RequestType.
 */
namespace EVMENIA.Service.DA.EF
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("Request", Schema = "evmenia")]
    public class Request
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// Nullable, so a request can be stored without a register date.
        /// </summary>
        public DateTime? RegisterDate { get; set; }

        /// <summary>
        /// A byte, to match the byte key of RequestType.
        /// </summary>
        [Required]
        [ForeignKey("RequestType")]
        public byte RequestTypeId { get; set; }
        /// <summary>
        /// The collections are virtual so that Entity Framework can override them to load related
        /// rows on demand when lazy loading is on. Each holds only the rows whose RequestId equals
        /// this Id.
        /// </summary>
        public virtual ICollection<Plu> Plus { get; set; }
        public virtual ICollection<PrinterSetting> PrinterSettings { get; set; }
        public virtual ICollection<SystemSetting> SystemSettings { get; set; }
        public virtual ICollection<User> Users { get; set; }
        public virtual ICollection<UserSetting> UserSettings { get; set; }
        public virtual ICollection<PackingTare> PackingTares { get; set; }
        public virtual ICollection<MemoryMap> MemoryMaps { get; set; }
        public virtual ICollection<LabelSetting> LabelSettings { get; set; }
        public virtual ICollection<RequestScale> RequestScales { get; set; }
        public virtual ICollection<Message> Messages { get; set; }
        public virtual ICollection<ScaleDateTime> ScaleDateTimes { get; set; }
        public virtual RequestType RequestType { get; set; }
    }
}
