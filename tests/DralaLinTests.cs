using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Telvibex.Common.App.Settings;
using Telvibex.DralaLin.Domain;
using Telvibex.DralaLin.Domain.Werkzeug;
using Telvibex.DralaLin.Interaction;
using Telvibex.DralaLin.Interaction.Provider;
using Telvibex.DralaLin.Language.Properties;
using Xunit;
using static Telvibex.DralaLin.Definitions.Enums;

namespace PolCycleTime.Tests
{
    /// <summary>
    /// The cost-calculation module (DralaLin) through Interactor and its providers, called in the order
    /// ProgramDralaLin calls them (ProgramDralaLin itself holds a UserControl and can't load here).
    /// The program runs as the demo version; nothing here switches the full version on.
    /// </summary>
    public class DralaLinTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test has its own project file; Dispose
        /// removes it.
        /// </summary>
        private readonly string _filePath = Path.Combine(Path.GetTempPath(), $"DralaLin_{Guid.NewGuid():N}.cpf");

        public DralaLinTests()
        {
            TestHost.Start();
        }

        public void Dispose()
        {
            // Tests that never open a project never create the file.
            if (File.Exists(_filePath)) File.Delete(_filePath);
        }

        // As ModulInteractorUi.NewEmptyProject_OnClick and ProgramDralaLin.Init/FirstInitializing do it.
        private Interactor NewProjectAndOpen(out DralaLinProject project)
        {
            // One interactor writes the project and a second one loads it, so the project under
            // test is what the file holds.
            var creator = new Interactor();
            var neu = new DralaLinProject { Name = "Test" };
            // The first variant is made before any store provider exists.
            neu.Varianten.Add(creator.CreateAndSaveNewEmptyVariant(null));
            creator.CreateProjectStoreProviderInstance(_filePath);
            // The store is pointed at the path first, then an old file there is removed, then the
            // new project is written.
            creator.DeleteFileIfExists(_filePath);
            creator.UpdateProject(neu);

            var interactor = new Interactor();
            interactor.CreateProjectStoreProviderInstance(_filePath);
            // Tests go on with this interactor, so its saves land in the same file.
            project = interactor.LoadProject();
            return interactor;
        }

        private static DralaLinProject Reload(string filePath)
        {
            // A fresh provider reads the file as it is on disk, apart from any interactor's
            // in-memory project.
            return new ProjectStoreProvider(filePath).Load(null);
        }

        // The inputs of a fully filled variant, set as the edit windows do: on a clone, then saved.
        private static Variante FilledClone(Variante stored, Interactor interactor)
        {
            // Edits go to a clone; the stored variant changes only when the clone is passed to
            // UpdateVariantDataAndSaveIt.
            var v = stored.DeepClone();
            // The tool type comes first: switching to a multiple tool can clear
            // TechnischeFachzahlFuerCalculation, so a cavity count set before it would be lost.
            interactor.TypeOfWerkzeugChanged(v, ETypeOfWerkzeug.MehrfachWerkzeug);
            v.TechnischErforderlicheMindestfachzahl = 2;
            v.TechnischMoeglicheMaximalfachzahl = 8;
            v.TechnischeFachzahlFuerCalculation = 4;
            v.WerkzeugkostenMindestfachzahl = 30000;
            v.WerkzeugkostenMaximalfachzahl = 60000;
            v.FormKonturkosten = 5000;
            v.WerkzeugKostenFürKalkulation = 40000;
            v.StueckzahlFuerWkzAbschreibung = 1000000;
            v.VerschleissStandzahl = 456789;
            // Five years at 400000 pieces each make the 2000000 series pieces used in the cavity
            // counts below.
            v.JahresStueckzahlen.ForEach(m => m.Stueckzahl = 400000);
            v.ProzentAusschuss = 2;
            v.MaterialverlustZuschlag = 2;
            v.AngussAbfallZuschlag = 0;
            v.QualitaetsSicherungZuschlagsSatz = 5;
            v.TypeOfMaschinenBedienung = ETypeOfMaschinenBedienung.EinmaschinenBedienung;
            v.PersonenProMaschine_MaschinenProPerson = 1;
            v.TypeOfMaschinenstundensatz = ETypeOfMaschinenstundensatz.Stundensatz_1;
            v.MaschinenStundensatz = 40;
            v.ArbeitszeitKostensatz = 30;
            v.GemeinkostenZuschlagsFaktorArbeitszeitKosten = 1.5;
            v.KalendarischVerfuegbareMaschinenlaufzeitProJahr = 6000;
            v.StillstandzeitenProzent = 15;
            v.RuestzeitUmstellungFertLose = 2;
            v.SelbstkostenRentabilitaetsrate = 0.1;
            v.KalkulatorischerJahreszinssatz = 8;
            v.TypeOfSchichtSystem = ETypeOfSchichtSystem.ZweischichtSystem;
            v.TypeOfAngussAnschnitt = ETypeOfAngussAnschnitt.EinfachAnschnitt;
            v.TypeOfEinspritzdruckBereich = ETypeOfEinspritzDruckBereich.EinspritzDruckUeber1200bar;
            v.TypeOfHaerteZustandWkzKonturteile = ETypeOfHaerteZustandStahlkontur.Gehärtet;
            v.TypeOfRitzhaerteNachMohs = ETypeOfRitzhaerteNachMohs.Über2Bis4;
            return v;
        }

