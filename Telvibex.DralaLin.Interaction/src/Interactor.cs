/*
 * Manages the variants (Variante) of one project and computes named results for them. Variants are
 * added, copied, updated and deleted in the in-memory state held by a StateProvider, and after
 * each such change the whole project is written through a ProjectStoreProvider. Results are looked
 * up by a German result-name string: Calculation routes each name to CalculationOrientierungswerte
 * (guide values), CalculationResults (values derived from variant data) or FachzahlBerechnungen.
 * Filled Result objects are cached in the StateProvider, keyed by variant name and result name.
 * CreateProjectStoreProviderInstance must run before any method that loads or saves. Many public
 * methods catch every exception, log it with the method name and return null, false or nothing.
 */
using System;
using Telvibex.EventLogging;
using Telvibex.LoggingService;
using Telvibex.DralaLin.Definitions;
using static Telvibex.DralaLin.Definitions.Enums;
using Telvibex.DralaLin.Domain;
using Telvibex.DralaLin.Domain.Werkzeug;
using Telvibex.DralaLin.Interaction.Provider;
using Telvibex.DralaLin.Logics;
using Telvibex.DralaLin.Logics.MaschinenStundensatz;
using Telvibex.DralaLin.Logics.Stueckkosten;
using Telvibex.PrismServices;
using System.Collections.Generic;
using Telvibex.Common;
using Telvibex.Common.App.Settings;
using Telvibex.Common.Calculations;
using Telvibex.DralaLin.Language.Properties;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;

namespace Telvibex.DralaLin.Interaction
{
    /// <summary>
    /// Every public method works on the project and result cache inside its own _stateProvider.
    /// Changes reach disk only through the Save calls on _projectStoreProvider.
    /// </summary>
    public class Interactor
    {
        /// <summary>
        /// Resolved from the Prism container when the Interactor is constructed, so the logging
        /// service must be registered before then. Every catch block in this class reports through
        /// it.
        /// </summary>
        private readonly ILoggingService _loggingService =
            PrismServiceManager.Instance.Resolve<ILoggingService>();

        /// <summary>
        /// Snapshot of every public constant value from Definitions.Constants, taken once at
        /// construction. GetOrCreateVariantResults walks it in this order and passes each value to
        /// Calculation as a result name.
        /// </summary>
        private readonly string[] _valuesOfConstantNames = Definitions.Constants.GetAllPublicConstantValues().ToArray();

        /// <summary>
        /// Shared singleton that decides which variant changes a demo installation permits and
        /// which members a new variant is preset with in demo mode.
        /// </summary>
        private DemoVersionProvider _demoVersionProvider = DemoVersionProvider.Instance;
        /// <summary>
        /// Null until CreateProjectStoreProviderInstance runs, and every Save and Load goes through
        /// it. Calling a saving method earlier raises a NullReferenceException, which the methods
        /// with a try block log and swallow.
        /// </summary>
        private ProjectStoreProvider _projectStoreProvider;
        /// <summary>
        /// Holds the in-memory project, its variants and the per-variant result cache. Its Project
        /// is replaced by SetProject in LoadProject and by the setter in UpdateProject.
        /// </summary>
        private StateProvider _stateProvider = new StateProvider();


        /// <summary>
        /// Stamps creation and update time and gives the variant the next Id, the highest existing
        /// Id plus one: with Ids 1, 3 and 6 stored, the new Id is 7. It then adds the variant and
        /// saves the whole project. A failure at any step is only logged, so the caller cannot tell
        /// from this method whether the variant was added.
        /// </summary>
        public void AddVariant(Variante neu)
        {
            try
            {
                neu.Created = neu.Updated = DateTime.Now;
                neu.Id = _stateProvider.MaxIdOfAllVariants() + 1;
                _stateProvider.AddVariantToProject(neu);
                // Save writes the complete project, not just the added variant.
                _projectStoreProvider.Save(_stateProvider.Project);
            }
            catch (Exception ex)
            {
                _loggingService.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
            }
        }

        /// <summary>
        /// Computes the machine hourly rate from the variant's StundensatzMaschineData together
        /// with process, shift system, operating mode, interest rate and machine time. Each
        /// intermediate rate is published to the event log under a readable label with this type's
        /// namespace as source, so the calculation can be traced step by step. Returns null when
        /// the variant or its machine data is missing, or after a logged exception.
        /// </summary>
        public double? CalcMaschinenstundensatz(Variante variante)
        {
            try
            {
                var m = variante?.StundensatzMaschineData;
                // Without the machine data record there is nothing to compute, so null is returned
                // instead of throwing.
                if (variante == null || m == null) return default;

                var jahresAbschreibungssatz = variante.StundensatzMaschineData == null
                    ? OrientierungsWerte.JahresAbschreibungssatz(variante.TypeOfSchichtSystem, variante.TypeOfFertigungsverfahren)
                    : variante.StundensatzMaschineData.JahresAbschreibungssatz;
                EventLog.PublishIt("Jahres-Abschreibungssatz", jahresAbschreibungssatz, GetType().Namespace);

                var jahresVerrechnungssatzInstandhaltungReparaturWartung = variante.StundensatzMaschineData == null
                    ? OrientierungsWerte.JahresVerrechnungsSatzInstandhaltungReparaturWartung(variante.TypeOfSchichtSystem)
                    : variante.StundensatzMaschineData.JahresVerrechnungssatz_Inst_Rep_Wartung;
                EventLog.PublishIt("Jahres-Verrechnungssatz (Instandhaltung, Reparatur, Wartung)", jahresVerrechnungssatzInstandhaltungReparaturWartung,
                    GetType().Namespace);

                // The machine type follows from the manufacturing process and feeds both the
                // operator factor and the final formula.
                var typeOfMaschine = Basisdaten.GetTypeOfMaschine(variante.TypeOfFertigungsverfahren);
                var bedienfaktor = OrientierungsWerte.Bedienfaktor(typeOfMaschine, variante.TypeOfMaschinenBedienung);
                EventLog.PublishIt("Bedienfaktor", bedienfaktor, GetType().Namespace);

                var jahresFlaechenKostensatz = variante.StundensatzMaschineData == null
                    ? OrientierungsWerte.JahresflaechenKostensatz(m.TypeOfWerkstattRaeume)
                    : variante.StundensatzMaschineData.JahresflaechenKostensatzWerkstaetten;
                EventLog.PublishIt("Jahres-Flächenkostensatz", jahresFlaechenKostensatz, GetType().Namespace);

                // Available machine hours are derived from the calendar running time per year and
                // the downtime percentage.
                var verfuegbareMaschinenlaufzeit = Zeiten.VerfuegbareMaschinenlaufzeit(variante.KalendarischVerfuegbareMaschinenlaufzeitProJahr,
                    variante.StillstandzeitenProzent);
                // The replacement value is divided by 1000 and passed as int?, so the formula
                // receives it in thousands with any fraction dropped: 250000 becomes 250 and
                // 249999 becomes 249.
                var maschinenstundensatz = Logics.MaschinenStundensatz.MaschinenStundensatz.CalculateIt(
                    (int?) (m.WiederbeschaffungswertDerMaschine / 1000), variante.KalkulatorischerJahreszinssatz, jahresAbschreibungssatz, verfuegbareMaschinenlaufzeit,
                    jahresVerrechnungssatzInstandhaltungReparaturWartung, bedienfaktor, m.GrundflaecheMaschineUndPeriphereAusruestungen,
                    jahresFlaechenKostensatz, typeOfMaschine, m.InstallierteAntriebsLeistung, m.InstallierteHeizleistung, m.EnergiePreisCentProkWh,
                    m.BetriebsstoffKostenanteilProzent);
                EventLog.PublishIt("Maschinenstundensatz", maschinenstundensatz, GetType().Namespace);

                return maschinenstundensatz;
            }
            catch (Exception ex)
            {
                _loggingService.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
                return default;
            }
        }

        /// <summary>
        /// Asks the demo provider whether this variant may be changed, naming the six members that
        /// the demo check looks at. onNotPossible is handed on to the provider for reporting a
        /// refusal.
        /// </summary>
        public bool CheckAgainstDemoVersion(Variante variante, Action<string> onNotPossible)
        {
            // nameof yields the plain member names, for example "Zykluszeit", so renaming a
            // property keeps this list in step at compile time.
            string[] possibleNamesOfDemoMembers =
            {
                nameof(variante.MaterialVerrechnungPreisEuroProKg), nameof(variante.FertigteilMasseGrammProStck), nameof(variante.Zykluszeit),
                nameof(variante.TypeOfFertigungsverfahren), nameof(variante.TypeOfFertigungsToleranzanforderung),
                nameof(variante.TypeOfKonturOberflaechenBeschaffenheit)
            };
            return _demoVersionProvider.IsVariantUpdatePossible(variante, possibleNamesOfDemoMembers, onNotPossible);
        }


