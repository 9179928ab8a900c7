/*
 * Models a Formteil geometry described by four parameters a, l, h1 and h2, with Quader basis
 * geometry and an M of 1. The cooling-relevant thickness combines h1, the ratio h1/a and h2.
 * CalculateG1 and CalculateG2 relate that thickness to a and to l. Validation flags an h1 larger
 * than a, and ReCalcluation resets, calculates, then validates, in that order.
 */
using Telvibex.PolCycleTime.Common.Domain.CycleTime;
using PolCycleTime.Language.Properties;
using System;


namespace Telvibex.PolCycleTime.Common.Domain.Geometrien
{
    public class SegmentPrisma : GeometrieBase
    {
        protected double? _a;
        protected double? _h1;
        protected double? _h2;
        protected double? _l;


        public SegmentPrisma(string bezeichnung) : base(bezeichnung)
        {
            _typeOfGruppe = ETypeOfGeometrieGruppe.Formteil;
            _typeOfGeometrie = ETypeOfGeometrie.SegmentPrisma;

            // Parameters are registered in the order l, h1, h2, a, which differs from the a, l,
            // h1, h2 order used by ParameterString.
            _parameters.Add("l", null);
            _parameters.Add("h1", null);
            _parameters.Add("h2", null);
            _parameters.Add("a", null);
        }


        public double? a
        {
            get
            {
                return _a;
            }
            set
            {
                _a = value;
                UpdateParameterValue("a", value);
            }
        }

        public double? h1
        {
            get
            {
                return _h1;
            }
            set
            {
                _h1 = value;
                UpdateParameterValue("h1", value);
            }
        }

        public double? h2
        {
            get
            {
                return _h2;
            }
            set
            {
                _h2 = value;
                UpdateParameterValue("h2", value);
            }
        }

        public double? l
        {
            get
            {
                return _l;
            }
            set
            {
                _l = value;
                UpdateParameterValue("l", value);
            }
        }

        public override string ParameterString
        {
            get
            {
                // For example, a=10, l=40, h1=4 and h2=2 give "a=10; l=40; h1=4; h2=2".
                return (_a.HasValue ? "a=" + _a.Value.ToString("0.#") : "a=") + "; " +
                       (_l.HasValue ? "l=" + _l.Value.ToString("0.#") : "l=") + "; " +
                       (_h1.HasValue ? "h1=" + _h1.Value.ToString("0.#") : "h1=") + "; " +
                       (_h2.HasValue ? "h2=" + _h2.Value.ToString("0.#") : "h2=");
            }
        }


        public override bool AlleParameterGesetzt()
        {
            return _a.HasValue && _l.HasValue && _h1.HasValue && _h2.HasValue;
        }

        public override double? CalculateG1()
        {
            var KKD = CalculateKuehlzeitbestimmendeKonturDicke();
            if (!KKD.HasValue) return null;

            // Computes (2·KKD/a)². With h1=4, a=10 and h2=2 the thickness is about 2.4933, so the
            // result is (0.4987)², about 0.2487.
            return Math.Pow(2 * KKD.Value / _a.Value, 2);
        }

        public override double? CalculateG2()
        {
            var KKD = CalculateKuehlzeitbestimmendeKonturDicke();
            if (!KKD.HasValue) return null;

            // Uses the same thickness as CalculateG1 but divides by l. With the example above and
            // l=40, the result is (0.1247)², about 0.0155.
            return Math.Pow(2 * KKD.Value / _l.Value, 2);
        }

        public override double? CalculateKuehlzeitbestimmendeKonturDicke()
        {
            // Takes half of h1, scales it by 0.5·(h1/a)² + 2/3, then adds half of h2. For h1=4,
            // a=10 and h2=2: 2·(0.08+0.6667)+1 ≈ 2.4933. The literal 2.0/3 keeps the division
            // floating-point, because 2/3 would be integer 0. This needs h1, a and h2 to be set.
            return _h1.Value / 2 * (0.5 * Math.Pow(_h1.Value / _a.Value, 2) + 2.0 / 3) + _h2.Value / 2;
        }

        public override double? CalculateM()
        {
            return 1;
        }

        public override ETypeOfBasisGeometrie GetTypeOfBasisGeometrie()
        {
            return ETypeOfBasisGeometrie.Quader;
        }

        public override void EingabeValidierung()
        {
            base.EingabeValidierung();

            // Validation waits until both a and h1 are set.
            if (!_a.HasValue || !_h1.HasValue) return;

            // An a equal to h1 passes; for example, a=3 with h1=4 sets SegmentPrismaBedingung.
            if (!(_a.Value >= _h1.Value))
            {
                _infoGeometrieBedingung = Resources.SegmentPrismaBedingung;
            }
        }

        public override void ReCalcluation(int bewertungsPunktzahlGeometrieUnabhaengig, Project project, Action<string> onLogging)
        {
            ResetMembers();
            base.ReCalcluation(bewertungsPunktzahlGeometrieUnabhaengig, project, onLogging);
            EingabeValidierung();
        }
    }
}
