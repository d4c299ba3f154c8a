/*
 * Maps one error log entry to evmenia.ErrorLog, holding a schema name, a source unit or function,
 * a message text and a time, each as a plain property over a private field.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMENIA.Service.DA.EF
{
    [Table("ErrorLog", Schema = "evmenia")]
    public class ErrorLog
    {
        #region fields

        private int _id;

        //نام سکما
        private string _schema;

        //نام واحد / تابع
        private string _source;

        // متن پیام
        private string _details;

        //تاریخ و زمان
        private DateTime _time;

        #endregion

        #region propertise

        /// <summary>
        /// The database assigns this identity value on insert, so a new entry keeps 0 until the
        /// context is saved.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        [MaxLength(15)]
        public string Schema
        {
            get { return _schema; }
            set { _schema = value; }
        }

        [MaxLength(50)]
        public string Source
        {
            get { return _source; }
            set { _source = value; }
        }

        /// <summary>
        /// Reads and writes _details. With no length attribute it maps to an unbounded text column,
        /// unlike Schema (15) and Source (50).
        /// </summary>
        public string Description
        {
            get { return _details; }
            set { _details = value; }
        }

        public DateTime LogDateTime
        {
            get { return _time; }
            set { _time = value; }
        }


        #endregion
    }
}
