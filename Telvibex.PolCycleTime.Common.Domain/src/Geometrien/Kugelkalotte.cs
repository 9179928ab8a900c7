/*
 * Describes a spherical cap by base diameter d and heights h1 and h2, treated throughout as a disc
 * basis with M=1. Its wall thickness adds a quarter of h1, scaled up by a term in (2h1/d)², to
 * half of h2, and G3 squares twice that thickness divided by d. Validation requires h1+h2 to stay
 * below d.
 */
using System;
using Telvibex.DataContainer;
using System.Collections.Concurrent;
using PolCycleTime.Language.Properties;
using Telvibex.PolCycleTime.Common.Domain.CycleTime;

namespace Telvibex.PolCycleTime.Common.Domain.Geometrien
{
    public class Kugelkalotte : GeometrieBase
    {
        protected double? _d = null;
        protected double? _h1 = null;
        protected double? _h2 = null;
        
		public Kugelkalotte(string bezeichnung) : base(bezeichnung)
	    {
            _typeOfGruppe = ETypeOfGeometrieGruppe.Formteil;
		    _typeOfGeometrie = ETypeOfGeometrie.KugelKalotte;
            _parameters.Add("h1", null);
            _parameters.Add("h2", null);
            _parameters.Add("d", null);
	    }

        public override string ParameterString
		{
			get
			{
				string str;

				str = ((_d != null) ? ("d=" + _d.Value.ToString("0.#")) : "d=") + "; " +
						((_h1 != null) ? ("h1=" + _h1.Value.ToString("0.#")) : "h1=") + "; " +
						((_h2 != null) ? ("h2=" + _h2.Value.ToString("0.#")) : "h2=");

				return str;
			}
		}

		/// <summary>
		/// The setters keep each field and its parameter entry, keyed as in the constructor, in
		/// step.
		/// </summary>
		public double? h1 
		{ 
			get
			{
				return _h1;
			}
			set
			{
				_h1 = value;
                UpdateParameterValue("h1", value);
			}
		}		
		
		public double? h2 
		{ 
			get
			{
				return _h2;
			}
			set
			{
				_h2 = value;
                UpdateParameterValue("h2", value);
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
            return ETypeOfBasisGeometrie.Scheibe;
        }
        public override double? CalculateKuehlzeitbestimmendeKonturDicke()
        {
            // S = h1/4·(1 + (2h1/d)²/3) + h2/2. Example: h1=4, d=20 and h2=2 give 2h1/d=0.4 and a
            // factor of 1.053, so S≈1.053+1=2.053. All three values are read with .Value and must
            // be set.
            return (_h1.Value / 4) * (1.0 + (1.0 / 3.0) * (2 * _h1.Value / _d.Value) * (2 * _h1.Value / _d.Value)) + _h2.Value / 2;
        }

        public override double? CalculateM()
        {
            //Der Berechnungsansatz für die Entwärmung einer Scheibe (m=1) wird für die Abschätzung der Kühlzeit des dickwandigeren Bereichs der Kugelkalotte angewendet.
            return 1;
        }
        public override double? CalculateG3()
        {
            double? Kuehlzeitbestimmende_Konturdicke = CalculateKuehlzeitbestimmendeKonturDicke();
            if (Kuehlzeitbestimmende_Konturdicke == null) return null;
            // With S≈2.053 and d=20 the result is (4.107/20)²≈0.042.
            return Math.Pow((2 * Kuehlzeitbestimmende_Konturdicke.Value) / _d.Value, 2);
        }
        public override bool AlleParameterGesetzt()
        {
            if (_h1 == null) return false;
            if (_h2 == null) return false;
            if (_d == null) return false;
            return true;
        }
        public override void ReCalcluation(int bewertungsPunktzahlGeometrieUnabhaengig, Project project, Action<string> onLogging)
        {
            // Validation runs after the reset and the base pass.
            ResetMembers();
            base.ReCalcluation(bewertungsPunktzahlGeometrieUnabhaengig, project, onLogging);
            EingabeValidierung();
        }
        public override void EingabeValidierung()
        {
            base.EingabeValidierung();
            // Any unset value skips the check and keeps the base result.
            if (_h1 == null || _h2 == null || _d == null) return;
            // The comparison is strict, so h1+h2 equal to d already fails; for example, h1=12,
            // h2=8 and d=20 set the message.
            if (!((_h1.Value + _h2.Value) < _d.Value))
                _infoGeometrieBedingung = Resources.KugelkalotteBedingung;
        }
    }
}