        /// <summary>
        /// Gives only ValueVon; Single fails if the result name is missing or occurs twice.
        /// </summary>
        private static object Value(List<Result> results, string name) => results.Single(m => m.Name == name).ValueVon;

        #region Jobs

        [Fact]
        public void NewEmptyProjectIsSavedAsJsonAndLoadedBack()
        {
            var interactor = NewProjectAndOpen(out var project);

            // The project file is JSON.
            Assert.StartsWith("{", File.ReadAllText(_filePath).TrimStart());
            Assert.Equal("Test", project.Name);
            var variante = Assert.Single(project.Varianten);
            Assert.Equal(1, variante.Id);
            Assert.Equal($"{Resources.Variante} - 1", variante.Name);
            Assert.Equal(5, variante.JahresStueckzahlen.Count);
            // A new variant starts with five yearly quantities and a cycle time of 25 s.
            Assert.Equal(25, variante.Zykluszeit);
        }

        [Fact]
        public void VariantsAreAddedCopiedAndDeletedUpToTen()
        {
            var interactor = NewProjectAndOpen(out var project);
            var original = project.Varianten[0];
            interactor.TypeOfWerkzeugChanged(original, ETypeOfWerkzeug.MehrfachWerkzeug);
            original.TechnischErforderlicheMindestfachzahl = 2;
            original.TechnischMoeglicheMaximalfachzahl = 6;

            // A copy takes the next id and the name with " (2)", and gets its own tool object, so
            // changing the copy's maximum leaves the original at 6.
            var copy = interactor.CopyVariante(original);
            Assert.Equal(2, copy.Id);
            Assert.Equal($"{original.Name} (2)", copy.Name);
            Assert.IsType<MehrfachWerkzeug>(copy.Werkzeug);
            Assert.NotSame(original.Werkzeug, copy.Werkzeug);
            Assert.Equal(6, copy.TechnischMoeglicheMaximalfachzahl);
            copy.TechnischMoeglicheMaximalfachzahl = 4;
            Assert.Equal(6, original.TechnischMoeglicheMaximalfachzahl);

            // With SetAndSaveIt as callback the new variant is written to the file, as the reload
            // shows.
            var added = interactor.CreateAndSaveNewEmptyVariant(interactor.SetAndSaveIt);
            Assert.Equal(3, added.Id);
            Assert.Equal(3, Reload(_filePath).Varianten.Count);

            interactor.DeleteVariante(copy);
            // Ids are not renumbered after a delete: 1 and 3 remain.
            Assert.Equal(new long[] { 1, 3 }, Reload(_filePath).Varianten.Select(m => m.Id));

            // With 10 as the limit, the check reports false at nine variants and true once the
            // tenth exists.
            while (project.Varianten.Count < 9)
                interactor.CreateAndSaveNewEmptyVariant(interactor.SetAndSaveIt);
            Assert.False(interactor.IfMaxCountOfVariantsReached(10));
            interactor.CreateAndSaveNewEmptyVariant(interactor.SetAndSaveIt);
            Assert.True(interactor.IfMaxCountOfVariantsReached(10));
            Assert.Equal(10, Reload(_filePath).Varianten.Count);
        }

