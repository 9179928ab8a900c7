using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Telvibex.Common;
using Telvibex.DataModel.Core.Climate;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;

namespace Telvibex.PolCycleTime.Common.Domain.Konditionierung
{
    /// <summary>
    /// Inputs of one conditioning calculation: polymer, start and wanted mean water content, the
    /// conditioning temperature and climate, and the part's geometries.
    /// </summary>
    public class ConditioningProject
    {
        /// <summary>
        /// Where the parts take up their water: a room climate (climate cabinet or room, resource
        /// text "Raumklima") or an outdoor climate zone ("Freiluftklima"). Both take the climate by KlimaId.
        /// </summary>
        public enum ETypeOfKonditionierung
        {
            Konditionierung_Klimaschrank,
            Konditionierung_Freiluftklima
        }

        public string Name { get; set; }
        public string Bearbeiter { get; set; }
        public string Beschreibung { get; set; }
        public string PolymerUserBezeichnung { get; set; }
        public DateTime? Updated { get; set; }

        public ConditioningPolymer Polymer { get; set; }

        /// <summary>Water content of the parts before conditioning [%].</summary>
        public double? AnfangsWassergehalt { get; set; }

        /// <summary>Wanted mean water content after conditioning [%].</summary>
        public double? MittlererWassergehalt { get; set; }

        /// <summary>[°C]</summary>
        public int? KonditionierTemperatur { get; set; }

        /// <summary>Id of the chosen climate (room climate or outdoor zone) in the climate data.</summary>
        public long? KlimaId { get; set; }

        /// <summary>The climate record of KlimaId while a climate is chosen; not saved.</summary>
        [JsonIgnore]
        public KlimaDaten KlimaDaten { get; set; }

        public ETypeOfKonditionierung? TypeOfKonditionierung { get; set; }

        public List<GeometrieBase> Geometries { get; set; } = new List<GeometrieBase>();

        private static readonly JsonSerializerSettings CloneSettings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        /// <summary>
        /// Deep copy through JSON, as the project file keeps it: own polymer and own geometry
        /// instances (same type, dimensions and Id), so changing the copy leaves this project as it is.
        /// </summary>
        public ConditioningProject Clone()
        {
            var clone = JsonHelper.Clone(this, CloneSettings);
            clone.KlimaDaten = KlimaDaten;
            return clone;
        }
    }
}
