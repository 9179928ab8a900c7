using Telvibex.PolCycleTime.Common.Domain.CycleTime;
using PolCycleTime.Language.Properties;
using System;


namespace Telvibex.PolCycleTime.Common.Domain.Geometrien
{
    /// <summary>
    /// Flat ring (washer) of height h between outer diameter da and inner diameter di. It cools as a
    /// strip of thickness h and width b = (da - di) / 2 closed into a ring: a plate (Quader base
    /// shape) with the width as its only finite edge; validation expects h not to exceed b.
    /// </summary>
    public class Flachring : GeometrieBase
    {
        protected double? _da;
        protected double? _di;
        protected double? _h;


        public Flachring(string bezeichnung) : base(bezeichnung)
        {
            _typeOfGruppe = ETypeOfGeometrieGruppe.Formteil;
            _typeOfGeometrie = ETypeOfGeometrie.Flachring;

            _parameters.Add("da", null);
            _parameters.Add("di", null);
            _parameters.Add("h", null);
        }

        public override string ParameterString
        {
            get
            {
                return (_da.HasValue ? "da=" + _da.Value.ToString("0.#") : "da=") + "; " +
                       (_di.HasValue ? "di=" + _di.Value.ToString("0.#") : "di=") + "; " +
                       (_h.HasValue ? "h=" + _h.Value.ToString("0.#") : "h=");
            }
        }


        public double? da
        {
            get
            {
                return _da;
            }
            set
            {
                _da = value;
                UpdateParameterValue("da", value);
            }
        }

        public double? di
        {
            get
            {
                return _di;
            }
            set
            {
                _di = value;
                UpdateParameterValue("di", value);
            }
        }

        public double? h
        {
            get
            {
                return _h;
            }
            set
            {
                _h = value;
                UpdateParameterValue("h", value);
            }
        }


        public override bool AlleParameterGesetzt()
        {
            return _da.HasValue && _di.HasValue && _h.HasValue;
        }

        public override ETypeOfBasisGeometrie GetTypeOfBasisGeometrie()
        {
            return ETypeOfBasisGeometrie.Quader;
        }

        public override double? CalculateKuehlzeitbestimmendeKonturDicke()
        {
            // Half the height. Example: h=4 gives 2; null while h is unset.
            if (!_h.HasValue) return null;
            return _h.Value / 2;
        }

        /// <summary>
        /// Squared ratio of height to ring width b = (da - di) / 2. Example: h=4, da=60, di=40 gives
        /// (4/10)^2 = 0.16. Null while a value is missing or the ring has no width.
        /// </summary>
        public override double? CalculateG1()
        {
            var KKD = CalculateKuehlzeitbestimmendeKonturDicke();
            if (!KKD.HasValue || !_da.HasValue || !_di.HasValue || _da.Value <= _di.Value) return null;

            return Math.Pow(2 * KKD.Value / ((_da.Value - _di.Value) / 2), 2);
        }

        public override double? CalculateM()
        {
            return 1;
        }

        public override void EingabeValidierung()
        {
            base.EingabeValidierung();

            if (!_da.HasValue || !_di.HasValue || !_h.HasValue) return;

            // A flat ring: the height must not exceed the ring width.
            if (!(_h.Value <= (_da.Value - _di.Value) / 2))
            {
                _infoGeometrieBedingung = Resources.FlachringBedingung;
            }
        }

        public override void ReCalcluation(int bewertungsPunktzahlGeometrieUnabhaengig, Project project, Action<string> onLogging)
        {
            ResetMembers();
            base.ReCalcluation(bewertungsPunktzahlGeometrieUnabhaengig, project, onLogging);
            EingabeValidierung();
        }
    }
}
