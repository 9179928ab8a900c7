/*
 * Models a conical runner with end diameters d1 and d2, handled as a Zylinder base geometry with M
 * fixed at 2. Its cooling thickness is half the mean of the two diameters. The result therefore
 * equals that of a cylinder with the average diameter.
 */
using System;

namespace Telvibex.PolCycleTime.Common.Domain.Geometrien
{
    public class KegelStangenVerteiler : GeometrieBase
    {
        #region Member
        protected double? _d2;
        protected double? _d1;
        #endregion

        #region Konstruktor
        public KegelStangenVerteiler(string bezeichnung)
            : base(bezeichnung)
        {
            this._typeOfGruppe = GeometrieBase.ETypeOfGeometrieGruppe.Anguss;
            this._typeOfGeometrie = GeometrieBase.ETypeOfGeometrie.KegelStangenVerteiler;
            // These keys match the ones used by the d1 and d2 setters.
            this._parameters.Add("d1", null);
            this._parameters.Add("d2", null);
        }
        #endregion
        #region Properties
        public override String ParameterString
        {
            get 
            {
                return (this._d1.HasValue ? "d1=" + this._d1.Value.ToString("0.#") : "d1=") + "; "
                       + (this._d2.HasValue ? "d2=" + this._d2.Value.ToString("0.#") : "d2="); 
            }
        }

        public double? d1
        {
            get { return _d1; }
            set { _d1 = value; UpdateParameterValue("d1", value); }
        }
        public double? d2
        {
            get { return _d2; }
            set { _d2 = value; UpdateParameterValue("d2", value); }
        }

        public override bool AlleParameterGesetzt()
        {
            return this._d1.HasValue && this._d2.HasValue;
        }

        #endregion

        #region ProtectedMethoden
        public override GeometrieBase.ETypeOfBasisGeometrie GetTypeOfBasisGeometrie()
        {
            return ETypeOfBasisGeometrie.Zylinder;
        }

        public override double? CalculateM()
        {
            return 2;
        }

        public override double? CalculateKuehlzeitbestimmendeKonturDicke()
        {
            if(!(this._d2.HasValue && this._d1.HasValue))
                return null;

            // (d1 + d2)/4 is half the mean diameter, so d1 6 and d2 10 give 4. The guard above
            // returns null if either diameter is unset.
            return (this._d2 + this._d1) / 4;
        }

        #endregion 
    }
}
