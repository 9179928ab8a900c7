/*
 * Computes reduction factors, secant moduli and permissible strains and stresses for a material
 * loaded under one of five time profiles (zügig, statisch, intermittierend, schwellend,
 * wechselnd). Each calculation starts from the heat-deflection temperature.
 * CalcOrGetTemperaturUndDeformationsBeiwert turns it into a temperature coefficient and a
 * deformation coefficient. The deformation coefficient feeds the profile's
 * CalcOrGetReduktionsFaktorenZVA_* method. The modulus path multiplies E0 by the temperature,
 * static, dynamic and linearity factors; the strain path multiplies elongation by the toughness,
 * damage and static factors. The methods share no state, most entry points return null when a
 * required input is null, and intermediate values are published to EventLog.
 */
using System;

  
namespace Telvibex.Common.Logics
{
  /// <summary>
  /// Declares only static members and enums, so callers use it through the type name without
  /// creating instances.
  /// </summary>
  public abstract class Deformationskennwerte
  {

    /// <summary>
    /// ET Max, St. 12, S.18
    /// </summary>
    public static double Calc_Temperaturfaktor(double temperaturBeiwert, double temperatur)
    {
      // Temperatures below 23 are raised to 23, so the factor is 1 there and falls only above it:
      // coefficient 10 at 73° gives e^(-10·0.001·50) = e^-0.5 ≈ 0.607.
      if (temperatur < 23)
        temperatur = 23;
      return Math.Pow(Math.E, (-temperaturBeiwert) * 0.001 * (temperatur - 23));
    }

    /// <summary>
    /// Returns null for a missing hardness or a value outside the scale's accepted range, so
    /// callers must handle null as "cannot estimate".
    /// </summary>
    public static double? CalcE0ModulByShorehärte(bool isDShoreHärte, int? shoreHärteValue)
    {
      if (shoreHärteValue == null)
        return null;

      // D scale accepts 35 to 75 inclusive and grows exponentially, for example 50 gives 1.1^50 ≈
      // 117.4.
      if (isDShoreHärte)
      {
        if (shoreHärteValue < 35 || shoreHärteValue > 75)
          return null;
        return Math.Pow(1.1, shoreHärteValue.Value);
      }
      else
      {
        // The other scale accepts 0 to 90 inclusive; 50 gives (2.85·50 + 21) / (100 − 50) = 3.27,
        // and the denominator stays at 10 or more inside the range.
        if (shoreHärteValue < 0 || shoreHärteValue > 90)
          return null;
        return (2.85 * shoreHärteValue.Value + 21) / (100 - shoreHärteValue.Value);
      }
    }

    /// <summary>
    /// lastzeitbeiMinBelastungSec takes part only in the null check, and the temperature
    /// coefficient produced below does not enter the result.
    /// </summary>
    public static double? CalcLastKorrekturbeiwert(int? zykluszahl, int? zykluszeitSec, double? lastVerhältnis,
     int? lastzeitbeiMaxBelastungSec, int? lastzeitbeiMinBelastungSec, double? wärmeformbeständigkeitTemperatur)
    {
        if (wärmeformbeständigkeitTemperatur == null ||
        zykluszahl == null ||
        zykluszeitSec == null ||
        lastVerhältnis == null ||
        lastzeitbeiMaxBelastungSec == null ||
        lastzeitbeiMinBelastungSec == null)
            return null;
        

        // The heat-deflection temperature is truncated to int, so 99.7 is treated as 99.
        CalcOrGetTemperaturUndDeformationsBeiwert((int)wärmeformbeständigkeitTemperatur.Value, out double temperaturBeiwert, out double deformationsBeiwert);
        // start minus significantLoad equals log10(cycle time · cycle count / time at maximum
        // load), because the factor 100 cancels.
        double start = Math.Log(100.0 * zykluszeitSec.Value * zykluszahl.Value, 10);
        double significantLoad = Math.Log(100.0 * lastzeitbeiMaxBelastungSec.Value, 10);
        double vm_deformationMeanValue = 1 - 1 * lastVerhältnis.Value;

        // Casting 1 to double? makes the division floating point; int seconds alone would divide
        // as integers and give 0 whenever the load time is shorter than the cycle.
        double? deformationExpo_measTime = ((double?)(1) * lastzeitbeiMaxBelastungSec) / zykluszeitSec;
        double? normalised_deformationExpo_measTime = 1 - deformationExpo_measTime;
       // Example: 1000 cycles of 10 s, load ratio 0.2, 5 s at maximum load, temperature 100
       // (deformation coefficient 0.89): exponent 6 − 2.699 = 3.301, 0.89^3.301 ≈ 0.681, result
       // 0.8 · 0.5 · 0.319 ≈ 0.128.
       return (vm_deformationMeanValue * normalised_deformationExpo_measTime) * (1 - Math.Pow(deformationsBeiwert, start - significantLoad));
    }

    /// <summary>
    /// Uses the absolute strain, so a negative (compressive) strain gives the same factor as a
    /// tensile one; basis 0.9 with 2 % gives 0.81.
    /// </summary>
    public static double CalcLinearitaetsFaktor(double modulBasisWert, double maxBruchOderStreckgrenzDehnung) 
    {
      return Math.Pow(modulBasisWert, Math.Abs(maxBruchOderStreckgrenzDehnung));
    }

    /// <summary>
    /// The two log arguments and the denominator come from the caller, which lets the strain path
    /// and the modulus path feed different quantities into the same formula; the dynamic factor is
    /// fixed at 1.
    /// </summary>
    public static void CalcOrGetReduktionsFaktorenZVA_Intermittierend(double deformationsBeiwert, double schaedigungsFaktor_ArgumentLogarithmus, double statischerZeitfaktor_ArgumentLogarithmus,
      double statischerZeitfaktor_Nenner, out double schaedigungsFaktor, out double statischerZeitFaktor, out double dynamischerZeitFaktor)
    {
      // These zeros are overwritten below; every out value is set before return.
      schaedigungsFaktor = 0;
      statischerZeitFaktor = 0;
      dynamischerZeitFaktor = 0;

      // A denominator of 0 makes the static factor infinite.
      statischerZeitFaktor = Math.Pow(deformationsBeiwert, Math.Log(statischerZeitfaktor_ArgumentLogarithmus, 10)) / statischerZeitfaktor_Nenner;
      schaedigungsFaktor = Math.Pow(deformationsBeiwert, Math.Log(schaedigungsFaktor_ArgumentLogarithmus, 10));
      dynamischerZeitFaktor = 1;
    }

