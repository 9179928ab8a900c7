/*
 * Holds the operating-data formulas for a plastic gear stage. Nested enums classify housing,
 * running mode, stage type, lubrication and material pairing, and they select constants or
 * branches in the static methods. Those methods convert between power, torque, speed, load cycles
 * and runtime, and they derive runtime factor, pitch-line speed, tooth ratio, friction and damping
 * losses and housing heat resistance. Friction loss flows from the pairing coefficient: a
 * caller-supplied value wins, otherwise the lubrication type and, for dry running, the pairing
 * decide; then the tooth ratio scales the loss. Most methods return null for missing input, while
 * two lookups throw on values outside their cases.
 */
using System;

namespace Telvibex.Common.Logics
{
    public abstract class BetriebsdatenZahnrad
    {
        #region enum

        /// <summary>
        /// Only Offen gives zero housing heat resistance. Geschlossen gives twice the
        /// Teilgeschlossen value.
        /// </summary>
        public enum ETypeOfGetriebeAbschirmung
        {
            Offen,
            Teilgeschlossen,
            Geschlossen,
        }

        /// <summary>
        /// durchgaengig fixes the runtime factor at 1. unterbrochen needs a relative duty
        /// percentage.
        /// </summary>
        public enum ETypeOfGetriebeLaufzeit
        {
            durchgaengig,
            unterbrochen
        }

        /// <summary>
        /// InnenradStufe and PlanetenradStufe make the tooth ratio negative.
        /// </summary>
        public enum ETypeOfGetriebeStufe
        {
            AussenradStufe,
            InnenradStufe,
            PlanetenradStufe
        }

        /// <summary>
        /// Trockenlauf takes its friction coefficient from the materials. The other kinds use fixed
        /// coefficients.
        /// </summary>
        public enum ETypeOfSchmierung
        {
            Trockenlauf,
            Einmalfettschmierung,
            Oelnebelschmierung,
            Tauchoelschmierung
        }

        /// <summary>
        /// For dry running, the pairing decides whether the pinion coefficient, the wheel
        /// coefficient or both are used.
        /// </summary>
        public enum ETypeOfZahnPaarung
        {
            BeidesKunststoffe,
            KunststoffRad,
            KunststoffRitzel,
        }

        #endregion

        #region Berechnungen

        /// <summary>
        /// Every nullable argument is read through .Value, so any missing one throws
        /// InvalidOperationException instead of returning null. The helix angle is taken in degrees
        /// and converted to radians before the cosine.
        /// </summary>
        public static double? CalcDaempfungsverluste(double? normalModul, int? teilkreisGeschwindigkeit, int umgebungsTemperaturGetriebe, double? schraegungswinkel, int? ritzelZahl, double? daempfungsfaktorRitzel, double? zahnfussFestigkeitRitzel, int? zaehneZahlRitzel, int? eModulRitzel, double? daempfungsfaktorRad, double? zahnfussFestigkeitRad, int? zaehneZahlRad, int? eModulRad)
        {

            //(normalModul * teilkreisgeschwindigkeit)/cos(β2) x [z1 x c1 x 2^x2  /z1 / E-Modul des Kunststoff-Zahnrades + c2 x 2^x2/ z2 / E-Moduls des Kunststoff-Zahnrades] = Wärmeverlust
            //β2  = Schrägungswinkel      
            return 13500 * normalModul.Value * teilkreisGeschwindigkeit.Value / Math.Cos(schraegungswinkel.Value * Math.PI / 180) *
                         (
                            ritzelZahl.Value * daempfungsfaktorRitzel.Value * Math.Pow(2, zahnfussFestigkeitRitzel.Value) / zaehneZahlRitzel.Value / eModulRitzel.Value + daempfungsfaktorRad.Value * Math.Pow(2, zahnfussFestigkeitRad.Value) / zaehneZahlRad.Value / eModulRad.Value
                         );
        }