        [Fact]
        public void CopiesAfterADeleteKeepDistinctNamesAndTheirOwnResults()
        {
            var interactor = NewProjectAndOpen(out var project);
            var original = interactor.UpdateVariantDataAndSaveIt(FilledClone(project.Varianten[0], interactor), null, null);
            interactor.CreateAndSaveNewEmptyVariant(interactor.SetAndSaveIt);
            var first = interactor.CopyVariante(original);
            var second = interactor.CopyVariante(original);
            interactor.DeleteVariante(first);
            var third = interactor.CopyVariante(original);
            // Copies made after a delete must not reuse a name still in the project.
            Assert.Equal(project.Varianten.Count, project.Varianten.Select(m => m.Name).Distinct().Count());

            var secondResults = interactor.GetOrCreateVariantResults(second);
            var edit = third.DeepClone();
            edit.Zykluszeit = 40;
            // 40 s lies inside the demo range 24 … 48, so the edit is taken.
            var thirdResults = interactor.GetOrCreateVariantResults(interactor.UpdateVariantDataAndSaveIt(edit, null, null));
            Assert.Equal(0.15052083, (double)Value(secondResults, "Fertigungs-Stückkosten"), 8);
            // Each variant keeps its own results; the third's production cost scales with cycle
            // time: 0.15052083 * 40 / 25 = 0.24083333.
            Assert.Equal(0.15052083 * 40 / 25, (double)Value(thirdResults, "Fertigungs-Stückkosten"), 8);
        }

        [Fact]
        public void ToolTypeChangesAndInputsAreValidated()
        {
            var interactor = NewProjectAndOpen(out var project);
            var v = project.Varianten[0];

            interactor.TypeOfWerkzeugChanged(v, ETypeOfWerkzeug.EinfachWerkzeug);
            Assert.IsType<EinfachWerkzeug>(v.Werkzeug);
            // A single tool fixes the cavity count at 1; a multiple tool clears it, and choosing
            // the same type again keeps the tool object.
            Assert.Equal(1, v.TechnischeFachzahlFuerCalculation);
            Assert.Equal(ETypeOfWerkzeug.EinfachWerkzeug, v.GetTypeOfWerkzeug());

            interactor.TypeOfWerkzeugChanged(v, ETypeOfWerkzeug.MehrfachWerkzeug);
            Assert.Equal(typeof(MehrfachWerkzeug), v.Werkzeug.GetType());
            Assert.Null(v.TechnischeFachzahlFuerCalculation);
            var mehrfach = v.Werkzeug;
            interactor.TypeOfWerkzeugChanged(v, ETypeOfWerkzeug.MehrfachWerkzeug);
            Assert.Same(mehrfach, v.Werkzeug);

            interactor.TypeOfWerkzeugChanged(v, ETypeOfWerkzeug.MehrfachWerkzeugPaarweise);
            Assert.IsType<MehrfachWerkzeugPaarweise>(v.Werkzeug);
            v.TechnischErforderlicheMindestfachzahl = 2;
            v.TechnischMoeglicheMaximalfachzahl = 8;
            // A pairwise tool needs an even cavity count: 3 is refused, 4 passes.
            v.TechnischeFachzahlFuerCalculation = 3;
            Assert.False(interactor.WerkzeugInputsAreValid(v, out var failedInfo));
            Assert.Equal(Resources.Die_gewählte_Fachzhal_muss_durch_2_teilbar_sein_, failedInfo);
            v.TechnischeFachzahlFuerCalculation = 4;
            interactor.WerkzeugInputsAreValid(v, out failedInfo);
            Assert.Null(failedInfo);

            var neu = new Variante { Name = "Andere", Werkzeug = new EinfachWerkzeug() };
            Assert.True(interactor.CommonInputsValid(neu, out failedInfo));
            Assert.Null(failedInfo);
            // Names are compared without case, so the upper-case form of an existing name is
            // refused.
            neu.Name = v.Name.ToUpper();
            Assert.False(interactor.CommonInputsValid(neu, out failedInfo));
            Assert.Equal(Resources.Varianten_Bezeichnung_existiert_bereits, failedInfo);

            // No tool type removes both the tool and its cavity count.
            interactor.TypeOfWerkzeugChanged(v, null);
            Assert.Null(v.Werkzeug);
            Assert.Null(v.TechnischeFachzahlFuerCalculation);
        }

