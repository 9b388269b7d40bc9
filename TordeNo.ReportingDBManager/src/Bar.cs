/*
 * Entity row for the Bars set of DbStoreContext, holding per-task integer counts plus
 * length-capped text columns, which validation rejects on save when exceeded.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TordeNo.ReportingDBManager

{
    public class Bar
    {
        /// <summary>
        /// The database assigns this identity on insert, so any value set beforehand is ignored.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int ID { get; set; }
        public int TaskID { get; set; }


        [MaxLength(200)]
        public string TaskName { get; set; }

        [MaxLength(500)]
         public string KeyWord { get; set; }
        public int B1Better { get; set; }

        public int Equal { get; set; }
        public int B2Better { get; set; }


        [MaxLength(50)]
        public string Winner { get; set; }//胜负情况
        [MaxLength(50)]
        public string type { get; set; }//逻辑删除类型

        /// <summary>
        /// DefaultValue is only metadata; a new instance still starts as false until assigned.
        /// </summary>
        [DefaultValue(true)]
        public bool IsActive { get; set; }
    }
}
