/*
 * Acts as the single entry point between the conditioning views and the project, material and
 * climate data, and computes how long a polymer part must be conditioned to reach a target mean
 * water content. The constructor creates the project state and file store and subscribes to the
 * license event. Init must then run before the polymer, climate and demo-version methods, because
 * it creates or resolves those providers. Calculation validates a project and computes a
 * conditioning time for each geometry. The governing geometry's time becomes the result, and
 * CreateChartsData re-runs that calculation on single-geometry clones to build chart series over
 * temperature and initial water content.
 */
using Telvibex.ClimateNet48.DataService;
using Telvibex.Common.Wpf.Applications.DataExchange;
using Telvibex.DataModel.Core.Climate;
using Telvibex.EventLogging;
using Telvibex.LoggingService;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;
using Telvibex.PolCycleTime.Common.Domain.Konditionierung;
using Telvibex.PrismEvents;
using Telvibex.PrismServices;
using Prism.Events;
using PolCycleTime.Conditioning.Ui.DataExchangeItems;
using PolCycleTime.Conditioning.Ui.Provider;
using PolCycleTime.Conditioning.Ui.ViewModels;
using PolCycleTime.Language.Properties;
using PolCycleTime.Provider;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using Tuple = PolCycleTime.Conditioning.Ui.Tuples;

namespace PolCycleTime.Conditioning.Ui
{
    /// <summary>
    /// Holds the current project through StateProvider, so every public method that omits a project
    /// argument works on that shared instance.
    /// </summary>
    public class ConditioningInteractor
    {
        /// <summary>
        /// Assigned only in Init, so the climate lookups need Init to have run first.
        /// </summary>
        private Net48DataServiceClimate _climateDataService;
        /// <summary>
        /// Built-in polymer list, stored under the common application data folder and created in
        /// Init; own polymers may not reuse its names.
        /// </summary>
        private StoreProviderConditioning _defaultWerkstoffDataProvider;
        /// <summary>
        /// Resolved in Init; the license event handler and all geometry-availability checks go
        /// through it.
        /// </summary>
        private DemoVersionProviderConditioning _demoVersionProvider;
        private string _language;
        private ILoggingService _loggingService;
        /// <summary>
        /// User-defined polymers, stored in the folder named by a user setting, and created in
        /// Init.
        /// </summary>
        private StoreProviderConditioning _ownWerkstoffDataProvider;
        /// <summary>
        /// Holds the current project, the selected climate, the climate list and the Zusatzstoffe
        /// shared by all methods.
        /// </summary>
        private StateProvider _stateProvider;
        /// <summary>
        /// Reads and writes project files and remembers the current file path.
        /// </summary>
        private ProjectStoreProvider _storeProvider;

        public ConditioningInteractor()
        {
            // Both providers exist from construction, so project methods work before Init, but
            // polymer and climate methods do not.
            _stateProvider = new StateProvider();
            _storeProvider = new ProjectStoreProvider();
            // The null-conditional skips the subscription when no event aggregator is registered,
            // and then the demo flag is never set from a license check.
            PrismServiceManager.Instance.Resolve<IEventAggregator>()
                ?.GetEvent<LicenseCheckedEvent>().Subscribe(OnLicenseChecked);
        }



        /// <summary>
        /// Adds a user polymer and returns the refreshed own-polymer list; on failure failedInfo
        /// explains why and the list is unchanged.
        /// </summary>
        public List<ConditioningPolymer> AddOwnPolymer(ConditioningPolymer polymer, out string failedInfo)
        {
            // A name already used by a built-in polymer is rejected before the own store is
            // touched, so the two lists never share a name through this path.
            if (_defaultWerkstoffDataProvider.GetPolymer(polymer.Bezeichnung) != null)
            {
                failedInfo = string.Format(Resources.Polymer_mit_der_Bezeichnung___0___existiert_bereits_, polymer.Bezeichnung);
                return _ownWerkstoffDataProvider.GetPolymers();
            }
            return _ownWerkstoffDataProvider.AddPolymer(polymer, out failedInfo);
        }

