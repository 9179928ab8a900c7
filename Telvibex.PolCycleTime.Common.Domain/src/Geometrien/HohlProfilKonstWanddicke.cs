/*
 * Models a molded part with a constant wall thickness s as a Quader-based geometry for the cycle
 * time calculation. The cooling-relevant thickness is half of s, and M is fixed at 1 regardless of
 * input. Setting s stores it in the field and also in the shared parameter collection, under the
 * key "s" registered in the constructor. ParameterString renders s with at most one decimal.
 */
using Telvibex.PolCycleTime.Common.Domain.CycleTime;
using Newtonsoft.Json;

namespace Telvibex.PolCycleTime.Common.Domain.Geometrien
{
    public class HohlProfilKonstWanddicke : GeometrieBase
    {
        #region Member
        protected double? _s;
        #endregion

        #region Konstruktor
        public HohlProfilKonstWanddicke(string bezeichnung)
            : base(bezeichnung)
        {
            this._typeOfGruppe = GeometrieBase.ETypeOfGeometrieGruppe.Formteil;
            this._typeOfGeometrie = GeometrieBase.ETypeOfGeometrie.HohlProfileKonstWanddicke;
            this._parameters.Add("s", null);
        }
        #endregion

        #region Properties
        public override string ParameterString
        {
            // An unset s renders as the bare "s=". A value of 2.5 renders as "s=2.5" and 3 renders
            // as "s=3".
            get { return _s.HasValue ? "s=" + _s.Value.ToString("0.#") : "s="; }
        }
        
        public double? s
        {
            get { return _s; }
            set { _s = value; UpdateParameterValue("s", value); }
        }

        public override bool AlleParameterGesetzt()
        {
            return this._s.HasValue;
        }
        #endregion

        #region ProtecdtedMethoden
        public override double? CalculateM()
        {
            return 1;
        }

        public override double? CalculateKuehlzeitbestimmendeKonturDicke()
        {
            if (!this._s.HasValue)
                return null;
            
            // Example: s = 3 gives a cooling thickness of 1.5. An unset s yields null instead.
            return this._s.Value/2;
        }

        public override GeometrieBase.ETypeOfBasisGeometrie GetTypeOfBasisGeometrie()
        {
            return ETypeOfBasisGeometrie.Quader;
        }

        #endregion

    }
}
