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
        /// Computed means EF never writes Text on insert or update and reads the stored value back
        /// after saving, so the empty default only exists in memory.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        [MaxLength(35)]
        public string Text { get; set; } = string.Empty;
        public byte Duration { get; set; }
        public bool Beep { get; set; }
        public virtual Request Request { get; set; }
    }
}
