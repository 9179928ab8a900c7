/*
 * Links one VerarbeitungsEigenschaft to one FormStoff with a text value range. Both ids are
 * nullable, so either link may be absent.
 */
namespace PolCycleTime.DataModel.Core
{
    public class VerarbeitungsEigenschaftsWert
    {
        public long Id { get; set; }
        /// <summary>
        /// WertVon and WertBis are stored as text, with no parsing and no check of their order.
        /// </summary>
        public string WertVon { get; set; }
        public string WertBis { get; set; }
        public System.DateTime? Created { get; set; }
        public string Kommentar { get; set; }
        public int State { get; set; }
        public System.DateTime? Updated { get; set; }
        public long? VerarbeitungsEigenschaft_Id { get; set; }
        public long? FormStoff_Id { get; set; }

        public virtual FormStoff FormStoffe { get; set; }

        public virtual VerarbeitungsEigenschaft VerarbeitungsEigenschaften { get; set; }
    }
}
