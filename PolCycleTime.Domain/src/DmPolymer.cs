/*
 * Holds the data for one polymer as nullable values, most of them paired Von/Bis ranges, together
 * with its structure type. The structure type drives the rest of the class.
 * IsAmorpherTpOderAmorpherThermoplElastomer and DataAreValid use it to decide which property
 * groups must be present, and both text members turn it into a resource string. DataAreValid
 * checks that the fields needed for that structure are set and that each range runs from low to
 * high. UpdateMembers copies every settable value from another instance onto this one, so a caller
 * can refresh an object in place.
 */
using Telvibex.Constants.Enums;
using System;

namespace PolCycleTime.Domain
{
    public class DmPolymer
    {
        public string Description { get; set; }
        public string Designation { get; set; }
        public double? DichteBis { get; set; }
        public double? DichteVon { get; set; }
        public double? E0ModulBis { get; set; }
        public double? E0ModulVon { get; set; }
        public double? Erstarrungstemperatur { get; set; }
        public double? Fliesstemperatur { get; set; }
        public double? GlasTemperatur { get; set; }
        /// <summary>
        /// This is null while no structure is set. It is true only for AmorpherThermoplast and
        /// AmorpherThermoplastElastomer, and false for every other value, AmorpherDuroplast
        /// included. DataAreValid compares it with false, so the null case never selects the third
        /// validation branch.
        /// </summary>
        public bool? IsAmorpherTpOderAmorpherThermoplElastomer => TypeOfPolymerStruktur.HasValue == false ? (bool?)null : TypeOfPolymerStruktur == EPolymerStruktur.AmorpherThermoplast || TypeOfPolymerStruktur == EPolymerStruktur.AmorpherThermoplastElastomer;
        public double? KonturTemperaturBis { get; set; }
        public double? KonturTemperaturVon { get; set; }
        public double? MasseTemperaturBis { get; set; }
        public double? MasseTemperaturVon { get; set; }
        public double? MindestEinspritzdruck { get; set; }
        public double? Schmelztemperatur { get; set; }
        public double? SpezVolumenImSchmelzZustand { get; set; }
        public double? SpezWaermekapazitaetSchmelze { get; set; }
        public EPolymerStruktur? TypeOfPolymerStruktur { get; set; }

