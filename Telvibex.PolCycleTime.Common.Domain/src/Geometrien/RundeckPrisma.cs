/*
 * Describes a prism with width b, thickness d and length l, handled as a cuboid basis whose
 * cross-section is cooled like a disc (M=1). Half of d is the wall thickness, so G1 and G2 reduce
 * to (d/b)² and (d/l)². Validation requires b to exceed d strictly.
 */
using System;
using Telvibex.DataContainer;
using System.Collections.Concurrent;
using PolCycleTime.Language.Properties;
using Telvibex.PolCycleTime.Common.Domain.CycleTime;

namespace Telvibex.PolCycleTime.Common.Domain.Geometrien
{
    public class RundeckPrisma : GeometrieBase
    {
        protected double? _b = null;
        protected double? _d = null;
        protected double? _l = null;
        
		public RundeckPrisma(string bezeichnung) : base(bezeichnung)
	    {
            _typeOfGruppe = ETypeOfGeometrieGruppe.Formteil;
		    _typeOfGeometrie = ETypeOfGeometrie.RundeckPrisma;
            // Parameters are registered in the order l, b, d, while ParameterString lists them as
            // b, d, l.
            _parameters.Add("l", null);
            _parameters.Add("b", null);
            _parameters.Add("d", null);
	    }

        /// <summary>
        /// Each setter keeps its field and parameter entry in step.
        /// </summary>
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
				string str;

				str = ((_b != null) ? ("b=" + _b.Value.ToString("0.#")) : "b=") + "; " +
						((_d != null) ? ("d=" + _d.Value.ToString("0.#")) : "d=") + "; " +
						((_l != null) ? ("l=" + _l.Value.ToString("0.#")) : "l=");

				return str;
			}
		}
        public override bool AlleParameterGesetzt()
		{
			if (_l == null) return false;
			if (_b == null) return false;
			if (_d == null) return false;
			return true;
		}
        /// <summary>
        /// Null if b is unset; for example, d=4 and b=20 give (4/20)²=0.04.
        /// </summary>
        public override double? CalculateG1()
		{
            double? Kuehlzeitbestimmende_Konturdicke = CalculateKuehlzeitbestimmendeKonturDicke();
            if (Kuehlzeitbestimmende_Konturdicke == null || _b == null) return null;
            return Math.Pow((2 * Kuehlzeitbestimmende_Konturdicke.Value) / _b.Value, 2);
		}
        /// <summary>
        /// Null if l is unset; d=4 and l=50 give 0.0064.
        /// </summary>
        public override double? CalculateG2()
		{
            double? Kuehlzeitbestimmende_Konturdicke = CalculateKuehlzeitbestimmendeKonturDicke();
            if (Kuehlzeitbestimmende_Konturdicke == null || _l == null) return null;
            return Math.Pow((2 * Kuehlzeitbestimmende_Konturdicke.Value) / _l.Value, 2);
		}
        public override double? CalculateKuehlzeitbestimmendeKonturDicke()
		{
            // Reads d.Value without a null check, so d must be set; G1 and G2 test only b and l.
            return _d.Value / 2;
		}
	    public override double? CalculateM()
		{
            //Der Berechnungsansatz für die Entwärmung einer Scheibe (m=1) wird für die Abschätzung der Kühlzeit der Querschnittsfläche angewendet. 
            return 1;
		}

        public override ETypeOfBasisGeometrie GetTypeOfBasisGeometrie()
        {
            return ETypeOfBasisGeometrie.Quader;
        }

        public override void EingabeValidierung()
        {
            base.EingabeValidierung();
            // Only b and d take part; l is not checked.
            if (_b == null || _d == null) return;
            // The comparison is strict, so b equal to d fails; for example, b=d=4 stores the
            // RundeckPrismaBedingung message.
            if (!(_b.Value > _d.Value))
                _infoGeometrieBedingung = Resources.RundeckPrismaBedingung;
        }

        public override void ReCalcluation(int bewertungsPunktzahlGeometrieUnabhaengig, Project project, Action<string> onLogging)
        {
            // Validation runs last, after the reset and the base recalculation.
            ResetMembers();
            base.ReCalcluation(bewertungsPunktzahlGeometrieUnabhaengig, project, onLogging);
            EingabeValidierung();
        }
    }
}
