/*
 * Computes tool cost per part by spreading purchase cost plus upkeep over a depreciation quantity
 * and adding a scrap surcharge, then logs it.
 */
using Telvibex.EventLogging;

namespace Telvibex.DralaLin.Logics.Stueckkosten
{
    public abstract class WerkzeugStueckKosten
    {
        public static double? CalculateIt(double? wkzAnschaffungskosten, long? abschreibungsStueckzahl, double? kostenZuschlagssatz_InstandhRepWartung, double? prozentAusschuss)
        {
            if (!wkzAnschaffungskosten.HasValue || !abschreibungsStueckzahl.HasValue || !kostenZuschlagssatz_InstandhRepWartung.HasValue || !prozentAusschuss.HasValue)
                return default(double?);
            // The upkeep surcharge is added unscaled, so it must be a fraction, while scrap is
            // given in percent. Example: 20000 * 1.1 / 100000 * 1.02 = 0.2244. A quantity of 0
            // gives infinity.
            double? gesamtKosten = wkzAnschaffungskosten * (1.0 + kostenZuschlagssatz_InstandhRepWartung);
            double? stueckKosten = gesamtKosten / (double?)abschreibungsStueckzahl;
            double ausschussFaktor = 1.0 + 0.01 * prozentAusschuss.Value;
            stueckKosten = stueckKosten * ausschussFaktor;
            EventLog.PublishIt("Werkzeug-Stückkosten", (object)stueckKosten, typeof(WerkzeugStueckKosten).Namespace, new EventLogging.ETypeOfLog?());
            return stueckKosten;
        }
    }
}
