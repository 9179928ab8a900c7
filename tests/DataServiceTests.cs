using System.Linq;
using Telvibex.ClimateNet48.DataService;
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
            var klimaDaten = TestHost.Resolve<Net48DataServiceClimate>().ReadAlleKlimaDaten();

            Assert.Contains(klimaDaten, k => k.TypeOfKlima == (int)KlimaDaten.ETypeOfKlima.Raumklimazone && k.UmrechnungsfaktorWasserSaettigungsKonzentration == 0.30);
            var ozeanisch = Assert.Single(klimaDaten, k => k.KoeppenKlassifikationen?.Split(';').Contains("Cfb") == true);
            Assert.Equal((int)KlimaDaten.ETypeOfKlima.StandardKlima, ozeanisch.TypeOfKlima);
            Assert.Equal(0.56, ozeanisch.UmrechnungsfaktorWasserSaettigungsKonzentration);
        }

        [Fact]
        public void ReadKlimaDataFindsTheIdAndNullForAMissingOne()
        {
            var service = TestHost.Resolve<Net48DataServiceClimate>();

            Assert.Equal("Af;Am", service.ReadKlimaData(4).KoeppenKlassifikationen);
            Assert.Null(service.ReadKlimaData(999));
        }

        [Fact]
        public void ReadSystemConfigurationGivesTheKoeppenColorTable()
        {
            var colorTable = TestHost.Resolve<Net48DataServiceClimate>().ReadSystemConfiguration("Klimadaten", "ColorTable");

            var colors = colorTable.Value.Split(';').Select(p => p.Split('=')).ToDictionary(p => p[0], p => p[1]);
            Assert.Equal(30, colors.Count);
            Assert.Equal("#64FF50", colors["Cfb"]);
        }
    }
}
