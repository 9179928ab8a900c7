/*
 * Models a hollow cylinder given directly by its outer diameter da, inner diameter di and length
 * l. GetTypeOfBasisGeometrie classifies it by the ratio da/di as Quader, Zylinder or Hohlzylinder,
 * and that class selects the formulas for the cooling thickness, M, G1 and G2. G1 and G2
 * additionally scale by l. EingabeValidierung checks that l is at least twice the cooling
 * thickness, and ReCalcluation runs that check after resetting members and running the base
 * recalculation.
 */
using System;
using Telvibex.PolCycleTime.Common.Domain.CycleTime;
using PolCycleTime.Language.Properties;

namespace Telvibex.PolCycleTime.Common.Domain.Geometrien
{
    public class Hohlzylinder : GeometrieBase
    {
        #region member
        /// <summary>
        /// Außendurchmesser
        /// </summary>
        protected double? _da;

        /// <summary>
        /// Innendurchmesser
        /// </summary>
        protected double? _di;

        /// <summary>
        /// Länge
        /// </summary>
        protected double? _l;

        #endregion

        #region Konstruktor

        /// <summary>
        /// Registers the keys da, di and l with null values. The property setters update the
        /// parameter collection under these same keys.
        /// </summary>
        public Hohlzylinder(string bezeichnung)
            : base(bezeichnung)
        {
            this._typeOfGruppe = GeometrieBase.ETypeOfGeometrieGruppe.Formteil;
            this._typeOfGeometrie = GeometrieBase.ETypeOfGeometrie.Hohlzylinder;
            this._parameters.Add("da", null);
            this._parameters.Add("di", null);
            this._parameters.Add("l", null);
        }
        #endregion

        #region Properties

        public double? da
        {
            get { return _da; }
            set { _da = value; UpdateParameterValue("da", value); }
        }
        public double? di
        {
            get { return _di; }
            set { _di = value; UpdateParameterValue("di", value); }
        }
        public double? l
        {
            get { return _l; }
            set { _l = value; UpdateParameterValue("l", value); }
        }

        /// <summary>
        /// Renders da, di and l in that order with at most one decimal, for example "da=100; di=20;
        /// l=200". Unset values stay empty.
        /// </summary>
        public override String ParameterString
        {
            get
            {
                return (this._da.HasValue ? "da=" + this._da.Value.ToString("0.#") : "da=") + "; "
                       + (this._di.HasValue ? "di=" + this._di.Value.ToString("0.#") : "di=") + "; "
                       + (this._l.HasValue ? "l=" + this._l.Value.ToString("0.#") : "l=");
            }
        }
        #endregion

        public override bool AlleParameterGesetzt()
        {
            return this._da.HasValue
                && this._di.HasValue
                && this._l.HasValue;
        }

        #region ProtectedMethoden

