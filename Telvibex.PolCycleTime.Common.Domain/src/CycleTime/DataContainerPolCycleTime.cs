/*
 * Holds every input of a cycle-time calculation as one settable object derived from the shared
 * DataContainer base. Its groups are project text, the list of form-part geometries, mold
 * settings, plastic and melt data, and expert answers about demolding and part quality. It has no
 * logic of its own, and every member is a plain auto-property. Each value-type property is
 * nullable, so an unanswered field stays null instead of reading as zero or false.
 */
using Telvibex.DataContainer;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;
using System.Collections.Generic;
using static Telvibex.PolCycleTime.Common.Domain.CycleTime.Project;

namespace Telvibex.PolCycleTime.Common.Domain.CycleTime
{
    public class DataContainerPolCycleTime : Telvibex.DataContainer.DataContainer
    {
        // PolCycleTime properties

        // Project related
        public string ProjektName { get; set; }
        public string ProjektBearbeiter { get; set; }
        public string ProjektBeschreibung { get; set; }

        // Form part related
        public List<GeometrieBase> Geometrien { get; set; }

        // Mold related
        public int? Werkzeugfachzahl { get; set; }
        public int? KonturTemperatur { get; set; }
        public ETypeOfAngussEntformung? TypeOfAngussEntformung { get; set; }
        public ETypeOfFertigungsGenauigkeit? TypeOfFertigungsGenauigkeit { get; set; }
        public ETypeOfWerkzeugKonturWerkstoffe? TypeOfWerkzeugKonturWerkstoffe { get; set; }
        public ETypeOfZusatzkuehlung? TypeOfZusatzkuehlung { get; set; }

        // Plastic related
        public string PolymerKuerzel { get; set; }
        public double? MasseTemperatur { get; set; }
        public bool? FormmasseEnthaeltNukleierungsMittel { get; set; }
        public ETypeOfFormmasseFliessfaehigkeit? FormmasseFliessfaehigkeit { get; set; }
        /// <summary>
        /// This is a list of pairs, not a dictionary, so the same name can appear more than once
        /// and order is kept.
        /// </summary>
        public List<KeyValuePair<string, double>> ZusatzStoffanteile { get; set; }
        public VerweilzeitData VerweilzeitData { get; set; }
        public EFormstoffSteifigkeitHaerte? FormstoffHaerteBereichByUser { get; set; }
        public bool? SindBindenaehteZuErwarten { get; set; }
        public ETypeOfFliessWiderstandWkzKonturen? FliesswiderstandWkzKonturen { get; set; }

        // Expert part related
        public bool? SchmelzeStabilitaetEingeschraenktWegenZusaetze { get; set; }
        public bool? EntformungGrosseMechanischeBeanspruchung { get; set; }
        public ETypeOfDeformationBeiEntformung? DeformationBeiEntformung { get; set; }
        public ETypeOfFormteilVerzug? Formteilverzug { get; set; }
        public ETypeOfErwarteteEinfallstellen? ErwarteteEinfallStellen { get; set; }
        public bool? BestehtGefahrVonSpannungsrissBildung { get; set; }
        public bool? SollHoherKristallisationsgradAngestrebtWerden { get; set; }
        public bool? GrosserGlanzUndPraeziseEntformungGefordert { get; set; }
        public bool? FormteilFuerOptischAktiveAnwendungen { get; set; }
        public bool? NachEntformungEinfallstellen { get; set; }
        public bool? KuehlzeitReduzierung_AkzeptiereUnruhigeFtOberflaeche { get; set; }
        public EZykluszeitTypeOfEntformung? ZyklusZeitTypeOfEntformung { get; set; }
        public double? EntformzeitSekunden { get; set; }
        public double? TrockenlaufZeitSekunden { get; set; }
    }
}