        /// <summary>
        /// Validates a variant before it is added. The name must be non-blank and not yet used, and
        /// the tool inputs must pass the Werkzeug's own check. failedInfo carries the localized
        /// reason for the first failing rule and is null or blank when all rules pass.
        /// </summary>
        public bool CommonInputsValid(Variante variante, out string failedInfo)
        {
            failedInfo = default;
            if (string.IsNullOrWhiteSpace(variante?.Name))
            {
                failedInfo = Resources.Varianten_Bezeichnung_fehlt;
                return false;
            }

            // Names are compared case-insensitively via ToLower against every variant in the
            // state, so "Teil A" clashes with a stored "teil a". A variant that is already stored
            // finds itself here.
            if (_stateProvider.Varianten.Count(m => m.Name.ToLower() == variante.Name?.ToLower()) != 0)
            {
                failedInfo = Resources.Varianten_Bezeichnung_existiert_bereits;
                return false;
            }

            // Requires variante.Werkzeug to be set, because a null tool throws here and this
            // method has no try block. The outcome is read from failedInfo, not from a return
            // value.
            InputsAreValidForWerkzeug(variante, out failedInfo);

            return string.IsNullOrWhiteSpace(failedInfo);
        }

        /// <summary>
        /// Builds a new variant from an existing one field by field, gives it the next Id and names
        /// it after the source with the Id appended: "Basis" with new Id 7 becomes "Basis (7)". It
        /// then adds the copy to the project and saves. Nothing is carried into the result cache
        /// for the copy. After a logged failure it returns null.
        /// </summary>
        public Variante CopyVariante(Variante baseVariante)
        {
            try
            {
                var copy = new Variante();
                // The copy's Werkzeug comes from the copy's own
                // CreateOrGetWerkzeugInstanceIfTypeChanged. Only the source's tool type is passed,
                // not the source's tool object.
                copy.Werkzeug = copy.CreateOrGetWerkzeugInstanceIfTypeChanged(baseVariante.GetTypeOfWerkzeug());
                // Machine-rate data is produced by the source's CreateMaschinenstundensatzInstance
                // instead of assigning the source's object.
                copy.StundensatzMaschineData = baseVariante.CreateMaschinenstundensatzInstance(baseVariante);
                // ToList hands over a separate list, not the source's collection object.
                copy.UpdateJahresStueckZahlen(baseVariante.JahresStueckzahlen.ToList());
                copy.ArbeitszeitKostensatz = baseVariante.ArbeitszeitKostensatz;
                copy.Created = copy.Updated = DateTime.Now;
                copy.FaktorWkzKompliziertheit = baseVariante.FaktorWkzKompliziertheit;
                copy.FormKonturkosten = baseVariante.FormKonturkosten;
                // Id must be set before Name, because Name embeds it.
                copy.Id = _stateProvider.MaxIdOfAllVariants() + 1;
                copy.KalendarischVerfuegbareMaschinenlaufzeitProJahr = baseVariante.KalendarischVerfuegbareMaschinenlaufzeitProJahr;
                copy.MaschinenStundensatz = baseVariante.MaschinenStundensatz;
                copy.Name = $"{baseVariante.Name} ({copy.Id})";
                copy.PersonenProMaschine_MaschinenProPerson = baseVariante.PersonenProMaschine_MaschinenProPerson;
                copy.PolymerOhneFesteZusatzstoffe = baseVariante.PolymerOhneFesteZusatzstoffe;
                copy.ProzentAusschuss = baseVariante.ProzentAusschuss;
                copy.StillstandzeitenProzent = baseVariante.StillstandzeitenProzent;
                copy.TechnischErforderlicheMindestfachzahl = baseVariante.TechnischErforderlicheMindestfachzahl;
                copy.TechnischMoeglicheMaximalfachzahl = baseVariante.TechnischMoeglicheMaximalfachzahl;
                copy.TechnischeFachzahlFuerCalculation = baseVariante.TechnischeFachzahlFuerCalculation;
                copy.TypeOfEinspritzdruckBereich = baseVariante.TypeOfEinspritzdruckBereich;
                copy.TypeOfFertigungsToleranzanforderung = baseVariante.TypeOfFertigungsToleranzanforderung;
                copy.TypeOfFertigungsverfahren = baseVariante.TypeOfFertigungsverfahren;
                copy.TypeOfHaerteZustandWkzKonturteile = baseVariante.TypeOfHaerteZustandWkzKonturteile;
                copy.TypeOfMaschinenstundensatz = baseVariante.TypeOfMaschinenstundensatz;
                copy.TypeOfKonturOberflaechenBeschaffenheit = baseVariante.TypeOfKonturOberflaechenBeschaffenheit;
                copy.TypeOfMaschinenBedienung = baseVariante.TypeOfMaschinenBedienung;
                copy.TypeOfPressdruckBereich = baseVariante.TypeOfPressdruckBereich;
                copy.TypeOfRitzhaerteNachMohs = baseVariante.TypeOfRitzhaerteNachMohs;
                copy.TypeOfSchichtSystem = baseVariante.TypeOfSchichtSystem;
                copy.WerkzeugkostenMaximalfachzahl = baseVariante.WerkzeugkostenMaximalfachzahl;
                copy.WerkzeugkostenMindestfachzahl = baseVariante.WerkzeugkostenMindestfachzahl;
                copy.WerkzeugKostenFürKalkulation = baseVariante.WerkzeugKostenFürKalkulation;
                copy.Zykluszeit = baseVariante.Zykluszeit;
                copy.FertigteilMasseGrammProStck = baseVariante.FertigteilMasseGrammProStck;
                copy.MaterialVerrechnungPreisEuroProKg = baseVariante.MaterialVerrechnungPreisEuroProKg;
                copy.MaterialverlustZuschlag = baseVariante.MaterialverlustZuschlag;
                copy.AngussAbfallZuschlag = baseVariante.AngussAbfallZuschlag;
                copy.TypeOfAngussAnschnitt = baseVariante.TypeOfAngussAnschnitt;
                copy.VariantBrushHexString = baseVariante.VariantBrushHexString;
                copy.QualitaetsSicherungZuschlagsSatz = baseVariante.QualitaetsSicherungZuschlagsSatz;
                copy.GemeinkostenZuschlagsFaktorArbeitszeitKosten = baseVariante.GemeinkostenZuschlagsFaktorArbeitszeitKosten;
                copy.StueckzahlFuerWkzAbschreibung = baseVariante.StueckzahlFuerWkzAbschreibung;
                copy.LosGroessenFertigung = baseVariante.LosGroessenFertigung;
                copy.SelbstkostenRentabilitaetsrate = baseVariante.SelbstkostenRentabilitaetsrate;
                copy.RuestzeitUmstellungFertLose = baseVariante.RuestzeitUmstellungFertLose;
                copy.KalkulatorischerJahreszinssatz = baseVariante.KalkulatorischerJahreszinssatz;
                copy.VerschleissStandzahl = baseVariante.VerschleissStandzahl;

                // The copy is added only after all fields are set, and then the whole project is
                // saved.
                _stateProvider.AddVariantToProject(copy);
                _projectStoreProvider.Save(_stateProvider.Project);
                return copy;
            }
            catch (Exception ex)
            {
                _loggingService.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
                return default;
            }
        }


        /// <summary>
        /// Creates a variant with timestamps, the next Id and a localized default name such as
        /// "Variante - 5", but does not store it. Storing is left to onSetAndSaveIt, and a method
        /// such as SetAndSaveIt fits that callback. Without a callback the variant is returned
        /// unsaved and not listed in the project.
        /// </summary>
        public Variante CreateAndSaveNewEmptyVariant(Action<Variante> onSetAndSaveIt)
        {
            try
            {
                var result = new Variante();
                // In a demo installation the provider presets members. Its returned object
                // replaces the local one, so the stamps below are applied to whatever it returns.
                result = _demoVersionProvider.SetMembersIfDemoVersion(result);
                result.Created = result.Updated = DateTime.Now;
                result.Id = _stateProvider.MaxIdOfAllVariants() + 1;
                result.Name = $"{Resources.Variante} - {result.Id}";
                // An exception thrown by the callback is also caught below, and null is then
                // returned even if the callback already saved the variant.
                onSetAndSaveIt?.Invoke(result);

                return result;
            }
            catch (Exception ex)
            {
                _loggingService.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
                return default;
            }
        }


        /// <summary>
        /// Must be called with the project file path before LoadProject or any saving method.
        /// Calling it again replaces the store, so later saves go to the new path.
        /// </summary>
        public void CreateProjectStoreProviderInstance(string filePath)
        {
                _projectStoreProvider = new ProjectStoreProvider(filePath);
        }

        /// <summary>
        /// Delegates to the store's static helper, so it works even before a store instance exists.
        /// </summary>
        public void DeleteFileIfExists(string filePath)
        {
            ProjectStoreProvider.DeleteFileIfExists(_loggingService, filePath);
        }


