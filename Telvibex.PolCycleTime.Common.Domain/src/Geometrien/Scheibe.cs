/*
 * Models a Formteil geometry with parameters h and d, Scheibe basis geometry and an M of 1. The
 * cooling-relevant thickness is h/2, and CalculateG3 relates that thickness to d.
 * EingabeValidierung sets a localized notice when h exceeds d, and ReCalcluation runs that check
 * after the shared calculation.
 */
using Telvibex.PolCycleTime.Common.Domain.CycleTime;
using PolCycleTime.Language.Properties;
using System;


namespace Telvibex.PolCycleTime.Common.Domain.Geometrien
{
    public class Scheibe : GeometrieBase
    {
        protected double? _d;
        protected double? _h;


        public Scheibe(string bezeichnung) : base(bezeichnung)
        {
            _typeOfGruppe = ETypeOfGeometrieGruppe.Formteil;
            _typeOfGeometrie = ETypeOfGeometrie.Scheibe;

            _parameters.Add("h", null);
            _parameters.Add("d", null);
        }

        public override string ParameterString
        {
            get
            {
                // Unset parameters print with an empty value. For example, h=2 and d=50 give "h=2;
                // d=50", while nothing set gives "h=; d=".
                return (_h.HasValue ? "h=" + _h.Value.ToString("0.#") : "h=") + "; " +
                       (_d.HasValue ? "d=" + _d.Value.ToString("0.#") : "d=");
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

        public double? d
        {
            get
            {
                return _d;
            }
            set
            {
                _d = value;
                UpdateParameterValue("d", value);
            }
        }


        public override ETypeOfBasisGeometrie GetTypeOfBasisGeometrie()
        {
            return ETypeOfBasisGeometrie.Scheibe;
        }

        public override double? CalculateKuehlzeitbestimmendeKonturDicke()
        {
            // This needs h to be set, because _h.Value throws when h is null.
            return _h.Value/2;
        }

        public override double? CalculateM()
        {
            return 1;
        }

        public override double? CalculateG3()
        {
            var KKD = CalculateKuehlzeitbestimmendeKonturDicke();
            if (!KKD.HasValue) return null;

            // Equals (2·(h/2)/d)², which is (h/d)². For example, h=2 and d=50 give 0.0016. Only
            // the thickness is null-checked, so d must also be set.
            return Math.Pow(2 * KKD.Value / _d.Value, 2);
        }

        public override bool AlleParameterGesetzt()
        {
            return _h.HasValue && _d.HasValue;
        }

        public override void EingabeValidierung()
        {
            base.EingabeValidierung();

            // The comparison is skipped until both values exist, so a half-filled form raises no
            // notice.
            if (!_d.HasValue || !_h.HasValue) return;

            // Equal values pass this check: h=5 with d=5 is accepted, but h=6 with d=5 sets
            // ScheibeBedingung.
            if (!(_h.Value <= _d.Value))
            {
                _infoGeometrieBedingung = Resources.ScheibeBedingung;
            }
        }

        public override void ReCalcluation(int bewertungsPunktzahlGeometrieUnabhaengig, Project project, Action<string> onLogging)
        {
            // ResetMembers runs before the shared base calculation, and EingabeValidierung runs
            // after it, as the last step.
            ResetMembers();
            base.ReCalcluation(bewertungsPunktzahlGeometrieUnabhaengig, project, onLogging);
            EingabeValidierung();
        }
    }
}
