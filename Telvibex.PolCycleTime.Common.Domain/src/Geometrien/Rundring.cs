/*
 * Models a Formteil geometry described by one parameter d, with Zylinder basis geometry and an M
 * of 2. Setting d stores it in the field and also passes it to UpdateParameterValue, which writes
 * the base class's parameter table that the constructor seeded with a null "d" entry.
 */
using Telvibex.PolCycleTime.Common.Domain.CycleTime;


namespace Telvibex.PolCycleTime.Common.Domain.Geometrien
{
    public class Rundring : GeometrieBase
    {
        protected double? _d;


        public Rundring(string bezeichnung) : base(bezeichnung)
        {
            _typeOfGruppe = ETypeOfGeometrieGruppe.Formteil;
            _typeOfGeometrie = ETypeOfGeometrie.Rundring;

            // This registers "d" with no value, so the parameter table lists it before the user
            // enters anything.
            _parameters.Add("d",null);
        }

        public override string ParameterString
        {
            get
            {
                if (!_d.HasValue)
                {
                    return "d=";
                }

                // The "0.#" format keeps at most one decimal, so 12.34 prints as "d=12.3" and 12
                // prints as "d=12".
                return "d=" + _d.Value.ToString("0.#");
            }
        }


        public double? d
        {
            get
            {
                return _d;
            }
            set
            {
                _d = value;
                UpdateParameterValue("d", value);
            }
        }


        public override ETypeOfBasisGeometrie GetTypeOfBasisGeometrie()
        {
            return ETypeOfBasisGeometrie.Zylinder;
        }

        public override double? CalculateKuehlzeitbestimmendeKonturDicke()
        {
            // Returns half of d, so d=8 gives 4. This needs d to be set, because reading _d.Value
            // while it is null throws InvalidOperationException; AlleParameterGesetzt tells
            // whether d is set.
            return _d.Value/2;
        }

        public override double? CalculateM()
        {
            return 2.0;
        }

        public override bool AlleParameterGesetzt()
        {
            return _d.HasValue;
        }

        
    }
}
