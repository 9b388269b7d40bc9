/*
 * Entity row for the Trends set of DbStoreContext, storing per-task counts at a point in time.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;


namespace TordeNo.ReportingDBManager
{
    public  class Trend
    {
        /// <summary>
        /// The name id makes it the key by convention; as an int, the database generates it on
        /// insert.
        /// </summary>
        public int id { get; set; }

        public int TaskID { get; set; }


        public string TaskName { get; set; }


        public DateTime Time { get; set; }
        public int B1Better { get; set; }

        public int Equal { get; set; }
        public int B2Better { get; set; }
        public int UnCertain { get; set; }
        public int GrandTotal { get; set; }


        [MaxLength(50)]
        public string type { get; set; }//逻辑删除类型

        /// <summary>
        /// Only metadata; new instances still start false.
        /// </summary>
        [DefaultValue(true)]
        public bool IsActive { get; set; }
    }
}
