namespace EVMENIA.Service.DA.EF
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    /// <summary>
    /// Rows are always tied to one Request through RequestId.
    /// </summary>
    [Table("Message", Schema = "evmenia")]
    public class Message
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        [Required]
        [ForeignKey("Request")]
        public int RequestId { get; set; }
        [MaxLength(10)]
        public string Subject { get; set; }
        /// <summary>
        /// Written on insert and update like any other column; a message given no text stores an
        /// empty one.
        /// </summary>
        [MaxLength(35)]
        public string Text { get; set; } = string.Empty;
        public byte Duration { get; set; }
        public bool Beep { get; set; }
        public virtual Request Request { get; set; }
    }
}
