/*
 * Computes a cooling-time estimate for one geometry from its shape values and the process data of
 * a Project. The type of geometry is chosen by CreateGeometrieInstance from a type name.
 * Subclasses supply the shape values g1, g2, g3, m and the cooling-relevant contour thickness
 * through the virtual Calculate methods. ReCalcluation then runs the chain: shape values, the
 * K/C/Q factors from GetBasisGeometrieParameter, the temperature balance number, the factors KF1
 * to KF3 and finally the cooling time. Each step stores its result in a private field exposed
 * through a read-only property. Any missing input ends the chain early, leaving later fields
 * untouched.
 */
using Telvibex.EventLogging;
using Telvibex.PolCycleTime.Common.Domain.CycleTime;
using Newtonsoft.Json;
using PolCycleTime.Domain;
using PolCycleTime.Language.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telvibex.PolCycleTime.Common.Domain.Geometrien
{
	/// <summary>
	/// Base of all geometry types, with identity fields that are serialized and calculation results
	/// marked JsonIgnore. Parameters is also excluded from JSON. Results are written only by
	/// ReCalcluation and cleared by ResetMembers.
	/// </summary>
	public class GeometrieBase
    {
	    /// <summary>
	    /// Basic body shapes that select the coefficient formulas in GetBasisGeometrieParameter.
	    /// Undef makes ReCalcluation stop before any calculation.
	    /// </summary>
	    public enum ETypeOfBasisGeometrie
	    {
		    Undef,
		    Quader,
		    Zylinder,
		    Scheibe,
		    Hohlzylinder,
		    Kugel,
		    Hohlkugel
		}

        /// <summary>
        /// Group of a geometry. Formteil and the other groups take different branches for the
        /// demoulding temperature in ReCalcluation, and only Formteil can raise the thick-wall
        /// warning.
        /// </summary>
        public enum ETypeOfGeometrieGruppe
	    {
		    Undef,
		    Formteil,
		    Anguss
	    }

        /// <summary>
        /// Concrete geometry kinds with fixed numeric values, 1 to 6 and 100 to 120. Each member
        /// has a case in CreateGeometrieInstance.
        /// </summary>
        public enum ETypeOfGeometrie
        {
            KegelStangenVerteiler = 1,
            KanalVerteilerRund = 2,
            KanalVerteilerTrapezAbgerundet = 3,
            KanalVerteilerTrapez = 4,
            KanalVerteilerKreissegment = 5,
            SchirmPlattenSpaltVerteiler = 6,

            UnendlichePlatte = 100,
            GekruemmtePlatte = 101,
            HohlProfileKonstWanddicke = 102,
            Quader = 103,
            Keilstumpf = 104,
            Keil = 105,
            RundeckPrisma=106,
            SegmentPrisma=107,
            Zylinder = 108,
            Scheibe = 109,
            KegelStumpf = 110,
            KuebelPrisma = 111,
            Hohlzylinder = 112,
            HohlkegelStumpf = 113,
            Vollkugel = 114,
            KugelAehnlicherVollkoerper = 115,
            KugelKalotte = 116,
            Hohlkugel = 117,
            Rundring = 118,
            Flachring = 119,
            EllipsenPrisma = 120
        }

        protected string _userComment;
        protected string _name;
        protected string _beschreibung;

        /// <summary>
        /// Named input values of the geometry, keyed by parameter name. UpdateParameterValue
        /// overwrites or adds an entry, and Clone replaces the whole content.
        /// </summary>
        protected Dictionary<string, double?> _parameters =
            new Dictionary<string, double?>();

        protected string _infoGeometrieBedingung;
        protected ETypeOfGeometrieGruppe _typeOfGruppe;
        /// <summary>
        /// K, C and Q are filled by reference from GetBasisGeometrieParameter. G1 to G3 and M come
        /// from the subclass Calculate methods during ReCalcluation.
        /// </summary>
        private double _c;
        private double? _g1;
        private double? _g2;
        private double? _g3;
        private long _id;
        private double _k;
        private double? _kF11;
        private double? _kF12;
        private double? _kF2;
        private double? _kF3;
        private string _konfliktHinweis;

        /// <summary>
        /// Results of ReCalcluation. Each stays null, or keeps its prior value, when the chain
        /// returns before reaching it.
        /// </summary>
        private double? _kuehlzeit;
        private double? _kuehlzeitbestimmendeKonturDicke;
        private double? _m;
        private double? _mittlereEntformTemperaturAnguss;
        private double? _mittlereEntformTemperaturFormteil;
        private double _q;
        private double? _tempAusgleichsZahl;

        protected ETypeOfGeometrie _typeOfGeometrie;

	    public GeometrieBase()
	    {
	    }

	    /// <summary>
	    /// Stores the given designation as Beschreibung only. Type and group are left at their
	    /// defaults here.
	    /// </summary>
	    protected GeometrieBase(string bezeichnung)
        {
            _beschreibung = bezeichnung;
        }

        #region Properties

        public string Beschreibung
        {
            get { return _beschreibung; }
            set { _beschreibung = value; }
        }

        [JsonIgnore]
        public double C
        {
            get { return _c; }
        }

        [JsonIgnore]
        public double? G1
        {
            get { return _g1; }
        }

        [JsonIgnore]
        public double? G2
        {
            get { return _g2; }
        }

        [JsonIgnore]
        public double? G3
        {
            get { return _g3; }
        }

        /// <summary>
        /// Gruppe and TypeOfGruppe read and write the same field, so setting either one changes
        /// both.
        /// </summary>
        public ETypeOfGeometrieGruppe Gruppe
        {
            get { return _typeOfGruppe; }
            set { _typeOfGruppe = value; }
        }

        public long Id
        {
            get { return _id; }
            set { _id = value; }
        }

        [JsonIgnore]
        public string InfoGeometrieBedingung
        {
            get { return _infoGeometrieBedingung; }
        }

        [JsonIgnore]
        public double K
        {
            get { return _k; }
        }

        [JsonIgnore]
        public double? KF11
        {
            get { return _kF11; }
        }

        [JsonIgnore]
        public double? KF12
        {
            get { return _kF12; }
        }

        [JsonIgnore]
        public double? KF2
        {
            get { return _kF2; }
        }

        [JsonIgnore]
        public double? KF3
        {
            get { return _kF3; }
        }

        [JsonIgnore]
        public string KonfliktHinweis
        {
            get { return _konfliktHinweis; }
        }

        [JsonIgnore]
        public double? Kuehlzeit
        {
            get { return _kuehlzeit; }
        }

        [JsonIgnore]
        public double? KuehlzeitbestimmendeKonturDicke
        {
            get { return _kuehlzeitbestimmendeKonturDicke; }
        }

        [JsonIgnore]
        public double? M
        {
            get { return _m; }
        }

        [JsonIgnore]
        public double? MittlereEntformTemperaturAnguss
        {
            get { return _mittlereEntformTemperaturAnguss; }
        }

        [JsonIgnore]
        public double? MittlereEntformTemperaturFormteil
        {
            get { return _mittlereEntformTemperaturFormteil; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [JsonIgnore]
        public Dictionary<string, double?> Parameters
        {
            get { return _parameters; }
            set { _parameters = value; }
        }

        [JsonIgnore]
        public virtual string ParameterString
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Serialized, since it carries no JsonIgnore. Subclasses may override it to report a
        /// different unit.
        /// </summary>
        public virtual string ParameterUnit
        {
            get { return "mm"; }
        }

        [JsonIgnore]
        public double Q
        {
            get { return _q; }
        }

        [JsonIgnore]
        public double? TempAusgleichsZahl
        {
            get { return _tempAusgleichsZahl; }
        }

        public ETypeOfGeometrie TypeOfGeometrie
        {
            get { return _typeOfGeometrie; }
            set { _typeOfGeometrie = value; }
        }

        public ETypeOfGeometrieGruppe TypeOfGruppe
        {
            get { return _typeOfGruppe; }
            set { _typeOfGruppe = value; }
        }

        public string UserComment
        {
            get { return _userComment; }
            set { _userComment = value; }
        }

        [JsonIgnore]
        public string WarnHinweis { get; set; }

        #endregion

        #region Public metods

        /// <summary>
        /// Parses the name into ETypeOfGeometrie and builds the matching subclass with the
        /// designation. Enum.Parse is case-sensitive and throws for an unknown name. It also
        /// accepts numeric strings, so "108" yields a Zylinder.
        /// </summary>
        public static GeometrieBase CreateGeometrieInstance(string typeOfGeometrieAsString, string bezeichnung)
        {
            var typeOfGeometrie = (ETypeOfGeometrie)Enum.Parse(typeof(ETypeOfGeometrie), typeOfGeometrieAsString);

            switch (typeOfGeometrie)
            {
                case ETypeOfGeometrie.Flachring:
                    return new Flachring(bezeichnung);
                case ETypeOfGeometrie.Zylinder:
                    return new Zylinder(bezeichnung);
                case ETypeOfGeometrie.Vollkugel:
                    return new Vollkugel(bezeichnung);
                case ETypeOfGeometrie.SegmentPrisma:
                    return new SegmentPrisma(bezeichnung);
                case ETypeOfGeometrie.SchirmPlattenSpaltVerteiler:
                    return new SchirmPlattenSpaltVerteiler(bezeichnung);
                case ETypeOfGeometrie.Rundring:
                    return new Rundring(bezeichnung);
                case ETypeOfGeometrie.Scheibe:
                    return new Scheibe(bezeichnung);
                case ETypeOfGeometrie.RundeckPrisma:
                    return new RundeckPrisma(bezeichnung);
                case ETypeOfGeometrie.Quader:
                    return new Quader(bezeichnung);
                case ETypeOfGeometrie.KugelKalotte:
                    return new Kugelkalotte(bezeichnung);
                case ETypeOfGeometrie.KugelAehnlicherVollkoerper:
                    return new KugelAehnlicherVollkoerper(bezeichnung);
                case ETypeOfGeometrie.KuebelPrisma:
                    return new Kuebelprisma(bezeichnung);
                case ETypeOfGeometrie.Keil:
                    return new Keil(bezeichnung);
                case ETypeOfGeometrie.Keilstumpf:
                    return new Keilstumpf(bezeichnung);
                case ETypeOfGeometrie.KegelStumpf:
                    return new KegelStumpf(bezeichnung);
                case ETypeOfGeometrie.Hohlzylinder:
                    return new Hohlzylinder(bezeichnung);
                case ETypeOfGeometrie.UnendlichePlatte:
                    return new UnendlichePlatte(bezeichnung);
                case ETypeOfGeometrie.GekruemmtePlatte:
                    return new GekruemmtePlatte(bezeichnung);
                case ETypeOfGeometrie.EllipsenPrisma:
                    return new EllipsenPrisma(bezeichnung);
                case ETypeOfGeometrie.HohlkegelStumpf:
                    return new HohlkegelStumpf(bezeichnung);
                case ETypeOfGeometrie.Hohlkugel:
                    return new Hohlkugel(bezeichnung);
                case ETypeOfGeometrie.HohlProfileKonstWanddicke:
                    return new HohlProfilKonstWanddicke(bezeichnung);
                case ETypeOfGeometrie.KanalVerteilerRund:
                    return new KanalVerteilerRund(bezeichnung);
                case ETypeOfGeometrie.KegelStangenVerteiler:
                    return new KegelStangenVerteiler(bezeichnung);
                case ETypeOfGeometrie.KanalVerteilerTrapezAbgerundet:
                    return new KanalVerteilerTrapezKreisfoermig(bezeichnung);
                case ETypeOfGeometrie.KanalVerteilerTrapez:
                    return new KanalVerteilerTrapez(bezeichnung);
                case ETypeOfGeometrie.KanalVerteilerKreissegment:
                    return new KanalVerteilerKreisSegment(bezeichnung);
                // Reached only for a numeric string that matches no member. For example, "7"
                // parses to the value 7, which has no case.
                default:
                    throw (new Exception("Geometrie (noch) nicht berücksichtigt!"));
            }
        }

        /// <summary>
        /// Fills k, c and q for a basic shape and returns a status: -2 if any of g1, g2, g3 or m is
        /// null, even for shapes that do not use them; -1 if an exception occurs; 0 otherwise. For
        /// Undef it also returns 0 but leaves k, c and q unchanged.
        /// </summary>
        public static int GetBasisGeometrieParameter(ETypeOfBasisGeometrie typeOfBasisGeometrie, double? g1, double? g2,
            double? g3, double? m, ref double k, ref double c, ref double q)
        {
            if (g1 == null || g2 == null || g3 == null || m == null)
            {
                return -2;
            }

            try
            {
                switch (typeOfBasisGeometrie)
                {
                    // With g1 = g2 = 0 this gives k = 1.2337, c = 1.2732 and q = 1. Each unit of
                    // g1 + g2 multiplies k and c by their base again and adds 1 to q.
                    case ETypeOfBasisGeometrie.Quader:
                        k = 1.2337 * Math.Pow(1.2337, g1.Value + g2.Value);
                        c = 1.2732 * Math.Pow(1.2732, g1.Value + g2.Value);
                        q = 1 + g1.Value + g2.Value;
                        break;
                    case ETypeOfBasisGeometrie.Zylinder:
                        k = 1.4458 * Math.Pow(1.2337, g2.Value);
                        c = 1.6022 * Math.Pow(1.2732, g2.Value);
                        q = 1 + 0.4267 * g2.Value;
                        break;
                    case ETypeOfBasisGeometrie.Scheibe:
                        k = 1.2337 * Math.Pow(1.4458, g3.Value);
                        c = 1.2732 * Math.Pow(1.6022, g3.Value);
                        q = 1 + 2.3438 * g3.Value;
                        break;
                    // The bases of k and c are quadratics in m. For m = 1 and g2 = 0: k = 1.0086 +
                    // 0.2316 − 0.0065 = 1.2337, c = 0.0344 + 0.2258 + 1.013 = 1.2732, and q = 1.
                    // The exponent 1 + g2 raises both bases with g2.
                    case ETypeOfBasisGeometrie.Hohlzylinder:
                        k = Math.Pow(1.0086 + 0.2316 * m.Value - 0.0065 * Math.Pow(m.Value, 2), 1 + g2.Value);
                        c = Math.Pow(0.0344 * Math.Pow(m.Value, 2) + 0.2258 * m.Value + 1.013, 1 + g2.Value);
                        q = 1 + g2.Value *
                            (0.1983 * Math.Pow(m.Value, 2) - 1.1682 * m.Value + 1.9699);
                        break;
                    // Fixed values. With these, K·C = 3.2898, which is the divisor used later for
                    // the demoulding temperature.
                    case ETypeOfBasisGeometrie.Kugel:
                        k = 1.6449;
                        c = 2;
                        q = 1;
                        break;
                    case ETypeOfBasisGeometrie.Hohlkugel:
                        k = (1.0086 + 0.2316 * m.Value - 0.0065 * Math.Pow(m.Value, 2));
                        c = 0.0344 * Math.Pow(m.Value, 2) + 0.2258 * m.Value + 1.013;
                        q = 1;
                        break;
                }
                // A shape with no case still reaches this return, so a 0 result does not mean the
                // factors were set.
                return 0;
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// The base type reports that its parameters are not complete. Subclasses decide when they
        /// are.
        /// </summary>
        public virtual bool AlleParameterGesetzt()
        {
            return false;
        }

        /// <summary>
        /// The base versions return 0.0 rather than null. The null check in
        /// GetBasisGeometrieParameter therefore only fails when a subclass returns null.
        /// </summary>
        public virtual double? CalculateG1()
        {
            return 0.0;
        }

        public virtual double? CalculateG2()
        {
            return 0.0;
        }

        public virtual double? CalculateG3()
        {
            return 0.0;
        }

        public virtual double? CalculateKuehlzeitbestimmendeKonturDicke()
        {
            return 0.0;
        }

        public virtual double? CalculateM()
        {
            return 0.0;
        }

        /// <summary>
        /// Copies type, comment, description, name, parameters and group from the other geometry.
        /// Id and all calculated values are left as they are. The parameter dictionary keeps its
        /// own instance and gets new entries, so later changes to the source dictionary do not
        /// carry over.
        /// </summary>
        public virtual void Clone(GeometrieBase geometrie)
        {
            _typeOfGeometrie = geometrie.TypeOfGeometrie;
            _userComment = geometrie.UserComment;
            _beschreibung = geometrie.Beschreibung;
            _name = geometrie.Name;

            _parameters.Clear();
            foreach (var parameter in geometrie.Parameters)
            {
                _parameters.Add(parameter.Key, parameter.Value);
            }

            _typeOfGruppe = geometrie.TypeOfGruppe;
        }

        public virtual void EingabeValidierung()
            {
            // InfoGeometrieBedingung enthält bei der Basisklasse immer null
            _infoGeometrieBedingung = null;
            }

        /// <summary>
        /// Undef in the base makes ReCalcluation stop right after its input check. Subclasses
        /// return their basic shape here.
        /// </summary>
        public virtual ETypeOfBasisGeometrie GetTypeOfBasisGeometrie()
        {
            return ETypeOfBasisGeometrie.Undef;
        }

        /// <summary>
        /// Maps the contour thickness to a multiplier: below 1 gives 4, from 1 through 2 gives 2,
        /// above 2 gives 0. It clears WarnHinweis first, so an earlier warning does not survive a
        /// call.
        /// </summary>
        public int QuerschnittsDickenEinstufung(double kuehlzeitbestimmendeKonturDicke)
        {
            WarnHinweis = null;
            int multiplikator;

            if (kuehlzeitbestimmendeKonturDicke < 1)
            {
                multiplikator = 4;
            }
            else if (kuehlzeitbestimmendeKonturDicke >= 1 && kuehlzeitbestimmendeKonturDicke <= 2)
            {
                multiplikator = 2;
            }
            else
            {
                multiplikator = 0;
            }

            //Hinweis, falls Kühlzeit bestimmende Krnturdicke sehr Dick
            if (kuehlzeitbestimmendeKonturDicke > 4 && TypeOfGruppe == ETypeOfGeometrieGruppe.Formteil)
            {
                // Set for Formteil only, and only above 4. For example, a thickness of 5 returns 0
                // and sets this warning, while 3 returns 0 with no warning.
                WarnHinweis = Resources.LunkerbildungWahrscheinlich;
            }

            return multiplikator;
        }

        /// <summary>
        /// Runs the full cooling-time chain. It needs a project with no Konflikt result and with
        /// MasseTemperatur and Calc_MittlereWerkzeugKonturTemperatur set. It does not clear earlier
        /// outputs itself. Any exception stops the pass silently, and fields keep whatever was
        /// assigned before it. The onLogging callback is not used in this code.
        /// </summary>
        public virtual void ReCalcluation(int multiplikatorGeometrieUnabhaengig, Project project, Action<string> onLogging)
        {
            try
            {
                // Nur, wenn die allgemeine Konfliktprüfung (s. AlleParameterGültig() mit erfolgreichem Ergebnis abgeschlossen wurde
                // und die hier nachfolgend benötigten Parameter heran gezogen werden können, kann der Rest der Rechnung durchgeführt
                // werden!
                // Konfliktprüfung ergab keinen Konflikt und benötigter Formstoff-Parameter sowie WkzKonturTemperatur ist gesetzt?
                if (project.Ergebnisse.Any(m => m.TypeOfErgebnis == Ergebnis.ETypeOfErgebnis.Konflikt) == false &&
                    project.MasseTemperatur != null && project.Calc_MittlereWerkzeugKonturTemperatur != null)
                {
                }
                else
                {
                    // Stops before any field is written when the conflict check or the two
                    // temperatures rule out a calculation.
                    return;
                }

                // Undef, as returned by the base type, ends the pass with no values computed.
                var typeOfBasisGeometrie = GetTypeOfBasisGeometrie();
                if (typeOfBasisGeometrie == ETypeOfBasisGeometrie.Undef)
                {
                    return;
                }

                // The shape values must be computed before GetBasisGeometrieParameter, which reads
                // them. That call in turn must fill _k and _c before
                // CalcMittlereEntformTemperaturFuerFormteil divides by their product.
                _g1 = CalculateG1();
                _g2 = CalculateG2();
                _g3 = CalculateG3();
                _m = CalculateM();
                _kuehlzeitbestimmendeKonturDicke = CalculateKuehlzeitbestimmendeKonturDicke();

                EventLog.PublishIt(string.Format("{0}/{1}: g1", _typeOfGruppe, typeOfBasisGeometrie), _g1, GetType().Namespace);
                EventLog.PublishIt(string.Format("{0}/{1}: g2", _typeOfGruppe, typeOfBasisGeometrie), _g2, GetType().Namespace);
                EventLog.PublishIt(string.Format("{0}/{1}: g3", _typeOfGruppe, typeOfBasisGeometrie), _g3, GetType().Namespace);
                EventLog.PublishIt(string.Format("{0}/{1}: m", _typeOfGruppe, typeOfBasisGeometrie), _m, GetType().Namespace);
                EventLog.PublishIt(string.Format("{0}/{1}: kühlzeit-bestimmende Konturdicke", _typeOfGruppe, typeOfBasisGeometrie),  _kuehlzeitbestimmendeKonturDicke, GetType().Namespace);

                // Any non-zero status, such as -2 for a null shape value, ends the pass. K, C and
                // Q then keep their previous contents.
                if (GetBasisGeometrieParameter(typeOfBasisGeometrie, _g1, _g2, _g3, _m, ref _k, ref _c, ref _q) != 0)
                {
                    return;
                }

                // Temperatur-Ausgleichszahl
                _tempAusgleichsZahl = project.MasseTemperatur.Value - project.Calc_MittlereWerkzeugKonturTemperatur.Value;

                // At this point _tempAusgleichsZahl holds only the raw difference of melt and
                // contour temperature. For example, 240 − 40 = 200. It is divided by the
                // demoulding difference further down.
                if (_kuehlzeitbestimmendeKonturDicke == null)
                {
                    return;
                }

                // The larger of the caller's multiplier and the thickness-based one wins. For
                // example, a caller value of 2 and a thickness of 0.5 (multiplier 4) give 4.
                int multiplikator = Math.Max(multiplikatorGeometrieUnabhaengig,
                    QuerschnittsDickenEinstufung((double)_kuehlzeitbestimmendeKonturDicke));
                EventLog.PublishIt(string.Format("{0}/{1}: Multiplikator", _typeOfGruppe, typeOfBasisGeometrie), multiplikator, GetType().Namespace);

                // mittlere zulässige Entformtemperatur
                double? entformTempInFormteilMitte;
                double mittlereEntformTemperatur;
                // Formteil takes its demoulding temperature from the material and the multiplier.
                // Any other group uses the Anguss rule, which does not depend on the multiplier.
                if (_typeOfGruppe == ETypeOfGeometrieGruppe.Formteil)
                {
                    // Also returns the temperature in the part centre. It is non-null whenever the
                    // result is non-null, which the conflict branch below relies on.
                    _mittlereEntformTemperaturFormteil = CalcMittlereEntformTemperaturFuerFormteil(project, multiplikator,
                        project.Calc_MittlereWerkzeugKonturTemperatur.Value, out entformTempInFormteilMitte);

                    // Prüfung der maximal möglichen Werkzeugkonturtemperatur
                    if (_mittlereEntformTemperaturFormteil != null && _mittlereEntformTemperaturFormteil.Value <= project.Calc_MittlereWerkzeugKonturTemperatur.Value)
                    {
                        // The demoulding temperature is not above the contour temperature, so the
                        // calculation cannot continue. The hint reports the configured
                        // KonturTemperatur and the highest contour temperature computed from the
                        // centre value.
                        double maxWkzKonturTemp = GetMaximalMoeglicheWkzKonturTemperatur(project, entformTempInFormteilMitte.Value);
                        _konfliktHinweis =
                            string.Format(Resources.ErforderlicherAbkuehlungsgradNichtErreichbar, project.KonturTemperatur.Value,
                                maxWkzKonturTemp);
                        return;
                    }

                    // Continuing the earlier example with a demoulding temperature of 54 and a
                    // contour of 40 gives 200 / 14 ≈ 14.29. If the Formteil result is null, .Value
                    // throws and the catch ends the pass.
                    _tempAusgleichsZahl = _tempAusgleichsZahl /
                                         (_mittlereEntformTemperaturFormteil.Value - project.Calc_MittlereWerkzeugKonturTemperatur.Value);

                    mittlereEntformTemperatur = _mittlereEntformTemperaturFormteil.Value;
                    EventLog.PublishIt(string.Format("{0}/{1}: mittl. Entformtemperatur", _typeOfGruppe, typeOfBasisGeometrie), mittlereEntformTemperatur, GetType().Namespace);
                }
                else
                {
                    // A null result, for a structure none of the rules in
                    // CalcMittlereEntformTemperaturFuerAnguss cover, makes the next .Value throw.
                    // The pass then ends through the catch.
                    _mittlereEntformTemperaturAnguss = CalcMittlereEntformTemperaturFuerAnguss(project);
                    _tempAusgleichsZahl = _tempAusgleichsZahl /
                                         (_mittlereEntformTemperaturAnguss.Value - project.Calc_MittlereWerkzeugKonturTemperatur.Value);
                    mittlereEntformTemperatur = _mittlereEntformTemperaturAnguss.Value;
                    EventLog.PublishIt(string.Format("{0}/{1}: mittl. Entformtemperatur", _typeOfGruppe, typeOfBasisGeometrie),
                        mittlereEntformTemperatur, GetType().Namespace);
                }
                EventLog.PublishIt(string.Format("{0}/{1}: Temperatur-Ausgleichszahl", _typeOfGruppe, typeOfBasisGeometrie), _tempAusgleichsZahl, GetType().Namespace);

                // Faktoren der numerischen Lösung der Diffusionsgleichung mit konst. Temperatursprung an Kontur zur Zeit t0
                double lnTAustMasseDurchTMassePlusTWerkzeug = Math.Log(_tempAusgleichsZahl.Value, Math.E);
                // This value serves as the divisor term in KF11, KF12 and KF2.
                double lunkerVernachlGrenzwert = project.Calc_TemperaturLeitzahlDerSchmelze.Value;
                // KF11 grows with ln(temperature balance number) scaled by π·K. It is divided by
                // M, so M must be non-zero for a finite result.
                double kF11InklWurzel = (Math.PI * K * lnTAustMasseDurchTMassePlusTWerkzeug);
                double zw1 = kF11InklWurzel / M.Value;
                _kF11 = (Math.Sqrt(1 + Math.Pow(zw1, 2)) - 1) / (2 * Math.PI * Math.Pow(K, 2) * Q * lunkerVernachlGrenzwert);
                
                // KF12 uses the logarithm of the balance number divided by K. The larger of KF11
                // and KF12 becomes KF1.
                _kF12 = Math.Log(_tempAusgleichsZahl.Value / K, Math.E) / (2 * M.Value * Q * K * lunkerVernachlGrenzwert);

                EventLog.PublishIt(string.Format("{0}/{1}: KF11", _typeOfGruppe, typeOfBasisGeometrie), _kF11, GetType().Namespace);
                EventLog.PublishIt(string.Format("{0}/{1}: KF12", _typeOfGruppe, typeOfBasisGeometrie), _kF12, GetType().Namespace);

                double kf1 = Math.Max(_kF11.Value, _kF12.Value);

                // Frwarmeverdrängungs-Faktor
                _kF2 = 0;
                // KF2 stays 0 unless the polymer structure is one of these three. For those, it
                // uses the solidification temperature, which is raised by 10 when the moulding
                // compound contains a nucleating agent.
                if (project.RelatedDomainFormStoff.FormStoff.Polymere.PolymerStruktur == PolymerStruktur.TeilkristallineThermoplaste || project.RelatedDomainFormStoff.FormStoff.Polymere.PolymerStruktur == PolymerStruktur.Thermotrope || project.RelatedDomainFormStoff.FormStoff.Polymere.PolymerStruktur == PolymerStruktur.Elastoplaste)
                {
                    var spezifischeSchmelzwaermeleitFaehigkeitTeilkristallinerTPs = project.CalcSpezifischeSchmelzwaermeleitFaehigkeitTeilkristallinerTPs();
                    var formmasseMitNukleierungsmittel = project.FormmasseEnthaeltNukleierungsmittel.Value;
                    var erstarrungsTemperaturPlusNukleierungsmittel = GetErstarrungsTemperaturAbhaengigVonNukleierungsmittel(formmasseMitNukleierungsmittel, project.RelatedDomainFormStoff);
                    // The denominator combines 2·M times the gap between solidification and
                    // contour temperature with the melt's specific conductivity term. That term is
                    // the divisor value above spread over the gap between melt and demoulding
                    // temperature.
                    _kF2 = 1 / ((2 * M.Value * (erstarrungsTemperaturPlusNukleierungsmittel - project.Calc_MittlereWerkzeugKonturTemperatur.Value)) *
                                 (spezifischeSchmelzwaermeleitFaehigkeitTeilkristallinerTPs.Value +
                                  lunkerVernachlGrenzwert / (project.MasseTemperatur.Value - mittlereEntformTemperatur)));
                }

                var waermeEindringzahlSchmelze = project.Calc_WaermeEindringzahlSchmelze;

                // Druckübertragungs-Faktor
                // ist der Einspritzdruck bekannt?
                if (project.CalcGeschaetzterEinspritzdruck == null)
                {
                    // Without an estimated injection pressure the pass ends here. KF3 and the
                    // cooling time are then not written.
                    return;
                }

                // KF3 is the square of 0.74 times the pressure divided by M times the melt's heat
                // penetration number times the gap between melt and contour temperature.
                var zw3 = 0.74 * project.CalcGeschaetzterEinspritzdruck.Value;
                var zw4 = M.Value * waermeEindringzahlSchmelze.Value;
                var zw5 = project.MasseTemperatur.Value - project.Calc_MittlereWerkzeugKonturTemperatur.Value;
                _kF3 = Math.Pow(zw3/ (zw4 * zw5), 2);

                // Kühlzeit [s]
                EventLog.PublishIt(string.Format("{0}/{1}: KF1", _typeOfGruppe, typeOfBasisGeometrie), kf1, GetType().Namespace);
                EventLog.PublishIt(string.Format("{0}/{1}: KF2", _typeOfGruppe, typeOfBasisGeometrie), _kF2, GetType().Namespace);
                EventLog.PublishIt(string.Format("{0}/{1}: KF3", _typeOfGruppe, typeOfBasisGeometrie), _kF3, GetType().Namespace);
                // The cooling time is the sum of the three factors times the square of the contour
                // thickness. For example, factors summing to 2 with a thickness of 3 give 2 · 9 =
                // 18.
                _kuehlzeit = (1 * (kf1 + _kF2.Value + _kF3) * Math.Pow(_kuehlzeitbestimmendeKonturDicke.Value, 2));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Clears results and hints of a pass. G1 to G3, M, K, C, Q and the contour thickness are
        /// left as they are.
        /// </summary>
        public void ResetMembers()
        {
            _infoGeometrieBedingung = null;
            _konfliktHinweis = null;
            _kuehlzeit = null;
            _tempAusgleichsZahl = null;
            _kF11 = null;
            _kF12 = null;
            _kF2 = null;
            _kF3 = null;
            _mittlereEntformTemperaturFormteil = null;
            _mittlereEntformTemperaturAnguss = null;
            WarnHinweis = null;
        }
        #endregion

        #region Protected metods

        /// <summary>
        /// The indexer adds a missing name or overwrites an existing one, so repeated calls never
        /// throw for duplicates.
        /// </summary>
        protected void UpdateParameterValue(string paramName, double? value)
        {
            _parameters[paramName] = value;
        }

        /// <summary>
        /// Adds 10 to the material's solidification temperature when a nucleating agent is present.
        /// For example, 200 becomes 210.
        /// </summary>
        private static double GetErstarrungsTemperaturAbhaengigVonNukleierungsmittel(
            bool formmasseMitNukleierungsmittel, DmFormStoff formstoff)
        {
            return formstoff.GetStoffeigenschaftswertVon_De(@"ErstarrungsTemperatur").Value +
                   (formmasseMitNukleierungsmittel ? 10 : 0);
        }

        /// <summary>
        /// Picks the demoulding temperature for groups other than Formteil from the polymer
        /// structure and the sprue demoulding mode. Structures matched by none of the branches
        /// return null.
        /// </summary>
        private double? CalcMittlereEntformTemperaturFuerAnguss(Project project)
        {
            double entformTemp;
            if (project.RelatedDomainFormStoff.FormStoff.Polymere.PolymerStruktur == PolymerStruktur.AmorpheThermoplaste)
                // amorph
            {
                // Glass temperature, plus 10 when sprues and parts are demoulded separately. For
                // example, 100 becomes 110.
                entformTemp = project.RelatedDomainFormStoff.GetStoffeigenschaftswertVon_De(@"GlasTemperatur").Value;
                if (project.TypeOfAngussEntformung == Common.Domain.CycleTime.Project.ETypeOfAngussEntformung.AnguesseFormteileGetrennt)
                {
                    return entformTemp + 10;
                }
                return entformTemp;
            }

            // The structure is compared with the raw value 30. This branch uses the flow
            // temperature with the same +10 rule.
            if (project.RelatedDomainFormStoff.FormStoff.Polymere.PolymerStruktur == 30)
                // amorph verstärkt
            {
                entformTemp = project.RelatedDomainFormStoff.GetStoffeigenschaftswertVon_De(@"FliessTemperatur").Value;
                if (project.TypeOfAngussEntformung == Common.Domain.CycleTime.Project.ETypeOfAngussEntformung.AnguesseFormteileGetrennt)
                {
                    return entformTemp + 10;
                }
                return entformTemp;
            }

            if (project.RelatedDomainFormStoff.FormStoff.Polymere.PolymerStruktur == PolymerStruktur.TeilkristallineThermoplaste ||
                project.RelatedDomainFormStoff.FormStoff.Polymere.PolymerStruktur == PolymerStruktur.Thermotrope ||
                project.RelatedDomainFormStoff.FormStoff.Polymere.PolymerStruktur == PolymerStruktur.Elastoplaste // teilkristallin
                )
            {
                // Here the rule is reversed: separate demoulding keeps the melting temperature,
                // and joint demoulding subtracts 10.
                entformTemp = project.RelatedDomainFormStoff.GetStoffeigenschaftswertVon_De(@"SchmelzTemperatur").Value;
                if (project.TypeOfAngussEntformung == Common.Domain.CycleTime.Project.ETypeOfAngussEntformung.AnguesseFormteileGetrennt)
                {
                    return entformTemp;
                }
                return entformTemp - 10;
            }
            return null;
        }

        /// <summary>
        /// Derives the centre temperature from the material minus 10 × multiplier (scaled by 0.7
        /// for the amorphous branch). It then scales the gap to the contour temperature by 1/(K·C).
        /// </summary>
        private double? CalcMittlereEntformTemperaturFuerFormteil(Project project,
            int multiplikator, double mittlereKonturTemperatur, out double? entformTempInFormteilMitte)
        {
            // Stays null when no branch matches, which makes the method return null.
            entformTempInFormteilMitte = null;
            DmFormStoff myDmFormStoff = project.RelatedDomainFormStoff;

            // amorph?
            if (myDmFormStoff.FormStoff.Polymere.PolymerStruktur == PolymerStruktur.AmorpheThermoplaste)
            {
                double tGlas = myDmFormStoff.GetStoffeigenschaftswertVon_De(@"GlasTemperatur").Value;
                // For example, a glass temperature of 100 with multiplier 2 gives 100 − 14 = 86.
                double parameter = 0.7 * multiplikator * 10;
                entformTempInFormteilMitte = (tGlas - parameter);
            }
            // amorph, verstärkt?
            else if (myDmFormStoff.FormStoff.Polymere.PolymerStruktur == 30)
            {
                double fliessTemp = myDmFormStoff.GetStoffeigenschaftswertVon_De(@"FliessTemperatur").Value;
                double parameter = 1 * multiplikator * 10;
                entformTempInFormteilMitte = (fliessTemp - parameter);
            }
            // teil-kristallin?
            else if (myDmFormStoff.FormStoff.Polymere.PolymerStruktur == PolymerStruktur.TeilkristallineThermoplaste || myDmFormStoff.FormStoff.Polymere.PolymerStruktur == PolymerStruktur.Elastoplaste ||
                     myDmFormStoff.FormStoff.Polymere.PolymerStruktur == PolymerStruktur.Thermotrope)
            {
                double erstarrungsTemp;
                if (myDmFormStoff.FormStoff.Polymere.PolymerStruktur == PolymerStruktur.TeilkristallineThermoplaste ||
                    myDmFormStoff.FormStoff.Polymere.PolymerStruktur == PolymerStruktur.Elastoplaste)
                {
                    var formmasseMitNukleierungsmittel = project.FormmasseEnthaeltNukleierungsmittel.Value;
                    erstarrungsTemp = GetErstarrungsTemperaturAbhaengigVonNukleierungsmittel(
                        formmasseMitNukleierungsmittel, myDmFormStoff);
                }
                else
                {
                    erstarrungsTemp = myDmFormStoff.GetStoffeigenschaftswertVon_De(@"ErstarrungsTemperatur").Value;
                }

                double parameter = 1 * multiplikator * 10;
                entformTempInFormteilMitte = (erstarrungsTemp - parameter);
            }

            // aktuell noch nicht berechenbar; im UserInterface muss der User manuell die mittl. Entformtemperatur angeben!
            if (entformTempInFormteilMitte == null)
            {
                return null;
            }

            // Continuing the example with a contour of 40 and K·C = 3.2898, as for Kugel: (86 −
            // 40) / 3.2898 ≈ 13.98, so the result is about 53.98.
            var zw2 = (entformTempInFormteilMitte - mittlereKonturTemperatur) / (_k * _c);

            return zw2 + mittlereKonturTemperatur;
        }
        
        /// <summary>
        /// Computes (2T − r·(Tm − 2T)) / (2 + r), where T is the centre demoulding temperature, Tm
        /// the melt temperature and r the ratio of the melt and contour heat penetration numbers.
        /// </summary>
        private double GetMaximalMoeglicheWkzKonturTemperatur(Project project, double mittlereEntformTemperatur)
        {
            var left = 2 * mittlereEntformTemperatur;

            var right = (project.Calc_WaermeEindringzahlSchmelze.Value / project.Calc_WaermeEindringzahlWkzKontur.Value);

            // For example, T = 80, r = 1 and Tm = 240 give (160 − 80) / 3 ≈ 26.67.
            var nominator = (left - right * (project.MasseTemperatur.Value - 2 * mittlereEntformTemperatur));
            var denominator = (2 + right);
            var result = nominator / denominator;
            return result;
        }

        #endregion
    }
}