        /// <summary>
        /// Both outputs start as null and stay null unless power and both speeds are present and
        /// both speeds are positive. Each torque is P·9.5493/n; for example P=500 and n=1000 give
        /// about 4.775.
        /// </summary>
        public static void CalcDrehmoment(double? getriebeNennleistung, double? drehzahlKleinesRad, double? drehzahlGrossesRad, out double? drehmomentKleinesRad, out double? drehmomentGrossesRad)
        {
            drehmomentGrossesRad = null;
            drehmomentKleinesRad = null;
            if (!(getriebeNennleistung.HasValue && drehzahlGrossesRad.HasValue && drehzahlKleinesRad.HasValue) || drehzahlKleinesRad <= 0 || drehzahlGrossesRad <= 0)
            {
                return;
            }

            drehmomentKleinesRad = getriebeNennleistung.Value * 9.5493 / drehzahlKleinesRad.Value;
            drehmomentGrossesRad = getriebeNennleistung.Value * 9.5493 / drehzahlGrossesRad.Value;
        }

        /// <summary>
        /// The power is formed by dividing by 9.5492 and then multiplied back by the same constant,
        /// so the result equals T1·n1/n2. For example T1=2, n1=1500 and n2=500 give 6. Only the
        /// driven speed is required to be positive.
        /// </summary>
        public static double? CalcDrehmoment(double? drehmomentAntreibendesRad, double? drehzahlAntreibendesRad, double? drehzahlAngetriebenesRad)
        {

            if (!(drehzahlAntreibendesRad.HasValue && drehmomentAntreibendesRad.HasValue && drehzahlAngetriebenesRad.HasValue) ||
                !(drehzahlAngetriebenesRad > 0))
                return null;

            var getriebeNennleistung = drehmomentAntreibendesRad.Value * drehzahlAntreibendesRad.Value / 9.5492;
            return getriebeNennleistung * 9.5492 / drehzahlAngetriebenesRad.Value;
        }

        /// <summary>
        /// Gesamtlaufzeit = Anzahl Lastwechsel (kleines Rad) / Drehzahl / 60 
        /// </summary>
        /// <param name="lastwechselZahlRitzel"></param>
        /// <param name="drehzahlRitzel"></param>
        /// <returns></returns>
        public static int? CalcGesamtLaufzeitGetriebe(long? lastwechselZahlRitzel, int? drehzahlRitzel)
        {
            // Non-positive speeds are rejected, which prevents division by zero. The int cast
            // truncates, so 1,000,000 cycles at 1000 rpm give 1000 minutes, then 16.67, then 16
            // hours.
            if (!lastwechselZahlRitzel.HasValue || !drehzahlRitzel.HasValue || drehzahlRitzel <= 0)
            {
                return null;
            }

            // Transformation: Stunden≡60 * Minuten
            return (int)(1.0 * lastwechselZahlRitzel.Value / drehzahlRitzel.Value / 60);
        }

        /// <summary>
        /// getriebeNennleistung = drehzahlRitzel * drehmomentRitzel / 9.549 
        /// </summary>
        /// <param name="drehzahl"></param>
        /// <param name="drehmoment"></param>
        /// <returns></returns>
        public static double? CalcGetriebeNennLeistung(double? drehzahlAntreibendesRad, double? drehmomentAntreibendesRad, double? drehzahlAngetriebenesRad, out double? drehmomentAngetriebenesRad)
        {
            // Power uses 9.549 while the driven torque uses 9.5493. For example n1=1500, T1=2 and
            // n2=500 give a power of 314.17 and a torque of about 6.0002.
            drehmomentAngetriebenesRad = null;
            if (!(drehzahlAntreibendesRad.HasValue && drehmomentAntreibendesRad.HasValue && drehzahlAngetriebenesRad.HasValue) ||
                !(drehzahlAngetriebenesRad > 0))
                return null;

            double getriebeNennleistung = drehzahlAntreibendesRad.Value * drehmomentAntreibendesRad.Value / 9.549;
            drehmomentAngetriebenesRad = getriebeNennleistung * 9.5493 / drehzahlAngetriebenesRad.Value;

            return getriebeNennleistung;
        }

        /// <summary>
        /// This is the inverse of CalcGesamtLaufzeitGetriebe: cycles = 60·hours·rpm, truncated by
        /// the long cast. For example 16 h at 1000 rpm give 960,000. Signs are not checked.
        /// </summary>
        public static long? CalcLastwechselzahl(int? getriebeGesamtLaufzeit, double? drehzahl)
        {
            if (!getriebeGesamtLaufzeit.HasValue || !drehzahl.HasValue)
            {
                return null;
            }
            return (long)(60.0 * getriebeGesamtLaufzeit.Value * drehzahl.Value);
        }

