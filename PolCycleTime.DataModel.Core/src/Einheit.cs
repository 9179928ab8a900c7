/*
 * MaschinenEigenschaft, Stoffeigenschaft and VerarbeitungsEigenschaft each hold an Einheiten
 * reference, and Einheit keeps the three reverse sets.
 */
using System.Collections.Generic;

namespace PolCycleTime.DataModel.Core
{
    public class Einheit
    {
        public long Id { get; set; }
        public string Key { get; set; }
        public string Kuerzel { get; set; }
        public int TypeOfEinheit { get; set; }
        public System.DateTime? Created { get; set; }
        public string Kommentar { get; set; }
        public int State { get; set; }
        public System.DateTime? Updated { get; set; }

        public virtual ICollection<MaschinenEigenschaft> MaschinenEigenschaftens { get; set; }
        public virtual ICollection<Stoffeigenschaft> Stoffeigenschaftens { get; set; }
        public virtual ICollection<VerarbeitungsEigenschaft> VerarbeitungsEigenschaftens { get; set; }

        /// <summary>
        /// All three sets start empty, so callers can add without a null check. Setting an
        /// Einheiten reference on another entity does not add that entity to these sets.
        /// </summary>
        public Einheit()
        {
            MaschinenEigenschaftens = new HashSet<MaschinenEigenschaft>();
            Stoffeigenschaftens = new HashSet<Stoffeigenschaft>();
            VerarbeitungsEigenschaftens = new HashSet<VerarbeitungsEigenschaft>();
        }
    }
}
