/*
 * VerarbeitungsEigenschaft belongs to one Fertigungsverfahren, may point to an Einheit and a Norm,
 * and collects the VerarbeitungsEigenschaftsWert entries whose VerarbeitungsEigenschaften
 * reference points here.
 */
using System.Collections.Generic;

namespace PolCycleTime.DataModel.Core
{
    public class VerarbeitungsEigenschaft
    {
        public long Id { get; set; }
        public int TypeOfValue { get; set; }
        public string Bezeichnung { get; set; }
        public System.DateTime? Created { get; set; }
        public string Kommentar { get; set; }
        public int State { get; set; }
        public System.DateTime? Updated { get; set; }
        public long? Einheit_Id { get; set; }
        /// <summary>
        /// FertigungsVerfahren_Id is a plain long that defaults to 0, while Einheit_Id and
        /// PruefNorm_Id are nullable. PruefNorm_Id pairs with the Normen reference.
        /// </summary>
        public long FertigungsVerfahren_Id { get; set; }
        public long? PruefNorm_Id { get; set; }
        public string BezeichnungEn { get; set; }

        public virtual Einheit Einheiten { get; set; }
        public virtual Fertigungsverfahren Fertigungsverfahren { get; set; }

        public virtual Norm Normen { get; set; }

        public virtual ICollection<VerarbeitungsEigenschaftsWert> VerarbeitungsEigenschaftsWertes  { get; set; }
        
        public VerarbeitungsEigenschaft()
        {
            VerarbeitungsEigenschaftsWertes = new HashSet<VerarbeitungsEigenschaftsWert>();
        }
    }
}
