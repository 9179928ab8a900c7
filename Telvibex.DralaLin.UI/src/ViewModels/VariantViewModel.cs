/*
 * Presents one Variante to the WPF editing windows. Most properties read and write that variant,
 * raise change notifications, and after some inputs ask the IProjectView callbacks for fresh
 * orientation values. Calculation results arrive as a list through UpdateResults and are looked up
 * by their German name in GetResult; that lookup feeds the cost properties, the formatted result
 * texts and the piece-cost chart. UpdateVariante swaps in a variant and makes every binding
 * re-read through NotifyDependedPropertyChanges. Prism events about added, copied, deleted or
 * changed variants refill the list of the other variants, and the accept command is enabled only
 * while the open edit window's section passes its InputValidations check.
 */
using Telvibex.Common;
using Telvibex.Common.Wpf.Helper;
using Telvibex.MVVM;
using Telvibex.DralaLin.Definitions;
using static Telvibex.DralaLin.Definitions.Enums;
using Telvibex.DralaLin.Domain;
using Telvibex.DralaLin.Domain.Werkzeug;
using Telvibex.DralaLin.Interaction;
using Telvibex.DralaLin.Interfaces;
using Telvibex.DralaLin.Language.Properties;
using Telvibex.DralaLin.UI.Prism;
using Telvibex.DralaLin.UI.Views.EditVariant;
using Telvibex.PrismServices;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;

namespace Telvibex.DralaLin.UI.ViewModels
{
    /// <summary>
    /// Most input setters write straight into _variante, so the view model keeps no copy of the
    /// inputs. The variant must be set before bindings read: the plain pass-through getters
    /// dereference _variante without a null check, while the ...AsText getters use ?. and return
    /// null.
    /// </summary>
    public class VariantViewModel : BaseViewmodel
    {
        #region private members

        /// <summary>
        /// Created on the first read of CmdAcceptInputs and reused after that, so every binding
        /// shares the same command instance and its CanExecute.
        /// </summary>
        private ICommand _cmdAcceptInputs;
        /// <summary>
        /// Written from inside the InputValidations callbacks of the InputsValid... methods, so it
        /// holds whatever detail text the last failing check reported.
        /// </summary>
        private string _currentInputFailedInfo;
        /// <summary>
        /// Set by the InputsValid... methods to a general hint when their check fails, and to null
        /// when it passes; InputsValidAllgemeines leaves it untouched.
        /// </summary>
        private string _currentInputsInfo;
        /// <summary>
        /// Source of the orientation values, of the tool-type change and of the list of other
        /// variants. Nearly every use goes through ?., so a null view or a null callback yields
        /// null values instead of an exception; MitAngussAbfall is the exception.
        /// </summary>
        private IProjectView _ui;
        private Variante _variante;
        /// <summary>
        /// Readonly; changed only by CreateTodos and AddTodo. VerschleissTodos exposes a filtered
        /// copy of it.
        /// </summary>
        private readonly List<Todo> _todos = new List<Todo>();
        /// <summary>
        /// Refilled in place by UpdateAllPossibleAnotherVariants, so bound lists get Add and Reset
        /// notifications rather than a new collection instance.
        /// </summary>
        private ObservableCollection<Variante> _allPossibleAnotherVariants = new ObservableCollection<Variante>();
        /// <summary>
        /// Never null here. Its content changes only in UpdateResults, and GetResult searches it by
        /// result name.
        /// </summary>
        private List<Result> _results = new List<Result>();
        /// <summary>
        /// Chart model. UpdateChart pushes the four piece-cost results into it, and
        /// StueckkostenVerteilungParts exposes its parts.
        /// </summary>
        private StueckKostenVerteilung _stueckkostenVerteilung = new StueckKostenVerteilung();

        #endregion

        #region Constructors

        /// <summary>
        /// Subscribes to the variant-list events, stores the variant and the view, then builds the
        /// chart, the orientation values and the list of other variants. The event aggregator is
        /// resolved from PrismServiceManager; if it or an event cannot be resolved, the ?. chains
        /// skip that subscription silently.
        /// </summary>
        public VariantViewModel(Variante variante, IProjectView ui)
        {
            //
            // Eventaggregator
            //
            var eventAggregator = PrismServiceManager.Instance.Resolve<global::Prism.Events.IEventAggregator>();
            // All four events go to the same handler, because each of them only requires the list
            // of other variants to be reloaded; the payload is ignored.
            eventAggregator?.GetEvent<VariantAddedEvent>()?.Subscribe(OnVariantListDataChanged);
            eventAggregator?.GetEvent<VariantCopiedEvent>()?.Subscribe(OnVariantListDataChanged);
            eventAggregator?.GetEvent<VariantDeletedEvent>()?.Subscribe(OnVariantListDataChanged);
            eventAggregator?.GetEvent<VariantCommonDataChangedEvent>()?.Subscribe(OnVariantListDataChanged);

            // This runs before _ui is assigned. Any getter read during this first round of
            // notifications sees a null _ui, and its ?. chain yields null. UpdateVariante below
            // repeats the notifications once _ui is in place.
            Variante = variante;

            _ui = ui;

            // Passes the same variant again, so the chart and the form-contour and tool-cost
            // orientation values are built with _ui now available.
            UpdateVariante(_variante);

            // Needs _ui, because the candidate list comes from OnGetAllAnotherVariants; without
            // that callback the collection stays empty.
            UpdateAllPossibleAnotherVariants();
        }

        #endregion

        #region Public properties

        public ObservableCollection<Variante> AllPossibleAnotherVariants
        {
            get => _allPossibleAnotherVariants;
            // Replaces the held instance without raising a notification.
            // UpdateAllPossibleAnotherVariants then clears and fills whichever instance is
            // current.
            set => _allPossibleAnotherVariants = value;
        }

        public string AngussAbfallAsText
        {
            get
            {
                // A null gate type means that no sprue waste is selected, and it gets its own
                // fixed text. The two gate types format the surcharge with N2, so a surcharge of
                // 3.5 shows as "3.50" in the matching resource text.
                switch (TypeOfAngussAnschnitt)
                {
                    case null:
                        return Resources._0__kein_Angußabfall_;

                    case ETypeOfAngussAnschnitt.EinfachAnschnitt:
                        return string.Format(Resources._0_N2___Einfach_Anschnitt_, AngussAbfallZuschlag);

                    case ETypeOfAngussAnschnitt.MehrfachAnschnitt:
                        return string.Format(Resources._0_N2___Mehrfach_Anschnitt_, AngussAbfallZuschlag);

                    // Reached only for an enum value outside the two known gate types; the text is
                    // then null, and the binding shows nothing.
                    default:
                        return null;
                }
            }
        }

        public bool AngussAbfallPossible
        {
            // The HasValue test runs first, so FertigungsverfahrenMitMoeglichenAngussAbfall is
            // called only once a manufacturing process is chosen; with no process the property is
            // false.
            get { return _variante.TypeOfFertigungsverfahren.HasValue && _variante.FertigungsverfahrenMitMoeglichenAngussAbfall(); }
        }

        public double AngussAbfallZuschlag
        {
            get => _variante.AngussAbfallZuschlag;
            set
            {
                _variante.AngussAbfallZuschlag = value;
                // Only this property is notified. AngussAbfallAsText embeds the surcharge but is
                // refreshed only through NotifyDependedPropertyChanges.
                NotifyPropertyChanged(m => AngussAbfallZuschlag);
            }
        }

        public double? AngussAbfallZuschlag_Orientierung
        {
            // Nothing is cached. Each read calls the view callback with the current variant, so
            // the value follows whatever the variant holds at the moment the binding reads it.
            get { return _ui?.OnGetAngussAbfallzuschlag_Orientierung?.Invoke(Variante, true); }
        }

        public double? ArbeitszeitKostensatz
        {
            get => _variante.ArbeitszeitKostensatz;
            set
            {
                _variante.ArbeitszeitKostensatz = value;
                NotifyPropertyChanged(m => ArbeitszeitKostensatz);
            }
        }

        public string ArtMaschinenbedienungAsText
        {
            // AsReadableText is applied to the nullable enum; with no variant, ?. makes the whole
            // result null.
            get { return _variante?.TypeOfMaschinenBedienung.AsReadableText(); }
        }

        public string BedienungsDetailsAsText
        {
            get
            {
                // With no count entered, there is no detail text at all, whatever operation type
                // is chosen.
                if (!PersonenProMaschine_MaschinenProPerson.HasValue)
                {
                    return null;
                }
                else
                {
                    string result;
                    // Only single-machine operation reads the count as persons per machine. Any
                    // other value, including a null operation type, takes the else branch and
                    // reads the count as machines per person.
                    if (TypeOfMaschinenBedienung == ETypeOfMaschinenBedienung.EinmaschinenBedienung)
                    {
                        // A count of exactly 1 uses a separate singular sentence; for example, 3
                        // becomes the plural text formatted with 3.
                        if (PersonenProMaschine_MaschinenProPerson.Value == 1)
                        {
                            result = Resources._1_Person_bedient_überwacht_eine_Maschine;
                        }
                        else
                        {
                            result = string.Format(Resources._0__Personen_bedienen_überwachen_eine_Maschine, PersonenProMaschine_MaschinenProPerson);
                        }
                    }
                    else
                    {
                        // Here the count is the number of machines that one person looks after,
                        // for example 4 machines per person.
                        result = string.Format(Resources._0__Maschine_n__werden_von_einer_Person_bedient_überwacht, PersonenProMaschine_MaschinenProPerson);
                    }

                    return result;
                }
            }
        }

