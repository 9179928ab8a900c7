/*
 * Models a Formteil geometry with Kugel basis geometry, described by one parameter d and an M of
 * 3. Its cooling-relevant thickness is d/2, and the d setter mirrors the value into the base
 * parameter table.
 */
namespace Telvibex.PolCycleTime.Common.Domain.Geometrien
{
    public class Vollkugel : GeometrieBase
    {
        protected double? _d;


        public Vollkugel(string bezeichnung) : base(bezeichnung)
        {
            _typeOfGruppe = ETypeOfGeometrieGruppe.Formteil;
            _typeOfGeometrie = ETypeOfGeometrie.Vollkugel;

            // This seeds "d" as unset so the parameter table shows it before a value is entered.
            _parameters.Add("d", null);
        }

        public override string ParameterString
        {
            get
            {
                if (!_d.HasValue)
                {
                    return "d=";
                }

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
            return ETypeOfBasisGeometrie.Kugel;
        }

        public override double? CalculateKuehlzeitbestimmendeKonturDicke()
        {
            // Half of d; null when d is unset. Example: d=10 gives 5.
            return _d / 2;
        }

        public override double? CalculateM()
        {
            // The M value is 3 here, against 2 for Zylinder and Rundring and 1 for the Quader,
            // Scheibe and Anguss shapes.
            return 3;
        }

        public override bool AlleParameterGesetzt()
        {
            return _d.HasValue;
        }
    }
}