        [Fact]
        public void MachineHourRateForInjectionMouldingMachineAndPress()
        {
            // The hourly rate needs no project store.
            var interactor = new Interactor();
            var v = new Variante
            {
                TypeOfFertigungsverfahren = ETypeOfFertigungsvariante.SpritzgießenUndSpritzprägenVonThermoplastformmassen,
                TypeOfMaschinenBedienung = ETypeOfMaschinenBedienung.EinmaschinenBedienung,
                KalkulatorischerJahreszinssatz = 8,
                KalendarischVerfuegbareMaschinenlaufzeitProJahr = 6000,
                StillstandzeitenProzent = 15,
                StundensatzMaschineData = new DataStundensatzMaschine
                {
                    WiederbeschaffungswertDerMaschine = 250000, JahresAbschreibungssatz = 0.12, JahresVerrechnungssatz_Inst_Rep_Wartung = 0.05,
                    GrundflaecheMaschineUndPeriphereAusruestungen = 8, JahresflaechenKostensatzWerkstaetten = 90,
                    InstallierteAntriebsLeistung = 30, InstallierteHeizleistung = 10, EnergiePreisCentProkWh = 20
                }
            };

            // machine 250000 * (0.04 + 0.12 + 0.05) / 5100 h * 1.02 = 10.5; room 7 * 8^-0.33 * 1.7 * 1 * 8 * 90 / 5100 = 0.8458;
            // energy (0.4 * 30 + 0.8 * 10) * 20 / 100 = 4.0
            var spritzgiessMaschine = interactor.CalcMaschinenstundensatz(v);
            // 6000 h less 15 % downtime gives the 5100 h; 10.5 + 0.8458 + 4.0 = 15.3458.
            Assert.Equal(15.3458, spritzgiessMaschine.Value, 4);

            // a press process runs on a press: energy 0.4 * (30 + 10) * 20 / 100 = 3.2
            v.TypeOfFertigungsverfahren = ETypeOfFertigungsvariante.FormpressenTeigartigerOderVorgewärmterDuroplastformmassen;
            // Only the energy share changes: 10.5 + 0.8458 + 3.2 = 14.5458.
            Assert.Equal(14.5458, interactor.CalcMaschinenstundensatz(v).Value, 4);

            // several machines per person: the room share takes the press's operating factor 0.85
            v.TypeOfMaschinenBedienung = ETypeOfMaschinenBedienung.MehrmaschinenBedienung;
            // 0.8458 * 0.85 = 0.7189, so 14.4189 in all.
            Assert.Equal(10.5 + 0.8458 * 0.85 + 3.2, interactor.CalcMaschinenstundensatz(v).Value, 3);
        }

        [Fact]
        public void VariantResultsFromSavedInputs()
        {
            var interactor = NewProjectAndOpen(out var project);
            var stored = project.Varianten[0];
            var edited = interactor.UpdateVariantDataAndSaveIt(FilledClone(stored, interactor), null, null);
            // The stored object comes back holding the clone's values; the clone itself is not
            // returned.
            Assert.Same(stored, edited);
            Assert.Equal(4, Reload(_filePath).Varianten[0].TechnischeFachzahlFuerCalculation);

            var results = interactor.GetOrCreateVariantResults(edited);

            // material (45 * 1.02 + 0) * 1.02 * 1.6 / 1000
            var material = (double)Value(results, "Material-StückKosten");
            // 45 * 1.02 = 45.9, * 1.02 = 46.818, * 1.6 €/kg = 74.9088, / 1000 = 0.0749088 € per
            // piece; the two 1.02 factors are the 2 % surcharges set in FilledClone.
            Assert.Equal(0.07490880, material, 8);
            // production rate 40 + 1.5 * 1 * 30 = 85 €/h; 25 s * 85 / 4 cavities / 3600 * 1.02
            var fertigung = (double)Value(results, "Fertigungs-Stückkosten");
            // 25 * 85 = 2125, / 4 = 531.25, / 3600 = 0.147569, * 1.02 = 0.15052083.
            Assert.Equal(0.15052083, fertigung, 8);
            // tool 40000 * 1.15 / 1000000 * 1.02
            var werkzeug = (double)Value(results, "Werkzeug-Stückkosten");
            // 40000 * 1.15 = 46000, / 1000000 = 0.046, * 1.02 = 0.04692.
            Assert.Equal(0.046920, werkzeug, 8);
            // QS 5 % of the three
            var qs = (double)Value(results, "QS-StückKosten");
            Assert.Equal(0.05 * (material + fertigung + werkzeug), qs, 10);
            // (0.0749088 + 0.1505208 + 0.04692) * 1.05 = 0.285967.
            Assert.Equal(0.285967, material + fertigung + werkzeug + qs, 6);

            // wear: 2000000 * 1.02 / 456789 = 4.47 -> 5; production: 25 * 400000 * 1.02 / 3600 / 5100 = 0.56 -> 1;
            // economic: sqrt(25 * 85 * 2000000 / (3600 * 5000)) = 15.4 -> 16; optimal: above the limit 4, so 4
            Assert.Equal(5, Value(results, "verschleißbedingte Fachzahl"));
            // The 2000000 above is the five yearly quantities of 400000.
            Assert.Equal(1, Value(results, "fertigungsbedingte Fachzahl"));
            Assert.Equal(16, Value(results, "wirtschaftliche Fachzahl"));
            Assert.Equal(4, Value(results, "optimale Fachzahl"));

            // tools: max(ceil(2000000 * 1.02 / 4 / 456789) = 2, ceil(25 * 400000 * 1.02 / 3600 / 5100 / 4) = 1)
            Assert.Equal(2, Value(results, "Gesamt-Werkzeugbedarf der Serie"));
            // The wear count per tool times the 4 cavities.
            Assert.Equal(4L * 456789, Value(results, "Verschleiss-Stückzahl"));
            // 6000 h less 15 % downtime.
            Assert.Equal(5100, Value(results, "berechnete jährlich verfügbare Maschinenlaufzeit"));
            // One entry per year: 25 s * 400000 * 1.02 / 3600 / 4 cavities = 708.3 h. The lot size
            // below works out to 9197.98 and is kept as 9197, so it is cut, not rounded.
            Assert.Equal(Enumerable.Repeat((int?)708, 5), (List<int?>)Value(results, "Maschinenbelegungszeiten"));
            // 3600 * 4 * 1 / 25 * sqrt(2 * 2 * 5100 * 0.1 / 8)
            Assert.Equal(9197, Value(results, "wirtschaftliche Losgröße"));
        }

