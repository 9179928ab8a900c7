/*
 * Tests the input checks behind the cost-calculation windows, the piece-cost chart values and the
 * recent-file list. Each check test builds a valid Variante, then changes one field at a time and
 * asserts the result and the message returned through failedInfo. A required value that is missing
 * gives false with a null message, while a value out of range gives one of the Resources texts.
 * The recent-file test changes a stored user setting, so it saves that setting first and writes it
 * back at the end.
 */
using System.Collections.Generic;
using Telvibex.Common.App.Settings;
using Telvibex.DralaLin.Domain;
using Telvibex.DralaLin.Domain.Werkzeug;
using Telvibex.DralaLin.Language.Properties;
using Telvibex.DralaLin.UI;
using Telvibex.DralaLin.UI.Provider;
using Xunit;
using static Telvibex.DralaLin.Definitions.Enums;

namespace PolCycleTime.Tests
{
    /// <summary>
    /// The rules of the cost-calculation UI that load without WPF: the input checks the edit windows and
    /// wizard pages rest on, the recent-file list of the start view, the values behind the piece-cost chart.
    /// </summary>
    public class DralaLinUiTests
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so TestHost.Start runs before
        /// every test.
        /// </summary>
        public DralaLinUiTests()
        {
            TestHost.Start();
        }

        // The inputs of the Kosten window, rate type 1 (machine rate, labour rate and overhead factor).
        private static Variante KostenFilled()
        {
            // A set of inputs that passes IsValid_Kosten. It is built anew on each call, so a test
            // can reset all fields after changing some of them.
            return new Variante
            {
                TypeOfMaschinenBedienung = ETypeOfMaschinenBedienung.EinmaschinenBedienung,
                PersonenProMaschine_MaschinenProPerson = 1,
                TypeOfMaschinenstundensatz = ETypeOfMaschinenstundensatz.Stundensatz_1,
                MaschinenStundensatz = 40,
                ArbeitszeitKostensatz = 30,
                GemeinkostenZuschlagsFaktorArbeitszeitKosten = 1.5,
                MaterialverlustZuschlag = 2,
                MaterialVerrechnungPreisEuroProKg = 1.6,
                QualitaetsSicherungZuschlagsSatz = 5
            };
        }

        [Fact]
        public void KostenInputsFollowTheRateTypeAndLimits()
        {
            var v = KostenFilled();
            Assert.True(InputValidations.IsValid_Kosten(v, out var failedInfo));

            // rate 1 needs the overhead factor, rate 2 doesn't, rate 3 needs neither it nor the labour rate
            v.GemeinkostenZuschlagsFaktorArbeitszeitKosten = null;
            // With rate type 1, a missing overhead factor fails the check but gives no message,
            // because a missing value is not a range fault.
            Assert.False(InputValidations.IsValid_Kosten(v, out failedInfo));
            Assert.Null(failedInfo);
            v.TypeOfMaschinenstundensatz = ETypeOfMaschinenstundensatz.Stundensatz_2;
            Assert.True(InputValidations.IsValid_Kosten(v, out failedInfo));
            // Rate type 2 still needs the labour rate, so clearing it fails the check again until
            // the rate type changes to 3.
            v.ArbeitszeitKostensatz = null;
            Assert.False(InputValidations.IsValid_Kosten(v, out failedInfo));
            v.TypeOfMaschinenstundensatz = ETypeOfMaschinenstundensatz.Stundensatz_3;
            Assert.True(InputValidations.IsValid_Kosten(v, out failedInfo));

            // the calculated rate needs complete machine data (the machine-hour-rate window)
            v.TypeOfMaschinenstundensatz = ETypeOfMaschinenstundensatz.Berechnung;
            // With a calculated rate and no machine data at all, the check fails.
            Assert.False(InputValidations.IsValid_Kosten(v, out failedInfo));
            v.StundensatzMaschineData = new DataStundensatzMaschine { EnergiePreisCentProkWh = 20 };
            // A machine-data object with only the energy price set still fails, so all eight
            // machine-data values must be present.
            Assert.False(InputValidations.IsValid_Kosten(v, out failedInfo));
            v.StundensatzMaschineData = new DataStundensatzMaschine
            {
                EnergiePreisCentProkWh = 20, GrundflaecheMaschineUndPeriphereAusruestungen = 12, InstallierteAntriebsLeistung = 30,
                InstallierteHeizleistung = 15, JahresAbschreibungssatz = 10, JahresVerrechnungssatz_Inst_Rep_Wartung = 5,
                JahresflaechenKostensatzWerkstaetten = 150, WiederbeschaffungswertDerMaschine = 250000
            };
            Assert.True(InputValidations.IsValid_Kosten(v, out failedInfo));

            // one person watches up to 10 machines; up to 20 persons serve one machine
            v = KostenFilled();
            // The upper limit depends on the type of operation. With multi-machine operation, 10
            // passes and 11 fails with a message.
            v.TypeOfMaschinenBedienung = ETypeOfMaschinenBedienung.MehrmaschinenBedienung;
            v.PersonenProMaschine_MaschinenProPerson = 10;
            Assert.True(InputValidations.IsValid_Kosten(v, out failedInfo));
            v.PersonenProMaschine_MaschinenProPerson = 11;
            Assert.False(InputValidations.IsValid_Kosten(v, out failedInfo));
            Assert.NotNull(failedInfo);
            // The same value of 11 passes once the type is single-machine operation, where the
            // limit is 20, so 21 fails.
            v.TypeOfMaschinenBedienung = ETypeOfMaschinenBedienung.EinmaschinenBedienung;
            Assert.True(InputValidations.IsValid_Kosten(v, out failedInfo));
            v.PersonenProMaschine_MaschinenProPerson = 21;
            Assert.False(InputValidations.IsValid_Kosten(v, out failedInfo));
            Assert.NotNull(failedInfo);

            v = KostenFilled();
            // A material price of zero is rejected with the material-price message.
            v.MaterialVerrechnungPreisEuroProKg = 0;
            Assert.False(InputValidations.IsValid_Kosten(v, out failedInfo));
            Assert.Equal(Resources.CheckInputs_MaterialPreis, failedInfo);
            v = KostenFilled();
            // The quality-assurance surcharge is a percentage, so 101 is over the limit.
            v.QualitaetsSicherungZuschlagsSatz = 101;
            Assert.False(InputValidations.IsValid_Kosten(v, out failedInfo));
            Assert.Equal(Resources.CheckInputs_QsZuschlag, failedInfo);
            // A null Variante returns false instead of throwing.
            Assert.False(InputValidations.IsValid_Kosten(null, out failedInfo));
        }

