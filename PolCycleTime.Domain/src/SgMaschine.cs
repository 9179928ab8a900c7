/*
 * Holds one machine record with a designation, a manufacturer and four optional numeric values. It
 * lets a caller check that the record is complete and copy from another instance.
 */
namespace PolCycleTime.Domain
{
    public  class SgMaschine
    {
        public string Designation { get; set; }
        public string Hersteller { get; set; }
        public int? Hubvolumen { get; set; }
        public int? MaximaleSchließkraft { get; set; }
        public int? Spritzeinheit { get; set; }
        public double? Trockenlaufzeit { get; set; }

        /// <summary>
        /// True only with a non-blank Designation and all four numeric values set; Hersteller is
        /// not required.
        /// </summary>
        public bool DataAreValid()
        {
            return !string.IsNullOrWhiteSpace(Designation)
                   && Hubvolumen != null
                   && Spritzeinheit != null
                   && MaximaleSchließkraft != null 
                   && Trockenlaufzeit != null ;
        }

        /// <summary>
        /// Copies all six properties, nulls included; a null argument throws.
        /// </summary>
        public void UpdateMembers(SgMaschine sgMaschine)
        {
            Designation = sgMaschine.Designation;
            Trockenlaufzeit = sgMaschine.Trockenlaufzeit;
            MaximaleSchließkraft = sgMaschine.MaximaleSchließkraft;
            Spritzeinheit = sgMaschine.Spritzeinheit;
            Hubvolumen = sgMaschine.Hubvolumen;
            Hersteller = sgMaschine.Hersteller;
        }
    }
}