        /// <summary>
        /// Runs the full calculation on the current project and drops the invalid flag; callers
        /// must check for null results and for a set InvalidInfo instead.
        /// </summary>
        public ConditioningResults Calculation()
        {
            bool invalid;
            return Calculation(_stateProvider.Project, out invalid);
        }

        /// <summary>
        /// Returns a result with InvalidInfo set when validation fails or no governing geometry is
        /// found. It returns null, with invalid set, when any step throws.
        /// </summary>
        public ConditioningResults Calculation(ConditioningProject project, out bool invalid)
        {
            invalid = false;
            try
            {
                if (!ProjectDataAreValid(project, out var invalidInfo))
                {
                    invalid = true;
                    return new ConditioningResults {InvalidInfo = invalidInfo, LastCalculation = DateTime.Now};
                }

                var conditioningResults = new ConditioningResults();
                conditioningResults.LastCalculation = DateTime.Now;
                conditioningResults.InvalidInfo = null;
                conditioningResults.GeometrieResults = new List<GeometrieResults>();

                var polymer = project.Polymer;
                var wassersättigungskonzentration = project.Polymer.WassersättigungsKonzentration;

                var mittlererWassergehalt = project.MittlererWassergehalt;
                EventLog.PublishIt("mittlereWassergehalt [%]", mittlererWassergehalt.Value, GetType().Namespace);

                // Concentration balance number (cs - c0) / (cs - cm). For example, saturation 3.0,
                // initial 0.2 and mean 1.6 give 2.8 / 1.4 = 2.0. Validation bounds the mean only
                // for the climate cabinet and outdoor climate types.
                var konzentrationsAusgleichszahl
                    = (wassersättigungskonzentration - project.AnfangsWassergehalt)
                      / (wassersättigungskonzentration - mittlererWassergehalt);
                EventLog.PublishIt("konzentrationsAusgleichszahl", konzentrationsAusgleichszahl.Value, GetType().Namespace);

                var conditioning = new Telvibex.PolCycleTime.Common.Domain.Konditionierung.Conditioning();

                // The diffusion coefficient depends only on polymer and temperature, so it is
                // computed once and shared by every geometry in the loop.
                var diffusionsKoeffizient =
                    conditioning.CalcDiffusionsKoeffizient(polymer, project.KonditionierTemperatur);
                EventLog.PublishIt("diffusionsKoeffizient", diffusionsKoeffizient.Value, GetType().Namespace);

                // Each geometry gets its own conditioning time; the project result is chosen from
                // these after the loop.
                foreach (var geometrie in project.Geometries)
                {
                    var geoBeschreibung = geometrie.Beschreibung;

                    var g1 = geometrie.CalculateG1();
                    var g2 = geometrie.CalculateG2();
                    var g3 = geometrie.CalculateG3();
                    var modulOnOValue = geometrie.CalculateM();
                    // Contour thickness that governs the time, derived from the geometry's own
                    // dimensions.
                    var kuehlzeitbestimmendeKonturDicke = geometrie.CalculateKuehlzeitbestimmendeKonturDicke();
                    EventLog.PublishIt($"{geoBeschreibung} konditionierzeitbestimmendeKonturDicke",
                        kuehlzeitbestimmendeKonturDicke.Value, GetType().Namespace);

                    double parameterK = 0d;
                    double parameterC = 0d;
                    double parameterQ = 0d;
                    // The basis parameters k, c and q are always looked up for the cylinder type,
                    // whatever the geometry's own type, using its G1, G2, G3 and M values.
                    GeometrieBase.GetBasisGeometrieParameter(GeometrieBase.ETypeOfBasisGeometrie.Zylinder,
                        g1, g2, g3, modulOnOValue,
                        ref parameterK,
                        ref parameterC,
                        ref parameterQ);
                    EventLog.PublishIt($"{geoBeschreibung} k", parameterK, GetType().Namespace);
                    EventLog.PublishIt($"{geoBeschreibung} q", parameterQ, GetType().Namespace);
                    EventLog.PublishIt($"{geoBeschreibung} c", parameterC, GetType().Namespace);


                    // Two time formulas are evaluated with the same inputs, and
                    // GetMaxKonditionierzeit combines them into the time stored for this geometry.
                    var konditionierzeit1 = conditioning.CalcKonditionierzeit_Tk1(
                        kuehlzeitbestimmendeKonturDicke,
                        parameterK, parameterQ, modulOnOValue.Value,
                        konzentrationsAusgleichszahl, diffusionsKoeffizient);
                    var konditionierzeit2 = conditioning.CalcKonditionierzeit_Tk2(
                        kuehlzeitbestimmendeKonturDicke,
                        parameterK, parameterQ, modulOnOValue.Value,
                        konzentrationsAusgleichszahl, diffusionsKoeffizient);
                    var konditionierzeit = conditioning.GetMaxKonditionierzeit(konditionierzeit1, konditionierzeit2);

                    // Every intermediate value is published under the geometry description, so the
                    // log lets a single result be traced step by step.
                    EventLog.PublishIt($"{geoBeschreibung} tk1", konditionierzeit1, GetType().Namespace);
                    EventLog.PublishIt($"{geoBeschreibung} tk2", konditionierzeit2, GetType().Namespace);
                    EventLog.PublishIt($"{geoBeschreibung} tk", konditionierzeit, GetType().Namespace);

                    conditioningResults.GeometrieResults.Add(new GeometrieResults
                    {
                        Geometrie = geometrie, Konditionierzeit = konditionierzeit
                    });
                }

                // Picks the geometry that decides the conditioning time for the whole project. If
                // none has a time (a target mean equal to saturation), the input is invalid.
                var resultsOfBestimmendeGeometrie = conditioningResults.GetResultsOfBestimmendeGeometrie();
                if (resultsOfBestimmendeGeometrie == null)
                {
                    invalid = true;
                    return new ConditioningResults {InvalidInfo = Resources.Daten_sind_nicht_vollständig__nicht_konsistent_oder_fehlerhaft_, LastCalculation = DateTime.Now};
                }

                // The governing geometry's time and the mean water content used are copied to the
                // top level, which is where the chart builders read the time.
                conditioningResults.BestimmendeKonditionierzeit = resultsOfBestimmendeGeometrie.Konditionierzeit;
                conditioningResults.BestimmendeGeometrie = resultsOfBestimmendeGeometrie?.Geometrie;
                conditioningResults.MittlererWassergehalt = mittlererWassergehalt;
                return conditioningResults;
            }
            catch (Exception e)
            {
                invalid = true;
                _loggingService?.ErrorFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}: {e.Message}");
                return null;
            }
        }


