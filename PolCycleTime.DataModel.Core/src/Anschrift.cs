/*
 * Plain data class holding three Anschrift lines, three name lines, audit fields, one Ort
 * reference and a set of KontaktInfo entries. Apart from starting that set empty, it has no
 * behaviour.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PolCycleTime.DataModel.Core
{
    /// <summary>
    /// Anschrift einer Firma, Person..
    /// </summary>
    public class Anschrift
    {
        public long Id { get; set; }
        public string Anschrift1 { get; set; }
        public string Anschrift2 { get; set; }
        public string Anschrift3 { get; set; }

        /// <summary>
        /// DataAnnotations validation rejects a Name1 that is null, empty or only whitespace. Name2
        /// and Name3 carry no such check.
        /// </summary>
        [Required]
        public string Name1 { get; set; }
        public string Name2 { get; set; }
        public string Name3 { get; set; }
        public System.DateTime? Created { get; set; }
        public string Kommentar { get; set; }
        public int State { get; set; }
        public System.DateTime? Updated { get; set; }
        /// <summary>
        /// Ort_Id is a plain long, so it defaults to 0 on a new instance. Nothing here keeps Ort_Id
        /// and Orte in step.
        /// </summary>
        public long Ort_Id { get; set; }

        public virtual Ort Orte { get; set; }
        public virtual ICollection<KontaktInfo> KontaktInfos { get; set; }

        public Anschrift()
        {
            KontaktInfos = new HashSet<KontaktInfo>();
        }
    }
}
