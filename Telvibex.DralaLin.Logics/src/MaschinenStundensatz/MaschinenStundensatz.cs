/*
 * Combines three partial hourly rates into one machine hourly rate. CalculateIt copies its
 * arguments into a machine-cost calculator, a floor-space calculator and an energy calculator,
 * runs each one's CalculateIt, and adds the three results. The yearly run time goes to both the
 * machine and the floor-space parts. The calculators share no state, so the order of the three
 * calls decides only the order of their log entries.
 */
namespace Telvibex.DralaLin.Logics.MaschinenStundensatz
{
    public class MaschinenStundensatz
    {
        public static double? CalculateIt(int? wiederBeschaffungsWertMaschineInTsd
                                         ,double? kalkulatorischerJahresZinssatz
                                         ,double? jahresAbschreibungsSatz
                                         ,int? verfuegbareMaschinenlaufzeitProJahr
                                         ,double? jahresVerrechnungsSatzInstandhaltungReparaturWartung
                                         ,double? bedienFaktor
                                         ,double? grundFlaecheMaschineUndPeriphereAusruestungen
                                         ,double? jahresFlaechenKostensatzDerWerkstattraeume
                                         ,Definitions.Enums.ETypeOfMaschine? typeOfMaschine
                                         ,double? installierteAntriebsLeistung
                                         ,double? installierteHeizLeistung
                                         ,double? energiePreis 
                                         ,double? betriebsstoffKostenanteilProzent) 

        {
            // Interest, depreciation, maintenance rate and operating-supply share go only to this
            // part. Its CalculateIt shows how it scales rates and percentages.
            var teilkostensatzMaschine = new TeilkostensatzMaschine()
            {
                WiederBeschaffungsWertMaschineInTsd = wiederBeschaffungsWertMaschineInTsd,
                KalkulatorischerJahresZinssatz = kalkulatorischerJahresZinssatz,
                JahresAbschreibungsSatz = jahresAbschreibungsSatz,
                VerfuegbareMaschinenlaufzeitProJahr = verfuegbareMaschinenlaufzeitProJahr,
                JahresVerrechnungsSatzInstandhaltungReparaturWartung = jahresVerrechnungsSatzInstandhaltungReparaturWartung,
                BetriebsstoffKostenanteilProzent= betriebsstoffKostenanteilProzent
            };

            var teilkostensatzRaumnutzung = new TeilkostensatzRaumnutzung();
            teilkostensatzRaumnutzung.VerfuegbareMaschinenlaufzeitProJahr = verfuegbareMaschinenlaufzeitProJahr;
            teilkostensatzRaumnutzung.BedienFaktor = bedienFaktor;
            teilkostensatzRaumnutzung.JahresFlaechenKostensatzDerWerkstattraeume= jahresFlaechenKostensatzDerWerkstattraeume;
            teilkostensatzRaumnutzung.GrundFlaecheMaschineUndPeriphereAusruestungen = grundFlaecheMaschineUndPeriphereAusruestungen;

            var teilkostensatzEnergie = new TeilkostensatzEnergie()
            {
                TypeOfMaschine = typeOfMaschine,
                InstallierteAntriebsleistung = installierteAntriebsLeistung,
                InstallierteHeizleistung = installierteHeizLeistung,
                EnergiePreis = energiePreis
            };

            // Each call returns null when one of its own inputs is missing. Otherwise it logs its
            // value before returning.
            var maschinenKostensatz = teilkostensatzMaschine.CalculateIt();
            var raumnutzungsKostensatz = teilkostensatzRaumnutzung.CalculateIt();
            var energieKostensatz = teilkostensatzEnergie.CalculateIt();

           // Nullable addition makes the total null if any part is null. So a single missing
           // argument, or a machine type that the energy part does not price, gives no rate at
           // all. Example: parts 10.45, 1.44 and 4.2 give 16.09.
           return (maschinenKostensatz + raumnutzungsKostensatz) + energieKostensatz;
        }
    }
}
