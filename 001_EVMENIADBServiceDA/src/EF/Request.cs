/*
 * Maps a request row, the parent that settings, product entries, messages and scale links hang
 * from. Its type comes from the RequestType rows seeded in DbConfig. Each collection lists the
 * child rows that name this request in their RequestId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMENIA.DBService.DA.EF
{
    [Table("Request", Schema = "evmenia")]
    public class Request
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// Nullable here, but the database default added in DbConfig fills it with the server time
        /// on inserts that omit the column.
        /// </summary>
        public DateTime? RegisterDate { get; set; }
        /// <summary>
        /// A byte, to match the RequestType ids seeded from the enum.
        /// </summary>
        [ForeignKey("RequestType"), Required]
        public byte RequestTypeId { get; set; }


        public virtual ICollection<Plu> Plus { get; set; }
        public virtual ICollection<PrinterSetting> PrinterSettings { get; set; }
        public virtual ICollection<SystemSetting> SystemSettings { get; set; }
        public virtual ICollection<User> Users { get; set; }
        public virtual ICollection<UserSetting> UserSettings { get; set; }
        public virtual ICollection<PackingTare> PackingTares { get; set; }
        public virtual ICollection<MemoryMap> MemoryMaps { get; set; }
        public virtual ICollection<LabelSetting> LabelSettings { get; set; }
        /// <summary>
        /// RequestScales records which scales this request is sent to and its status on each.
        /// </summary>
        public virtual ICollection<RequestScale> RequestScales { get; set; }
        public virtual ICollection<Message> Messages { get; set; }
        public virtual ICollection<ScaleDateTime> ScaleDateTimes { get; set; }
        public virtual RequestType RequestType { get; set; }
    }
}
