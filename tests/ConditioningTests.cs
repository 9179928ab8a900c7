using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PolCycleTime.Domain;
using PolCycleTime.Provider;
using Telvibex.DataModel.Core.Climate;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;
using Telvibex.PolCycleTime.Common.Domain.Konditionierung;
using Xunit;

namespace PolCycleTime.Tests
{
    /// <summary>
    /// Conditioning domain (005 Konditionierung) and stores (018). 014's ConditioningInteractor is not
    /// built yet, so Rechnen makes the domain calls of ConditioningInteractor.Calculation in its order.
    /// </summary>
    public class ConditioningTests
    {
        private static readonly string Katalog = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");

        /// <summary>As ConditioningInteractor.Init opens a polymer file.</summary>
        private static StoreProviderConditioning Laden(string folder, string fileName)
        {
            var store = new StoreProviderConditioning(folder, fileName);
            store.CreateTheFileIfNotExists();
            return store;
        }

        private static ConditioningPolymer PA6 => Laden(Katalog, StoreProviderConditioning.FILENAME_CONDITIONING_POLYMER_DATA).GetPolymer("PA6");

        private static ConditioningProject Projekt() => new ConditioningProject
        {
            Polymer = PA6,
            TypeOfKonditionierung = ConditioningProject.ETypeOfKonditionierung.Konditionierung_Klimaschrank,
            KlimaId = 1,
            AnfangsWassergehalt = 0.2,
            MittlererWassergehalt = 2.5,
            KonditionierTemperatur = 23,
            Geometries =
            {
                new Zylinder("Zylinder") { Id = 1, d = 4, l = 40 },
                new Hohlkugel("Hohlkugel") { Id = 2, Ra = 10, Ri = 8 },
            }
        };

        /// <summary>ConditioningInteractor.Calculation after its validation, call for call.</summary>
        private static ConditioningResults Rechnen(ConditioningProject project)
        {
            var results = new ConditioningResults { LastCalculation = DateTime.Now };
            var cS = project.Polymer.WassersättigungsKonzentration;
            var z = (cS - project.AnfangsWassergehalt) / (cS - project.MittlererWassergehalt);
            var conditioning = new Conditioning();
            var d = conditioning.CalcDiffusionsKoeffizient(project.Polymer, project.KonditionierTemperatur);
            foreach (var geometrie in project.Geometries)
            {
                var g1 = geometrie.CalculateG1();
                var g2 = geometrie.CalculateG2();
                var g3 = geometrie.CalculateG3();
                var m = geometrie.CalculateM();
                var s = geometrie.CalculateKuehlzeitbestimmendeKonturDicke();
                double k = 0, c = 0, q = 0;
                GeometrieBase.GetBasisGeometrieParameter(GeometrieBase.ETypeOfBasisGeometrie.Zylinder, g1, g2, g3, m, ref k, ref c, ref q);
                var tk1 = conditioning.CalcKonditionierzeit_Tk1(s, k, q, m.Value, z, d);
                var tk2 = conditioning.CalcKonditionierzeit_Tk2(s, k, q, m.Value, z, d);
                results.GeometrieResults.Add(new GeometrieResults { Geometrie = geometrie, Konditionierzeit = conditioning.GetMaxKonditionierzeit(tk1, tk2) });
            }
            var bestimmend = results.GetResultsOfBestimmendeGeometrie();
            if (bestimmend == null) return null;
            results.BestimmendeKonditionierzeit = bestimmend.Konditionierzeit;
            results.BestimmendeGeometrie = bestimmend.Geometrie;
            results.MittlererWassergehalt = project.MittlererWassergehalt;
            return results;
        }

