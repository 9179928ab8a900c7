/*
 * Describes a prism with two side pairs a1/a2 and b1/b2 and a length l, and classifies it as disc,
 * cuboid or cylinder from the mean sides. GetABG is the shared step: GetTypeOfBasisGeometrie, the
 * wall thickness, M, G1, G2 and G3 each call it afresh, so their results follow the current
 * fields. The classification then selects the formula in every switch. Validation compares each b
 * side with its a side.
 */
using System;
using Telvibex.DataContainer;
using System.Collections.Concurrent;
using PolCycleTime.Language.Properties;
using Telvibex.PolCycleTime.Common.Domain.CycleTime;

namespace Telvibex.PolCycleTime.Common.Domain.Geometrien
{
    public class Kuebelprisma: GeometrieBase
    {
        protected double? _a1 = null;
        protected double? _a2 = null;
        protected double? _b1 = null;
        protected double? _b2 = null;
        protected double? _l = null;
        
		public Kuebelprisma(string bezeichnung) : base(bezeichnung)
	    {
            _typeOfGruppe = ETypeOfGeometrieGruppe.Formteil;
		    _typeOfGeometrie = ETypeOfGeometrie.KuebelPrisma;
            _parameters.Add("a1", null);
            _parameters.Add("a2", null);
            _parameters.Add("b1", null);
            _parameters.Add("b2", null);
            _parameters.Add("l", null);
	    }

		public override string ParameterString
		{
			get
			{
				string str;

				// Lists l first, then a1, a2, b1, b2, each to at most one decimal.
				str = ((_l != null) ? ("l=" + _l.Value.ToString("0.#")) : "l=") + "; " +
						((_a1 != null) ? ("a1=" + _a1.Value.ToString("0.#")) : "a1=") + "; " +
						((_a2 != null) ? ("a2=" + _a2.Value.ToString("0.#")) : "a2=") + "; " +
						((_b1 != null) ? ("b1=" + _b1.Value.ToString("0.#")) : "b1=") + "; " +
						((_b2 != null) ? ("b2=" + _b2.Value.ToString("0.#")) : "b2=");

				return str;
			}
		}
		/// <summary>
		/// Each of the five setters stores the field and mirrors it into the parameter table under
		/// its constructor key.
		/// </summary>
		public double? a1 
		{ 
			get
			{
				return _a1;
			}
			set
			{
				_a1 = value;
                UpdateParameterValue("a1", value);
			}
		}	

		public double? a2 
		{ 
			get
			{
				return _a2;
			}
			set
			{
				_a2 = value;
                UpdateParameterValue("a2", value);
			}
		}	

        public double? b1 
		{ 
			get
			{
				return _b1;
			}
			set
			{
				_b1 = value;
                UpdateParameterValue("b1", value);
			}
		}	