        /// <summary>
        /// Delegates to the demo provider, which may reset project values that the demo version
        /// does not allow.
        /// </summary>
        public bool CheckAllProjectValuesAgainstDemoVersion(ConditioningProject project)
        {
            return _demoVersionProvider.CheckAndResetAllProjectValuesAgainstDemoVersion(project);
        }

        public bool CheckGeometrieIsUseable(GeometrieBase.ETypeOfGeometrie typeOfGeometrie)
        {
            return _demoVersionProvider.CheckGeometrieIsUseable(typeOfGeometrie);
        }

        /// <summary>
        /// Builds two series for one geometry: conditioning time over temperature, and over initial
        /// water content. A null geometry yields null.
        /// </summary>
        public Tuple.ChartsData CreateChartsData(
            ConditioningProject project, GeometrieBase geometrie,
            List<ChartDataSettings> chartDataSettings)
        {
            if (geometrie == null)
                return null;

            var data = new Tuple.ChartsData();
            // The temperature range comes from the chart settings; a missing bound leaves that
            // series empty.
            ChartDataSettings.GetTemperatureRange(out var startTemp, out var endTemp, chartDataSettings);
            // Each series gets its own fresh clone, because the temperature series overwrites
            // KonditionierTemperatur on its clone and that change must not shift the second
            // series.
            if (CreateAndPrepareCloneOfProject(project, geometrie, out var projectClone))
            {
                CreateChartsDataOfKonditioniertemperatur(startTemp, endTemp, projectClone, ref data);
            }

            ChartDataSettings.GetAnfangswasserGehaltRange(out var startWassergehalt,
                out var endWassergehalt, chartDataSettings);
            // A clone without the requested geometry returns false, and that series is then
            // skipped.
            if (CreateAndPrepareCloneOfProject(project, geometrie, out projectClone))
            {
                // CalcChartStep may replace a missing end value with the polymer's saturation
                // concentration, which is why the end is passed by ref.
                var step = CalcChartStep(projectClone, startWassergehalt, ref endWassergehalt);
                CreateChartsDataOfAnfangsWassergehalt(startWassergehalt, endWassergehalt, step, projectClone, ref data);
            }

            return data;
        }

