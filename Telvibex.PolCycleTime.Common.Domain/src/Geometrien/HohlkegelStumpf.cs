/*
 * Models a hollow truncated cone by reducing it to an equivalent hollow cylinder:
 * CalcMittelwerte_Da_Di averages the large and small outer and inner diameters, and every
 * calculation starts from those two means. GetTypeOfBasisGeometrie classifies the part by the
 * ratio of mean outer to mean inner diameter. That class then selects the formulas in
 * CalculateKuehlzeitbestimmendeKonturDicke, CalculateM, CalculateG1 and CalculateG2, and G1 and G2
 * additionally scale by the length l. ReCalcluation resets members, runs the base recalculation
 * and then EingabeValidierung, which flags a length shorter than twice the cooling thickness.
 */
using System;
using Telvibex.PolCycleTime.Common.Domain.CycleTime;
using PolCycleTime.Language.Properties;

namespace Telvibex.PolCycleTime.Common.Domain.Geometrien
{
    public class HohlkegelStumpf : GeometrieBase
    {
        #region Member

        /// <summary>
        /// Grosser Aussendrchmesser [mm]
        /// </summary>
        protected double? _daMax;

        /// <summary>
        /// Kleiner Aussendrchmesser [mm]
        /// </summary>
        protected double? _daMin;

        /// <summary>
        /// Grosser Innenaussendrchmesser [mm]
        /// </summary>
        protected double? _diMax;

        /// <summary>
        /// Kleiner Innenaussendrchmesser [mm]
        /// </summary>
        protected double? _diMin;

        /// <summary>
        /// Kegellnge [mm]
        /// </summary>
        protected double? _l;

        #endregion

        #region Konstruktor

        /// <summary>
        /// Registers the five parameter keys with null values. The property setters update values
        /// under exactly these keys, so a renamed key must be changed in both places.
        /// </summary>
        public HohlkegelStumpf(string bezeichnung)
            : base(bezeichnung)
        {
            this._typeOfGruppe = GeometrieBase.ETypeOfGeometrieGruppe.Formteil;
            this._typeOfGeometrie = GeometrieBase.ETypeOfGeometrie.HohlkegelStumpf;
            this._parameters.Add("DAMax", null);
            this._parameters.Add("DAMin", null);
            this._parameters.Add("DIMax", null);
            this._parameters.Add("DIMin", null);
            this._parameters.Add("l", null);
        }
        #endregion

        #region Properties

        public double? DAMax
        {
            get { return _daMax; }
            set
            {
                _daMax = value;
                UpdateParameterValue("DAMax", value);
            }
        }
        public double? DAMin
        {
            get { return _daMin; }
            set
            {
                _daMin = value;
                UpdateParameterValue("DAMin", value);
            }
        }
        public double? DIMax
        {
            get { return _diMax; }
            set
            {
                _diMax = value;
                UpdateParameterValue("DIMax", value);
            }
        }
        public double? DIMin
        {
            get { return _diMin; }
            set
            {
                _diMin = value; UpdateParameterValue("DIMin", value);
            }
        }
        public double? l
        {
            get { return _l; }
            set { _l = value; UpdateParameterValue("l", value); }
        }

        /// <summary>
        /// Order is l, Damin, Damax, Dimin, Dimax, each with at most one decimal and an empty value
        /// when unset. For example, with only l = 80 set this gives "l=80; Damin=; Damax=; Dimin=;
        /// Dimax=".
        /// </summary>
        public override String ParameterString
        {
            get
            {
                return (_l.HasValue ? "l=" + _l.Value.ToString("0.#") : "l=") + "; "
                       + (this._daMin.HasValue ? "Damin=" + this._daMin.Value.ToString("0.#") : "Damin=") + "; "
                       + (this._daMax.HasValue ? "Damax=" + this._daMax.Value.ToString("0.#") : "Damax=") + "; "
                       + (this._diMin.HasValue ? "Dimin=" + this._diMin.Value.ToString("0.#") : "Dimin=") + "; "
                       + (this._diMax.HasValue ? "Dimax=" + this._diMax.Value.ToString("0.#") : "Dimax=");
            }
        }

        #endregion

