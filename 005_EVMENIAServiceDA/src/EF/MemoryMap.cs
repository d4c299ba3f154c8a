/*
 * Maps a Keyboard value and a Memory value, both ints, to evmenia.MemoryMap for one Request. Each
 * is a plain property over a private field.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMENIA.Service.DA.EF
{
    [Table("MemoryMap", Schema = "evmenia")]
    public class MemoryMap
    {
        #region Fields

        private int _id;

        private int _requestId;

        private int _keyboard;
        private int _memory;

        private Request _request;

        #endregion

        #region Propertise

        [DatabaseGenerated(DatabaseGeneratedOption.Identity), Key]
        public int Id
        {
            get => _id;
            set => _id = value;
        }

        /// <summary>
        /// Required foreign key tied by name to the Request navigation property, linked the same
        /// way as in LabelSetting.
        /// </summary>
        [Required]
        [ForeignKey("Request")]
        public int RequestId
        {
            get => _requestId;
            set => _requestId = value;
        }
        public int Keyboard
        {
            get => _keyboard;
            set => _keyboard = value;
        }
        public int Memory
        {
            get => _memory;
            set => _memory = value;
        }

        public virtual Request Request
        {
            // Virtual so EF can lazy-load the Request whose key is held in RequestId.
            get => _request;
            set => _request = value;
        }

        #endregion
    }
}