        /// <summary>
        /// Replaces the current project with an empty one and clears the stored file path.
        /// </summary>
        public ConditioningProject CreateNewProjectInstance()
        {
            var project = new ConditioningProject();
            _stateProvider.SetProject(project);
            // A new project has no file yet, so a save without a path writes none.
            _storeProvider.ResetProjectFilePath(null);
            return project;
        }

        /// <summary>
        /// Deletes by name only, so any own polymer with the same Bezeichnung is addressed.
        /// </summary>
        public List<ConditioningPolymer> DeleteOwnPolymer(ConditioningPolymer polymer, out string failedInfo)
        {
            return _ownWerkstoffDataProvider.DeleteOwnPolymer(polymer.Bezeichnung, out failedInfo);
        }

        /// <summary>
        /// Removes geometries the demo provider reports as unusable and returns true when at least
        /// one was removed.
        /// </summary>
        public bool DemoVersionCleanUp(ref ConditioningProject project)
        {
            // Ids are collected first and then removed in one RemoveAll, so the list is never
            // changed while the provider walks it.
            var notUseableGeometriesIds = _demoVersionProvider.GetNotUseableGeometrieIds(project.Geometries);
            if (notUseableGeometriesIds.Any())
            {
                project.Geometries.RemoveAll(m => notUseableGeometriesIds.Contains(m.Id));
            }
            return notUseableGeometriesIds.Any();
        }

        /// <summary>
        /// Renames or updates an own polymer; the new name is checked against the built-in list
        /// first, exactly as in AddOwnPolymer.
        /// </summary>
        public List<ConditioningPolymer> EditedOwnPolymer(ConditioningPolymer polymer, string oldBezeichnung,
            out string failedInfo)
        {
            if (_defaultWerkstoffDataProvider.GetPolymer(polymer.Bezeichnung) != null)
            {
                failedInfo = string.Format(Resources.Polymer_mit_der_Bezeichnung___0___existiert_bereits_, polymer.Bezeichnung);
                return _ownWerkstoffDataProvider.GetPolymers();
            }
            return _ownWerkstoffDataProvider.UpdatePolymer(polymer, oldBezeichnung, out failedInfo);
        }

        /// <summary>
        /// Applies an add, update or delete to the current project and returns its live geometry
        /// list; any other change type leaves the list unchanged.
        /// </summary>
        public List<GeometrieBase> GeometrieChanged(GeometrieBase geometrie,
            ProjectViewModel.ETypeOfEditChange typeOfEditChange)
        {
            if (typeOfEditChange == ProjectViewModel.ETypeOfEditChange.Add)
            {
                _stateProvider.AddGeometrie(geometrie);
            }
            else if (typeOfEditChange == ProjectViewModel.ETypeOfEditChange.Update)
            {
                _stateProvider.UpdateGeometrie(geometrie);
            }
            else if (typeOfEditChange == ProjectViewModel.ETypeOfEditChange.Delete)
            {
                _stateProvider.DeleteGeometrie(geometrie);
            }

            return _stateProvider.Project.Geometries;
        }

