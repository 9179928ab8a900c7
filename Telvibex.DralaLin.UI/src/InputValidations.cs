/*
 * Static checks of a Variante, one per input section, used to decide whether that section is
 * complete and in range. A missing required value gives false with no message. A value out of
 * range gives false together with a localized resource message naming the problem. Most checks
 * come as a pair: the overload with an out string does the work, and the Action overload wraps it
 * and passes the message on.
 */
using System;
using static Telvibex.DralaLin.Definitions.Enums;
using Telvibex.DralaLin.Domain;

namespace Telvibex.DralaLin.UI
{
  public abstract class InputValidations
  {
    #region Static computeds

    /// <summary>
    /// Valid only when a Variante exists and its name is not blank.
    /// </summary>
    public static bool IsValid_Allgemeines(Variante variante)
    {
      return variante != null && !string.IsNullOrWhiteSpace(variante.Name);
    }

    /// <summary>
    /// Both the manufacturing process type and the tolerance requirement type must be chosen.
    /// </summary>
    public static bool IsValid_Fertigungsverfahren(Variante variante)
    {
      if (variante == null || !variante.TypeOfFertigungsverfahren.HasValue
        || !variante.TypeOfFertigungsToleranzanforderung.HasValue) return false;

      return true;
    }

    /// <summary>
    /// The callback runs on every call. It receives null when the check passes or when only a
    /// required value is missing.
    /// </summary>
    public static bool IsValid_Kosten(Variante variante, Action<string> onFailed)
    {
      bool valid = IsValid_Kosten(variante, out string failedInfo);
      onFailed?.Invoke(failedInfo);
      return valid;
    }

    /// <summary>
    /// The range checks run in a fixed order, and only the first one that fails sets the message.
    /// </summary>
    public static bool IsValid_Kosten(Variante variante, out string failedInfo)
    {
      failedInfo = null;

      // The helper checks the rate fields that the selected machine hourly rate mode needs.
      if (variante != null && variante.TypeOfMaschinenBedienung.HasValue
                           && variante.PersonenProMaschine_MaschinenProPerson.HasValue
                           && InputsValidDependsOnTypeOfMaschinenstundenSatz(variante)
                           && variante.MaterialverlustZuschlag.HasValue
                           && variante.MaterialVerrechnungPreisEuroProKg.HasValue
                           && variante.QualitaetsSicherungZuschlagsSatz.HasValue
        )
      {
        // In Berechnung mode the helper asks for no rate fields, so the machine rate data object
        // is required here instead. When that object is present, it must also pass its own IsValid
        // in any mode.
        if (variante.TypeOfMaschinenstundensatz == ETypeOfMaschinenstundensatz.Berechnung && variante.StundensatzMaschineData == null)
        {
          return false;
        }

        if (variante.StundensatzMaschineData != null && !variante.StundensatzMaschineData.IsValid())
        {
          return false;
        }

        // The upper bound on this shared field depends on the operating type. It is above 0 and at
        // most 10 for MehrmaschinenBedienung, and at most 20 otherwise, so a value of 15 passes
        // only for the other types.
        if (variante.TypeOfMaschinenBedienung == ETypeOfMaschinenBedienung.MehrmaschinenBedienung)
        {
          if (variante.PersonenProMaschine_MaschinenProPerson <= 0 || variante.PersonenProMaschine_MaschinenProPerson > 10)
          {
            failedInfo = Language.Properties.Resources.CheckInputs_AnzhalPersonenProMaschine;
            return false;
          }
        }
        else
        {
          if (variante.PersonenProMaschine_MaschinenProPerson <= 0 || variante.PersonenProMaschine_MaschinenProPerson > 20)
          {
            failedInfo = Language.Properties.Resources.CheckInputs_AnzahlMaschinenProPersonen;
            return false;
          }
        }


        // A null factor makes both lifted comparisons false and passes this check. The factor is
        // required only in Stundensatz_1 mode.
        if (variante.GemeinkostenZuschlagsFaktorArbeitszeitKosten <= 0 || variante.GemeinkostenZuschlagsFaktorArbeitszeitKosten > 20)
        {
          failedInfo = Language.Properties.Resources.CheckInputs_GemeinkostenZuschlagsfaktor;
          return false;
        }


        // The gate waste surcharge is checked only when a gate type is chosen, and it must then be
        // above 0.
        if (variante.TypeOfAngussAnschnitt.HasValue && variante.AngussAbfallZuschlag <= 0)
        {
          failedInfo = Language.Properties.Resources.CheckInputs_AngussAbfall;
          return false;
        }

        if (variante.MaterialverlustZuschlag > 25)
        {
          failedInfo = Language.Properties.Resources.CheckInputs_MaterialVerlustzuschlag;
          return false;
        }

        // The price must be above 0 and at most 500, so 500 passes and 500.01 fails.
        if (variante.MaterialVerrechnungPreisEuroProKg is <= 0 or > 500)
        {
          failedInfo = Language.Properties.Resources.CheckInputs_MaterialPreis;
          return false;
        }

        // Accepted range is 0 to 100 inclusive.
        if (variante.QualitaetsSicherungZuschlagsSatz is > 100 or < 0)
        {
          failedInfo = Language.Properties.Resources.CheckInputs_QsZuschlag;
          return false;
        }

        return true;
      }

      return false;
    }