    /// <summary>
    /// Example with deformation coefficient 0.89, 10^6 cycles and frequency 10: damage 0.89^6 ≈
    /// 0.497, static 0.89^log10(2777.8) ≈ 0.670, dynamic 0.5 · 1.670 / 0.89^log10(360) ≈ 1.124.
    /// </summary>
    public static void CalcOrGetReduktionsFaktorenZVA_Schwellend(double deformationsBeiwert, int lastWechselZahl, double lastWechselFrequenz,
    out double schaedigungsFaktor, out double statischerZeitFaktor, out double dynamischerZeitFaktor)
    {
      schaedigungsFaktor = 0;
      statischerZeitFaktor = 0;
      dynamischerZeitFaktor = 0;

      schaedigungsFaktor = Math.Pow(deformationsBeiwert, Math.Log(lastWechselZahl, 10));
      // 36 · frequency is the divisor of the cycle count.
      var statischerZeitfaktor_Argument = (1.0 * lastWechselZahl) / (36 * lastWechselFrequenz);
      statischerZeitFaktor = Math.Pow(deformationsBeiwert, Math.Log(statischerZeitfaktor_Argument, 10));
      // The denominator uses the same 36 · frequency term as the static argument, so the dynamic
      // factor rises with the static factor.
      dynamischerZeitFaktor = 0.5 * (1 + statischerZeitFaktor) / (Math.Pow(deformationsBeiwert, Math.Log(36 * lastWechselFrequenz, 10)));
    }

    /// <summary>
    /// Unlike the schwellend case the static factor is fixed at 1, so only the damage factor and
    /// the dynamic factor vary.
    /// </summary>
    public static void CalcOrGetReduktionsFaktorenZVA_Wechselnd(double deformationsBeiwert, int lastWechselZahl, double lastWechselFrequenz,
     out double schaedigungsFaktor, out double statischerZeitFaktor, out double dynamischerZeitFaktor)
    {
      schaedigungsFaktor = 0;
      statischerZeitFaktor = 0;
      dynamischerZeitFaktor = 0;

      schaedigungsFaktor = Math.Pow(deformationsBeiwert, Math.Log(lastWechselZahl, 10));
      statischerZeitFaktor = 1;
      // Frequency 10 with coefficient 0.89 gives 0.5 / 0.89^2.556 ≈ 0.5 / 0.742 ≈ 0.673.
      dynamischerZeitFaktor = 0.5 / (Math.Pow(deformationsBeiwert, Math.Log(36 * lastWechselFrequenz, 10)));
    }

    /// <summary>
    /// MB-ZVA
    /// </summary>
    public static void CalcOrGetReduktionsFaktorenZVA_Statisch(double deformationsBeiwert, int gesamtbelastungsZeitStunden, 
     out double schaedigungsFaktor, out double statischerZeitFaktor, out double dynamischerZeitFaktor)
    {
      // Only the static factor depends on the inputs; damage and dynamic are both 1.
      schaedigungsFaktor = 0;
      statischerZeitFaktor = 0;
      dynamischerZeitFaktor = 0;

      // 1000 hours gives log10(100000) = 5, so with coefficient 0.89 the factor is 0.89^5 ≈ 0.558.
      // With 0 hours the logarithm is negative infinity, and a coefficient below 1 then gives
      // positive infinity.
      statischerZeitFaktor = Math.Pow(deformationsBeiwert, Math.Log((100.0 * gesamtbelastungsZeitStunden), 10));
      dynamischerZeitFaktor = 1;
      schaedigungsFaktor = 1;
    }

    /// <summary>
    /// Static and dynamic factors are always 1. The damage factor stays null unless a cycle count
    /// is given, so a caller that passes null must not read its Value.
    /// </summary>
    public static void CalcOrGetReduktionsFaktorenZVA_Zuegig(double deformationsBeiwert, long? lastZyklenzahl,
     out double? schaedigungsFaktor, out double statischerZeitFaktor, out double dynamischerZeitFaktor, string logContext = "")
    {
      schaedigungsFaktor = null;
      statischerZeitFaktor = 0;
      dynamischerZeitFaktor = 0;

      statischerZeitFaktor = 1;
      dynamischerZeitFaktor = 1;

      if (lastZyklenzahl != null)
      {
        schaedigungsFaktor = Math.Pow(deformationsBeiwert, Math.Log(lastZyklenzahl.Value, 10));
        // Publishes the damage factor here already, prefixed with the caller's logContext.
        Telvibex.EventLogging.EventLog.PublishIt(logContext + "Schädigungsfaktor", schaedigungsFaktor, typeof(Deformationskennwerte).Namespace);
      }
    }

    /// <summary>
    /// Splits the heat-deflection temperature into three bands. Above 200 both values are fixed.
    /// From 25 to 200 both are linear, so 100 gives 15 and 0.89 and 200 gives 5 and 0.95, which
    /// meets the upper band. Below 25 the values are 23 and 0.85, while 25 itself gives 22.5 and
    /// 0.845.
    /// </summary>
    public static void CalcOrGetTemperaturUndDeformationsBeiwert(int waermeFormbestaendigkeitsTemp, out double temperaturBeiwert, out double deformationsBeiwert)
    {
      if (waermeFormbestaendigkeitsTemp > 200)
      {
        temperaturBeiwert = 5;
        deformationsBeiwert = 0.95;
      }
      else if (waermeFormbestaendigkeitsTemp >= 25)
      {
        temperaturBeiwert = -0.1 * waermeFormbestaendigkeitsTemp + 25;
        deformationsBeiwert = 0.0006 * waermeFormbestaendigkeitsTemp + 0.83;
      }
      else
      {
        temperaturBeiwert = 23;
        deformationsBeiwert = 0.85;
      }
    }