        /// <summary>
        /// Returns the first code in a semicolon-separated Köppen list, such as "A" for "A;B". It
        /// returns null for a missing id, unknown climate data or an empty list.
        /// </summary>
        public string GetFirstKoeppenKürzelById(long? klimaDataId)
        {
            if (klimaDataId == null)
                return null;

            var klimaData = _climateDataService.ReadKlimaData(klimaDataId.Value);
            if (klimaData == null)
                return null;

            return klimaData.KoeppenKlassifikationen?.Split(';').FirstOrDefault();
        }

        /// <summary>
        /// The color table is read from the system configuration and is null when that entry is
        /// missing.
        /// </summary>
        public FreiluftKlimaColorData GetFreiluftKlimaColorData()
        {
            var alleKlimaDaten = _climateDataService.ReadAlleKlimaDaten();
            var colorTableKlimaDaten = _climateDataService.ReadSystemConfiguration(
                "Klimadaten",
                "ColorTable")?.Value;
            return new FreiluftKlimaColorData
            {
                AlleKlimaDaten = alleKlimaDaten,
                ColorTableKlimaDaten = colorTableKlimaDaten,
                Language = _language
            };
        }

        /// <summary>
        /// Creates a project only when none is held; creating one also clears the stored file path.
        /// </summary>
        public ConditioningProject GetOrCreateProjectInstance()
        {
            if (_stateProvider.Project == null)
            {
                var project = CreateNewProjectInstance();
                _stateProvider.SetProject(project);
            }

            return _stateProvider.Project;
        }

        public List<ConditioningPolymer> GetOwnWerkstoffDaten()
        {
            // Returns null instead of throwing when Init has not yet created the own-polymer
            // store.
            return _ownWerkstoffDataProvider?.GetPolymers();
        }

        public ConditioningProject GetProjectInstance()
        {
            return _stateProvider.Project;
        }

        /// <summary>
        /// The demo version offers only Zylinder and Hohlkugel. The full version offers every type
        /// except the ones removed below, which are therefore not offered for new geometries.
        /// </summary>
        public List<GeometrieBase.ETypeOfGeometrie> GetTypesOfGeometriesAreUseable()
        {
            if (_demoVersionProvider.IsDemoVersion)
            {
                return new List<GeometrieBase.ETypeOfGeometrie>
                {
                    GeometrieBase.ETypeOfGeometrie.Zylinder,
                    GeometrieBase.ETypeOfGeometrie.Hohlkugel
                };
            }

            var typesOfGeometrie = Enum.GetValues(typeof(GeometrieBase.ETypeOfGeometrie))
                .Cast<GeometrieBase.ETypeOfGeometrie>()
                .ToList();
            typesOfGeometrie.Remove(GeometrieBase.ETypeOfGeometrie.UnendlichePlatte);
            typesOfGeometrie.Remove(GeometrieBase.ETypeOfGeometrie.KanalVerteilerRund);
            typesOfGeometrie.Remove(GeometrieBase.ETypeOfGeometrie.Vollkugel);
            typesOfGeometrie.Remove(GeometrieBase.ETypeOfGeometrie.Flachring);
            typesOfGeometrie.Remove(GeometrieBase.ETypeOfGeometrie.Rundring);
            typesOfGeometrie.Remove(GeometrieBase.ETypeOfGeometrie.Hohlkugel);
            return typesOfGeometrie;
        }

