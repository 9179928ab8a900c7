/*
 * Models a runner channel of height h and width b in the Anguss group, handled as a Quader base
 * geometry. The cooling thickness is a closed formula in h and b, and G1 squares twice that
 * thickness divided by b. M depends only on the ratio h/b.
 */
using System;
using Telvibex.PolCycleTime.Common.Domain.CycleTime;

namespace Telvibex.PolCycleTime.Common.Domain.Geometrien
{
    public class KanalVerteilerKreisSegment : GeometrieBase
    {

        #region Member
        protected double? _b;
        protected double? _h;
        #endregion

        #region Konstruktor
        public KanalVerteilerKreisSegment (string bezeichnung)
            : base(bezeichnung)
        {
            this._typeOfGruppe = GeometrieBase.ETypeOfGeometrieGruppe.Anguss;
            this._typeOfGeometrie = GeometrieBase.ETypeOfGeometrie.KanalVerteilerKreissegment;
            this._parameters.Add("h", null);
            this._parameters.Add("b", null);
        }
        #endregion

        #region Properties

        public double? b
        {
            get { return _b; }
            set { _b = value; UpdateParameterValue("b", value); }
        }
        public double? h
        {
            get { return _h; }
            set { _h = value; UpdateParameterValue("h", value); }
        }

        public override String ParameterString
        {
            get
            {
                return (this._b.HasValue ? "b=" + this._b.Value.ToString("0.#") : "b=") + "; "
                    + (this._h.HasValue ? "h=" + this._h.Value.ToString("0.#") : "h=");
            }
        }
        #endregion

        public override bool AlleParameterGesetzt()
        {
            return this._h.HasValue
                && this._b.HasValue;
        }

        #region ProtectedMethoden

        /// <summary>
        /// Any exception raised during the calculation yields -1 instead of propagating, and a
        /// missing thickness yields null. Example: h 4 and b 8 give thickness ≈ 1.583, so G1 =
        /// (3.167/8)^2 ≈ 0.157.
        /// </summary>
        public override double? CalculateG1()
        {
            double? calc;
            try
            {
                double? dicke = this.CalculateKuehlzeitbestimmendeKonturDicke();
                if (!(dicke.HasValue))
                    calc = null;
                else
                    calc = System.Math.Pow(2 * dicke.Value / this._b.Value, 2.0);
            }
            catch
            {
                calc = -1;
            }
            return calc;
        }

        public override double? CalculateKuehlzeitbestimmendeKonturDicke()
        {
            if (!(this._h.HasValue && this._b.HasValue))
                return null;


            // The literal 2.0/3 keeps the division in floating point, whereas integer 2/3 would be
            // 0. Example: h 4 and b 8 give 2 * (0.5 * 0.25 + 0.667) ≈ 1.583.
            return this._h.Value / 2*(0.5 * System.Math.Pow((this._h.Value / this._b.Value), 2) + (2.0/3));
        }

        public override double? CalculateM()
        {
            // The literal 4.0/3 keeps the factor fractional. Example: h 4 and b 8 give 2h/b = 1,
            // so M = 0.5 * (sqrt(1 + 4/3) + 1) ≈ 0.5 * 2.528 ≈ 1.264.
            return 0.5 * (System.Math.Sqrt(1 + (4.0/3) * System.Math.Pow(2 * this._h.Value / this._b.Value, 2)) + 1);
        }

        public override GeometrieBase.ETypeOfBasisGeometrie GetTypeOfBasisGeometrie()
        {
            return ETypeOfBasisGeometrie.Quader;
        }

        #endregion 
    }
}