        public ICommand CmdAcceptInputs
        {
            get
            {
                if (_cmdAcceptInputs == null)
                {
                    // The execute action is empty, so this command only drives the enabled state
                    // of the accept button through CanExecute. The command parameter is expected
                    // to be the edit window, whose type then chooses which section is validated.
                    _cmdAcceptInputs = new RelayCommand(
                        (o) => { },
                        CmdAcceptInputs_CanExecute
                        );
                }

                return _cmdAcceptInputs;
            }
        }

        public string CurrentInputFailedInfo
        {
            get => _currentInputFailedInfo;
            set
            {
                _currentInputFailedInfo = value;
                NotifyPropertyChanged(m => CurrentInputFailedInfo);
            }
        }

        public string CurrentInputsInfo
        {
            get => _currentInputsInfo;
            set
            {
                _currentInputsInfo = value;
                NotifyPropertyChanged(m => CurrentInputsInfo);
            }
        }

        public string EinspritzdruckBereichAsText
        {
            get { return _variante?.TypeOfEinspritzdruckBereich.AsReadableText(); }
        }

        public int? FachzahlFuerCalculation
        {
            get => _variante.TechnischeFachzahlFuerCalculation;
            set
            {
                // The calculation cavity count feeds both the depreciation quantity and the
                // form-contour and tool-cost orientation values, so all three are refreshed below.
                _variante.TechnischeFachzahlFuerCalculation = value;

                NotifyPropertyChanged(m => FachzahlFuerCalculation);
                // Raised so the binding re-reads the depreciation-quantity orientation, which the
                // callback computes again from the new cavity count.
                NotifyPropertyChanged(m => StueckzahlFuerWkzAbschreibung_Orientierung);

                UpdateOrientierungsWerte_FormkonturUndWerkzeugKosten();
            }
        }

        public double FaktorWkzKompliziertheit
        {
            // The UI works on a 6..10 scale while the variant stores a factor from 1.0 down to
            // 0.5 in steps of 0.125, the steps the tool surcharge knows. The getter inverts the
            // setter: a stored 1.0 shows as 10 - 0.5 / 0.125 = 6.
            get { return 10 - (_variante.FaktorWkzKompliziertheit - 0.5) / 0.125; }
            set
            {
                // A slider value of 10 stores 0.5 and 6 stores 1.0, so a higher UI value means a
                // smaller stored factor. Keep this formula and the getter exact
                // inverses of each other.
                double factorWkzKompliziertheit = 0.5 + (10 - value) * 0.125;
                // The stored factor takes part in both the wear service-life and the
                // depreciation-quantity orientation values, so both are recomputed right after the
                // write.
                _variante.FaktorWkzKompliziertheit = factorWkzKompliziertheit;

                NotifyPropertyChanged(m => FaktorWkzKompliziertheit);

                UpdateOrientierungsWert_VerschleissStandzahl();
                UpdateOrientierungsWert_StueckzahlFuerWkzAbschreibung();
            }
        }

        public double? FertigteilMasseGrammProStck
        {
            get => _variante.FertigteilMasseGrammProStck;
            set
            {
                _variante.FertigteilMasseGrammProStck = value;
                NotifyPropertyChanged(m => FertigteilMasseGrammProStck);
                NotifyPropertyChanged(m => AngussAbfallZuschlag_Orientierung);
            }
        }

        public string FertigungsBedingteFachzahl
        {
            get
            {
                var result = GetResult("fertigungsbedingte Fachzahl");
                // A missing result passes null type and null value to Property.GetValue, and the
                // outer string.Format turns a null return into an empty string.
                return string.Format("{0}", Property.GetValue(result?.TypeOfValue, result?.ValueVon?.ToString(), null));
            }
        }

        public double? FertigungsKostenZuschlagsFaktor_Orientierung
        {
            get { return _ui?.OnGetFertigungsKostenZuschlagsFaktor_Orientierung?.Invoke(Variante); }
        }

        public double? FertigungsStueckkosten
        {
            // ValueVon must be a boxed double or null. The unboxing cast throws for any other
            // boxed type, such as an int, so the calculation must deliver this result as a double.
            get { return (double?)GetResult("Fertigungs-Stückkosten")?.ValueVon; }
        }

        public string FertigungsToleranzanforderungAsText
        {
            get { return _variante?.TypeOfFertigungsToleranzanforderung.AsReadableText(); }
        }

        public string FertigungsverfahrenText
        {
            get { return _variante?.TypeOfFertigungsverfahren.AsReadableText(); }
        }

        public int? FormKonturKosten
        {
            get => _variante.FormKonturkosten;
            set
            {
                _variante.FormKonturkosten = value;
                // Uses the string overload, so the name must stay equal to the property name
                // "FormKonturKosten" if the property is renamed.
                NotifyPropertyChanged("FormKonturKosten");
                // Form-contour costs take part in the orientation values for form-contour and tool
                // costs, which are re-queried here.
                UpdateOrientierungsWerte_FormkonturUndWerkzeugKosten();
            }
        }

        public int? FormkonturKosten_Orientierung
        {
            get { return _ui?.OnGetFormkonturKosten_Orientierung?.Invoke(Variante, true); }
        }

        public double? GemeinkostenZuschlagsFaktorArbeitszeitKosten
        {
            get => _variante.GemeinkostenZuschlagsFaktorArbeitszeitKosten;
            set
            {
                _variante.GemeinkostenZuschlagsFaktorArbeitszeitKosten = value;
                NotifyPropertyChanged(m => GemeinkostenZuschlagsFaktorArbeitszeitKosten);
            }
        }

        public int? GesamtWkzBedarfDerSerie
        {
            // Unboxes to int?, so this result must be stored as an int, not a double, or the cast
            // throws.
            get { return (int?)GetResult("Gesamt-Werkzeugbedarf der Serie")?.ValueVon; }
        }

        public string HaerteZustandWkzKonturteileAsText
        {
            get { return _variante?.TypeOfHaerteZustandWkzKonturteile.AsReadableText(); }
        }

        public bool HaveToInputFertigungsKostenZuschlagsatz
        {
            get
            {
                // True for the calculated rate and for rate 1; rates 2 and 3 are the only types
                // that do not need the manufacturing overhead surcharge entered.
                return TypeOfMaschinenstundensatz == ETypeOfMaschinenstundensatz.Berechnung ||
                       TypeOfMaschinenstundensatz == ETypeOfMaschinenstundensatz.Stundensatz_1;
            }
        }

        public bool IsEinfachWerkzeug
        {
            // The is test alone already fails for a null tool. The result is true only when the
            // tool object is an EinfachWerkzeug or a type derived from it.
            get { return _variante?.Werkzeug != null && _variante.Werkzeug is EinfachWerkzeug; }
        }

        public bool IsMaschinenStundensatz2Oder3
        {
            get
            {
                // Groups the two entered rates that share input fields; IsMaschinenStundensatz3
                // below narrows to rate 3 alone for the extra fields.
                return TypeOfMaschinenstundensatz == ETypeOfMaschinenstundensatz.Stundensatz_2 ||
                       TypeOfMaschinenstundensatz == ETypeOfMaschinenstundensatz.Stundensatz_3;
            }
        }

        public bool IsMaschinenStundensatz3
        {
            get { return (TypeOfMaschinenstundensatz == ETypeOfMaschinenstundensatz.Stundensatz_3); }
        }

        public bool IsMaschinenStundensatzCalculated
        {
            get { return TypeOfMaschinenstundensatz == ETypeOfMaschinenstundensatz.Berechnung; }
        }

        public string JaehrlichVerfuegbareMaschinenLaufzeit_Berechnet
        {
            get
            {
                // Shown as formatted text, not as a number, so the value type stored with the
                // result decides the formatting inside Property.GetValue.
                var result = GetResult("berechnete jährlich verfügbare Maschinenlaufzeit");
                return string.Format("{0}", Property.GetValue(result?.TypeOfValue, result?.ValueVon?.ToString(), null));
            }
        }

        public string JaehrlichVerfuegbareMaschinenLaufzeit_VonBis_Orientierung
        {
            get
            {
                var result = GetResult("jährlich verfügbare Maschinenlaufzeit (Orientierungswert)");
                // Both ends use the result's own value type. For example, a range from 4000 to
                // 6000 shows as "4000...6000", and a missing result gives two empty parts around
                // "...".
                return string.Format("{0}...{1}",
                    Property.GetValue(result?.TypeOfValue, result?.ValueVon?.ToString(), null),
                    Property.GetValue(result?.TypeOfValue, result?.ValueBis?.ToString(), null));
            }
        }

