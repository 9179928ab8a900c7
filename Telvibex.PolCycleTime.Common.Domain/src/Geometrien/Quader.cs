/*
 * Describes a cuboid by side lengths a and b and wall thickness s, with a fixed cuboid basis and
 * M=1. Half of s is the characteristic wall thickness, which makes G1 and G2 simply (s/a)² and
 * (s/b)². A missing value makes the G calculations return null rather than throw, and validation
 * requires s to be no larger than either side.
 */
using System;
using Telvibex.DataContainer;
using System.Collections.Concurrent;
using PolCycleTime.Language.Properties;
using Telvibex.PolCycleTime.Common.Domain.CycleTime;

namespace Telvibex.PolCycleTime.Common.Domain.Geometrien
{
    public class Quader : GeometrieBase
    {
        protected double? _a = null;
        protected double? _b = null;
        protected double? _s = null;
        
		public Quader(string bezeichnung) : base(bezeichnung)
	    {
            _typeOfGruppe = ETypeOfGeometrieGruppe.Formteil;
		    _typeOfGeometrie = ETypeOfGeometrie.Quader;
            _parameters.Add("a", null);
            _parameters.Add("b", null);
            _parameters.Add("s", null);
	    }
       

        /// <summary>
        /// The setters write the field and the parameter entry under the constructor's key.
        /// </summary>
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

        /// <summary>
        /// At most one decimal via "0.#"; unset values appear as bare labels such as "s=".
        /// </summary>
        public override string ParameterString
        {
            get
            {
                string str;

                str = ((_a != null) ? ("a=" + _a.Value.ToString("0.#")) : "a=") + "; " +
                        ((_b != null) ? ("b=" + _b.Value.ToString("0.#")) : "b=") + "; " +
                        ((_s != null) ? ("s=" + _s.Value.ToString("0.#")) : "s=");

                return str;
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
            if (_a == null) return false;
            if (_b == null) return false;
            if (_s == null) return false;
            return true;
        }
        /// <summary>
        /// Example: s=2 and a=10 give thickness 1 and (2/10)²=0.04.
        /// </summary>
        public override double? CalculateG1()
        {
            double? Kuehlzeitbestimmende_Konturdicke = CalculateKuehlzeitbestimmendeKonturDicke();
            if (Kuehlzeitbestimmende_Konturdicke == null || _a == null) return null;
            return Math.Pow((2 * Kuehlzeitbestimmende_Konturdicke.Value) / _a.Value, 2);
        }
        /// <summary>
        /// Same as G1 but divided by b; for example, s=2 and b=40 give 0.0025.
        /// </summary>
        public override double? CalculateG2()
        {
            double? Kuehlzeitbestimmende_Konturdicke = CalculateKuehlzeitbestimmendeKonturDicke();
            if (Kuehlzeitbestimmende_Konturdicke == null || _b == null) return null;
            return Math.Pow((2 * Kuehlzeitbestimmende_Konturdicke.Value) / _b.Value, 2);
        }
        public override double? CalculateKuehlzeitbestimmendeKonturDicke()
        {
            // Null while s is unset; otherwise the nullable division yields s/2.
            if (_s == null) return null;
            return _s / 2;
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
            // Any unset value skips the check, leaving the base validation result.
            if (_s == null || _a == null || _b == null) return;
            // s may equal a or b; s=12 with a=10 fails and stores the QuaderBedingung message.
            if (!((_s.Value <= _a.Value) && (_s.Value <= _b.Value)))
                _infoGeometrieBedingung = Resources.QuaderBedingung;
        }
        public override void ReCalcluation(int bewertungsPunktzahlGeometrieUnabhaengig, Project project, Action<string> onLogging)
        {
            // ResetMembers and the base pass come before validation, which therefore runs on the
            // recalculated state.
            ResetMembers();
            base.ReCalcluation(bewertungsPunktzahlGeometrieUnabhaengig, project, onLogging);
            EingabeValidierung();
        }
    }
}