        /// <summary>
        /// Must run once before polymer, climate or demo-version methods, and after construction,
        /// so the state provider exists for the Zusatzstoffe.
        /// </summary>
        public void Init(ILoggingService loggingService,
            Net48DataServiceClimate climateDataService, string language)
        {
            _demoVersionProvider = PrismServiceManager.Instance.Resolve<DemoVersionProviderConditioning>();
            _loggingService = loggingService;
            _climateDataService = climateDataService;
            _language = language;

            var folderCommonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            // The built-in polymer file lives in a machine-wide folder, so all users see the same
            // defaults.
            var file_Predicate_DataPath = Path.Combine(folderCommonAppData, "Telvibex", "PolCycleTime");
            _defaultWerkstoffDataProvider
                = new StoreProviderConditioning(file_Predicate_DataPath, StoreProviderConditioning.FILENAME_CONDITIONING_POLYMER_DATA);
            _defaultWerkstoffDataProvider.CreateTheFileIfNotExists();

            // Zusatzstoffe are read once here and kept in state; GetZusatzstoffDaten only returns
            // this copy.
            var zusatzstoffe = PrismServiceManager.Instance.Resolve<PolCycleTimeNet48.DataService.Net48DataServicePolCycleTime>().ReadAllZusatzstoffe();
            _stateProvider.SetZusatzStoffe(zusatzstoffe);

            // The own-polymer folder comes from a user setting, so each user keeps a separate
            // list.
            var folderpath = Telvibex.Common.App.Settings.UserSettingsProvider.GetValue<string>("Folder.EigeneKunststoffe.Konditionierung");
            _ownWerkstoffDataProvider = new StoreProviderConditioning(folderpath, StoreProviderConditioning.FILENAME_OWN_CONDITIONING_DATA);
            _ownWerkstoffDataProvider.CreateTheFileIfNotExists();
        }

        /// <summary>
        /// Availability is decided by the geometry's runtime type, not by its values.
        /// </summary>
        public bool IsGeometrieUseable(GeometrieBase geometrie)
        {
            return _demoVersionProvider.IsGeometrieUseable(geometrie.GetType());
        }

        /// <summary>
        /// Loads a project file and makes it current; on failure it invokes onInvaildData and keeps
        /// the previous project.
        /// </summary>
        public ConditioningProject LoadProject(string filePath, out string dataVersion, Action onInvaildData)
        {
            // The callback offered for older data versions returns null for every input, so this
            // method supplies no conversion of its own.
            var project = _storeProvider.LoadProject(filePath, (oldVersion, fileContent, jsonSerializeSettings) =>
            {
                return null;
            }, out dataVersion);
            if (project==null)
            {
                onInvaildData?.Invoke();
                return null;
            }

            _stateProvider.SetProject(project);
            return project;
        }

        /// <summary>
        /// The polymer is stored before the null check, so selecting null clears it and returns
        /// null.
        /// </summary>
        public double? PolymerSelected(ConditioningPolymer polymer)
        {
            _stateProvider.Project.Polymer = polymer;
            var project = _stateProvider.Project;
            if (project.Polymer == null)
                return null;
            // Mean water content from the climate's absolute humidity and the polymer's saturation
            // concentration; it is null when no climate is selected or found.
            return Telvibex.PolCycleTime.Common.Domain.Konditionierung.Conditioning.CalcMittlereWassergehalt(
                GetAbsoluteLuftfeuchteAmBasispunkt(project),
                project.Polymer.WassersättigungsKonzentration);
        }

        /// <summary>
        /// A null climate returns null without changing the selection; otherwise the id is stored
        /// even when no polymer is selected yet.
        /// </summary>
        public double? RaumklimaSelected(KlimaDaten klimaDaten)
        {
            if (klimaDaten == null)
                return null;
            _stateProvider.SetSelectedKlimaId(klimaDaten.Id);

            var project = _stateProvider.Project;
            if (project.Polymer == null)
                return null;
            return Telvibex.PolCycleTime.Common.Domain.Konditionierung.Conditioning.CalcMittlereWassergehalt(
                GetAbsoluteLuftfeuchteAmBasispunkt(project),
                project.Polymer.WassersättigungsKonzentration);
        }

        public List<ConditioningPolymer> ReadAllDefaultWerkstoffdaten()
        {
            return _defaultWerkstoffDataProvider.GetPolymers();
        }

        /// <summary>
        /// Writes the current project to the given path.
        /// </summary>
        public void SaveProjectAs(string filePath)
        {
            _storeProvider.SaveProject(_stateProvider.Project, filePath);
        }

