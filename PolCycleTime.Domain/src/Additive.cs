/*
 * Holds one additive record with a designation, a description and three optional numeric values.
 * It lets a caller check that the record is complete and copy every property from another
 * instance.
 */
namespace PolCycleTime.Domain
{
    public class Additive
    {
        public string Description { get; set; }
        public string Designation { get; set; }
        public double? Dichte { get; set; }
        public double? VolumenbezogeneSpezWaermekapazitaet { get; set; }
        public double? Waermeleitzahl { get; set; }

        /// <summary>
        /// True only when Designation has non-blank text and all three numeric values are set;
        /// Description may be empty.
        /// </summary>
        public bool DataAreValid()
        {
            return !string.IsNullOrWhiteSpace(Designation)
                   && Dichte != null
                   && Waermeleitzahl != null
                   && VolumenbezogeneSpezWaermekapazitaet != null ;
        }

        /// <summary>
        /// Overwrites all five properties, nulls included, with the other instance's values; a null
        /// argument throws.
        /// </summary>
        public void UpdateMembers(Additive additive)
        {
            Designation = additive.Designation;
            Description = additive.Description;
            Dichte = additive.Dichte;
            VolumenbezogeneSpezWaermekapazitaet = additive.VolumenbezogeneSpezWaermekapazitaet;
            Waermeleitzahl = additive.Waermeleitzahl;
        }
    }
}