        /// <summary>
        /// Removes the variant from the in-memory project and then saves. If the removal throws,
        /// nothing is saved, and the error is only logged.
        /// </summary>
        public void DeleteVariante(Variante variante)
        {
            try
            {
                _stateProvider.DeleteVariante(variante);
                _projectStoreProvider.Save(_stateProvider.Project);
            }
            catch (Exception ex)
            {
                _loggingService.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
            }
        }

        /// <summary>
        /// Returns every stored variant whose name differs from the given one, ignoring case. When
        /// the given name is blank, all variants are returned. There is no try block, so a null
        /// variante throws.
        /// </summary>
        public List<Variante> GetAllAnotherVariants(Variante variante)
        {
            return _stateProvider.Varianten.Where(m =>
                    string.IsNullOrWhiteSpace(variante.Name) ||
                    m.Name.ToLower() != variante.Name.ToLower())
                .ToList();
        }


        /// <summary>
        /// Returns the guide value for Angußabfall-Zuschlag. With forceRecalculate it is computed
        /// afresh and written into the result cache. Otherwise only the cached result is read, and
        /// null comes back when none exists. ValueVon must hold a boxed double, because any other
        /// boxed type makes the as-cast yield null.
        /// </summary>
        public double? GetAngussAbfallzuschlag_Orientierung(Variante variante, bool forceRecalculate)
        {
            try
            {
                // A fresh Result is filled by reference on the recalculation path. On the cached
                // path it is replaced by the lookup.
                var result = new Result();
                if (forceRecalculate)
                {
                    CalculationOrientierungswerte(variante, "Angußabfall-Zuschlag", ref result);
                    _stateProvider.InsertOrUpdateResult(variante.Name, result);
                }
                else
                    result = _stateProvider.GetResult(variante.Name, "Angußabfall-Zuschlag");

                return result?.ValueVon as double?;
            }
            catch (Exception ex)
            {
                _loggingService.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
                return default;
            }
        }


        /// <summary>
        /// Cache-only read. Unlike the methods with forceRecalculate, this never calculates, so it
        /// returns null until some other call has stored the value.
        /// </summary>
        public double? GetFertigungsKostenZuschlagsFaktor_Orientierung(Variante variante)
        {
            return _stateProvider.GetResult(variante.Name, "Fertigungskosten-Zuschlagsfaktor")?.ValueVon as double?;
        }

        /// <summary>
        /// Same cache-or-recalculate pattern, returning an int?. For a missing tool or an
        /// EinfachWerkzeug the calculation leaves the Result empty, so null is returned.
        /// </summary>
        public int? GetFormkonturKosten_Orientierung(Variante variante, bool forceRecalculate)
        {
            try
            {
                var result = new Result();
                if (forceRecalculate)
                {
                    CalculationOrientierungswerte(variante, "Formkontur-Kosten", ref result);
                    _stateProvider.InsertOrUpdateResult(variante.Name, result);
                }
                else
                    result = _stateProvider.GetResult(variante.Name, "Formkontur-Kosten");

                return result?.ValueVon as int?;
            }
            catch (Exception ex)
            {
                _loggingService.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
                return default;
            }
        }

        /// <summary>
        /// Cache-only read of the depreciation-rate guide value. It returns null if the value was
        /// never stored or is not a boxed double.
        /// </summary>
        public double? GetJahresAbschreibungssatz_Orientierung(Variante variante)
        {
            return _stateProvider.GetResult(variante.Name, "Jahresabschreibungssatz")?.ValueVon as double?;
        }

        /// <summary>
        /// Cache-only read of the maintenance, repair and servicing rate guide value. The lookup
        /// key must match the name used in CalculationOrientierungswerte exactly.
        /// </summary>
        public double? GetJahresVerrechnungssatz_Inst_Rep_Wartung_Orientierung(Variante variante)
        {
            return _stateProvider.GetResult(variante.Name, "Jahresverrechnungssatz (Instandhaltung, Reparatur, Wartung)")?.ValueVon as double?;
        }

        /// <summary>
        /// Cache-only read of the material-loss surcharge guide value. Without a stored result it
        /// returns null.
        /// </summary>
        public double? GetMaterialVerlustzuschlag_Orientierung(Variante variante)
        {
            return _stateProvider.GetResult(variante.Name, "Materialverlust-Zuschlag")?.ValueVon as double?;
        }

        /// <summary>
        /// Recalculates every result name from the constant list and stores the outcome. Existing
        /// entries are refilled and updated, and missing ones are created and inserted. Finally it
        /// returns the variant's stored results that carry values. A name Calculation does not
        /// handle yields null, and that null is what is updated or inserted.
        /// </summary>
        public List<Result> GetOrCreateVariantResults(Variante variante)
        {
            try
            {
                // Order matters. QS-StückKosten reads the cached Material- and
                // Fertigungs-Stückkosten results, so if those names come later in this list it
                // sees the values from an earlier run, or computes them on demand when none are
                // cached.
                foreach (var nameOfResult in _valuesOfConstantNames)
                {
                    var result = _stateProvider.GetResult(variante.Name, nameOfResult);
                    if (result != null)
                    {
                        // The existing Result object is refilled in place. Fields the calculation
                        // does not set, such as ValueBis for the derived results, keep their
                        // earlier values.
                        result = UpdateResult(variante, nameOfResult, result);
                        _stateProvider.UpdateResult(variante.Name, nameOfResult, result);
                    }
                    else
                    {
                        result = CreateResult(variante, nameOfResult);
                        _stateProvider.InsertResult(variante.Name, nameOfResult, result);
                    }
                }

                return _stateProvider.GetAllResultsWithValues(variante.Name);
            }
            catch (Exception ex)
            {
                _loggingService.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
                return default;
            }
        }

        /// <summary>
        /// Quality-assurance surcharge rate, chosen from the tolerance requirement, using the same
        /// cache-or-recalculate pattern with a double? result.
        /// </summary>
        public double? GetQualitaetsSicherungZuschlagsSatz_Orientierung(Variante variante, bool forceRecalculate)
        {
            try
            {
                var result = new Result();
                if (forceRecalculate)
                {
                    CalculationOrientierungswerte(variante, "Qualitäts-Sicherungs-Zuschlagssatz", ref result);
                    _stateProvider.InsertOrUpdateResult(variante.Name, result);
                }
                else
                    result = _stateProvider.GetResult(variante.Name, "Qualitäts-Sicherungs-Zuschlagssatz");

                return result?.ValueVon as double?;
            }
            catch (Exception ex)
            {
                _loggingService.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
                return default;
            }
        }

        /// <summary>
        /// Returns the downtime-percentage guide range as (von, bis). Each bound is rebuilt from
        /// its text form using the stored TypeOfValue and then cast with as int?.
        /// </summary>
        public Tuple<int?, int?> GetStillstandzeitenProzent_Orientierung(Variante variante, bool forceRecalculate)
        {
            try
            {
                var result = new Result();
                if (forceRecalculate)
                {
                    CalculationOrientierungswerte(variante, "Stillstandzeiten in % (Orientierungswert)", ref result);
                    _stateProvider.InsertOrUpdateResult(variante.Name, result);
                }
                else
                    result = _stateProvider.GetResult(variante.Name, "Stillstandzeiten in % (Orientierungswert)");

                var von = Property.GetValue(result?.TypeOfValue, result?.ValueVon?.ToString()) as int?;
                var bis = Property.GetValue(result?.TypeOfValue, result?.ValueBis?.ToString()) as int?;
                return new Tuple<int?, int?>(von, bis);
            }
            catch (Exception ex)
            {
                _loggingService.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
                return default;
            }
        }

        /// <summary>
        /// Piece count for tool depreciation. On recalculation it multiplies the stored calculation
        /// Fachzahl by the stored VerschleissStandzahl, so both must already be set.
        /// </summary>
        public int? GetStueckzahlFuerWkzAbschreibung_Orientierung(Variante variante, bool forceRecalculate)
        {
            try
            {
                var result = new Result();
                if (forceRecalculate)
                {
                    CalculationOrientierungswerte(variante, "Stückzahl für Werkzeugabschreibung", ref result);
                    _stateProvider.InsertOrUpdateResult(variante.Name, result);
                }
                else
                    result = _stateProvider.GetResult(variante.Name, "Stückzahl für Werkzeugabschreibung");

                return result?.ValueVon as int?;
            }
            catch (Exception ex)
            {
                _loggingService.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
                return default;
            }
        }

        /// <summary>
        /// Estimated wear life. On recalculation, the base life and six reduction factors are
        /// published to the event log before the rounded value is returned.
        /// </summary>
        public int? GetVerschleissStandzahl_Orientierung(Variante variante, bool forceRecalculate)
        {
            try
            {
                var result = new Result();
                if (forceRecalculate)
                {
                    CalculationOrientierungswerte(variante, "Verschleiß-Standzahl (Abschätzung)", ref result);
                    _stateProvider.InsertOrUpdateResult(variante.Name, result);
                }
                else
                    result = _stateProvider.GetResult(variante.Name, "Verschleiß-Standzahl (Abschätzung)");

                return result?.ValueVon as int?;
            }
            catch (Exception ex)
            {
                _loggingService.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
                return default;
            }
        }

