using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMENIA.DBService.DA.EF
{
    /// <summary>
    /// This is a message to show on the scales addressed by its Request.
    /// </summary>
    [Table("Message", Schema = "evmenia")]
    public class Message
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        [ForeignKey("Request"), Required]
        public int RequestId { get; set; }
        [MaxLength(10)]
        public string Subject { get; set; }
        /// <summary>
        /// Written on insert and update like any other column; a message given no text stores
        /// "Hello".
        /// </summary>
        [MaxLength(35)]
        public string Text { get; set; } = "Hello";
        public byte Duration { get; set; }
        public bool Beep { get; set; }

        public virtual Request Request { get; set; }
    }
}