    /// <summary>
    /// The int modulus is promoted to double, so the product does not overflow as an int; any
    /// factor of 0 makes the modulus 0.
    /// </summary>
    public static double CalcSekantenModul(int e0Modul, double temperaturFaktor, double statischerZeitFaktor, double dynamischerZeitFaktor, double linearitaetsFaktor)
    {
      double result = e0Modul *
        temperaturFaktor * statischerZeitFaktor * dynamischerZeitFaktor * linearitaetsFaktor;
      return result;
    }

    /// <summary>
    /// Selects the basis value in GetModulBasisWert that CalcLinearitaetsFaktor raises to the
    /// strain.
    /// </summary>
    public enum ETypeOfDeformationsModul
    {
      SekantenModul_ZugDruck,
      SekantenModul_BiegungTorisionScherung,
      TangentenModul
    }

    /// <summary>
    /// Keeps the unit of the elongation input, so a percent value gives a percent result; 4 % · 0.6
    /// · 0.497 · 0.670 ≈ 0.80 %.
    /// </summary>
    public static double CalcZulaessigeDehnung(double bruchOderStreckDehnungProzent,
    double zaehigkeitsfaktor, double schaedigungsFaktor, double statischerZeitfaktor)
    {
      return bruchOderStreckDehnungProzent * zaehigkeitsfaktor * schaedigungsFaktor * statischerZeitfaktor;
    }

    public static double CalcZulaessigeSpannung_Zug(double zulaessigeDehnungProzent, double sekantenModulZugDruck)
    {
      // Divides by 100 because the strain is in percent: 0.8 % with a modulus of 2000 gives 16.
      return zulaessigeDehnungProzent * sekantenModulZugDruck / 100;
    }

    public static double CalcZulaessigeSpannung_Biegeung(double zulaessigeZugSpannung, double sekantenModulBiegungTorsionScherung, double sekantenModulZugDruck)
    {
      // Scales the tensile stress by the ratio of the two secant moduli; a tensile modulus of 0
      // gives infinity or NaN.
      return zulaessigeZugSpannung * sekantenModulBiegungTorsionScherung / sekantenModulZugDruck;
    }

    public static double CalcZulaessigeSpannung_TorsionsScherung(double zulaessigeBiegeSpannung, double querkontraktionsZahl)
    {
      // A Poisson ratio of 0.35 gives the bending stress divided by 1.35.
      return zulaessigeBiegeSpannung / (1 + querkontraktionsZahl);
    }

    public static double CalcZulaessigeStauchung(double zulaessigeDehnung, double querkontraktionsZahl)
    {
      // With a Poisson ratio of 0.35 the permissible compression is 2 / 1.35 ≈ 1.48 times the
      // permissible strain.
      return 2 * zulaessigeDehnung / (1 + querkontraktionsZahl);
    }

    public static double? CalcZulässigeDehnungProzent_ZVA_Intermittierend(
      ETypeOfDeformationsTyp? typeOfDeformationsTyp,
      double? bruchOderStreckDehnungProzent, int? wärmeformBeständigkeitsTemp, double? lastKorrekturBeiwert,
      int? lastwechselZahl, int? zykluszeit, string logContext = "")
    {
      // Any missing input gives null before any value is computed or logged.
      if (typeOfDeformationsTyp == null ||
      bruchOderStreckDehnungProzent == null ||
      wärmeformBeständigkeitsTemp == null ||
      lastwechselZahl == null ||
      zykluszeit == null ||
      lastKorrekturBeiwert == null)
        return null;

      // Only the deformation coefficient is used on this path; the temperature coefficient is not
      // logged or used here.
      CalcOrGetTemperaturUndDeformationsBeiwert(wärmeformBeständigkeitsTemp.Value, out var temperaturBeiwert, out var deformationsBeiwert);
      Telvibex.EventLogging.EventLog.PublishIt(logContext + "Deformations-Beiwert", deformationsBeiwert, typeof(Deformationskennwerte).Namespace);

      // The damage log argument is the cycle count, the static log argument is 100 · count · cycle
      // time, and the denominator is 1 minus the load correction. Starting the product with 100.0
      // makes it double before the two ints meet, so large counts do not overflow int. A
      // correction of 1 makes the denominator 0.
      CalcOrGetReduktionsFaktorenZVA_Intermittierend(deformationsBeiwert, lastwechselZahl.Value, 100.0 * lastwechselZahl.Value * zykluszeit.Value, 1 - lastKorrekturBeiwert.Value,
      out var schaedigungsFaktor, out var statischerZeitfaktor, out var dynamischerZeitFaktor);
      Telvibex.EventLogging.EventLog.PublishIt(logContext + "Schädigungsfaktor", schaedigungsFaktor, typeof(Deformationskennwerte).Namespace);
      Telvibex.EventLogging.EventLog.PublishIt(logContext + "statischer Zeitfaktor", statischerZeitfaktor, typeof(Deformationskennwerte).Namespace);

      // Step(2): Zähigkeitsfaktor
      double zaehigkeitsfaktor = GetZaehigkeitsfaktor(typeOfDeformationsTyp.Value);
      // This label starts with a space, unlike the other labels in this method.
      Telvibex.EventLogging.EventLog.PublishIt(logContext + " Zähigkeitsfaktor", zaehigkeitsfaktor, typeof(Deformationskennwerte).Namespace);

      //Step(3)
      var zulaessigeDehnung = CalcZulaessigeDehnung(bruchOderStreckDehnungProzent.Value, zaehigkeitsfaktor,
        schaedigungsFaktor, statischerZeitfaktor);
      Telvibex.EventLogging.EventLog.PublishIt(logContext + "zul. Dehnung [%]", zulaessigeDehnung, typeof(Deformationskennwerte).Namespace);
      // Returned in percent, since the elongation input is in percent and the other factors have
      // no unit.
      return zulaessigeDehnung;
    }