        /// <summary>
        /// TGetriebe = -0,87 x εr² + 1,85 x εr + 0,02
        /// </summary>
        /// <param name="typeOfGetriebeLaufzeit"></param>
        /// <param name="relativeEinschaltDauer"></param>
        /// <returns></returns>
        public static double? CalcLaufzeitFaktor(ETypeOfGetriebeLaufzeit? typeOfGetriebeLaufzeit, int? relativeEinschaltDauer)
        {
            // Continuous running returns 1 whatever the duty value is. Intermittent running
            // divides the percentage by 100.0, so ED=50 gives −0.2175+0.925+0.02 = 0.7275, and
            // ED=100 gives exactly 1.0.
            if (!typeOfGetriebeLaufzeit.HasValue || ((typeOfGetriebeLaufzeit.Value == ETypeOfGetriebeLaufzeit.unterbrochen) && !relativeEinschaltDauer.HasValue))
            {
                return null;
            }

            if ((typeOfGetriebeLaufzeit.Value == ETypeOfGetriebeLaufzeit.durchgaengig))
            {
                return 1;
            }

            // TGetriebe=-0,87*εr²+1,85*εr+0,02
            return (-0.87 * Math.Pow(relativeEinschaltDauer.Value / 100.0, 2)) + 1.85 * (relativeEinschaltDauer.Value / 100.0) + 0.02;
        }

        /// <summary>
        /// Evaluates n·60/3600, which is n/60. The 1.0 forces floating division, so 1200 gives 20.
        /// </summary>
        public static double? CalcMaximaleLastzeitProZyklus(int? drehzahl)
        {
            if (!drehzahl.HasValue)
            {
                return null;
            }

            return 1.0 * drehzahl.Value * 60 / 3600;
        }

        public static double? CalculateReibungsverluste(ETypeOfSchmierung? typeOfSchmierung, ETypeOfGetriebeStufe? typeOfGetriebeStufe, double? getriebeNennleistung, ETypeOfZahnPaarung? typeOfZahnPaarung, double? reibwertRitzel, double? reibwertRad, double? eigenerReibwert, int? zaehnezahlRitzel, int? zaehneZahlRad, int? ritzelZahl, double? schraegungsWinkel)
        {
            // A non-null eigenerReibwert overrides the derived coefficient. If the derived one is
            // null, the lifted arithmetic in the overload makes the loss null.
            var reibwertDerZahnPaarung = eigenerReibwert != null ? eigenerReibwert : GetReibwertDerZahnPaarung(typeOfSchmierung, typeOfZahnPaarung, reibwertRitzel, reibwertRad);
            return CalculateReibungsverluste(typeOfGetriebeStufe, getriebeNennleistung, reibwertDerZahnPaarung, zaehnezahlRitzel, zaehneZahlRad, ritzelZahl, schraegungsWinkel);
        }

        public static double? CalculateReibungsverluste(ETypeOfGetriebeStufe? typeOfGetriebeStufe, double? getriebeNennleistung, double? reibwertDerZahnPaarung, int? zaehnezahlRitzel, int? zaehneZahlRad, int? ritzelZahl, double? schraegungsWinkel)
        {
            // The coefficient is not part of this guard. A null coefficient still passes and
            // produces a null result through nullable arithmetic.
            if (!zaehneZahlRad.HasValue || !zaehnezahlRitzel.HasValue || !typeOfGetriebeStufe.HasValue || !getriebeNennleistung.HasValue || !ritzelZahl.HasValue || !schraegungsWinkel.HasValue)
            {
                return null;
            }
            // The ratio enters as (u+1)/u. External u=3 gives 1.333, while internal or planetary
            // u=−3 gives 0.667, so the same teeth lose less there.
            var zaehneZahlVerhaeltnis = ZaehneZahlVerhaeltnis(zaehneZahlRad, zaehnezahlRitzel, typeOfGetriebeStufe);
            if (!zaehneZahlVerhaeltnis.HasValue)
            {
                return null;
            }

            // Verlust = ((2.6 * reibwertDerZahnPaarung * getriebeNennleistung * ritzelZahl / zaehnezahlRitzel) / Math.Cos(schraegungsWinkel.Value * Math.PI / 180)) * ((zaehneZahlVerhaeltnis +1) / zaehneZahlVerhaeltnis)
            return ((2.6 * reibwertDerZahnPaarung * getriebeNennleistung * ritzelZahl / zaehnezahlRitzel) / Math.Cos(schraegungsWinkel.Value * Math.PI / 180)) * ((zaehneZahlVerhaeltnis + 1) / zaehneZahlVerhaeltnis);
        }

