/*
 * Holds the inputs of an injection-moulding cycle-time project and derives recommended process
 * values and per-geometry results from them. Setters store answers through SetField and raise
 * change notifications for the ...InputsOk flags, which gate each calculation step.
 * CalculationIfPossible drives the run. It classifies the material's stiffness from its E0-modulus
 * range and computes thermal coefficients of the melt, corrected for additives through CalcParams.
 * It then sets recommended melt and contour temperature ranges, an injection-pressure estimate and
 * a mean contour temperature, recalculates every fully parameterised geometry with a
 * geometry-independent multiplier, and adds the demoulding-plus-dry-run time. Computed values stay
 * in the _calc_ fields and Ergebnisse until ResetProjectCalculationMembers clears them.
 */
using Telvibex.Common;
using Telvibex.EventLogging;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;
using PolCycleTime.DataModel.Core;
using PolCycleTime.Domain;
using PolCycleTime.Language.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace Telvibex.PolCycleTime.Common.Domain.CycleTime
{
    /// <summary>
    /// SetField from DataModelBase returns a bool, and the setters here use it to decide whether to
    /// raise further OnPropertyChanged notifications for derived read-only flags.
    /// </summary>
    public class Project : DataModelBase
    {
        /// <summary>
        /// Stiffness classes keyed by E0-modulus range, ordered from stiffest to softest.
        /// Neighbouring rows share their boundaries (1200, 30, 3), so the class a boundary value
        /// falls into depends on the comparison used. GetFormstoffSteifigkeitHaerte takes the first
        /// row with inclusive bounds, while HaertepraezisionErforderlich counts half-open (lower,
        /// upper] hits. The upper bound 5000 * 1000 = 5,000,000 acts as the open end of the
        /// stiffest class.
        /// </summary>
        private static readonly List<Tuple<double, double, EFormstoffSteifigkeitHaerte>> HaerteBereiche =
            new List<Tuple<double, double, EFormstoffSteifigkeitHaerte>>
                {
                    //    von,         bis,                         Ergebnis
                    new Tuple<double, double, EFormstoffSteifigkeitHaerte>(1200, 5000 * 1000, EFormstoffSteifigkeitHaerte.EModulGroesser1200),
                    new Tuple<double, double, EFormstoffSteifigkeitHaerte>(30, 1200, EFormstoffSteifigkeitHaerte.EModulGroesser30Bis1200),
                    new Tuple<double, double, EFormstoffSteifigkeitHaerte>(3, 30, EFormstoffSteifigkeitHaerte.EModul3bis30),
                    new Tuple<double, double, EFormstoffSteifigkeitHaerte>(0, 3, EFormstoffSteifigkeitHaerte.EModulKleiner3)
                };

        #region constructors

        /// <summary>
        /// Field initialisers already create empty geometry, additive and result collections and a
        /// new VerweilzeitData, so none of them is null after construction.
        /// </summary>
        public Project()
        {
        }
        #endregion

        #region Projekt-Members

        /// <summary>
        /// Member order matches the HaerteBereiche rows, and GetMultiplikatorGeometrieUnabhaengig
        /// maps the classes to 0, 1, 2 and 3 from stiffest to softest.
        /// </summary>
        public enum EFormstoffSteifigkeitHaerte
        {
            EModulGroesser1200 = 0,
            EModulGroesser30Bis1200 = 1,
            EModul3bis30 = 2,
            EModulKleiner3 = 3
        }

        /// <summary>
        /// Only its presence is checked, in EntformungsBedingungenInputsOk; no calculation reads
        /// the chosen value.
        /// </summary>
        public enum ETypeOfAngussEntformung
        {
            KeinAngussAbfall = 1,
            AnguesseFormteileGetrennt = 2,
            AnguesseFormteileNichtGetrennt = 3
        }

        /// <summary>
        /// GetMultiplikatorGeometrieUnabhaengig raises the multiplier to at least 0, 2 or 4 for the
        /// three levels.
        /// </summary>
        public enum ETypeOfDeformationBeiEntformung
        {
            bedeutungslos = 1,
            merklich = 2,
            gross = 3
        }

        /// <summary>
        /// GetMultiplikatorGeometrieUnabhaengig raises the multiplier to at least 0, 1 or 3 for the
        /// three levels.
        /// </summary>
        public enum ETypeOfErwarteteEinfallstellen
        {
            bedeutungslos = 1,
            merklich = 2,
            gross = 3
        }

        /// <summary>
        /// Raises the multiplier to at least 0, 2 or 5. Combined with ImTemperierbad cooling,
        /// Genaufertigung adds a hint and Praezisionsfertigung adds a conflict in
        /// PruefeEntscheidungenZuZusatzkuehlungUndFertigungsgenauigkeit.
        /// </summary>
        public enum ETypeOfFertigungsGenauigkeit
        {
            Normalfertigung = 1,
            Genaufertigung = 2,
            Praezisionsfertigung = 3
        }

        /// <summary>
        /// Without explicit values gross is 0. RheologischeBewertungsPunktzahl scores gering 1,
        /// mittel 2 and gross 3 through its switch, not through the numeric value.
        /// </summary>
        public enum ETypeOfFliessWiderstandWkzKonturen
        {
            gross,
            mittel,
            gering,
        }

        /// <summary>
        /// Scored inversely to the flow resistance: gross adds 1, mittel 2 and gering 3 to the
        /// rheological score.
        /// </summary>
        public enum ETypeOfFormmasseFliessfaehigkeit
        {
            gross,
            mittel,
            gering
        }

        /// <summary>
        /// GetMultiplikatorGeometrieUnabhaengig raises the multiplier to at least 0, 2 or 5 for the
        /// three levels.
        /// </summary>
        public enum ETypeOfFormteilVerzug
        {
            bedeutungslos = 1,
            merklich = 2,
            gross = 3
        }

        /// <summary>
        /// Keys of the table in _waermeEindringzahlenDerWkzWerkstoffe. Values start at 1, so no
        /// member equals the enum default of 0, and GetWaermeEindringzahlWerkzeugkontur relies on
        /// that to recognise a missing entry.
        /// </summary>
        public enum ETypeOfWerkzeugKonturWerkstoffe
        {
            UeblicheKonturstaehle = 1,
            ChromStaehle = 2,
            NeWerkstoffe = 3,
            AluSpezialLegierungen = 4,
            HartNickel = 5
        }

        /// <summary>
        /// Required by WkzTemperierungInputsAreOK and by the later steps of CalculationIfPossible.
        /// ImTemperierbad is also checked against the manufacturing accuracy.
        /// </summary>
        public enum ETypeOfZusatzkuehlung
        {
            Keine = 1,
            ImTemperierbad = 2,
            MitErkaltungsLehre = 3
        }

        /// <summary>
        /// Schwerkraft derives the demoulding time from Werkzeugfachzahl. Handlingsgeraet and
        /// Manuell take EntformzeitSekunden directly (see CalcEntformZeitUndTrockenlaufzeit).
        /// </summary>
        public enum EZykluszeitTypeOfEntformung
        {
            Schwerkraft = 0,
            Handlingsgeraet = 1,
            Manuell = 2
        }

        #endregion

        #region properties

        private string _bearbeiter;
        /// <summary>
        /// Bearbeiter and Beschreibung write their fields directly, so a change raises no
        /// notification.
        /// </summary>
        public string Bearbeiter
        {
            get { return _bearbeiter; }
            set { _bearbeiter = value; }
        }

        private string _beschreibung;
        public string Beschreibung
        {
            get { return _beschreibung; }
            set { _beschreibung = value; }
        }

        /// <summary>
        /// Required by FormteilQualitaetInputsOk only for amorphous thermoplastics. A true answer
        /// adds one to the quality comparison number.
        /// </summary>
        private bool? _bestehtGefahrVonSpannungsrissBildung;
        public bool? BestehtGefahrVonSpannungsrissBildung
        {
            get { return _bestehtGefahrVonSpannungsrissBildung; }
            set { SetField(ref _bestehtGefahrVonSpannungsrissBildung, value); }
        }


        /// <summary>
        /// Recommended contour and melt temperature bounds and the estimated injection pressure.
        /// The recommendation methods write them, GetEmpfohlenerKonturTempBereich,
        /// GetEmpfohlenerMasseTempBereich and CalcGeschaetzterEinspritzdruck expose them, and
        /// ResetProjectCalculationMembers nulls them.
        /// </summary>
        private int? _calc_EmpfKonturTemperaturBis;
        private int? _calc_EmpfKonturTemperaturVon;
        private int? _calc_EmpfMasseTemperaturBis;
        private int? _calc_EmpfMasseTemperaturVon;
        private int? _calc_GeschaetzterEinspritzdruck;
        /// <summary>
        /// Set by CalculationIfPossible from CalcMittlereWerkzeugKonturTemperatur; it decides
        /// whether the per-geometry calculation runs.
        /// </summary>
        private double? _calc_MittlereWerkzeugKonturTemperatur;

        /// <summary>
        /// Schmelzwärme-Kennzahl
        /// </summary>
        private double? _calc_SchmelzwaermeKennzahl;

        /// <summary>
        /// Temperatur-Leitzahl der Schmelze
        /// </summary>
        private double? _calc_TemperaturLeitzahlDerSchmelze;

        /// <summary>
        /// The melt value comes from CalcWaermeEindringzahlSchmelze and the contour value from the
        /// material lookup table. Their ratio weights melt against contour temperature in
        /// CalcMittlereWerkzeugKonturTemperatur.
        /// </summary>
        private double? _calc_WaermeEindringzahlSchmelze;
        private double? _calc_WaermeEindringzahlWkzKontur;

        /// <summary>
        /// Conjunction of nine input-group flags, so any one unanswered group makes it false. The
        /// cycle-time inputs are not part of it; ZykluszeitInputsOk checks them separately.
        /// </summary>
        public bool AllInputsFuerKuehlzeitBerechnungOk
        {
            get
            {
                return
                    FormmasseInputsOk &&
                    FliessfaehigkeitInputsOk &&
                    FormteilQualitaetInputsOk &&
                    MasseTemperaturInputsOk &&
                    WkzKonturWerkstoffeInputsOk &&
                    WkzTemperierungInputsOk &&
                    EntformungsBedingungenInputsOk &&
                    FertigungsGenauigkeitInputsOk &&
                    FormteilverzugInputsOk;
            }
        }

        /// <summary>
        /// Read-only views of computed values. Each stays null until its calculation succeeds and
        /// returns to null after ResetProjectCalculationMembers.
        /// </summary>
        public int? CalcGeschaetzterEinspritzdruck
        {
            get { return _calc_GeschaetzterEinspritzdruck; }
        }

        public double? Calc_MittlereWerkzeugKonturTemperatur
        {
            get { return _calc_MittlereWerkzeugKonturTemperatur; }
        }

        public double? Calc_SchmelzwaermeKennzahl
        {
            get { return _calc_SchmelzwaermeKennzahl; }
        }

        public double? Calc_TemperaturLeitzahlDerSchmelze
        {
            get { return _calc_TemperaturLeitzahlDerSchmelze; }
        }

        public double? Calc_WaermeEindringzahlSchmelze
        {
            get { return _calc_WaermeEindringzahlSchmelze; }
        }

        public double? Calc_WaermeEindringzahlWkzKontur
        {
            get { return _calc_WaermeEindringzahlWkzKontur; }
        }

        private ETypeOfDeformationBeiEntformung? _deformationBeiEntformung;
        public ETypeOfDeformationBeiEntformung? DeformationBeiEntformung
        {
            get { return _deformationBeiEntformung; }
            set { SetField(ref _deformationBeiEntformung, value); }
        }

        /// <summary>
        /// The sprue mode, deformation and sink-mark answers must all be present;
        /// CalculationIfPossible itself only needs the latter two.
        /// </summary>
        public bool EntformungsBedingungenInputsOk
        {
            get
            {
                return
                    _typeOfAngussEntformung.HasValue &&
                    _deformationBeiEntformung.HasValue &&
                    _erwarteteEinfallStellen.HasValue;
            }
        }

        private double? _entformzeitSekunden;
        /// <summary>
        /// Used only when the demoulding mode is not Schwerkraft; switching
        /// ZyklusZeitTypeOfEntformung to Schwerkraft sets it back to null.
        /// </summary>
        public double? EntformzeitSekunden
        {
            get { return _entformzeitSekunden; }
            set
            {
                SetField(ref _entformzeitSekunden, value);
            }
        }

        private double? _entformzeitUndTrockenlaufzeit;
        /// <summary>
        /// Written only by CalcEntformZeitUndTrockenlaufzeit as demoulding time plus 1.5 times the
        /// dry-run time.
        /// </summary>
        public double? EntformzeitUndTrockenlaufzeit
        {
            get { return _entformzeitUndTrockenlaufzeit; }
        }

        /// <summary>
        /// True only when the quality comparison number can be formed and is 0, meaning no
        /// quality-raising answer is yes. In that case CalculationIfPossible stops before the
        /// contour-temperature step while the surface-acceptance answer is missing, and
        /// WkzTemperierungInputsAreOK applies its below-20 limit.
        /// </summary>
        public bool IstEineEntscheidungZuIntensivKühlungMöglich_PerQualitätsvergleichsZahl()
        {
            int? qualitätVergleichszahl;
            if (!GetQualitätsVergleichsZahl(out qualitätVergleichszahl)) return false;

            return qualitätVergleichszahl == 0;
        }

        /// <summary>
        /// CalculationIfPossible appends hints and conflicts to the instance held here, so a
        /// collection assigned through this setter receives the results of later runs.
        /// </summary>
        public ObservableCollection<Ergebnis> Ergebnisse
        {
            get { return _ergebnisse; }
            set
            {
                if (SetField(ref _ergebnisse, value))
                    OnPropertyChanged(nameof(AllInputsFuerKuehlzeitBerechnungOk));
            }
        }

        private ETypeOfErwarteteEinfallstellen? _erwarteteEinfallStellen;
        public ETypeOfErwarteteEinfallstellen? ErwarteteEinfallStellen
        {
            get { return _erwarteteEinfallStellen; }
            set { SetField(ref _erwarteteEinfallStellen, value); }
        }

        public bool FertigungsGenauigkeitInputsOk
        {
            get { return _typeOfFertigungsGenauigkeit.HasValue; }
        }

        /// <summary>
        /// The stiffness answer is required only while
        /// IstUserEntscheidungZuSteifigkeitHaerteNotwendig returns true. Either the class chosen by
        /// the user or the class derived from material data then satisfies the check.
        /// </summary>
        public bool FliessfaehigkeitInputsOk
        {
            get
            {
                bool xxx = FormmasseFliessfaehigkeit.HasValue;
                if (IstUserEntscheidungZuSteifigkeitHaerteNotwendig())
                    xxx = xxx && (FormStoffHaerteBereichByUser.HasValue || FormStoffHaerteBereichByWstData.HasValue);

                return xxx;
            }
        }

        /// <summary>
        /// MasseTemperaturInputsOk requires this value, and it is the first term of the rheological
        /// score.
        /// </summary>
        private ETypeOfFliessWiderstandWkzKonturen? _fliesswiderstandWkzKonturen;

        public ETypeOfFliessWiderstandWkzKonturen? FliesswiderstandWkzKonturen
        {
            get { return _fliesswiderstandWkzKonturen; }
            set { SetField(ref _fliesswiderstandWkzKonturen, value); }
        }

        /// <summary>
        /// GetMultiplikatorGeometrieUnabhaengig prefers this class over the data-derived one only
        /// while a user decision is required.
        /// </summary>
        private EFormstoffSteifigkeitHaerte? _formStoffHaerteBereichByUser;

        public EFormstoffSteifigkeitHaerte? FormStoffHaerteBereichByUser
        {
            get { return _formStoffHaerteBereichByUser; }
            set { SetField(ref _formStoffHaerteBereichByUser, value); }
        }

        /// <summary>
        /// Filled by SetFormstoffHaerteBereichByWstDaten. CalculationIfPossible sets it to null
        /// whenever a user decision on stiffness is required.
        /// </summary>
        private EFormstoffSteifigkeitHaerte? _formStoffHaerteBereichByWstData;

        public EFormstoffSteifigkeitHaerte? FormStoffHaerteBereichByWstData
        {
            get { return _formStoffHaerteBereichByWstData; }
            set { SetField(ref _formStoffHaerteBereichByWstData, value); }
        }

        /// <summary>
        /// FormmasseInputsOk requires this answer only while
        /// IsPossibleFormmasseMitNukleierungsmittel is true.
        /// </summary>
        private bool? _formmasseEnthaeltNukleierungsmittel;

        public bool? FormmasseEnthaeltNukleierungsmittel
        {
            get { return _formmasseEnthaeltNukleierungsmittel; }
            set
            {
                SetField(ref _formmasseEnthaeltNukleierungsmittel, value);
            }
        }

        private ETypeOfFormmasseFliessfaehigkeit? _formmasseFliessfaehigkeit;

        public ETypeOfFormmasseFliessfaehigkeit? FormmasseFliessfaehigkeit
        {
            get { return _formmasseFliessfaehigkeit; }
            set { SetField(ref _formmasseFliessfaehigkeit, value); }
        }

        /// <summary>
        /// Requires a polymer, complete additive data and the thermal-stability answer. For
        /// TeilkristallineThermoplaste, Elastoplaste and Thermotrope the nucleating-agent answer is
        /// required as well.
        /// </summary>
        public bool FormmasseInputsOk
        {
            get
            {
                bool formSubstanzAngabenOk = Polymer != null;
                formSubstanzAngabenOk = formSubstanzAngabenOk && ZusatzstoffAngabenKomplett();
                formSubstanzAngabenOk = formSubstanzAngabenOk && SchmelzeStabEingeschraenktWegenSpezZusaetze.HasValue;

                // IsPossibleFormmasseMitNukleierungsmittel is null only without a polymer, and
                // that case has already failed the first check.
                if (formSubstanzAngabenOk)
                    if (IsPossibleFormmasseMitNukleierungsmittel == true)
                        formSubstanzAngabenOk = FormmasseEnthaeltNukleierungsmittel.HasValue;

                return formSubstanzAngabenOk;
            }
        }

        /// <summary>
        /// Backing fields for properties declared below. Most calculations read _polymer and
        /// _relatedFormStoff directly instead of going through the getters.
        /// </summary>
        private bool? _formteilFuerOptischAktiveAnwendungen;
        private bool? _grosserGlanzUndPraeziseEntformungGefordert;
        private int? _konturTemperatur;
        private bool? _kuehlzeitReduzierung_AkzeptiereUnruhigeFtOberflaeche;
        private DateTime? _letzteBearbeitung;
        private double? _masseTemperatur;
        private string _name;
        private Polymer _polymer;
        private DmFormStoff _relatedFormStoff;

        public bool? FormteilFuerOptischAktiveAnwendungen
        {
            get { return _formteilFuerOptischAktiveAnwendungen; }
            set
            {
                SetField(ref _formteilFuerOptischAktiveAnwendungen, value);
            }
        }

        /// <summary>
        /// The gloss and weld-line answers are always required. The crystallinity answer is added
        /// for TeilkristallineThermoplaste, Elastoplaste and Thermotrope, and the stress-crack and
        /// optical answers for amorphous polymers. Without a polymer neither extra branch applies.
        /// </summary>
        public bool FormteilQualitaetInputsOk
        {
            get
            {
                bool ok = GrosserGlanzUndPraeziseEntformungGefordert.HasValue;
                ok = ok && SindBindenaehteZuErwarten.HasValue;

                if (ok && IstUserEntscheidungZuKristallinitaetsgradErforderlich)
                    ok = SollHoherKristallisationsgradAngestrebtWerden.HasValue;

                if (ok && IstAmorpherThermoplast)
                {
                    ok = BestehtGefahrVonSpannungsrissBildung.HasValue;
                    ok = ok && FormteilFuerOptischAktiveAnwendungen.HasValue;
                }

                return ok;
            }
        }

        private ETypeOfFormteilVerzug? _typeOfFormteilVerzug;
        public ETypeOfFormteilVerzug? Formteilverzug
        {
            get { return this._typeOfFormteilVerzug; }
            set { SetField(ref _typeOfFormteilVerzug, value); }
        }
        public bool FormteilverzugInputsOk
        {
            get { return this.Formteilverzug.HasValue; }
        }

        /// <summary>
        /// AddGeometrie assigns the ids in this list. GetKuehlzeitByGeometrieId and
        /// EinzelGeometrieCalculation read it.
        /// </summary>
        private List<Geometrien.GeometrieBase> _geometrien = new List<Geometrien.GeometrieBase>();
        public List<Geometrien.GeometrieBase> Geometrien
        {
            get { return this._geometrien; }
            set { this._geometrien = value; }
        }

        public bool? GrosserGlanzUndPraeziseEntformungGefordert
        {
            get { return _grosserGlanzUndPraeziseEntformungGefordert; }
            set
            {
                SetField(ref _grosserGlanzUndPraeziseEntformungGefordert, value);
            }
        }
        /// <summary>
        /// Null while no polymer is set; otherwise true for TeilkristallineThermoplaste,
        /// Elastoplaste and Thermotrope. IstUserEntscheidungZuKristallinitaetsgradErforderlich
        /// checks the same set but returns false instead of null.
        /// </summary>
        public bool? IsPossibleFormmasseMitNukleierungsmittel
        {
            get
            {
                if (_polymer == null) return null;

                return _polymer.PolymerStruktur == PolymerStruktur.TeilkristallineThermoplaste ||
                       _polymer.PolymerStruktur == PolymerStruktur.Elastoplaste ||
                       _polymer.PolymerStruktur == PolymerStruktur.Thermotrope;
            }
        }

        public bool IstAmorpherThermoplast
        {
            get
            {
                if (Polymer == null) return false;

                return Polymer.PolymerStruktur == PolymerStruktur.AmorpheThermoplaste;
            }
        }

        /// <summary>
        /// Thermotrope counts here and is left out of IstTeilkristallinerThermoplast. The
        /// calculations still group it with the semicrystalline structures.
        /// </summary>
        public bool IstMesomorpherThermoplast
        {
            get
            {
                if (Polymer == null) return false;

                return Polymer.PolymerStruktur == PolymerStruktur.Thermotrope;
            }
        }

        public bool IstTeilkristallinerThermoplast
        {
            get
            {
                if (Polymer == null) return false;

                return Polymer.PolymerStruktur == PolymerStruktur.TeilkristallineThermoplaste ||
                       Polymer.PolymerStruktur == PolymerStruktur.Elastoplaste;
            }
        }
        /// <summary>
        /// Ist es notwendig, dass der User eine Studie über den Kristallinitätsgrad im Spritzgussteil machen muß?
        /// </summary>
        public bool IstUserEntscheidungZuKristallinitaetsgradErforderlich
        {
            // FormteilQualitaetInputsOk uses this flag to require
            // SollHoherKristallisationsgradAngestrebtWerden.
            get
            {
                if (_polymer == null) return false;

                return (_polymer.PolymerStruktur == PolymerStruktur.TeilkristallineThermoplaste ||
                        _polymer.PolymerStruktur == PolymerStruktur.Elastoplaste ||
                        _polymer.PolymerStruktur == PolymerStruktur.Thermotrope);
            }
        }

        /// <summary>
        /// A change re-announces WkzTemperierungInputsOk, because that check can require this value
        /// to be below 20.
        /// </summary>
        public int? KonturTemperatur
        {
            get { return _konturTemperatur; }
            set
            {
                if (SetField(ref _konturTemperatur, value))
                    OnPropertyChanged(nameof(WkzTemperierungInputsOk));
            }
        }

        /// <summary>
        /// A changed answer sets KonturTemperatur back to null. Accepting an uneven surface can put
        /// the below-20 limit into force in WkzTemperierungInputsAreOK, so a previously chosen
        /// temperature may no longer fit.
        /// </summary>
        public bool? KuehlzeitReduzierung_AkzeptiereUnruhigeFtOberflaeche
        {
            get { return _kuehlzeitReduzierung_AkzeptiereUnruhigeFtOberflaeche; }
            set
            {
                if (SetField(ref _kuehlzeitReduzierung_AkzeptiereUnruhigeFtOberflaeche, value))
                {
                    KonturTemperatur = null;
                    OnPropertyChanged(nameof(WkzTemperierungInputsOk));
                }
            }
        }

        public DateTime? LetzteBearbeitung
        {
            get { return _letzteBearbeitung; }
            set { SetField(ref _letzteBearbeitung, value); }
        }

        /// <summary>
        /// Melt temperature read by CalcMittlereWerkzeugKonturTemperatur. MasseTemperaturInputsOk
        /// also requires the flow resistance.
        /// </summary>
        public double? MasseTemperatur
        {
            get { return _masseTemperatur; }
            set { SetField(ref _masseTemperatur, value); }
        }

        public bool MasseTemperaturInputsOk
        {
            get { return (_masseTemperatur.HasValue && _fliesswiderstandWkzKonturen.HasValue); }
        }

        public string Name
        {
            get { return _name; }
            set { SetField(ref _name, value); }
        }

        /// <summary>
        /// A changed polymer re-announces every flag derived from the polymer structure. It does
        /// not clear the dependent answers; ResetDependendMembersBecausePolymerChanged does that
        /// when it is called.
        /// </summary>
        public Polymer Polymer
        {
            get { return _polymer; }
            set
            {
                if (SetField(ref _polymer, value))
                {
                    OnPropertyChanged(nameof(FormmasseInputsOk));
                    OnPropertyChanged(nameof(IstAmorpherThermoplast));
                    OnPropertyChanged(nameof(IstMesomorpherThermoplast));
                    OnPropertyChanged(nameof(IstTeilkristallinerThermoplast));
                    OnPropertyChanged(nameof(IsPossibleFormmasseMitNukleierungsmittel));
                    OnPropertyChanged(nameof(IstUserEntscheidungZuKristallinitaetsgradErforderlich));
                }
            }
        }

        /// <summary>
        /// Material record behind most property lookups. It is assigned without notification, and
        /// values computed from a previous material stay until a recalculation or reset.
        /// </summary>
        public DmFormStoff RelatedDomainFormStoff
        {
            get
            {
                return _relatedFormStoff;
            }
            set
            {
                _relatedFormStoff = value;
            }
        }

        /// <summary>
        /// A true answer adds a thermal-stability hint in CalculationIfPossible when the
        /// rheological score exceeds 4.
        /// </summary>
        public bool? SchmelzeStabEingeschraenktWegenSpezZusaetze
        {
            get { return _schmelzeStabEingeschraenktWegenSpezZusaetze; }
            set
            {
                if (SetField(ref _schmelzeStabEingeschraenktWegenSpezZusaetze, value))
                    OnPropertyChanged(nameof(FormmasseInputsOk));
            }
        }
        /// <summary>
        /// Weld lines add one point to the quality comparison number and one point to the
        /// rheological score.
        /// </summary>
        public bool? SindBindenaehteZuErwarten
        {
            get { return _sindBindenaehteZuErwarten; }
            set
            {
                if (SetField(ref _sindBindenaehteZuErwarten, value))
                    OnPropertyChanged(nameof(FormteilQualitaetInputsOk));
            }
        }

        /// <summary>
        /// Relevant only for TeilkristallineThermoplaste, Thermotrope and Elastoplaste, where a
        /// true answer raises the quality comparison number by one.
        /// </summary>
        public bool? SollHoherKristallisationsgradAngestrebtWerden
        {
            get { return _sollHoherKristallisationsgradAngestrebtWerden; }
            set
            {
                if (SetField(ref _sollHoherKristallisationsgradAngestrebtWerden, value))
                    OnPropertyChanged(nameof(FormteilQualitaetInputsOk));
            }
        }

        private bool? _schmelzeStabEingeschraenktWegenSpezZusaetze;
        private bool? _sindBindenaehteZuErwarten;
        private bool? _sollHoherKristallisationsgradAngestrebtWerden;
        private double? _trockenlaufZeitSekunden;

        /// <summary>
        /// Weighted by 1.5 in the cycle-time sum, so a value of 4 contributes 6.
        /// </summary>
        public double? TrockenlaufZeitSekunden
        {
            get { return _trockenlaufZeitSekunden; }
            set
            {
                if (SetField(ref _trockenlaufZeitSekunden, value))
                    OnPropertyChanged(nameof(ZykluszeitInputsOk));
            }
        }

        public ETypeOfAngussEntformung? TypeOfAngussEntformung
        {
            get { return _typeOfAngussEntformung; }
            set
            {
                if (SetField(ref _typeOfAngussEntformung, value))
                    OnPropertyChanged(nameof(EntformungsBedingungenInputsOk));
            }
        }

        public ETypeOfFertigungsGenauigkeit? TypeOfFertigungsGenauigkeit
        {
            get { return _typeOfFertigungsGenauigkeit; }
            set
            {
                if (SetField(ref _typeOfFertigungsGenauigkeit, value))
                    OnPropertyChanged(nameof(FertigungsGenauigkeitInputsOk));
            }
        }

        public ETypeOfWerkzeugKonturWerkstoffe? TypeOfWerkzeugKonturWerkstoffe
        {
            get
            {
                return _typeOfWerkzeugKonturWerkstoffe;
            }
            set
            {
                if (SetField(ref _typeOfWerkzeugKonturWerkstoffe, value))
                    OnPropertyChanged(nameof(WkzKonturWerkstoffeInputsOk));
            }
        }

        public ETypeOfZusatzkuehlung? TypeOfZusatzkuehlung
        {
            get { return _typeOfZusatzkuehlung; }
            set { SetField(ref _typeOfZusatzkuehlung, value); }
        }

        public VerweilzeitData VerweilzeitData
        {
            get { return _verweilzeitData; }
            set { _verweilzeitData = value; }
        }

        /// <summary>
        /// Used only in Schwerkraft mode. In CalcEntformZeitUndTrockenlaufzeit, 1 to 4 gives 1.0, 5
        /// to 16 gives 1.5 and above 16 gives 2.0.
        /// </summary>
        public int? Werkzeugfachzahl
        {
            get { return _werkzeugfachzahl; }
            set
            {
                SetField(ref _werkzeugfachzahl, value);
            }
        }

        public bool WkzKonturWerkstoffeInputsOk
        {
            get { return _typeOfWerkzeugKonturWerkstoffe.HasValue; }
        }

        public bool WkzTemperierungInputsOk
        {
            get { return WkzTemperierungInputsAreOK(); }
        }

        /// <summary>
        /// With an empty list every thermal calculation takes its additive-free branch. With any
        /// entry, a single stiffness-range hit already requires a user decision in
        /// HaertepraezisionErforderlich.
        /// </summary>
        public List<DmZusatzStoffAnteil> DomainZusatzStoffAnteile
        {
            get { return _dmZusatzStoffAnteile; }
            set
            {
                this._dmZusatzStoffAnteile = value;
            }
        }

        /// <summary>
        /// Accepts either EntformzeitSekunden or Werkzeugfachzahl, whatever the mode.
        /// CalcEntformZeitUndTrockenlaufzeit then checks that the input matching the mode is
        /// present.
        /// </summary>
        public bool ZykluszeitInputsOk
        {
            get
            {
                return _zyklusZeitTypeOfEntformung.HasValue && (_entformzeitSekunden.HasValue || _werkzeugfachzahl.HasValue) && _trockenlaufZeitSekunden.HasValue;
            }
        }

        public EZykluszeitTypeOfEntformung? ZyklusZeitTypeOfEntformung
        {
            get { return _zyklusZeitTypeOfEntformung; }

            set
            {
                // Switching mode clears the input the new mode does not use. Schwerkraft drops
                // EntformzeitSekunden, while Handlingsgeraet and Manuell drop Werkzeugfachzahl.
                // Setting null clears nothing.
                if (SetField(ref _zyklusZeitTypeOfEntformung, value) && _zyklusZeitTypeOfEntformung.HasValue)
                {
                    // Reset der inkompatibiltät entehnden (Felder müssen evt.reseted werden)!!!!!!
                    switch (_zyklusZeitTypeOfEntformung.Value)
                    {
                        case EZykluszeitTypeOfEntformung.Schwerkraft:
                            EntformzeitSekunden = null;
                            break;
                        default:
                            Werkzeugfachzahl = null;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Always needs additional cooling, a contour temperature and the surface-acceptance
        /// answer. When the quality number is 0 and an uneven surface is accepted, the contour
        /// temperature must also be below 20. Example: with quality number 0 and acceptance, 15
        /// passes and 25 fails; with quality number 1, any value passes.
        /// </summary>
        private bool WkzTemperierungInputsAreOK()
        {
            bool inputsOk = _typeOfZusatzkuehlung.HasValue;

            inputsOk = inputsOk && _konturTemperatur.HasValue;

            if (IstEineEntscheidungZuIntensivKühlungMöglich_PerQualitätsvergleichsZahl())
            {
                inputsOk = inputsOk && _kuehlzeitReduzierung_AkzeptiereUnruhigeFtOberflaeche.HasValue;
                if (inputsOk && _kuehlzeitReduzierung_AkzeptiereUnruhigeFtOberflaeche.Value)
                    inputsOk = _konturTemperatur < 20;
            }
            else
                inputsOk = inputsOk && _kuehlzeitReduzierung_AkzeptiereUnruhigeFtOberflaeche.HasValue;

            return inputsOk;
        }

        /// <summary>
        /// Decides whether the E0-modulus range is too coarse to pick one stiffness class. It
        /// counts rows hit by von, or failing that by bis. Example: von 20 and bis 100 hit 3–30
        /// through von and 30–1200 through bis, two hits, so true. Von 10 and bis 20 hit only 3–30,
        /// so the result is true only with additives.
        /// </summary>
        public static bool HaertepraezisionErforderlich(double eModulVon, double eModulBis, bool zusatzStoffeEnthalten)
        {
            //Wenn E-Modul von größer als 1.200 dann gibt es diese Selektierung nicht, dann dieser A bstufung nicht mehr notwendig (!?)
            if (eModulVon > 1200) return false;

            // A value equal to a row's lower bound does not hit that row, so a von of 0 can only
            // count through bis.
            int treffer = 0;

            foreach (var haerteBereich in HaerteBereiche)
            {
                if (eModulVon > haerteBereich.Item1 && eModulVon <= haerteBereich.Item2)
                    treffer++;
                else
                if (eModulBis > haerteBereich.Item1 && eModulBis <= haerteBereich.Item2)
                    treffer++;
            }

            // Two or more hits mean the range straddles classes. A single hit is enough only when
            // additives are present.
            return treffer > 1 || (treffer == 1 && zusatzStoffeEnthalten);
        }

        /// <summary>
        /// Without an id the next number is the current maximum plus 1, or 1 for an empty list; ids
        /// 1, 2 and 5 give 6. An explicit id is used as given. Ids must stay unique because
        /// GetKuehlzeitByGeometrieId finds them with SingleOrDefault.
        /// </summary>
        public void AddGeometrie(Geometrien.GeometrieBase geometrie, long? id = null)
        {
            if (!id.HasValue)
                id = (_geometrien.Any() ? _geometrien.Max(m => m.Id) + 1 : 1);

            geometrie.Id = id.Value;

            _geometrien.Add(geometrie);
        }

        /// <summary>
        /// Any added share switches the thermal calculations to their additive-corrected formulas
        /// and is then checked by ZusatzstoffAngabenKomplett.
        /// </summary>
        public void AddZusatzstoffanteil(ZusatzStoffAnteil zusatzStoffAnteil)
        {
            _dmZusatzStoffAnteile.Add(new DmZusatzStoffAnteil(zusatzStoffAnteil));
        }

        /// <summary>
        /// Null only when the list itself is null. An empty list gives true, because All over no
        /// elements is true.
        /// </summary>
        public bool? AlleParameterAllerGeometrienSindGesetzt()
        {
            return this._geometrien?.All(m => m.AlleParameterGesetzt());
        }

        /// <summary>
        /// Computed only for TeilkristallineThermoplaste, Elastoplaste and Thermotrope; for other
        /// structures the stored value is left as it was. _polymer must be set, which
        /// FormmasseInputsOk ensures before CalculationIfPossible gets here.
        /// </summary>
        public void CalcAndSetSchmelzwaermeKennzahl()
        {
            switch (_polymer.PolymerStruktur)
            {
                case PolymerStruktur.TeilkristallineThermoplaste:
                case PolymerStruktur.Elastoplaste:
                case PolymerStruktur.Thermotrope:
                    break;
                default:
                    return;
            }

            if (!_dmZusatzStoffAnteile.Any())
            {
                // Solidification conductivity divided by heat of fusion. A missing property makes
                // the nullable quotient null.
                _calc_SchmelzwaermeKennzahl = StoffEigenschaftOfSelectedFormstoff("WaermeleitfaehigkeitErstarrung")
                                              /
                                              StoffEigenschaftOfSelectedFormstoff("SchmelzWaerme");
                EventLog.PublishIt("Schmelzwärme-Kennzahl", _calc_SchmelzwaermeKennzahl, this.GetType().Namespace);
                return;
            }

            double summeProzentZusatzStoffAnteile;
            double fc, flp;
            double fle;
            // If the additive factors cannot be formed, the stored value stays as it was.
            if (!CalcParams(out summeProzentZusatzStoffAnteile, out fc, out flp, out fle))
                return;


            // Conductivity is scaled by fle and the heat of fusion by the polymer's mass share.
            // With 30 percent additives the divisor is 0.7 times the heat of fusion.
            _calc_SchmelzwaermeKennzahl = StoffEigenschaftOfSelectedFormstoff("WaermeleitfaehigkeitErstarrung") * fle
                                          /
                                          (StoffEigenschaftOfSelectedFormstoff("SchmelzWaerme") *
                                           (1 - 0.01 * summeProzentZusatzStoffAnteile));


            EventLog.PublishIt("Schmelzwärme-Kennzahl", _calc_SchmelzwaermeKennzahl, this.GetType().Namespace);
        }

        /// <summary>
        /// Melt conductivity over melt specific heat. With additives the numerator is corrected by
        /// flp and the denominator by fc. Unlike the heat-of-fusion figure, it is computed for
        /// every polymer structure.
        /// </summary>
        public void CalcAndSetTemperaturLeitzahlSchmelze()
        {
            if (!_dmZusatzStoffAnteile.Any())
            {
                _calc_TemperaturLeitzahlDerSchmelze = StoffEigenschaftOfSelectedFormstoff("WaermeleitfaehigkeitSchmelze") / StoffEigenschaftOfSelectedFormstoff("SpezWaermekapazitaetSchmelze");
                EventLog.PublishIt("TemperaturLeitzahlDerSchmelze", _calc_TemperaturLeitzahlDerSchmelze, this.GetType().Namespace);
                return;
            }

            double summeProzentZusatzStoffAnteile;
            double fc;
            double flp;
            double fle;

            if (!CalcParams(out summeProzentZusatzStoffAnteile, out fc, out flp, out fle))
                return;

            // Example: flp 1.1 and fc 0.95 scale the additive-free value by 1.1 / 0.95 ≈ 1.158.
            var numerator = StoffEigenschaftOfSelectedFormstoff("WaermeleitfaehigkeitSchmelze") * flp;
            var denominator = StoffEigenschaftOfSelectedFormstoff("SpezWaermekapazitaetSchmelze");

            var denominator2 = denominator * fc;

            _calc_TemperaturLeitzahlDerSchmelze = numerator / denominator2;
            EventLog.PublishIt("TemperaturLeitzahlDerSchmelze", _calc_TemperaturLeitzahlDerSchmelze, this.GetType().Namespace);
        }

        /// <summary>
        /// Splits the material's contour-temperature range at its integer midpoint. Quality number
        /// 0 gives the lower half and any other number the upper half. Amorphous parts for optical
        /// use instead get 0.96·Tg − 16 to 0.96·Tg − 6. Example: range 40–80 gives 40–60 or 60–80,
        /// and Tg 150 gives 128–138. Any exception, such as from a missing material record, gives
        /// false.
        /// </summary>
        public bool CalcEmpfohlenerWerkzeugKonturTemperaturBereich()
        {
            try
            {
                int? rheolgBewrtgsZahl;
                if (!GetQualitätsVergleichsZahl(out rheolgBewrtgsZahl)) return false;

                EventLog.PublishIt("Qualitätvergleichszahl", rheolgBewrtgsZahl, this.GetType().Namespace);

                var tMin = _relatedFormStoff.GetVerarbeitungsEigenschaftswertVon("KonturTemperatur");
                var tMax = _relatedFormStoff.GetVerarbeitungsEigenschaftswertBis("KonturTemperatur");

                if (!tMin.HasValue || !tMax.HasValue) return false;

                if (rheolgBewrtgsZahl == 0)
                {
                    _calc_EmpfKonturTemperaturVon = (int)tMin.Value;
                    // Both bounds are truncated to int before averaging, so 41 and 80 give 60.
                    _calc_EmpfKonturTemperaturBis = ((int)tMin.Value + (int)tMax.Value) / 2;
                }
                else
                {
                    // GetValueOrDefault treats an unanswered optical question as no.
                    if (_polymer.PolymerStruktur == PolymerStruktur.AmorpheThermoplaste &&
                        _formteilFuerOptischAktiveAnwendungen.GetValueOrDefault())
                    {
                        var glasTemp = StoffEigenschaftOfSelectedFormstoff("GlasTemperatur");

                        if (!glasTemp.HasValue) return false;

                        _calc_EmpfKonturTemperaturVon = (int)(0.96 * glasTemp.Value - 16);
                        _calc_EmpfKonturTemperaturBis = (int)(0.96 * glasTemp.Value - 6);

                        return true;
                    }

                    _calc_EmpfKonturTemperaturVon = ((int)tMin.Value + (int)tMax.Value) / 2;
                    _calc_EmpfKonturTemperaturBis = (int)tMax.Value;
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the same quotient as the Schmelzwärme-Kennzahl instead of storing it, without
        /// checking the polymer structure. It takes the solidification conductivity from
        /// GetWaermeleitfaehigkeitBeiErstarrung. The result is null when the material, either
        /// property or the additive factors are missing.
        /// </summary>
        public double? CalcSpezifischeSchmelzwaermeleitFaehigkeitTeilkristallinerTPs()
        {
            var lambdaErst = RelatedDomainFormStoff?.GetWaermeleitfaehigkeitBeiErstarrung();


            var deltaHoh = RelatedDomainFormStoff?.GetStoffeigenschaftswertVon_De("SchmelzWaerme");

            if (!lambdaErst.HasValue || !deltaHoh.HasValue)
                return null;

            
            if (_dmZusatzStoffAnteile.Any())
            {
                double summeProzentZusatzStoffAnteile;
                double fc;
                double flp;
                double fle;

                if (!CalcParams(out summeProzentZusatzStoffAnteile,
                                out fc,
                                out flp,
                                out fle))
                    return null;

                // For polymers outside the semicrystalline group CalcParams leaves fle at 1, so
                // only the heat of fusion is scaled.
                lambdaErst *= fle;
                deltaHoh *= (1 - 0.01 * summeProzentZusatzStoffAnteile);
            }

            return lambdaErst / deltaHoh;
        }

        /// <summary>
        /// Runs as far as the current inputs allow and stops silently at the first missing
        /// prerequisite. Hints are appended to Ergebnisse, and _calc_ fields are overwritten only
        /// where a step succeeds. ResetProjectCalculationMembers is what clears earlier values.
        /// onLogging, when given, receives the multiplier and is passed on to each geometry.
        /// </summary>
        public void CalculationIfPossible(Action<string> onLogging = null)
        {
            // The data-derived stiffness class is kept only when no user decision is required, so
            // the two sources never compete during a run.
            if (!IstUserEntscheidungZuSteifigkeitHaerteNotwendig())
                SetFormstoffHaerteBereichByWstDaten();
            else _formStoffHaerteBereichByWstData = null;

            // Every later step depends on a polymer and complete compound answers, so nothing is
            // calculated without them.
            if (FormmasseInputsOk)
            {
                CalcAndSetTemperaturLeitzahlSchmelze();
                CalcAndSetSchmelzwaermeKennzahl();

                CalcWaermeEindringzahlSchmelze();

                // Because of the short-circuit, the recommendation runs only when the rheological
                // score can be formed. rheologBewertZahl receives that score, not the quality
                // number.
                if (CanCalculateEmpfohleneWerteVonMasseTempUndEinspritzdruck() && CalcEmpfohleneWerteVonMasseTemperaturBereichUndEinspritzdruck(out var rheologBewertZahl))
                {
                    // Example: flow resistance gross (3) plus flowability mittel (2) scores 5.
                    // Together with limited melt stability that adds the thermal-stability hint.
                    if (rheologBewertZahl.HasValue && rheologBewertZahl.Value > 4 && _schmelzeStabEingeschraenktWegenSpezZusaetze == true)
                        _ergebnisse.Add(new Ergebnis { Info = Resources.BegrenzteThermischeStabilitaetDerFormmasse, TypeOfErgebnis = Ergebnis.ETypeOfErgebnis.Hinweis });
                }

                // With quality number 0 the contour recommendation depends on the
                // surface-acceptance answer, so the run ends here until that answer is given.
                if (IstEineEntscheidungZuIntensivKühlungMöglich_PerQualitätsvergleichsZahl() && !_kuehlzeitReduzierung_AkzeptiereUnruhigeFtOberflaeche.HasValue)
                    return;

                if (CanCalculateEmpfohleneWerteVonWkzKonturTemperatur() && CalcEmpfohlenerWerkzeugKonturTemperaturBereich())
                {
                    // An accepted uneven surface adds the KonturTempAbhVomKuehlaggregat hint
                    // alongside the recommended range.
                    if (_kuehlzeitReduzierung_AkzeptiereUnruhigeFtOberflaeche == true)
                        _ergebnisse.Add(new Ergebnis { Info = Resources.KonturTempAbhVomKuehlaggregat, TypeOfErgebnis = Ergebnis.ETypeOfErgebnis.Hinweis });
                }

                PruefeEntscheidungenZuZusatzkuehlungUndFertigungsgenauigkeit();

                // Looked up in the table passed to UpdateWaermeeindringzahlenDerWkzWerkstoffe.
                // Without a contour material or a matching entry, the run ends after logging null.
                _calc_WaermeEindringzahlWkzKontur = GetWaermeEindringzahlWerkzeugkontur();

                EventLog.PublishIt("Wärmeindringzahl Wkz-Kontur", _calc_WaermeEindringzahlWkzKontur, this.GetType().Namespace);

                if (!_calc_WaermeEindringzahlWkzKontur.HasValue) return;

                _calc_MittlereWerkzeugKonturTemperatur = CalcMittlereWerkzeugKonturTemperatur();

                // The geometry and cycle-time steps need these three answers. The remaining
                // multiplier inputs are checked inside GetMultiplikatorGeometrieUnabhaengig.
                if (!_deformationBeiEntformung.HasValue ||
                    !_erwarteteEinfallStellen.HasValue ||
                    !_typeOfZusatzkuehlung.HasValue) return;

                if (_calc_MittlereWerkzeugKonturTemperatur.HasValue)
                {
                    var multiplikatorGeometrieUnabhaengig = GetMultiplikatorGeometrieUnabhaengig();
                    onLogging?.Invoke($"{GetType()}.{MethodBase.GetCurrentMethod()?.Name}: multiplikatorGeometrieUnabhaengig = {multiplikatorGeometrieUnabhaengig}");

                    // EinzelGeometrieCalculation returns at once when the multiplier is null.
                    EinzelGeometrieCalculation(multiplikatorGeometrieUnabhaengig, onLogging);
                }

                // Runs whenever its own inputs are complete, even if the mean contour temperature
                // was null and no geometry was calculated.
                if (ZykluszeitInputsOk)
                    CalcEntformZeitUndTrockenlaufzeit();
            }
        }

        /// <summary>
        /// Computes 50/3 · √(c · λ) from melt specific heat and melt conductivity, correcting them
        /// by fc and flp when additives exist. Example: c 2.0 and λ 0.18 give √0.36 = 0.6, so 10.
        /// It returns false and leaves the stored value as it was when a property or the additive
        /// factors are missing.
        /// </summary>
        public bool CalcWaermeEindringzahlSchmelze()
        {
            var spezWaermekapazitaetSchmelze = StoffEigenschaftOfSelectedFormstoff("SpezWaermekapazitaetSchmelze");
            var waermeleitfaehigkeitSchmelze = StoffEigenschaftOfSelectedFormstoff("WaermeleitfaehigkeitSchmelze");

            if (!waermeleitfaehigkeitSchmelze.HasValue || !spezWaermekapazitaetSchmelze.HasValue) return false;

            if (!_dmZusatzStoffAnteile.Any())
            {
                _calc_WaermeEindringzahlSchmelze = 50 * Math.Sqrt(spezWaermekapazitaetSchmelze.Value * waermeleitfaehigkeitSchmelze.Value) / 3;
                EventLog.PublishIt("Wärmeindringzahl der Schmelze", _calc_WaermeEindringzahlSchmelze, this.GetType().Namespace);
            }
            else
            {
                double summeProzentZusatzStoffAnteile;
                double fc;
                double flp;
                double fle;
                if (!CalcParams(out summeProzentZusatzStoffAnteile, out fc, out flp, out fle))
                    return false;

                _calc_WaermeEindringzahlSchmelze = (50d / 3) * Math.Sqrt(spezWaermekapazitaetSchmelze.Value * fc * waermeleitfaehigkeitSchmelze.Value * flp);
                EventLog.PublishIt("Wärmeindringzahl der Schmelze", _calc_WaermeEindringzahlSchmelze, this.GetType().Namespace);
            }

            return true;
        }

        /// <summary>
        /// Reads the material's E0-modulus bounds. It returns false when there is no material or
        /// either bound is missing.
        /// </summary>
        public bool GetEModulbereich(out double? von, out double? bis)
        {
            von = null;
            bis = null;

            try
            {
                if (_relatedFormStoff == null) return false;

                von = _relatedFormStoff?.GetStoffeigenschaftswertVon_De("E0-Modul");
                bis = _relatedFormStoff?.GetStoffeigenschaftswertBis_De("E0-Modul");

                if (!von.HasValue || !bis.HasValue) return false;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Muss nach "CalculationIfPossible()" aufgerufen werden
        /// </summary>
        public bool GetEmpfohlenerKonturTempBereich(out int? von, out int? bis)
        {
            // Reports the bounds written by CalcEmpfohlenerWerkzeugKonturTemperaturBereich. Both
            // must be present; otherwise both outputs stay null.
            von = null;
            bis = null;

            if (_calc_EmpfKonturTemperaturVon.HasValue && _calc_EmpfKonturTemperaturBis.HasValue)
            {
                von = _calc_EmpfKonturTemperaturVon;
                bis = _calc_EmpfKonturTemperaturBis;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Muss nach "CalculationIfPossible()" aufgerufen werden
        /// </summary>
        public bool GetEmpfohlenerMasseTempBereich(out int? von, out int? bis)
        {
            // Reports the bounds written by
            // CalcEmpfohleneWerteVonMasseTemperaturBereichUndEinspritzdruck. Both must be present;
            // otherwise both outputs stay null.
            von = null;
            bis = null;

            if (_calc_EmpfMasseTemperaturVon.HasValue && _calc_EmpfMasseTemperaturBis.HasValue)
            {
                von = _calc_EmpfMasseTemperaturVon;
                bis = _calc_EmpfMasseTemperaturBis;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Null for an empty list or an unknown id. SingleOrDefault throws when two geometries
        /// share the id, so ids must be unique.
        /// </summary>
        public double? GetKuehlzeitByGeometrieId(long id)
        {
            if (!_geometrien.Any()) return null;

            return _geometrien.SingleOrDefault(m => m.Id == id)?.Kuehlzeit;
        }

        /// <summary>
        /// The material's melt-temperature processing range, truncated to int. It returns false
        /// unless both bounds exist.
        /// </summary>
        public bool GetMinMaxMasseTempBereich(out int? von, out int? bis)
        {
            von = null;
            bis = null;

            try
            {
                double? t;

                t = _relatedFormStoff?.GetVerarbeitungsEigenschaftswertVon("MasseTemperatur");
                von = t.HasValue ? (int)t.Value : (int?)null;

                t = _relatedFormStoff?.GetVerarbeitungsEigenschaftswertBis("MasseTemperatur");
                bis = t.HasValue ? (int)t.Value : (int?)null;

                if (!von.HasValue || !bis.HasValue) return false;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The material's contour-temperature processing range, truncated to int. It returns false
        /// unless both bounds exist.
        /// </summary>
        public bool GetMinMaxWkzKonturTempBereich(out int? von, out int? bis)
        {
            von = null;
            bis = null;

            try
            {
                double? t;

                t = _relatedFormStoff?.GetVerarbeitungsEigenschaftswertVon("KonturTemperatur");
                von = t.HasValue ? (int)t.Value : (int?)null;

                t = _relatedFormStoff?.GetVerarbeitungsEigenschaftswertBis("KonturTemperatur");
                bis = t.HasValue ? (int)t.Value : (int?)null;

                if (!von.HasValue || !bis.HasValue) return false;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Takes the largest penalty over five criteria: accuracy 0/2/5, warpage 0/2/5, deformation
        /// 0/2/4, sink marks 0/1/3 and stiffness 3/2/1/0 from soft to stiff. Example:
        /// Genaufertigung 2, Verzug merklich 2, Deformation gross 4, Einfallstellen merklich 1 and
        /// EModul3bis30 2 give 4. The result lies between 0 and 5, or is null when an answer is
        /// missing.
        /// </summary>
        public int? GetMultiplikatorGeometrieUnabhaengig()
        {
            try
            {
                if (!_deformationBeiEntformung.HasValue ||
                    !_erwarteteEinfallStellen.HasValue ||
                    !_typeOfFertigungsGenauigkeit.HasValue ||
                    !_typeOfFormteilVerzug.HasValue||
                    (!_formStoffHaerteBereichByUser.HasValue && !_formStoffHaerteBereichByWstData.HasValue))
                    return null;

                int multiplikatorGeometrieUnabhaengig = 0;

                // Each switch can only raise the running value through Math.Max, so the order of
                // the criteria does not change the result.
                switch (_typeOfFertigungsGenauigkeit.Value)
                {
                    case ETypeOfFertigungsGenauigkeit.Normalfertigung:
                        multiplikatorGeometrieUnabhaengig = Math.Max(multiplikatorGeometrieUnabhaengig, 0);
                        break;

                    case ETypeOfFertigungsGenauigkeit.Genaufertigung:
                        multiplikatorGeometrieUnabhaengig = Math.Max(multiplikatorGeometrieUnabhaengig, 2);
                        break;

                    case ETypeOfFertigungsGenauigkeit.Praezisionsfertigung:
                        multiplikatorGeometrieUnabhaengig = Math.Max(multiplikatorGeometrieUnabhaengig, 5);
                        break;
                }

                switch (_typeOfFormteilVerzug.Value)
                {
                    case ETypeOfFormteilVerzug.bedeutungslos:
                        multiplikatorGeometrieUnabhaengig = Math.Max(multiplikatorGeometrieUnabhaengig, 0);
                        break;

                    case ETypeOfFormteilVerzug.merklich:
                        multiplikatorGeometrieUnabhaengig = Math.Max(multiplikatorGeometrieUnabhaengig, 2);
                        break;

                    case ETypeOfFormteilVerzug.gross:
                        multiplikatorGeometrieUnabhaengig = Math.Max(multiplikatorGeometrieUnabhaengig, 5);
                        break;
                }

                switch (_deformationBeiEntformung.Value)
                {
                    case ETypeOfDeformationBeiEntformung.bedeutungslos:
                        multiplikatorGeometrieUnabhaengig = Math.Max(multiplikatorGeometrieUnabhaengig, 0);
                        break;

                    case ETypeOfDeformationBeiEntformung.merklich:
                        multiplikatorGeometrieUnabhaengig = Math.Max(multiplikatorGeometrieUnabhaengig, 2);
                        break;

                    case ETypeOfDeformationBeiEntformung.gross:
                        multiplikatorGeometrieUnabhaengig = Math.Max(multiplikatorGeometrieUnabhaengig, 4);
                        break;
                }

                switch (_erwarteteEinfallStellen.Value)
                {
                    case ETypeOfErwarteteEinfallstellen.bedeutungslos:
                        multiplikatorGeometrieUnabhaengig = Math.Max(multiplikatorGeometrieUnabhaengig, 0);
                        break;

                    case ETypeOfErwarteteEinfallstellen.merklich:
                        multiplikatorGeometrieUnabhaengig = Math.Max(multiplikatorGeometrieUnabhaengig, 1);
                        break;

                    case ETypeOfErwarteteEinfallstellen.gross:
                        multiplikatorGeometrieUnabhaengig = Math.Max(multiplikatorGeometrieUnabhaengig, 3);
                        break;
                }

                EFormstoffSteifigkeitHaerte haertedefinition;

                // The user's class wins only while a user decision is required; otherwise the
                // data-derived class applies. A user class that is set while no decision is
                // required, with no data class, leads to null.
                if (IstUserEntscheidungZuSteifigkeitHaerteNotwendig() && _formStoffHaerteBereichByUser.HasValue)
                    haertedefinition = _formStoffHaerteBereichByUser.Value;
                else if (_formStoffHaerteBereichByWstData.HasValue)
                    haertedefinition = _formStoffHaerteBereichByWstData.Value;
                else return null;

                switch (haertedefinition)
                {
                    case EFormstoffSteifigkeitHaerte.EModulKleiner3:
                        multiplikatorGeometrieUnabhaengig = Math.Max(multiplikatorGeometrieUnabhaengig, 3);
                        break;

                    case EFormstoffSteifigkeitHaerte.EModul3bis30:
                        multiplikatorGeometrieUnabhaengig = Math.Max(multiplikatorGeometrieUnabhaengig, 2);
                        break;

                    case EFormstoffSteifigkeitHaerte.EModulGroesser30Bis1200:
                        multiplikatorGeometrieUnabhaengig = Math.Max(multiplikatorGeometrieUnabhaengig, 1);
                        break;

                    case EFormstoffSteifigkeitHaerte.EModulGroesser1200:
                        multiplikatorGeometrieUnabhaengig = Math.Max(multiplikatorGeometrieUnabhaengig, 0);
                        break;
                }

                EventLog.PublishIt("Multiplikator (geometrie-unabhängig)", multiplikatorGeometrieUnabhaengig, this.GetType().Namespace);
                return multiplikatorGeometrieUnabhaengig;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null without a chosen contour material or before a table has been supplied. The
        /// table must list each material at most once, since SingleOrDefault throws otherwise.
        /// </summary>
        public double? GetWaermeEindringzahlWerkzeugkontur()
        {
            if (!_typeOfWerkzeugKonturWerkstoffe.HasValue || _waermeEindringzahlenDerWkzWerkstoffe == null) return null;

            var entries = _waermeEindringzahlenDerWkzWerkstoffe.SingleOrDefault((m) => m.Key == _typeOfWerkzeugKonturWerkstoffe);

            // A missing entry comes back as the default KeyValuePair with key 0, which matches no
            // material member. So equality with the default reliably means not found.
            if (entries.Equals(default(KeyValuePair<ETypeOfWerkzeugKonturWerkstoffe, int>))) return null;

            return entries.Value;
        }

        /// <summary>
        /// False without a material or a lower E0-modulus bound. Any exception from the material
        /// lookups also yields false.
        /// </summary>
        public bool IstUserEntscheidungZuSteifigkeitHaerteNotwendig()
        {
            try
            {
                bool ok = _relatedFormStoff != null;

                if (ok)
                {
                    var emodulVon = _relatedFormStoff.GetStoffeigenschaftswertVon_De("E0-Modul");

                    if (!emodulVon.HasValue) return false;

                    // A missing upper bound becomes int.MaxValue, which lies above every
                    // HaerteBereiche row, so only the lower bound can produce hits.
                    var emodulBis = _relatedFormStoff.GetStoffeigenschaftswertBis_De("E0-Modul") ?? int.MaxValue;

                    ok = HaertepraezisionErforderlich(emodulVon.Value, emodulBis, _dmZusatzStoffAnteile.Count > 0);
                }

                return ok;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Removes by reference. Remaining ids are not renumbered, and AddGeometrie continues from
        /// the highest remaining id.
        /// </summary>
        public void RemoveGeometrie(GeometrieBase geometrieBase)
        {
            _geometrien.Remove(geometrieBase);
        }

        /// <summary>
        /// Clears every answer whose meaning depends on the polymer structure, through the setters
        /// so each change is announced. The Polymer setter does not call this method.
        /// </summary>
        public void ResetDependendMembersBecausePolymerChanged()
        {
            this.FormStoffHaerteBereichByWstData = null;
            this.FormStoffHaerteBereichByUser = null;

            this.FormmasseFliessfaehigkeit = null;
            this.SchmelzeStabEingeschraenktWegenSpezZusaetze = null;
            this.FormmasseEnthaeltNukleierungsmittel = null;

            this.SollHoherKristallisationsgradAngestrebtWerden = null;
            this.BestehtGefahrVonSpannungsrissBildung = null;
            this.FormteilFuerOptischAktiveAnwendungen = null;
        }
        /// <summary>
        /// Returns every computed value to null and drops all results except NutzerHinweis entries.
        /// Each geometry clears its own computed members. Input answers and the data-derived
        /// stiffness class are left untouched.
        /// </summary>
        public void ResetProjectCalculationMembers()
        {
            this._calc_TemperaturLeitzahlDerSchmelze = null;
            this._calc_SchmelzwaermeKennzahl = null;

            this._calc_MittlereWerkzeugKonturTemperatur = null;
            this._calc_WaermeEindringzahlWkzKontur = null;
            this._calc_WaermeEindringzahlSchmelze = null;
            this._calc_EmpfMasseTemperaturBis = null;
            this._calc_EmpfMasseTemperaturVon = null;
            this._calc_GeschaetzterEinspritzdruck = null;
            this._calc_EmpfKonturTemperaturBis = null;
            this._calc_EmpfKonturTemperaturVon = null;
            this._entformzeitUndTrockenlaufzeit = null;

            this._ergebnisse.RemoveAll(m => m.TypeOfErgebnis != Ergebnis.ETypeOfErgebnis.NutzerHinweis);

            this._geometrien.ForEach(m =>
            {
                m.ResetMembers();
            });
        }
        /// <summary>
        /// Needs both E0-modulus bounds; if either is missing, the previous class stays. Otherwise
        /// it stores the class whose row fully contains the range, or null when the range straddles
        /// rows. Example: 1500–3000 gives EModulGroesser1200 and 20–100 gives null. The field is
        /// written directly, without notification.
        /// </summary>
        public void SetFormstoffHaerteBereichByWstDaten()
        {
            if (_relatedFormStoff == null) return;

            var emodulVon = _relatedFormStoff.GetStoffeigenschaftswertVon_De("E0-Modul");
            var emodulUis = _relatedFormStoff.GetStoffeigenschaftswertBis_De("E0-Modul");

            if (!emodulVon.HasValue || !emodulUis.HasValue) return;

            _formStoffHaerteBereichByWstData = GetFormstoffSteifigkeitHaerte(emodulVon.Value, emodulUis.Value);
        }
        /// <summary>
        /// Copies the given record's polymers and property values into the related material. The
        /// polymer list reference is replaced, while the two value collections are cleared and
        /// refilled in place, so their instances are kept. Nothing happens without a related
        /// material; ownDataformstoff must not be null.
        /// </summary>
        public void UpdateFormstoffPolymerDataAndEigenschaftswerte(FormStoff ownDataformstoff)
        {
            if (_relatedFormStoff == null) return;

            _relatedFormStoff.FormStoff.Polymere = ownDataformstoff.Polymere;

            _relatedFormStoff.FormStoff.StoffEigenschaftswertes.Clear();
            foreach (var stoffEigenschaftswert in ownDataformstoff.StoffEigenschaftswertes)
                _relatedFormStoff.FormStoff.StoffEigenschaftswertes.Add(stoffEigenschaftswert);

            _relatedFormStoff.FormStoff.VerarbeitungsEigenschaftsWertes.Clear();
            foreach (var verarbeitungsEigenschaftsWert in ownDataformstoff.VerarbeitungsEigenschaftsWertes)
                _relatedFormStoff.FormStoff.VerarbeitungsEigenschaftsWertes.Add(verarbeitungsEigenschaftsWert);
        }
        /// <summary>
        /// Stores the list reference as given. GetWaermeEindringzahlWerkzeugkontur reads it on
        /// every calculation, so later changes to that list are seen.
        /// </summary>
        public void UpdateWaermeeindringzahlenDerWkzWerkstoffe(
            List<KeyValuePair<ETypeOfWerkzeugKonturWerkstoffe, int>> list)
        {
            _waermeEindringzahlenDerWkzWerkstoffe = list;
        }

        /// <summary>
        /// No additives counts as complete. Otherwise each share needs its additive and an upper
        /// percentage, although the calculations themselves use ProzentVon.
        /// </summary>
        public bool ZusatzstoffAngabenKomplett()
        {
            if (!_dmZusatzStoffAnteile.Any())
                return true;

            return
                !_dmZusatzStoffAnteile.Any(m =>
                                            m.ZusatzStoffAnteil.ZusatzStoffe == null ||
                                            !m.ZusatzStoffAnteil.ProzentBis.HasValue);
        }

        /// <summary>
        /// Returns the first row that contains the whole range with inclusive bounds, or null when
        /// the range spans rows. Row order settles shared boundaries: 30–30 matches the 30–1200 row
        /// before the 3–30 row, and 1200–2000 matches the top row.
        /// </summary>
        private static EFormstoffSteifigkeitHaerte? GetFormstoffSteifigkeitHaerte(double eModulVon, double eModulBis)
        {
            foreach (var bereich in HaerteBereiche)
                if (eModulVon >= bereich.Item1 && eModulBis <= bereich.Item2)
                    return bereich.Item3;

            return null;
        }

        /// <summary>
        /// Needs the rheological score, a minimum injection pressure, the quality number and the
        /// material's melt-temperature range. Quality number 0 selects the lower half of the range,
        /// anything else the upper half. Example: range 200–280 gives 200–240 or 240–280.
        /// </summary>
        private bool CalcEmpfohleneWerteVonMasseTemperaturBereichUndEinspritzdruck(out int? rheologBewertZahl)
        {
            int? einspritzdruckDh;
            int? qualitätVergleichszahl;

            try
            {
                rheologBewertZahl = RheologischeBewertungsPunktzahl();
                if (!rheologBewertZahl.HasValue) return false;

                // The return value is a status, not the pressure. The estimate reaches
                // _calc_GeschaetzterEinspritzdruck through the ref argument.
                einspritzdruckDh = EinspritzdruckAbschaetzung(rheologBewertZahl.Value, ref _calc_GeschaetzterEinspritzdruck);

                if (!einspritzdruckDh.HasValue) return false;

                if (!GetQualitätsVergleichsZahl(out qualitätVergleichszahl)) return false;

                EventLog.PublishIt("Qualitätvergleichszahl", qualitätVergleichszahl, this.GetType().Namespace);

                var tMasseMinRange = _relatedFormStoff.GetVerarbeitungsEigenschaftswertVon("MasseTemperatur");
                var tMasseMaxRange = _relatedFormStoff.GetVerarbeitungsEigenschaftswertBis("MasseTemperatur");

                if (!tMasseMaxRange.HasValue || !tMasseMinRange.HasValue) return false;

                // A score above 4 lifts a quality number of 0 to 1, which moves the recommendation
                // to the upper half.
                if (rheologBewertZahl.Value > 4)
                {
                    ++qualitätVergleichszahl;
                }

                if (qualitätVergleichszahl == 0)
                {
                    _calc_EmpfMasseTemperaturVon = (int)tMasseMinRange.Value;
                    _calc_EmpfMasseTemperaturBis = ((int)tMasseMaxRange.Value + (int)tMasseMinRange.Value) / 2;
                }
                else
                {
                    _calc_EmpfMasseTemperaturVon = ((int)tMasseMinRange.Value + (int)tMasseMaxRange.Value) / 2;
                    _calc_EmpfMasseTemperaturBis = (int)tMasseMaxRange.Value;
                }

                return true;
            }
            catch (Exception)
            {
                rheologBewertZahl = null;
                return false;
            }
        }

        /// <summary>
        /// Recomputes the sum from scratch and sets it to null whenever the input matching the mode
        /// is missing. Example: Handlingsgeraet or Manuell with EntformzeitSekunden 3 and dry run 2
        /// give 3 + 3 = 6.
        /// </summary>
        private void CalcEntformZeitUndTrockenlaufzeit()
        {
            if (!ZykluszeitInputsOk || !_zyklusZeitTypeOfEntformung.HasValue ||
                !_trockenlaufZeitSekunden.HasValue)
            {
                _entformzeitUndTrockenlaufzeit = null;
                return;
            }

            // Starts at 0.0, so in Schwerkraft mode a Werkzeugfachzahl below 1 contributes no
            // demoulding time.
            double? entformungsZeit = 0.0;

            switch (_zyklusZeitTypeOfEntformung.Value)
            {
                case EZykluszeitTypeOfEntformung.Schwerkraft:
                    if (!_werkzeugfachzahl.HasValue)
                    {
                        _entformzeitUndTrockenlaufzeit = null;
                        return;
                    }

                    // Example: Werkzeugfachzahl 8 falls into 5–16 and gives 1.5. With dry run 4
                    // the total is 1.5 + 1.5 · 4 = 7.5.
                    if (_werkzeugfachzahl.Value >= 1 && _werkzeugfachzahl.Value <= 4)
                        entformungsZeit = 1.0;
                    else
                    if (_werkzeugfachzahl.Value >= 5 && _werkzeugfachzahl.Value <= 16)
                        entformungsZeit = 1.5;
                    else
                    if (_werkzeugfachzahl.Value > 16)
                        entformungsZeit = 2.0;

                    break;

                default:
                    if (!_entformzeitSekunden.HasValue)
                    {
                        _entformzeitUndTrockenlaufzeit = null;
                        return;
                    }

                    entformungsZeit = _entformzeitSekunden.Value;
                    break;
            }

            _entformzeitUndTrockenlaufzeit = entformungsZeit + 1.5 * _trockenlaufZeitSekunden.Value;
        }
        /// <summary>
        /// With b as the melt over contour penetration number, the result is the mean of
        /// KonturTemperatur and (MasseTemperatur · b + KonturTemperatur) / (1 + b). Example: 240
        /// and 60 with b 0.5 give 180 / 1.5 = 120, averaged with 60 to 90. The contour value must
        /// already be stored, and any exception gives null.
        /// </summary>
        private double? CalcMittlereWerkzeugKonturTemperatur()
        {
            double mittlereWerkzeugKonturTemperatur;

            try
            {
                if (!_konturTemperatur.HasValue || !_masseTemperatur.HasValue ||
                    !_calc_WaermeEindringzahlWkzKontur.HasValue)
                    return null;

                // Recomputes the melt penetration number first. A false return ends with null even
                // when an older value is still stored.
                if (!CalcWaermeEindringzahlSchmelze()) return null;

                if (_calc_WaermeEindringzahlSchmelze.HasValue == false) return null;

                mittlereWerkzeugKonturTemperatur = (_masseTemperatur.Value * _calc_WaermeEindringzahlSchmelze.Value /
                                                    _calc_WaermeEindringzahlWkzKontur.Value +
                                                    _konturTemperatur.Value) /
                                                   (2 * (1 + _calc_WaermeEindringzahlSchmelze.Value / _calc_WaermeEindringzahlWkzKontur.Value));

                // Adding half the contour temperature turns the first term into the mean of the
                // two temperatures described above.
                mittlereWerkzeugKonturTemperatur += 1d * _konturTemperatur.Value / 2;

                EventLog.PublishIt("mittlere Wkz-Kontur-Temperatur", mittlereWerkzeugKonturTemperatur, this.GetType().Namespace);
                return mittlereWerkzeugKonturTemperatur;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Derives the additive correction factors. cummen1 is the mixture's specific volume: the
        /// polymer's mass share times its melt specific volume, plus each additive's mass share
        /// over its density. Each additive's volume share tmp then gives fc = 1 + Σ
        /// tmp·(c_add/c_melt − 1), flp = Π (λ_add/λ_melt)^tmp and, for the semicrystalline group
        /// only, fle = Π (λ_add/λ_solid)^tmp.
        /// </summary>
        private bool CalcParams(out double summeProzentZusatzStoffAnteile, out double fc, out double flp, out double fle)
        {
            // Defaults for an early failure. Every caller discards the outputs whenever the method
            // returns false.
            summeProzentZusatzStoffAnteile = -1;
            fc = 0;
            flp = 0;
            fle = 0;

            try
            {
                var spezVolumenImSchmelzZustand = StoffEigenschaftOfSelectedFormstoff("SpezVolumenImSchmelzZustand");

                if (_relatedFormStoff == null || !spezVolumenImSchmelzZustand.HasValue) return false;

                fc = 1;
                flp = 1;
                fle = 1;

                summeProzentZusatzStoffAnteile = _dmZusatzStoffAnteile.Sum(m => m.ZusatzStoffAnteil.ProzentVon);

                // Example: 20 percent additive of density 2.5 with melt specific volume 1.0 gives
                // 0.8 · 1.0 + 0.2 / 2.5 = 0.88.
                double cummen1 = (1 - 0.01 * summeProzentZusatzStoffAnteile) * spezVolumenImSchmelzZustand.Value;

                foreach (var zusatzStoffAnteil in _dmZusatzStoffAnteile)
                {
                    var dichteZusatzStoffAnteil = zusatzStoffAnteil.GetStoffeigenschaftswertVon("Dichte");
                    if (dichteZusatzStoffAnteil == null) return false;

                    cummen1 += 0.01 * zusatzStoffAnteil.ZusatzStoffAnteil.ProzentVon / dichteZusatzStoffAnteil.Value;
                }

                foreach (var zusatzStoffAnteil in _dmZusatzStoffAnteile)
                {
                    var dichteZusatzStoffAnteil = zusatzStoffAnteil.GetStoffeigenschaftswertVon("Dichte");
                    var spezWaermekapazitaetZusatzStoffAnteil = zusatzStoffAnteil.GetStoffeigenschaftswertVon("SpezWaermekapazitaet23GradC");
                    var spezWaermekapazitaetSchmelze = StoffEigenschaftOfSelectedFormstoff("SpezWaermekapazitaetSchmelze");

                    if (dichteZusatzStoffAnteil == null || spezWaermekapazitaetZusatzStoffAnteil == null ||
                        spezWaermekapazitaetSchmelze == null) return false;

                    // Continuing the example: 0.2 / (0.88 · 2.5) ≈ 0.091, so a specific-heat ratio
                    // of 0.4 gives fc ≈ 1 − 0.091 · 0.6 ≈ 0.945.
                    var tmp = 0.01 * zusatzStoffAnteil.ZusatzStoffAnteil.ProzentVon /
                              (cummen1 * dichteZusatzStoffAnteil.Value);
                    fc += tmp * (spezWaermekapazitaetZusatzStoffAnteil.Value / spezWaermekapazitaetSchmelze.Value - 1);
                }

                foreach (var zusatzStoffAnteil in _dmZusatzStoffAnteile)
                {
                    var dichteZusatzStoffAnteil = zusatzStoffAnteil.GetStoffeigenschaftswertVon("Dichte");
                    var waermeleitfaehigkeitZusatzStoffAnteil = zusatzStoffAnteil.GetStoffeigenschaftswertVon("Waermeleitfaehigkeit23C");
                    var waermeleitfaehigkeitSchmelze = StoffEigenschaftOfSelectedFormstoff("WaermeleitfaehigkeitSchmelze");

                    if (dichteZusatzStoffAnteil == null || waermeleitfaehigkeitZusatzStoffAnteil == null ||
                        waermeleitfaehigkeitSchmelze == null) return false;

                    var tmp2 = 0.01 * zusatzStoffAnteil.ZusatzStoffAnteil.ProzentVon /
                               (cummen1 * dichteZusatzStoffAnteil.Value);

                    // Geometric weighting: a conductivity ratio of 4 with share 0.091 multiplies
                    // flp by 4^0.091 ≈ 1.13.
                    flp *= Math.Pow(waermeleitfaehigkeitZusatzStoffAnteil.Value / waermeleitfaehigkeitSchmelze.Value, tmp2);
                    // For other polymers fle stays 1, so the solidification conductivity is
                    // required only for this group.
                    if (_polymer.PolymerStruktur == PolymerStruktur.TeilkristallineThermoplaste ||
                        _polymer.PolymerStruktur == PolymerStruktur.Thermotrope ||
                        _polymer.PolymerStruktur == PolymerStruktur.Elastoplaste)
                    {
                        var waermeleitfaehigkeitErstarrung = StoffEigenschaftOfSelectedFormstoff("WaermeleitfaehigkeitErstarrung");
                        if (waermeleitfaehigkeitErstarrung == null) return false;

                        fle *= Math.Pow(
                                        waermeleitfaehigkeitZusatzStoffAnteil.Value / waermeleitfaehigkeitErstarrung.Value,
                                        tmp2);
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Adds the flowability answer on top of the compound and quality checks, then confirms
        /// that the rheological score can be formed.
        /// </summary>
        private bool CanCalculateEmpfohleneWerteVonMasseTempUndEinspritzdruck()
        {
            bool inputsOk = FormmasseInputsOk;

            inputsOk = inputsOk && FormteilQualitaetInputsOk;
            inputsOk = inputsOk && _formmasseFliessfaehigkeit.HasValue;

            if (inputsOk) inputsOk = RheologischeBewertungsPunktzahl().HasValue;

            return inputsOk;
        }

        private bool CanCalculateEmpfohleneWerteVonWkzKonturTemperatur()
        {
            return FormmasseInputsOk && FormteilQualitaetInputsOk;
        }

        /// <summary>
        /// Adds 200 per score point above 2 to the material's minimum injection pressure, up to
        /// +800 from 6 upward; minimum 600 with score 4 gives 1000. The ref target is set to null
        /// first, so a failed estimate leaves no old value. It returns null without a minimum, 0
        /// after estimating and -1 on an exception.
        /// </summary>
        private int? EinspritzdruckAbschaetzung(int rheologischeBewertungsPunktzahl, ref int? einspritzDruck)
        {
            try
            {
                einspritzDruck = null;
                var mindestEinspritzdruck = VerarbeitungsEigenschaftOfSelectedFormstoff("MindestEinspritzdruck");
                if (mindestEinspritzdruck == null) return null;

                switch (rheologischeBewertungsPunktzahl)
                {
                    case 2:
                        einspritzDruck = (int)mindestEinspritzdruck.Value;
                        break;

                    case 3:
                        einspritzDruck = (int)mindestEinspritzdruck.Value + 200;
                        break;

                    case 4:
                        einspritzDruck = (int)mindestEinspritzdruck.Value + 400;
                        break;

                    case 5:
                        einspritzDruck = (int)mindestEinspritzdruck.Value + 600;
                        break;

                    default:
                        if (rheologischeBewertungsPunktzahl >= 6)
                            einspritzDruck = (int)mindestEinspritzdruck.Value + 800;
                        break;
                }

                EventLog.PublishIt("Einspritzdruck-Abschätzung", einspritzDruck, this.GetType().Namespace);
                return 0;
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Skips null geometries and those with missing parameters. Each remaining geometry is
        /// reset and then recalculated with the multiplier, receiving this project as context.
        /// </summary>
        private void EinzelGeometrieCalculation(int? multiplikatorGeometrieUnabhaengig, Action<string> onLogging)
        {
            if (!multiplikatorGeometrieUnabhaengig.HasValue) return;

            foreach (var geometrie in this.Geometrien)
            {
                if (geometrie == null ||
                    !geometrie.AlleParameterGesetzt()) continue;

                geometrie.ResetMembers();

                geometrie.ReCalcluation(multiplikatorGeometrieUnabhaengig.Value, this, onLogging);
            }
        }

        /// <summary>
        /// Counts quality-raising yes answers: gloss and weld lines, then high crystallinity for
        /// the semicrystalline group, or stress cracking and optical use for amorphous polymers;
        /// other structures add nothing. It returns false when a required answer is missing.
        /// Example: amorphous with gloss yes, weld lines no, stress cracking yes and optical no
        /// gives 2.
        /// </summary>
        private bool GetQualitätsVergleichsZahl(out int? qualitätVergleichszahl)
        {
            qualitätVergleichszahl = null;

            try
            {
                if (_polymer == null ||
                    !_grosserGlanzUndPraeziseEntformungGefordert.HasValue ||
                    !_sindBindenaehteZuErwarten.HasValue)
                    return false;

                qualitätVergleichszahl = 0;

                if (_grosserGlanzUndPraeziseEntformungGefordert.Value) qualitätVergleichszahl++;
                if (_sindBindenaehteZuErwarten.Value) qualitätVergleichszahl++;

                switch (_polymer.PolymerStruktur)
                {
                    case PolymerStruktur.TeilkristallineThermoplaste:
                    case PolymerStruktur.Thermotrope:
                    case PolymerStruktur.Elastoplaste:
                        if (!_sollHoherKristallisationsgradAngestrebtWerden.HasValue) return false;

                        if (_sollHoherKristallisationsgradAngestrebtWerden.Value)
                            ++qualitätVergleichszahl;
                        break;

                    case PolymerStruktur.AmorpheThermoplaste:
                        if (!_bestehtGefahrVonSpannungsrissBildung.HasValue ||
                            !_formteilFuerOptischAktiveAnwendungen.HasValue) return false;

                        if (_bestehtGefahrVonSpannungsrissBildung.Value) ++qualitätVergleichszahl;

                        if (_formteilFuerOptischAktiveAnwendungen.Value)
                            ++qualitätVergleichszahl;
                        break;
                }

                return true;
            }
            catch
            {
                qualitätVergleichszahl = null;
                return false;
            }
        }

        /// <summary>
        /// Only ImTemperierbad cooling is checked: Genaufertigung adds a hint and
        /// Praezisionsfertigung a conflict. Every other combination adds nothing.
        /// </summary>
        private void PruefeEntscheidungenZuZusatzkuehlungUndFertigungsgenauigkeit()
        {
            if (!_typeOfZusatzkuehlung.HasValue || !_typeOfFertigungsGenauigkeit.HasValue) return;

            switch (_typeOfZusatzkuehlung.Value)
            {
                case ETypeOfZusatzkuehlung.ImTemperierbad:
                    switch (_typeOfFertigungsGenauigkeit.Value)
                    {
                        case ETypeOfFertigungsGenauigkeit.Genaufertigung:
                            _ergebnisse.Add(new Ergebnis { Info = Resources.SicherstellenGenaufertigung, TypeOfErgebnis = Ergebnis.ETypeOfErgebnis.Hinweis });
                            break;

                        case ETypeOfFertigungsGenauigkeit.Praezisionsfertigung:
                            _ergebnisse.Add(new Ergebnis { Info = Resources.MitZusatzkuehlungGenauigkeitNichtRealisierbar, TypeOfErgebnis = Ergebnis.ETypeOfErgebnis.Konflikt });
                            break;
                    }
                    break;
            }

        }

        /// <summary>
        /// Sums flow resistance (gering 1, mittel 2, gross 3) and compound flowability (gross 1,
        /// mittel 2, gering 3), plus one each for weld lines and required gloss. Unanswered yes/no
        /// questions count as no. The score lies between 2 and 8; mittel resistance, gering
        /// flowability and weld lines give 6.
        /// </summary>
        private int? RheologischeBewertungsPunktzahl()
        {
            try
            {
                if (!_fliesswiderstandWkzKonturen.HasValue || !_formmasseFliessfaehigkeit.HasValue)
                    return null;

                int rheologischeBewertungsZahl = 0;

                switch (_fliesswiderstandWkzKonturen.Value)
                {
                    case ETypeOfFliessWiderstandWkzKonturen.gering:
                        rheologischeBewertungsZahl++;
                        break;

                    case ETypeOfFliessWiderstandWkzKonturen.mittel:
                        rheologischeBewertungsZahl += 2;
                        break;

                    case ETypeOfFliessWiderstandWkzKonturen.gross:
                        rheologischeBewertungsZahl += 3;
                        break;
                }

                switch (_formmasseFliessfaehigkeit.Value)
                {
                    case ETypeOfFormmasseFliessfaehigkeit.gross:
                        rheologischeBewertungsZahl++;
                        break;

                    case ETypeOfFormmasseFliessfaehigkeit.mittel:
                        rheologischeBewertungsZahl += 2;
                        break;

                    case ETypeOfFormmasseFliessfaehigkeit.gering:
                        rheologischeBewertungsZahl += 3;
                        break;
                }

                if (_sindBindenaehteZuErwarten.HasValue && _sindBindenaehteZuErwarten.Value)
                    rheologischeBewertungsZahl++;

                if (_grosserGlanzUndPraeziseEntformungGefordert.HasValue && _grosserGlanzUndPraeziseEntformungGefordert.Value)
                    rheologischeBewertungsZahl++;

                EventLog.PublishIt("rheologische Bewertungszahl", rheologischeBewertungsZahl, this.GetType().Namespace);

                return rheologischeBewertungsZahl;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null when no material is related. The nullable arithmetic in the callers then
        /// carries that null into their results.
        /// </summary>
        private double? StoffEigenschaftOfSelectedFormstoff(string stoffEigenschaftName)
        {
            return _relatedFormStoff?.GetStoffeigenschaftswertVon_De(stoffEigenschaftName);
        }

        /// <summary>
        /// Lower bound of a processing property; here it supplies MindestEinspritzdruck.
        /// </summary>
        private double? VerarbeitungsEigenschaftOfSelectedFormstoff(string verarbEigenschaftsName)
        {
            return _relatedFormStoff?.GetVerarbeitungsEigenschaftswertVon(verarbEigenschaftsName);
        }

        /// <summary>
        /// Contour-material table set by UpdateWaermeeindringzahlenDerWkzWerkstoffe. Until then it
        /// is null, which makes the contour lookup return null.
        /// </summary>
        private List<KeyValuePair<ETypeOfWerkzeugKonturWerkstoffe, int>> _waermeEindringzahlenDerWkzWerkstoffe;
        private List<DmZusatzStoffAnteil> _dmZusatzStoffAnteile = new List<DmZusatzStoffAnteil>();
        private ObservableCollection<Ergebnis> _ergebnisse = new ObservableCollection<Ergebnis>();
        private ETypeOfAngussEntformung? _typeOfAngussEntformung;
        private ETypeOfFertigungsGenauigkeit? _typeOfFertigungsGenauigkeit;
        private ETypeOfWerkzeugKonturWerkstoffe? _typeOfWerkzeugKonturWerkstoffe;
        private ETypeOfZusatzkuehlung? _typeOfZusatzkuehlung;
        private EZykluszeitTypeOfEntformung? _zyklusZeitTypeOfEntformung;
        private VerweilzeitData _verweilzeitData = new VerweilzeitData();
        private int? _werkzeugfachzahl;

        /// <summary>
        /// Adds nothing when any result of any type already carries the same Info text.
        /// SingleOrDefault throws if two such entries already exist, so texts must stay unique.
        /// </summary>
        public void AddNutzerHinweisIfNotExists(Ergebnis ergebnis)
        {
            if (_ergebnisse.SingleOrDefault(m => m.Info == ergebnis.Info) == null)
                _ergebnisse.Add(ergebnis);
        }

        /// <summary>
        /// Removes only a NutzerHinweis entry with matching text; hints and conflicts with the same
        /// text stay.
        /// </summary>
        public void RemoveNutzerHinweis(string info)
        {
            var ergebnis = _ergebnisse.SingleOrDefault(m => m.Info == info && m.TypeOfErgebnis == Ergebnis.ETypeOfErgebnis.NutzerHinweis);

            if (ergebnis != null)
                _ergebnisse.Remove(ergebnis);

        }

        #endregion
    }
}
