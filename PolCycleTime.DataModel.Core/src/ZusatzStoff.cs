/*
 * ZusatzStoff holds Kuerzel, Beschreibung, Gestalt and creation context, plus the
 * StoffEigenschaftswert and ZusatzStoffAnteil entries whose ZusatzStoffe reference points here.
 */
using System.Collections.Generic;

namespace PolCycleTime.DataModel.Core
{
    public class ZusatzStoff
    {
        public long Id { get; set; }
        public string Beschreibung { get; set; }
        public int CreationContext { get; set; }
        public int Gestalt { get; set; }
        public string Kuerzel { get; set; }
        public System.DateTime? Created { get; set; }
        public string Kommentar { get; set; }
        public int State { get; set; }
        public System.DateTime? Updated { get; set; }
        public string BeschreibungEn { get; set; }

        public virtual ICollection<StoffEigenschaftswert> StoffEigenschaftswertes { get; set; }

        
        public virtual ICollection<ZusatzStoffAnteil> ZusatzStoffAnteiles { get; set; }
        
        /// <summary>
        /// Both sets start empty. Through ZusatzStoffAnteil, one ZusatzStoff can appear in many
        /// FormStoff entries, each with its own percentage range.
        /// </summary>
        public ZusatzStoff()
        {
            StoffEigenschaftswertes = new HashSet<StoffEigenschaftswert>();
            ZusatzStoffAnteiles = new HashSet<ZusatzStoffAnteil>();
        }
    }
}
