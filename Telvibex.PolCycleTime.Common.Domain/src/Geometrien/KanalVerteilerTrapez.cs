/*
 * Models a trapezoidal runner channel with widths b1 and b2 and height h, handled as a Quader base
 * geometry. Both the cooling thickness and G1 compare a quarter of b1 + b2 with h. The thickness
 * is half the smaller of the two, and G1 is the squared ratio of the smaller to the larger. M is
 * fixed at 1 and G2 at 0.
 */
using System;

namespace Telvibex.PolCycleTime.Common.Domain.Geometrien
{
    public class KanalVerteilerTrapez : GeometrieBase
    {
        #region Member
        protected double? _b2;
        protected double? _b1;
        protected double? _h;
        #endregion

        #region Konstruktor
        public KanalVerteilerTrapez(string bezeichnung)
            : base(bezeichnung)
        {
            this._typeOfGruppe = GeometrieBase.ETypeOfGeometrieGruppe.Anguss;
            this._typeOfGeometrie = GeometrieBase.ETypeOfGeometrie.KanalVerteilerTrapez;
            this._parameters.Add("b2", null);
            this._parameters.Add("b1", null);
            this._parameters.Add("h", null);
        }
        #endregion
        #region Properties
        public override String ParameterString
        {
            get
            {
                return (this._h.HasValue ? "h=" + this._h.Value.ToString("0.#") : "h=") + "; "
                       + (this._b1.HasValue ? "b1=" + this._b1.Value.ToString("0.#") : "b1=") + "; "
                       + (this._b2.HasValue ? "b2=" + this._b2.Value.ToString("0.#") : "b2=");
            }
        }

        public double? b2
        {
            get { return _b2; }
            set { _b2 = value; UpdateParameterValue("b2", value); }
        }
        public double? b1
        {
            get { return _b1; }
            set { _b1 = value; UpdateParameterValue("b1", value); }
        }
        public double? h
        {
            get { return _h; }
            set { _h = value; UpdateParameterValue("h", value); }
        }
        #endregion
        #region ProtectedMethoden
        public override GeometrieBase.ETypeOfBasisGeometrie GetTypeOfBasisGeometrie()
        {
            return ETypeOfBasisGeometrie.Quader;
        }

        public override double? CalculateKuehlzeitbestimmendeKonturDicke()
        {

            if (!(this._b1.HasValue && this._b2.HasValue && this._h.HasValue))
                return null;

            // b is half the mean width, and the result is half the smaller of b and h. Example: b1
            // 10, b2 6 and h 5 give b = 4, so the thickness is 2; b1 20, b2 20 and h 6 give b =
            // 10, so the thickness is 3.
            double b = (this._b1.Value + this._b2.Value) / 4;
            if (b > this._h)
                return this._h.Value / 2;
            else
                return b / 2;
        }

        public override double? CalculateM()
        {
            return 1;
        }

        public override double? CalculateG1()
        {
            double? dicke = this.CalculateKuehlzeitbestimmendeKonturDicke();
            if (!(dicke.HasValue))
                return null;


            // Divides by the larger of b and h, so G1 = (smaller/larger)^2. For b 4 and h 5 this
            // is 0.64, and for b 10 and h 6 it is 0.36. The .Value reads are valid because a
            // non-null thickness requires all three parameters.
            double b = (this._b1.Value + this._b2.Value) / 4;
            if (b > this._h)
                return System.Math.Pow(2 * dicke.Value / b, 2);
            else
                return System.Math.Pow(2 * dicke.Value / this._h.Value, 2);
        }

        public override double? CalculateG2()
        {
            return 0;
        }

        #endregion 

        /// <summary>
        /// Requires the same three values that the thickness guard checks.
        /// </summary>
        public override bool AlleParameterGesetzt()
        {
            return this._h.HasValue
                && this._b1.HasValue
                && this._b2.HasValue;
        }
    }
}
