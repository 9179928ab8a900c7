/*
 * Data class with German and English Kuerzel and Beschreibung values and the set of FormStoff
 * entries whose Polymere reference points here.
 */
using System.Collections.Generic;

namespace PolCycleTime.DataModel.Core
{
    public class Polymer
    {
        public long Id { get; set; }
        public string Beschreibung { get; set; }
        public int CreationContext { get; set; }
        public string Kuerzel { get; set; }
        public int PolymerStruktur { get; set; }
        public System.DateTime? Created { get; set; }
        public string Kommentar { get; set; }
        public int State { get; set; }
        public System.DateTime? Updated { get; set; }
        public string BeschreibungEn { get; set; }
        public string KuerzelEn { get; set; }

        public virtual ICollection<FormStoff> FormStoffes { get; set; }

        /// <summary>
        /// Starts FormStoffes empty, so callers can add without a null check.
        /// </summary>
        public Polymer()
        {
            FormStoffes = new HashSet<FormStoff>();
        }
    }
}