        /// <summary>
        /// All five values must be set. CalcMittelwerte_Da_Di needs the four diameters, and G1, G2
        /// and the length check also need l.
        /// </summary>
        public override bool AlleParameterGesetzt()
        {
            return this._daMin.HasValue
                && this._daMax.HasValue
                && this._diMin.HasValue
                && this._diMax.HasValue
                && this._l.HasValue;
        }

        #region ProtectedMethoden

        /// <summary>
        /// G1 is nonzero only for the Quader class, where it is (2 * thickness / l) squared.
        /// Example: mean da 50 and mean di 40 give Quader with thickness 2.5; with l = 100 this is
        /// (5/100)^2 = 0.0025, while G2 returns 0.
        /// </summary>
        public override double? CalculateG1()
        {
            GeometrieBase.ETypeOfBasisGeometrie typeOfBasisGeometrie = this.GetTypeOfBasisGeometrie();
            double? dicke = this.CalculateKuehlzeitbestimmendeKonturDicke();
            // Returns null when the diameters are incomplete or l is unset, so the switch below
            // never reads an empty l.
            if (!(dicke.HasValue && _l.HasValue))
                return null;

            switch (typeOfBasisGeometrie)
            {
                case GeometrieBase.ETypeOfBasisGeometrie.Quader:
                    return System.Math.Pow(2 * dicke.Value / this._l.Value, 2.0);
                case GeometrieBase.ETypeOfBasisGeometrie.Zylinder:
                    return 0;
                case ETypeOfBasisGeometrie.Hohlzylinder:
                    return 0;
                default:
                    throw new Exception("Basis-Geometrie nicht berücksichtigt!");
            }

        }

        /// <summary>
        /// Mirror of CalculateG1: the Zylinder and Hohlzylinder classes get (2 * thickness / l)
        /// squared and the Quader class gets 0.
        /// </summary>
        public override double? CalculateG2()
        {
            GeometrieBase.ETypeOfBasisGeometrie typeOfBasisGeometrie = this.GetTypeOfBasisGeometrie();
            double? dicke = this.CalculateKuehlzeitbestimmendeKonturDicke();
            if (!(dicke.HasValue && _l.HasValue))
                return null;

            switch (typeOfBasisGeometrie)
            {
                case GeometrieBase.ETypeOfBasisGeometrie.Quader:
                    return 0;
                case GeometrieBase.ETypeOfBasisGeometrie.Zylinder:
                    return System.Math.Pow(2 * dicke.Value / this._l.Value, 2.0);
                case ETypeOfBasisGeometrie.Hohlzylinder:
                    return System.Math.Pow(2 * dicke.Value / this._l.Value, 2.0);
                default:
                    throw new Exception("Basis-Geometrie nicht berücksichtigt!");
            }
        }

        /// <summary>
        /// Thickness from the mean diameters depends on the class. Quader uses (da - di)/4,
        /// Zylinder uses da/2, and Hohlzylinder uses (da + di)/8 * ln(da/di). Example: da 100 and
        /// di 20 is Hohlzylinder (100 &gt;= 30 and 100 &lt;= 1000), giving 120/8 * ln 5 ≈ 24.14.
        /// </summary>
        public override double? CalculateKuehlzeitbestimmendeKonturDicke()
        {
            double? da;
            double? di;

            ETypeOfBasisGeometrie typeOfBasisGeometrie = this.GetTypeOfBasisGeometrie();
            this.CalcMittelwerte_Da_Di(out da, out di);


            // Undef only arises from an incomplete diameter set, so this guard returns null before
            // the switch could reach its throwing default.
            if (!(di.HasValue && da.HasValue))
                return null;

            switch (typeOfBasisGeometrie)
            {
                case GeometrieBase.ETypeOfBasisGeometrie.Quader:
                    return (da.Value - di.Value) / 4; ;
                case GeometrieBase.ETypeOfBasisGeometrie.Zylinder:
                    return da.Value / 2;
                case ETypeOfBasisGeometrie.Hohlzylinder:
                    return (da.Value + di.Value) / 8 * System.Math.Log(da.Value / di.Value);
                default:
                    throw new Exception("Basis-Geometrie nicht berücksichtigt!");
            }
        }