        [Fact]
        public void QuantitiesAndMachineTimesHaveTheirRanges()
        {
            var v = new Variante { ProzentAusschuss = 2 };
            // Sets every yearly quantity to 400000. Together with 2 percent scrap and no lot
            // production, this passes.
            v.JahresStueckzahlen.ForEach(m => m.Stueckzahl = 400000);
            Assert.True(InputValidations.IsValid_StueckzahlenAusschussLosfertigung(v, out var failedInfo));

            // lot production needs set-up time and both rates, each at most 50
            v.LosGroessenFertigung = true;
            // Turning on lot production makes the set-up time and the two rates required, so the
            // check fails with no message until they are set.
            Assert.False(InputValidations.IsValid_StueckzahlenAusschussLosfertigung(v, out failedInfo));
            Assert.Null(failedInfo);
            v.RuestzeitUmstellungFertLose = 2;
            // 51 is one above the limit of 50 for this rate, so only this value fails and the
            // message names it.
            v.SelbstkostenRentabilitaetsrate = 51;
            v.KalkulatorischerJahreszinssatz = 8;
            Assert.False(InputValidations.IsValid_StueckzahlenAusschussLosfertigung(v, out failedInfo));
            Assert.Equal(Resources.CheckInputs_SelbstKostenRentabRate, failedInfo);
            v.SelbstkostenRentabilitaetsrate = 10;
            Assert.True(InputValidations.IsValid_StueckzahlenAusschussLosfertigung(v, out failedInfo));
            // Scrap has the same limit of 50 and fails on its own, even though the lot inputs are
            // now valid.
            v.ProzentAusschuss = 51;
            Assert.False(InputValidations.IsValid_StueckzahlenAusschussLosfertigung(v, out failedInfo));
            Assert.Equal(Resources.CheckInputs_Ausschuss, failedInfo);

            // A two-shift system with 1000 available hours, 50 percent downtime and a cycle time
            // of 7200 is within all limits.
            var m = new Variante
            {
                TypeOfSchichtSystem = ETypeOfSchichtSystem.ZweischichtSystem, KalendarischVerfuegbareMaschinenlaufzeitProJahr = 1000,
                StillstandzeitenProzent = 50, Zykluszeit = 7200
            };
            Assert.True(InputValidations.IsValid_MaschinenlaufzeitZykluszeit(m, out failedInfo));
            // 8501 available hours is over the limit, while 6000 passes.
            m.KalendarischVerfuegbareMaschinenlaufzeitProJahr = 8501;
            Assert.False(InputValidations.IsValid_MaschinenlaufzeitZykluszeit(m, out failedInfo));
            Assert.Equal(Resources.CheckInputs_VerfügbareMaschLaufzeit, failedInfo);
            m.KalendarischVerfuegbareMaschinenlaufzeitProJahr = 6000;
            // A cycle time of zero fails with the cycle-time message.
            m.Zykluszeit = 0;
            Assert.False(InputValidations.IsValid_MaschinenlaufzeitZykluszeit(m, out failedInfo));
            Assert.Equal(Resources.CheckInputs_Zykluszeit, failedInfo);
        }

