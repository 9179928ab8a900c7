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
    /// Conditioning formulas (Telvibex.PolCycleTime.Common.Domain.Konditionierung) and the cycle-time own-data store; the conditioning jobs run
    /// through ConditioningInteractor in ConditioningUiTests.
    /// </summary>
    public class ConditioningTests
    {
        private static string NeuerOrdner()
        {
            var ordner = Path.Combine(Path.GetTempPath(), "PolCycleTimeTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(ordner);
            return ordner;
        }

        [Fact]
        public void OwnCycleTimeData()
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
            var conditioning = new Telvibex.PolCycleTime.Common.Domain.Konditionierung.Conditioning();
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
