/*
 * Models a round runner channel of diameter d as a Zylinder base geometry. The cooling thickness
 * is d/2 and M is fixed at 2.
 */
using System;

namespace Telvibex.PolCycleTime.Common.Domain.Geometrien
{
    public class KanalVerteilerRund : GeometrieBase
    {
        #region Member
        protected double? _d;
        #endregion

        #region Konstruktor
        public KanalVerteilerRund(string bezeichnung)
            : base(bezeichnung)
        {
            this._typeOfGruppe = GeometrieBase.ETypeOfGeometrieGruppe.Anguss;
            this._typeOfGeometrie = GeometrieBase.ETypeOfGeometrie.KanalVerteilerRund;
            this._parameters.Add("d", null);
        }
        #endregion
        #region Properties
        public double? d
        {
            get { return _d; }
            set { _d = value; UpdateParameterValue("d", value); }
        }

        public override String ParameterString
        {
            // An unset d renders as "d=", and a diameter of 6 renders as "d=6".
            get { return _d.HasValue ? "d=" + this._d.Value.ToString("0.#") : "d="; }
        }

        #endregion

        public override bool AlleParameterGesetzt()
        {
            return this._d.HasValue;
        }

        #region ProtectedMethoden
        public override double? CalculateKuehlzeitbestimmendeKonturDicke()
        {
            // Lifted nullable division: an unset d yields null without an explicit guard, while d
            // 8 yields 4.
            return this._d / 2;
        }

        public override double? CalculateM()
        {
            return 2;
        }

        public override GeometrieBase.ETypeOfBasisGeometrie GetTypeOfBasisGeometrie()
        {
            return ETypeOfBasisGeometrie.Zylinder;
        }


        #endregion 
    }
}