    public static double? CalcZulässigeDehnungProzent_ZVA_Schwellend(
    ETypeOfDeformationsTyp? typeOfDeformationsTyp, double? bruchOderStreckDehnungProzent,
    int? wärmeformBeständigkeitsTemp, int? lastwechselZahl, double? lastwechselFrequenz, string logContext = "")
    {
      // The same pattern as the intermittierend path, with the reduction factors taken from the
      // cycle count and frequency.
      if (typeOfDeformationsTyp == null ||
      bruchOderStreckDehnungProzent == null ||
      wärmeformBeständigkeitsTemp == null ||
      lastwechselZahl == null ||
      lastwechselFrequenz == null)
        return null;

      CalcOrGetTemperaturUndDeformationsBeiwert(wärmeformBeständigkeitsTemp.Value, out var temperaturBeiwert, out var deformationsBeiwert);
      Telvibex.EventLogging.EventLog.PublishIt(logContext + "Deformations-Beiwert", deformationsBeiwert, typeof(Deformationskennwerte).Namespace);

      // The dynamic factor is produced but does not enter the permissible strain.
      CalcOrGetReduktionsFaktorenZVA_Schwellend(deformationsBeiwert, lastwechselZahl.Value, lastwechselFrequenz.Value,
        out var schaedigungsFaktor, out var statischerZeitfaktor, out var dynamischerZeitFaktor);
      Telvibex.EventLogging.EventLog.PublishIt(logContext + "Schädigungsfaktor", schaedigungsFaktor, typeof(Deformationskennwerte).Namespace);
      Telvibex.EventLogging.EventLog.PublishIt(logContext + "statischer Zeitfaktor", statischerZeitfaktor, typeof(Deformationskennwerte).Namespace);

      // Step(2): Zähigkeitsfaktor
      double zaehigkeitsfaktor = GetZaehigkeitsfaktor(typeOfDeformationsTyp.Value);
      Telvibex.EventLogging.EventLog.PublishIt(logContext + " Zähigkeitsfaktor", zaehigkeitsfaktor, typeof(Deformationskennwerte).Namespace);

      //Step(3)
      var zulaessigeDehnung = CalcZulaessigeDehnung(bruchOderStreckDehnungProzent.Value, zaehigkeitsfaktor,
          schaedigungsFaktor, statischerZeitfaktor);
      Telvibex.EventLogging.EventLog.PublishIt(logContext + "zul. Dehnung [%]", zulaessigeDehnung, typeof(Deformationskennwerte).Namespace);
      // With the example factors from the schwellend calculation and type B toughness 0.6, 4 %
      // elongation gives about 0.80 %.
      return zulaessigeDehnung;
    }

    public static double? CalcZulässigeDehnungProzent_ZVA_Wechselnd(ETypeOfDeformationsTyp? typeOfDeformationsTyp,
    double? bruchOderStreckDehnungProzent, int? wärmeformBeständigkeitsTemp,
    int? lastwechselZahl, double? lastwechselFrequenz, string logContext = "")
    {
      // Missing frequency or cycle count returns null even though the static factor is fixed at 1
      // on this path.
      if (typeOfDeformationsTyp == null ||
      bruchOderStreckDehnungProzent == null ||
      wärmeformBeständigkeitsTemp == null ||
      lastwechselZahl == null ||
      lastwechselFrequenz == null)
        return null;

      CalcOrGetTemperaturUndDeformationsBeiwert(wärmeformBeständigkeitsTemp.Value, out var temperaturBeiwert, out var deformationsBeiwert);
      Telvibex.EventLogging.EventLog.PublishIt(logContext + "Deformations-Beiwert", deformationsBeiwert, typeof(Deformationskennwerte).Namespace);

      // The static factor returned here is always 1, so the result is elongation · toughness ·
      // damage.
      CalcOrGetReduktionsFaktorenZVA_Wechselnd(deformationsBeiwert,
        lastwechselZahl.Value, lastwechselFrequenz.Value,
        out var schaedigungsFaktor, out var statischerZeitfaktor, out var dynamischerZeitFaktor);
      Telvibex.EventLogging.EventLog.PublishIt(logContext + "Schädigungsfaktor", schaedigungsFaktor, typeof(Deformationskennwerte).Namespace);
      Telvibex.EventLogging.EventLog.PublishIt(logContext + "statischer Zeitfaktor", statischerZeitfaktor, typeof(Deformationskennwerte).Namespace);

      // Step(2): Zähigkeitsfaktor
      double zaehigkeitsfaktor = GetZaehigkeitsfaktor(typeOfDeformationsTyp.Value);
      Telvibex.EventLogging.EventLog.PublishIt(logContext + " Zähigkeitsfaktor", zaehigkeitsfaktor, typeof(Deformationskennwerte).Namespace);

      //Step(3)
      var zulaessigeDehnung = CalcZulaessigeDehnung(bruchOderStreckDehnungProzent.Value, zaehigkeitsfaktor,
        schaedigungsFaktor, statischerZeitfaktor);
      Telvibex.EventLogging.EventLog.PublishIt(logContext + "zul. Dehnung [%]", zulaessigeDehnung, typeof(Deformationskennwerte).Namespace);
      // Example: 4 % elongation, type A (0.5), coefficient 0.89 and 10^6 cycles give 4 · 0.5 ·
      // 0.497 ≈ 0.99 %.
      return zulaessigeDehnung;
    }

