/*
 * Stoffeigenschaft carries a name, key, group and value type, an optional Einheit and an optional
 * Norm. It collects the StoffEigenschaftswert entries whose Stoffeigenschaften reference points
 * here.
 */
using System.Collections.Generic;

namespace PolCycleTime.DataModel.Core
{
    public class Stoffeigenschaft
    {
        public long Id { get; set; }
        public int TypeOfValue { get; set; }
        public string Beschreibung { get; set; }
        public string Key { get; set; }
        public string Name { get; set; }
        public int TypeOfGroup { get; set; }
        public System.DateTime? Created { get; set; }
        public string Kommentar { get; set; }
        public int State { get; set; }
        public System.DateTime? Updated { get; set; }
        public long? Einheit_Id { get; set; }
        /// <summary>
        /// Pruefnorm_Id pairs with the Norman reference. Both are optional, and nothing here keeps
        /// them in step.
        /// </summary>
        public long? Pruefnorm_Id { get; set; }
        public string BeschreibungEn { get; set; }
        public string NameEn { get; set; }

        public virtual Einheit Einheiten { get; set; }

        public virtual Norm Norman { get; set; }

        public virtual ICollection<StoffEigenschaftswert> StoffEigenschaftswertes { get; set; }
        public Stoffeigenschaft()
        {
            StoffEigenschaftswertes = new HashSet<StoffEigenschaftswert>();
        }
    }
}
