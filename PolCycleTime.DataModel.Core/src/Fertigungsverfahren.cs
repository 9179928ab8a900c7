/*
 * Data class pairing German and English texts (Bezeichnung/BezeichnungEn,
 * Beschreibung/BeschreibungEn) with the set of VerarbeitungsEigenschaft entries whose
 * Fertigungsverfahren reference points here.
 */
using System.Collections.Generic;

namespace PolCycleTime.DataModel.Core
{
    public class Fertigungsverfahren
    {
        public long Id { get; set; }
        public string Bezeichnung { get; set; }
        public string Beschreibung { get; set; }
        public System.DateTime? Created { get; set; }
        public string Kommentar { get; set; }
        public int State { get; set; }
        public System.DateTime? Updated { get; set; }
        public string BezeichnungEn { get; set; }
        public string BeschreibungEn { get; set; }

        public virtual ICollection<VerarbeitungsEigenschaft> VerarbeitungsEigenschaftens { get; set; }
        
        /// <summary>
        /// Starts the set empty, so it is not null on a new instance.
        /// </summary>
        public Fertigungsverfahren()
        {
            VerarbeitungsEigenschaftens = new HashSet<VerarbeitungsEigenschaft>();
        }
    }
}