        /// <summary>
        /// Tool cost used in the calculation. Calculation's dispatch does not list this name, so it
        /// is computed only here. For a missing tool or an EinfachWerkzeug the result stays empty
        /// and null is returned.
        /// </summary>
        public int? GetWkzKosten_Orientierung(Variante variante, bool forceRecalculate)
        {
            try
            {
                var result = new Result();
                if (forceRecalculate)
                {
                    CalculationOrientierungswerte(variante, "Kalkulations-Werkzeug-Kosten", ref result);
                    _stateProvider.InsertOrUpdateResult(variante.Name, result);
                }
                else
                    result = _stateProvider.GetResult(variante.Name, "Kalkulations-Werkzeug-Kosten");

                return result?.ValueVon as int?;
            }
            catch (Exception ex)
            {
                _loggingService.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
                return default;
            }
        }


        /// <summary>
        /// True once the project holds 10 or more variants: 9 stored variants give false and 10
        /// give true.
        /// </summary>
        public bool IfMaxCountOfVariantsReached(int maxCount)
        {
            if (_stateProvider.Varianten.Count >= 10)
                return true;

            return false;
        }


        /// <summary>
        /// Loads the project from the store and makes it the in-memory state. It returns null and
        /// leaves the state untouched when the store yields no project or an exception occurs.
        /// </summary>
        public DralaLinProject LoadProject()
        {
            try
            {
                var project = _projectStoreProvider.Load((filePath, info) =>
                {
                    // The callback shows a modal Yes/No dialog whose resource text asks whether
                    // the file should be deleted. No is preselected, and the callback returns true
                    // only when the user picks Yes.
                    var dialogResult = MessageBox.Show(Resources.Fehler_beim_Laden__Soll_die_Datei_gelöscht_werden_, Resources.Fehler,
                        System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Hand, System.Windows.MessageBoxResult.No);
                    return dialogResult == System.Windows.MessageBoxResult.Yes;
                });
                // A null project leaves the current state as it was.
                if (project == null)
                    return default;

                _stateProvider.SetProject(project);
                return project;
            }
            catch (Exception ex)
            {
                _loggingService.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
                return default;
            }
        }


        /// <summary>
        /// Adds the variant exactly as given, without setting Id or timestamps, and saves. Unlike
        /// most saving methods it has no try block, so errors reach the caller.
        /// </summary>
        public void SetAndSaveIt(Variante newVariant)
        {
            _stateProvider.AddVariantToProject(newVariant);
            _projectStoreProvider.Save(_stateProvider.Project);
        }


        /// <summary>
        /// Moves the project's Updated stamp forward to the newest change among its variants and
        /// saves only when the stamp actually moved. With the project at 10:00 and the newest
        /// variant at 10:05, the stamp becomes 10:05 and the project is saved; a newest variant at
        /// 09:55 leaves it untouched. The stamp never moves backwards here.
        /// </summary>
        public void SetUpdateTimestampOfProject()
        {
            try
            {
                var project = _stateProvider.Project;
                var lastChanged = project.GetLastChangedOfVariants();
                if (lastChanged != null && project.Updated < lastChanged)
                {
                    project.Updated = lastChanged.Value;
                    _projectStoreProvider.Save(project);
                }
            }
            catch (Exception ex)
            {
                _loggingService.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
            }
        }


        /// <summary>
        /// Adjusts a variant when its tool type is chosen or cleared. A null type removes the tool
        /// and resets the three Fachzahl fields and both tool-cost fields. Otherwise the variant
        /// supplies the tool for the new type and invokes the given callback with the einfachWkz
        /// flag.
        /// </summary>
        public void TypeOfWerkzeugChanged(Variante variante, ETypeOfWerkzeug? typeOfWerkzeug)
        {
            try
            {
                if (!typeOfWerkzeug.HasValue)
                {
                    variante.Werkzeug = default;
                    variante.TechnischeFachzahlFuerCalculation = default;
                    variante.TechnischErforderlicheMindestfachzahl = default;
                    variante.TechnischMoeglicheMaximalfachzahl = default;
                    variante.WerkzeugkostenMaximalfachzahl = default;
                    variante.WerkzeugkostenMindestfachzahl = default;
                    return;
                }

                variante.Werkzeug = variante.CreateOrGetWerkzeugInstanceIfTypeChanged(typeOfWerkzeug, einfachWkz =>
                {
                    // For a single tool all three Fachzahl values are set to 1. Otherwise only the
                    // calculation Fachzahl is cleared, and the required minimum and possible
                    // maximum keep their values.
                    if (einfachWkz)
                        variante.TechnischeFachzahlFuerCalculation = variante.TechnischErforderlicheMindestfachzahl =
                            variante.TechnischMoeglicheMaximalfachzahl = 1;
                    else
                        variante.TechnischeFachzahlFuerCalculation = default;

                    // Tool costs for the minimum and maximum Fachzahl are cleared in both
                    // branches.
                    variante.WerkzeugkostenMaximalfachzahl = variante.WerkzeugkostenMindestfachzahl = default;
                });
            }
            catch (Exception ex)
            {
                _loggingService.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
            }
        }

        /// <summary>
        /// Stamps the project, saves it and only then makes it the in-memory project. A failed save
        /// propagates, as there is no try block, and leaves the previous project in the state.
        /// </summary>
        public void UpdateProject(DralaLinProject project)
        {
            project.Updated = DateTime.Now;
            _projectStoreProvider.Save(project);
            _stateProvider.Project = project;
        }


