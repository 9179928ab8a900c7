/*
 * Records the percentage range of one ZusatzStoff within one FormStoff.
 */
namespace PolCycleTime.DataModel.Core
{
    public class ZusatzStoffAnteil
    {
        public long Id { get; set; }
        /// <summary>
        /// ProzentVon always has a value, while ProzentBis may be null. Nothing here checks that
        /// either lies between 0 and 100, or that ProzentBis is not below ProzentVon.
        /// </summary>
        public double ProzentVon { get; set; }
        public double? ProzentBis { get; set; }
        public System.DateTime? Created { get; set; }
        public string Kommentar { get; set; }
        public int State { get; set; }
        public System.DateTime? Updated { get; set; }
        public long FormmasseZusatzStoff_Id { get; set; }
        public long? FormStoff_Id { get; set; }

        public virtual FormStoff FormStoffe { get; set; }

        public virtual ZusatzStoff ZusatzStoffe { get; set; }
    }
}