        public double? JahresAbschreibungssatz_Orientierung
        {
            get { return _ui?.OnGetJahresAbschreibungssatz_Orientierung?.Invoke(Variante); }
        }

        public double? JahresVerrechnungssatz_Inst_Rep_Wartung_Orientierung
        {
            get { return _ui?.OnGetJahresVerrechnungssatz_Inst_Rep_Wartung_Orientierung?.Invoke(Variante); }
        }

        public int? KalendarischVerfuegbareMaschinenlaufzeitProJahr
        {
            get => _variante.KalendarischVerfuegbareMaschinenlaufzeitProJahr;
            set
            {
                _variante.KalendarischVerfuegbareMaschinenlaufzeitProJahr = value;
                NotifyPropertyChanged(m => KalendarischVerfuegbareMaschinenlaufzeitProJahr);
            }
        }

        public double? KalkulatorischerJahreszinssatz
        {
            get => _variante.KalkulatorischerJahreszinssatz;
            set
            {
                _variante.KalkulatorischerJahreszinssatz = value;
                NotifyPropertyChanged(m => KalkulatorischerJahreszinssatz);
            }
        }

        public string KompliziertheitWkzAufbauAsText
        {
            get
            {
                // Shows the stored factor between the two end labels with three decimals in the
                // current culture; a stored 0.625, for example, appears as 0.625 or 0,625.
                return string.Format("{0} ( {1:N3} ) {2}",
                    Resources.unkompliziert,
                    _variante?.FaktorWkzKompliziertheit,
                    Resources.sehr_kompliziert);
            }
        }

        public string KonturOberflaechenBeschaffenheitAsText
        {
            get { return _variante?.TypeOfKonturOberflaechenBeschaffenheit.AsReadableText(); }
        }

        public bool LosGroessenFertigung
        {
            get => _variante.LosGroessenFertigung;
            set
            {
                _variante.LosGroessenFertigung = value;
                NotifyPropertyChanged(m => LosGroessenFertigung);

                // Turning batch production off clears the changeover time and the cost-recovery
                // rate, because both apply only to batch production. Clearing them goes through
                // their own setters, so their bindings are notified too.
                if (!value)
                {
                    RuestzeitUmstellungFertLose = default;
                    SelbstkostenRentabilitaetsrate = default;
                }
            }
        }

        public string MaschinenBelegungszeitenAsText
        {
            get
            {
                // The result value must be a List of nullable ints; any other non-null type makes
                // this cast throw.
                var data = (List<int?>)GetResult("Maschinenbelegungszeiten")?.ValueVon;
                string result = null;

                if ((data != null) && data.Any())
                {
                    // Years are numbered from 1 in list order. The label language follows
                    // UiHelper.GermanLanguageIsUsed, not the resource culture.
                    int jahr = 1;
                    foreach (var item in data)
                    {
                        var text = item.HasValue ? item.Value.ToString() : string.Empty;
                        // A null entry keeps its year line with an empty value. For example, [120,
                        // null, 95] gives "1. Jahr: 120", "2. Jahr: " and "3. Jahr: 95", one per
                        // line.
                        var newEntry = UiHelper.GermanLanguageIsUsed ? $"{jahr++}. Jahr: {text}\r\n" : $"{jahr++}. year: {text}\r\n";
                        result += newEntry;
                    }

                    // Trimming '\n' and then '\r' removes the final CRLF, so the text does not end
                    // with an empty line; the line breaks inside stay.
                    result = result?.TrimEnd('\n');
                    result = result?.TrimEnd('\r');
                }

                return result;
            }
        }

        public double? MaschinenStundensatz
        {
            get => _variante.MaschinenStundensatz;
            set
            {
                _variante.MaschinenStundensatz = value;
                NotifyPropertyChanged(m => MaschinenStundensatz);
            }
        }

        public string MaschinenStundensatzDetailsAsText
        {
            get
            {
                // The text depends only on the stored rate type. A null type gives null, and so
                // does an enum value outside the four known ones.
                if (!_variante.TypeOfMaschinenstundensatz.HasValue)
                {
                    return null;
                }
                else
                {
                    switch (_variante.TypeOfMaschinenstundensatz.Value)
                    {
                        case ETypeOfMaschinenstundensatz.Berechnung:
                            {
                                return Resources.Berechnung;
                            }

                        case ETypeOfMaschinenstundensatz.Stundensatz_1:
                            {
                                return Resources.Stundensatz___1__Eingabe___enthält_folgende_Kostenanteile;
                            }

                        case ETypeOfMaschinenstundensatz.Stundensatz_2:
                            {
                                return Resources.Stundensatz___2__Eingabe___enthält_folgende_Kostenanteile;
                            }

                        case ETypeOfMaschinenstundensatz.Stundensatz_3:
                            {
                                return Resources.Stundensatz___3__Eingabe___enthält_folgende_Kostenanteile;
                            }

                        default:
                            {
                                return null;
                            }
                    }
                }
            }
        }

        public double? MaterialStueckkosten
        {
            get { return (double?)GetResult("Material-StückKosten")?.ValueVon; }
        }

        public double? MaterialverlustZuschlag
        {
            get => _variante.MaterialverlustZuschlag;
            set
            {
                _variante.MaterialverlustZuschlag = value;
                NotifyPropertyChanged(m => MaterialverlustZuschlag);
            }
        }

        public double? MaterialverlustZuschlag_Orientierung
        {
            get { return _ui?.OnGetMaterialVerlustzuschlag_Orientierung?.Invoke(Variante); }
        }

        public double? MaterialVerrechnungPreisEuroProKg
        {
            get => _variante.MaterialVerrechnungPreisEuroProKg;
            set
            {
                _variante.MaterialVerrechnungPreisEuroProKg = value;
                NotifyPropertyChanged(m => MaterialVerrechnungPreisEuroProKg);
            }
        }

        public string MechanWkzBeanspruchungAsText
        {
            get
            {
                // Null means it is not known whether injection pressure applies, so neither
                // pressure text can be chosen.
                if (_variante?.VerfahrenEinspritzdruckRelevant == null)
                {
                    return null;
                }
                else
                {
                    // Injection-pressure processes show the injection pressure range, and all
                    // others show the press pressure range.
                    return _variante.VerfahrenEinspritzdruckRelevant.Value
                        ? EinspritzdruckBereichAsText
                        : PressDruckBereichAsText;
                }
            }
        }

        public bool MitAngussAbfall
        {
            get { return _variante.TypeOfAngussAnschnitt.HasValue; }
            set
            {
                // Removing the sprue waste clears the gate type and zeroes the surcharge. The
                // surcharge goes through its property, so its own binding is notified.
                if (value == false)
                {
                    _variante.TypeOfAngussAnschnitt = default;
                    AngussAbfallZuschlag = 0;
                }
                else
                {
                    // The gate type is set before the callback runs, so the orientation surcharge
                    // is computed for a single gate.
                    _variante.TypeOfAngussAnschnitt = ETypeOfAngussAnschnitt.EinfachAnschnitt;
                    // Unlike the other orientation reads, this one uses neither ?. on _ui nor on
                    // the callback, so both must be set when sprue waste is switched on. A null
                    // orientation value becomes a surcharge of 0.
                    AngussAbfallZuschlag = _ui.OnGetAngussAbfallzuschlag_Orientierung(_variante, true).GetValueOrDefault();
                }

                NotifyPropertyChanged(m => MitAngussAbfall);
                // The gate type changes in both branches, so its binding is refreshed here
                // together with the checkbox.
                NotifyPropertyChanged(m => TypeOfAngussAnschnitt);
            }
        }

        //
        // hier ganz bewusst ohne Minimum bei 1 formatisern.
        //
        public string OptimaleFachzahl
        {
            // The result is formatted through Property.GetValue like the other cavity-count texts,
            // and an empty string stands for a missing result.
            get
            {
                var result = GetResult("optimale Fachzahl");
                return string.Format("{0}", Property.GetValue(result?.TypeOfValue, result?.ValueVon?.ToString(), null));
            }
        }

        public int? PersonenProMaschine_MaschinenProPerson
        {
            get => _variante.PersonenProMaschine_MaschinenProPerson;
            set
            {
                _variante.PersonenProMaschine_MaschinenProPerson = value;
                NotifyPropertyChanged(m => PersonenProMaschine_MaschinenProPerson);
                // The detail sentence is built from this count, so it is refreshed along with it.
                NotifyPropertyChanged(m => BedienungsDetailsAsText);
            }
        }

        public string PolymerMitFestenZusatzstoffenAsText
        {
            // Shows the Mohs scratch-hardness choice as text; this is the detail input for
            // polymers with solid additives.
            get { return _variante?.TypeOfRitzhaerteNachMohs.AsReadableText(); }
        }