        /// <summary>
        /// Applies edited values to the stored variant with the same Id and saves the project. The
        /// stored object is updated in place, so other holders of that reference see the change.
        /// When the demo check refuses, the stored variant is returned unchanged and nothing is
        /// saved. Any failure is logged and gives null.
        /// </summary>
        public Variante UpdateVariantDataAndSaveIt(Variante updatedVariante, string[] possibleNamesOfDemoMembers, Action<string> onDemoInfo)
        {
            try
            {
                // The demo check runs first. If it refuses, the lookup still runs, so the caller
                // gets the stored, unchanged variant back.
                var canBeUpdated = _demoVersionProvider.IsVariantUpdatePossible(updatedVariante, possibleNamesOfDemoMembers, onDemoInfo);

                var varianteForUpdate = _stateProvider.GetVarianteById(updatedVariante.Id);
                if (!canBeUpdated)
                    return varianteForUpdate;

                varianteForUpdate = _stateProvider.GetVarianteById(updatedVariante.Id);
                varianteForUpdate.ArbeitszeitKostensatz = updatedVariante.ArbeitszeitKostensatz;
                varianteForUpdate.FaktorWkzKompliziertheit = updatedVariante.FaktorWkzKompliziertheit;
                varianteForUpdate.FormKonturkosten = updatedVariante.FormKonturkosten;
                varianteForUpdate.KalendarischVerfuegbareMaschinenlaufzeitProJahr = updatedVariante.KalendarischVerfuegbareMaschinenlaufzeitProJahr;
                varianteForUpdate.MaschinenStundensatz = updatedVariante.MaschinenStundensatz;
                varianteForUpdate.Name = updatedVariante.Name;
                varianteForUpdate.PersonenProMaschine_MaschinenProPerson = updatedVariante.PersonenProMaschine_MaschinenProPerson;
                varianteForUpdate.PolymerOhneFesteZusatzstoffe = updatedVariante.PolymerOhneFesteZusatzstoffe;
                varianteForUpdate.ProzentAusschuss = updatedVariante.ProzentAusschuss;
                varianteForUpdate.StillstandzeitenProzent = updatedVariante.StillstandzeitenProzent;
                varianteForUpdate.TechnischErforderlicheMindestfachzahl = updatedVariante.TechnischErforderlicheMindestfachzahl;
                varianteForUpdate.TechnischMoeglicheMaximalfachzahl = updatedVariante.TechnischMoeglicheMaximalfachzahl;
                varianteForUpdate.TechnischeFachzahlFuerCalculation = updatedVariante.TechnischeFachzahlFuerCalculation;
                varianteForUpdate.TypeOfEinspritzdruckBereich = updatedVariante.TypeOfEinspritzdruckBereich;
                varianteForUpdate.TypeOfFertigungsToleranzanforderung = updatedVariante.TypeOfFertigungsToleranzanforderung;
                varianteForUpdate.TypeOfFertigungsverfahren = updatedVariante.TypeOfFertigungsverfahren;
                varianteForUpdate.TypeOfMaschinenstundensatz = updatedVariante.TypeOfMaschinenstundensatz;
                varianteForUpdate.TypeOfHaerteZustandWkzKonturteile = updatedVariante.TypeOfHaerteZustandWkzKonturteile;
                varianteForUpdate.TypeOfKonturOberflaechenBeschaffenheit = updatedVariante.TypeOfKonturOberflaechenBeschaffenheit;
                varianteForUpdate.TypeOfMaschinenBedienung = updatedVariante.TypeOfMaschinenBedienung;
                varianteForUpdate.TypeOfPressdruckBereich = updatedVariante.TypeOfPressdruckBereich;
                // Scratch hardness is dropped when the polymer has no solid additives, as decided
                // by GetTypeOfRitzhaerteNachMohs.
                varianteForUpdate.TypeOfRitzhaerteNachMohs = GetTypeOfRitzhaerteNachMohs(updatedVariante);
                varianteForUpdate.TypeOfSchichtSystem = updatedVariante.TypeOfSchichtSystem;
                // This stamp is what SetUpdateTimestampOfProject later carries up to the project.
                varianteForUpdate.Updated = DateTime.Now;
                varianteForUpdate.FertigteilMasseGrammProStck = updatedVariante.FertigteilMasseGrammProStck;
                varianteForUpdate.MaterialVerrechnungPreisEuroProKg = updatedVariante.MaterialVerrechnungPreisEuroProKg;
                varianteForUpdate.AngussAbfallZuschlag = updatedVariante.AngussAbfallZuschlag;
                // For a single tool, GetWerkzeugkostenMinMax forces both cost values to the
                // minimum-Fachzahl cost.
                GetWerkzeugkostenMinMax(updatedVariante, out var wkzKostenMindestfachzahl, out var wkzKostenMaximalfachzahl);
                varianteForUpdate.WerkzeugkostenMindestfachzahl = wkzKostenMindestfachzahl;
                varianteForUpdate.WerkzeugkostenMaximalfachzahl = wkzKostenMaximalfachzahl;
                varianteForUpdate.WerkzeugKostenFürKalkulation = updatedVariante.WerkzeugKostenFürKalkulation;
                varianteForUpdate.Zykluszeit = updatedVariante.Zykluszeit;
                varianteForUpdate.MaterialverlustZuschlag = updatedVariante.MaterialverlustZuschlag;
                varianteForUpdate.GemeinkostenZuschlagsFaktorArbeitszeitKosten = updatedVariante.GemeinkostenZuschlagsFaktorArbeitszeitKosten;
                varianteForUpdate.QualitaetsSicherungZuschlagsSatz = updatedVariante.QualitaetsSicherungZuschlagsSatz;
                varianteForUpdate.TypeOfAngussAnschnitt = updatedVariante.TypeOfAngussAnschnitt;
                // Annual quantities, tool data and machine-rate data are merged through the
                // variant's update methods instead of plain assignment.
                varianteForUpdate.UpdateJahresStueckZahlen(updatedVariante.JahresStueckzahlen.ToList());
                varianteForUpdate.UpdateWerkzeugData(updatedVariante.Werkzeug);
                varianteForUpdate.UpdateMaschinenstundensatzData(updatedVariante.StundensatzMaschineData);
                varianteForUpdate.VariantBrushHexString = updatedVariante.VariantBrushHexString;
                varianteForUpdate.StueckzahlFuerWkzAbschreibung = updatedVariante.StueckzahlFuerWkzAbschreibung;
                varianteForUpdate.LosGroessenFertigung = updatedVariante.LosGroessenFertigung;
                varianteForUpdate.SelbstkostenRentabilitaetsrate = updatedVariante.SelbstkostenRentabilitaetsrate;
                varianteForUpdate.RuestzeitUmstellungFertLose = updatedVariante.RuestzeitUmstellungFertLose;
                varianteForUpdate.KalkulatorischerJahreszinssatz = updatedVariante.KalkulatorischerJahreszinssatz;
                varianteForUpdate.VerschleissStandzahl = updatedVariante.VerschleissStandzahl;

                // Saves the whole project, which holds the updated object.
                _projectStoreProvider.Save(_stateProvider.Project);
                return varianteForUpdate;
            }
            catch (Exception ex)
            {
                _loggingService.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
                return default;
            }
        }


        /// <summary>
        /// Validates only the tool inputs. A null variant returns false with failedInfo null. A
        /// MehrfachWerkzeugPaarweise additionally needs an even calculation Fachzahl: 4 passes,
        /// while 3 fails with a localized message. The even check runs only after the tool's own
        /// check passed, so at most one message is returned.
        /// </summary>
        public bool WerkzeugInputsAreValid(Variante variante, out string failedInfo)
        {
            failedInfo = default;
            if (variante == null) return false;

            InputsAreValidForWerkzeug(variante, out failedInfo);
            if (string.IsNullOrWhiteSpace(failedInfo) && variante.Werkzeug is MehrfachWerkzeugPaarweise &&
                variante.TechnischeFachzahlFuerCalculation % 2 != 0)
                failedInfo = Resources.Die_gewählte_Fachzhal_muss_durch_2_teilbar_sein_;

            return string.IsNullOrWhiteSpace(failedInfo);
        }