    public static double? CalcZulässigeDehnungProzent_ZVA_Zügig(
    ETypeOfDeformationsTyp? typeOfDeformationsTyp, double? bruchOderStreckDehnungProzent,
    int? wärmeformBeständigkeitsTemp, int? lastwechselZahl, string logContext = "")
    {
      // The cycle count is required here; passing it guarantees the damage factor is set.
      if (typeOfDeformationsTyp == null ||
      bruchOderStreckDehnungProzent == null ||
      wärmeformBeständigkeitsTemp == null ||
      lastwechselZahl == null)
        return null;

      CalcOrGetTemperaturUndDeformationsBeiwert(wärmeformBeständigkeitsTemp.Value, out var temperaturBeiwert, out var deformationsBeiwert);
      Telvibex.EventLogging.EventLog.PublishIt(logContext + "Deformations-Beiwert", deformationsBeiwert, typeof(Deformationskennwerte).Namespace);

      // The int cycle count converts implicitly to long?, and the helper publishes the damage
      // factor as well, so it appears twice in the log.
      CalcOrGetReduktionsFaktorenZVA_Zuegig(deformationsBeiwert, lastwechselZahl.Value,
        out var schaedigungsFaktor, out var statischerZeitfaktor, out var dynamischerZeitFaktor, logContext);
      Telvibex.EventLogging.EventLog.PublishIt(logContext + "Schädigungsfaktor", schaedigungsFaktor, typeof(Deformationskennwerte).Namespace);
      Telvibex.EventLogging.EventLog.PublishIt(logContext + "statischer Zeitfaktor", statischerZeitfaktor, typeof(Deformationskennwerte).Namespace);

      // Step(2): Zähigkeitsfaktor
      double zaehigkeitsfaktor = GetZaehigkeitsfaktor(typeOfDeformationsTyp.Value);
      Telvibex.EventLogging.EventLog.PublishIt(logContext + " Zähigkeitsfaktor", zaehigkeitsfaktor, typeof(Deformationskennwerte).Namespace);

      //Step(3)
      var zulaessigeDehnung = CalcZulaessigeDehnung(bruchOderStreckDehnungProzent.Value, zaehigkeitsfaktor,
          schaedigungsFaktor.Value, statischerZeitfaktor);
      Telvibex.EventLogging.EventLog.PublishIt(logContext + "zul. Dehnung [%]", zulaessigeDehnung, typeof(Deformationskennwerte).Namespace);
      return zulaessigeDehnung;
    }

    /// <summary>
    /// Estimates a secant or tangent modulus for intermittent loading. The caller supplies the log
    /// arguments and the denominator directly instead of cycle data. typeOfDeformationsModul is not
    /// nullable, so it is not part of the null check.
    /// </summary>
    public static double? EModulBerechnung_Abschätzung_ZVA_Intermittierend(
    int? e0Modul, int? wärmeformbeständigkeitsTemperatur, double? maximaleDehnungProzent, double? anwendungsTemperatur,
    double? statischerZeitfaktor_ArgumentLogarithmus, double? statischerZeitfaktor_Nenner,
    ETypeOfDeformationsModul typeOfDeformationsModul, double? schädigungsFaktor_ArgumentLogarithmus, string logContext = "")
    {
      if (e0Modul == null ||
      wärmeformbeständigkeitsTemperatur == null ||
      maximaleDehnungProzent == null ||
      anwendungsTemperatur == null ||
      statischerZeitfaktor_ArgumentLogarithmus == null ||
      statischerZeitfaktor_Nenner == null ||
      schädigungsFaktor_ArgumentLogarithmus == null)
        return null;

      var finalLogContext = "[Intermitt]";
      // The caller's logContext only decides whether a dot is appended to the fixed bracket tag;
      // its text is not part of the prefix.
      finalLogContext = (string.IsNullOrWhiteSpace(logContext)) ? finalLogContext : finalLogContext + ".";

      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "statischer Zeitfaktor: Argument von Log(x)", statischerZeitfaktor_ArgumentLogarithmus, typeof(Deformationskennwerte).Namespace);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "statischer Zeitfaktor: Nenner", statischerZeitfaktor_Nenner, typeof(Deformationskennwerte).Namespace);

