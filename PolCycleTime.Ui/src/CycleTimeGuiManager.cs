using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using Newtonsoft.Json;
using PolCycleTime.DataModel.Core;
using PolCycleTime.Domain;
using PolCycleTime.Modules.SharedUi;
using PolCycleTime.Modules.SharedUi.ItemViewModels;
using PolCycleTime.Modules.SharedUi.ViewModels;
using PolCycleTime.Ui.Interfaces;
using PolCycleTime.Ui.ItemViewModels;
using PolCycleTime.Ui.PrismEvents;
using PolCycleTime.Ui.ViewModels;
using PolCycleTime.Ui.ViewModels.OwnData;
using PolCycleTime.Ui.Views;
using PolCycleTime.Ui.Views.OwnData;
using PolCycleTimeNet48.DataService;
using Prism.Events;
using Telvibex.Common.App.Settings;
using Telvibex.Common.Wpf;
using Telvibex.Common.Wpf.Helper;
using Telvibex.Constants;
using Telvibex.LoggingService;
using Telvibex.PolCycleTime.Common.Domain.CycleTime;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;
using Telvibex.PrismEvents;
using Telvibex.PrismServices;
using ETypeOfGeometrie = Telvibex.PolCycleTime.Common.Domain.Geometrien.GeometrieBase.ETypeOfGeometrie;
using Resources = PolCycleTime.Language.Properties.Resources;

namespace PolCycleTime.Ui
{
    /// <summary>
    /// The cycle-time module's catalogue as the UI shows it (compounds, additives and machines of the
    /// database merged with the user's own data), the demo state, the project file format and the
    /// dialogs that enter and edit the own data. One instance serves the module.
    /// </summary>
    public class CycleTimeGuiManager
    {
        #region Fields

        private static CycleTimeGuiManager _instance;

        private readonly List<FormstoffItemViewModel> _alleFormstoffItems = new List<FormstoffItemViewModel>();
        private readonly List<ZusatzstoffItemViewModel> _alleZusatzstoffItems = new List<ZusatzstoffItemViewModel>();
        private readonly List<SgMaschineItemViewModel> _alleSgMaschinen = new List<SgMaschineItemViewModel>();
        private ILoggingService _loggingService;
        private bool _demoVersion = true;

        #endregion

        #region Konstruktor

        private CycleTimeGuiManager()
        {
            CurrentLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            JsonSettings = new JsonSerializerSettings
            {
                // The geometries of a project are kept as GeometrieBase; the type name restores each
                // one as its own geometry class.
                TypeNameHandling = TypeNameHandling.Auto,
                ObjectCreationHandling = ObjectCreationHandling.Replace
            };
        }

        #endregion

        #region Properties

        public static CycleTimeGuiManager Instance => _instance ?? (_instance = new CycleTimeGuiManager());

        public List<FormstoffItemViewModel> AlleFormstoffItems => _alleFormstoffItems;

        public List<ZusatzstoffItemViewModel> AlleZusatzstoffItems => _alleZusatzstoffItems;

        public List<SgMaschineItemViewModel> AlleSgMaschinen => _alleSgMaschinen;

        /// <summary>
        /// Two-letter code of the UI language, e.g. "de".
        /// </summary>
        public string CurrentLanguage { get; set; }

        /// <summary>
        /// True until a licence check reports the full version.
        /// </summary>
        public bool DemoVersion => _demoVersion;

        public IEventAggregator EventAggregator { get; private set; }

#if DEBUG
        public bool IsDebugConfiguration => true;
#else
        public bool IsDebugConfiguration => false;
#endif

        /// <summary>
        /// The intermediate values of the geometry calculation are for developers.
        /// </summary>
        public bool IsPossibleToShowGeometrieZwischenWerte =>
            IsDebugConfiguration || UserSettingsProvider.UserIsTelvibexDeveloper().GetValueOrDefault();

        /// <summary>
        /// Every geometry type with its name and whether it can be used: the demo version uses only
        /// the demo geometries.
        /// </summary>
        public List<Tuple<string, ETypeOfGeometrie, bool>> MoeglicheGeometrieItems =>
            GeometrienUiManager.GeometrieTypBezeichnungDictionary
                .Select(m => new Tuple<string, ETypeOfGeometrie, bool>(m.Value, m.Key, !DemoVersion || GeometrienUiManager.IsDemoGeometrie(m.Key)))
                .ToList();

