/*
 * Models a sphere-like solid part whose only input is its volume V. The V setter stores the value
 * and mirrors it into the base parameter dictionary under the key "V". The base type is always
 * Kugel with m=3, and the contour thickness comes from the cube root of V. Callers should check
 * AlleParameterGesetzt before calculating.
 */
using System;
using Telvibex.DataContainer;
using System.Collections.Concurrent;
using PolCycleTime.Language.Properties;
using Telvibex.PolCycleTime.Common.Domain.CycleTime;

namespace Telvibex.PolCycleTime.Common.Domain.Geometrien
{
	/// <summary>
	/// Body approximated by a sphere from its volume V alone, in mm³.
	/// </summary>
	public class KugelAehnlicherVollkoerper : GeometrieBase
    {
        private double? _v = null;

		public KugelAehnlicherVollkoerper(string bezeichnung): base(bezeichnung)
	    {
            _typeOfGruppe = ETypeOfGeometrieGruppe.Formteil;
		    _typeOfGeometrie = ETypeOfGeometrie.KugelAehnlicherVollkoerper;
            // Registers the key that the V setter later updates through UpdateParameterValue, so
            // both must use "V".
            _parameters.Add("V", null);
	    }

        public override string ParameterString
		{
			get
			{
                // An unset V shows as "v=" with no number; a set value keeps at most one decimal,
                // e.g. 12.34 gives "v=12.3".
                if (_v == null)
                    return "v=";
                else
                    return "v=" + _v.Value.ToString("0.#");
			}
		}

        public override string ParameterUnit
        {
            get
            {
                return "mm³";
            }
        }
		
		public double? V 
		{ 
			get
			{
				return _v;
			}
			set
			{
				_v = value;
                UpdateParameterValue("V", value);
			}
		}
        public override ETypeOfBasisGeometrie GetTypeOfBasisGeometrie()
        {
            return ETypeOfBasisGeometrie.Kugel;
        }
        /// <summary>
        /// 0.62 times the cube root of V, e.g. V=1000 mm³ gives 6.2. Throws when V is unset.
        /// </summary>
        public override double? CalculateKuehlzeitbestimmendeKonturDicke()
        {
            return 0.62 * Math.Pow(_v.Value, 0.3333333333333333);
        }
        public override double? CalculateM()
        {
            // Fixed at 3 whatever V is.
            return 3;
        }
        public override bool AlleParameterGesetzt()
        {
            // V is the only input, so this is the sole precondition for the thickness calculation.
            if (_v == null) return false;
            return true;
        }
    }
}