        [Fact]
        public void ToolPieceCostAtTheLowestAndHighestComplexityStepOfTheSliders()
        {
            var interactor = NewProjectAndOpen(out var project);
            var v = FilledClone(project.Varianten[0], interactor);
            foreach (var xaml in new[] { "EditVariant/EditVerschleissWindow.xaml", "NewVariantWizardWindow.xaml" })
            {
                // The XAML is read from the UI project four directories above the build output, so
                // the slider range is the one the windows show; the slider is found by its
                // binding, and Single fails unless exactly one matches.
                var slider = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../Telvibex.DralaLin.UI/src/Views", xaml))
                    .Descendants().Single(m => m.Name.LocalName == "Slider" && (string)m.Attribute("Value") == "{Binding FaktorWkzKompliziertheit}");
                var werkzeug = new List<double>();
                // Both attributes must be present; the explicit conversion to double throws on a
                // missing one.
                foreach (var step in new[] { (double)slider.Attribute("Minimum"), (double)slider.Attribute("Maximum") })
                {
                    // VariantViewModel.FaktorWkzKompliziertheit (WPF, not loadable here): step 10 stores 0.5, each step less 0.125 more
                    v.FaktorWkzKompliziertheit = 0.5 + (10 - step) * 0.125;
                    // The same clone is saved once per step; each save overwrites the stored
                    // variant's factor.
                    var results = interactor.GetOrCreateVariantResults(interactor.UpdateVariantDataAndSaveIt(v, null, null));
                    werkzeug.Add((double)Value(results, "Werkzeug-Stückkosten"));
                }

                // 40000 * (1 + surcharge) / 1000000 * 1.02: surcharge 15 % at the simplest tool, 50 % at the most complicated
                Assert.Equal(new[] { 0.04692, 0.0612 }, werkzeug.Select(m => Math.Round(m, 8)));
            }
        }

