using System.Collections.Generic;

namespace Telvibex.PolCycleTime.Common.Domain.Konditionierung
{
    /// <summary>
    /// Base-polymer values and filler shares a filled plastic was calculated from (units as in ConditioningPolymer).
    /// </summary>
    public class OwnCalculationInputData
    {
        public double? WassersättigungsKonzentration { get; set; }
        public double? BasisDiffusionsKoeffizient { get; set; }
        public double? Dichte { get; set; }
        public double? VolumenBezogeneSpezWärmekapazität { get; set; }
        public double? Wärmeleitzahl { get; set; }

        /// <summary>Filler short name and mass share [%].</summary>
        public List<KeyValuePair<string, double>> ZusatzStoffanteile { get; set; } = new List<KeyValuePair<string, double>>();
    }
}
