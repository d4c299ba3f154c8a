/*
 * Holds login preferences for a request in evmenia.UserSetting; ActiveUserIndex is a byte, so it
 * ranges from 0 to 255.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMENIA.Service.DA.EF
{
    [Table("UserSetting", Schema = "evmenia")]
    public class UserSetting
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [ForeignKey("Request")]
        public int RequestId { get; set; }

        /// <summary>
        /// AutoLogin is false on a new instance unless code sets it.
        /// </summary>
        public bool AutoLogin { get; set; }

        public byte ActiveUserIndex { get; set; }


        public virtual Request Request { get; set; }
    }
}