      CalcOrGetTemperaturUndDeformationsBeiwert(wärmeformbeständigkeitsTemperatur.Value, out var temperaturBeiwert, out var deformationsBeiwert);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Temperatur-Beiwert", temperaturBeiwert, typeof(Deformationskennwerte).Namespace);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Deformations-Beiwert", deformationsBeiwert, typeof(Deformationskennwerte).Namespace);

      CalcOrGetReduktionsFaktorenZVA_Intermittierend(deformationsBeiwert, schädigungsFaktor_ArgumentLogarithmus.Value, statischerZeitfaktor_ArgumentLogarithmus.Value, statischerZeitfaktor_Nenner.Value,
        out var schaedigungsFaktor, out var statischerZeitFaktor, out var dynamischerZeitFaktor);

      // The temperature factor uses the application temperature, not the heat-deflection
      // temperature that produced the coefficient.
      var temperaturFaktor = Calc_Temperaturfaktor(temperaturBeiwert, anwendungsTemperatur.Value);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "statischer Zeitfaktor", statischerZeitFaktor, typeof(Deformationskennwerte).Namespace);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "dynamischer Zeitfaktor", dynamischerZeitFaktor, typeof(Deformationskennwerte).Namespace);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Schädigungsfaktor: ", schaedigungsFaktor, typeof(Deformationskennwerte).Namespace);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Temperaturfaktor", temperaturFaktor, typeof(Deformationskennwerte).Namespace);

      // Throws NotImplementedException for any value outside the three declared members.
      var modulBasisWert = GetModulBasisWert(typeOfDeformationsModul);

      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Modul-Basiswert", modulBasisWert, typeof(Deformationskennwerte).Namespace);

      var linearitaetsFaktor = CalcLinearitaetsFaktor(modulBasisWert, maximaleDehnungProzent.Value);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Linearitätsfaktor", linearitaetsFaktor, typeof(Deformationskennwerte).Namespace);

      // All five factors multiply, so an infinite or zero static factor carries straight into the
      // modulus.
      var sekantenModul = CalcSekantenModul(e0Modul.Value, temperaturFaktor,
       statischerZeitFaktor, dynamischerZeitFaktor, linearitaetsFaktor);

      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Sekanten-Modul", sekantenModul, typeof(Deformationskennwerte).Namespace);
      return sekantenModul;
    }

    /// <summary>
    /// Example: E0 2000, heat-deflection temperature 100 (coefficients 15 and 0.89), application
    /// temperature 60, tension/compression at 1 %, 10^6 cycles at frequency 10 gives 2000 · 0.574 ·
    /// 0.670 · 1.124 · 0.9 ≈ 778.
    /// </summary>
    public static double? EModulBerechnung_Abschätzung_ZVA_Schwellend(
    int? e0Modul, int? wärmeformbeständigkeitsTemperatur, double? maximaleDehnungProzent, double? anwendungsTemperatur,
     ETypeOfDeformationsModul typeOfDeformationsModul, int? lastwechselZahl,
     double? lastwechselFrequenz, string logContext = "")
    {
      if (e0Modul == null ||
      wärmeformbeständigkeitsTemperatur == null ||
      maximaleDehnungProzent == null ||
      anwendungsTemperatur == null ||
      lastwechselZahl == null ||
      lastwechselFrequenz == null)
        return null;

      var finalLogContext = "[schwellend]";
      // As in the intermittierend method, logContext only controls the trailing dot.
      finalLogContext = (string.IsNullOrWhiteSpace(logContext)) ? finalLogContext : finalLogContext + ".";

      CalcOrGetTemperaturUndDeformationsBeiwert(wärmeformbeständigkeitsTemperatur.Value, out var temperaturBeiwert, out var deformationsBeiwert);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Temperatur-Beiwert", temperaturBeiwert, typeof(Deformationskennwerte).Namespace);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Deformations-Beiwert", deformationsBeiwert, typeof(Deformationskennwerte).Namespace);

      // The damage factor is computed and logged but does not enter the modulus.
      CalcOrGetReduktionsFaktorenZVA_Schwellend(deformationsBeiwert, lastwechselZahl.Value, lastwechselFrequenz.Value,
         out var schaedigungsFaktor, out var statischerZeitFaktor, out var dynamischerZeitFaktor);

      var temperaturFaktor = Calc_Temperaturfaktor(temperaturBeiwert, anwendungsTemperatur.Value);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "statischer Zeitfaktor", statischerZeitFaktor, typeof(Deformationskennwerte).Namespace);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "dynamischer Zeitfaktor", dynamischerZeitFaktor, typeof(Deformationskennwerte).Namespace);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Schädigungsfaktor: ", schaedigungsFaktor, typeof(Deformationskennwerte).Namespace);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Temperaturfaktor", temperaturFaktor, typeof(Deformationskennwerte).Namespace);

      var modulBasisWert = GetModulBasisWert(typeOfDeformationsModul);

      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Modul-Basiswert", modulBasisWert, typeof(Deformationskennwerte).Namespace);

      var linearitaetsFaktor = CalcLinearitaetsFaktor(modulBasisWert, maximaleDehnungProzent.Value);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Linearitätsfaktor", linearitaetsFaktor, typeof(Deformationskennwerte).Namespace);

      var sekantenModul = CalcSekantenModul(e0Modul.Value, temperaturFaktor,
      statischerZeitFaktor, dynamischerZeitFaktor, linearitaetsFaktor);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Sekanten-Modul", sekantenModul, typeof(Deformationskennwerte).Namespace);
      return sekantenModul;
    }

    /// <summary>
    /// The same steps as the schwellend method; here the static factor is 1, so only the dynamic
    /// factor reflects frequency.
    /// </summary>
    public static double? EModulBerechnung_Abschätzung_ZVA_Wechselnd(
    int? e0Modul, int? wärmeformbeständigkeitsTemperatur, double? maximaleDehnungProzent, double? anwendungsTemperatur,
    ETypeOfDeformationsModul typeOfDeformationsModul, int? lastwechselZahl,
     double? lastwechselFrequenz, string logContext = "")
    {
      if (e0Modul == null ||
      wärmeformbeständigkeitsTemperatur == null ||
      maximaleDehnungProzent == null ||
      anwendungsTemperatur == null ||
      lastwechselZahl == null ||
      lastwechselFrequenz == null)
        return null;

      var finalLogContext = "[wechselnd]";
      finalLogContext = (string.IsNullOrWhiteSpace(logContext)) ? finalLogContext : finalLogContext + ".";

      CalcOrGetTemperaturUndDeformationsBeiwert(wärmeformbeständigkeitsTemperatur.Value, out var temperaturBeiwert, out var deformationsBeiwert);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Temperatur-Beiwert", temperaturBeiwert, typeof(Deformationskennwerte).Namespace);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Deformations-Beiwert", deformationsBeiwert, typeof(Deformationskennwerte).Namespace);

      // With coefficient 0.89 and frequency 10 the dynamic factor is about 0.673, which lowers the
      // modulus.
      CalcOrGetReduktionsFaktorenZVA_Wechselnd(deformationsBeiwert, lastwechselZahl.Value, lastwechselFrequenz.Value,
            out var schaedigungsFaktor, out var statischerZeitFaktor, out var dynamischerZeitFaktor);
      var temperaturFaktor = Calc_Temperaturfaktor(temperaturBeiwert, anwendungsTemperatur.Value);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "statischer Zeitfaktor", statischerZeitFaktor, typeof(Deformationskennwerte).Namespace);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "dynamischer Zeitfaktor", dynamischerZeitFaktor, typeof(Deformationskennwerte).Namespace);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Schädigungsfaktor: ", schaedigungsFaktor, typeof(Deformationskennwerte).Namespace);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Temperaturfaktor", temperaturFaktor, typeof(Deformationskennwerte).Namespace);

      var modulBasisWert = GetModulBasisWert(typeOfDeformationsModul);

      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Modul-Basiswert", modulBasisWert, typeof(Deformationskennwerte).Namespace);

      var linearitaetsFaktor = CalcLinearitaetsFaktor(modulBasisWert, maximaleDehnungProzent.Value);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Linearitätsfaktor", linearitaetsFaktor, typeof(Deformationskennwerte).Namespace);

      var sekantenModul = CalcSekantenModul(e0Modul.Value, temperaturFaktor,
      statischerZeitFaktor, dynamischerZeitFaktor, linearitaetsFaktor);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Sekanten-Modul", sekantenModul, typeof(Deformationskennwerte).Namespace);
      return sekantenModul;
    }

    /// <summary>
    /// Takes no logContext, so its log prefix is always the fixed tag.
    /// </summary>
    public static double? EModulBerechnung_Abschätzung_ZVA_Statisch(
    int? e0Modul, int? wärmeformbeständigkeitsTemperatur, double? maximaleDehnungProzent, double? anwendungsTemperatur,
    int? anwendungszeitStunden, ETypeOfDeformationsModul typeOfDeformationsModul)
    {
      if (e0Modul == null || wärmeformbeständigkeitsTemperatur == null || maximaleDehnungProzent == null || anwendungsTemperatur == null ||
      anwendungszeitStunden == null)
        return null;

      var finalLogContext = "[Statisch]";

      CalcOrGetTemperaturUndDeformationsBeiwert(wärmeformbeständigkeitsTemperatur.Value, out var temperaturBeiwert, out var deformationsBeiwert);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Temperatur-Beiwert", temperaturBeiwert, typeof(Deformationskennwerte).Namespace);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Deformations-Beiwert", deformationsBeiwert, typeof(Deformationskennwerte).Namespace);

      // The application hours set the static factor; damage and dynamic are 1, so the damage
      // factor is not logged.
      CalcOrGetReduktionsFaktorenZVA_Statisch(deformationsBeiwert, anwendungszeitStunden.Value,
            out var schaedigungsFaktor, out var statischerZeitFaktor, out var dynamischerZeitFaktor);
      var temperaturFaktor = Calc_Temperaturfaktor(temperaturBeiwert, anwendungsTemperatur.Value);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "statischer Zeitfaktor", statischerZeitFaktor, typeof(Deformationskennwerte).Namespace);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "dynamischer Zeitfaktor", dynamischerZeitFaktor, typeof(Deformationskennwerte).Namespace);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Temperaturfaktor", temperaturFaktor, typeof(Deformationskennwerte).Namespace);

      var modulBasisWert = GetModulBasisWert(typeOfDeformationsModul);

      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Modul-Basiswert", modulBasisWert, typeof(Deformationskennwerte).Namespace);

      var linearitaetsFaktor = CalcLinearitaetsFaktor(modulBasisWert, maximaleDehnungProzent.Value);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Linearitätsfaktor", linearitaetsFaktor, typeof(Deformationskennwerte).Namespace);

      var sekantenModul = CalcSekantenModul(e0Modul.Value, temperaturFaktor,
       statischerZeitFaktor, dynamischerZeitFaktor, linearitaetsFaktor);

      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Sekanten-Modul", sekantenModul, typeof(Deformationskennwerte).Namespace);
      return sekantenModul;
    }

    /// <summary>
    /// Needs no time or cycle input, because the zügig profile fixes the static and dynamic factors
    /// at 1.
    /// </summary>
    public static double? EModulBerechnung_Abschätzung_ZVA_Zügig(
    int? e0Modul, int? wärmeformbeständigkeitsTemperatur, double? maximaleDehnungProzent, double? anwendungsTemperatur,
    ETypeOfDeformationsModul typeOfDeformationsModul)
    {
      if (e0Modul == null || wärmeformbeständigkeitsTemperatur == null ||
      maximaleDehnungProzent == null ||
      anwendungsTemperatur == null)
        return null;

      var finalLogContext = "[Zügig]";
        CalcOrGetTemperaturUndDeformationsBeiwert(wärmeformbeständigkeitsTemperatur.Value, out var temperaturBeiwert, out var deformationsBeiwert);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Temperatur-Beiwert", temperaturBeiwert, typeof(Deformationskennwerte).Namespace);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Deformations-Beiwert", deformationsBeiwert, typeof(Deformationskennwerte).Namespace);

      // Passing null leaves the damage factor null, which is neither used nor logged here; the
      // modulus reduces to E0 · temperature factor · linearity factor.
      CalcOrGetReduktionsFaktorenZVA_Zuegig(deformationsBeiwert, null,
        out var schaedigungsFaktor, out var statischerZeitFaktor, out var dynamischerZeitFaktor);

      var temperaturFaktor = Calc_Temperaturfaktor(temperaturBeiwert, anwendungsTemperatur.Value);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "statischer Zeitfaktor", statischerZeitFaktor, typeof(Deformationskennwerte).Namespace);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "dynamischer Zeitfaktor", dynamischerZeitFaktor, typeof(Deformationskennwerte).Namespace);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Temperaturfaktor", temperaturFaktor, typeof(Deformationskennwerte).Namespace);
      var modulBasisWert = GetModulBasisWert(typeOfDeformationsModul);

      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Modul-Basiswert", modulBasisWert, typeof(Deformationskennwerte).Namespace);

      var linearitaetsFaktor = CalcLinearitaetsFaktor(modulBasisWert, maximaleDehnungProzent.Value);
      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Linearitätsfaktor", linearitaetsFaktor, typeof(Deformationskennwerte).Namespace);

      var sekantenModul = CalcSekantenModul(e0Modul.Value, temperaturFaktor,
      statischerZeitFaktor, dynamischerZeitFaktor, linearitaetsFaktor);

      Telvibex.EventLogging.EventLog.PublishIt(finalLogContext, "Sekanten-Modul", sekantenModul, typeof(Deformationskennwerte).Namespace);
      return sekantenModul;
    }

    /// <summary>
    /// Bands are inclusive at 3300, 2000, 1200 and 300, so 2000 gives 0.05 and 1200 gives 0.1. A
    /// null modulus is treated as 0 and, like any value below 300, returns null.
    /// </summary>
    public static double? GetDaempfungsfaktorKunststoffe(int? eModul)
    {
      if ((eModul ?? 0) > 3300)
        return 0.03;
      if ((eModul ?? 0) <= 3300 && (eModul ?? 0) >= 2000)
        return 0.05;
      if ((eModul ?? 0) < 2000 && (eModul ?? 0) >= 1200)
        return 0.1;
      if ((eModul ?? 0) < 1200 && (eModul ?? 0) >= 300)
        return 0.15;
      return null;
    }

    /// <summary>
    /// Tension/compression 0.9, bending/torsion/shear 0.93, tangent 0.78; any other value throws.
    /// </summary>
    public static double GetModulBasisWert(ETypeOfDeformationsModul typeOfDeformationsModul)
    {
      switch (typeOfDeformationsModul)
      {
        case ETypeOfDeformationsModul.SekantenModul_ZugDruck:
          return 0.9;
        case ETypeOfDeformationsModul.SekantenModul_BiegungTorisionScherung:
          return 0.93;
        case ETypeOfDeformationsModul.TangentenModul:
          return 0.78;
      }
      throw new NotImplementedException();
    }

    /// <summary>
    /// A null modulus returns null. The bands match GetDaempfungsfaktorKunststoffe, and below 300
    /// the method returns 0.5 only when the flag allows it, otherwise null.
    /// </summary>
    public static double? GetQuerkontrationsZahlKunststoffe(int? eModul, bool eModulWerteKleiner300Zulässig)
    {
      if (eModul == null)
        return null;
      if ((eModul ?? 0) > 3300)
        return 0.3;
      if ((eModul ?? 0) <= 3300 && (eModul ?? 0) >= 2000)
        return 0.35;
      if ((eModul ?? 0) < 2000 && (eModul ?? 0) >= 1200)
        return 0.4;
      if ((eModul ?? 0) < 1200 && (eModul ?? 0) >= 300)
        return 0.45;
      if (eModulWerteKleiner300Zulässig && (eModul ?? 0) < 300)
        return 0.5;
      return null;
    }

    /// <summary>
    /// The explicit values fix the underlying number of each member, so reordering or renaming
    /// members keeps those numbers.
    /// </summary>
    public enum ETypeOfZeitverlaufsArt
    {
      zuegig = 0,
      statisch = 1,
      intermittierend = 2,
      schingendSchwellend = 3,
      schwingendWechselnd = 4
    }

    /// <summary>
    /// Uses the values 10 and 20 rather than 0 and 1.
    /// </summary>
    public enum ETypeOfVerformung
    {
      Dehnung = 10,
      Stauchung = 20,
    }

    /// <summary>
    /// Each member picks a toughness factor in GetZaehigkeitsfaktor and a correction value in
    /// Korrekturbeiwert.
    /// </summary>
    public enum ETypeOfDeformationsTyp
    {
      A,
      B,
      C,
      D
    }

    /// <summary>
    /// The factor rises by 0.1 from A (0.5) to D (0.8); any value outside the four members throws.
    /// </summary>
    public static double GetZaehigkeitsfaktor(ETypeOfDeformationsTyp typeOfDeformationsTyp)
    {
      switch (typeOfDeformationsTyp)
      {
        case ETypeOfDeformationsTyp.A:
          return 0.5;
        case ETypeOfDeformationsTyp.B:
          return 0.6;
        case ETypeOfDeformationsTyp.C:
          return 0.7;
        case ETypeOfDeformationsTyp.D:
          return 0.8;
      }
      throw new NotImplementedException();
    }

    /// <summary>
    /// Falls by 0.05 from A (0.85) to D (0.7), the opposite direction to the toughness factor; the
    /// return type is nullable but each declared member returns a value, and other values throw.
    /// </summary>
    public static double? Korrekturbeiwert(ETypeOfDeformationsTyp typeOfDeformationsTyp)
    {
      switch (typeOfDeformationsTyp)
      {
        case ETypeOfDeformationsTyp.A:
          return 0.85;
        case ETypeOfDeformationsTyp.B:
          return 0.8;
        case ETypeOfDeformationsTyp.C:
          return 0.75;
        case ETypeOfDeformationsTyp.D:
          return 0.7;
      }
      throw new NotImplementedException();
    }

    /// <summary>
    /// Unlike the other strain methods this one logs nothing, and its parameter order starts with
    /// the elongation.
    /// </summary>
    public static double? CalcZulässigeDehnungProzent_ZVA_Statisch(
    double? bruchOderStreckgrenzDehnung,
    ETypeOfDeformationsTyp? typeOfDeformationsTyp, double? wärmeformbeständigkeitsTemperaturHDTA, int? anwendungsZeitStunden)
    {
      if (wärmeformbeständigkeitsTemperaturHDTA == null || anwendungsZeitStunden == null ||
      bruchOderStreckgrenzDehnung == null ||
      typeOfDeformationsTyp == null)
        return null;

      // The double temperature is truncated to int, so 99.7 is treated as 99.
      CalcOrGetTemperaturUndDeformationsBeiwert((int)wärmeformbeständigkeitsTemperaturHDTA.Value, out var temperaturBeiwert, out var deformationsBeiwert);

      CalcOrGetReduktionsFaktorenZVA_Statisch(deformationsBeiwert, anwendungsZeitStunden.Value,
       out var schaedigungsFaktor, out var statischerZeitfaktor, out var dynamischerZeitFaktor);

      var zaehigkeitsfaktor = GetZaehigkeitsfaktor(typeOfDeformationsTyp.Value);

      // The damage factor is 1 on this path, so the result is elongation · toughness · static
      // factor; 4 % · 0.6 · 0.558 ≈ 1.34 % for 1000 hours at coefficient 0.89.
      return CalcZulaessigeDehnung(bruchOderStreckgrenzDehnung.Value, zaehigkeitsfaktor,
        schaedigungsFaktor, statischerZeitfaktor);
    }
  }
}