        [Fact]
        public void OrientationValuesAreRoundedBySettings()
        {
            var interactor = NewProjectAndOpen(out var project);
            var v = interactor.UpdateVariantDataAndSaveIt(FilledClone(project.Varianten[0], interactor), null, null);
            var results = interactor.GetOrCreateVariantResults(v);

            // Built on the part mass of 45 g: sqrt(45) * 0.2 = 1.3416.
            Assert.Equal(Math.Sqrt(45) * 0.2, interactor.GetAngussAbfallzuschlag_Orientierung(v, true).Value, 10);
            Assert.Equal(4, interactor.GetFertigungsKostenZuschlagsFaktor_Orientierung(v));
            Assert.Equal(0.14, interactor.GetJahresAbschreibungssatz_Orientierung(v));
            Assert.Equal(0.04, interactor.GetJahresVerrechnungssatz_Inst_Rep_Wartung_Orientierung(v));
            Assert.Equal(2, interactor.GetMaterialVerlustzuschlag_Orientierung(v));
            Assert.Equal(0, interactor.GetQualitaetsSicherungZuschlagsSatz_Orientierung(v, true));
            Assert.Equal(Tuple.Create((int?)10, (int?)20), interactor.GetStillstandzeitenProzent_Orientierung(v, true));
            var laufzeit = results.Single(m => m.Name == "jährlich verfügbare Maschinenlaufzeit (Orientierungswert)");
            // The orientation values come as boxed ints, so they are compared as objects.
            Assert.Equal(new object[] { 4800, 5400 }, new[] { laufzeit.ValueVon, laufzeit.ValueBis });

            // the default settings round to 10^3 (counts) and 10^2 (costs)
            // 2800000 * a1 1 * a2 0.7 * a3 1 * a4 2 * a5 1.4 * a6 0.85 = 4664800
            Assert.Equal(4665000, interactor.GetVerschleissStandzahl_Orientierung(v, true));
            // Under the default settings costs round to hundreds.
            Assert.Equal(1827000, interactor.GetStueckzahlFuerWkzAbschreibung_Orientierung(v, true));
            Assert.Equal(5000, interactor.GetFormkonturKosten_Orientierung(v, true));
            Assert.Equal(40000, interactor.GetWkzKosten_Orientierung(v, true));

            // User settings are global; the old value is put back in finally so other tests see
            // the default.
            var rounding = UserSettingsProvider.GetValue("RundungVerschleissStandzahl");
            try
            {
                UserSettingsProvider.SetValue("RundungVerschleissStandzahl", 5);
                // A setting of 5 rounds to 10^5: 4664800 becomes 4700000, for both values of the
                // flag.
                Assert.Equal(4700000, interactor.GetVerschleissStandzahl_Orientierung(v, true));
                Assert.Equal(4700000, interactor.GetVerschleissStandzahl_Orientierung(v, false));
            }
            finally
            {
                UserSettingsProvider.SetValue("RundungVerschleissStandzahl", rounding);
            }
        }

        [Fact]
        public void DemoRestrictionsHoldForNewAndEditedVariants()
        {
            var interactor = NewProjectAndOpen(out var project);
            var stored = project.Varianten[0];
            // A new variant starts with the single process, tolerance and surface the demo allows.
            Assert.Equal(ETypeOfFertigungsvariante.SpritzgießenUndSpritzprägenVonThermoplastformmassen, stored.TypeOfFertigungsverfahren);
            Assert.Equal(ETypeOfFertigungsToleranzanforderung.NormalFertigung, stored.TypeOfFertigungsToleranzanforderung);
            Assert.Equal(ETypeOfKonturOberflaechenBeschaffenheit.TechnischRauh, stored.TypeOfKonturOberflaechenBeschaffenheit);
            Assert.Equal(new double?[] { 45, 1.6, 25 }, new[] { stored.FertigteilMasseGrammProStck, stored.MaterialVerrechnungPreisEuroProKg, stored.Zykluszeit });

            var infos = new List<string>();
            var edit = stored.DeepClone();
            edit.Zykluszeit = 50;
            edit.ProzentAusschuss = 3;
            // Only Zykluszeit is checked; 50 s is above the demo maximum of 48.
            var result = interactor.UpdateVariantDataAndSaveIt(edit, new[] { nameof(Variante.Zykluszeit) }, infos.Add);
            Assert.Same(stored, result);
            // A refused edit is dropped as a whole: the stored variant keeps 25 s and does not
            // take the unchecked ProzentAusschuss 3 either, while the clone's refused value is set
            // to null.
            Assert.Equal(25, stored.Zykluszeit);
            Assert.Null(stored.ProzentAusschuss);
            Assert.Null(edit.Zykluszeit);
            // One message per refused member, prefixed with the variant name.
            Assert.Equal($"{stored.Name}: {Resources.Demo_Zykluszeit}", Assert.Single(infos));
        }