        /// <summary>
        /// Copies name, editor and description into the current project before saving, so the file
        /// and the state agree.
        /// </summary>
        public void SaveUpdatedProjectManagementData(ProjectManagementBaseData pmData)
        {
            var project = _stateProvider.Project;
            project.Name = pmData.Name;
            project.Bearbeiter = pmData.Bearbeiter;
            project.Beschreibung = pmData.Beschreibung;
            _storeProvider.SaveProject(project, pmData.FilePath);
        }

        /// <summary>
        /// GetAbsoluteLuftfeuchteAmBasispunkt looks climates up in this list through GetKlimadaten.
        /// </summary>
        public void SetAllKlimaDaten(List<KlimaDaten> alleKlimaDaten)
        {
            _stateProvider.SetAllKlimaDaten(alleKlimaDaten);
        }



        /// <summary>
        /// Divides the water-content range into 50 steps. For example, start 0.2 and end 3.2 give a
        /// step of 0.06. A null start yields a null step, which skips the series.
        /// </summary>
        private double? CalcChartStep(ConditioningProject projectClone,
            double? startWassergehalt, ref double? endWassergehalt)
        {
            if (startWassergehalt == null)
                return null;
            if (endWassergehalt == null)
                endWassergehalt = projectClone.Polymer.WassersättigungsKonzentration;
            return 1.0 * (endWassergehalt.Value - startWassergehalt.Value) / 50;
        }

        private bool CreateAndPrepareCloneOfProject(
            ConditioningProject project, GeometrieBase geometrie,
            out ConditioningProject projectClone)
        {
            // Clones so that chart runs can change temperature and water content without touching
            // the user's project.
            projectClone = project.Clone();
            // Keeps only the charted geometry, so the governing time in each chart run belongs to
            // that geometry alone.
            projectClone.Geometries.RemoveAll(m => m.Id != geometrie.Id);
            if (!projectClone.Geometries.Any())
                return false;
            return true;
        }

        private void CreateChartsDataOfAnfangsWassergehalt(
            double? startWassergehalt, double? endWassergehalt, double? step,
            ConditioningProject projectClone, ref Tuple.ChartsData data)
        {
            if (startWassergehalt == null || endWassergehalt == null || step == null)
                return;

            // The end is exclusive, so about 50 points are produced; invalid runs add no point and
            // leave gaps.
            while (startWassergehalt < endWassergehalt)
            {
                projectClone.AnfangsWassergehalt = startWassergehalt;
                var results = Calculation(projectClone, out var invalid);
                if (!invalid)
                {
                    data.AnfangsFeuchte_KonditionierZeit.Add(
                        (startWassergehalt.Value, results.BestimmendeKonditionierzeit.Value));
                }

                startWassergehalt += step;
            }
        }

        private void CreateChartsDataOfKonditioniertemperatur(
            double? startTemp, double? endTemp, ConditioningProject projectClone,
            ref Tuple.ChartsData data)
        {
            if (startTemp == null || endTemp == null)
                return;

            // Steps 2 degrees with an inclusive end; for example, 20 to 30 gives six points.
            for (var temperatur = startTemp.Value; temperatur <= endTemp; temperatur += 2)
            {
                // The cast truncates a fractional value such as 20.5 to 20 for the calculation,
                // while the chart point keeps 20.5.
                projectClone.KonditionierTemperatur = (int) temperatur;
                var results = Calculation(projectClone, out var invalid);
                if (!invalid)
                {
                    data.Temperatur_KonditionierZeit.Add((temperatur, results.BestimmendeKonditionierzeit.Value));
                }
            }
        }

        /// <summary>
        /// Reads the conversion factor of the selected climate; it is null without a climate id,
        /// without a polymer, or when the id is not in the state's list.
        /// </summary>
        private double? GetAbsoluteLuftfeuchteAmBasispunkt(ConditioningProject project)
        {
            if (project.KlimaId == null || project.Polymer == null)
                return null;

            var klimaDaten = _stateProvider.GetKlimadaten(project.KlimaId);
            return klimaDaten?.UmrechnungsfaktorWasserSaettigungsKonzentration;
        }