		public double? b2 
		{ 
			get
			{
				return _b2;
			}
			set
			{
				_b2 = value;
                UpdateParameterValue("b2", value);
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
        /// Fills a and b with the means of a1/a2 and b1/b2 and sets G: disc when l is below the
        /// geometric mean √(ab), otherwise cuboid when a/b &lt; 0.4, else cylinder. Example: a1=10,
        /// a2=20, b1=30, b2=50 give a=15, b=40 and √600≈24.5; l=20 is a disc, and l=50 is a cuboid
        /// since 15/40=0.375. All five fields are read with .Value and must be set.
        /// </summary>
        private int GetABG(ref double a, ref double b, ref ETypeOfBasisGeometrie? G)
        {
            G = null;
            a = 0;
            b = 0;
            a = (_a1.Value + _a2.Value) / 2;
            b = (_b1.Value + _b2.Value) / 2;
            if (_l.Value < Math.Sqrt(a * b)) G = ETypeOfBasisGeometrie.Scheibe;
            else if (a / b < 0.4) G = ETypeOfBasisGeometrie.Quader;
            else G = ETypeOfBasisGeometrie.Zylinder;
            return 0;
        }
        public override ETypeOfBasisGeometrie GetTypeOfBasisGeometrie()
        {
            double a, b;
            ETypeOfBasisGeometrie? G = null;
            a = b = 0;
            GetABG(ref a, ref b, ref G);
            return G.Value;
        }
		/// <summary>
		/// For a disc the result is half the length, for a cuboid π·a/8, and for a cylinder half of
		/// √(ab). With a=15, b=40 and l=50 (cuboid) this is π·15/8≈5.89.
		/// </summary>
		public override double? CalculateKuehlzeitbestimmendeKonturDicke()
		{
            double a, b;
            ETypeOfBasisGeometrie? G = null;
            a = b = 0;
            GetABG(ref a, ref b, ref G);
            if (G != null)
                switch (G)
                {
                    case ETypeOfBasisGeometrie.Scheibe:
                        //				Scheibe:    S = (l / 2)
                        return _l / 2;
                    case ETypeOfBasisGeometrie.Quader:
                        //                  Quader:    S = (pi / 8) a
                        return Math.PI * a / 8;
                    case ETypeOfBasisGeometrie.Zylinder:
                        return Math.Sqrt(a * b) / 2;
                }
            return 0;
		}

        public override double? CalculateM()
        {
            double a, b;
            ETypeOfBasisGeometrie? G = null;
            a = b = 0;
            GetABG(ref a, ref b, ref G);

            if (G != null)
                switch (G)
                {
                    case ETypeOfBasisGeometrie.Scheibe:
                        return 1;
                    case ETypeOfBasisGeometrie.Quader:
                        // Depends only on a/b; with a/b=0.375 it is (1.178+0.391)/1.375≈1.14.
                        return (((Math.PI * a) / b) + Math.Pow(((a / b) - 1), 2)) / (1 + (a / b));
                    case ETypeOfBasisGeometrie.Zylinder:
                        // For a=b the squared term vanishes and this gives 4π/(2π)=2.
                        return 4 * (((Math.PI * a) / b) + Math.Pow(((a / b) - 1), 2)) / (Math.PI * (1 + (a / b)) * Math.Sqrt(a / b));
                }
            throw new Exception("Basis-Geometrie nicht berücksichtigt");
        }
        /// <summary>
        /// Only the cuboid case has a nonzero G1, dividing twice the thickness by l; for example,
        /// thickness 5.89 and l=50 give (11.78/50)²≈0.056.
        /// </summary>
        public override double? CalculateG1()
        {
            double? Kuehlzeitbestimmende_Konturdicke = CalculateKuehlzeitbestimmendeKonturDicke();
            if (Kuehlzeitbestimmende_Konturdicke == null) return null;
            double a, b;
            ETypeOfBasisGeometrie? G = null;
            a = b = 0;
            // The classification is recomputed here after the thickness call already did so; both
            // use the same fields and agree.
            GetABG(ref a, ref b, ref G);
            if (G != null)
            {
                switch (G)
                {
                    case ETypeOfBasisGeometrie.Scheibe:
                        //Bei zylindrischen, würfelförmigen und kugeligen Geometrien muss G1 = 0 gesetzt werden
                        return 0;
                    case ETypeOfBasisGeometrie.Zylinder:
                        //Bei zylindrischen, würfelförmigen und kugeligen Geometrien muss G1 = 0 gesetzt werden
                        return 0;
                    case ETypeOfBasisGeometrie.Quader:
                        if (_l == null) return null;
                        return Math.Pow((2 * Kuehlzeitbestimmende_Konturdicke.Value) / _l.Value, 2);
                }
            }
            throw new Exception("Basis-Geometrie nicht berücksichtigt");
        }
        /// <summary>
        /// G2 is zero for a disc, uses l for a cylinder and the mean side b for a cuboid; for
        /// example, cuboid thickness 5.89 and b=40 give (11.78/40)²≈0.087.
        /// </summary>
        public override double? CalculateG2()
        {
            double? Kuehlzeitbestimmende_Konturdicke = CalculateKuehlzeitbestimmendeKonturDicke();
            if (Kuehlzeitbestimmende_Konturdicke == null) return null;
            double a, b;
            ETypeOfBasisGeometrie? G = null;
            a = b = 0;
            GetABG(ref a, ref b, ref G);
            if (G != null)
            {

                switch (G)
                {
                    case ETypeOfBasisGeometrie.Scheibe:
                        return 0;
                    case ETypeOfBasisGeometrie.Zylinder:
                        return Math.Pow((2 * Kuehlzeitbestimmende_Konturdicke.Value) / _l.Value, 2);
                    case ETypeOfBasisGeometrie.Quader:
                        return Math.Pow((2 * Kuehlzeitbestimmende_Konturdicke.Value) / b, 2);
                }
            }
            throw new Exception("Basis-Geometrie nicht berücksichtigt");
        }

        public override double? CalculateG3()
        {
            double? Kuehlzeitbestimmende_Konturdicke = CalculateKuehlzeitbestimmendeKonturDicke();
            if (Kuehlzeitbestimmende_Konturdicke == null) return null;
            double a, b;
            ETypeOfBasisGeometrie? G = null;
            a = b = 0;
            GetABG(ref a, ref b, ref G);
            if (G != null)
                switch (G)
                {
                    case ETypeOfBasisGeometrie.Scheibe:
                        // Equal to (2S)²/(a·b); for example, a disc with l=20 has S=10, and with
                        // a=15 and b=40 the value is 400/600≈0.67.
                        return 4 * Math.Pow(Kuehlzeitbestimmende_Konturdicke.Value, 2) / a / b;


                    case ETypeOfBasisGeometrie.Zylinder:
                        return 0;
                    case ETypeOfBasisGeometrie.Quader:
                        return 0;
                }
            throw new Exception("Basis-Geometrie nicht berücksichtigt");
        }

        public override bool AlleParameterGesetzt()
        {
            if (_a1 == null) return false;
            if (_a2 == null) return false;
            if (_b1 == null) return false;
            if (_b2 == null) return false;
            if (_l == null) return false;
            return true;
        }
        public override void ReCalcluation(int bewertungsPunktzahlGeometrieUnabhaengig, Project project, Action<string> onLogging)
        {
            // Validation runs last, after ResetMembers and the base pass.
            ResetMembers();
            base.ReCalcluation(bewertungsPunktzahlGeometrieUnabhaengig, project, onLogging);
            EingabeValidierung();
        }
        public override void EingabeValidierung()
        {
            base.EingabeValidierung();
            // l is not part of this check, and any unset side skips it.
            if (_b1 == null || _b2 == null || _a1 == null || _a2 == null) return;
            // Each b side must be at least its matching a side; for example, a1=10 with b1=8 fails
            // and sets the KugelprismaBedingung message.
            if (!((_b2.Value >= _a2.Value) && (_b1.Value >= _a1.Value)))
                _infoGeometrieBedingung = Resources.KugelprismaBedingung;
        }
    }
}