        public string TypeOfPolymerStrukturAsText
        {
            get
            {
                // Without a structure there is no text, and enum values not listed below also give
                // null through the default case.
                if (TypeOfPolymerStruktur.HasValue == false) return null;

                switch (TypeOfPolymerStruktur.Value)
                {
                    case EPolymerStruktur.AmorpherThermoplast:
                        return Telvibex.Common.Language.Properties.Resources.amorpher_Thermoplast;
                    case EPolymerStruktur.MesomorpherThermoplast:
                        return Telvibex.Common.Language.Properties.Resources.mesomorpher_Thermoplast;
                    case EPolymerStruktur.AmorpherThermoplastElastomer:
                        return Telvibex.Common.Language.Properties.Resources.amorpher_thermoplastischer_Elastomer;
                    case EPolymerStruktur.TeilkristallinThermoplastElastomer:
                        return Telvibex.Common.Language.Properties.Resources.teilkristalliner_thermoplastischer_Elastomer;
                    case EPolymerStruktur.TeilkristallinerThermoplast:
                        return Telvibex.Common.Language.Properties.Resources.teilkristalliner_Thermoplast;
                    case EPolymerStruktur.AmorpherDuroplast:
                        return Telvibex.Common.Language.Properties.Resources.amorpher_Duroplast;
                    default:
                        return null;
                }
            }
        }
        public double? VolumenbezogeneSchmelzwaerme { get; set; }
        public double? WaermeLeitfaehigkeitBeiErstarrung { get; set; }
        public double? WaermeLeitfaehigkeitSchmelze { get; set; }
        /// <summary>
        /// All conditions are joined with short-circuit &amp;&amp;, so the first unmet one makes
        /// the result false, and nothing reports which one it was. Each Von/Bis pair needs both
        /// ends set with Von not above Bis, so DichteVon 1.0 with DichteBis 1.0 passes while 1.2
        /// with 1.0 fails.
        /// </summary>
        public bool DataAreValid()
        {
            // A structure must be set first. AmorpherThermoplast then needs GlasTemperatur,
            // AmorpherThermoplastElastomer needs Fliesstemperatur, and every other type needs
            // Schmelztemperatur, Erstarrungstemperatur and VolumenbezogeneSchmelzwaerme. For
            // example, an AmorpherThermoplast with GlasTemperatur set passes this part even when
            // Schmelztemperatur is null. WaermeLeitfaehigkeitBeiErstarrung is required only for
            // MesomorpherThermoplast and the two teilkristallin types, and the negated test lets
            // it stay null for all others.
            var validData = !String.IsNullOrWhiteSpace(Designation)
                         && TypeOfPolymerStruktur.HasValue
                         && (
                                (TypeOfPolymerStruktur == EPolymerStruktur.AmorpherThermoplast && GlasTemperatur.HasValue)
                                ||
                                (TypeOfPolymerStruktur == EPolymerStruktur.AmorpherThermoplastElastomer && Fliesstemperatur.HasValue)
                                ||
                                (IsAmorpherTpOderAmorpherThermoplElastomer == false && Schmelztemperatur.HasValue && Erstarrungstemperatur.HasValue && VolumenbezogeneSchmelzwaerme.HasValue)
                            )
                         && DichteVon.HasValue && DichteBis.HasValue && DichteVon <= DichteBis
                         && E0ModulVon.HasValue && E0ModulBis.HasValue && E0ModulVon <= E0ModulBis
                         && SpezWaermekapazitaetSchmelze.HasValue && WaermeLeitfaehigkeitSchmelze.HasValue
                         && (!(TypeOfPolymerStruktur == EPolymerStruktur.MesomorpherThermoplast ||
                              TypeOfPolymerStruktur == EPolymerStruktur.TeilkristallinThermoplastElastomer || TypeOfPolymerStruktur == EPolymerStruktur.TeilkristallinerThermoplast)
                             || WaermeLeitfaehigkeitBeiErstarrung.HasValue)
                         && MindestEinspritzdruck.HasValue && SpezVolumenImSchmelzZustand.HasValue
                         && MasseTemperaturVon.HasValue && MasseTemperaturBis.HasValue && MasseTemperaturVon <= MasseTemperaturBis
                         && KonturTemperaturVon.HasValue && KonturTemperaturBis.HasValue && KonturTemperaturVon <= KonturTemperaturBis;

            return validData;
        }
        /// <summary>
        /// Overwrites all 21 settable properties with those of polymer, so derived members such as
        /// IsAmorpherTpOderAmorpherThermoplElastomer and TypeOfPolymerStrukturAsText follow the new
        /// structure at once. Values are replaced, not merged: a null in polymer clears the
        /// matching value here. Passing null for polymer throws a NullReferenceException at the
        /// first read.
        /// </summary>
        public void UpdateMembers(DmPolymer polymer)
        {
            Designation = polymer.Designation;
            Description = polymer.Description;
            DichteBis = polymer.DichteBis;
            DichteVon = polymer.DichteVon;
            E0ModulBis = polymer.E0ModulBis;
            E0ModulVon = polymer.E0ModulVon;
            Erstarrungstemperatur = polymer.Erstarrungstemperatur;
            Fliesstemperatur = polymer.Fliesstemperatur;
            GlasTemperatur = polymer.GlasTemperatur;
            KonturTemperaturBis = polymer.KonturTemperaturBis;
            KonturTemperaturVon = polymer.KonturTemperaturVon;
            MasseTemperaturBis = polymer.MasseTemperaturBis;
            MasseTemperaturVon = polymer.MasseTemperaturVon;
            MindestEinspritzdruck = polymer.MindestEinspritzdruck;
            Schmelztemperatur = polymer.Schmelztemperatur;
            SpezVolumenImSchmelzZustand = polymer.SpezVolumenImSchmelzZustand;
            SpezWaermekapazitaetSchmelze = polymer.SpezWaermekapazitaetSchmelze;
            TypeOfPolymerStruktur = polymer.TypeOfPolymerStruktur;
            VolumenbezogeneSchmelzwaerme = polymer.VolumenbezogeneSchmelzwaerme;
            WaermeLeitfaehigkeitBeiErstarrung = polymer.WaermeLeitfaehigkeitBeiErstarrung;
            WaermeLeitfaehigkeitSchmelze = polymer.WaermeLeitfaehigkeitSchmelze;
        }
        /// <summary>
        /// Static counterpart of TypeOfPolymerStrukturAsText for callers that hold only an enum
        /// value. It maps the same six structures to the same resource strings and returns null for
        /// null input.
        /// </summary>
        public static string GetPolymerStrukturAsText(EPolymerStruktur? polymerStruktur)
        {
            if (!polymerStruktur.HasValue)
                return null;

            if (polymerStruktur.HasValue)
            {
                switch (polymerStruktur.Value)
                {
                    case EPolymerStruktur.AmorpherThermoplast:
                        return Telvibex.Common.Language.Properties.Resources.amorpher_Thermoplast;
                    case EPolymerStruktur.AmorpherThermoplastElastomer:
                        return Telvibex.Common.Language.Properties.Resources.amorpher_thermoplastischer_Elastomer;
                    case EPolymerStruktur.MesomorpherThermoplast:
                        return Telvibex.Common.Language.Properties.Resources.mesomorpher_Thermoplast;
                    case EPolymerStruktur.TeilkristallinerThermoplast:
                        return Telvibex.Common.Language.Properties.Resources.teilkristalliner_Thermoplast;
                    case EPolymerStruktur.TeilkristallinThermoplastElastomer:
                        return Telvibex.Common.Language.Properties.Resources.teilkristalliner_thermoplastischer_Elastomer;
                    case EPolymerStruktur.AmorpherDuroplast:
                        return Telvibex.Common.Language.Properties.Resources.amorpher_Duroplast;

                }
            }
            // Reached for any enum value not listed in the switch, since the switch has no default
            // case.
            return null;
        }
    }
}
