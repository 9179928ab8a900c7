using System.Globalization;
using System.Linq;
using PolCycleTime.Domain;
using PolCycleTimeNet48.DataService;
using Telvibex.ClimateNet48.DataService;
using Telvibex.Constants;
using Telvibex.DataModel.Core.Climate;
using Xunit;

namespace PolCycleTime.Tests
{
    /// <summary>
    /// The catalogue reads through the data services as the modules resolve them, against the shipped databases.
    /// </summary>
    public class DataServiceTests
    {
        [Fact]
        public void ReadAlleKlimaDatenGivesRoomAndOutdoorZones()
        {
            // The expected values are those of the shipped databases; changing the data there
            // changes these numbers.
            var klimaDaten = TestHost.Resolve<Net48DataServiceClimate>().ReadAlleKlimaDaten();

            Assert.Contains(klimaDaten, k => k.TypeOfKlima == (int)KlimaDaten.ETypeOfKlima.Raumklimazone && k.UmrechnungsfaktorWasserSaettigungsKonzentration == 0.30);
            // The classifications are one ';'-separated text that may be null; "== true" counts
            // null as no match. Exactly one zone lists Cfb.
            var ozeanisch = Assert.Single(klimaDaten, k => k.KoeppenKlassifikationen?.Split(';').Contains("Cfb") == true);
            Assert.Equal((int)KlimaDaten.ETypeOfKlima.StandardKlima, ozeanisch.TypeOfKlima);
            Assert.Equal(0.56, ozeanisch.UmrechnungsfaktorWasserSaettigungsKonzentration);
        }

        [Fact]
        public void ReadKlimaDataFindsTheIdAndNullForAMissingOne()
        {
            var service = TestHost.Resolve<Net48DataServiceClimate>();

            // Several classifications stay one text.
            Assert.Equal("Af;Am", service.ReadKlimaData(4).KoeppenKlassifikationen);
            // An id with no row gives null rather than an exception.
            Assert.Null(service.ReadKlimaData(999));
        }

        [Fact]
        public void ReadSystemConfigurationGivesTheKoeppenColorTable()
        {
            var colorTable = TestHost.Resolve<Net48DataServiceClimate>().ReadSystemConfiguration("Klimadaten", "ColorTable");

            // The table is "code=color" pairs separated by ';'; ToDictionary throws on a repeated
            // code, so the 30 codes are distinct.
            var colors = colorTable.Value.Split(';').Select(p => p.Split('=')).ToDictionary(p => p[0], p => p[1]);
            Assert.Equal(30, colors.Count);
            Assert.Equal("#64FF50", colors["Cfb"]);
        }

        [Fact]
        public void ReadFormstoffeGivesCompoundsWithPolymerAndValues()
        {
            var formStoffe = TestHost.Resolve<Net48DataServicePolCycleTime>().ReadFormstoffe();

            // The structure codes present, compared sorted and without duplicates.
            Assert.Equal(new[] { 10, 20, 25, 30, 40 }, formStoffe.Select(f => f.Polymere.PolymerStruktur).Distinct().OrderBy(s => s));
            var pp = Assert.Single(formStoffe, f => f.Polymere.Kuerzel == "PP");
            // Each compound carries exactly one density value, with its unit and standard
            // attached.
            var dichte = Assert.Single(pp.StoffEigenschaftswertes, w => w.Stoffeigenschaften.Key == "Dichte");
            Assert.Equal("g/cm³", dichte.Stoffeigenschaften.Einheiten.Kuerzel);
            Assert.Equal("DIN EN ISO 1183", dichte.Stoffeigenschaften.Norman.Kurzbezeichnung);
            var masseTemperatur = Assert.Single(pp.VerarbeitungsEigenschaftsWertes, w => w.VerarbeitungsEigenschaften.Bezeichnung == "MasseTemperatur");
            Assert.Equal("°C", masseTemperatur.VerarbeitungsEigenschaften.Einheiten.Kuerzel);
        }

        [Fact]
        public void ReadAllZusatzstoffeGivesFillersWithTheirValues()
        {
            var zusatzStoffe = TestHost.Resolve<Net48DataServicePolCycleTime>().ReadAllZusatzstoffe();

            Assert.Equal(3, zusatzStoffe.Count);
            var glasfaser = Assert.Single(zusatzStoffe, z => z.Kuerzel == "GF");
            Assert.Equal(2.55, DmZusatzStoff.GetDichteVon(glasfaser));
            Assert.Equal(1, DmZusatzStoff.GetStoffeigenschaftswertVon(glasfaser, "AnteilfaktorFürSättigungsfeuchte"));
            Assert.Equal(2.0, DmZusatzStoff.GetStoffeigenschaftswertVon(glasfaser, "SpezWaermekapazitaet23GradC"));
            Assert.Equal(1.0, DmZusatzStoff.GetStoffeigenschaftswertVon(glasfaser, "Waermeleitfaehigkeit23C"));
        }