        private static string NeuerOrdner()
        {
            var ordner = Path.Combine(Path.GetTempPath(), "PolCycleTimeTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(ordner);
            return ordner;
        }

        [Fact]
        public void Job1_ConditioningTimePerGeometryAndDecidingGeometry()
        {
            var results = Rechnen(Projekt());

            Assert.Equal(2, results.GeometrieResults.Count);
            Assert.All(results.GeometrieResults, r => Assert.True(r.Konditionierzeit > 0));
            // The 4 mm rod (radius 2 mm) needs longer than the sphere's 2 mm wall: it decides, days to weeks.
            Assert.IsType<Zylinder>(results.BestimmendeGeometrie);
            Assert.Equal(results.GeometrieResults.Max(r => r.Konditionierzeit), results.BestimmendeKonditionierzeit);
            Assert.InRange(results.BestimmendeKonditionierzeit.Value, 24, 24 * 60);
            Assert.Equal(2.5, results.MittlererWassergehalt);
        }

        [Fact]
        public void Job2_InvalidInputIsToldApartFromAResult()
        {
            var amSaettigung = Projekt();
            amSaettigung.MittlererWassergehalt = amSaettigung.Polymer.WassersättigungsKonzentration;
            Assert.Null(Rechnen(amSaettigung));

            var darueber = Projekt();
            darueber.MittlererWassergehalt = darueber.Polymer.WassersättigungsKonzentration + 1;
            Assert.Null(Rechnen(darueber));

            var ohneTemperatur = Projekt();
            ohneTemperatur.KonditionierTemperatur = null;
            Assert.Null(Rechnen(ohneTemperatur));

            var ohneDiffusion = Projekt();
            ohneDiffusion.Polymer.BasisDiffusionsKoeffizient = 0;
            Assert.Null(Rechnen(ohneDiffusion));

            // Nothing left to take up is a result: no time.
            var schonErreicht = Projekt();
            schonErreicht.MittlererWassergehalt = schonErreicht.AnfangsWassergehalt;
            Assert.Equal(0, Rechnen(schonErreicht).BestimmendeKonditionierzeit);
        }

        [Fact]
        public void Job3_MeanMoistureSuggestionFromClimateAndPolymer()
        {
            var normklima = new KlimaDaten { Id = 1, Bezeichnung = "23/50", UmrechnungsfaktorWasserSaettigungsKonzentration = 0.3 };
            var polymer = PA6;
            Assert.Equal(0.3 * 9.5, Conditioning.CalcMittlereWassergehalt(normklima.UmrechnungsfaktorWasserSaettigungsKonzentration, polymer.WassersättigungsKonzentration).Value, 9);
            Assert.Null(Conditioning.CalcMittlereWassergehalt(new KlimaDaten().UmrechnungsfaktorWasserSaettigungsKonzentration, polymer.WassersättigungsKonzentration));
        }

        [Fact]
        public void Job4_ChartSeriesFromClonesOfOneProject()
        {
            var project = Projekt();
            var zylinder = project.Geometries[0];

            // As CreateAndPrepareCloneOfProject + CreateChartsDataOfKonditioniertemperatur: 20..30 °C in steps of 2.
            var clone = project.Clone();
            clone.Geometries.RemoveAll(m => m.Id != zylinder.Id);
            var ueberTemperatur = new List<(int, double)>();
            for (var t = 20; t <= 30; t += 2)
            {
                clone.KonditionierTemperatur = t;
                ueberTemperatur.Add((t, Rechnen(clone).BestimmendeKonditionierzeit.Value));
            }
            Assert.Equal(6, ueberTemperatur.Count);
            Assert.True(ueberTemperatur.Zip(ueberTemperatur.Skip(1), (a, b) => b.Item2 < a.Item2).All(x => x), "warmer conditions faster");

            // Second series from a fresh clone: the first series' temperature does not leak into it.
            var clone2 = project.Clone();
            clone2.Geometries.RemoveAll(m => m.Id != zylinder.Id);
            Assert.Equal(23, clone2.KonditionierTemperatur);
            Assert.Equal(2, project.Geometries.Count);
            Assert.NotSame(project.Geometries[0], clone2.Geometries[0]);
            Assert.Equal(4, ((Zylinder)clone2.Geometries[0]).d);
            var ueberAnfangsfeuchte = new List<(double, double)>();
            for (var c0 = 0.0; c0 < 2.0; c0 += 0.5)
            {
                clone2.AnfangsWassergehalt = c0;
                ueberAnfangsfeuchte.Add((c0, Rechnen(clone2).BestimmendeKonditionierzeit.Value));
            }
            Assert.True(ueberAnfangsfeuchte.Zip(ueberAnfangsfeuchte.Skip(1), (a, b) => b.Item2 < a.Item2).All(x => x), "moister parts need less time");
            var trocken = Projekt();
            trocken.AnfangsWassergehalt = 0;
            Assert.Equal(Rechnen(trocken).GeometrieResults[0].Konditionierzeit, ueberAnfangsfeuchte[0].Item2);
        }

        [Fact]
        public void Job5_OwnConditioningPolymersAndDefaultCatalogue()
        {
            var defaults = Laden(Katalog, StoreProviderConditioning.FILENAME_CONDITIONING_POLYMER_DATA).GetPolymers();
            Assert.Contains(defaults, p => p.Bezeichnung == "PA66" && p.WassersättigungsKonzentration > 0 && p.BasisDiffusionsKoeffizient > 0 && p.AktivierungsEnergie > 0);

            var ordner = NeuerOrdner();
            var store = Laden(ordner, StoreProviderConditioning.FILENAME_OWN_CONDITIONING_DATA);
            store.AddPolymer(new ConditioningPolymer { Bezeichnung = "PA6-GF30", WassersättigungsKonzentration = 6.5, BasisDiffusionsKoeffizient = 1.2e-7, AktivierungsEnergie = 45000 }, out var info);
            Assert.Null(info);
            store.AddPolymer(new ConditioningPolymer { Bezeichnung = "PA6-GF30" }, out info);
            Assert.NotNull(info);
            store.AddPolymer(new ConditioningPolymer { Bezeichnung = "PA12 eigen", WassersättigungsKonzentration = 1.5 }, out _);
            store.UpdatePolymer(new ConditioningPolymer { Bezeichnung = "PA6-GF25", WassersättigungsKonzentration = 7.0 }, "PA6-GF30", out info);
            Assert.Null(info);
            store.DeleteOwnPolymer("PA12 eigen", out info);
            Assert.Null(info);

            var gelesen = Laden(ordner, StoreProviderConditioning.FILENAME_OWN_CONDITIONING_DATA).GetPolymers();
            Assert.Equal(7.0, Assert.Single(gelesen, p => p.Bezeichnung == "PA6-GF25").WassersättigungsKonzentration);
            Assert.Single(gelesen);
        }

        [Fact]
        public void Job6_OwnCycleTimeData()
        {
            var ordner = NeuerOrdner();
            var store = new StoreProviderOwnData(ordner);
            var polymer = new DmPolymer { Designation = "PP eigen", MasseTemperaturVon = 220 };
            Assert.True(store.CanSaveIt(polymer, out _));
            store.AddPolymer(polymer);
            Assert.False(store.CanSaveIt(new DmPolymer { Designation = "pp EIGEN" }, out var info));
            Assert.Contains("PP EIGEN", info.ToUpper());
            store.AddZusatzstoff(new Additive { Designation = "GF", Dichte = 2.54 });
            store.AddSgMaschine(new SgMaschine { Designation = "SGM 50", Hubvolumen = 100, Trockenlaufzeit = 2.5 });

            store.UpdatePolymer(new DmPolymer { Designation = "PP eigen 2", MasseTemperaturVon = 230 }, "PP eigen");
            store.UpdateZusatzstoff(new Additive { Designation = "GF", Dichte = 2.6 }, "GF");
            store.UpdateMaschine(new SgMaschine { Designation = "SGM 50", Hubvolumen = 120, Trockenlaufzeit = 2.5 }, "SGM 50");
            store.AddZusatzstoff(new Additive { Designation = "Talkum" });
            store.DeleteZusatzstoff(new Additive { Designation = "Talkum" });

            var gelesen = new StoreProviderOwnData(ordner);
            Assert.Equal(230, Assert.Single(gelesen.GetPolymers()).MasseTemperaturVon);
            Assert.Equal("PP eigen 2", gelesen.GetPolymers()[0].Designation);
            Assert.Equal(2.6, Assert.Single(gelesen.GetAdditives()).Dichte);
            Assert.Equal(120, Assert.Single(gelesen.GetSgMaschinen()).Hubvolumen);

            gelesen.DeletePolymer(new DmPolymer { Designation = "PP eigen 2" });
            gelesen.DeleteMaschine(new SgMaschine { Designation = "SGM 50" });
            var leer = new StoreProviderOwnData(ordner);
            Assert.Empty(leer.GetPolymers());
            Assert.Empty(leer.GetSgMaschinen());
        }

        [Fact]
        public void Formulas_FollowTheTextbookSolutionsAndTheArrheniusShift()
        {
            var conditioning = new Conditioning();
            // Plate (k = pi²/8, m = q = 1), half-thickness 1 mm: t = 4 L² / (pi² D) ln(8 Z / pi²) (first series term).
            var k = Math.PI * Math.PI / 8;
            Assert.Equal(4 / (Math.PI * Math.PI * 1e-7) * Math.Log(8 * 5.6 / (Math.PI * Math.PI)) / 3600,
                conditioning.CalcKonditionierzeit_Tk2(1, k, 1, 1, 5.6, 1e-7).Value, 6);
            // Time grows with the square of the wall.
            Assert.Equal(4 * conditioning.CalcKonditionierzeit_Tk1(1, k, 1, 1, 5.6, 1e-7).Value,
                conditioning.CalcKonditionierzeit_Tk1(2, k, 1, 1, 5.6, 1e-7).Value, 6);
            Assert.Equal(3.0, conditioning.GetMaxKonditionierzeit(2.0, 3.0));
            Assert.Equal(2.0, conditioning.GetMaxKonditionierzeit(2.0, null));

            // Arrhenius: the base temperature gives the base coefficient; 45 kJ/mol from 23 to 70 °C about twelvefold.
            var pa6 = new ConditioningPolymer { BasisDiffusionsKoeffizient = 1e-7, BasisTemperatur = 23, AktivierungsEnergie = 45000 };
            Assert.Equal(1e-7, conditioning.CalcDiffusionsKoeffizient(pa6, 23).Value, 15);
            Assert.Equal(1e-7 * Math.Exp(45000 / 8.314 * (1 / 296.15 - 1 / 343.15)), conditioning.CalcDiffusionsKoeffizient(pa6, 70).Value, 15);
            Assert.InRange(conditioning.CalcDiffusionsKoeffizient(pa6, 70).Value / 1e-7, 11, 13);
        }
    }
}
