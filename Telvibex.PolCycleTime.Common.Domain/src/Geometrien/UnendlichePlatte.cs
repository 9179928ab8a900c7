/*
 * Models a Formteil geometry described by one parameter s, with Quader basis geometry, an M of 1
 * and a cooling-relevant thickness of s/2. Its ReCalcluation resets and then runs the shared
 * calculation. Unlike Scheibe, SegmentPrisma and Zylinder, it does not call EingabeValidierung
 * afterwards.
 */
using Telvibex.PolCycleTime.Common.Domain.CycleTime;
using System;


namespace Telvibex.PolCycleTime.Common.Domain.Geometrien
{
    public class UnendlichePlatte : GeometrieBase
    {
        protected double? _s;


        public UnendlichePlatte(string bezeichnung) : base(bezeichnung)
        {
            _typeOfGruppe = ETypeOfGeometrieGruppe.Formteil;
            _typeOfGeometrie = ETypeOfGeometrie.UnendlichePlatte;

            _parameters.Add("s", null);
        }

        public override string ParameterString
        {
            get
            {
                if (!_s.HasValue)
                {
                    return "s=";
                }

                return "s=" + _s.Value.ToString("0.#");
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


        public override ETypeOfBasisGeometrie GetTypeOfBasisGeometrie()
        {
            return ETypeOfBasisGeometrie.Quader;
        }

        public override double? CalculateKuehlzeitbestimmendeKonturDicke()
        {
            // Returns null while s is unset; for example, s=6 gives 3.
            if (!_s.HasValue) return null;
            return _s.Value / 2;
        }

        public override double? CalculateM()
        {
            return 1;
        }

        public override bool AlleParameterGesetzt()
        {
            return _s.HasValue;
        }

        public override void ReCalcluation(int bewertungsPunktzahlGeometrieUnabhaengig, Project project, Action<string> onLogging)
        {
            // ResetMembers runs before the base calculation, as in the other overrides.
            ResetMembers();
            base.ReCalcluation(bewertungsPunktzahlGeometrieUnabhaengig, project, onLogging);
        }
    }
}