    public static bool IsValid_MaschinenlaufzeitZykluszeit(Variante variante, Action<string> onFailed)
    {
      bool valid = IsValid_MaschinenlaufzeitZykluszeit(variante, out string failedInfo);
      onFailed?.Invoke(failedInfo);
      return valid;
    }

    public static bool IsValid_MaschinenlaufzeitZykluszeit(Variante variante, out string failedInfo)
    {
      failedInfo = null;

      // These four values are required. If any is unset, the result is false with no message.
      if (variante == null || !variante.TypeOfSchichtSystem.HasValue
                           || !variante.KalendarischVerfuegbareMaschinenlaufzeitProJahr.HasValue
                           || !variante.StillstandzeitenProzent.HasValue || !variante.Zykluszeit.HasValue)
        return false;


      // Accepted range is 1000 to 8500 inclusive, so 999 and 8501 both fail.
      if (variante.KalendarischVerfuegbareMaschinenlaufzeitProJahr is > 8500 or < 1000)
      {
        failedInfo = Language.Properties.Resources.CheckInputs_VerfügbareMaschLaufzeit;
        return false;
      }

      if (variante.StillstandzeitenProzent > 50)
      {
        failedInfo = Language.Properties.Resources.CheckInputs_Stillstandszeiten;
        return false;
      }

      // The cycle time must be above 0 and at most 7200.
      if (variante.Zykluszeit <= 0 || variante.Zykluszeit > 7200)
      {
        failedInfo = Language.Properties.Resources.CheckInputs_Zykluszeit;
        return false;
      }

      return true;
    }

    public static bool IsValid_StueckzahlenAusschussLosfertigung(Variante variante, out string failedInfo)
    {
      failedInfo = null;

      // Each step is chained with &&, so once valid is false the later steps never touch a null
      // Variante.
      bool valid = variante != null;
      valid = valid && variante.JahresStueckzahlenAreValid();
      valid = valid && variante.ProzentAusschuss.HasValue;

      if (valid && variante.ProzentAusschuss > 50)
      {
        failedInfo = Language.Properties.Resources.CheckInputs_Ausschuss;
        valid = false;
      }

      // With lot-size manufacturing, three more values are required. Because of the else-if, only
      // the first rate above 50 gets a message.
      if (valid && variante.LosGroessenFertigung)
      {
        valid = variante.RuestzeitUmstellungFertLose.HasValue;
        valid = valid && variante.SelbstkostenRentabilitaetsrate.HasValue;
        valid = valid && variante.KalkulatorischerJahreszinssatz.HasValue;

        if (valid && variante.SelbstkostenRentabilitaetsrate > 50)
        {
          failedInfo = Language.Properties.Resources.CheckInputs_SelbstKostenRentabRate;
          valid = false;
        }
        else if (valid && variante.KalkulatorischerJahreszinssatz > 50)
        {
          failedInfo = Language.Properties.Resources.CheckInputs_KalkJahresZinssatz;
          valid = false;
        }
      }

      return valid;
    }

    public static bool IsValid_StueckzahlenAusschussLosfertigung(Variante variante, Action<string> onFailed)
    {
      bool valid = IsValid_StueckzahlenAusschussLosfertigung(variante, out var failedInfo);
      onFailed?.Invoke(failedInfo);
      return valid;
    }