        /// <summary>
        /// Only the Quader class gives a nonzero G1, namely (2 * thickness / l) squared. Example:
        /// da 25 and di 20 (25 &lt; 30) give thickness 1.25, and with l 50 this yields (2.5/50)^2 =
        /// 0.0025.
        /// </summary>
        public override double? CalculateG1()
        {
            GeometrieBase.ETypeOfBasisGeometrie typeOfBasisGeometrie = this.GetTypeOfBasisGeometrie();
            double? dicke = this.CalculateKuehlzeitbestimmendeKonturDicke();
            // Guards on the thickness, the base body type and the length. The Quader and cylinder cases
            // read _l.Value, which throws if l is not set.
            if (!(dicke.HasValue && typeOfBasisGeometrie != ETypeOfBasisGeometrie.Undef && this._l.HasValue))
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
        /// Zylinder and Hohlzylinder get (2 * thickness / l) squared, while Quader gets 0. Example:
        /// da 100, di 20 and l 200 give thickness ≈ 24.14 and G2 ≈ (48.28/200)^2 ≈ 0.058.
        /// </summary>
        public override double? CalculateG2()
        {
            GeometrieBase.ETypeOfBasisGeometrie typeOfBasisGeometrie = this.GetTypeOfBasisGeometrie();
            double? dicke = this.CalculateKuehlzeitbestimmendeKonturDicke();
            // Uses the same guard as CalculateG1.
            if (!(dicke.HasValue && typeOfBasisGeometrie != ETypeOfBasisGeometrie.Undef && this._l.HasValue))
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
        /// The Undef guard is what makes the .Value reads below valid, because every other class
        /// implies that da and di are both set. Thickness is (da - di)/4 for Quader, da/2 for
        /// Zylinder and (da + di)/8 * ln(da/di) for Hohlzylinder.
        /// </summary>
        public override double? CalculateKuehlzeitbestimmendeKonturDicke()
        {
            GeometrieBase.ETypeOfBasisGeometrie typeOfBasisGeometrie = this.GetTypeOfBasisGeometrie();
            if (typeOfBasisGeometrie == GeometrieBase.ETypeOfBasisGeometrie.Undef)
                return null;

            switch (typeOfBasisGeometrie)
            {
                case GeometrieBase.ETypeOfBasisGeometrie.Quader:
                    return (this._da.Value - this._di.Value) / 4; ;
                case GeometrieBase.ETypeOfBasisGeometrie.Zylinder:
                    return this._da.Value / 2;
                case ETypeOfBasisGeometrie.Hohlzylinder:
                    // Example: da 100 and di 20 give 120/8 * ln 5 ≈ 15 * 1.609 ≈ 24.14.
                    return (this._da.Value + this._di.Value) / 8 * System.Math.Log(this._da.Value / this._di.Value);
                default:
                    throw new Exception("Basis-Geometrie nicht berücksichtigt!");
            }
        }

        /// <summary>
        /// M is 1 for Quader and 2 for Zylinder. For Hohlzylinder it is 4 * thickness / (da - di),
        /// so da 100 and di 20 give 4 * 24.14 / 80 ≈ 1.21.
        /// </summary>
        public override double? CalculateM()
        {
            GeometrieBase.ETypeOfBasisGeometrie typeOfBasisGeometrie = this.GetTypeOfBasisGeometrie();
            double? dicke = this.CalculateKuehlzeitbestimmendeKonturDicke();
            if (!dicke.HasValue || typeOfBasisGeometrie == ETypeOfBasisGeometrie.Undef)
                return null;

            switch (typeOfBasisGeometrie)
            {
                case GeometrieBase.ETypeOfBasisGeometrie.Quader:
                    return 1.0;
                case GeometrieBase.ETypeOfBasisGeometrie.Zylinder:
                    return 2.0;
                case ETypeOfBasisGeometrie.Hohlzylinder:
                    return 4 * dicke.Value / (this._da.Value - this._di.Value);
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

            // Twice the thickness is the minimum length. With thickness 24.14, any l below 48.28
            // writes HohlzylinderBedingung, formatted with 48.28, into the geometry info.
            sKuehl = 2 * sKuehl;

            if (!(this._l.Value >= sKuehl))
                this._infoGeometrieBedingung = string.Format(Resources.HohlzylinderBedingung, sKuehl.Value);
        }

        /// <summary>
        /// Es wird für das Objekt bestimmt, welche Basis-Geometrie berücksichtigt werden muss. Daraus ergeben sich die Berechnungsgrundlagen.
        /// </summary>
        public override GeometrieBase.ETypeOfBasisGeometrie GetTypeOfBasisGeometrie()
        {
            if (!(this._da.HasValue && this._di.HasValue))
                return ETypeOfBasisGeometrie.Undef;

            // da < 1.5 * di is Quader, da > 50 * di is Zylinder, and everything else is
            // Hohlzylinder. Examples: da 25 and di 20 give Quader, da 100 and di 1 give Zylinder,
            // and da 100 and di 20 give Hohlzylinder.
            if (this._da.Value < 1.5 * this._di.Value)
                return ETypeOfBasisGeometrie.Quader;

            if (this._da.Value > 50 * this._di.Value)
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
            // Resets members, runs the base recalculation, and then runs the geometry checks
            // again, so the length condition is evaluated on each recalculation.
            this.ResetMembers();
            base.ReCalcluation(bewertungsPunktzahlGeometrieUnabhaengig, project, onLogging);
            this.EingabeValidierung();
        }
    }
}