        private void OnLicenseChecked(LicenseCheckedPayload payload)
        {
            // A payload without FullVersion counts as a demo license.
            _demoVersionProvider.IsDemoVersion = !payload.FullVersion.GetValueOrDefault();
            // Demo restriction messages from the provider are shown to the user as warning
            // dialogs.
            _demoVersionProvider.RegisterForOnDemoVersionInfo(info =>
            {
                MessageBox.Show(info,
                    PolCycleTime.Language.Properties.Resources.DemoVersion,
                    MessageBoxButton.OK, MessageBoxImage.Warning);
            });
        }

        /// <summary>
        /// Checks run in a fixed order, and the first failure sets invalidInfo and stops, so only
        /// one message is reported.
        /// </summary>
        private bool ProjectDataAreValid(ConditioningProject project, out string invalidInfo)
        {
            invalidInfo = null;
            if (project.Polymer == null)
            {
                invalidInfo = Resources.kein_Kunststoff_ausgewählt;
                return false;
            }

            if (project.TypeOfKonditionierung == null
                || project.AnfangsWassergehalt == null
                || project.KonditionierTemperatur == null)
            {
                invalidInfo = Resources.Es_fehlen_noch_Eingaben_bzw__Entscheidungen_;
                return false;
            }

            // Only climate cabinet and outdoor climate conditioning need a climate and a mean
            // water content, bounded by the initial content and saturation.
            if (project.TypeOfKonditionierung == ConditioningProject.ETypeOfKonditionierung.Konditionierung_Klimaschrank
                || project.TypeOfKonditionierung == ConditioningProject.ETypeOfKonditionierung.Konditionierung_Freiluftklima)
            {
                if (project.KlimaId == null || project.MittlererWassergehalt == null)
                {
                    invalidInfo = Resources.Es_fehlen_noch_Eingaben_bzw__Entscheidungen_;
                    return false;
                }

                if (project.MittlererWassergehalt < project.AnfangsWassergehalt)
                {
                    invalidInfo = Resources.mittlerer_Wassergehalt_kleiner_Anfangs_Wassergehalt;
                    return false;
                }

                if (project.MittlererWassergehalt > project.Polymer.WassersättigungsKonzentration)
                {
                    invalidInfo =
                        Resources.mittlerer_Wassergehalt_größer_Wassersättigungs_Konzentration__Polymer_;
                    return false;
                }
            }

            // For every type, the initial water content may not exceed the polymer's saturation
            // concentration.
            if (project.AnfangsWassergehalt > project.Polymer.WassersättigungsKonzentration)
            {
                invalidInfo = Resources.Anfangs_Wassergehalt___Wassersättigungs_Konzentration__Polymer_;
                return false;
            }

            if (!ValidateGeometries(project, out invalidInfo))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Requires at least one geometry, and every geometry must have all its parameters set; the
        /// first incomplete one fails the check.
        /// </summary>
        private bool ValidateGeometries(ConditioningProject project, out string invalidInfo)
        {
            invalidInfo = null;
            if (!project.Geometries.Any())
            {
                invalidInfo = Resources.Noch_keine_Teil_Geometrie_hinzugefügt_;
                return false;
            }


            foreach (var geometrie in project.Geometries)
            {
                if(!geometrie.AlleParameterGesetzt())
                {
                    invalidInfo = Resources.Es_fehlen_Geometrie_Parameter_Werte_;
                    return false;
                }
            }

            return true;
        }

        public List<PolCycleTime.DataModel.Core.ZusatzStoff> GetZusatzstoffDaten()
        {
            // Returns the Zusatzstoffe loaded into state during Init.
            return _stateProvider.GetZusatzstoffe();
        }

        public List<ConditioningPolymer> GetAllDbPolymerData()
        {
            // Same source as ReadAllDefaultWerkstoffdaten: the built-in polymer file, not a
            // database query here.
            return _defaultWerkstoffDataProvider.GetPolymers();
        }
    }
}