        /// <summary>
		/// Reibewirkungsgrad Verzahnungen
		/// </summary>
		/// <param name="typeOfSchmierung"></param>
		/// <returns></returns>
		public static double? GetReibwertDerZahnPaarung(ETypeOfSchmierung? typeOfSchmierung, ETypeOfZahnPaarung? typeOfZahnPaarung, double? reibwertRitzel, double? reibwertRad)
        {
            // Dry running is handed to the material-based lookup. Lubricated kinds map to fixed
            // coefficients.
            if (!typeOfSchmierung.HasValue)
            {
                return null;
            }
            if (typeOfSchmierung == ETypeOfSchmierung.Trockenlauf)
            {
                return ReibWertTrockenlauf(typeOfZahnPaarung, reibwertRitzel, reibwertRad);
            }

            switch (typeOfSchmierung)
            {
                case ETypeOfSchmierung.Einmalfettschmierung:
                    return 0.09;
                case ETypeOfSchmierung.Oelnebelschmierung:
                    return 0.07;
                case ETypeOfSchmierung.Tauchoelschmierung:
                    return 0.04;
            }

            // Reached only when the value matches none of the lubrication cases.
            throw new Exception("ungültiger Enum-Wert!");
        }

        /// <summary>
        /// Schmier-VerlustFaktor in der Berechnung der Drehzahlgrenze
        /// </summary>
        /// <param name="typeOfSchmierung"></param>
        /// <returns></returns>
        public static double? GetSchmierstoffEinflussFaktor(ETypeOfSchmierung? typeOfSchmierung)
        {
            // Dry running is the baseline of 1. Grease gives 1.5 and both oil kinds give 2.
            if (!typeOfSchmierung.HasValue)
            {
                return null;
            }

            switch (typeOfSchmierung)
            {
                case ETypeOfSchmierung.Trockenlauf:
                    return 1;
                case ETypeOfSchmierung.Einmalfettschmierung:
                    return 1.5;
                case ETypeOfSchmierung.Oelnebelschmierung:
                case ETypeOfSchmierung.Tauchoelschmierung:
                    return 2;
            }
            throw new NotImplementedException();
        }

