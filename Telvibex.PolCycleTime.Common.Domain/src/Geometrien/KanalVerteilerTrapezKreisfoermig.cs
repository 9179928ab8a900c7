/*
 * Models a runner channel described only by a diameter d, in the Anguss group and handled as a
 * Zylinder base geometry. M is fixed at 2. The cooling thickness is d/2, and it stays null while d
 * is unset.
 */
using System;

namespace Telvibex.PolCycleTime.Common.Domain.Geometrien
{
    public class KanalVerteilerTrapezKreisfoermig : GeometrieBase
    {
        #region Member
        protected double? _d;
        #endregion

        #region Konstruktor
        public KanalVerteilerTrapezKreisfoermig(string bezeichnung)
            : base(bezeichnung)
        {
            this._typeOfGruppe = GeometrieBase.ETypeOfGeometrieGruppe.Anguss;
            this._typeOfGeometrie = GeometrieBase.ETypeOfGeometrie.KanalVerteilerTrapezAbgerundet;
            this._parameters.Add("d", null);
        }
        #endregion
        #region Properties

        public override String ParameterString
        {
            get { return _d.HasValue ? "d=" + this._d.Value.ToString("0.#") : "d="; }
        }

        public double? d
        {
            get { return _d; }
            set { _d = value; UpdateParameterValue("d", value); }
        }

        public override bool AlleParameterGesetzt()
        {
            return this._d.HasValue;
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
            if (!this._d.HasValue)
                return null;

            // Example: d 9 gives 4.5.
            return this._d / 2;
        }

        #endregion 
    }
}
