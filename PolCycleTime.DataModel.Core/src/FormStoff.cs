/*
 * FormStoff ties one Polymer and an optional Norm to three sets of dependent entries:
 * StoffEigenschaftswert, ZusatzStoffAnteil and VerarbeitungsEigenschaftsWert, each with a
 * FormStoffe reference back here.
 */
using System.Collections.Generic;

namespace PolCycleTime.DataModel.Core
{
    public class FormStoff
    {
        public long Id { get; set; }
        public int CreationContext { get; set; }
        public System.DateTime? Created { get; set; }
        public string Kommentar { get; set; }
        public int State { get; set; }
        public System.DateTime? Updated { get; set; }
        /// <summary>
        /// Norm_Id is nullable, so a FormStoff may have no Norm. Polymer_Id is a plain long that
        /// stays 0 until set. Neither id is kept in step with its navigation property by this
        /// class.
        /// </summary>
        public long? Norm_Id { get; set; }
        public long Polymer_Id { get; set; }
        public virtual Norm Norman { get; set; }

        public virtual Polymer Polymere { get; set; }

        public virtual ICollection<StoffEigenschaftswert> StoffEigenschaftswertes { get; set; }
        public virtual ICollection<ZusatzStoffAnteil> ZusatzStoffAnteiles { get; set; }

        public virtual ICollection<VerarbeitungsEigenschaftsWert> VerarbeitungsEigenschaftsWertes  { get; set; }
            
        public FormStoff()
        {
            StoffEigenschaftswertes = new HashSet<StoffEigenschaftswert>();
            ZusatzStoffAnteiles = new HashSet<ZusatzStoffAnteil>();
            VerarbeitungsEigenschaftsWertes  = new HashSet<VerarbeitungsEigenschaftsWert>();
        }
    }
}
