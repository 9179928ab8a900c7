using Telvibex.PolCycleTime.Common.Domain.CycleTime;
using PolCycleTime.Language.Properties;
using System;


namespace Telvibex.PolCycleTime.Common.Domain.Geometrien
{
    /// <summary>
    /// Prism of length l with an elliptic cross-section of axes a (large) and b (small). It is
    /// cooled through half the small axis like a Quader of edges a and l: the b x b square holds
    /// the section's circle, so a = b stays on the safe side, and a growing a tends to the plate.
    /// Validation expects b not to exceed a or l.
    /// </summary>
    public class EllipsenPrisma : GeometrieBase
    {
        protected double? _a;
        protected double? _b;
        protected double? _l;


        public EllipsenPrisma(string bezeichnung) : base(bezeichnung)
        {
            _typeOfGruppe = ETypeOfGeometrieGruppe.Formteil;
            _typeOfGeometrie = ETypeOfGeometrie.EllipsenPrisma;

            _parameters.Add("a", null);
            _parameters.Add("b", null);
            _parameters.Add("l", null);
        }

        public override string ParameterString
        {
            get
            {
                return (_a.HasValue ? "a=" + _a.Value.ToString("0.#") : "a=") + "; " +
                       (_b.HasValue ? "b=" + _b.Value.ToString("0.#") : "b=") + "; " +
                       (_l.HasValue ? "l=" + _l.Value.ToString("0.#") : "l=");
            }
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

        public double? b
        {
            get
            {
                return _b;
            }
            set
            {
                _b = value;
                UpdateParameterValue("b", value);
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


        public override bool AlleParameterGesetzt()
        {
            return _a.HasValue && _b.HasValue && _l.HasValue;
        }

        public override ETypeOfBasisGeometrie GetTypeOfBasisGeometrie()
        {
            return ETypeOfBasisGeometrie.Quader;
        }

        public override double? CalculateKuehlzeitbestimmendeKonturDicke()
        {
            // Half the small axis. Example: b=6 gives 3; null while b is unset.
            if (!_b.HasValue) return null;
            return _b.Value / 2;
        }

        public override double? CalculateG1()
        {
            var KKD = CalculateKuehlzeitbestimmendeKonturDicke();
            if (!KKD.HasValue || !_a.HasValue) return null;

            // Example: b=6, a=12 gives (6/12)^2 = 0.25.
            return Math.Pow(2 * KKD.Value / _a.Value, 2);
        }

        public override double? CalculateG2()
        {
            var KKD = CalculateKuehlzeitbestimmendeKonturDicke();
            if (!KKD.HasValue || !_l.HasValue) return null;

            return Math.Pow(2 * KKD.Value / _l.Value, 2);
        }

        public override double? CalculateM()
        {
            return 1;
        }

        public override void EingabeValidierung()
        {
            base.EingabeValidierung();

            if (!_a.HasValue || !_b.HasValue || !_l.HasValue) return;

            if (!(_b.Value <= _a.Value && _b.Value <= _l.Value))
            {
                _infoGeometrieBedingung = Resources.EllipsenPrismaBedingung;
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
