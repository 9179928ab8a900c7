/*
 * Describes a wedge by a, b and thickness S and yields its cooling-time inputs, always as a cuboid
 * basis with M=1. The characteristic wall thickness is a quarter of S, and G1 and G2 square twice
 * that thickness divided by a and by b. ReCalcluation resets, runs the base pass and then checks
 * the wedge condition, which only stores a message and does not stop the calculation.
 */
using System;
using Telvibex.DataContainer;
using System.Collections.Concurrent;
using PolCycleTime.Language.Properties;
using Telvibex.PolCycleTime.Common.Domain.CycleTime;

namespace Telvibex.PolCycleTime.Common.Domain.Geometrien
{
    public class Keil : GeometrieBase
    {
        private double? _a = null;
        private double? _b = null;
        private double? _s = null;

        public Keil(string bezeichnung) : base(bezeichnung)
        {
            _typeOfGruppe = ETypeOfGeometrieGruppe.Formteil;
            _typeOfGeometrie = ETypeOfGeometrie.Keil;
            // The keys are upper-case, and the setters below must use exactly these strings for
            // UpdateParameterValue.
            _parameters.Add("A", null);
            _parameters.Add("B", null);
            _parameters.Add("S", null);
        }

        public double? A
        {
            get
            {
                return _a;
            }
            set
            {
                _a = value;
                UpdateParameterValue("A", value);
            }
        }

        public double? B
        {
            get
            {
                return _b;
            }
            set
            {
                _b = value;
                UpdateParameterValue("B", value);
            }
        }

        /// <summary>
        /// The text uses lower-case labels and one-decimal "0.#" formatting; unset values show as a
        /// bare label such as "a=".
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

        public double? S
        {
            get
            {
                return _s;
            }
            set
            {
                _s = value;
                UpdateParameterValue("S", value);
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
        /// Example: S=8 gives thickness 2, so with a=40 the result is (4/40)²=0.01; null if S or a
        /// is unset.
        /// </summary>
        public override double? CalculateG1()
        {
            double? Kuehlzeitbestimmende_Konturdicke = CalculateKuehlzeitbestimmendeKonturDicke();
            if (Kuehlzeitbestimmende_Konturdicke == null || _a == null) return null;
            return Math.Pow((2 * Kuehlzeitbestimmende_Konturdicke.Value) / _a.Value, 2);
        }
        public override double? CalculateG2()
        {
            double? Kuehlzeitbestimmende_Konturdicke = CalculateKuehlzeitbestimmendeKonturDicke();
            if (Kuehlzeitbestimmende_Konturdicke == null || _b == null) return null;
            return Math.Pow((2 * Kuehlzeitbestimmende_Konturdicke.Value) / _b.Value, 2);
        }
        /// <summary>
        /// Returns null while S is unset, and G1 and G2 pass that null on.
        /// </summary>
        public override double? CalculateKuehlzeitbestimmendeKonturDicke()
        {
            if (_s == null) return null;
            return _s.Value / 4;
        }

        public override double? CalculateM()
        {
            //Der Berechnungsansatz für die Entwärmung des dünnsten Bereichs eines Kegelstumpfes mittels der Kühlzeit einer Scheibe (m=1) wird auf die Geometrie des Keils angewendet.
            return 1;
        }
        public override ETypeOfBasisGeometrie GetTypeOfBasisGeometrie()
        {
            return ETypeOfBasisGeometrie.Quader;
        }
        public override void ReCalcluation(int bewertungsPunktzahlGeometrieUnabhaengig, Project project, Action<string> onLogging)
        {
            // Validation runs after ResetMembers and the base pass, so its message is set on the
            // recalculated state.
            ResetMembers();
            base.ReCalcluation(bewertungsPunktzahlGeometrieUnabhaengig, project, onLogging);
            EingabeValidierung();
        }
        public override void EingabeValidierung()
        {
            base.EingabeValidierung();
            // With any dimension unset the check is skipped and whatever the base validation set
            // is kept.
            if (_a == null || _b == null || _s == null) return;
            double S_2 = 0.5 * _s.Value;
            // The condition is S/2 ≤ a and S/2 ≤ b; for example, S=10 with a=4 fails because 5 >
            // 4, and the resource message is stored.
            if (!((S_2 <= _a.Value) && (S_2 <= _b.Value)))
                _infoGeometrieBedingung = Resources.KeilBedingung;
        }
    }
}
