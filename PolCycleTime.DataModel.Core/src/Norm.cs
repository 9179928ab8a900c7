/*
 * Four classes reference a Norm: FormStoff, MaschinenEigenschaft and Stoffeigenschaft through
 * Norman, and VerarbeitungsEigenschaft through Normen. This class keeps the four reverse sets.
 */
using System.Collections.Generic;

namespace PolCycleTime.DataModel.Core
{
    public class Norm
    {
        public long Id { get; set; }
        public string Beschreibung { get; set; }
        public int CreationContext { get; set; }
        public string Kurzbezeichnung { get; set; }
        public int TypeOfNorm { get; set; }
        public System.DateTime? Created { get; set; }
        public string Kommentar { get; set; }
        public int State { get; set; }
        public System.DateTime? Updated { get; set; }
        public string KurzbezeichnungEn { get; set; }
        public string BeschreibungEn { get; set; }

        public virtual ICollection<FormStoff> FormStoffes { get; set; }

        public virtual ICollection<MaschinenEigenschaft> MaschinenEigenschaftens { get; set; }

        public virtual ICollection<Stoffeigenschaft> Stoffeigenschaftens { get; set; }

        public virtual ICollection<VerarbeitungsEigenschaft> VerarbeitungsEigenschaftens { get; set; }
        
        /// <summary>
        /// All four sets start empty. None of the element classes override Equals, so the sets use
        /// reference equality: adding the same instance twice keeps one entry, but two objects with
        /// the same Id are both kept.
        /// </summary>
        public Norm()
        {
            FormStoffes = new HashSet<FormStoff>();
            MaschinenEigenschaftens = new HashSet<MaschinenEigenschaft>();
            Stoffeigenschaftens = new HashSet<Stoffeigenschaft>();
            VerarbeitungsEigenschaftens = new HashSet<VerarbeitungsEigenschaft>();
        }
    }
}