        public bool PolymerOhneFesteZusatzstoffe
        {
            get => _variante.PolymerOhneFesteZusatzstoffe;
            set
            {
                // Switching between polymer with and without solid additives makes the earlier
                // wear inputs meaningless. The three resets below go through their setters, so
                // each one notifies and refreshes the orientation values.
                _variante.PolymerOhneFesteZusatzstoffe = value;
                NotifyPropertyChanged(m => PolymerOhneFesteZusatzstoffe);
                // Resetting the service life also triggers
                // UpdateOrientierungsWert_StueckzahlFuerWkzAbschreibung inside its setter, and the
                // reset of the hardness triggers both updates again before the explicit calls
                // below.
                VerschleissStandzahl = default;
                TypeOfRitzhaerteNachMohs = default;
                StueckzahlFuerWkzAbschreibung = default;
                UpdateOrientierungsWert_VerschleissStandzahl();
                UpdateOrientierungsWert_StueckzahlFuerWkzAbschreibung();
            }
        }

        public string PressDruckBereichAsText
        {
            get { return _variante?.TypeOfPressdruckBereich.AsReadableText(); }
        }

        public double? ProzentAusschuss
        {
            get => _variante.ProzentAusschuss;
            set
            {
                _variante.ProzentAusschuss = value;
                NotifyPropertyChanged(m => ProzentAusschuss);
            }
        }

        public double? QsStueckkosten
        {
            get { return (double?)GetResult("QS-StückKosten")?.ValueVon; }
        }

        public double? QualitaetsSicherungZuschlagsSatz
        {
            get => _variante.QualitaetsSicherungZuschlagsSatz;
            set
            {
                _variante.QualitaetsSicherungZuschlagsSatz = value;
                NotifyPropertyChanged(m => QualitaetsSicherungZuschlagsSatz);
            }
        }

        public double? QualitaetsSicherungZuschlagsSatz_Orientierung
        {
            get { return _ui?.OnGetQualitaetsSicherungZuschlagsSatz_Orientierung?.Invoke(Variante, true); }
        }

        public double? RuestzeitUmstellungFertLose
        {
            get => _variante.RuestzeitUmstellungFertLose;
            set
            {
                _variante.RuestzeitUmstellungFertLose = value;
                NotifyPropertyChanged(m => RuestzeitUmstellungFertLose);
            }
        }

        public string SchichtSystemText
        {
            get { return _variante?.TypeOfSchichtSystem.AsReadableText(); }
        }

        public double? SelbstkostenRentabilitaetsrate
        {
            get => _variante.SelbstkostenRentabilitaetsrate;
            set
            {
                _variante.SelbstkostenRentabilitaetsrate = value;
                NotifyPropertyChanged(m => SelbstkostenRentabilitaetsrate);
            }
        }

        public System.Windows.Media.Color SelectedColor
        {
            get => _variante.VariantBrushHexString.ColorFromHexString();
            set
            {
                VariantBrush = new SolidColorBrush(value);
                NotifyPropertyChanged(k => VariantBrush);
            }
        }

        public double? StillstandzeitenProzent
        {
            get => _variante.StillstandzeitenProzent;
            set
            {
                _variante.StillstandzeitenProzent = value;
                NotifyPropertyChanged(m => StillstandzeitenProzent);
            }
        }

        public string StillstandzeitenProzent_VonBis_Orientierung
        {
            get
            {
                // The callback returns a pair of bounds, or null when no range is known.
                var range = _ui?.OnGetStillstandzeitenProzent_Orientierung?.Invoke(Variante, true);

                // A missing range gives null, so the label disappears. A range of 5 and 15, for
                // example, shows as "5...15%".
                if (range == null || range.Equals(default))
                    return null;
                else
                    return string.Format("{0}...{1}%", range.Item1, range.Item2);
            }
        }

        public List<StueckKostenPart> StueckkostenVerteilungParts
        {
            // Exposes the chart model's part list directly, so UpdateChart must raise this
            // property's notification after every UpdateValues call.
            get { return _stueckkostenVerteilung.Parts; }
        }

        public int? StueckzahlFuerWkzAbschreibung
        {
            get => _variante.StueckzahlFuerWkzAbschreibung;
            set
            {
                _variante.StueckzahlFuerWkzAbschreibung = value;
                NotifyPropertyChanged(m => StueckzahlFuerWkzAbschreibung);
            }
        }

        public int? StueckzahlFuerWkzAbschreibung_Orientierung
        {
            get { return _ui?.OnGetStueckzahlFuerWkzAbschreibung_Orientierung?.Invoke(Variante, true); }
        }

        public double? SummeStueckkosten
        {
            get
            {
                List<Result> results = new List<Result>();

                var results1 = GetResult("Material-StückKosten");
                var results2 = GetResult("Fertigungs-Stückkosten");
                var results3 = GetResult("QS-StückKosten");
                var results4 = GetResult("Werkzeug-Stückkosten");

                results.Add(results1);
                results.Add(results2);
                results.Add(results3);
                results.Add(results4);

                // All four piece-cost parts must be present; a single missing result or value
                // makes the sum null instead of a partial total.
                if (results.Any(m => (m == null) || (m.ValueVon == null)))
                {
                    return null;
                }

                // Each value is unboxed as double. For example, 1.20 + 0.80 + 0.15 + 0.35 gives
                // 2.50.
                return results.Sum(m => (double)m.ValueVon);
            }
        }

        public int? TechnischErforderlicheMindestfachzahl
        {
            get => _variante.TechnischErforderlicheMindestfachzahl;
            set
            {
                _variante.TechnischErforderlicheMindestfachzahl = value;
                NotifyPropertyChanged(m => TechnischErforderlicheMindestfachzahl);

                // The technically required minimum cavity count affects the form-contour and
                // tool-cost orientation values.
                UpdateOrientierungsWerte_FormkonturUndWerkzeugKosten();
            }
        }

        public int? TechnischMoeglicheMaximalfachzahl
        {
            get => _variante.TechnischMoeglicheMaximalfachzahl;
            set
            {
                _variante.TechnischMoeglicheMaximalfachzahl = value;
                NotifyPropertyChanged(m => TechnischMoeglicheMaximalfachzahl);

                // The technically possible maximum cavity count affects the same two orientation
                // values.
                UpdateOrientierungsWerte_FormkonturUndWerkzeugKosten();
            }
        }

        public ETypeOfAngussAnschnitt? TypeOfAngussAnschnitt
        {
            get { return _variante.TypeOfAngussAnschnitt; }
            set
            {
                _variante.TypeOfAngussAnschnitt = value;
                NotifyPropertyChanged(m => TypeOfAngussAnschnitt);
                // The sprue-waste orientation surcharge depends on the gate type, so it is re-read
                // here. The surcharge the user entered is not changed.
                NotifyPropertyChanged(m => AngussAbfallZuschlag_Orientierung);
            }
        }

        public ETypeOfEinspritzDruckBereich? TypeOfEinspritzdruckBereich
        {
            get => _variante.TypeOfEinspritzdruckBereich;
            set
            {
                _variante.TypeOfEinspritzdruckBereich = value;
                NotifyPropertyChanged(m => TypeOfEinspritzdruckBereich);
                NotifyPropertyChanged(m => EinspritzdruckBereichAsText);

                // The injection pressure range is one of the wear inputs, so both wear-related
                // orientation values are recomputed.
                UpdateOrientierungsWert_VerschleissStandzahl();
                UpdateOrientierungsWert_StueckzahlFuerWkzAbschreibung();
            }
        }

        public ETypeOfFertigungsToleranzanforderung? TypeOfFertigungsToleranzanforderung
        {
            get => _variante.TypeOfFertigungsToleranzanforderung;
            set
            {
                _variante.TypeOfFertigungsToleranzanforderung = value;
                NotifyPropertyChanged(m => TypeOfFertigungsToleranzanforderung);
                NotifyPropertyChanged(m => FertigungsToleranzanforderungAsText);

                // Tolerance requirements affect only the service-life orientation here, not the
                // depreciation quantity.
                UpdateOrientierungsWert_VerschleissStandzahl();
            }
        }

        public ETypeOfFertigungsvariante? TypeOfFertigungsVerfahren
        {
            get => _variante.TypeOfFertigungsverfahren;
            set
            {
                _variante.TypeOfFertigungsverfahren = value;
                NotifyPropertyChanged(m => TypeOfFertigungsVerfahren);
                NotifyPropertyChanged(m => FertigungsverfahrenText);

                // Only the service-life orientation is refreshed. AngussAbfallPossible and
                // VerfahrenEinspritzdruckRelevant also follow the process but are re-read only
                // through NotifyDependedPropertyChanges.
                UpdateOrientierungsWert_VerschleissStandzahl();
            }
        }

        public ETypeOfHaerteZustandStahlkontur? TypeOfHaerteZustandWkzKonturteile
        {
            get => _variante.TypeOfHaerteZustandWkzKonturteile;
            set
            {
                _variante.TypeOfHaerteZustandWkzKonturteile = value;
                NotifyPropertyChanged(m => TypeOfHaerteZustandWkzKonturteile);
                NotifyPropertyChanged(m => HaerteZustandWkzKonturteileAsText);

                UpdateOrientierungsWert_VerschleissStandzahl();
                UpdateOrientierungsWert_StueckzahlFuerWkzAbschreibung();
            }
        }

