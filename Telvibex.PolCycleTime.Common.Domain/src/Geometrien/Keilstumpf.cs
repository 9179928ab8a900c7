/*
 * Describes a wedge frustum by a, b and two thicknesses s1 and s2, always treated as a cuboid
 * basis with M=1. The characteristic wall thickness is a quarter of s1+s2, and G1 and G2 square
 * twice that value divided by a and by b. ReCalcluation resets, runs the base pass and validates
 * last, where the mean thickness is checked against a and b.
 */
using System;
using Telvibex.DataContainer;
using System.Collections.Concurrent;
using PolCycleTime.Language.Properties;
using Telvibex.PolCycleTime.Common.Domain.CycleTime;

namespace Telvibex.PolCycleTime.Common.Domain.Geometrien
{
	public class Keilstumpf : GeometrieBase
    {
        protected double? _a = null;
        protected double? _b = null;
        protected double? _s1 = null;
        protected double? _s2 = null;

        public Keilstumpf(string bezeichnung) : base(bezeichnung)
        {
            _typeOfGruppe = ETypeOfGeometrieGruppe.Formteil;
            _typeOfGeometrie = ETypeOfGeometrie.Keilstumpf;
            _parameters.Add("a", null);
            _parameters.Add("b", null);
            _parameters.Add("s1", null);
            _parameters.Add("s2", null);
        }

        public override string ParameterString
        {
            get
            {
                string str;

                // Fields are joined in the order a, b, s1, s2 with "; ", each to at most one
                // decimal, and unset ones are shown as bare labels.
                str = ((_a != null) ? ("a=" + _a.Value.ToString("0.#")) : "a=") + "; " +
                        ((_b != null) ? ("b=" + _b.Value.ToString("0.#")) : "b=") + "; " +
                        ((_s1 != null) ? ("s1=" + _s1.Value.ToString("0.#")) : "s1=") + "; " +
                        ((_s2 != null) ? ("s2=" + _s2.Value.ToString("0.#")) : "s2=");

                return str;
            }
        }


        /// <summary>
        /// Like the other setters, it updates the field and the parameter entry under the same key
        /// as in the constructor.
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

        public double? s1
        {
            get
            {
                return _s1;
            }
            set
            {
                _s1 = value;
                UpdateParameterValue("s1", value);
            }
        }

        public double? s2
        {
            get
            {
                return _s2;
            }
            set
            {
                _s2 = value;
                UpdateParameterValue("s2", value);
            }
        }
        public override ETypeOfBasisGeometrie GetTypeOfBasisGeometrie()
        {
            return ETypeOfBasisGeometrie.Quader;
        }
        public override double? CalculateKuehlzeitbestimmendeKonturDicke()
        {
            // The .Value reads throw InvalidOperationException when s1 or s2 is unset, so callers
            // need AlleParameterGesetzt first. Example: s1=2 and s2=6 give (2+6)/4=2.
            return (_s1.Value + _s2.Value) / 4;
        }
        public override double? CalculateM()
        {
            //Der Berechnungsansatz für die Entwärmung des dünnsten Bereichs eines Kegelstumpfes mittels der Kühlzeit einer Scheibe (m=1) wird auf die Geometrie des Keilstumpfes angewendet
            return 1;
        }
        /// <summary>
        /// With thickness 2 and a=20 the result is (2·2/20)²=0.04; a and b are read with .Value and
        /// must be set.
        /// </summary>
        public override double? CalculateG1()
        {
            double? Kuehlzeitbestimmende_Konturdicke = CalculateKuehlzeitbestimmendeKonturDicke();
            if (Kuehlzeitbestimmende_Konturdicke == null) return null;
            return Math.Pow((2 * Kuehlzeitbestimmende_Konturdicke.Value) / _a.Value, 2);
        }
        /// <summary>
        /// Same as G1 but divided by b; for example, thickness 2 and b=40 give 0.01.
        /// </summary>
        public override double? CalculateG2()
        {
            double? Kuehlzeitbestimmende_Konturdicke = CalculateKuehlzeitbestimmendeKonturDicke();
            if (Kuehlzeitbestimmende_Konturdicke == null) return null;
            return Math.Pow((2 * Kuehlzeitbestimmende_Konturdicke.Value) / _b.Value, 2);
        }
        public override bool AlleParameterGesetzt()
        {
            if (_a == null) return false;
            if (_b == null) return false;
            if (_s1 == null) return false;
            if (_s2 == null) return false;
            return true;
        }
        public override void ReCalcluation(int bewertungsPunktzahlGeometrieUnabhaengig, Project project, Action<string> onLogging)
        {
            ResetMembers();
            base.ReCalcluation(bewertungsPunktzahlGeometrieUnabhaengig, project, onLogging);
            EingabeValidierung();
        }
        public override void EingabeValidierung()
        {
            base.EingabeValidierung();
            // The check needs all four values; otherwise only the base validation result stands.
            if (_s1 == null || _s2 == null || _a == null || _b == null) return;
            // S2 is the mean thickness; for example, s1=2 and s2=6 give 4, which must not exceed a
            // or b, or the Keilstumpf message is set.
            double S2 = (_s1.Value + _s2.Value) * 0.5;
            if (!((S2 <= _a.Value) && (S2 <= _b.Value)))
                _infoGeometrieBedingung = Resources.KeilstumpfBedingung;
        }
    }
}
