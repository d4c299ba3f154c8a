/*
 * Stores a user's login and permission flags for a request in evmenia.User; the database generates
 * Id, while the caller must supply RequestId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMENIA.Service.DA.EF
{
    [Table("User", Schema = "evmenia")]
    public class User
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [ForeignKey("Request")]
        public int RequestId { get; set; }

        [StringLength(29, MinimumLength = 1)]
        public string UserName { get; set; }

        /// <summary>
        /// Validation accepts a password of 1 to 5 characters, and UserName takes 1 to 29.
        /// </summary>
        [StringLength(5, MinimumLength = 1)]
        public string Password { get; set; }

        /// <summary>
        /// Every permission flag starts false, so a new user is granted nothing until each flag is
        /// set.
        /// </summary>
        public bool ManualSale { get; set; } = false;

        public bool EditInvoice { get; set; } = false;

        public bool SaleManualWeight { get; set; } = false;

        public bool SaleChangePrice { get; set; } = false;

        public bool AccessSetting { get; set; } = false;

        public bool Report { get; set; } = false;

        public bool EditPlu { get; set; } = false;

        public bool Discount { get; set; } = false;

        public bool RejectInvoice { get; set; } = false;

        public virtual Request Request { get; set; }
    }
}