        public ETypeOfKonturOberflaechenBeschaffenheit? TypeOfKonturOberflaechenBeschaffenheit
        {
            get => _variante.TypeOfKonturOberflaechenBeschaffenheit;
            set
            {
                _variante.TypeOfKonturOberflaechenBeschaffenheit = value;
                NotifyPropertyChanged(m => TypeOfKonturOberflaechenBeschaffenheit);
                NotifyPropertyChanged(m => KonturOberflaechenBeschaffenheitAsText);

                UpdateOrientierungsWert_VerschleissStandzahl();
                UpdateOrientierungsWert_StueckzahlFuerWkzAbschreibung();
            }
        }

        public ETypeOfMaschinenBedienung? TypeOfMaschinenBedienung
        {
            get => _variante.TypeOfMaschinenBedienung;
            set
            {
                // Acts only on a real change; selecting the same operation type again keeps the
                // count that was entered.
                if (_variante.TypeOfMaschinenBedienung != value)
                {
                    _variante.TypeOfMaschinenBedienung = value;

                    // The count means persons per machine for single-machine operation and
                    // machines per person otherwise, so an old count would be read the wrong way
                    // after a change and is cleared.
                    PersonenProMaschine_MaschinenProPerson = default;

                    NotifyPropertyChanged(m => TypeOfMaschinenBedienung);
                    NotifyPropertyChanged(m => ArtMaschinenbedienungAsText);
                    NotifyPropertyChanged(m => BedienungsDetailsAsText);
                }
            }
        }

        public ETypeOfMaschinenstundensatz? TypeOfMaschinenstundensatz
        {
            get => _variante.TypeOfMaschinenstundensatz;
            set
            {
                // Unlike TypeOfMaschinenBedienung, there is no equality test, so even re-selecting
                // the same rate type clears the entered rate below.
                _variante.TypeOfMaschinenstundensatz = value;

                NotifyPropertyChanged(m => TypeOfMaschinenstundensatz);

                // Each rate type expects a different meaning of the rate, so the old rate is reset
                // through its setter, which also notifies it.
                MaschinenStundensatz = default;
                NotifyPropertyChanged(m => MaschinenStundensatzDetailsAsText);

                // The flags below are derived from the rate type and drive which input fields are
                // visible, so each gets its own notification.
                NotifyPropertyChanged(m => HaveToInputFertigungsKostenZuschlagsatz);
                NotifyPropertyChanged(m => IsMaschinenStundensatz2Oder3);
                NotifyPropertyChanged(m => IsMaschinenStundensatz3);
                NotifyPropertyChanged(m => IsMaschinenStundensatzCalculated);
                NotifyPropertyChanged(m => TypeOfMaschinenstundensatzAsText);
            }
        }

        public string TypeOfMaschinenstundensatzAsText
        {
            get
            {
                // Checks for null before the switch so that a missing variant and a missing rate
                // type both give null.
                if (_variante?.TypeOfMaschinenstundensatz == null)
                {
                    return null;
                }

                switch (_variante.TypeOfMaschinenstundensatz)
                {
                    case ETypeOfMaschinenstundensatz.Berechnung:
                        {
                            return Resources.Berechnung;
                        }

                    case ETypeOfMaschinenstundensatz.Stundensatz_1:
                        {
                            // The entered rates show the common input label, a hyphen and the rate
                            // label, for example the input label, " - " and rate 1.
                            return Resources.Eingabe + " - " + Resources.Stundensatz_1;
                        }

                    case ETypeOfMaschinenstundensatz.Stundensatz_2:
                        {
                            return Resources.Eingabe + " - " + Resources.Stundensatz_2;
                        }

                    case ETypeOfMaschinenstundensatz.Stundensatz_3:
                        {
                            return Resources.Eingabe + " - " + Resources.Stundensatz_3;
                        }

                    default:
                        {
                            return null;
                        }
                }
            }
        }

        public ETypeOfPressDruckBereich? TypeOfPressdruckBereich
        {
            get => _variante.TypeOfPressdruckBereich;
            set
            {
                _variante.TypeOfPressdruckBereich = value;
                NotifyPropertyChanged(m => TypeOfPressdruckBereich);
                NotifyPropertyChanged(m => PressDruckBereichAsText);

                UpdateOrientierungsWert_VerschleissStandzahl();
                UpdateOrientierungsWert_StueckzahlFuerWkzAbschreibung();
            }
        }

        public ETypeOfRitzhaerteNachMohs? TypeOfRitzhaerteNachMohs
        {
            get => _variante.TypeOfRitzhaerteNachMohs;
            set
            {
                _variante.TypeOfRitzhaerteNachMohs = value;
                NotifyPropertyChanged(m => TypeOfRitzhaerteNachMohs);
                NotifyPropertyChanged(m => PolymerMitFestenZusatzstoffenAsText);

                UpdateOrientierungsWert_VerschleissStandzahl();
                UpdateOrientierungsWert_StueckzahlFuerWkzAbschreibung();
            }
        }

        public ETypeOfSchichtSystem? TypeOfSchichtSystem
        {
            get => _variante.TypeOfSchichtSystem;
            set
            {
                _variante.TypeOfSchichtSystem = value;
                NotifyPropertyChanged(m => TypeOfSchichtSystem);

                // Picking a shift system fills in its calendar runtime per year from
                // OrientierungsWerte.Kalenderzeitfonds, replacing any value entered before.
                // Clearing the shift system keeps the old runtime.
                if (value != null)
                {
                    KalendarischVerfuegbareMaschinenlaufzeitProJahr = OrientierungsWerte.Kalenderzeitfonds(value);
                }

                NotifyPropertyChanged(m => SchichtSystemText);
            }
        }

        public ETypeOfWerkzeug? TypeOfWerkzeug
        {
            get => _variante.GetTypeOfWerkzeug();
            set
            {
                // The tool type is not stored here. The view callback is expected to change the
                // variant's tool, and the getter then reads the type back through
                // GetTypeOfWerkzeug; with no view or callback, nothing changes but the
                // notifications still fire.
                _ui?.OnTypeOfWerkzeugChanged?.Invoke(_variante, value);

                NotifyPropertyChanged(m => TypeOfWerkzeug);
                NotifyPropertyChanged(m => WerkzeugTypAsText);
                NotifyPropertyChanged(m => IsEinfachWerkzeug);

                // A new tool object can carry other cavity counts and cost limits, so every
                // property read from the tool is refreshed.
                NotifyPropertyChanged(m => WerkzeugkostenMaximalfachzahl);
                NotifyPropertyChanged(m => WerkzeugkostenMindestfachzahl);
                NotifyPropertyChanged(m => TechnischMoeglicheMaximalfachzahl);
                NotifyPropertyChanged(m => TechnischErforderlicheMindestfachzahl);

                NotifyPropertyChanged(m => FachzahlFuerCalculation);

                NotifyPropertyChanged(m => FormkonturKosten_Orientierung);

                // Form-contour and tool-cost orientation values depend on the tool type, so they
                // are queried again after the swap.
                UpdateOrientierungsWerte_FormkonturUndWerkzeugKosten();
            }
        }

        public System.Windows.Media.Brush ValidBrush_Allgemeines
        {
            get
            {
                // IndianRed marks a section with missing or invalid inputs, and Black marks a
                // valid one; the same pattern holds for the other section brushes.
                if (!InputValidations.IsValid_Allgemeines(_variante))
                {
                    return System.Windows.Media.Brushes.IndianRed;
                }
                else
                {
                    return System.Windows.Media.Brushes.Black;
                }
            }
        }

        public System.Windows.Media.Brush ValidBrush_Fertigungsverfahren
        {
            get
            {
                if (!InputValidations.IsValid_Fertigungsverfahren(_variante))
                {
                    return System.Windows.Media.Brushes.IndianRed;
                }
                else
                {
                    return System.Windows.Media.Brushes.Black;
                }
            }
        }

        public System.Windows.Media.Brush ValidBrush_Inputs
        {
            get
            {
                // The checks are joined with &&, so evaluation stops at the first failing section
                // and the later checks are not run. Their out detail texts are discarded, because
                // only the overall colour is needed.
                if (!(
                         InputValidations.IsValid_Allgemeines(_variante) &&
                         InputValidations.IsValid_Fertigungsverfahren(_variante) &&
                         InputValidations.IsValid_MaschinenlaufzeitZykluszeit(_variante, out _) &&
                         InputValidations.IsValid_StueckzahlenAusschussLosfertigung(_variante, out _) &&
                         InputValidations.IsValid_Verschleiss(_variante, out _) &&
                         InputValidations.IsValid_WerkzeugFachzahlen(_variante, out _) &&
                         InputValidations.IsValid_Kosten(_variante, out _)
                    ))
                {
                    return System.Windows.Media.Brushes.IndianRed;
                }
                else
                {
                    return System.Windows.Media.Brushes.Black;
                }
            }
        }

        public System.Windows.Media.Brush ValidBrush_Kosten
        {
            get
            {
                if (!InputValidations.IsValid_Kosten(_variante, out var _))
                {
                    return System.Windows.Media.Brushes.IndianRed;
                }
                else
                {
                    return System.Windows.Media.Brushes.Black;
                }
            }
        }

