/*
 * Runs the conditioning module end to end through one ConditioningInteractor: moisture
 * calculations, chart data, the own-polymer store, the filled-plastic view model, project files
 * and the demo limits. Each test calls StartInteractor first. It starts the host, points the
 * own-polymer setting at a fresh temp folder, registers the demo provider, initialises the
 * interactor with the climate service and opens a new project. It then registers an InteractorUi
 * adapter, so view models that resolve IInteractorUi reach that same interactor. PrepareProject
 * fills the project with a complete PA6 input set, which the tests then vary one value at a time.
 * The own-polymer setting is shared process state: the class reads it when it is built and writes
 * it back in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PolCycleTime.Conditioning.Ui;
using PolCycleTime.Conditioning.Ui.DataExchangeItems;
using PolCycleTime.Conditioning.Ui.Interfaces;
using PolCycleTime.Conditioning.Ui.Provider;
using PolCycleTime.Conditioning.Ui.Tuples;
using PolCycleTime.Conditioning.Ui.ViewModels;
using PolCycleTime.Conditioning.Ui.ViewModels.WstManagement;
using PolCycleTime.DataModel.Core;
using PolCycleTime.Provider;
using Telvibex.ClimateNet48.DataService;
using Telvibex.Common.App.Settings;
using Telvibex.Common.Wpf.Applications.DataExchange;
using Telvibex.LoggingService;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;
using Telvibex.PolCycleTime.Common.Domain.Konditionierung;
using Telvibex.PrismServices;
using Xunit;
using Resources = PolCycleTime.Language.Properties.Resources;

namespace PolCycleTime.Tests
{
    /// <summary>
    /// The conditioning module's jobs through ConditioningInteractor, started as ModulInteractorUi starts it.
    /// </summary>
    public class ConditioningUiTests : IDisposable
    {
        // The user's own-polymer folder, set back so that a later save of the settings doesn't keep the test folder.
        private readonly string _ownFolder = UserSettingsProvider.GetValue("Folder.EigeneKunststoffe.Konditionierung");

        /// <summary>
        /// xUnit builds one instance per test and calls Dispose after each test, including a failed
        /// one. So the folder read by the field initializer is written back after every test, not
        /// only after the last.
        /// </summary>
        public void Dispose() => UserSettingsProvider.SetValue("Folder.EigeneKunststoffe.Konditionierung", _ownFolder);

        /// <summary>
        /// What ModulInteractorUi hands the view models as IInteractorUi: the interactor's answers.
        /// </summary>
        private class InteractorUi : IInteractorUi
        {
            private readonly ConditioningInteractor _interactor;

            public InteractorUi(ConditioningInteractor interactor) => _interactor = interactor;

            /// <summary>
            /// The project is fetched from the interactor at call time and handed out through the
            /// out parameter, so the caller receives the live project object.
            /// ChartsDataFollowTemperatureAndStartMoistureOnClones checks this with Assert.Same.
            /// </summary>
            public ChartsData CreateChartsData(GeometrieBase geometrie, List<ChartDataSettings> chartDataSettings, out ConditioningProject project)
            {
                project = _interactor.GetProjectInstance();
                return _interactor.CreateChartsData(project, geometrie, chartDataSettings);
            }

            public List<ConditioningPolymer> GetOwnWerkstoffDaten() => _interactor.GetOwnWerkstoffDaten();
            public List<ConditioningPolymer> AddOwnPolymer(ConditioningPolymer polymer, out string failedInfo) => _interactor.AddOwnPolymer(polymer, out failedInfo);
            public List<ConditioningPolymer> DeleteOwnPolymer(ConditioningPolymer polymer, out string failedInfo) => _interactor.DeleteOwnPolymer(polymer, out failedInfo);
            public List<ConditioningPolymer> EditedOwnPolymer(ConditioningPolymer polymer, string oldBezeichnung, out string failedInfo) => _interactor.EditedOwnPolymer(polymer, oldBezeichnung, out failedInfo);
            /// <summary>
            /// These two notifications are left empty, so a view model calling them through this
            /// adapter changes nothing in these tests.
            /// </summary>
            public void OwnPolymersAdded(List<ConditioningPolymer> ownPolymers) { }
            public void ShowTheWindow_BerechnungenGefüllteKunststoffe() { }
            public List<ZusatzStoff> GetZusatzstoffDaten() => _interactor.GetZusatzstoffDaten();
            public List<ConditioningPolymer> GetAllDbPolymerData() => _interactor.GetAllDbPolymerData();
        }

        /// <summary>
        /// The interactor with a new project, the demo provider registered and own polymers in a fresh folder; the
        /// start has put the default catalogue where Init reads it.
        /// </summary>
        private static ConditioningInteractor StartInteractor()
        {
            TestHost.Start();
            // A new GUID folder per start keeps own polymers saved by earlier tests out of this
            // one. The own-polymer list therefore begins empty, which the Assert.Single on the
            // first AddOwnPolymer relies on. CreateDirectory also creates the shared
            // PolCycleTimeTests parent, and the save test later writes its project file into it.
            var ownFolder = Path.Combine(Path.GetTempPath(), "PolCycleTimeTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(ownFolder);
            // The setting is written before the interactor is built and initialised, so every
            // later step that reads it sees the fresh folder.
            UserSettingsProvider.SetValue("Folder.EigeneKunststoffe.Konditionierung", ownFolder);

            // DemoVersionLimitsMoistureAndGeometries resolves this same instance from
            // PrismServiceManager to read IsDemoVersion.
            PrismServiceManager.Instance.RegisterInstance(new DemoVersionProviderConditioning());
            var climate = TestHost.Resolve<Net48DataServiceClimate>();
            var interactor = new ConditioningInteractor();
            interactor.Init(TestHost.Resolve<ILoggingService>(), climate, "de");
            interactor.SetAllKlimaDaten(climate.ReadAlleKlimaDaten());
            // The new project is created last, after Init and the climates. GetProjectInstance in
            // PrepareProject and in the tests then returns this object.
            interactor.CreateNewProjectInstance();
            // The adapter is registered only after the interactor is fully set up, because its
            // methods forward straight to it.
            PrismServiceManager.Instance.RegisterInstance<IInteractorUi>(new InteractorUi(interactor));
            return interactor;
        }

        private static Zylinder Zylinder(double l, double d) => new Zylinder("Zylinder") { l = l, d = d };

        /// <summary>
        /// PA6 in the room climate 23/50 (conversion factor 0.30), start 0.2 %, at 23 °C, the suggested mean water
        /// content as target.
        /// </summary>
        private static ConditioningProject PrepareProject(ConditioningInteractor interactor, params GeometrieBase[] geometrien)
        {
            // PrepareProject edits the interactor's own project in place and returns it, so the
            // test and the interactor work on one object.
            var project = interactor.GetProjectInstance();
            project.TypeOfKonditionierung = ConditioningProject.ETypeOfKonditionierung.Konditionierung_Klimaschrank;
            project.AnfangsWassergehalt = 0.2;
            project.KonditionierTemperatur = 23;
            var normalklima = TestHost.Resolve<Net48DataServiceClimate>().ReadKlimaData(1);
            // Climate 1 is the room climate 23/50 named in the summary; the test requires
            // RaumklimaSelected to answer null for it.
            Assert.Null(interactor.RaumklimaSelected(normalklima));
            // PolymerSelected returns the suggested mean water content, which becomes the target.
            // For PA6 this is 9.5 % × 0.30 = 2.85 %. Single throws if the default catalogue holds
            // no PA6 entry, or more than one.
            project.MittlererWassergehalt = interactor.PolymerSelected(interactor.ReadAllDefaultWerkstoffdaten().Single(m => m.Bezeichnung == "PA6"));
            // Geometries enter through GeometrieChanged with Add, the way the project view adds
            // them. The test below expects Ids to follow this order: first 1, second 2.
            foreach (var geometrie in geometrien)
                interactor.GeometrieChanged(geometrie, ProjectViewModel.ETypeOfEditChange.Add);
            return project;
        }

        [Fact]
        public void CalculationGivesTimePerGeometryAndTheDecidingOne()
        {
            var interactor = StartInteractor();
            var klein = Zylinder(40, 4);
            var gross = Zylinder(80, 8);
            var project = PrepareProject(interactor, klein, gross);

            // Suggestion: saturation 9.5 % times the climate's factor 0.30.
            Assert.Equal(2.85, project.MittlererWassergehalt.Value, 6);
            Assert.Equal(1, klein.Id);
            Assert.Equal(2, gross.Id);

            var results = interactor.Calculation();
            Assert.Null(results.InvalidInfo);
            var tKlein = results.GeometrieResults.Single(m => m.Geometrie == klein).Konditionierzeit.Value;
            var tGross = results.GeometrieResults.Single(m => m.Geometrie == gross).Konditionierzeit.Value;
            // Diffusion: the same shape twice as large takes four times as long.
            Assert.True(tKlein > 0);
            // The 80 × 8 cylinder is the 40 × 4 one scaled by 2. Diffusion time grows with the
            // square of the length, 2² = 4, so the large part needs four times the small part's
            // time.
            Assert.Equal(4 * tKlein, tGross, 6);
            // The longest time decides the project, so the large cylinder is the deciding geometry
            // and its time is the project's time.
            Assert.Same(gross, results.BestimmendeGeometrie);
            Assert.Equal(tGross, results.BestimmendeKonditionierzeit);
            Assert.Equal(2.85, results.MittlererWassergehalt.Value, 6);

            // Warmer conditioning diffuses faster; more water at the start leaves less to take up.
            project.KonditionierTemperatur = 70;
            var tWarm = interactor.Calculation().BestimmendeKonditionierzeit.Value;
            // Going from 23 °C to 70 °C must cut the conditioning time to under a fifth.
            Assert.True(tWarm < tGross / 5);
            project.KonditionierTemperatur = 23;
            // A start of 1.5 % leaves 2.85 − 1.5 = 1.35 points to take up instead of 2.65, so the
            // time must fall below tGross.
            project.AnfangsWassergehalt = 1.5;
            Assert.True(interactor.Calculation().BestimmendeKonditionierzeit < tGross);

            interactor.GeometrieChanged(gross, ProjectViewModel.ETypeOfEditChange.Delete);
            // After the delete only the small cylinder is left, so it becomes the deciding
            // geometry.
            Assert.Same(klein, interactor.Calculation().BestimmendeGeometrie);
        }

        [Fact]
        public void InvalidInputIsToldApartWithItsMessage()
        {
            var interactor = StartInteractor();
            // Nothing is prepared yet: the fresh project has no polymer, no geometry and no
            // climate.
            var project = interactor.GetProjectInstance();

            void AssertInvalid(string message)
            {
                // The overload with an out flag is used so that both the flag and the message in
                // the results are checked.
                var results = interactor.Calculation(project, out var invalid);
                Assert.True(invalid);
                Assert.Equal(message, results.InvalidInfo);
                Assert.Null(results.BestimmendeKonditionierzeit);
            }

            // The checks run in a fixed order and each step below fixes one input, so the next
            // message becomes visible. Without a polymer, that message comes first.
            AssertInvalid(Resources.kein_Kunststoff_ausgewählt);
            PrepareProject(interactor);
            AssertInvalid(Resources.Noch_keine_Teil_Geometrie_hinzugefügt_);
            // A cylinder with only l set, so its d is missing.
            interactor.GeometrieChanged(new Zylinder("Zylinder") { l = 40 }, ProjectViewModel.ETypeOfEditChange.Add);
            AssertInvalid(Resources.Es_fehlen_Geometrie_Parameter_Werte_);
            // The list entry is replaced directly with a complete 40 × 4 cylinder, bypassing
            // GeometrieChanged.
            project.Geometries[0] = Zylinder(40, 4);

            project.MittlererWassergehalt = 0.1;
            // 0.1 % lies below the 0.2 % start value set by PrepareProject.
            AssertInvalid(Resources.mittlerer_Wassergehalt_kleiner_Anfangs_Wassergehalt);
            project.MittlererWassergehalt = 9.6;
            // 9.6 % lies above PA6's saturation of 9.5 %.
            AssertInvalid(Resources.mittlerer_Wassergehalt_größer_Wassersättigungs_Konzentration__Polymer_);
            project.MittlererWassergehalt = 2.0;
            project.KonditionierTemperatur = null;
            AssertInvalid(Resources.Es_fehlen_noch_Eingaben_bzw__Entscheidungen_);
            project.KonditionierTemperatur = 23;
            project.KlimaId = null;
            // A missing climate gives the same message as the missing temperature above.
            AssertInvalid(Resources.Es_fehlen_noch_Eingaben_bzw__Entscheidungen_);

            // Nothing left to take up takes no time; the saturation itself is reached only after infinite time: invalid,
            // and the charts skip every point.
            project.KlimaId = 1;
            project.MittlererWassergehalt = project.AnfangsWassergehalt;
            // A target equal to the start leaves nothing to take up. This counts as valid and
            // gives a time of exactly 0.
            Assert.Equal(0, interactor.Calculation().BestimmendeKonditionierzeit);
            project.MittlererWassergehalt = 9.5;
            // A target of 9.5 % equals the saturation, so it would be reached only after infinite
            // time and is reported as invalid.
            AssertInvalid(Resources.Daten_sind_nicht_vollständig__nicht_konsistent_oder_fehlerhaft_);
            var data = interactor.CreateChartsData(project, project.Geometries[0], new List<ChartDataSettings>
            {
                new ChartDataSettings { TypeOfData = ChartDataSettings.ETypeOfData.KonditioniertTemperatur, Minimum = 20, Maximum = 30 },
                new ChartDataSettings { TypeOfData = ChartDataSettings.ETypeOfData.AnfangsWassergehalt, Minimum = 0.2, Maximum = 9.5 },
            });
            // With the target at saturation, every point of both ranges is invalid, so both series
            // come back empty rather than holding bad points.
            Assert.Empty(data.Temperatur_KonditionierZeit);
            Assert.Empty(data.AnfangsFeuchte_KonditionierZeit);
        }

        [Fact]
        public void ChartsDataFollowTemperatureAndStartMoistureOnClones()
        {
            var interactor = StartInteractor();
            var zylinder = Zylinder(40, 4);
            var project = PrepareProject(interactor, zylinder);
            // This resolves the InteractorUi adapter registered by StartInteractor.
            var ui = (IInteractorUi)PrismServiceManager.Instance.Resolve<IInteractorUi>();

            var data = ui.CreateChartsData(zylinder, new List<ChartDataSettings>
            {
                new ChartDataSettings { TypeOfData = ChartDataSettings.ETypeOfData.KonditioniertTemperatur, Minimum = 20, Maximum = 30 },
                new ChartDataSettings { TypeOfData = ChartDataSettings.ETypeOfData.AnfangsWassergehalt, Minimum = 0.2, Maximum = project.MittlererWassergehalt },
            }, out var chartProject);

            Assert.Same(project, chartProject);
            // The range 20–30 °C comes back in steps of 2, giving six temperatures.
            Assert.Equal(new[] { 20d, 22, 24, 26, 28, 30 }, data.Temperatur_KonditionierZeit.Select(m => m.Element1));
            var tBei23 = interactor.Calculation().BestimmendeKonditionierzeit.Value;
            // 23 °C lies between the points at 20 °C and 24 °C. The colder point must take longer
            // and the warmer one less time.
            Assert.True(data.Temperatur_KonditionierZeit[0].Element2 > tBei23 && tBei23 > data.Temperatur_KonditionierZeit[2].Element2);
            // 50 steps from the start to the target mean water content, the time falling as the start rises.
            Assert.InRange(data.AnfangsFeuchte_KonditionierZeit.Count, 50, 51);
            Assert.Equal(0.2, data.AnfangsFeuchte_KonditionierZeit[0].Element1, 6);
            // The first start-moisture point is the project's own start of 0.2 %, so its time must
            // match the project's calculated time.
            Assert.Equal(tBei23, data.AnfangsFeuchte_KonditionierZeit[0].Element2, 6);
            Assert.True(data.AnfangsFeuchte_KonditionierZeit.Last().Element2 < data.AnfangsFeuchte_KonditionierZeit[0].Element2);
            // The project itself keeps its inputs.
            Assert.Equal(23, project.KonditionierTemperatur);
            Assert.Equal(0.2, project.AnfangsWassergehalt);

            // The charts view model asks through IInteractorUi as the project edit view joins it.
            var chart = new ChartViewModel { OnChartValueRangeChanged = (g, s) => ui.CreateChartsData(g, s, out _) };
            chart.UpdateMembers(zylinder, null, project);
            chart.SelectedMaxValue = 30;
            // Raising the selected maximum to 30 makes the view model recompute its series; this
            // is the count it yields.
            Assert.Equal(16, chart.ValuesOfSelectedProperty.Count);
        }

        [Fact]
        public void OwnPolymersAreStoredAndDefaultNamesRefused()
        {
            var interactor = StartInteractor();
            // A complete own polymer, so it is accepted.
            var eigener = new ConditioningPolymer { Bezeichnung = "PA6 eigen", WassersättigungsKonzentration = 9.0, BasisDiffusionsKoeffizient = 9e-8, AktivierungsEnergie = 45000 };

            Assert.Single(interactor.AddOwnPolymer(eigener, out var info));
            Assert.Null(info);
            // PA66 is a default catalogue name, so it is refused. The returned list still holds
            // only the first own polymer.
            var refused = interactor.AddOwnPolymer(new ConditioningPolymer { Bezeichnung = "PA66" }, out info);
            Assert.Equal(string.Format(Resources.Polymer_mit_der_Bezeichnung___0___existiert_bereits_, "PA66"), info);
            Assert.Equal(new[] { "PA6 eigen" }, refused.Select(m => m.Bezeichnung));

            // Renaming to the default name PA46 is refused as well; the message names the clashing
            // polymer.
            interactor.EditedOwnPolymer(new ConditioningPolymer { Bezeichnung = "PA46" }, "PA6 eigen", out info);
            Assert.Contains("PA46", info);
            // A free name is accepted. The returned list still holds one polymer, now with the new
            // name and saturation.
            var edited = interactor.EditedOwnPolymer(new ConditioningPolymer { Bezeichnung = "PA6 feucht", WassersättigungsKonzentration = 9.2 }, "PA6 eigen", out info);
            Assert.Null(info);
            Assert.Equal("PA6 feucht", edited.Single().Bezeichnung);

            // The file is read back by a new start with the same folder.
            var file = Path.Combine(UserSettingsProvider.GetValue("Folder.EigeneKunststoffe.Konditionierung"), StoreProviderConditioning.FILENAME_OWN_CONDITIONING_DATA);
            // A second store on the same file reads back what the interactor wrote, so the change
            // reached the disk.
            var store = new StoreProviderConditioning(Path.GetDirectoryName(file), Path.GetFileName(file));
            store.CreateTheFileIfNotExists();
            Assert.Equal(9.2, store.GetPolymer("PA6 feucht").WassersättigungsKonzentration);

            // A file that can't be read is passed on, not overwritten with an empty list.
            var text = File.ReadAllText(file);
            // Keeping half the text makes the JSON unreadable.
            File.WriteAllText(file, text.Substring(0, text.Length / 2));
            // Reading the broken file throws, and the next line checks that the file is unchanged,
            // not replaced by an empty list.
            Assert.ThrowsAny<Exception>(() => new StoreProviderConditioning(Path.GetDirectoryName(file), Path.GetFileName(file)).CreateTheFileIfNotExists());
            Assert.Equal(text.Substring(0, text.Length / 2), File.ReadAllText(file));
            // The intact text goes back, so the delete below works on a readable file.
            File.WriteAllText(file, text);

            Assert.Empty(interactor.DeleteOwnPolymer(edited.Single(), out info));
            // Deleting own polymers leaves the default catalogue unchanged.
            Assert.Equal(5, interactor.ReadAllDefaultWerkstoffdaten().Count);
        }

        [Fact]
        public void FilledPlasticGetsSaturationAndDiffusionFromItsFillers()
        {
            var interactor = StartInteractor();
            // Only the filler list and the language are passed; the other two arguments are null
            // in this test.
            var viewModel = new GefüllteKunststoffeViewModel(null, interactor.GetZusatzstoffDaten(), "de", null);
            Assert.Contains("PA6", viewModel.DatabasePolymerKürzel);
            viewModel.SetInputValues(viewModel.GetDbPolymerData("PA6"));
            // With only the base polymer set and no filler assigned, no calculation is possible
            // yet.
            Assert.False(viewModel.CalculationPossible);

            var glasfaser = viewModel.MöglicheZusatzstoffItems.Single(m => m.Kuerzel == "GF");
            var talkum = viewModel.MöglicheZusatzstoffItems.Single(m => m.Kuerzel == "TD");
            // The mass shares are set before the fillers are assigned.
            glasfaser.MasseAnteilProzent = 30;
            talkum.MasseAnteilProzent = 10;
            viewModel.AddZusatzStoffToAssignedItems(glasfaser);
            viewModel.AddZusatzStoffToAssignedItems(talkum);

            // PA6 (9.5 %, 1e-7 mm²/s, 1.13 g/cm³, 0.23 W/(m K), 1.92 J/(cm³ K)) with 30 % glass fibre (2.55, 1.0, 2.0) and
            // 10 % talc (2.75, 2.1, 2.4), both taking up no water: volume fractions 0.1710 and 0.0538, heat capacity
            // 1.9595, conductivity 0.3331.
            Assert.Equal(5.7, viewModel.ResultWasserSättigungsKonzentration.Value, 9);
            // Neither filler takes up water, so the saturation scales with the polymer's mass
            // share: 9.5 × (1 − 0.30 − 0.10) = 5.7. The diffusion coefficient comes from the
            // volume fractions, heat capacity and conductivity given in the comment above.
            Assert.Equal(1.41894e-7, viewModel.ResultBasisDiffKoeffizient.Value, 11);

            viewModel.RemoveZusatzstoffFromAssignedItems(talkum);
            // Without the talc the polymer share is 70 %, so 9.5 × 0.7 = 6.65.
            Assert.Equal(6.65, viewModel.ResultWasserSättigungsKonzentration.Value, 9);
            Assert.Equal(1.25601e-7, viewModel.ResultBasisDiffKoeffizient.Value, 11);
        }

        [Fact]
        public void FilledPlasticWithAFillerWithoutShareHasNoResultUntilTheShareIsTyped()
        {
            var interactor = StartInteractor();
            var viewModel = new GefüllteKunststoffeViewModel(null, interactor.GetZusatzstoffDaten(), "de", null);
            viewModel.SetInputValues(viewModel.GetDbPolymerData("PA6"));
            var glasfaser = viewModel.MöglicheZusatzstoffItems.Single(m => m.Kuerzel == "GF");
            var talkum = viewModel.MöglicheZusatzstoffItems.Single(m => m.Kuerzel == "TD");
            glasfaser.MasseAnteilProzent = 30;
            viewModel.AddZusatzStoffToAssignedItems(glasfaser);
            Assert.Equal(6.65, viewModel.ResultWasserSättigungsKonzentration.Value, 9);

            viewModel.AddZusatzStoffToAssignedItems(talkum);
            // A filler without a mass share makes the whole result null, not a result that leaves
            // the talc out.
            Assert.Null(viewModel.ResultWasserSättigungsKonzentration);
            Assert.Null(viewModel.ResultBasisDiffKoeffizient);

            talkum.MasseAnteilProzent = 10;
            // Typing the share alone brings back the full result: no new assignment is needed.
            Assert.Equal(5.7, viewModel.ResultWasserSättigungsKonzentration.Value, 9);
            Assert.Equal(1.41894e-7, viewModel.ResultBasisDiffKoeffizient.Value, 11);
        }

        [Fact]
        public void FilledPlasticRecalculatesWhenAnAssignedShareChanges()
        {
            var interactor = StartInteractor();
            // Each call builds a separate view model, so the two results below come from
            // independent states.
            GefüllteKunststoffeViewModel FilledWithGlassFibre(double share)
            {
                var viewModel = new GefüllteKunststoffeViewModel(null, interactor.GetZusatzstoffDaten(), "de", null);
                viewModel.SetInputValues(viewModel.GetDbPolymerData("PA6"));
                var glasfaser = viewModel.MöglicheZusatzstoffItems.Single(m => m.Kuerzel == "GF");
                glasfaser.MasseAnteilProzent = share;
                viewModel.AddZusatzStoffToAssignedItems(glasfaser);
                return viewModel;
            }

            var changed = FilledWithGlassFibre(30);
            // The share is changed on the assigned item's view model after assignment, which must
            // trigger a recalculation.
            changed.CurrentAssignedZusatzstoffItemViewModels.Single().MasseAnteilProzent = 20;
            var direct = FilledWithGlassFibre(20);
            // 20 % glass fibre leaves 80 % polymer: 9.5 × 0.8 = 7.6.
            Assert.Equal(7.6, changed.ResultWasserSättigungsKonzentration.Value, 9);
            // Both nullable values are compared exactly, so the changed share must give the same
            // number as the direct one.
            Assert.Equal(direct.ResultBasisDiffKoeffizient, changed.ResultBasisDiffKoeffizient);
        }

        [Fact]
        public void ProjectIsSavedAndLoadedWithGeometriesAndVersion()
        {
            var interactor = StartInteractor();
            var project = PrepareProject(interactor, Zylinder(40, 4), new Hohlkugel("Hohlkugel") { Ra = 20, Ri = 18 });
            // The parent folder already exists, because StartInteractor created it.
            var file = Path.Combine(Path.GetTempPath(), "PolCycleTimeTests", Guid.NewGuid().ToString("N") + ".json");

            // The path comes with the data, so the project is written to that file.
            interactor.SaveUpdatedProjectManagementData(new ProjectManagementBaseData { Name = "Gehäuse", Bearbeiter = "Test", FilePath = file });
            var json = File.ReadAllText(file);
            Assert.Contains("\"DataVersion\": \"1.0\"", json);
            // The JSON carries type names, which lets the geometries come back as their own
            // classes when loaded.
            Assert.Contains("$type", json);

            // A new start loads it.
            var calculated = interactor.Calculation().BestimmendeKonditionierzeit;
            // The time is kept before the restart, because the new start replaces the interactor
            // and its project.
            interactor = StartInteractor();
            var invalidData = false;
            // The callback runs only when the file holds invalid data, so invalidData must stay
            // false here.
            var loaded = interactor.LoadProject(file, out var dataVersion, () => invalidData = true);
            Assert.False(invalidData);
            Assert.Equal("1.0", dataVersion);
            Assert.Same(loaded, interactor.GetProjectInstance());
            Assert.Equal("Gehäuse", loaded.Name);
            Assert.Equal("PA6", loaded.Polymer.Bezeichnung);
            Assert.Equal(project.MittlererWassergehalt, loaded.MittlererWassergehalt);
            // Thanks to the type names in the file, the geometries load as Zylinder and Hohlkugel
            // again, in their saved order.
            Assert.Equal(new[] { typeof(Zylinder), typeof(Hohlkugel) }, loaded.Geometries.Select(m => m.GetType()));
            Assert.Equal(18, ((Hohlkugel)loaded.Geometries[1]).Ri);
            // The loaded project must calculate to the same deciding time as before saving.
            Assert.Equal(calculated, interactor.Calculation().BestimmendeKonditionierzeit);

            // The toolbar's save hands no path: it writes the loaded file, and nothing for a new project.
            interactor.SaveUpdatedProjectManagementData(new ProjectManagementBaseData { Name = "Gehäuse 2" });
            // The save on the line above had no FilePath, so it wrote to the loaded file.
            Assert.Contains("Gehäuse 2", File.ReadAllText(file));
            interactor.CreateNewProjectInstance();
            interactor.SaveUpdatedProjectManagementData(new ProjectManagementBaseData { Name = "Neues Projekt" });
            // After CreateNewProjectInstance there is no file path, so that save writes nothing
            // and the file keeps "Gehäuse 2".
            Assert.DoesNotContain("Neues Projekt", File.ReadAllText(file));
            // The file is valid, so the null callback is never invoked.
            interactor.LoadProject(file, out _, null);

            File.WriteAllText(file, "{ kein Projekt");
            // Broken JSON gives null and runs the callback.
            Assert.Null(interactor.LoadProject(file, out _, () => invalidData = true));
            Assert.True(invalidData);
            // The failed load leaves the project loaded before it in place.
            Assert.Equal("Gehäuse 2", interactor.GetProjectInstance().Name);

            // A write that fails (here: the path is a folder) reaches the caller instead of passing for saved.
            Assert.ThrowsAny<Exception>(() => interactor.SaveProjectAs(Path.GetDirectoryName(file)));
        }

        [Fact]
        public void DemoVersionLimitsMoistureAndGeometries()
        {
            var interactor = StartInteractor();
            var demo = PrismServiceManager.Instance.Resolve<DemoVersionProviderConditioning>();
            var project = PrepareProject(interactor, Zylinder(40, 4), new Hohlkugel("Hohlkugel") { Ra = 20, Ri = 18 }, new Vollkugel("Vollkugel") { d = 10 });

            Assert.True(demo.IsDemoVersion);
            // The demo allows only cylinder and hollow sphere, so the solid sphere added by
            // PrepareProject is not usable.
            Assert.Equal(new List<GeometrieBase.ETypeOfGeometrie> { GeometrieBase.ETypeOfGeometrie.Zylinder, GeometrieBase.ETypeOfGeometrie.Hohlkugel }, interactor.GetTypesOfGeometriesAreUseable());
            Assert.False(interactor.CheckGeometrieIsUseable(GeometrieBase.ETypeOfGeometrie.Vollkugel));
            // The first cleanup removes the solid sphere and reports true. The second has nothing
            // left to remove and reports false.
            Assert.True(interactor.DemoVersionCleanUp(ref project));
            // The two remaining geometries keep their Ids 1 and 2.
            Assert.Equal(new[] { 1L, 2L }, project.Geometries.Select(m => m.Id));
            Assert.False(interactor.DemoVersionCleanUp(ref project));

            // Mean water content 0–2.9 %: above it the project is set back to 2.9 % and not calculated.
            Assert.True(interactor.CheckAllProjectValuesAgainstDemoVersion(project));
            project.MittlererWassergehalt = 3.5;
            Assert.False(interactor.CheckAllProjectValuesAgainstDemoVersion(project));
            // The failed check also sets the mean water content back to the demo's upper limit of
            // 2.9 %.
            Assert.Equal(2.9, project.MittlererWassergehalt);
        }
    }
}