        /// <summary>
        /// The settings project files (*.polcyc) are written and read with.
        /// </summary>
        public JsonSerializerSettings JsonSettings { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Joins the module's event aggregator, follows the licence state and reads the machines of
        /// the database.
        /// </summary>
        public void Init()
        {
            _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
            if (EventAggregator == null)
            {
                EventAggregator = PrismServiceManager.Instance.Resolve<IEventAggregator>();
                EventAggregator.GetEvent<LicenseCheckedEvent>().Subscribe(OnLicenseChecked);
            }

            var maschinen = PrismServiceManager.Instance.Resolve<Net48DataServicePolCycleTime>().ReadAlleMaschinen();
            _alleSgMaschinen.RemoveAll(m => !m.IsOwnMaschine);
            _alleSgMaschinen.InsertRange(0, (maschinen ?? new List<Maschine>()).Select(m => new SgMaschineItemViewModel(m, false)));
        }

        public void CreateFormstoffeItems(List<FormStoff> formStoffe)
        {
            _alleFormstoffItems.RemoveAll(m => !m.IsOwnFormStoff);
            _alleFormstoffItems.AddRange((formStoffe ?? new List<FormStoff>()).Select(m => new FormstoffItemViewModel(CurrentLanguage)
            {
                DomainFormstoff = new DmFormStoff(m),
                Useable = true
            }));
        }

        public void SetZusatzstoffe_CreateItems(List<ZusatzStoff> zusatzStoffe)
        {
            _alleZusatzstoffItems.RemoveAll(m => !m.IsOwnZusatzstoff);
            _alleZusatzstoffItems.AddRange((zusatzStoffe ?? new List<ZusatzStoff>()).Select(m => new ZusatzstoffItemViewModel(CurrentLanguage)
            {
                DomainZusatzStoff = new DmZusatzStoff(m),
                Useable = true
            }));
        }

        /// <summary>
        /// Replaces the own compounds by the given own polymers.
        /// </summary>
        public void UpdateFormstoffItemsWithOwnFormstoffItems(List<DmPolymer> polymers)
        {
            _alleFormstoffItems.RemoveAll(m => m.IsOwnFormStoff);
            var id = -1;
            foreach (var polymer in polymers ?? new List<DmPolymer>())
            {
                _alleFormstoffItems.Add(new FormstoffItemViewModel(CurrentLanguage)
                {
                    DomainFormstoff = new DmFormStoff(CreateFormstoffFromOwnPolymer(_loggingService, polymer, id--)),
                    Useable = true,
                    IsOwnFormStoff = true
                });
            }
        }

        /// <summary>
        /// Gives the own compound of that designation the polymer's new values; null when there is
        /// none.
        /// </summary>
        public FormstoffItemViewModel UpdateFormstoffItemsWithOwnFormstoffItem(DmPolymer polymer)
        {
            var item = _alleFormstoffItems.FirstOrDefault(m => m.IsOwnFormStoff && m.PolymerKuerzel == polymer?.Designation);
            if (item == null)
                return null;

            item.DomainFormstoff = new DmFormStoff(CreateFormstoffFromOwnPolymer(_loggingService, polymer, item.DomainFormstoff.FormStoff.Polymere.Id));
            return item;
        }

        public void UpdateZusatzstoffItemsWithOwnZusatzstoffItems(List<Additive> additives)
        {
            _alleZusatzstoffItems.RemoveAll(m => m.IsOwnZusatzstoff);
            var id = -1;
            foreach (var additive in additives ?? new List<Additive>())
            {
                var zusatzStoff = CreateZusatzstoffFromOwnZusatzstoff(_loggingService, additive);
                zusatzStoff.Id = id--;
                _alleZusatzstoffItems.Add(new ZusatzstoffItemViewModel(CurrentLanguage)
                {
                    DomainZusatzStoff = new DmZusatzStoff(zusatzStoff),
                    Useable = true,
                    IsOwnZusatzstoff = true
                });
            }
        }

        public ZusatzstoffItemViewModel UpdateZusatzstoffItemsWithOwnZusatzstoffItem(Additive additive)
        {
            var item = _alleZusatzstoffItems.FirstOrDefault(m => m.IsOwnZusatzstoff && m.Kuerzel == additive?.Designation);
            if (item == null)
                return null;

            var zusatzStoff = CreateZusatzstoffFromOwnZusatzstoff(_loggingService, additive);
            zusatzStoff.Id = item.DomainZusatzStoff.ZusatzStoff.Id;
            item.DomainZusatzStoff = new DmZusatzStoff(zusatzStoff);
            return item;
        }

        public void UpdateMaschineItemsWithOwnMaschineItems(List<SgMaschine> maschinen)
        {
            _alleSgMaschinen.RemoveAll(m => m.IsOwnMaschine);
            _alleSgMaschinen.AddRange((maschinen ?? new List<SgMaschine>()).Select(m => new SgMaschineItemViewModel(CreateMaschineFromOwnMaschine(m), true)));
        }

        public SgMaschineItemViewModel UpdateMaschineItemsWithOwnMaschineItem(SgMaschine maschine)
        {
            var item = _alleSgMaschinen.FirstOrDefault(m => m.IsOwnMaschine && m.Maschine.Bezeichnung == maschine?.Designation);
            if (item != null)
            {
                item.Maschine = CreateMaschineFromOwnMaschine(maschine);
            }

            return item;
        }

        public FormstoffItemViewModel GetFormstoffItemByPolymerKuerzel(string polymerKuerzel)
        {
            return _alleFormstoffItems.FirstOrDefault(m => m.PolymerKuerzel == polymerKuerzel);
        }

        public ZusatzstoffItemViewModel GetZusatzstoffItemByKuerzel(string kuerzel)
        {
            return _alleZusatzstoffItems.FirstOrDefault(m => m.Kuerzel == kuerzel);
        }

        public ImageSource GetImageSource(ETypeOfGeometrie typeOfGeometrie)
        {
            return Images.GetBitmapImageFromResources(GeometrienUiManager.GetImageUriString(typeOfGeometrie));
        }

        /// <summary>
        /// Shows the machines; with selectable the user picks one, which is returned (null on cancel).
        /// </summary>
        public SgMaschineItemViewModel ShowSgmMaschinenExecute(object selectable)
        {
            var window = new SgmMaschinenWindow(selectable as bool? ?? (selectable as string == bool.TrueString))
            {
                Owner = WindowsHelper.GetCurrentFirstActiveWindow()
            };
            return window.ShowDialog() == true ? window.SelectedMaschineItem : null;
        }

        /// <summary>
        /// Shows the melt-density calculation; with takeOver its result is returned when the user
        /// takes it over.
        /// </summary>
        public double? ShowCalcDichteSchmelzeWindow(bool takeOver)
        {
            var window = new DichteSchmelzeWindow(takeOver) { Owner = WindowsHelper.GetCurrentFirstActiveWindow() };
            return window.ShowDialog() == true && takeOver ? window.DichteDerSchmelze : null;
        }

        /// <summary>
        /// Reads a project file's text; null when it is no valid project.
        /// </summary>
        public DataContainerPolCycleTime ConvertAndDeserializeDataFromDataContainer(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<DataContainerPolCycleTime>(json, JsonSettings);
            }
            catch (Exception e)
            {
                _loggingService?.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, e.Message);
                return null;
            }
        }