        [Fact]
        public void ReadAlleMaschinenGivesMakerAndKeyedValues()
        {
            var maschinen = TestHost.Resolve<Net48DataServicePolCycleTime>().ReadAlleMaschinen();

            Assert.Equal(2, maschinen.Count);
            var allrounder = Assert.Single(maschinen, m => m.Bezeichnung == "ALLROUNDER 370 S 700-170");
            Assert.Equal("ARBURG GmbH + Co KG", allrounder.KontaktInfo.Anschriften.Name1);
            Assert.Equal("Deutschland", allrounder.KontaktInfo.Anschriften.Orte.Parent.Bezeichnung);
            // Machine values come as text, "1.4" with a dot; Single fails if a key is missing or
            // stored twice.
            string Wert(string key) => allrounder.MaschinenEigenschaftsWertes.Single(w => w.MaschinenEigenschaften.Key == key).WertVon;
            Assert.Equal("700", Wert(DataModelKeys.MaschinenEigenschaft_SchliessKraft));
            Assert.Equal("49", Wert(DataModelKeys.MaschinenEigenschaft_Hubvolumen));
            Assert.Equal("170", Wert(DataModelKeys.MaschinenEigenschaft_SpritzEinheit));
            Assert.Equal("1.4", Wert(DataModelKeys.MaschinenEigenschaft_Trockenlaufzeit));
        }

        [Fact]
        public void ReadAllVerweilzeitDatenGivesTheAllowedRangePerPolymer()
        {
            var verweilzeiten = TestHost.Resolve<Net48DataServicePolCycleTime>().ReadAllVerweilzeitDaten();

            Assert.Equal(7, verweilzeiten.Count);
            var pa6 = Assert.Single(verweilzeiten, v => v.PolymerKürzel == "PA6");
            // The allowed range is kept as display text, not as two numbers.
            Assert.Equal("3 ... 10", pa6.ZulVerweilzeitVonBis);
        }

        [Fact]
        public void DmFormStoffOfAReadCompoundGivesTheCoolingTimeInputs()
        {
            var formStoff = new DmFormStoff(TestHost.Resolve<Net48DataServicePolCycleTime>().ReadFormstoffe().Single(f => f.Polymere.Kuerzel == "PA6"));

            Assert.True(formStoff.GetDichte(out var dichteVon, out var dichteBis));
            Assert.Equal((1.13, 1.14), (dichteVon, dichteBis));
            Assert.Equal(0.20, formStoff.GetWaermeleitzahlDerPolymerSchmelze());
            Assert.Equal(0.25, formStoff.GetWaermeleitfaehigkeitBeiErstarrung());
            Assert.Equal(2.6, formStoff.GetVolumenbezogeneSpezWaermeKapazitaet());
            Assert.Equal(1.03, formStoff.GetSpezVolumenImSchmelzzustand());
            Assert.Equal(220, formStoff.GetSchmelztemperatur());
            Assert.Equal(185, formStoff.GetErstarrungstemperatur());
            Assert.Equal(700, formStoff.GetEinspritzDruck());
            Assert.True(formStoff.GetMasseTemperaturAnEinspritzduese(out var masseVon, out var masseBis));
            Assert.Equal((240, 280), (masseVon, masseBis));
            Assert.True(formStoff.GetWkzKonturTemperaturEinspritzbeginnVonBis(out var konturVon, out var konturBis));
            Assert.Equal((60, 90), (konturVon, konturBis));
        }

        [Fact]
        public void StoredNumbersReadTheSameUnderAGermanCulture()
        {
            var service = TestHost.Resolve<Net48DataServicePolCycleTime>();
            // The culture is restored in finally, so later tests on this thread keep their own.
            var culture = CultureInfo.CurrentCulture;
            try
            {
                // de-DE writes decimals with a comma, so equal results here show the stored
                // numbers are read independently of the current culture.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal(0.20, new DmFormStoff(service.ReadFormstoffe().Single(f => f.Polymere.Kuerzel == "PA6")).GetWaermeleitzahlDerPolymerSchmelze());
                Assert.Equal(2.55, DmZusatzStoff.GetDichteVon(service.ReadAllZusatzstoffe().Single(z => z.Kuerzel == "GF")));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