        public System.Windows.Media.Brush ValidBrush_MaschinenlaufzeitZykluszeit
        {
            get
            {
                if (!InputValidations.IsValid_MaschinenlaufzeitZykluszeit(_variante, out var _))
                {
                    return System.Windows.Media.Brushes.IndianRed;
                }
                else
                {
                    return System.Windows.Media.Brushes.Black;
                }
            }
        }

        public System.Windows.Media.Brush ValidBrush_StueckzahlenAusschussLosfertigung
        {
            get
            {
                if (!InputValidations.IsValid_StueckzahlenAusschussLosfertigung(_variante, out var _))
                {
                    return System.Windows.Media.Brushes.IndianRed;
                }
                else
                {
                    return System.Windows.Media.Brushes.Black;
                }
            }
        }

        public System.Windows.Media.Brush ValidBrush_Verschleiss
        {
            get
            {
                if (!InputValidations.IsValid_Verschleiss(_variante, out var _))
                {
                    return System.Windows.Media.Brushes.IndianRed;
                }
                else
                {
                    return System.Windows.Media.Brushes.Black;
                }
            }
        }

        public System.Windows.Media.Brush ValidBrush_WerkzeugFachzahl
        {
            get
            {
                if (!InputValidations.IsValid_WerkzeugFachzahlen(_variante, out _))
                {
                    return System.Windows.Media.Brushes.IndianRed;
                }
                else
                {
                    return System.Windows.Media.Brushes.Black;
                }
            }
        }

        public System.Windows.Media.Brush VariantBrush
        {
            get { return UiHelper.GetVarianteBrush(_variante); }
            set
            {
                // The brush must be a SolidColorBrush, or this cast throws. Only its colour is
                // stored, as a hex string on the variant, and the getter rebuilds a brush from the
                // variant through UiHelper.
                var hexColor = ((SolidColorBrush)value).Color.HexStringFromColor();
                _variante.VariantBrushHexString = hexColor;

                NotifyPropertyChanged(m => VariantBrush);
                // The transparent brush is derived from this one, so it is refreshed together with
                // it.
                NotifyPropertyChanged(m => VariantBrushTransparent);
            }
        }

        public System.Windows.Media.Brush VariantBrushTransparent
        {
            get
            {
                // Sets the opacity to 0.25 on the brush object that VariantBrush returns, and
                // returns that same object.
                var result = VariantBrush;
                result.Opacity = 0.25;
                return result;
            }
        }

        public Variante Variante
        {
            get => _variante;
            set
            {
                // No equality check; assigning any variant, even the same one, makes every
                // dependent binding re-read.
                _variante = value;
                NotifyPropertyChanged(m => Variante);

                // Swapping the variant changes nearly every value on the view model, so the full
                // notification list is raised and not only Variante.
                NotifyDependedPropertyChanges();
            }
        }

        public string VariantName
        {
            get => _variante.Name;
            set
            {
                _variante.Name = value;
                NotifyPropertyChanged(m => VariantName);
            }
        }

        public bool? VerfahrenEinspritzdruckRelevant
        {
            // Read-only; it follows the variant's process and is refreshed only through
            // NotifyDependedPropertyChanges.
            get { return _variante.VerfahrenEinspritzdruckRelevant; }
        }

        public string VerschleissBedingteFachzahl
        {
            get
            {
                var result = GetResult("verschleißbedingte Fachzahl");
                return string.Format("{0}", Property.GetValue(result?.TypeOfValue, result?.ValueVon?.ToString(), null));
            }
        }

        public int? VerschleissStandzahl
        {
            get => _variante.VerschleissStandzahl;
            set
            {
                _variante.VerschleissStandzahl = value;
                NotifyPropertyChanged(m => VerschleissStandzahl);
                UpdateOrientierungsWert_StueckzahlFuerWkzAbschreibung();
            }
        }

        public int? VerschleissStandzahl_Orientierung
        {
            get { return _ui?.OnGetVerschleissStandzahl_Orientierung?.Invoke(Variante, true); }
        }

        public int? VerschleissStueckzahl
        {
            // Shows the depreciation quantity again under a wear heading; it is read-only here,
            // and StueckzahlFuerWkzAbschreibung is the writable property.
            get { return _variante?.StueckzahlFuerWkzAbschreibung; }
        }

        public List<Todo> VerschleissTodos
        {
            get
            {
                // Builds a new list on every read, so a binding sees changes only after the
                // VerschleissTodos notification that CreateTodos raises.
                return _todos
                    .Where(m => m.EntscheidungsKontext == ETypeOfEntscheidungsKontext.Verschleiss)
                    .ToList();
            }
        }

        public int? WerkzeugKostenFürKalkulation
        {
            get => _variante.WerkzeugKostenFürKalkulation;
            set
            {
                _variante.WerkzeugKostenFürKalkulation = value;
                NotifyPropertyChanged(m => WerkzeugKostenFürKalkulation);
            }
        }

        public int? WerkzeugKostenFürKalkulation_Orientierung
        {
            get { return _ui?.OnGetWkzKosten_Orientierung?.Invoke(Variante, true); }
        }

        public int? WerkzeugkostenMaximalfachzahl
        {
            get => _variante.WerkzeugkostenMaximalfachzahl;
            set
            {
                _variante.WerkzeugkostenMaximalfachzahl = value;
                NotifyPropertyChanged(m => WerkzeugkostenMaximalfachzahl);

                UpdateOrientierungsWerte_FormkonturUndWerkzeugKosten();
            }
        }

        public int? WerkzeugkostenMindestfachzahl
        {
            get => _variante.WerkzeugkostenMindestfachzahl;
            set
            {
                _variante.WerkzeugkostenMindestfachzahl = value;
                NotifyPropertyChanged(m => WerkzeugkostenMindestfachzahl);

                UpdateOrientierungsWerte_FormkonturUndWerkzeugKosten();
            }
        }

        public string WerkzeugTypAsText
        {
            get { return _variante?.GetTypeOfWerkzeug().AsReadableText(); }
        }

        public string WirtschaftlicheFachzahl
        {
            get
            {
                var result = GetResult("wirtschaftliche Fachzahl");
                return string.Format("{0}", Property.GetValue(result?.TypeOfValue, result?.ValueVon?.ToString(), null));
            }
        }

        public int? WirtschaftlicheLosgroesze
        {
            get { return (int?)GetResult("wirtschaftliche Losgröße")?.ValueVon; }
        }

        public double? WkzStueckkosten
        {
            get { return (double?)GetResult("Werkzeug-Stückkosten")?.ValueVon; }
        }

        public double? Zykluszeit
        {
            get => _variante.Zykluszeit;
            set
            {
                _variante.Zykluszeit = value;
                NotifyPropertyChanged(m => Zykluszeit);
            }
        }

        #endregion

        #region Indexer

        public object this[string key]
        {
            get
            {
                return Indexer(key);
            }
            set
            {
                // The key is expected to look like "Stückzahl.3": the part after the first dot is
                // a 1-based year number. Convert.ToByte throws when the part is missing or is no
                // number from 0 to 255, and a 0 or a number past the list end makes the index out
                // of range.
                byte index = Convert.ToByte(key.Split('.')[1]);
                // Only a string that parses as an int is stored, converted with the invariant
                // culture; any other value, such as an empty text, clears that year's quantity to
                // null.
                _variante.JahresStueckzahlen[index - 1].Stueckzahl = (value is string jahresstueckzahl) && int.TryParse(jahresstueckzahl, out var _)
                    ? Convert.ToInt32((string)value, CultureInfo.InvariantCulture)
                    : default(int?);
                // "Item[]" is the name WPF bindings listen to for indexer changes, so every
                // "Stückzahl.n" binding re-reads after any year is changed.
                NotifyPropertyChanged("Item[]");
            }
        }

        #endregion

        #region public methods

