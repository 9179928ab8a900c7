/*
 * Holds one costing variant's inputs: rates, percentages and enum choices, five per-year quantity
 * entries, a tool object and machine rate data, most of them nullable so that null means no value.
 * The minimum and maximum Fachzahl are not stored here; they are read from and written to the
 * current tool, so they follow whichever WerkzeugBase is assigned. The chosen process type decides
 * whether injection or press pressure applies and which fixed number GetDruckWert returns.
 * Changing the tool takes two steps: CreateOrGetWerkzeugInstanceIfTypeChanged yields a matching
 * instance, and the caller stores it through Werkzeug or UpdateWerkzeugData.
 */
using static Telvibex.DralaLin.Definitions.Enums;
using Telvibex.Common;
using Telvibex.DralaLin.Domain.Werkzeug;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telvibex.DralaLin.Domain
{
    public class Variante : BaseDomainObject
    {
        private double _angussAbfallZuschlag;
        private double? _arbeitszeitKostensatz;
        /// <summary>
        /// Starts at 1, while the other non-nullable numbers start at 0 and the nullable ones at
        /// null.
        /// </summary>
        private double _faktorWkzKompliziertheit = 1;

        private double? _gemeinKostenZuschlagsFaktorArbeitszeitKosten;
        private int? _kalendarischVerfuegbareMaschinenlaufzeitProJahr;
        private double? _kalkulatorischerJahreszinssatz;
        /// <summary>
        /// Five entries for years 1 to 5, each with no quantity yet. UpdateJahresStueckZahlen walks
        /// this list by position, and JahresStueckzahlenAreValid reads its first entry with
        /// First(), which throws if the list has been replaced by an empty one.
        /// </summary>
        private List<JahresStueckzahl> _jahresStueckzahlen = new List<JahresStueckzahl>() { new JahresStueckzahl() { Jahr = 1 }, new JahresStueckzahl() { Jahr = 2 }, new JahresStueckzahl() { Jahr = 3 }, new JahresStueckzahl() { Jahr = 4 }, new JahresStueckzahl() { Jahr = 5 } };
        private bool _losGroessenFertigung;
        private double? _maschinenStundensatz;
        private double? _materialverlustZuschlag;
        private double? _materialVerrechnungPreisEuroProKg;
        private string _name;
        private int? _personenProMaschineMaschinenProPerson;
        private bool _polymerOhneFesteZusatzstoffe;

        private double? _prozentAusschuss;
        private double? _qualitaetsSicherungZuschlagsSatz;
        private double? _ruestzeitUmstellungFertLose;
        private double? _selbstkostenRentabilitaetsrate;
        private double? _stillstandzeitenProzent;
        private int? _stueckzahlFuerWkzAbschreibung;
        private DataStundensatzMaschine _stundensatzMaschineData;
        private int? _technischeFachzahlFuerCalculation;
        private ETypeOfAngussAnschnitt? _typeOfAngussAnschnitt;
        private ETypeOfEinspritzDruckBereich? _typeOfEinspritzdruckBereich;
        private ETypeOfFertigungsToleranzanforderung? _typeOfFertigungsToleranzanforderung;
        private ETypeOfFertigungsvariante? _typeOfFertigungsverfahren;
        private ETypeOfHaerteZustandStahlkontur? _typeOfHaerteZustandWkzKonturteile;
        private ETypeOfKonturOberflaechenBeschaffenheit? _typeOfKonturOberflaechenBeschaffenheit;
        private ETypeOfMaschinenBedienung? _typeOfMaschinenBedienung;
        private ETypeOfMaschinenstundensatz? _typeOfMaschinenstundensatz;
        private ETypeOfPressDruckBereich? _typeOfPressdruckBereich;
        private ETypeOfRitzhaerteNachMohs? _typeOfRitzhaerteNachMohs;
        private ETypeOfSchichtSystem? _typeOfSchichtSystem;
        private string _variantBrushHexString;

        private WerkzeugBase _werkzeug;
        private int? _werkzeugkostenMaximalfachzahl;
        private int? _werkzeugkostenMindestfachzahl;
        private double? _zykluszeit;
        private double? fertigteilMasseGrammProStck;
        private int? _werkzeugKostenFürKalkulation;
        private int? _verschleissStandzahl;
        private int? _formKonturkosten;

        public int? WerkzeugKostenFürKalkulation { get => _werkzeugKostenFürKalkulation; set => _werkzeugKostenFürKalkulation = value; }
        public double AngussAbfallZuschlag { get => _angussAbfallZuschlag; set => _angussAbfallZuschlag = value; }
        public double? ArbeitszeitKostensatz { get => _arbeitszeitKostensatz; set => _arbeitszeitKostensatz = value; }
        public double FaktorWkzKompliziertheit { get => _faktorWkzKompliziertheit; set => _faktorWkzKompliziertheit = value; }

        public double? FertigteilMasseGrammProStck { get => fertigteilMasseGrammProStck; set => fertigteilMasseGrammProStck = value; }
        public double? GemeinkostenZuschlagsFaktorArbeitszeitKosten { get => _gemeinKostenZuschlagsFaktorArbeitszeitKosten; set => _gemeinKostenZuschlagsFaktorArbeitszeitKosten = value; }
        /// <summary>
        /// The setter replaces the whole list reference, so the year entries then belong to
        /// whatever list the caller passed in.
        /// </summary>
        public List<JahresStueckzahl> JahresStueckzahlen { get => _jahresStueckzahlen; set => _jahresStueckzahlen = value; }
        public int? KalendarischVerfuegbareMaschinenlaufzeitProJahr { get => _kalendarischVerfuegbareMaschinenlaufzeitProJahr; set => _kalendarischVerfuegbareMaschinenlaufzeitProJahr = value; }
        public double? KalkulatorischerJahreszinssatz { get => _kalkulatorischerJahreszinssatz; set => _kalkulatorischerJahreszinssatz = value; }
        public bool LosGroessenFertigung { get => _losGroessenFertigung; set => _losGroessenFertigung = value; }
        public double? MaschinenStundensatz { get => _maschinenStundensatz; set => _maschinenStundensatz = value; }
        public double? MaterialverlustZuschlag { get => _materialverlustZuschlag; set => _materialverlustZuschlag = value; }
        public double? MaterialVerrechnungPreisEuroProKg { get => _materialVerrechnungPreisEuroProKg; set => _materialVerrechnungPreisEuroProKg = value; }
        public string Name { get => _name; set => _name = value; }
        public int? PersonenProMaschine_MaschinenProPerson { get => _personenProMaschineMaschinenProPerson; set => _personenProMaschineMaschinenProPerson = value; }
        public bool PolymerOhneFesteZusatzstoffe { get => _polymerOhneFesteZusatzstoffe; set => _polymerOhneFesteZusatzstoffe = value; }
        public double? ProzentAusschuss { get => _prozentAusschuss; set => _prozentAusschuss = value; }
        public double? QualitaetsSicherungZuschlagsSatz { get => _qualitaetsSicherungZuschlagsSatz; set => _qualitaetsSicherungZuschlagsSatz = value; }
        public double? RuestzeitUmstellungFertLose { get => _ruestzeitUmstellungFertLose; set => _ruestzeitUmstellungFertLose = value; }
        public double? SelbstkostenRentabilitaetsrate { get => _selbstkostenRentabilitaetsrate; set => _selbstkostenRentabilitaetsrate = value; }
        public double? StillstandzeitenProzent { get => _stillstandzeitenProzent; set => _stillstandzeitenProzent = value; }
        public int? StueckzahlFuerWkzAbschreibung { get => _stueckzahlFuerWkzAbschreibung; set => _stueckzahlFuerWkzAbschreibung = value; }
        public DataStundensatzMaschine StundensatzMaschineData { get => _stundensatzMaschineData; set => _stundensatzMaschineData = value; }
        public int? TechnischeFachzahlFuerCalculation { get => _technischeFachzahlFuerCalculation; set => _technischeFachzahlFuerCalculation = value; }
        /// <summary>
        /// Forwards to the tool. With no tool, the getter yields null and the setter drops the
        /// value. Replacing the tool therefore also replaces this value: a new EinfachWerkzeug
        /// gives 1 and a new MehrfachWerkzeug gives null.
        /// </summary>
        public int? TechnischErforderlicheMindestfachzahl { get => _werkzeug?.TechnischErforderlMindestFachzahl; set { if (_werkzeug != null) _werkzeug.TechnischErforderlMindestFachzahl = value; } }
        /// <summary>
        /// Same forwarding as the minimum Fachzahl above, so it carries the same null and
        /// tool-replacement behaviour.
        /// </summary>
        public int? TechnischMoeglicheMaximalfachzahl { get => _werkzeug?.TechnischMoeglicheMaximalFachzahl; set { if (_werkzeug != null) _werkzeug.TechnischMoeglicheMaximalFachzahl = value; } }
        public ETypeOfAngussAnschnitt? TypeOfAngussAnschnitt { get => _typeOfAngussAnschnitt; set => _typeOfAngussAnschnitt = value; }
        public ETypeOfEinspritzDruckBereich? TypeOfEinspritzdruckBereich { get => _typeOfEinspritzdruckBereich; set => _typeOfEinspritzdruckBereich = value; }
        public ETypeOfFertigungsToleranzanforderung? TypeOfFertigungsToleranzanforderung { get => _typeOfFertigungsToleranzanforderung; set => _typeOfFertigungsToleranzanforderung = value; }
        public ETypeOfFertigungsvariante? TypeOfFertigungsverfahren { get => _typeOfFertigungsverfahren; set => _typeOfFertigungsverfahren = value; }
        public ETypeOfHaerteZustandStahlkontur? TypeOfHaerteZustandWkzKonturteile { get => _typeOfHaerteZustandWkzKonturteile; set => _typeOfHaerteZustandWkzKonturteile = value; }
        public ETypeOfKonturOberflaechenBeschaffenheit? TypeOfKonturOberflaechenBeschaffenheit { get => _typeOfKonturOberflaechenBeschaffenheit; set => _typeOfKonturOberflaechenBeschaffenheit = value; }
        public ETypeOfMaschinenBedienung? TypeOfMaschinenBedienung { get => _typeOfMaschinenBedienung; set => _typeOfMaschinenBedienung = value; }
        public ETypeOfMaschinenstundensatz? TypeOfMaschinenstundensatz { get => _typeOfMaschinenstundensatz; set => _typeOfMaschinenstundensatz = value; }
        public ETypeOfPressDruckBereich? TypeOfPressdruckBereich { get => _typeOfPressdruckBereich; set => _typeOfPressdruckBereich = value; }
        public ETypeOfRitzhaerteNachMohs? TypeOfRitzhaerteNachMohs { get => _typeOfRitzhaerteNachMohs; set => _typeOfRitzhaerteNachMohs = value; }
        public ETypeOfSchichtSystem? TypeOfSchichtSystem { get => _typeOfSchichtSystem; set => _typeOfSchichtSystem = value; }
        public string VariantBrushHexString { get => _variantBrushHexString; set => _variantBrushHexString = value; }

        /// <summary>
        ///     Berechnet auf basis der Einspritzdruckbereich know. Bzw der pressdruck Bereich, bzw die Unterscheidung
        ///     Thermoplast/Duroplast
        ///     Pressdruck:
        ///     Typ: Bis 30 t/cm²
        ///     Flüssigkeitsverdrängung
        ///     Duroplast: 180-240 kN/cm² = 180-240 MPa = 18-24 kPa
        ///     Typ: 30-50 t/cm² = 300-500 kN/cm²
        ///     Stempelpressverfahren
        ///     Duroplast: 180-340 kN/cm² = 300-500 MPa = 30-50 kPa
        ///     Typ: Über 50 t/cm²
        ///     Stempelpressverfahren
        ///     Duroplast: über 340 kN/cm² = 5000-1300 MPa = über 50 kPa
        ///     Einspritzdruck:
        ///     Typ: Bis 800 bars
        ///     u.a. Spritzgießen Thermoplast
        ///     Typ: Über 800 bars
        ///     u.a. Spritzgießen Duroplast
        /// </summary>
        public bool? VerfahrenEinspritzdruckRelevant => _typeOfFertigungsverfahren.HasValue ? (bool?)(_typeOfFertigungsverfahren == ETypeOfFertigungsvariante.SpritzgießenUndSpritzprägenVonThermoplastformmassen || _typeOfFertigungsverfahren == ETypeOfFertigungsvariante.SpritzgießenSpritzprägenUndSpritzpressenVonDuroplastformmassen) : null;

        /// <summary>
        /// Stores the given reference itself. The two Fachzahl properties above read through it
        /// from then on.
        /// </summary>
        public WerkzeugBase Werkzeug { get => _werkzeug; set => _werkzeug = value; }
        public int? WerkzeugkostenMaximalfachzahl { get => _werkzeugkostenMaximalfachzahl; set => _werkzeugkostenMaximalfachzahl = value; }
        public int? WerkzeugkostenMindestfachzahl { get => _werkzeugkostenMindestfachzahl; set => _werkzeugkostenMindestfachzahl = value; }
        public double? Zykluszeit { get => _zykluszeit; set => _zykluszeit = value; }
        public int? VerschleissStandzahl { get => _verschleissStandzahl; set => _verschleissStandzahl = value; }
        public int? FormKonturkosten { get => _formKonturkosten; set => _formKonturkosten = value; }

        /// <summary>
        ///     Maschinenstundensatz ist Ref Type, deswegen auf neuen per DeepMemberWise Kopieren anlegen,
        ///     damit gall variante StundensatzdatenÄnderungen vorgennomen werden können.
        /// </summary>
        /// <param name="variante"></param>
        /// <returns></returns>
        public DataStundensatzMaschine CreateMaschinenstundensatzInstance(Variante variante)
        {
            // No rate type chosen means there is nothing to copy. The method reads the passed
            // variant, not this instance.
            if (!variante.TypeOfMaschinenstundensatz.HasValue)
                return null;
            // Only the Berechnung type with existing rate data returns a clone. Every other type
            // returns null, even when rate data is present.
            if (variante.TypeOfMaschinenstundensatz == ETypeOfMaschinenstundensatz.Berechnung && variante.StundensatzMaschineData != null)
                return variante.StundensatzMaschineData.DeepClone();
            else
                return null;
        }

        /// <summary>
        /// Returns the current tool when it already matches the requested type; otherwise it builds
        /// a fresh instance with default Fachzahl values. It never assigns the result to Werkzeug,
        /// so the caller has to store it. The callback receives true only for a new
        /// EinfachWerkzeug, and an enum value with no case yields null.
        /// </summary>
        public WerkzeugBase CreateOrGetWerkzeugInstanceIfTypeChanged(ETypeOfWerkzeug? typeOfWerkzeug, Action<bool> onNewCreated = null)
        {
            if (!typeOfWerkzeug.HasValue)
                return null;

            WerkzeugBase result = null;
            if (typeOfWerkzeug.HasValue)
            {
                switch (typeOfWerkzeug.Value)
                {
                    case ETypeOfWerkzeug.EinfachWerkzeug:
                        // A type test with "is" also accepts subclasses of EinfachWerkzeug.
                        if (Werkzeug != null && Werkzeug is EinfachWerkzeug)
                        {
                            return Werkzeug;
                        }
                        else
                        {
                            result = new EinfachWerkzeug();
                            if (onNewCreated != null) onNewCreated(true);
                        }
                        break;

                    case ETypeOfWerkzeug.MehrfachWerkzeug:
                        // Compares the exact type because MehrfachWerkzeugPaarweise derives from
                        // MehrfachWerkzeug. A test with "is" would keep a paired tool when the
                        // plain multiple type is requested.
                        if (Werkzeug != null && Werkzeug.GetType() == typeof(MehrfachWerkzeug))
                        {
                            return Werkzeug;
                        }
                        else
                        {
                            result = new MehrfachWerkzeug();
                            if (onNewCreated != null) onNewCreated(false);
                        }
                        break;

                    case ETypeOfWerkzeug.MehrfachWerkzeugPaarweise:
                        // No class shown derives from MehrfachWerkzeugPaarweise, so "is" here
                        // matches the paired tool itself.
                        if (Werkzeug != null && Werkzeug is MehrfachWerkzeugPaarweise)
                        {
                            return Werkzeug;
                        }
                        else
                        {
                            result = new MehrfachWerkzeugPaarweise();
                            if (onNewCreated != null) onNewCreated(false);
                        }
                        break;

                    default:
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// A copy through the project file's JSON: the year list, the tool and the rate data are the
        /// clone's own, so editing the clone leaves this variant as it is.
        /// </summary>
        public Variante DeepClone()
        {
            return JsonHelper.Clone(this, Definitions.Common.JsonSettingsProject);
        }

        /// <summary>
        /// True for the same two injection processes that make VerfahrenEinspritzdruckRelevant
        /// true. It gives false rather than null when no process is set.
        /// </summary>
        public bool FertigungsverfahrenMitMoeglichenAngussAbfall() => _typeOfFertigungsverfahren != null && (_typeOfFertigungsverfahren.Value == ETypeOfFertigungsvariante.SpritzgießenUndSpritzprägenVonThermoplastformmassen || _typeOfFertigungsverfahren.Value == ETypeOfFertigungsvariante.SpritzgießenSpritzprägenUndSpritzpressenVonDuroplastformmassen);

        /// <summary>
        ///     siehe bei verfahrenEinspritzdruckRelevant
        /// </summary>
        /// <returns></returns>
        public int? GetDruckWert()
        {
            // On the injection side, 500 and 900 cover the two named ranges, and any other value,
            // including null, falls through to 1300. For example, EinspritzDruck600Bis1200bar
            // returns 900 and an unset range returns 1300.
            if (VerfahrenEinspritzdruckRelevant == true)
            {
                if (TypeOfEinspritzdruckBereich == ETypeOfEinspritzDruckBereich.EinspritzDruckUnter600bar)
                    return 500;
                else if (TypeOfEinspritzdruckBereich == ETypeOfEinspritzDruckBereich.EinspritzDruck600Bis1200bar)
                    return 900;
                else
                    return 1300;
            }
            else if (VerfahrenEinspritzdruckRelevant == false)
            {
                // On the press side, the fallback works the same way: 240 and 375 for the named
                // ranges and 510 for any other value or null. The result is null only when no
                // process type is set.
                if (TypeOfPressdruckBereich == ETypeOfPressDruckBereich.PressDruckUnter250bar)
                    return 240;
                else if (TypeOfPressdruckBereich == ETypeOfPressDruckBereich.PressDruck250bis500bar)
                    return 375;
                else
                    return 510;
            }
            else
                return null;
        }

        public int GetGesamtMengeSerienStueckzahl()
        {
            // Adds only the years that have a quantity. For example, 1000, null, 2000, null, null
            // gives 3000. An empty list gives 0, and LINQ's int Sum throws OverflowException if
            // the total exceeds int.MaxValue.
            return _jahresStueckzahlen.Where(m => m.Stueckzahl.HasValue).Sum(m => m.Stueckzahl.Value);
        }

        public ETypeOfDruck? GetTypeOfDruckWert()
        {
            // Mirrors GetDruckWert: the same three-way test on the process type picks the pressure
            // kind, and null means no process has been chosen.
            if (VerfahrenEinspritzdruckRelevant == true)
                return ETypeOfDruck.Einspritzdruck;
            else if (this.VerfahrenEinspritzdruckRelevant == false)
                return ETypeOfDruck.Pressdruck;
            return null;
        }

        public ETypeOfWerkzeug? GetTypeOfWerkzeug()
        {
            if (_werkzeug == null)
                return null;

            // Compares exact runtime types, so any tool that is neither EinfachWerkzeug nor
            // MehrfachWerkzeug, including MehrfachWerkzeugPaarweise, maps to
            // MehrfachWerkzeugPaarweise. The result can be passed back to
            // CreateOrGetWerkzeugInstanceIfTypeChanged, which then returns the same instance.
            if (_werkzeug.GetType() == typeof(EinfachWerkzeug))
                return ETypeOfWerkzeug.EinfachWerkzeug;
            else if (_werkzeug.GetType() == typeof(MehrfachWerkzeug))
                return ETypeOfWerkzeug.MehrfachWerkzeug;
            else
                return ETypeOfWerkzeug.MehrfachWerkzeugPaarweise;
        }

        /// <summary>
        ///     Try to find a valid matching input for every JahresStueckzahl. This is to be chosen in combobox completly or null.
        /// </summary>
        /// <returns></returns>
        public bool JahresStueckzahlenAreValid()
        {
            // In effect, the first year's quantity decides the result. For example, null, 500, ...
            // gives false and 500, null, ... gives true. The "?." only covers a null first entry;
            // First() throws on an empty list.
            return !JahresStueckzahlen.All(m => m == null || m.Stueckzahl == null) &&
                    JahresStueckzahlen.First()?.Stueckzahl != null; // to avoid null choice as default - only complete combobox variantes permitted or null
        }

        public int? MaximalStueckzahlDerSerie()
        {
            // Returns null when no year has a quantity, and also for an empty list, because All is
            // true on an empty sequence.
            if (_jahresStueckzahlen.All(m => m.Stueckzahl == null)) return null;
            // For 1000, null, 2500, 800, null this gives 2500.
            return _jahresStueckzahlen.Where(m => m.Stueckzahl != null).Max(m => m.Stueckzahl);
        }

        public void UpdateJahresStueckZahlen(List<JahresStueckzahl> jahresStueckzahlen)
        {
            // Copies only the quantities, by position, into the existing entries, so this list's
            // objects and their Jahr values stay. The argument needs at least as many entries as
            // this list; any extra entries are ignored.
            for (int i = 0; i < _jahresStueckzahlen.Count; i++)
            {
                _jahresStueckzahlen[i].Stueckzahl = jahresStueckzahlen[i].Stueckzahl;
            }
        }

        public void UpdateMaschinenstundensatzData(DataStundensatzMaschine newData)
        {
            // Stores the reference as given; no copy is made.
            StundensatzMaschineData = newData;
        }

        public void UpdateWerkzeugData(WerkzeugBase newData)
        {
            // Stores the given reference as it is. The forwarded Fachzahl properties then report
            // the new tool's values.
            Werkzeug = newData;
        }
    }
}