        [Fact]
        public void CancelledEditLeavesTheStoredVariantAsItWas()
        {
            var interactor = NewProjectAndOpen(out var project);
            var stored = interactor.UpdateVariantDataAndSaveIt(FilledClone(project.Varianten[0], interactor), null, null);

            // The edit windows work on a clone; Cancel drops it.
            var edit = stored.DeepClone();
            edit.TechnischMoeglicheMaximalfachzahl = 3;
            edit.JahresStueckzahlen[0].Stueckzahl = 999;
            interactor.TypeOfWerkzeugChanged(edit, ETypeOfWerkzeug.EinfachWerkzeug);

            // None of the clone's changes, the tool type included, reach the stored variant.
            Assert.IsType<MehrfachWerkzeug>(stored.Werkzeug);
            Assert.Equal(new int?[] { 2, 8 }, new[] { stored.TechnischErforderlicheMindestfachzahl, stored.TechnischMoeglicheMaximalfachzahl });
            Assert.Equal(400000, stored.JahresStueckzahlen[0].Stueckzahl);
        }

        #endregion

        #region Rules and error paths

        [Theory]
        [InlineData(nameof(Variante.Zykluszeit), 24.0, true)]
        [InlineData(nameof(Variante.Zykluszeit), 48.0, true)]
        [InlineData(nameof(Variante.Zykluszeit), 23.9, false)]
        [InlineData(nameof(Variante.Zykluszeit), 48.1, false)]
        [InlineData(nameof(Variante.MaterialVerrechnungPreisEuroProKg), 1.5, true)]
        [InlineData(nameof(Variante.MaterialVerrechnungPreisEuroProKg), 1.8, true)]
        [InlineData(nameof(Variante.MaterialVerrechnungPreisEuroProKg), 1.49, false)]
        [InlineData(nameof(Variante.MaterialVerrechnungPreisEuroProKg), 1.81, false)]
        [InlineData(nameof(Variante.FertigteilMasseGrammProStck), 40.0, true)]
        [InlineData(nameof(Variante.FertigteilMasseGrammProStck), 100.0, true)]
        [InlineData(nameof(Variante.FertigteilMasseGrammProStck), 39.9, false)]
        [InlineData(nameof(Variante.FertigteilMasseGrammProStck), 100.1, false)]
        public void DemoRangesOfNumbers(string member, double value, bool allowed)
        {
            // Works without a project store.
            var interactor = new Interactor();
            var v = interactor.CreateAndSaveNewEmptyVariant(null);
            // Bounds are inclusive: 24 … 48 s, 1.5 … 1.8 €/kg, 40 … 100 g.
            typeof(Variante).GetProperty(member).SetValue(v, value);

            Assert.Equal(allowed, interactor.CheckAgainstDemoVersion(v, null));
            // A refused value is set to null on the variant itself.
            Assert.Equal(allowed ? value : (double?)null, (double?)typeof(Variante).GetProperty(member).GetValue(v));
        }

        [Fact]
        public void DemoAllowsOneProcessOneToleranceAndTwoSurfaces()
        {
            var interactor = NewProjectAndOpen(out var project);
            var v = project.Varianten[0].DeepClone();
            v.TypeOfKonturOberflaechenBeschaffenheit = ETypeOfKonturOberflaechenBeschaffenheit.Glatt;
            // Glatt is the second surface the demo allows besides TechnischRauh.
            Assert.True(interactor.CheckAgainstDemoVersion(v, null));

            v.TypeOfFertigungsverfahren = ETypeOfFertigungsvariante.SpritzgießenSpritzprägenUndSpritzpressenVonDuroplastformmassen;
            v.TypeOfFertigungsToleranzanforderung = ETypeOfFertigungsToleranzanforderung.GenauFertigung;
            v.TypeOfKonturOberflaechenBeschaffenheit = ETypeOfKonturOberflaechenBeschaffenheit.Glänzend;
            var infos = new List<string>();
            // Each refused choice gives its own message and is set to null.
            Assert.False(interactor.CheckAgainstDemoVersion(v, infos.Add));
            Assert.Equal(3, infos.Count);
            Assert.Null(v.TypeOfFertigungsverfahren);
            Assert.Null(v.TypeOfFertigungsToleranzanforderung);
            Assert.Null(v.TypeOfKonturOberflaechenBeschaffenheit);

            // an edit window checks only the members it names
            v.Zykluszeit = 100;
            var saved = interactor.UpdateVariantDataAndSaveIt(v, new[] { nameof(Variante.FertigteilMasseGrammProStck) }, null);
            // 100 s lies above the demo maximum, yet it is saved because only
            // FertigteilMasseGrammProStck was named.
            Assert.Equal(100, saved.Zykluszeit);
            Assert.Equal(100, Reload(_filePath).Varianten[0].Zykluszeit);
        }

