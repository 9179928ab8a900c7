/*
 * Data class for a Maschine with German and English texts, an optional KontaktInfo and a set of
 * MaschinenEigenschaftsWert entries.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace PolCycleTime.DataModel.Core
{
    public class Maschine
    {
        public long Id { get; set; }
        public string Beschreibung { get; set; }

        /// <summary>
        /// DataAnnotations validation fails when Bezeichnung is null, empty or whitespace, or
        /// longer than 150 characters; for example, 150 characters pass and 151 fail. BezeichnungEn
        /// has no such limits.
        /// </summary>
        [Required]
        [StringLength(150)]
        public string Bezeichnung { get; set; }
        public int TypeOfMaschine { get; set; }
        public System.DateTime? Created { get; set; }
        public string Kommentar { get; set; }
        public int State { get; set; }
        public System.DateTime? Updated { get; set; }
        public long? HerstellerKontaktInfo_Id { get; set; }
        public string BezeichnungEn { get; set; }
        public string BeschreibungEn { get; set; }

        public virtual KontaktInfo KontaktInfo { get; set; }

        public virtual ICollection<MaschinenEigenschaftsWert> MaschinenEigenschaftsWertes { get; set; }
        
        public Maschine()
        {
            MaschinenEigenschaftsWertes = new HashSet<MaschinenEigenschaftsWert>();
        }
    }
}
