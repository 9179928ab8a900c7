/*
 * Describes a conical frustum by two end diameters and a length, and derives cooling-time inputs
 * from them. Each calculation averages the diameters in CalcD and compares the length with that
 * mean, so this one comparison picks cylinder or disc behaviour for wall thickness, M, G2 and G3
 * alike. The calculations read .Value on all three fields and so need AlleParameterGesetzt to be
 * true first.
 */
using System;
using Telvibex.DataContainer;
using System.Collections.Concurrent;
using PolCycleTime.Language.Properties;

namespace Telvibex.PolCycleTime.Common.Domain.Geometrien
{
    public class KegelStumpf: GeometrieBase
    {
        protected double? _d1 = null;
        protected double? _d2 = null;
        protected double? _l = null;
        
		public KegelStumpf(string bezeichnung) : base(bezeichnung)
	    {
            _typeOfGruppe = ETypeOfGeometrieGruppe.Formteil;
		    _typeOfGeometrie = ETypeOfGeometrie.KegelStumpf;
            _parameters.Add("l", null);
            _parameters.Add("d1", null);
            _parameters.Add("d2", null);
	    }

        /// <summary>
        /// Each setter stores the field and writes the same value under the key registered in the
        /// constructor, keeping both in step.
        /// </summary>
        public double? d1 
		{ 
			get
			{
				return _d1;
			}
			set
			{
				_d1 = value;
                UpdateParameterValue("d1", value);
			}
		}		
		
		public double? d2 
		{ 
			get
			{
				return _d2;
			}
			set
			{
				_d2 = value;
                UpdateParameterValue("d2", value);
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

        /// <summary>
        /// Values are formatted with "0.#", so 12.34 gives "12.3" and 5 gives "5"; an unset value
        /// leaves just its label, such as "l=".
        /// </summary>
        public override string ParameterString
		{
			get
			{
				string str;

				str = ((_l != null) ? ("l=" + _l.Value.ToString("0.#")) : "l=") + "; " +
						((_d1 != null) ? ("d1=" + _d1.Value.ToString("0.#")) : "d1=") + "; " +
						((_d2 != null) ? ("d2=" + _d2.Value.ToString("0.#")) : "d2=");

				return str;
			}
		}
        public override bool AlleParameterGesetzt()
		{
			if (_l == null) return false;
			if (_d1 == null) return false;
			if (_d2 == null) return false;
			return true;
		}
        public override double? CalculateG2()
		{
            double? Kuehlzeitbestimmende_Konturdicke = CalculateKuehlzeitbestimmendeKonturDicke();
            if (Kuehlzeitbestimmende_Konturdicke == null) return null;
			return Math.Pow((2 * Kuehlzeitbestimmende_Konturdicke.Value)/_l.Value,2);
		}
        public override double? CalculateG3()
        {
            double? Kuehlzeitbestimmende_Konturdicke = CalculateKuehlzeitbestimmendeKonturDicke();
            if (Kuehlzeitbestimmende_Konturdicke == null) return null;
            double d = CalcD();
            return Math.Pow((2 * Kuehlzeitbestimmende_Konturdicke.Value) / d, 2);
        }
	    public override double? CalculateM()
		{
            var d = CalcD();
            if(_l.Value > d)
                return 2;
            return 1;
		}

        /// <summary>
        /// Example: d1=10 and d2=30 give d=20. With l=50 the thickness is d/2=10 (cylinder, M=2,
        /// G3=(20/20)²=1, G2=(20/50)²=0.16). With l=8 it is l/2=4 (disc, M=1).
        /// </summary>
        public override double? CalculateKuehlzeitbestimmendeKonturDicke()
        {
            var d = CalcD();
            if (_l.Value > d)
                return d / 2;
            return _l.Value / 2;
        }
        public override ETypeOfBasisGeometrie GetTypeOfBasisGeometrie()
        {
            var d = CalcD();
            if (_l.Value > d)
                return ETypeOfBasisGeometrie.Zylinder;
            return ETypeOfBasisGeometrie.Scheibe;
        }
        private double CalcD()
        {
           return (_d1.Value + d2.Value) / 2;
        }
    }
}