        /// <summary>
        /// Puts the values of a project file into the project. The polymer and the additives are
        /// taken from the catalogue by their short names (the demo version takes only usable ones);
        /// the geometries keep their ids. onInfo receives what could not be taken over.
        /// </summary>
        public void SetProjectMembers(ref Project project, DataContainerPolCycleTime data, Action<string> onInfo = null)
        {
            if (project == null || data == null)
                return;

            try
            {
                project.Name = data.ProjektName;
                project.Bearbeiter = data.ProjektBearbeiter;
                project.Beschreibung = data.ProjektBeschreibung;
                project.LetzteBearbeitung = data.SaveDateTime;

                var formstoffItem = string.IsNullOrEmpty(data.PolymerKuerzel) ? null : GetFormstoffItemByPolymerKuerzel(data.PolymerKuerzel);
                if (formstoffItem != null && (!DemoVersion || formstoffItem.Useable))
                {
                    project.Polymer = formstoffItem.DomainFormstoff.FormStoff.Polymere;
                    project.RelatedDomainFormStoff = formstoffItem.DomainFormstoff;
                }

                foreach (var zusatzStoffanteil in data.ZusatzStoffanteile ?? new List<KeyValuePair<string, double>>())
                {
                    var zusatzstoffItem = GetZusatzstoffItemByKuerzel(zusatzStoffanteil.Key);
                    if (zusatzstoffItem == null || (DemoVersion && !zusatzstoffItem.Useable))
                        continue;

                    project.AddZusatzstoffanteil(new ZusatzStoffAnteil
                    {
                        ZusatzStoffe = zusatzstoffItem.DomainZusatzStoff.ZusatzStoff,
                        ProzentVon = zusatzStoffanteil.Value,
                        ProzentBis = zusatzStoffanteil.Value
                    });
                }

                project.FormmasseEnthaeltNukleierungsmittel = data.FormmasseEnthaeltNukleierungsMittel;
                project.SchmelzeStabEingeschraenktWegenSpezZusaetze = data.SchmelzeStabilitaetEingeschraenktWegenZusaetze;
                project.FormStoffHaerteBereichByUser = data.FormstoffHaerteBereichByUser;
                project.FormmasseFliessfaehigkeit = data.FormmasseFliessfaehigkeit;
                project.GrosserGlanzUndPraeziseEntformungGefordert = data.GrosserGlanzUndPraeziseEntformungGefordert;
                project.SindBindenaehteZuErwarten = data.SindBindenaehteZuErwarten;
                project.SollHoherKristallisationsgradAngestrebtWerden = data.SollHoherKristallisationsgradAngestrebtWerden;
                project.BestehtGefahrVonSpannungsrissBildung = data.BestehtGefahrVonSpannungsrissBildung;
                project.FormteilFuerOptischAktiveAnwendungen = data.FormteilFuerOptischAktiveAnwendungen;
                project.FliesswiderstandWkzKonturen = data.FliesswiderstandWkzKonturen;
                project.MasseTemperatur = data.MasseTemperatur;
                project.TypeOfWerkzeugKonturWerkstoffe = data.TypeOfWerkzeugKonturWerkstoffe;
                // Setting this answer clears the contour temperature, so it comes first.
                project.KuehlzeitReduzierung_AkzeptiereUnruhigeFtOberflaeche = data.KuehlzeitReduzierung_AkzeptiereUnruhigeFtOberflaeche;
                project.KonturTemperatur = data.KonturTemperatur;
                project.TypeOfZusatzkuehlung = data.TypeOfZusatzkuehlung;
                project.TypeOfAngussEntformung = data.TypeOfAngussEntformung;
                project.ErwarteteEinfallStellen = data.ErwarteteEinfallStellen;
                project.DeformationBeiEntformung = data.DeformationBeiEntformung;
                project.TypeOfFertigungsGenauigkeit = data.TypeOfFertigungsGenauigkeit;
                project.Formteilverzug = data.Formteilverzug;
                // Setting the demoulding type clears the demould time or the cavity count, so it
                // comes first.
                project.ZyklusZeitTypeOfEntformung = data.ZyklusZeitTypeOfEntformung;
                project.EntformzeitSekunden = data.EntformzeitSekunden;
                project.Werkzeugfachzahl = data.Werkzeugfachzahl;
                project.TrockenlaufZeitSekunden = data.TrockenlaufZeitSekunden;
                if (data.VerweilzeitData != null)
                {
                    project.VerweilzeitData = data.VerweilzeitData;
                }

                foreach (var geometrie in (data.Geometrien ?? new List<GeometrieBase>()).Where(m => m != null))
                {
                    project.AddGeometrie(geometrie, geometrie.Id != 0 ? geometrie.Id : (long?)null);
                }
            }
            catch (Exception e)
            {
                _loggingService?.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, e.Message);
                onInfo?.Invoke(Telvibex.Common.Language.Properties.Resources.Die_Datei_enhält_ungültige_Daten_bzw__das_Datei_Format_ist_ungültig_);
            }
        }

        #endregion

        #region static Functions

        public static void InputAndAddOwnPolymer(ICycleTimeInteractorUi interactorUi, IEventAggregator eventAggregator)
        {
            var viewModel = new OwnPolymerViewModel(new DmPolymer());
            if (!ShowOwnDataWindow(Resources.Polymer_hinzufügen, viewModel,
                    () => InteractorCycleTime.Instance.DataAreValidToAdd(viewModel.Polymer, out var info) ? null : info))
                return;

            var polymers = interactorUi?.OnAddOwnPolymer?.Invoke(viewModel.Polymer);
            eventAggregator?.GetEvent<OwnPolymerListChanged>().Publish(polymers);
        }

        public static void InputAndAddOwnZusatzstoff(ICycleTimeInteractorUi interactorUi, IEventAggregator eventAggregator)
        {
            var viewModel = new OwnZusatzstoffViewModel(new Additive());
            if (!ShowOwnDataWindow(Resources.Zusatzstoff_hinzufügen, viewModel,
                    () => InteractorCycleTime.Instance.DataAreValidToAdd(viewModel.Zusatzstoff, out var info) ? null : info))
                return;

            var zusatzstoffe = interactorUi?.OnAddOwnZusatzstoff?.Invoke(viewModel.Zusatzstoff);
            eventAggregator?.GetEvent<OwnZusatzstoffListChanged>().Publish(zusatzstoffe);
        }

        public static void InputAndAddOwnSgMaschine(ICycleTimeInteractorUi interactorUi, IEventAggregator eventAggregator)
        {
            var viewModel = new OwnSgMaschineViewModel(new SgMaschine());
            if (!ShowOwnDataWindow(Resources.SG_Maschine_hinzufügen, viewModel,
                    () => InteractorCycleTime.Instance.DataAreValidToAdd(viewModel.Maschine, out var info) ? null : info))
                return;

            var maschinen = interactorUi?.OnAddOwnSgMaschine?.Invoke(viewModel.Maschine);
            eventAggregator?.GetEvent<OwnSgMaschineListChanged>().Publish(maschinen);
        }

        /// <summary>
        /// Edits a copy of the polymer; returns the stored list after the change, null when the user
        /// cancels.
        /// </summary>
        public static List<DmPolymer> EditOwnPolymer(DmPolymer polymer, ICycleTimeInteractorUi interactorUi, IEventAggregator eventAggregator)
        {
            if (polymer == null)
                return null;

            var copy = new DmPolymer();
            copy.UpdateMembers(polymer);
            return EditOwnData(Resources.eigene_Polymer_Daten, new OwnPolymerViewModel(copy), copy, polymer.Designation,
                () => InteractorCycleTime.Instance.DataAreValidToUpdate(copy, out var info) ? null : info, interactorUi?.OnEditedOwnPolymer,
                eventAggregator?.GetEvent<OwnPolymerListChanged>(), eventAggregator?.GetEvent<OwnPolymerDataChanged>());
        }

        public static List<Additive> EditOwnZusatzstoff(Additive zusatzstoff, ICycleTimeInteractorUi interactorUi, IEventAggregator eventAggregator)
        {
            if (zusatzstoff == null)
                return null;

            var copy = new Additive();
            copy.UpdateMembers(zusatzstoff);
            return EditOwnData(Resources.eigene_Zusatzstoff_Daten, new OwnZusatzstoffViewModel(copy), copy, zusatzstoff.Designation,
                () => InteractorCycleTime.Instance.DataAreValidToUpdate(copy, out var info) ? null : info, interactorUi?.OnEditedOwnZusatzstoff,
                eventAggregator?.GetEvent<OwnZusatzstoffListChanged>(), eventAggregator?.GetEvent<OwnZusatzstoffDataChanged>());
        }

        public static List<SgMaschine> EditOwnMaschine(SgMaschine maschine, ICycleTimeInteractorUi interactorUi, IEventAggregator eventAggregator)
        {
            if (maschine == null)
                return null;

            var copy = new SgMaschine();
            copy.UpdateMembers(maschine);
            return EditOwnData(Resources.eigene_SG_Maschinen, new OwnSgMaschineViewModel(copy), copy, maschine.Designation,
                () => InteractorCycleTime.Instance.DataAreValidToUpdate(copy, out var info) ? null : info, interactorUi?.OnEditedOwnMaschine,
                eventAggregator?.GetEvent<OwnSgMaschineListChanged>(), eventAggregator?.GetEvent<OwnSgMaschineDataChanged>());
        }

        /// <summary>
        /// The catalogue form of an own additive: its values as the additive properties the
        /// calculation reads.
        /// </summary>
        public static ZusatzStoff CreateZusatzstoffFromOwnZusatzstoff(ILoggingService loggingService, Additive additive)
        {
            var zusatzStoff = new ZusatzStoff
            {
                Kuerzel = additive?.Designation,
                Beschreibung = additive?.Description,
                BeschreibungEn = additive?.Description
            };

            try
            {
                AddStoffEigenschaftswert(zusatzStoff.StoffEigenschaftswertes, "Dichte", additive?.Dichte, null);
                AddStoffEigenschaftswert(zusatzStoff.StoffEigenschaftswertes, "SpezWaermekapazitaet23GradC", additive?.VolumenbezogeneSpezWaermekapazitaet, null);
                AddStoffEigenschaftswert(zusatzStoff.StoffEigenschaftswertes, "Waermeleitfaehigkeit23C", additive?.Waermeleitzahl, null);
            }
            catch (Exception e)
            {
                loggingService?.ErrorFormat(typeof(CycleTimeGuiManager), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, e.Message);
            }

            return zusatzStoff;
        }

        #endregion

        #region Private Methods

        private void OnLicenseChecked(LicenseCheckedPayload payload)
        {
            _demoVersion = payload?.FullVersion != true;
        }

        /// <summary>
        /// Shows the dialog for one own-data entry; OK is refused while validate returns a message.
        /// </summary>
        private static bool ShowOwnDataWindow(string title, object viewModel, Func<string> validate)
        {
            var window = new OwnDataEditWindow
            {
                Title = title,
                DataContext = viewModel,
                OnValidate = validate,
                Owner = WindowsHelper.GetCurrentFirstActiveWindow()
            };
            return window.ShowDialog() == true;
        }

        /// <summary>After OK the copy replaces the entry of that designation; both changes are published.</summary>
        private static List<T> EditOwnData<T>(string title, object viewModel, T copy, string designation, Func<string> validate,
            Func<T, string, List<T>> onEdited, PubSubEvent<List<T>> listChanged, PubSubEvent<T> dataChanged)
        {
            if (!ShowOwnDataWindow(title, viewModel, validate))
                return null;

            var list = onEdited?.Invoke(copy, designation);
            listChanged?.Publish(list);
            dataChanged?.Publish(copy);
            return list;
        }

        /// <summary>
        /// The catalogue form of an own polymer (the reverse of OwnPolymerViewModel.TakeOverData).
        /// </summary>
        private static FormStoff CreateFormstoffFromOwnPolymer(ILoggingService loggingService, DmPolymer polymer, long id)
        {
            var formStoff = new FormStoff
            {
                Id = id,
                Polymer_Id = id,
                Polymere = new Polymer
                {
                    Id = id,
                    Kuerzel = polymer?.Designation,
                    KuerzelEn = polymer?.Designation,
                    Beschreibung = polymer?.Description,
                    BeschreibungEn = polymer?.Description,
                    PolymerStruktur = (int?)polymer?.TypeOfPolymerStruktur ?? 0
                }
            };

            try
            {
                var werte = formStoff.StoffEigenschaftswertes;
                AddStoffEigenschaftswert(werte, "Dichte", polymer?.DichteVon, polymer?.DichteBis);
                AddStoffEigenschaftswert(werte, "E0-Modul", polymer?.E0ModulVon, polymer?.E0ModulBis);
                AddStoffEigenschaftswert(werte, "SpezVolumenImSchmelzZustand", polymer?.SpezVolumenImSchmelzZustand, null);
                AddStoffEigenschaftswert(werte, "SpezWaermekapazitaetSchmelze", polymer?.SpezWaermekapazitaetSchmelze, null);
                AddStoffEigenschaftswert(werte, "WaermeleitfaehigkeitSchmelze", polymer?.WaermeLeitfaehigkeitSchmelze, null);
                AddStoffEigenschaftswert(werte, "WaermeleitfaehigkeitErstarrung", polymer?.WaermeLeitfaehigkeitBeiErstarrung, null);
                AddStoffEigenschaftswert(werte, "SchmelzWaerme", polymer?.VolumenbezogeneSchmelzwaerme, null);
                AddStoffEigenschaftswert(werte, "GlasTemperatur", polymer?.GlasTemperatur, null);
                AddStoffEigenschaftswert(werte, "FliessTemperatur", polymer?.Fliesstemperatur, null);
                AddStoffEigenschaftswert(werte, "SchmelzTemperatur", polymer?.Schmelztemperatur, null);
                AddStoffEigenschaftswert(werte, "ErstarrungsTemperatur", polymer?.Erstarrungstemperatur, null);

                AddVerarbeitungsEigenschaftswert(formStoff, "MasseTemperatur", polymer?.MasseTemperaturVon, polymer?.MasseTemperaturBis);
                AddVerarbeitungsEigenschaftswert(formStoff, "KonturTemperatur", polymer?.KonturTemperaturVon, polymer?.KonturTemperaturBis);
                AddVerarbeitungsEigenschaftswert(formStoff, "MindestEinspritzdruck", polymer?.MindestEinspritzdruck, null);
            }
            catch (Exception e)
            {
                loggingService?.ErrorFormat(typeof(CycleTimeGuiManager), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, e.Message);
            }

            return formStoff;
        }

        private static Maschine CreateMaschineFromOwnMaschine(SgMaschine sgMaschine)
        {
            var maschine = new Maschine
            {
                Bezeichnung = sgMaschine?.Designation,
                BezeichnungEn = sgMaschine?.Designation,
                KontaktInfo = new KontaktInfo { Anschriften = new Anschrift { Name1 = sgMaschine?.Hersteller } }
            };
            AddMaschinenEigenschaftswert(maschine, DataModelKeys.MaschinenEigenschaft_Hubvolumen, sgMaschine?.Hubvolumen);
            AddMaschinenEigenschaftswert(maschine, DataModelKeys.MaschinenEigenschaft_SchliessKraft, sgMaschine?.MaximaleSchließkraft);
            AddMaschinenEigenschaftswert(maschine, DataModelKeys.MaschinenEigenschaft_SpritzEinheit, sgMaschine?.Spritzeinheit);
            AddMaschinenEigenschaftswert(maschine, DataModelKeys.MaschinenEigenschaft_Trockenlaufzeit, sgMaschine?.Trockenlaufzeit);
            return maschine;
        }

        /// <summary>
        /// The domain classes parse the stored text in the invariant format the database uses, so it is written so.
        /// </summary>
        private static void AddStoffEigenschaftswert(ICollection<StoffEigenschaftswert> werte, string key, double? von, double? bis)
        {
            if (von == null && bis == null)
                return;

            werte.Add(new StoffEigenschaftswert
            {
                Stoffeigenschaften = new Stoffeigenschaft { Key = key, Name = key },
                WertVon = von?.ToString(CultureInfo.InvariantCulture),
                WertBis = bis?.ToString(CultureInfo.InvariantCulture)
            });
        }

        private static void AddVerarbeitungsEigenschaftswert(FormStoff formStoff, string bezeichnung, double? von, double? bis)
        {
            if (von == null && bis == null)
                return;

            formStoff.VerarbeitungsEigenschaftsWertes.Add(new VerarbeitungsEigenschaftsWert
            {
                VerarbeitungsEigenschaften = new VerarbeitungsEigenschaft { Bezeichnung = bezeichnung },
                WertVon = von?.ToString(CultureInfo.InvariantCulture),
                WertBis = bis?.ToString(CultureInfo.InvariantCulture)
            });
        }

        private static void AddMaschinenEigenschaftswert(Maschine maschine, string key, double? wert)
        {
            if (wert == null)
                return;

            maschine.MaschinenEigenschaftsWertes.Add(new MaschinenEigenschaftsWert
            {
                MaschinenEigenschaften = new MaschinenEigenschaft { Key = key, Name = key },
                WertVon = wert.Value.ToString(CultureInfo.InvariantCulture)
            });
        }

        #endregion
    }
}
