using System;
using System.Collections.Generic;
using System.Linq;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;

namespace Telvibex.PolCycleTime.Common.Domain.Konditionierung
{
    /// <summary>
    /// Result of one conditioning calculation: a time per geometry and the geometry that decides.
    /// </summary>
    public class ConditioningResults
    {
        public DateTime LastCalculation { get; set; }

        /// <summary>Why no result could be calculated; null for a result.</summary>
        public string InvalidInfo { get; set; }

        public List<GeometrieResults> GeometrieResults { get; set; } = new List<GeometrieResults>();

        /// <summary>[h]</summary>
        public double? BestimmendeKonditionierzeit { get; set; }

        public GeometrieBase BestimmendeGeometrie { get; set; }

        /// <summary>[%]</summary>
        public double? MittlererWassergehalt { get; set; }

        /// <summary>
        /// The geometry with the longest conditioning time (the whole part is done when it is);
        /// null when no geometry has a time.
        /// </summary>
        public GeometrieResults GetResultsOfBestimmendeGeometrie()
        {
            return GeometrieResults?.Where(m => m.Konditionierzeit.HasValue)
                .OrderByDescending(m => m.Konditionierzeit.Value)
                .FirstOrDefault();
        }
    }

    public class GeometrieResults
    {
        public GeometrieBase Geometrie { get; set; }

        /// <summary>[h]</summary>
        public double? Konditionierzeit { get; set; }
    }
}
