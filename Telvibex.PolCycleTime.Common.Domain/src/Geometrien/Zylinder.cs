/*
 * Models a Formteil geometry with parameters l and d, Zylinder basis geometry and an M of 2. Its
 * cooling-relevant thickness is d/2, and CalculateG2 relates that thickness to l. ReCalcluation
 * does nothing until both values are set. Once they are, it resets, runs the shared calculation,
 * then checks that l is longer than d.
 */
using Telvibex.PolCycleTime.Common.Domain.CycleTime;
using PolCycleTime.Language.Properties;
using System;


namespace Telvibex.PolCycleTime.Common.Domain.Geometrien
{
    public class Zylinder : GeometrieBase
    {
        protected double? _d;
        protected double? _l;


        public Zylinder(string bezeichnung) : base(bezeichnung)
        {
            _typeOfGruppe=ETypeOfGeometrieGruppe.Formteil;
            _typeOfGeometrie = ETypeOfGeometrie.Zylinder;

            _parameters.Add("l", null);
            _parameters.Add("d",null);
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

        public double? l
        {
            get
            {
                return _l;
            }
            set
            {
                _l = value;
                UpdateParameterValue("l", value);
            }
        }

        public override string ParameterString
        {
            get
            {
                return (_l.HasValue ? "l=" + _l.Value.ToString("0.#") : "l=") + "; " + 
                       (_d.HasValue ? "d=" + _d.Value.ToString("0.#") : "d=");
            }
        }


        public override bool AlleParameterGesetzt()
        {
            return _l.HasValue && _d.HasValue;
        }

        public override double? CalculateG2()
        {
            var KKD = CalculateKuehlzeitbestimmendeKonturDicke();
            // Guarding against a null or zero l avoids a division by zero. For example, d=10 and
            // l=50 give a thickness of 5 and a result of (10/50)² = 0.04.
            if (!KKD.HasValue || !_l.HasValue || _l.Value==0) return null;

            return Math.Pow(2 * KKD.Value / _l.Value, 2);
        }

        public override double? CalculateKuehlzeitbestimmendeKonturDicke()
        {
            if (_d.HasValue) return _d.Value / 2;
            else return null;
        }

        public override double? CalculateM()
        {
            return 2;
        }

        public override ETypeOfBasisGeometrie GetTypeOfBasisGeometrie()
        {
            return ETypeOfBasisGeometrie.Zylinder;
        }

        public override void EingabeValidierung()
        {
            base.EingabeValidierung();


            if (!_l.HasValue || !_d.HasValue) return;

            // The comparison is strict, so l equal to d sets ZylinderBedingung. For example, l=10
            // with d=10 is flagged, unlike the <= rule in Scheibe.
            if (!(_l.Value > _d.Value))
            {
                _infoGeometrieBedingung = Resources.ZylinderBedingung;
            }
        }
            
        public override void ReCalcluation(int bewertungsPunktzahlGeometrieUnabhaengig, Project project, Action<string> onLogging)
        {
            // This early return also skips ResetMembers, so state from an earlier run stays as it
            // was until both l and d are set.
            if (!_l.HasValue || !_d.HasValue) return;

            ResetMembers();
            base.ReCalcluation(bewertungsPunktzahlGeometrieUnabhaengig, project, onLogging);
            EingabeValidierung();
        }
    }
}
