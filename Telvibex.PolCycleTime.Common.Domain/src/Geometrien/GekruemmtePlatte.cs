using Telvibex.PolCycleTime.Common.Domain.CycleTime;
using System;


namespace Telvibex.PolCycleTime.Common.Domain.Geometrien
{
    /// <summary>
    /// Extended plate of wall thickness s, curved with the mean radius r: a segment of a hollow
    /// cylinder with da = 2r + s and di = 2r - s, cooled only through its wall (no edges). As with
    /// Hohlzylinder, a slight curvature (da &lt; 1.5 di) is taken as a plate (Quader base shape).
    /// </summary>
    public class GekruemmtePlatte : GeometrieBase
    {
        protected double? _s;
        protected double? _r;


        public GekruemmtePlatte(string bezeichnung) : base(bezeichnung)
        {
            _typeOfGruppe = ETypeOfGeometrieGruppe.Formteil;
            _typeOfGeometrie = ETypeOfGeometrie.GekruemmtePlatte;

            _parameters.Add("s", null);
            _parameters.Add("r", null);
        }

        public override string ParameterString
        {
            get
            {
                return (_s.HasValue ? "s=" + _s.Value.ToString("0.#") : "s=") + "; " +
                       (_r.HasValue ? "r=" + _r.Value.ToString("0.#") : "r=");
            }
        }


        public double? s
        {
            get
            {
                return _s;
            }
            set
            {
                _s = value;
                UpdateParameterValue("s", value);
            }
        }

        public double? r
        {
            get
            {
                return _r;
            }
            set
            {
                _r = value;
                UpdateParameterValue("r", value);
            }
        }


        public override bool AlleParameterGesetzt()
        {
            return _s.HasValue && _r.HasValue;
        }

        /// <summary>
        /// Undef (no calculation) while s or r is missing or the radius is not larger than half the
        /// wall, where no inner diameter exists.
        /// </summary>
        public override ETypeOfBasisGeometrie GetTypeOfBasisGeometrie()
        {
            if (!_s.HasValue || !_r.HasValue || _r.Value <= _s.Value / 2)
                return ETypeOfBasisGeometrie.Undef;

            if (2 * _r.Value + _s.Value < 1.5 * (2 * _r.Value - _s.Value))
                return ETypeOfBasisGeometrie.Quader;

            return ETypeOfBasisGeometrie.Hohlzylinder;
        }

        public override double? CalculateKuehlzeitbestimmendeKonturDicke()
        {
            switch (GetTypeOfBasisGeometrie())
            {
                case ETypeOfBasisGeometrie.Quader:
                    // Half the wall. Example: s=2 gives 1.
                    return _s.Value / 2;
                case ETypeOfBasisGeometrie.Hohlzylinder:
                    // As Hohlzylinder: (da + di) / 8 * ln(da / di). Example: s=4, r=3 gives
                    // 1.5 * ln(5) ≈ 2.41.
                    var da = 2 * _r.Value + _s.Value;
                    var di = 2 * _r.Value - _s.Value;
                    return (da + di) / 8 * Math.Log(da / di);
                default:
                    return null;
            }
        }

        public override double? CalculateM()
        {
            var dicke = CalculateKuehlzeitbestimmendeKonturDicke();
            if (!dicke.HasValue) return null;

            // Plate 1; curved between 1 and 2: 4 * thickness / (da - di) with da - di = 2s.
            return GetTypeOfBasisGeometrie() == ETypeOfBasisGeometrie.Quader ? 1.0 : 2 * dicke.Value / _s.Value;
        }

        public override void ReCalcluation(int bewertungsPunktzahlGeometrieUnabhaengig, Project project, Action<string> onLogging)
        {
            ResetMembers();
            base.ReCalcluation(bewertungsPunktzahlGeometrieUnabhaengig, project, onLogging);
        }
    }
}