    public static bool IsValid_Verschleiss(Variante variante, Action<string> onFailed)
    {
      bool valid = IsValid_Verschleiss(variante, out string failedInfo);
      onFailed?.Invoke(failedInfo);
      return valid;
    }

    public static bool IsValid_Verschleiss(Variante variante, out string failedInfo)
    {
      failedInfo = null;

      // Requires a pressure value, a press or injection pressure range, the hardness state, the
      // wear count, the Mohs scratch hardness (unless the polymer has no solid additives), the
      // surface finish and the part count. The part count must also be above 0.
      bool valid = variante != null;
      valid = valid && variante.GetTypeOfDruckWert().HasValue;

      valid = valid && (variante.TypeOfPressdruckBereich.HasValue || variante.TypeOfEinspritzdruckBereich.HasValue);
      valid = valid && variante.TypeOfHaerteZustandWkzKonturteile.HasValue;
      valid = valid && variante.VerschleissStandzahl.HasValue;
      valid = valid && (variante.PolymerOhneFesteZusatzstoffe || variante.TypeOfRitzhaerteNachMohs.HasValue);
      valid = valid && variante.TypeOfKonturOberflaechenBeschaffenheit.HasValue;
      valid = valid && variante.StueckzahlFuerWkzAbschreibung.HasValue;

      if (valid && variante.StueckzahlFuerWkzAbschreibung <= 0)
      {
        failedInfo = Language.Properties.Resources.CheckInputs_StueckFuerAbschreibung;
        valid = false;
      }

      return valid;
    }

    public static bool IsValid_WerkzeugFachzahlen(Variante variante, out string info)
    {
      info = null;

      bool valid = variante != null;
      valid = valid && variante.TechnischeFachzahlFuerCalculation.HasValue;
      valid = valid && variante.GetTypeOfWerkzeug().HasValue;
      valid = valid && variante.Werkzeug != null;
      // When the tool's own InputsValid fails, the message it sets stays in info.
      valid = valid && variante.Werkzeug.InputsValid(out info);

      // A single tool skips the cavity check. For any other tool, the cavity count used for
      // calculation must not exceed the technically possible maximum, so a maximum of 8 with 12
      // requested fails.
      if (valid && !(variante.Werkzeug is Domain.Werkzeug.EinfachWerkzeug))
      {
        valid = variante.Werkzeug.TechnischMoeglicheMaximalFachzahl >= variante.TechnischeFachzahlFuerCalculation;

        if (!valid)
        {
          info = Language.Properties.Resources.CheckInputs_Fachzahlen;
        }
      }

      return valid;
    }

    public static bool IsValid_WerkzeugFachzahlen(Variante variante, Action<string> onFailed)
    {
      // This overload also requires tool costs for the calculation. If only that is missing, it
      // returns false while passing a null message.
      bool valid = IsValid_WerkzeugFachzahlen(variante, out string failedInfo) && variante.WerkzeugKostenFürKalkulation.HasValue;
      onFailed?.Invoke(failedInfo);
      return valid;
    }

    #endregion

    #region Static helpers

    /// <summary>
    /// Berechnung mode needs no rate fields here. Stundensatz_1 needs three, Stundensatz_2 needs
    /// two and Stundensatz_3 needs one. An unset or unknown mode is invalid.
    /// </summary>
    private static bool InputsValidDependsOnTypeOfMaschinenstundenSatz(Variante variante)
    {
      if (variante == null || !variante.TypeOfMaschinenstundensatz.HasValue) return false;

      switch (variante.TypeOfMaschinenstundensatz.Value)
      {
        case ETypeOfMaschinenstundensatz.Berechnung:
          return true;

        case ETypeOfMaschinenstundensatz.Stundensatz_1:
          return variante.MaschinenStundensatz.HasValue && variante.GemeinkostenZuschlagsFaktorArbeitszeitKosten.HasValue &&
                 variante.ArbeitszeitKostensatz.HasValue;

        case ETypeOfMaschinenstundensatz.Stundensatz_2:
          return variante.MaschinenStundensatz.HasValue && variante.ArbeitszeitKostensatz.HasValue;

        case ETypeOfMaschinenstundensatz.Stundensatz_3:
          return variante.MaschinenStundensatz.HasValue;

        default:
          return false;
      }
    }

    #endregion
  }
}
