/*
 * Models a hollow sphere with outer radius Ra and inner radius Ri. Its base geometry is always
 * Hohlkugel, so the cooling thickness and M come straight from closed formulas in the two radii,
 * and both return null until both radii are set. EingabeValidierung adds a condition info when the
 * ratio of the radii falls outside a fixed band. ReCalcluation runs that check after resetting
 * members and running the base recalculation.
 */
using System;
using Telvibex.PolCycleTime.Common.Domain.CycleTime;
using PolCycleTime.Language.Properties;

namespace Telvibex.PolCycleTime.Common.Domain.Geometrien
{
    public class Hohlkugel : GeometrieBase
    {
        #region Member
        protected double? _ra;
        protected double? _ri;
        #endregion

        #region Konstruktor
        public Hohlkugel(string bezeichnung)
            : base(bezeichnung)
        {
            this._typeOfGruppe = GeometrieBase.ETypeOfGeometrieGruppe.Formteil;
            this._typeOfGeometrie = GeometrieBase.ETypeOfGeometrie.Hohlkugel;
            this._parameters.Add("Ra", null);
            this._parameters.Add("Ri", null);
        }
        #endregion
        #region Properties
        public override string ParameterString
        {
            get
            {
                return (this._ra.HasValue ? "Ra=" + this._ra.Value.ToString("0.#") : "Ra=") + "; "
                       + (this._ri.HasValue ? "Ri=" + this._ri.Value.ToString("0.#") : "Ri=");
            }
        }
        public double? Ra
        {
            get { return _ra; }
            set { _ra = value;
                UpdateParameterValue("Ra", value);
            }
        }
        public double? Ri
        {
            get { return _ri; }
            set { _ri = value; UpdateParameterValue("Ri", value); 
            }
        }

        public override bool AlleParameterGesetzt()
        {
            return this._ra.HasValue && this._ri.HasValue;
        }
        #endregion

        #region ProtecdtedMethoden
        public override double? CalculateKuehlzeitbestimmendeKonturDicke()
        {
            if(!(this._ra.HasValue && this._ri.HasValue))
                return null;

            // Computes (Ra^2 + Ri^2) * (1/Ri - 1/Ra) / 4. Example: Ra 12 and Ri 10 give 244 *
            // 0.01667 / 4 ≈ 1.017.
            return (System.Math.Pow(this._ra.Value, 2) + System.Math.Pow(this._ri.Value, 2))*(1/this._ri.Value - 1/this._ra.Value) / 4;
        }

        public override double? CalculateM()
        {
            if (!(this._ra.HasValue && this._ri.HasValue))
                return null;


            // Equals 3 * (Ra^2 + Ri^2) * thickness / (Ra^3 - Ri^3). For Ra 12 and Ri 10 that is 3
            // * 244 * 1.017 / 728 ≈ 1.022.
            return 3 * System.Math.Pow((System.Math.Pow(this._ra.Value, 2) + System.Math.Pow(this._ri.Value, 2)), 2)
                     * (1 / this._ri.Value - 1 / this._ra.Value) / 4     / (System.Math.Pow(this._ra.Value, 3) - System.Math.Pow(this._ri.Value, 3));
        
        }

        public override GeometrieBase.ETypeOfBasisGeometrie GetTypeOfBasisGeometrie()
        {
            return ETypeOfBasisGeometrie.Hohlkugel;
        }

        /// <summary>
        /// Führt eine neue Kalkulation des Zykluspunktes durch
        /// </summary>
        public override void ReCalcluation(
            int bewertungsPunktzahlGeometrieUnabhaengig,
            Project project,
            Action<string> onLogging)
        {
            this.ResetMembers();
            base.ReCalcluation(bewertungsPunktzahlGeometrieUnabhaengig, project, onLogging);
            this.EingabeValidierung();
        }

        #endregion

        /// <summary>
        /// Das aktuelle Objekt wird auf Fehler geprüft und ggfs. es werden Infos geschrieben
        /// </summary>
        public override void EingabeValidierung()
        {
            base.EingabeValidierung();
            if (!(this._ra.HasValue && this._ri.HasValue))
                return;

            // Ra above 1.5 * Ri sets HohlkugelBed1; otherwise Ra not above Ri sets HohlkugelBed2.
            // Only one message is ever written, and Ri < Ra <= 1.5 * Ri (for example Ra 12, Ri 10)
            // leaves the info as the base validation left it.
            if(!(this._ra.Value <= 1.5 * this._ri.Value))
                this._infoGeometrieBedingung = Resources.HohlkugelBed1;
            else if (this._ra.Value <= this._ri.Value)
                this._infoGeometrieBedingung = Resources.HohlkugelBed2;
        }
    }
}