        /// <summary>
        /// Quader yields 1 and Zylinder yields 2. Hohlzylinder yields 4 * thickness / (da - di), so
        /// da 100 and di 20 give 4 * 24.14 / 80 ≈ 1.21.
        /// </summary>
        public override double? CalculateM()
        {
            GeometrieBase.ETypeOfBasisGeometrie typeOfBasisGeometrie = this.GetTypeOfBasisGeometrie();

            double? da;
            double? di;
            this.CalcMittelwerte_Da_Di(out da, out di);
            double? dicke = this.CalculateKuehlzeitbestimmendeKonturDicke();

            if (!(dicke.HasValue && da.HasValue && di.HasValue))
                return null;

            switch (typeOfBasisGeometrie)
            {
                case GeometrieBase.ETypeOfBasisGeometrie.Quader:
                    return 1.0;
                case GeometrieBase.ETypeOfBasisGeometrie.Zylinder:
                    return 2.0;
                case ETypeOfBasisGeometrie.Hohlzylinder:
                    return 4 * dicke.Value / (da.Value - di.Value);
                default:
                    throw new Exception("Basis-Geometrie nicht berücksichtigt!");
            }
        }
        #endregion

        /// <summary>
        /// Das aktuelle Objekt wird auf Fehler geprüft und ggfs. es werden Infos geschrieben
        /// </summary>
        public override void EingabeValidierung()
        {
            base.EingabeValidierung();
            // nun weitere Prüfungen
            double? sKuehl = this.CalculateKuehlzeitbestimmendeKonturDicke();
            if (!(sKuehl.HasValue && this._l.HasValue))
                return; //Berechnung nicht möglich

            // The condition compares l with twice the cooling thickness. With thickness 2.5 the
            // minimum is 5, so l = 4 writes HohlkegelStumpfBedingung, formatted with 5, into the
            // geometry info.
            sKuehl = 2 * sKuehl;

            if (!(this._l.Value >= sKuehl))
                this._infoGeometrieBedingung = string.Format(Resources.HohlkegelStumpfBedingung, sKuehl.Value);
        }

        /// <summary>
        /// Es wird für das Objekt bestimmt, welche Basis-Geometrie berücksichtigt werden muss. Daraus ergeben sich die Berechnungsgrundlagen.
        /// </summary>
        public override GeometrieBase.ETypeOfBasisGeometrie GetTypeOfBasisGeometrie()
        {
            double? da;
            double? di;

            this.CalcMittelwerte_Da_Di(out da, out di);

            if (!(di.HasValue && da.HasValue))
                return ETypeOfBasisGeometrie.Undef;

            // Thresholds on the mean diameters: da < 1.5 * di is Quader, da > 50 * di is Zylinder,
            // and anything between is Hohlzylinder. Example: da 50 and di 40 is Quader because 50
            // < 60, while da 100 and di 1 is Zylinder.
            if (da.Value < 1.5 * di.Value)
                return ETypeOfBasisGeometrie.Quader;

            if (da.Value > 50 * di.Value)
                return ETypeOfBasisGeometrie.Zylinder;

            return ETypeOfBasisGeometrie.Hohlzylinder;
        }

        /// <summary>
        /// Führt eine neue Kalkulation des Zykluspunktes durch
        /// </summary>
        public override void ReCalcluation(
            int bewertungsPunktzahlGeometrieUnabhaengig,
            Project project,
            Action<string> onLogging)
        {
            // Resets members first, then runs the base recalculation, and only then the geometry
            // check. This way the length condition is evaluated again on every recalculation.
            this.ResetMembers();
            base.ReCalcluation(bewertungsPunktzahlGeometrieUnabhaengig, project, onLogging);
            this.EingabeValidierung();
        }

        #region PrivateMethoden

        /// <summary>
        /// Both outputs stay null unless all four diameters are set. Otherwise each output is the
        /// mean of its max and min; for example, DAMax 60 and DAMin 40 give da 50.
        /// </summary>
        private void CalcMittelwerte_Da_Di(out double? da, out double? di)
        {
            da = null;
            di = null;

            if (!(this._daMax.HasValue
                  && this._daMin.HasValue
                  && this._diMax.HasValue
                  && this._diMin.HasValue))
                return;

            da = (this._daMax.Value + this._daMin.Value) / 2;
            di = (this._diMax.Value + this._diMin.Value) / 2;

            return;
        }
        #endregion
    }
}
