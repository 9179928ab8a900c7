/*
 * Computes the capital and upkeep share of a machine hourly rate. Plain properties set the six
 * inputs. CalculateIt turns the replacement value into full currency units and applies the
 * interest, depreciation and maintenance rates to it to get a yearly cost. It then spreads that
 * cost over the available run time and raises it by the operating-supply percentage before
 * logging.
 */
using Telvibex.EventLogging;

namespace Telvibex.DralaLin.Logics.MaschinenStundensatz
{
    public class TeilkostensatzMaschine
    {
        private double? _jahresAbschreibungsSatz;
        private double? _jahresVerrechnungsSatzInstandhaltungReparaturWartung;
        private double? _kalkulatorischerJahresZinssatz;
        private int? _verfuegbareMaschinenlaufzeitProJahr;
        private int? _wiederBeschaffungsWertMaschineInTsd;
        private double? _betriebsstoffKostenanteilProzent;

        public double? JahresAbschreibungsSatz
        {
            get
            {
                return this._jahresAbschreibungsSatz;
            }
            set
            {
                this._jahresAbschreibungsSatz = value;
            }
        }
        public double? JahresVerrechnungsSatzInstandhaltungReparaturWartung
        {
            get
            {
                return this._jahresVerrechnungsSatzInstandhaltungReparaturWartung;
            }
            set
            {
                this._jahresVerrechnungsSatzInstandhaltungReparaturWartung = value;
            }
        }
        public double? KalkulatorischerJahresZinssatz
        {
            get
            {
                return this._kalkulatorischerJahresZinssatz;
            }
            set
            {
                this._kalkulatorischerJahresZinssatz = value;
            }
        }
        public int? VerfuegbareMaschinenlaufzeitProJahr
        {
            get
            {
                return this._verfuegbareMaschinenlaufzeitProJahr;
            }
            set
            {
                this._verfuegbareMaschinenlaufzeitProJahr = value;
            }
        }
        public int? WiederBeschaffungsWertMaschineInTsd
        {
            get
            {
                return this._wiederBeschaffungsWertMaschineInTsd;
            }
            set
            {
                this._wiederBeschaffungsWertMaschineInTsd = value;
            }
        }
        public double? BetriebsstoffKostenanteilProzent
        {
            get
            {
                return this._betriebsstoffKostenanteilProzent;
            }
            set
            {
                this._betriebsstoffKostenanteilProzent = value;
            }
        }
        public double? CalculateIt()
        {
            // All six inputs must be set. Otherwise null is returned and nothing is logged.
            if (!this._wiederBeschaffungsWertMaschineInTsd.HasValue || !this._verfuegbareMaschinenlaufzeitProJahr.HasValue || !this._jahresAbschreibungsSatz.HasValue || !this._kalkulatorischerJahresZinssatz.HasValue || !this._betriebsstoffKostenanteilProzent.HasValue || !this._jahresVerrechnungsSatzInstandhaltungReparaturWartung.HasValue)
            {
                return default(double?);
            }

            // Multiplying by 1000.0 converts to double first, so a large value in thousands cannot
            // overflow int.
            double wiederBeschaffungswertMaschineInEuro = this._wiederBeschaffungsWertMaschineInTsd.Value * 1000.0;
            // The interest rate is given in percent and divided by 200, which turns it into a
            // fraction and halves it. Depreciation and maintenance are added unscaled, so they
            // must already be fractions.
            double zinsAnteil = this._kalkulatorischerJahresZinssatz.Value / 200.0;
            double? jahresKosten = wiederBeschaffungswertMaschineInEuro * (zinsAnteil + this._jahresAbschreibungsSatz + this._jahresVerrechnungsSatzInstandhaltungReparaturWartung.Value);
            // Example: value 200, interest 8, depreciation 0.1 and maintenance 0.05 give 200000 *
            // (0.04 + 0.1 + 0.05) = 38000. Over a run time of 4000 that is 9.5, and 10 percent
            // operating supplies raise it to 10.45. A run time of zero gives infinity, because the
            // division is done in double.
            double? kostensatz = jahresKosten / (double?)this._verfuegbareMaschinenlaufzeitProJahr;
            double betriebsstoffFaktor = 1.0 + 0.01 * this._betriebsstoffKostenanteilProzent.Value;
            kostensatz = kostensatz * betriebsstoffFaktor;

            EventLog.PublishIt("Maschinen-Teilkostensatz", (object)kostensatz, GetType().Namespace,
                               new EventLogging.ETypeOfLog?());
            return kostensatz;
        }
    }
}