        [Fact]
        public void CavityCountForCalculationStaysWithinTheTool()
        {
            var v = new Variante { Werkzeug = new MehrfachWerkzeug { TechnischErforderlMindestFachzahl = 2, TechnischMoeglicheMaximalFachzahl = 8 } };
            // The tool allows 2 to 8 cavities. The upper bound of 8 passes, and 10 is outside the
            // range.
            v.TechnischeFachzahlFuerCalculation = 8;
            Assert.True(InputValidations.IsValid_WerkzeugFachzahlen(v, out var info));
            v.TechnischeFachzahlFuerCalculation = 10;
            Assert.False(InputValidations.IsValid_WerkzeugFachzahlen(v, out info));
            Assert.Equal(Resources.CheckInputs_Fachzahlen, info);

            // the edit window's check also wants the tool costs
            v.TechnischeFachzahlFuerCalculation = 4;
            // The sentinel shows whether the callback ran. Assert.Null then proves it was called
            // with null, which means tool costs were missing, not out of range.
            string reported = "none";
            Assert.False(InputValidations.IsValid_WerkzeugFachzahlen(v, failed => reported = failed));
            Assert.Null(reported);
            v.WerkzeugKostenFürKalkulation = 40000;
            // With tool costs set and 4 cavities inside 2 to 8, the callback overload passes.
            Assert.True(InputValidations.IsValid_WerkzeugFachzahlen(v, failed => reported = failed));

            // A Variante with no tool fails the check instead of throwing.
            Assert.False(InputValidations.IsValid_WerkzeugFachzahlen(new Variante { TechnischeFachzahlFuerCalculation = 1 }, out info));
        }

        [Fact]
        public void ChartGetsTheFourPieceCostsInOrderOnlyWhenAllArePresent()
        {
            var verteilung = new StueckKostenVerteilung();
            // The four values land in Parts in argument order, and the second part is the
            // quality-assurance cost.
            verteilung.UpdateValues(1.2, 0.1, 0.8, 0.4);
            Assert.Equal(new double?[] { 1.2, 0.1, 0.8, 0.4 }, verteilung.Parts.ConvertAll(m => m.Wert));
            Assert.Equal(StueckKostenPart.ETypeOfPart.QsKosten, verteilung.Parts[1].TypeOfPart);

            // If any one of the four values is null, the update is skipped, so the first part
            // keeps its earlier value of 1.2 instead of changing to 2.
            verteilung.UpdateValues(2, null, 1, 1);
            Assert.Equal(1.2, verteilung.Parts[0].Wert);
        }

        [Fact]
        public void RecentFilesKeepTheLastFiveOnce()
        {
            // Keeps the real stored list so that the finally block can restore and save it, even
            // if an assertion fails.
            var stored = UserSettingsProvider.GetValue("LastCalculationFilePathes");
            try
            {
                UserSettingsProvider.SetValue<string>("LastCalculationFilePathes", null);
                var provider = new SettingsProvider();
                // After the setting is cleared, the provider returns null, not an empty list.
                Assert.Null(provider.GetRecentFilePathes());

                // Six inserts into a list that keeps five, so /tmp/p1.cpf, the oldest, is dropped.
                for (var i = 1; i <= 6; i++)
                    provider.InsertFilePath($"/tmp/p{i}.cpf");
                // The path is matched without regard to case. Re-inserting p3 in capitals adds no
                // entry and leaves its spelling and position unchanged, as the expected list
                // shows.
                provider.InsertFilePath("/TMP/P3.CPF");
                Assert.Equal(new List<string> { "/tmp/p2.cpf", "/tmp/p3.cpf", "/tmp/p4.cpf", "/tmp/p5.cpf", "/tmp/p6.cpf" },
                    provider.GetRecentFilePathes());

                // Removal also ignores case, so the lowercase p4 goes and four paths remain.
                provider.RemoveFilePath("/tmp/P4.cpf");
                Assert.Equal(4, provider.GetRecentFilePathes().Count);
                Assert.DoesNotContain("/tmp/p4.cpf", provider.GetRecentFilePathes());
            }
            finally
            {
                UserSettingsProvider.SetValue("LastCalculationFilePathes", stored);
                UserSettingsProvider.Save();
            }
        }
    }
}