        [Fact]
        public void ToolValidationBranches()
        {
            var interactor = new Interactor();
            // A minimum of 0 is refused before the minimum is compared with the maximum.
            var v = new Variante { Werkzeug = new MehrfachWerkzeug { TechnischErforderlMindestFachzahl = 0, TechnischMoeglicheMaximalFachzahl = 4 } };
            interactor.WerkzeugInputsAreValid(v, out var failedInfo);
            Assert.Equal(Resources.CheckInputs_MindestFachzhalGroesser0, failedInfo);

            // A minimum of 6 above the maximum of 4.
            v.Werkzeug.TechnischErforderlMindestFachzahl = 6;
            interactor.WerkzeugInputsAreValid(v, out failedInfo);
            Assert.Equal(Resources.CheckInputs_MindestMaximalFachzahl, failedInfo);

            // A pairwise tool needs an even minimum and an even maximum, each refused with its own
            // message.
            v.Werkzeug = new MehrfachWerkzeugPaarweise { TechnischErforderlMindestFachzahl = 3, TechnischMoeglicheMaximalFachzahl = 8 };
            Assert.False(v.Werkzeug.InputsValid(out failedInfo));
            Assert.Equal(Resources.CheckInputs_MindestFachzhalDurch2Teilbar, failedInfo);

            v.Werkzeug.TechnischErforderlMindestFachzahl = 1;
            v.Werkzeug.TechnischMoeglicheMaximalFachzahl = 7;
            Assert.False(v.Werkzeug.InputsValid(out failedInfo));
            Assert.Equal(Resources.CheckInputs_MaximalFachzhalDurch2Teilbar, failedInfo);

            // A missing minimum is refused as well.
            Assert.False(new MehrfachWerkzeugPaarweise { TechnischMoeglicheMaximalFachzahl = 8 }.InputsValid(out failedInfo));

            // a multiple tool needs a maximum above 1, though no message tells so
            Assert.False(new MehrfachWerkzeug { TechnischErforderlMindestFachzahl = 1, TechnischMoeglicheMaximalFachzahl = 1 }.InputsValid(out failedInfo));
            Assert.Null(failedInfo);

            // A null variant is refused.
            Assert.False(interactor.WerkzeugInputsAreValid(null, out failedInfo));
            // A name of only white space counts as missing.
            Assert.False(interactor.CommonInputsValid(new Variante { Name = " " }, out failedInfo));
            Assert.Equal(Resources.Varianten_Bezeichnung_fehlt, failedInfo);
        }

        [Fact]
        public void MissingInputsGiveNoValues()
        {
            var interactor = NewProjectAndOpen(out var project);
            var v = project.Varianten[0];

            // Null for a missing variant, for missing rate data, and for rate data with no values.
            Assert.Null(interactor.CalcMaschinenstundensatz(null));
            Assert.Null(interactor.CalcMaschinenstundensatz(v));
            v.StundensatzMaschineData = new DataStundensatzMaschine();
            Assert.Null(interactor.CalcMaschinenstundensatz(v));

            // only the constant surcharge factor, the values read from the demo process and tolerance, and an empty
            // list of machine times come out
            var results = interactor.GetOrCreateVariantResults(v);
            // The ordinal sort keeps the expected order independent of the culture.
            Assert.Equal(new[] { "Fertigungskosten-Zuschlagsfaktor", "Maschinenbelegungszeiten", "Materialverlust-Zuschlag",
                    "Qualitäts-Sicherungs-Zuschlagssatz", "Stillstandzeiten in % (Orientierungswert)" },
                results.Select(m => m.Name).OrderBy(m => m, StringComparer.Ordinal));
            // An empty list, not null, when the inputs are missing.
            Assert.Empty((List<int?>)Value(results, "Maschinenbelegungszeiten"));
            Assert.Null(interactor.GetVerschleissStandzahl_Orientierung(v, true));
            Assert.Null(interactor.GetFormkonturKosten_Orientierung(v, true));

            // a second call updates the stored results instead of adding new ones
            Assert.Equal(results.Count, interactor.GetOrCreateVariantResults(v).Count);
        }

        #endregion
    }
}
