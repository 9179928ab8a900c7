/*
 * Holds one value range for a MaschinenEigenschaft, optionally attached to a Maschine, since
 * Maschine_Id is nullable.
 */
namespace PolCycleTime.DataModel.Core
{
    public class MaschinenEigenschaftsWert
    {
        public long Id { get; set; }
        /// <summary>
        /// Both bounds are strings, so nothing here parses them or checks that WertVon lies below
        /// WertBis.
        /// </summary>
        public string WertBis { get; set; }
        public string WertVon { get; set; }
        public System.DateTime? Created { get; set; }
        public string Kommentar { get; set; }
        public int State { get; set; }
        public System.DateTime? Updated { get; set; }
        public long Eigenschaft_Id { get; set; }
        public long? Maschine_Id { get; set; }

        public virtual Maschine Maschinen { get; set; }
    
        public virtual MaschinenEigenschaft MaschinenEigenschaften { get; set; }
    }
}
