/*
 * Holds one value range for a Stoffeigenschaft, attached to a FormStoff, a ZusatzStoff, both or
 * neither, since both of those ids are nullable.
 */
namespace PolCycleTime.DataModel.Core
{
    public class StoffEigenschaftswert
    {
        public long Id { get; set; }
        public string WertBis { get; set; }
        public string WertVon { get; set; }
        public System.DateTime? Created { get; set; }
        public string Kommentar { get; set; }
        public int State { get; set; }
        public System.DateTime? Updated { get; set; }
        public long Eigenschaft_Id { get; set; }
        /// <summary>
        /// EigenschaftsAenderung_Id and Metall_Id have no navigation property here.
        /// FormmasseZusatzStoff_Id sits beside ZusatzStoffe, and nothing keeps the pair in step.
        /// </summary>
        public long? EigenschaftsAenderung_Id { get; set; }
        public long? FormStoff_Id { get; set; }
        public long? FormmasseZusatzStoff_Id { get; set; }
        public long? Metall_Id { get; set; }

        public virtual FormStoff FormStoffe { get; set; }

        public virtual Stoffeigenschaft Stoffeigenschaften { get; set; }

        public virtual ZusatzStoff ZusatzStoffe { get; set; }
    }
}