        /// <summary>
        /// Routes a result name to the group that computes it and reports whether the name was
        /// handled. Names in the first group are derived from variant data, and those in the second
        /// are guide values. Any other name returns false and leaves result untouched. Matching is
        /// on exact German strings, so "Verschleiss-Stückzahl" and "Verschleiß-Standzahl" are
        /// different entries.
        /// </summary>
        private bool Calculation(Variante variante, string nameOfResult, ref Result result)
        {
            try
            {
                switch (nameOfResult)
                {
                    case "berechnete jährlich verfügbare Maschinenlaufzeit":
                    case "Verschleiss-Stückzahl":
                    case "optimale Fachzahl":
                    case "verschleißbedingte Fachzahl":
                    case "fertigungsbedingte Fachzahl":
                    case "wirtschaftliche Fachzahl":
                    case "Maschinenbelegungszeiten":
                    case "wirtschaftliche Losgröße":
                    case "Material-StückKosten":
                    case "Werkzeug-Stückkosten":
                    case "QS-StückKosten":
                    case "Fertigungs-Stückkosten":
                    case "Gesamt-Werkzeugbedarf der Serie":
                        return CalculationResults(variante, nameOfResult, ref result);

                    case "Formkontur-Kosten":
                    case "Materialverlust-Zuschlag":
                    case "Angußabfall-Zuschlag":
                    case "jährlich verfügbare Maschinenlaufzeit (Orientierungswert)":
                    case "Stillstandzeiten in % (Orientierungswert)":
                    case "Stückzahl für Werkzeugabschreibung":
                    case "Verschleiß-Standzahl (Abschätzung)":
                    case "Qualitäts-Sicherungs-Zuschlagssatz":
                    case "Fertigungskosten-Zuschlagsfaktor":
                    case "Jahresverrechnungssatz (Instandhaltung, Reparatur, Wartung)":
                    case "Jahresabschreibungssatz":
                        return CalculationOrientierungswerte(variante, nameOfResult, ref result);
                    default:
                        return false;
                }
            }
            catch (Exception ex)
            {
                _loggingService.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Fills result with a guide value: Name, Unit, TypeOfValue and a von/bis range, where a
        /// single value sets both bounds equal. It returns true for every listed name, even when a
        /// tool case leaves result unfilled. It returns false for unknown names or after a logged
        /// exception.
        /// </summary>
        private bool CalculationOrientierungswerte(Variante variante, string nameOfResult, ref Result result)
        {
            try
            {
                switch (nameOfResult)
                {
                    // Range of usable machine hours: the calendar hours times the utilisation
                    // factors in Key and Value. For example, 8000 h with 0.80 and 0.90 gives 6400
                    // to 7200 h. If a product is null, the is-double pattern fails and that bound
                    // becomes null.
                    case "jährlich verfügbare Maschinenlaufzeit (Orientierungswert)":
                        var jahresMaschinenlaufzeit = variante.KalendarischVerfuegbareMaschinenlaufzeitProJahr;
                        var zeitauslastungsgrad = OrientierungsWerte.Zeitauslastungsgrad(variante.TypeOfFertigungsverfahren);

                        result.Name = nameOfResult;
                        result.Unit = "h";
                        result.TypeOfValue = typeof(int?);
                        result.ValueVon = jahresMaschinenlaufzeit * zeitauslastungsgrad.Key is double von ? (int?)Math.Round(von) : null;
                        result.ValueBis = jahresMaschinenlaufzeit * zeitauslastungsgrad.Value is double bis ? (int?)Math.Round(bis) : null;
                        break;

                    // Wear life estimate: a base life for the process combined with six reduction
                    // factors, which are logged together with five decimals each.
                    case "Verschleiß-Standzahl (Abschätzung)":
                        var bezugsstandzahl = Verschleiss.BezugsStandzahl(variante.TypeOfFertigungsverfahren);
                        EventLog.PublishIt("Bezugsstandzahl", bezugsstandzahl, GetType().Namespace);

                        var faktorWkzKompliziertheit = variante.FaktorWkzKompliziertheit;
                        var faktorDruck = OrientierungsWerte.VerschleissStandZahl_FaktorMechanischeWkzBeanspruchung(variante.GetTypeOfDruckWert(),
                            variante.GetDruckWert());
                        var faktorWiderstand =
                            OrientierungsWerte.VerschleissStandZahl_FaktorVerschleissWiderstand(variante.TypeOfHaerteZustandWkzKonturteile);
                        var faktorOberflaechenBeschaffenheit =
                            OrientierungsWerte.VerschleissStandZahl_FaktorKonturoberflaechenBeschaffenheit(variante
                                .TypeOfKonturOberflaechenBeschaffenheit);
                        var faktorToleranzAnforderung =
                            OrientierungsWerte.VerschleissStandZahl_FertigungsToleranzAnforderungen(variante.TypeOfFertigungsToleranzanforderung);
                        var verschleissabminderungFaktorMohs = Verschleiss.AbrasionsverschleissFaktor_NachMohs(variante);

                        EventLog.PublishIt("Abminderungsfaktoren (a1... a6)", $"{faktorWkzKompliziertheit:N5}; {faktorDruck:N5}; " +
                                                                              $"{faktorWiderstand:N5}; {faktorOberflaechenBeschaffenheit:N5}; " +
                                                                              $"{faktorToleranzAnforderung:N5}; {verschleissabminderungFaktorMohs:N5}",
                            GetType().Namespace);

                        // The rounding setting is turned into a power of ten, so 3 becomes 1000,
                        // and that number is passed to Mathematic.Round with the raw value.
                        var roundingStandzahl = (int) UserSettingsProvider.GetValue<int>("RundungVerschleissStandzahl");
                        var standzahl = OrientierungsWerte.VerschleissStandzahl(bezugsstandzahl, faktorWkzKompliziertheit,
                            faktorDruck, faktorWiderstand, faktorOberflaechenBeschaffenheit, faktorToleranzAnforderung,
                            verschleissabminderungFaktorMohs);
                        standzahl = Mathematic.Round(standzahl, (int) Math.Pow(10, roundingStandzahl));
                        EventLog.PublishIt("Verschleiß-Standzahl (Orientierung)", standzahl, GetType().Namespace);

                        result.Name = nameOfResult;
                        result.Unit = string.Empty;
                        result.TypeOfValue = typeof(int?);
                        result.ValueVon = standzahl;
                        result.ValueBis = standzahl;
                        break;

                    // The downtime range is the complement of utilisation with the bounds swapped:
                    // von comes from Value and bis from Key. For example, Key 0.80 and Value 0.90
                    // give 10 % to 20 %.
                    case "Stillstandzeiten in % (Orientierungswert)":
                        var auslastungsgrad = OrientierungsWerte.Zeitauslastungsgrad(variante.TypeOfFertigungsverfahren);

                        result.Name = nameOfResult;
                        result.Unit = "%";
                        result.TypeOfValue = typeof(int?);
                        result.ValueVon = 100 * (1d - auslastungsgrad.Value) is double prozentVon ? (int?)Math.Round(prozentVon) : null;
                        result.ValueBis = 100 * (1d - auslastungsgrad.Key) is double prozentBis ? (int?)Math.Round(prozentBis) : null;
                        break;

                    // Uses the stored Fachzahl and stored VerschleissStandzahl, not freshly
                    // computed ones. For example, Fachzahl 4 times Standzahl 250000 gives 1000000
                    // before rounding.
                    case "Stückzahl für Werkzeugabschreibung":
                        var technischeFachzahl = variante.TechnischeFachzahlFuerCalculation;
                        var standzahl2 = variante.VerschleissStandzahl;
                        var roundingStueckzahl = (int) UserSettingsProvider.GetValue<int>("RundungStueckzahlWkzAbschreibung");

                        var stueckzahl = technischeFachzahl * standzahl2;
                        stueckzahl = Mathematic.Round(stueckzahl, (int) Math.Pow(10, roundingStueckzahl));
                        EventLog.PublishIt("Stückzahl für Werkzeug-Abschreibung (gerundet)", stueckzahl, GetType().Namespace);

                        result.Name = nameOfResult;
                        result.Unit = string.Empty;
                        result.TypeOfValue = typeof(int?);
                        result.ValueVon = stueckzahl;
                        result.ValueBis = stueckzahl;
                        break;

                    // The factor takes no input from the variant.
                    case "Fertigungskosten-Zuschlagsfaktor":
                        var fertigungskostenZuschlagsFaktor = OrientierungsWerte.FertigungsKostenZuschlagsFaktor();

                        result.Name = nameOfResult;
                        result.Unit = string.Empty;
                        result.TypeOfValue = typeof(double?);
                        result.ValueVon = fertigungskostenZuschlagsFaktor;
                        result.ValueBis = fertigungskostenZuschlagsFaktor;
                        break;

                    // Only tools other than EinfachWerkzeug get contour costs. For a missing tool
                    // or an EinfachWerkzeug, result stays as it was and true is still returned.
                    case "Formkontur-Kosten":
                        if (variante?.Werkzeug != null && !(variante.Werkzeug is EinfachWerkzeug))
                        {
                            var calc = new WerkzeugKosten(variante.Werkzeug, variante.WerkzeugkostenMindestfachzahl,
                                variante.WerkzeugkostenMaximalfachzahl).CalcFormkonturKostenMehrfachWerkzeug_MitMinUndMaxKosten();

                            var rounding = (int) UserSettingsProvider.GetValue<int>("RundungFormkonturkosten");
                            calc = Mathematic.Round(calc, (int) Math.Pow(10, rounding));
                            EventLog.PublishIt("Formkonturkosten (gerundet)", calc, GetType().Namespace);

                            result.Name = nameOfResult;
                            result.Unit = string.Empty;
                            result.TypeOfValue = typeof(int?);
                            result.ValueVon = calc;
                            result.ValueBis = calc;
                        }

                        break;

                    // Acquisition cost of the tool. A base cost is built from the cost at the
                    // maximum Fachzahl, the tool's technically possible maximum and the contour
                    // costs. GetAnschaffungsKosten then combines it with the calculation Fachzahl,
                    // and the sum is rounded by the RundungWerkzeugkosten setting.
                    case "Kalkulations-Werkzeug-Kosten":
                        if (variante?.Werkzeug != null && !(variante.Werkzeug is EinfachWerkzeug))
                        {
                            var wkzKosten = variante.FormKonturkosten;

                            var schwellFachzahl = variante.Werkzeug?.TechnischMoeglicheMaximalFachzahl;
                            var grundKosten =
                                WerkzeugKosten.GetGrundKosten(variante.WerkzeugkostenMaximalfachzahl, schwellFachzahl, wkzKosten);
                            var kalkulationsFachzahl = variante.TechnischeFachzahlFuerCalculation;
                            var anschaffungsKosten = WerkzeugKosten.GetAnschaffungsKosten(grundKosten, kalkulationsFachzahl, wkzKosten);

                            var rounding = (int) UserSettingsProvider.GetValue<int>("RundungWerkzeugkosten");
                            anschaffungsKosten = Mathematic.Round(anschaffungsKosten, (int) Math.Pow(10, rounding));
                            EventLog.PublishIt("Wkz-Anschaffungs-/-Kalkulations-Kosten (gerundet)", anschaffungsKosten,
                                GetType().Namespace);

                            result.Name = nameOfResult;
                            result.Unit = string.Empty;
                            result.TypeOfValue = typeof(int?);
                            result.ValueVon = anschaffungsKosten;
                            result.ValueBis = anschaffungsKosten;
                        }

                        break;

                    // Depends on process, gate type and part mass, so changing any of these calls
                    // for a recalculation.
                    case "Angußabfall-Zuschlag":
                        var angussAbfallZuschlag = OrientierungsWerte.AngussAbfallZuschlag(variante.TypeOfFertigungsverfahren,
                            variante.TypeOfAngussAnschnitt, variante.FertigteilMasseGrammProStck);

                        result.Name = nameOfResult;
                        result.Unit = string.Empty;
                        result.TypeOfValue = typeof(double?);
                        result.ValueVon = angussAbfallZuschlag;
                        result.ValueBis = angussAbfallZuschlag;
                        break;

                    // Unit is percent and the rate depends only on the tolerance requirement.
                    case "Qualitäts-Sicherungs-Zuschlagssatz":
                        var qsSatz = OrientierungsWerte.QualitaetsSicherungZuschlagsSatz(variante.TypeOfFertigungsToleranzanforderung);

                        result.Name = nameOfResult;
                        result.Unit = "%";
                        result.TypeOfValue = typeof(double?);
                        result.ValueVon = qsSatz;
                        result.ValueBis = qsSatz;
                        break;

                    // Depends only on the manufacturing process.
                    case "Materialverlust-Zuschlag":
                        var materialverlustZuschlag = OrientierungsWerte.MaterialverlustZuschlag(variante.TypeOfFertigungsverfahren);

                        result.Name = nameOfResult;
                        result.Unit = string.Empty;
                        result.TypeOfValue = typeof(double?);
                        result.ValueVon = materialverlustZuschlag;
                        result.ValueBis = materialverlustZuschlag;
                        break;

                    // Same lookup that CalcMaschinenstundensatz publishes, driven by shift system
                    // and process.
                    case "Jahresabschreibungssatz":
                        var jahresAbschreibungssatz = OrientierungsWerte.JahresAbschreibungssatz(variante.TypeOfSchichtSystem,
                            variante.TypeOfFertigungsverfahren);

                        result.Name = nameOfResult;
                        result.Unit = string.Empty;
                        result.TypeOfValue = typeof(double?);
                        result.ValueVon = jahresAbschreibungssatz;
                        result.ValueBis = jahresAbschreibungssatz;
                        break;

                    // Depends only on the shift system.
                    case "Jahresverrechnungssatz (Instandhaltung, Reparatur, Wartung)":
                        var jahresVerrechnungsSatz =
                            OrientierungsWerte.JahresVerrechnungsSatzInstandhaltungReparaturWartung(variante.TypeOfSchichtSystem);

                        result.Name = nameOfResult;
                        result.Unit = string.Empty;
                        result.TypeOfValue = typeof(double?);
                        result.ValueVon = jahresVerrechnungsSatz;
                        result.ValueBis = jahresVerrechnungsSatz;
                        break;
                    default:
                        return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                _loggingService.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Fills result for the derived values. Only ValueVon is set, so ValueBis keeps whatever
        /// the Result already held. It returns true for each listed name, including the Fachzahl
        /// group even when FachzahlBerechnungen logs and swallows an error. It returns false for
        /// unknown names or after a logged exception.
        /// </summary>
        private bool CalculationResults(Variante variante, string nameOfResult, ref Result result)
        {
            try
            {
                switch (nameOfResult)
                {
                    // Unlike the guide value, this uses the variant's own downtime percentage
                    // instead of the utilisation factors.
                    case "berechnete jährlich verfügbare Maschinenlaufzeit":
                        var jahresMaschinenlaufzeit = variante.KalendarischVerfuegbareMaschinenlaufzeitProJahr;
                        result.Name = nameOfResult;
                        result.Unit = "h";
                        result.TypeOfValue = typeof(int?);
                        result.ValueVon = Zeiten.VerfuegbareMaschinenlaufzeit(jahresMaschinenlaufzeit, variante.StillstandzeitenProzent);
                        break;

                    // Wear piece count from the calculation Fachzahl and the stored wear life,
                    // stored as long?.
                    case "Verschleiss-Stückzahl":
                        var antainzahl = variante.VerschleissStandzahl;
                        var technischeFachzahl = variante.TechnischeFachzahlFuerCalculation;

                        result.Name = nameOfResult;
                        result.Unit = string.Empty;
                        result.TypeOfValue = typeof(long?);
                        result.ValueVon = Verschleiss.NutzungsbedingteVerschleissStueckzahl(technischeFachzahl, antainzahl);
                        break;

                    // Economic lot size from the available machine hours after downtime, the cycle
                    // time, setup time, profitability rate and interest rate.
                    case "wirtschaftliche Losgröße":
                        var verfuegbareMaschinenlaufzeit = Zeiten.VerfuegbareMaschinenlaufzeit(variante.KalendarischVerfuegbareMaschinenlaufzeitProJahr,
                            variante.StillstandzeitenProzent);
                        var losGroesse = LosGroeszen.GewinnOptimaleLosGroesze(variante.TechnischeFachzahlFuerCalculation, 1,
                            variante.Zykluszeit, variante.RuestzeitUmstellungFertLose, variante.SelbstkostenRentabilitaetsrate,
                            variante.KalkulatorischerJahreszinssatz, verfuegbareMaschinenlaufzeit);

                        result.Name = nameOfResult;
                        result.Unit = string.Empty;
                        result.TypeOfValue = typeof(int?);
                        result.ValueVon = losGroesse;
                        break;

                    // The value is a list, declared as List<int?>, built from cycle time, annual
                    // quantities, reject percentage and Fachzahl.
                    case "Maschinenbelegungszeiten":
                        var belegungszeiten = Zeiten.Maschinenbelegungszeiten(variante.Zykluszeit, variante.JahresStueckzahlen,
                            variante.ProzentAusschuss, variante.TechnischeFachzahlFuerCalculation);
                        result.Name = nameOfResult;
                        result.Unit = "h";
                        result.TypeOfValue = typeof(List<int?>);
                        result.ValueVon = belegungszeiten;
                        break;

                    case "Material-StückKosten":
                        var stueckKosten = MaterialStueckKosten.CalculateIt(variante.FertigteilMasseGrammProStck, variante.AngussAbfallZuschlag,
                            variante.MaterialverlustZuschlag,
                            variante.MaterialVerrechnungPreisEuroProKg, variante.ProzentAusschuss);
                        result.Name = nameOfResult;
                        result.Unit = "€/Stck";
                        result.TypeOfValue = typeof(double?);
                        result.ValueVon = stueckKosten;
                        break;

                    // Depends on two other results. Each is read from the cache and, if absent,
                    // computed through Calculation and stored so later lookups reuse it.
                    case "QS-StückKosten":
                        var materialStueckkosten = _stateProvider.GetResult(variante.Name, "Material-StückKosten");
                        if (materialStueckkosten == null)
                        {
                            materialStueckkosten = new Result();
                            Calculation(variante, "Material-StückKosten", ref materialStueckkosten);
                            _stateProvider.InsertOrUpdateResult(variante.Name, materialStueckkosten);
                        }

                        // The stored value is converted back from its text form with the current
                        // culture, the same culture ToString used to produce that text.
                        var materialkosten =
                            (double?) Property.GetValue(materialStueckkosten?.TypeOfValue, materialStueckkosten?.ValueVon?.ToString(),
                                Thread.CurrentThread.CurrentCulture);

                        var fertigungsStueckkosten = _stateProvider.GetResult(variante.Name, "Fertigungs-Stückkosten");
                        if (fertigungsStueckkosten == null)
                        {
                            fertigungsStueckkosten = new Result();
                            Calculation(variante, "Fertigungs-Stückkosten", ref fertigungsStueckkosten);
                            _stateProvider.InsertOrUpdateResult(variante.Name, fertigungsStueckkosten);
                        }

                        var fertigungskosten =
                            (double?) Property.GetValue(fertigungsStueckkosten?.TypeOfValue, fertigungsStueckkosten?.ValueVon?.ToString(),
                                Thread.CurrentThread.CurrentCulture);

                        // Tool piece costs are recomputed here exactly as in the
                        // Werkzeug-Stückkosten case instead of being read from the cache.
                        var wkzKostenZuschlagssatz =
                            OrientierungsWerte.WerkzeugkostenZuschlagssatzFuerInstandhaltungRepUndWartung(variante.FaktorWkzKompliziertheit);
                        var wkzKosten = variante.WerkzeugKostenFürKalkulation;
                        var wkzAbschreibungsStueckzahl = variante.StueckzahlFuerWkzAbschreibung;
                        var wkzStueckKosten = WerkzeugStueckKosten.CalculateIt(wkzKosten, wkzAbschreibungsStueckzahl,
                            wkzKostenZuschlagssatz, variante.ProzentAusschuss);
                        var qsStueckKosten = QsStueckKosten.CalculateIt(materialkosten, fertigungskosten, wkzStueckKosten,
                            variante.QualitaetsSicherungZuschlagsSatz, variante.ProzentAusschuss);
                        result.Name = nameOfResult;
                        result.Unit = "€/Stck";
                        result.TypeOfValue = typeof(double?);
                        result.ValueVon = qsStueckKosten;
                        break;

                    case "Werkzeug-Stückkosten":
                        var wkzKostenZuschlagssatz2 =
                            OrientierungsWerte.WerkzeugkostenZuschlagssatzFuerInstandhaltungRepUndWartung(variante.FaktorWkzKompliziertheit);
                        var wkzKosten2 = variante.WerkzeugKostenFürKalkulation;
                        var wkzAbschreibungsStueckzahl2 = variante.StueckzahlFuerWkzAbschreibung;
                        var wkzStueckKosten2 = WerkzeugStueckKosten.CalculateIt(wkzKosten2, wkzAbschreibungsStueckzahl2,
                            wkzKostenZuschlagssatz2, variante.ProzentAusschuss);
                        result.Name = nameOfResult;
                        result.Unit = "€/Stck";
                        result.TypeOfValue = typeof(double?);
                        result.ValueVon = wkzStueckKosten2;
                        break;

                    // The labour-time cost rate is chosen inside FertigungszeitKostensatz based on
                    // the machine-rate type. The delegate passed with it computes the rate from
                    // persons at the workplace, labour rate, overhead factor and machine rate.
                    case "Fertigungs-Stückkosten":
                        var rohartPersonen = Bedarfe.PersonenanzahlDauerndAmArbeitsplatz(variante.TypeOfMaschinenBedienung,
                            variante.PersonenProMaschine_MaschinenProPerson);
                        var kostensatz = FertigungsStueckKosten.FertigungszeitKostensatz(variante?.TypeOfMaschinenstundensatz,
                            variante?.MaschinenStundensatz, variante?.ArbeitszeitKostensatz,
                            variante?.GemeinkostenZuschlagsFaktorArbeitszeitKosten, rohartPersonen, () =>
                            {
                                return FertigungsStueckKosten.FertigungszeitKostensatz(rohartPersonen, variante.ArbeitszeitKostensatz,
                                    variante.GemeinkostenZuschlagsFaktorArbeitszeitKosten, variante.MaschinenStundensatz);
                            });
                        var stueckKosten2 = FertigungsStueckKosten.CalculateIt(variante.Zykluszeit, kostensatz,
                            variante.TechnischeFachzahlFuerCalculation, 1, variante.ProzentAusschuss);
                        result.Name = nameOfResult;
                        result.Unit = "€/Stck";
                        result.TypeOfValue = typeof(double?);
                        result.ValueVon = stueckKosten2;
                        break;

                    // Total tool demand combines the wear-driven tool count for the whole series
                    // with the count needed for the maximum yearly output within the available
                    // machine hours.
                    case "Gesamt-Werkzeugbedarf der Serie":
                        var standzahl4 = variante.VerschleissStandzahl;
                        var wkzBedarfSerie = Verschleiss.VerschleissbedingteWerkzeugZahl(variante.TechnischeFachzahlFuerCalculation,
                            variante.ProzentAusschuss, variante.GetGesamtMengeSerienStueckzahl(), standzahl4);
                        var lastMachineTime = Zeiten.VerfuegbareMaschinenlaufzeit(variante.KalendarischVerfuegbareMaschinenlaufzeitProJahr,
                            variante.StillstandzeitenProzent);
                        var wkzBedarfJahresMaximum = Bedarfe.ErforderlicheWkzZahlFuerMaximaleJahresproduktion(variante.Zykluszeit,
                            variante.MaximalStueckzahlDerSerie(), variante.ProzentAusschuss, lastMachineTime,
                            variante.TechnischeFachzahlFuerCalculation);
                        var gesamtWkzBedarf = Bedarfe.GesamtwerkzeugbedarfDerSerie(wkzBedarfSerie, wkzBedarfJahresMaximum);

                        result.Name = nameOfResult;
                        result.Unit = "h";
                        result.TypeOfValue = typeof(int?);
                        result.ValueVon = gesamtWkzBedarf;
                        break;

                    // All four Fachzahl names share one computation.
                    case "optimale Fachzahl":
                    case "verschleißbedingte Fachzahl":
                    case "fertigungsbedingte Fachzahl":
                    case "wirtschaftliche Fachzahl":
                        FachzahlBerechnungen(variante, nameOfResult, result);
                        break;

                    default:
                        return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                _loggingService.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns a newly filled Result, or null when Calculation does not handle the name or
        /// fails.
        /// </summary>
        private Result CreateResult(Variante variante, string nameOfResult)
        {
            var result = new Result();
            if (!Calculation(variante, nameOfResult, ref result))
                return default;

            return result;
        }

        /// <summary>
        /// Computes all four Fachzahl values on every call, whichever name is asked for, and writes
        /// only the requested one into result. The Result object is modified in place, so no ref is
        /// needed. The optimal Fachzahl is derived from the other three plus the single-tool flag,
        /// the calculation Fachzahl and the required minimum. An error is logged and leaves result
        /// partly filled or untouched.
        /// </summary>
        private void FachzahlBerechnungen(Variante variante, string nameOfResult, Result result)
        {
            try
            {
                var antainzahl = variante.VerschleissStandzahl;
                var featureQuantities = variante.GetGesamtMengeSerienStueckzahl();
                var rejectPercent = variante.ProzentAusschuss;
                // The wear-driven Fachzahl comes from the total series quantity, the reject
                // percentage and the stored wear life.
                var toolCount = Fachzahl.VerschleissbedingteFachzahl(featureQuantities, rejectPercent, antainzahl, 1);
                var lastMachineTime =
                    Zeiten.VerfuegbareMaschinenlaufzeit(variante.KalendarischVerfuegbareMaschinenlaufzeitProJahr,
                        variante.StillstandzeitenProzent);
                // The production-driven Fachzahl comes from cycle time, the largest series
                // quantity, the reject percentage and the available machine hours.
                var cavities = Fachzahl.FertigungsbedingteFachzahl(variante.Zykluszeit, variante.MaximalStueckzahlDerSerie(), rejectPercent,
                    lastMachineTime, 1);

                // Persons and labour-time rate are computed the same way as in the
                // Fertigungs-Stückkosten case of CalculationResults, so the two places must be
                // changed together.
                double? personenanzahlDauerndAmArbeitsplatz =
                    Bedarfe.PersonenanzahlDauerndAmArbeitsplatz(variante.TypeOfMaschinenBedienung, variante.PersonenProMaschine_MaschinenProPerson);
                var arbeitszeitKostensatz =
                    FertigungsStueckKosten.FertigungszeitKostensatz(variante?.TypeOfMaschinenstundensatz, variante?.MaschinenStundensatz,
                        variante?.ArbeitszeitKostensatz, variante?.GemeinkostenZuschlagsFaktorArbeitszeitKosten,
                        personenanzahlDauerndAmArbeitsplatz, () =>
                        {
                            return FertigungsStueckKosten.FertigungszeitKostensatz(personenanzahlDauerndAmArbeitsplatz,
                                variante.ArbeitszeitKostensatz, variante.GemeinkostenZuschlagsFaktorArbeitszeitKosten,
                                variante.MaschinenStundensatz);
                        });

                // The variant's contour costs serve as the tool cost in the economic Fachzahl.
                var wkzKosten = variante.FormKonturkosten;
                var economicCavities = Fachzahl.WirtschaftlicheFachzahl(1, variante.Zykluszeit,
                    arbeitszeitKostensatz, variante.GetGesamtMengeSerienStueckzahl(), wkzKosten);

                var optimalefachzahl = Fachzahl.OptimaleFachzahl(variante.Werkzeug is EinfachWerkzeug, toolCount, cavities, economicCavities,
                    variante.TechnischeFachzahlFuerCalculation, variante.TechnischErforderlicheMindestfachzahl);

                result.Name = nameOfResult;
                result.Unit = string.Empty;
                result.TypeOfValue = typeof(int?);
                switch (nameOfResult)
                {
                    case "optimale Fachzahl":
                        result.ValueVon = optimalefachzahl;
                        break;
                    case "verschleißbedingte Fachzahl":
                        result.ValueVon = toolCount;
                        break;
                    case "fertigungsbedingte Fachzahl":
                        result.ValueVon = cavities;
                        break;
                    case "wirtschaftliche Fachzahl":
                        result.ValueVon = economicCavities;
                        break;
                }
            }
            catch (Exception ex)
            {
                _loggingService.ErrorFormat(GetType(), MethodBase.GetCurrentMethod()?.Name + ": " + ex.Message);
            }
        }

        /// <summary>
        /// A polymer without solid additives yields null. Otherwise the edited scratch hardness is
        /// kept.
        /// </summary>
        private ETypeOfRitzhaerteNachMohs? GetTypeOfRitzhaerteNachMohs(Variante updatedVariante)
        {
            if (updatedVariante.PolymerOhneFesteZusatzstoffe)
                return default;

            return updatedVariante.TypeOfRitzhaerteNachMohs;
        }

        /// <summary>
        /// For an EinfachWerkzeug both outputs take the minimum-Fachzahl cost: a minimum of 20000
        /// and a maximum of 35000 give 20000 for both. For any other tool, or none, both values are
        /// copied unchanged.
        /// </summary>
        private void GetWerkzeugkostenMinMax(Variante updatedVariante, out int? wkzKostenMindestfachzahl, out int? wkzKostenMaximalfachzahl)
        {
            wkzKostenMaximalfachzahl = default;
            wkzKostenMindestfachzahl = default;
            if (updatedVariante.Werkzeug is EinfachWerkzeug)
            {
                wkzKostenMaximalfachzahl = wkzKostenMindestfachzahl = updatedVariante.WerkzeugkostenMindestfachzahl;
                return;
            }

            wkzKostenMaximalfachzahl = updatedVariante.WerkzeugkostenMaximalfachzahl;
            wkzKostenMindestfachzahl = updatedVariante.WerkzeugkostenMindestfachzahl;
        }

        /// <summary>
        /// Delegates to the tool's own check, and failedInfo receives its message. A null Werkzeug
        /// throws.
        /// </summary>
        private void InputsAreValidForWerkzeug(Variante variante, out string failedInfo)
        {
            variante.Werkzeug.InputsValid(out failedInfo);
        }

        /// <summary>
        /// Refills the given Result in place. It returns null when the name is not handled, and
        /// GetOrCreateVariantResults then stores null for that name.
        /// </summary>
        private Result UpdateResult(Variante variante, string nameOfResult, Result result)
        {
            if (!Calculation(variante, nameOfResult, ref result))
                return default;

            return result;
        }
    }
}