        public static double? GetWaermeUbergangsWiderstandGehaeuse(ETypeOfGetriebeAbschirmung? typeOfGetriebeAbschirmung, double oberflaecheGehäuse)
        {

            // The surface only has to be positive for partly or fully closed housings. Offen
            // returns 0 for any surface. For example A=0.5 gives 0.0667 for Teilgeschlossen and
            // 0.1333 for Geschlossen.
            if (!typeOfGetriebeAbschirmung.HasValue || (typeOfGetriebeAbschirmung.Value != ETypeOfGetriebeAbschirmung.Offen && oberflaecheGehäuse <= 0))
            {
                return null;
            }

            switch (typeOfGetriebeAbschirmung.Value)
            {
                case ETypeOfGetriebeAbschirmung.Offen:
                    return +0;
                case ETypeOfGetriebeAbschirmung.Teilgeschlossen:
                    return 1.0 / 30 / oberflaecheGehäuse;
                case ETypeOfGetriebeAbschirmung.Geschlossen:
                    return 2.0 / 30 / oberflaecheGehäuse;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reibewirkungsgrad Verzahnungen bei Trockenlauf
        /// </summary>
        /// <param name="typeOfZahnPaarung"></param>
        /// <returns></returns>
        public static double? ReibWertTrockenlauf(ETypeOfZahnPaarung? typeOfZahnPaarung, double? reibwertRitzel, double? reibwertRad)
        {
            if (!typeOfZahnPaarung.HasValue)
            {
                return null;
            }

            // Both coefficients are rounded to three decimals with Math.Round's default to-even
            // rule before comparing. So 0.2504 and 0.2496 both become 0.250 and count as equal. A
            // missing coefficient makes them unequal.
            bool reibwertRitzelUndRadAreEqual = reibwertRad.HasValue && reibwertRitzel.HasValue && Math.Abs(Math.Round(reibwertRad.Value, 3) - Math.Round(reibwertRitzel.Value, 3)) < 0.0001;

            // Equal coefficients for two plastics are raised by 1.3, so 0.25 becomes 0.325.
            // Different ones are averaged, so 0.25 and 0.26 give 0.255, or null if either is
            // missing.
            if ((typeOfZahnPaarung == ETypeOfZahnPaarung.BeidesKunststoffe) && reibwertRitzelUndRadAreEqual)
            {
                return 1.3 * reibwertRitzel;
            }

            if (typeOfZahnPaarung == ETypeOfZahnPaarung.BeidesKunststoffe)
            {
                return 0.5 * (reibwertRitzel + reibwertRad);
            }

            // Only the plastic member's coefficient is used: the wheel's for KunststoffRad and the
            // pinion's for KunststoffRitzel.
            if (typeOfZahnPaarung == ETypeOfZahnPaarung.KunststoffRad)
            {
                return reibwertRad;
            }
            if (typeOfZahnPaarung == ETypeOfZahnPaarung.KunststoffRitzel)
            {
                return reibwertRitzel;
            }

            return null;
        }

        /// <summary>
        /// 
        /// TeilkreisGeschwindigkeit = (3,141592653589793 * Modul * RitzelZaehnezahl * Drehzahl) / cos(SchraegungsWinkel)/60000 für Zähne unter Winkel, 
        /// TeilkreisGeschwindigkeit = (3,141592653589793 * Modul * RitzelZaehnezahl * Drehzahl) / 60000 für gerade Zähne

        /// </summary>
        /// <param name="normalModul"></param>
        /// <param name="ritzelZaehnezahl"></param>
        /// <param name="drehzahlRitzel"></param>
        /// <param name="schraegungsWinkel"></param>
        /// <returns></returns>
        public static double? TeilkreisGeschwindigkeit(double? normalModul, int? ritzelZaehnezahl, double? drehzahlRitzel, double? schraegungsWinkel)
        {
            // The angle is in degrees. At 0° the cosine is 1, so the straight-tooth formula is
            // this same call. For example m=1, z=20 and n=1500 give π·30000/60000 ≈ 1.571.
            if (!normalModul.HasValue || !ritzelZaehnezahl.HasValue || !drehzahlRitzel.HasValue || !schraegungsWinkel.HasValue)
            {
                return null;
            }

            return (Math.PI * normalModul.Value * ritzelZaehnezahl.Value * drehzahlRitzel.Value) / Math.Cos(schraegungsWinkel.Value * Math.PI / 180) / 60000;
        }

        /// <summary>
        /// Berechnung des Zähnezahlenverhältnisses
        /// </summary>
        /// <param name="zaehneZahlRad"></param>
        /// <param name="zaehneZahlRitzel"></param>
        /// <param name="typeOfGetriebeStufe"></param>
        /// <returns></returns>
        public static double? ZaehneZahlVerhaeltnis(int? zaehneZahlRad, int? zaehneZahlRitzel, ETypeOfGetriebeStufe? typeOfGetriebeStufe)
        {
            // Only the wheel count must be positive. For example 60 wheel teeth and 20 pinion
            // teeth give 3, and internal or planetary stages turn this into −3.
            if (!typeOfGetriebeStufe.HasValue || !zaehneZahlRad.HasValue || !zaehneZahlRitzel.HasValue || zaehneZahlRad <= 0)
            {
                return null;
            }

            var berechnungsFaktor = 1.0 * zaehneZahlRad.Value / zaehneZahlRitzel.Value;

            if (typeOfGetriebeStufe == ETypeOfGetriebeStufe.InnenradStufe || typeOfGetriebeStufe == ETypeOfGetriebeStufe.PlanetenradStufe)
            {
                berechnungsFaktor *= -1;
            }

            return berechnungsFaktor;
        }

        #endregion
    }
}