        public bool AlleStueckkostenTeileVorhanden()
        {
            // Reads the four piece-cost properties, so each present result is unboxed as double,
            // just as in SummeStueckkosten.
            if (
                FertigungsStueckkosten == null
             || MaterialStueckkosten == null
             || QsStueckkosten == null
             || WkzStueckkosten == null
            )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fügt bei Bedarf entsprechende Todos der Todo-Liste hinzu
        /// </summary>
        public void CreateTodos(ETypeOfEntscheidungsKontext typeOfEntscheidungsKontext)
        {
            // Only the wear context is handled; any other context leaves the list untouched and
            // raises no notification.
            switch (typeOfEntscheidungsKontext)
            {
                case ETypeOfEntscheidungsKontext.Verschleiss:
                    {
                        //
                        // mögliche alte Todos entfernen
                        //
                        _todos.RemoveAll(m => m.EntscheidungsKontext == typeOfEntscheidungsKontext);

                        //
                        // ggfs. hier die int. Eingaben prüfen und ToDos der ToDo-Liste hinzufügen
                        //
                        if (TypeOfFertigungsVerfahren == null)
                        {
                            AddTodo("Fertigungsverfahren", typeOfEntscheidungsKontext);
                        }

                        NotifyPropertyChanged(m => VerschleissTodos);

                        break;
                    }
            }
        }

        public bool FormKonturKostenOrientierungsWertIsAvailable()
        {
            // Calls the view callback once more through the orientation property, so availability
            // reflects the variant at this moment.
            return FormkonturKosten_Orientierung != null;
        }

        public object Indexer(string key)
        {
            // Keys without the "Stückzahl." prefix return null. Unlike the indexer setter, this
            // method checks the prefix before it splits the key.
            if (key.StartsWith("Stückzahl."))
            {
                byte index = Convert.ToByte(key.Split('.')[1]);
                // The year number is 1-based; for example, "Stückzahl.2" reads
                // JahresStueckzahlen[1], and a year beyond the list throws.
                return _variante.JahresStueckzahlen[index - 1].Stueckzahl;
            }

            return default;
        }

        public void UpdateResults(List<Result> results)
        {
            // Clears and refills the existing list rather than keeping the caller's list, so later
            // changes to the passed list do not reach this view model. A null list makes AddRange
            // throw after the clear, which leaves no results.
            _results.Clear();
            _results.AddRange(results);

            // Raised before the chart update; the chart then reads the new results through
            // GetResult.
            NotifyDependedPropertyChanges();
            UpdateChart();
        }

        public void UpdateVariante(Variante updatedVariant)
        {
            // The Variante setter already notifies the dependent bindings. The chart below is
            // built from the current _results, which only UpdateResults replaces.
            Variante = updatedVariant;
            NotifyDependedPropertyChanges();
            UpdateChart();

            // Form-contour and tool-cost orientation values depend on the new variant's data, so
            // they are queried once the variant is in place.
            UpdateOrientierungsWerte_FormkonturUndWerkzeugKosten();
        }

        public bool WerkzeugKostenOrientierungsWertIsAvailable()
        {
            return WerkzeugKostenFürKalkulation_Orientierung != null;
        }

        #endregion

        #region Eventhandling

        private void OnVariantListDataChanged(Variante payload)
        {
            // Any change to the set of variants can add or remove candidates, so the whole list is
            // rebuilt from the view callback.
            UpdateAllPossibleAnotherVariants();
        }

        #endregion

        #region private methods

        private void AddTodo(string beschreibung, ETypeOfEntscheidungsKontext typeOfEntscheidungsKontext)
        {
            _todos.Add(new Todo { Beschreibung = beschreibung, EntscheidungsKontext = typeOfEntscheidungsKontext });
        }

        private bool CanAcceptInputs(BaseEditWindow window)
        {
            // A null parameter, or a window without a view model, keeps the command disabled.
            if (window?.ViewModel == null)
            {
                return false;
            }

            // Each edit window type maps to the one section it edits. The window's own view model
            // is validated, and it must be a VariantViewModel or the call throws. The checks can
            // also set that model's info texts.
            if (window is EditAllgemeinesWindow)
            {
                return (window.ViewModel as VariantViewModel).InputsValidAllgemeines();
            }
            else if (window is EditFertigungsverfahrenWindow)
            {
                return (window.ViewModel as VariantViewModel).InputsValidFertigungsverfahren();
            }
            else if (window is EditStueckzahlenAusschussWindow)
            {
                return (window.ViewModel as VariantViewModel).InputsValidStueckzahlenAusschuss();
            }
            else if (window is EditMaschinelaufUndZykluszeitWindow)
            {
                return (window.ViewModel as VariantViewModel).InputsValidMaschinenlaufUndZykluszeit();
            }
            else if (window is EditWkzFachzahlenUndWkzKostenWindow)
            {
                return (window.ViewModel as VariantViewModel).InputsValidWerkzeugfachzahlen();
            }
            else if (window is EditVerschleissWindow)
            {
                return (window.ViewModel as VariantViewModel).InputsValidVerschleiss();
            }
            else if (window is EditKostenWindow)
            {
                return (window.ViewModel as VariantViewModel).InputsValidKosten();
            }

            // Unknown window types never enable the command.
            return false;
        }

        private bool CmdAcceptInputs_CanExecute(object view)
        {
            // The command parameter arrives as object; anything that is not a BaseEditWindow
            // becomes null and so disables the command.
            return CanAcceptInputs(view as BaseEditWindow);
        }

        private Result GetResult(string nameOfResult)
        {
            // Names must be unique in the results: SingleOrDefault returns null when a name is
            // absent and throws when it appears twice.
            return _results?.SingleOrDefault(m => m.Name == nameOfResult);
        }

        private bool InputsValidAllgemeines()
        {
            return InputValidations.IsValid_Allgemeines(_variante);
        }

        private bool InputsValidFertigungsverfahren()
        {
            var result = InputValidations.IsValid_Fertigungsverfahren(_variante);

            // The Fertigungsverfahren check has no detail callback, so only the general hint is
            // set and CurrentInputFailedInfo stays as it was.
            CurrentInputsInfo = result ? null : Resources.vermutlich_fehlen_noch_Eingaben_Entscheidungen;

            return result;
        }

        private bool InputsValidKosten()
        {
            // The callback passes the validator's failure detail into CurrentInputFailedInfo,
            // which notifies the bound label; the other section checks below follow the same
            // pattern.
            var result = InputValidations.IsValid_Kosten(_variante, failedInfo =>
            {
                CurrentInputFailedInfo = failedInfo;
            });
            CurrentInputsInfo = result ? null : Resources.vermutlich_fehlen_noch_Eingaben_Entscheidungen;

            return result;
        }

        private bool InputsValidMaschinenlaufUndZykluszeit()
        {
            var result = InputValidations.IsValid_MaschinenlaufzeitZykluszeit(_variante, failedInfo =>
            {
                CurrentInputFailedInfo = failedInfo;
            });
            CurrentInputsInfo = result ? null : Resources.vermutlich_fehlen_noch_Eingaben_Entscheidungen;

            return result;
        }

        private bool InputsValidStueckzahlenAusschuss()
        {
            var result = InputValidations.IsValid_StueckzahlenAusschussLosfertigung(_variante, failedInfo =>
            {
                CurrentInputFailedInfo = failedInfo;
            });
            CurrentInputsInfo = result ? null : Resources.vermutlich_fehlen_noch_Eingaben_Entscheidungen;

            return result;
        }

        private bool InputsValidVerschleiss()
        {
            var result = InputValidations.IsValid_Verschleiss(_variante, failedInfo =>
            {
                CurrentInputFailedInfo = failedInfo;
            });
            CurrentInputsInfo = result ? null : Resources.vermutlich_fehlen_noch_Eingaben_Entscheidungen;

            return result;
        }

        private bool InputsValidWerkzeugfachzahlen()
        {
            var result = InputValidations.IsValid_WerkzeugFachzahlen(_variante, failedInfo =>
            {
                CurrentInputFailedInfo = failedInfo;
            });
            CurrentInputsInfo = result ? null : Resources.vermutlich_fehlen_noch_Eingaben_Entscheidungen;

            return result;
        }

        private void NotifyDependedPropertyChanges()
        {
            // Raises a change for each property that depends on _variante or _results, so the
            // bindings re-read after a variant swap or new results. A new property of that kind
            // must be added here, or it keeps its old value after UpdateVariante or UpdateResults.
            NotifyPropertyChanged(m => AngussAbfallAsText);
            NotifyPropertyChanged(m => AngussAbfallPossible);
            NotifyPropertyChanged(m => AngussAbfallZuschlag);
            NotifyPropertyChanged(m => AngussAbfallZuschlag_Orientierung);
            NotifyPropertyChanged(m => ArtMaschinenbedienungAsText);
            NotifyPropertyChanged(m => ArbeitszeitKostensatz);
            NotifyPropertyChanged(m => BedienungsDetailsAsText);
            NotifyPropertyChanged(m => EinspritzdruckBereichAsText);
            NotifyPropertyChanged(m => FachzahlFuerCalculation);
            NotifyPropertyChanged(m => FaktorWkzKompliziertheit);
            NotifyPropertyChanged(m => FertigteilMasseGrammProStck);
            NotifyPropertyChanged(m => FertigungsBedingteFachzahl);
            NotifyPropertyChanged(m => FertigungsKostenZuschlagsFaktor_Orientierung);
            NotifyPropertyChanged(m => FertigungsStueckkosten);
            NotifyPropertyChanged(m => FertigungsToleranzanforderungAsText);
            NotifyPropertyChanged(m => FertigungsverfahrenText);
            NotifyPropertyChanged(m => FormKonturKosten);
            NotifyPropertyChanged(m => FormkonturKosten_Orientierung);
            NotifyPropertyChanged(m => GemeinkostenZuschlagsFaktorArbeitszeitKosten);
            NotifyPropertyChanged(m => GesamtWkzBedarfDerSerie);
            NotifyPropertyChanged(m => HaerteZustandWkzKonturteileAsText);
            NotifyPropertyChanged(m => IsEinfachWerkzeug);
            NotifyPropertyChanged(m => IsMaschinenStundensatz2Oder3);
            NotifyPropertyChanged(m => IsMaschinenStundensatz3);
            NotifyPropertyChanged(m => IsMaschinenStundensatzCalculated);
            NotifyPropertyChanged(m => JaehrlichVerfuegbareMaschinenLaufzeit_Berechnet);
            NotifyPropertyChanged(m => JaehrlichVerfuegbareMaschinenLaufzeit_VonBis_Orientierung);
            NotifyPropertyChanged(m => JahresAbschreibungssatz_Orientierung);
            NotifyPropertyChanged(m => JahresVerrechnungssatz_Inst_Rep_Wartung_Orientierung);
            NotifyPropertyChanged(m => KalendarischVerfuegbareMaschinenlaufzeitProJahr);
            NotifyPropertyChanged(m => KalkulatorischerJahreszinssatz);
            NotifyPropertyChanged(m => KompliziertheitWkzAufbauAsText);
            NotifyPropertyChanged(m => KonturOberflaechenBeschaffenheitAsText);
            NotifyPropertyChanged(m => LosGroessenFertigung);
            NotifyPropertyChanged(m => MaschinenBelegungszeitenAsText);
            NotifyPropertyChanged(m => MaschinenStundensatz);
            NotifyPropertyChanged(m => MaschinenStundensatzDetailsAsText);
            NotifyPropertyChanged(m => MaterialStueckkosten);
            NotifyPropertyChanged(m => MaterialVerrechnungPreisEuroProKg);
            NotifyPropertyChanged(m => MaterialverlustZuschlag);
            NotifyPropertyChanged(m => MaterialverlustZuschlag_Orientierung);
            NotifyPropertyChanged(m => MechanWkzBeanspruchungAsText);
            NotifyPropertyChanged(m => MitAngussAbfall);
            NotifyPropertyChanged(m => OptimaleFachzahl);
            NotifyPropertyChanged(m => PolymerMitFestenZusatzstoffenAsText);
            NotifyPropertyChanged(m => PressDruckBereichAsText);
            NotifyPropertyChanged(m => ProzentAusschuss);
            NotifyPropertyChanged(m => QsStueckkosten);
            NotifyPropertyChanged(m => QualitaetsSicherungZuschlagsSatz);
            NotifyPropertyChanged(m => QualitaetsSicherungZuschlagsSatz_Orientierung);
            NotifyPropertyChanged(m => RuestzeitUmstellungFertLose);
            NotifyPropertyChanged(m => SchichtSystemText);
            NotifyPropertyChanged(m => SelbstkostenRentabilitaetsrate);
            NotifyPropertyChanged(m => StillstandzeitenProzent);
            NotifyPropertyChanged(m => StillstandzeitenProzent_VonBis_Orientierung);
            NotifyPropertyChanged(m => StueckzahlFuerWkzAbschreibung);
            NotifyPropertyChanged(m => StueckzahlFuerWkzAbschreibung_Orientierung);
            NotifyPropertyChanged(m => SummeStueckkosten);
            NotifyPropertyChanged(m => TechnischErforderlicheMindestfachzahl);
            NotifyPropertyChanged(m => TechnischMoeglicheMaximalfachzahl);
            NotifyPropertyChanged(m => TypeOfFertigungsVerfahren);
            NotifyPropertyChanged(m => TypeOfMaschinenstundensatz);
            NotifyPropertyChanged(m => TypeOfMaschinenstundensatzAsText);
            NotifyPropertyChanged(m => TypeOfWerkzeug);
            NotifyPropertyChanged(m => ValidBrush_Allgemeines);
            NotifyPropertyChanged(m => ValidBrush_Fertigungsverfahren);
            NotifyPropertyChanged(m => ValidBrush_Kosten);
            NotifyPropertyChanged(m => ValidBrush_MaschinenlaufzeitZykluszeit);
            NotifyPropertyChanged(m => ValidBrush_StueckzahlenAusschussLosfertigung);
            NotifyPropertyChanged(m => ValidBrush_Verschleiss);
            NotifyPropertyChanged(m => ValidBrush_WerkzeugFachzahl);
            NotifyPropertyChanged(m => ValidBrush_Inputs);
            NotifyPropertyChanged(m => VariantBrush);
            NotifyPropertyChanged(m => VariantBrushTransparent);
            NotifyPropertyChanged(m => VariantName);
            NotifyPropertyChanged(m => VerschleissBedingteFachzahl);
            NotifyPropertyChanged(m => VerfahrenEinspritzdruckRelevant);
            NotifyPropertyChanged(m => VerschleissStandzahl);
            NotifyPropertyChanged(m => VerschleissStandzahl_Orientierung);
            NotifyPropertyChanged(m => VerschleissStueckzahl);
            NotifyPropertyChanged(m => WerkzeugTypAsText);
            NotifyPropertyChanged(m => WerkzeugkostenMaximalfachzahl);
            NotifyPropertyChanged(m => WerkzeugkostenMindestfachzahl);
            NotifyPropertyChanged(m => WerkzeugKostenFürKalkulation);
            NotifyPropertyChanged(m => WirtschaftlicheFachzahl);
            NotifyPropertyChanged(m => WirtschaftlicheLosgroesze);
            NotifyPropertyChanged(m => WkzStueckkosten);
            NotifyPropertyChanged(m => Zykluszeit);
            NotifyPropertyChanged(m => PersonenProMaschine_MaschinenProPerson);
            NotifyPropertyChanged(m => PolymerOhneFesteZusatzstoffe);
            NotifyPropertyChanged(m => SelectedColor);
            NotifyPropertyChanged(m => TypeOfAngussAnschnitt);
            NotifyPropertyChanged(m => TypeOfEinspritzdruckBereich);
            NotifyPropertyChanged(m => TypeOfFertigungsToleranzanforderung);
            NotifyPropertyChanged(m => TypeOfHaerteZustandWkzKonturteile);
            NotifyPropertyChanged(m => TypeOfKonturOberflaechenBeschaffenheit);
            NotifyPropertyChanged(m => TypeOfMaschinenBedienung);
            NotifyPropertyChanged(m => TypeOfPressdruckBereich);
            NotifyPropertyChanged(m => TypeOfRitzhaerteNachMohs);
            NotifyPropertyChanged(m => TypeOfSchichtSystem);
            NotifyPropertyChanged(m => WerkzeugKostenFürKalkulation_Orientierung);
            // Refreshes every indexer binding, that is every yearly quantity, in one notification.
            NotifyPropertyChanged("Item[]");
        }

        private void UpdateAllPossibleAnotherVariants()
        {
            // Clears first, so a null view or callback leaves an empty list instead of the old
            // candidates.
            AllPossibleAnotherVariants.Clear();

            // The callback returns a List of the other variants for the given one, filled one Add
            // at a time into the bound collection.
            _ui?.OnGetAllAnotherVariants?.Invoke(Variante)?.ForEach(r => AllPossibleAnotherVariants.Add(r));

            // The collection already raises its own change events; this extra notification is for
            // bindings on the property itself.
            NotifyPropertyChanged(m => AllPossibleAnotherVariants);
        }

        private void UpdateChart()
        {
            // The argument order is material, QS, manufacturing, tool, which must match
            // UpdateValues. The as cast turns a missing result, or a value that is not a double,
            // into null instead of throwing.
            _stueckkostenVerteilung?.UpdateValues(
                GetResult("Material-StückKosten")?.ValueVon as double?,
                GetResult("QS-StückKosten")?.ValueVon as double?,
                GetResult("Fertigungs-Stückkosten")?.ValueVon as double?,
                GetResult("Werkzeug-Stückkosten")?.ValueVon as double?);

            // The parts list is exposed directly from the chart model, so this notification is
            // what makes the chart redraw.
            NotifyPropertyChanged(m => StueckkostenVerteilungParts);
        }

        private void UpdateOrientierungsWert_StueckzahlFuerWkzAbschreibung()
        {
            // The callback result is not kept here; the notification below makes the binding read
            // StueckzahlFuerWkzAbschreibung_Orientierung, whose getter calls the callback again.
            _ui?.OnGetStueckzahlFuerWkzAbschreibung_Orientierung?.Invoke(Variante, true);

            NotifyPropertyChanged(m => StueckzahlFuerWkzAbschreibung_Orientierung);
        }

        private void UpdateOrientierungsWert_VerschleissStandzahl()
        {
            // Same pattern as above for the wear service-life orientation: query, then notify so
            // the getter is read again.
            _ui?.OnGetVerschleissStandzahl_Orientierung?.Invoke(Variante, true);

            NotifyPropertyChanged(m => VerschleissStandzahl_Orientierung);
        }

        private void UpdateOrientierungsWerte_FormkonturUndWerkzeugKosten()
        {
            // Form-contour costs are queried before tool costs, and each is followed by its own
            // notification so the two bindings refresh separately.
            _ui?.OnGetFormkonturKosten_Orientierung?.Invoke(Variante, true);

            NotifyPropertyChanged(m => FormkonturKosten_Orientierung);

            _ui?.OnGetWkzKosten_Orientierung?.Invoke(Variante, true);

            NotifyPropertyChanged(m => WerkzeugKostenFürKalkulation_Orientierung);
        }

        #endregion
    }
}
