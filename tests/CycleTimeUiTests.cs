using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using PolCycleTime.Domain;
using PolCycleTime.Ui;
using PolCycleTime.Ui.Interfaces;
using Telvibex.Constants.Enums;
using Telvibex.PolCycleTime.Common.Domain.CycleTime;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;
using Xunit;
using Resources = PolCycleTime.Language.Properties.Resources;
using static Telvibex.PolCycleTime.Common.Domain.CycleTime.Project;

namespace PolCycleTime.Tests
{
    /// <summary>
    /// The cycle-time module's non-WPF side as ModulInteractorUi starts it: CycleTimeGuiManager.Init, then
    /// InteractorCycleTime.Init with the catalogue of the shipped database and an own-data folder.
    /// </summary>
    public class CycleTimeUiTests
    {
        /// <summary>
        /// Lazy runs the start-up once for the whole class, on whichever test touches it first, and
        /// only once even if two threads touch it together. The folder name carries a fresh GUID,
        /// so own data written by one run never meets that of another.
        /// </summary>
        private static readonly Lazy<string> OwnDataFolder = new Lazy<string>(() =>
        {
            // The host is started before either Init call, and the manager is initialised before
            // the interactor, as the class summary gives the module start.
            TestHost.Start();
            var folder = Path.Combine(Path.GetTempPath(), "PolCycleTimeTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            CycleTimeGuiManager.Instance.Init();
            // Every callback of this InteractorUi stays null, so any path that invokes one would
            // throw a NullReferenceException here.
            InteractorCycleTime.Instance.Init(new InteractorUi(), folder);
            return folder;
        });

        private static InteractorCycleTime Interactor
        {
            get
            {
                // Read only for its side effect: the start-up above has run before the singleton
                // is handed out.
                _ = OwnDataFolder.Value;
                return InteractorCycleTime.Instance;
            }
        }

        /// <summary>
        /// DataAreValidToAdd/-Delete also ask ProjectViewModel whether the open project uses the name; that class holds
        /// WPF brushes and doesn't load under Mono, so only the update checks run here.
        /// </summary>
        [Fact]
        public void DataAreValidToUpdateRefusesIncompleteOwnData()
        {
            // Designation and density alone are refused; the Zusatzstoff helper below also sets
            // heat capacity and conductivity.
            Assert.False(Interactor.DataAreValidToUpdate(new Additive { Designation = "XY", Dichte = 1.8 }, out var info));
            Assert.Equal(Resources.Daten_sind_nicht_vollständig__nicht_konsistent_oder_fehlerhaft_, info);
            // A machine with only a stroke volume is refused with the same message.
            Assert.False(Interactor.DataAreValidToUpdate(new SgMaschine { Designation = "M1", Hubvolumen = 100 }, out info));
            Assert.Equal(Resources.Daten_sind_nicht_vollständig__nicht_konsistent_oder_fehlerhaft_, info);

            // The helpers fill every value the update check asks for, so both own records pass.
            Assert.True(Interactor.DataAreValidToUpdate(Zusatzstoff("CF-eigen"), out info));
            Assert.True(Interactor.DataAreValidToUpdate(Polymer("PP-eigen"), out info));
            // Each call overwrites info, so only the last accepted call is checked for a null
            // message.
            Assert.Null(info);
        }

        [Fact]
        public void SetProjectMembersLoadsASavedPolcycBackIntoAProjectWithEveryValue()
        {
            // Loads the catalogue and the JSON settings the serializer below needs.
            _ = OwnDataFolder.Value;
            // The geometry type is passed as the text of its enum name.
            var zylinder = (Zylinder)GeometrieBase.CreateGeometrieInstance(nameof(GeometrieBase.ETypeOfGeometrie.Zylinder), "Zylinder");
            zylinder.d = 4;
            zylinder.l = 30;
            zylinder.UserComment = "Dom";
            // A non-default Id, so its round trip shows.
            zylinder.Id = 7;
            var saved = new DataContainerPolCycleTime
            {
                DataVersion = "3.5", SaveDateTime = new DateTime(2024, 5, 6, 7, 8, 9),
                ProjektName = "Gehäuse", ProjektBearbeiter = "A. B.", ProjektBeschreibung = "Deckel",
                PolymerKuerzel = "PA6",
                ZusatzStoffanteile = new List<KeyValuePair<string, double>> { new KeyValuePair<string, double>("GF", 30) },
                Geometrien = new List<GeometrieBase> { zylinder },
                Werkzeugfachzahl = 4, KonturTemperatur = 80, MasseTemperatur = 260,
                TypeOfAngussEntformung = ETypeOfAngussEntformung.AnguesseFormteileGetrennt,
                TypeOfFertigungsGenauigkeit = ETypeOfFertigungsGenauigkeit.Genaufertigung,
                TypeOfWerkzeugKonturWerkstoffe = ETypeOfWerkzeugKonturWerkstoffe.ChromStaehle,
                TypeOfZusatzkuehlung = ETypeOfZusatzkuehlung.ImTemperierbad,
                FormmasseEnthaeltNukleierungsMittel = true, FormmasseFliessfaehigkeit = ETypeOfFormmasseFliessfaehigkeit.mittel,
                FormstoffHaerteBereichByUser = EFormstoffSteifigkeitHaerte.EModulGroesser30Bis1200,
                SindBindenaehteZuErwarten = true, FliesswiderstandWkzKonturen = ETypeOfFliessWiderstandWkzKonturen.gering,
                SchmelzeStabilitaetEingeschraenktWegenZusaetze = true,
                DeformationBeiEntformung = ETypeOfDeformationBeiEntformung.merklich,
                Formteilverzug = ETypeOfFormteilVerzug.gross, ErwarteteEinfallStellen = ETypeOfErwarteteEinfallstellen.bedeutungslos,
                BestehtGefahrVonSpannungsrissBildung = true, SollHoherKristallisationsgradAngestrebtWerden = true,
                GrosserGlanzUndPraeziseEntformungGefordert = true, FormteilFuerOptischAktiveAnwendungen = false,
                KuehlzeitReduzierung_AkzeptiereUnruhigeFtOberflaeche = true,
                ZyklusZeitTypeOfEntformung = EZykluszeitTypeOfEntformung.Schwerkraft,
                TrockenlaufZeitSekunden = 3.5,
                VerweilzeitData = new VerweilzeitData { Zykluszeit = 20, HubVolumen = 50, FormteilMasse = 12, DichteDerSchmelze = 0.98 }
            };
            var file = Path.Combine(OwnDataFolder.Value, "Gehaeuse.polcyc");
            // Written with the manager's own JsonSettings, so the file has the form the program
            // saves.
            File.WriteAllText(file, JsonConvert.SerializeObject(saved, Formatting.Indented, CycleTimeGuiManager.Instance.JsonSettings));

            var gui = CycleTimeGuiManager.Instance;
            var project = new Project();
            // The project is rebuilt from the file text, not from the object, so the whole read
            // path runs.
            gui.SetProjectMembers(ref project, gui.ConvertAndDeserializeDataFromDataContainer(File.ReadAllText(file)));

            Assert.Equal(("Gehäuse", "A. B.", "Deckel", saved.SaveDateTime), (project.Name, project.Bearbeiter, project.Beschreibung, project.LetzteBearbeitung));
            Assert.Equal("PA6", project.Polymer.Kuerzel);
            // Same, not Equal: the project holds the catalogue's own compound object for PA6, not
            // a copy.
            Assert.Same(gui.GetFormstoffItemByPolymerKuerzel("PA6").DomainFormstoff, project.RelatedDomainFormStoff);
            var anteil = Assert.Single(project.DomainZusatzStoffAnteile).ZusatzStoffAnteil;
            // One saved percentage fills both ends of the range: 30 becomes 30 … 30.
            Assert.Equal(("GF", 30.0, (double?)30.0), (anteil.ZusatzStoffe.Kuerzel, anteil.ProzentVon, anteil.ProzentBis));
            var geometrie = Assert.IsType<Zylinder>(Assert.Single(project.Geometrien));
            Assert.Equal((4.0, 30.0, "Dom", zylinder.Id), (geometrie.d, geometrie.l, geometrie.UserComment, geometrie.Id));
            // Parameters lists l before d, 30 then 4, not in the order the fields were set.
            Assert.Equal(new double?[] { 30, 4 }, geometrie.Parameters.Values);
            Assert.Equal((int?)4, project.Werkzeugfachzahl);
            // The container has no demoulding time, so it stays null.
            Assert.Null(project.EntformzeitSekunden);
            Assert.Equal((int?)80, project.KonturTemperatur);
            Assert.Equal(260, project.MasseTemperatur);
            Assert.Equal(3.5, project.TrockenlaufZeitSekunden);
            Assert.Equal((ETypeOfAngussEntformung?)ETypeOfAngussEntformung.AnguesseFormteileGetrennt, project.TypeOfAngussEntformung);
            Assert.Equal((ETypeOfFertigungsGenauigkeit?)ETypeOfFertigungsGenauigkeit.Genaufertigung, project.TypeOfFertigungsGenauigkeit);
            Assert.Equal((ETypeOfWerkzeugKonturWerkstoffe?)ETypeOfWerkzeugKonturWerkstoffe.ChromStaehle, project.TypeOfWerkzeugKonturWerkstoffe);
            Assert.Equal((ETypeOfZusatzkuehlung?)ETypeOfZusatzkuehlung.ImTemperierbad, project.TypeOfZusatzkuehlung);
            Assert.Equal((ETypeOfFormmasseFliessfaehigkeit?)ETypeOfFormmasseFliessfaehigkeit.mittel, project.FormmasseFliessfaehigkeit);
            // Container and project spell some members differently (FormstoffHaerte… here,
            // SchmelzeStabilitaet… below), so each mapping is checked by name.
            Assert.Equal((EFormstoffSteifigkeitHaerte?)EFormstoffSteifigkeitHaerte.EModulGroesser30Bis1200, project.FormStoffHaerteBereichByUser);
            Assert.Equal((ETypeOfFliessWiderstandWkzKonturen?)ETypeOfFliessWiderstandWkzKonturen.gering, project.FliesswiderstandWkzKonturen);
            Assert.Equal((ETypeOfDeformationBeiEntformung?)ETypeOfDeformationBeiEntformung.merklich, project.DeformationBeiEntformung);
            Assert.Equal((ETypeOfFormteilVerzug?)ETypeOfFormteilVerzug.gross, project.Formteilverzug);
            Assert.Equal((ETypeOfErwarteteEinfallstellen?)ETypeOfErwarteteEinfallstellen.bedeutungslos, project.ErwarteteEinfallStellen);
            Assert.Equal((EZykluszeitTypeOfEntformung?)EZykluszeitTypeOfEntformung.Schwerkraft, project.ZyklusZeitTypeOfEntformung);
            // The seventh flag, FormteilFuerOptischAktiveAnwendungen, is the one saved as false,
            // so a mapping that sets every flag true fails here.
            Assert.Equal(new bool?[] { true, true, true, true, true, true, false, true },
                new[] { project.FormmasseEnthaeltNukleierungsmittel, project.SindBindenaehteZuErwarten, project.SchmelzeStabEingeschraenktWegenSpezZusaetze,
                        project.BestehtGefahrVonSpannungsrissBildung, project.SollHoherKristallisationsgradAngestrebtWerden,
                        project.GrosserGlanzUndPraeziseEntformungGefordert, project.FormteilFuerOptischAktiveAnwendungen,
                        project.KuehlzeitReduzierung_AkzeptiereUnruhigeFtOberflaeche });
            Assert.Equal((20.0, 50.0, 12.0, 0.98), (project.VerweilzeitData.Zykluszeit, project.VerweilzeitData.HubVolumen,
                project.VerweilzeitData.FormteilMasse, project.VerweilzeitData.DichteDerSchmelze));
        }

        [Fact]
        public void ConvertAndDeserializeGivesNullForAFileThatIsNoProject()
        {
            _ = OwnDataFolder.Value;
            // A number where the geometry list belongs makes the text no project; the call gives
            // null instead of throwing.
            Assert.Null(CycleTimeGuiManager.Instance.ConvertAndDeserializeDataFromDataContainer("{ \"Geometrien\": 5 }"));
        }

        private static Additive Zusatzstoff(string designation) =>
            new Additive { Designation = designation, Dichte = 1.8, VolumenbezogeneSpezWaermekapazitaet = 1.5, Waermeleitzahl = 6 };

        /// <summary>
        /// A complete own polymer; each Von value lies below its Bis value.
        /// </summary>
        private static DmPolymer Polymer(string designation) => new DmPolymer
        {
            Designation = designation, TypeOfPolymerStruktur = EPolymerStruktur.TeilkristallinerThermoplast,
            Schmelztemperatur = 163, Erstarrungstemperatur = 115, VolumenbezogeneSchmelzwaerme = 90,
            DichteVon = 0.90, DichteBis = 0.91, E0ModulVon = 1300, E0ModulBis = 1800,
            SpezWaermekapazitaetSchmelze = 2.1, WaermeLeitfaehigkeitSchmelze = 0.17, WaermeLeitfaehigkeitBeiErstarrung = 0.2,
            MindestEinspritzdruck = 800, SpezVolumenImSchmelzZustand = 1.32,
            MasseTemperaturVon = 220, MasseTemperaturBis = 270, KonturTemperaturVon = 20, KonturTemperaturBis = 60
        };

        /// <summary>
        /// The module's callbacks as ModulInteractorUi.RegisterForUiActions wires them.
        /// </summary>
        private class InteractorUi : ICycleTimeInteractorUi
        {
            public Func<Additive, List<Additive>> OnAddOwnZusatzstoff { get; set; }
            public Func<Additive, string, List<Additive>> OnEditedOwnZusatzstoff { get; set; }
            public Func<DmPolymer, List<DmPolymer>> OnAddOwnPolymer { get; set; }
            public Func<DmPolymer, string, List<DmPolymer>> OnEditedOwnPolymer { get; set; }
            public Func<string, bool> OnPolymerIsCurrentUsed { get; set; }
            public Func<string, bool> OnZusatzstoffIsCurrentUsed { get; set; }
            public Func<SgMaschine, List<SgMaschine>> OnAddOwnSgMaschine { get; set; }
            public Func<SgMaschine, string, List<SgMaschine>> OnEditedOwnMaschine { get; set; }
        }
    }
}
