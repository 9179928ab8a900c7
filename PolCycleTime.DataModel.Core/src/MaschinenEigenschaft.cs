/*
 * MaschinenEigenschaft points to an optional Einheit and an optional Norm and collects the
 * MaschinenEigenschaftsWert entries whose MaschinenEigenschaften reference points here.
 */
using System.Collections.Generic;

namespace PolCycleTime.DataModel.Core
{
    public class MaschinenEigenschaft
    {
        public long Id { get; set; }
        /// <summary>
        /// TypeOfValue is a bare int. Nothing here limits its range or ties it to how the WertVon
        /// and WertBis strings of the values are written.
        /// </summary>
        public int TypeOfValue { get; set; }
        public string Name { get; set; }
        public string Key { get; set; }
        public System.DateTime? Created { get; set; }
        public string Kommentar { get; set; }
        public int State { get; set; }
        public System.DateTime? Updated { get; set; }
        public long? Einheit_Id { get; set; }
        public long? Norm_Id { get; set; }
        public string Beschreibung { get; set; }
        public string NameEn { get; set; }
        public string BeschreibungEn { get; set; }

        public virtual Einheit Einheiten { get; set; }

        public virtual Norm Norman { get; set; }

        public virtual ICollection<MaschinenEigenschaftsWert> MaschinenEigenschaftsWertes { get; set; }
        
        public MaschinenEigenschaft()
        {
            MaschinenEigenschaftsWertes = new HashSet<MaschinenEigenschaftsWert>();
        }
    }
}
