/*
 * Lazily created singleton with language helpers and a converter from a Variante's hex color
 * string to a WPF brush.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Telvibex.Common.App.Settings;
using Telvibex.Common.Wpf.Helper;
using Telvibex.DralaLin.Domain;

namespace Telvibex.DralaLin.UI
{
  public class UiHelper
  {
    #region Singleton

    private static UiHelper instance;

    public static UiHelper Instance
    {
      get
      {
        if (instance == null)
        {
          instance = new UiHelper();
        }
        return instance;
      }
    }

    #endregion

    /// <summary>
    /// True when the current language tag starts with "de" in any case, such as "de-AT".
    /// </summary>
    public static bool GermanLanguageIsUsed => PolCycleTime.Language.Get.Language.IetfLanguageTag.ToLower().StartsWith("de");

    public static Brush GetVarianteBrush(Variante variante)
    {
      return new SolidColorBrush(ColorsHelper.ColorFromHexString(variante.VariantBrushHexString));
    }

    public void UpdateLanguage(string language)
    {
      // Sets the culture used to look up localized resource strings. An unknown culture name
      // throws.
      Language.Properties.Resources.Culture = System.Globalization.CultureInfo.GetCultureInfo(language);
    }
  }
}
