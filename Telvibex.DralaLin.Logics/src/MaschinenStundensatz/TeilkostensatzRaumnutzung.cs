/*
 * Computes the floor-space share of a machine hourly rate. CalculateIt checks its four inputs and
 * asks GetFlaechenFaktoren for two area factors derived from the machine's floor area. It
 * multiplies these with the operator factor, the area and the yearly space cost rate, then divides
 * by the available yearly run time before logging.
 */
using Telvibex.EventLogging;
using System;

namespace Telvibex.DralaLin.Logics.MaschinenStundensatz
{
    public class TeilkostensatzRaumnutzung
    {
        private double? _bedienFaktor;
        private double? _grundFlaecheMaschineUndPeriphereAusruestungen;
        private double? _jahresFlaechenKostensatzDerWerkstattraeume;
        private int? _verfuegbareMaschinenlaufzeitProJahr;
        public double? BedienFaktor
        {
            get
            {
                return this._bedienFaktor;
            }
            set
            {
                this._bedienFaktor = value;
            }
        }
        public double? GrundFlaecheMaschineUndPeriphereAusruestungen
        {
            get
            {
                return this._grundFlaecheMaschineUndPeriphereAusruestungen;
            }
            set
            {
                this._grundFlaecheMaschineUndPeriphereAusruestungen = value;
            }
        }
        public double? JahresFlaechenKostensatzDerWerkstattraeume
        {
            get
            {
                return this._jahresFlaechenKostensatzDerWerkstattraeume;
            }
            set
            {
                this._jahresFlaechenKostensatzDerWerkstattraeume = value;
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
        public double? CalculateIt()
        {
            int? maschinenlaufzeitProJahr = this._verfuegbareMaschinenlaufzeitProJahr;
            double? bedienFaktor = this._bedienFaktor;
            double? raumKostenPerMeterQuadratUndMonat = this._jahresFlaechenKostensatzDerWerkstattraeume;
            double? grundFlaeche = this._grundFlaecheMaschineUndPeriphereAusruestungen;
            // If any input is missing, null is returned without logging.
            if (!maschinenlaufzeitProJahr.HasValue || !bedienFaktor.HasValue || !raumKostenPerMeterQuadratUndMonat.HasValue || !grundFlaeche.HasValue)
                return new double?();
            double funktionsFlaechenFaktor;
            double hilfsFlaechenFaktor;
            this.GetFlaechenFaktoren(this._grundFlaecheMaschineUndPeriphereAusruestungen.Value, out funktionsFlaechenFaktor, out hilfsFlaechenFaktor);
            // Example: area 8 gives factors of about 3.525 and 1.7. With operator factor 1.2 and
            // space rate 100 that is 3.525 * 1.7 * 1.2 * 8 * 100 = 5752.8, and over a run time of
            // 4000 about 1.44.
            double kostensatz = funktionsFlaechenFaktor * hilfsFlaechenFaktor * this._bedienFaktor.Value * this._grundFlaecheMaschineUndPeriphereAusruestungen.Value * this._jahresFlaechenKostensatzDerWerkstattraeume.Value;
            kostensatz /= this._verfuegbareMaschinenlaufzeitProJahr.Value;
            EventLog.PublishIt("Raumnutzungs-Teilkostensatz", (object)kostensatz, this.GetType().Namespace, new EventLogging.ETypeOfLog?());
            return new double?(kostensatz);
        }
        /// <summary>
        /// The threshold test reads the field, while the power formula uses the parameter.
        /// CalculateIt passes the field's value, so both describe the same area.
        /// </summary>
        private void GetFlaechenFaktoren(double grundFlaecheMaschineUndPeriphereAusruestungen, out double funktionsFlaechenFaktor, out double hilfsFlaechenFaktor)
        {
            hilfsFlaechenFaktor = 1.7;
            double? grundFlaeche = this._grundFlaecheMaschineUndPeriphereAusruestungen;
            double grenzFlaeche = 12.0;
            // Above 12 the factor is a flat 3.0. At or below 12 it falls as the area grows: 8
            // gives 7 * 8^-0.33, about 3.525, and 12 gives about 3.08, so the factor drops
            // slightly on crossing 12. An area of 0 makes Math.Pow return infinity, and the
            // product in CalculateIt becomes NaN.
            if (grundFlaeche.GetValueOrDefault() > grenzFlaeche & grundFlaeche.HasValue)
            {
                funktionsFlaechenFaktor = 3.0;
            }
            else
            {
                funktionsFlaechenFaktor = 7.0 * Math.Pow(grundFlaecheMaschineUndPeriphereAusruestungen, -0.33);
            }
        }
    }
}
