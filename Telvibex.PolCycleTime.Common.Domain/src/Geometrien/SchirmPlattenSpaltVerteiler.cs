/*
 * Defines an Anguss-group geometry described by one parameter s, with Quader basis geometry and an
 * M of 1. Its cooling-relevant thickness is s/2, and the s setter keeps the field and the base
 * parameter table in step.
 */
namespace Telvibex.PolCycleTime.Common.Domain.Geometrien
{
    public class SchirmPlattenSpaltVerteiler : GeometrieBase
    {
        protected double? _s;


        public SchirmPlattenSpaltVerteiler(string bezeichnung) : base(bezeichnung)
        {
            // This is the Anguss group, unlike the other shapes in this namespace, which set
            // Formteil.
            _typeOfGruppe = ETypeOfGeometrieGruppe.Anguss;
            _typeOfGeometrie = ETypeOfGeometrie.SchirmPlattenSpaltVerteiler;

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


        public override bool AlleParameterGesetzt()
        {
            return _s.HasValue;
        }

        public override double? CalculateM()
        {
            return 1;
        }

        public override ETypeOfBasisGeometrie GetTypeOfBasisGeometrie()
        {
            return ETypeOfBasisGeometrie.Quader;
        }

        public override double? CalculateKuehlzeitbestimmendeKonturDicke()
        {
            // Returns null until s is set, instead of throwing. For example, s=3 gives 1.5.
            if (!_s.HasValue) return null;

            return _s.Value / 2;
        }
    }
}
