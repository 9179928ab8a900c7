/*
 * Wraps a FormStoff entity and reads its data. It builds a short designation from the polymer
 * abbreviation plus the additive shares, and looks up material and processing values, parsing
 * their stored text into nullable doubles. Material values match on Stoffeigenschaften.Key and
 * processing values on VerarbeitungsEigenschaften.Bezeichnung. The string builders and the helper
 * lookups in the region catch every exception and return null, so a missing entry, a duplicate key
 * or a null navigation all surface as null. The out-parameter methods and
 * GetSpezVolumenImSchmelzzustand have no try block and use FirstOrDefault instead.
 */
using System;
using System.Globalization;
using System.Linq;
using Telvibex.Constants.Enums;
using PolCycleTime.DataModel.Core;

namespace PolCycleTime.Domain
{
    public class DmFormStoff
    {
        /// <summary>
        /// The entity is stored without a null check, and every method dereferences it later.
        /// </summary>
        public DmFormStoff(FormStoff formStoff)
        {
            FormStoff = formStoff;
        }

        public FormStoff FormStoff { get; }

        /// <summary>
        /// Same as calling KurzzeichenKomplett() with the default language "de".
        /// </summary>
        public string KurzzeichenKomplettProperty => KurzzeichenKomplett();

        /// <summary>
        /// Kurzzeichen komplett im Format PP-EV27/43 BK
        ///  mit Zusatzstoffanteilen
        /// </summary>
        public string KurzzeichenKomplett(string language = "de")
        {
            return GetKurzzeichenKomplett(language);
        }

        /// <summary>
        /// Each share becomes Kuerzel followed by ProzentVon, or by ProzentVon/ProzentBis when an
        /// upper bound exists, and shares are joined by '+'. More than one share is wrapped in
        /// parentheses, so shares GF 30 and MD 10/20 give "(GF30+MD10/20)", and a single GF 30
        /// share gives "GF30".
        /// </summary>
        private string CreateStringZusatzStoffe()
        {
            try
            {
                // No shares give an empty string, which GetKurzzeichenKomplett reads as "polymer
                // name only".
                if (!FormStoff.ZusatzStoffAnteiles.Any()) return string.Empty;

                var count = FormStoff.ZusatzStoffAnteiles.Count();
                var result = count > 1 ? "(" : string.Empty;

                foreach (var stoffAnteil in FormStoff.ZusatzStoffAnteiles)
                {
                    var percent = stoffAnteil.ProzentBis != null
                        ? "" + stoffAnteil.ProzentVon + "/" + stoffAnteil.ProzentBis
                        : "" + stoffAnteil.ProzentVon.ToString(CultureInfo.InvariantCulture);
                    result += stoffAnteil.ZusatzStoffe.Kuerzel + percent + "+";
                }

                // Removes the '+' left after the last share.
                result = result.TrimEnd('+');
                if (count > 1)
                {
                    result += ")";
                }

                return result;
            }
            catch (Exception)
            {
                // A failure, such as a share with no linked additive, gives null, and the caller
                // then returns just the polymer name.
                return null;
            }
        }

        /// <summary>
        /// Kurzzeichen komplett im Format PP-EV27/43 BK
        ///  mit Zusatzstoffanteilen
        /// </summary>
        public string GetKurzzeichenKomplett(string language)
        {
            try
            {
                var zusatzStoffe = CreateStringZusatzStoffe();

                // Only the exact string "de" selects the German abbreviation; "en" or "de-DE" both
                // select KuerzelEn.
                var polymerName = language == "de" ? FormStoff.Polymere.Kuerzel : FormStoff.Polymere.KuerzelEn;

                // Fallback to language 'de' if no entry exists for the current language
                if (string.IsNullOrWhiteSpace(polymerName)) polymerName = FormStoff.Polymere.Kuerzel;

                // Covers both an empty additive part and the null returned when building it
                // failed.
                if (string.IsNullOrEmpty(zusatzStoffe)) return polymerName;

                // When " FR" appears after the first character, the additive part goes before it:
                // "PA66 FR" with "GF30" gives "PA66-GF30 FR". Otherwise it is appended, so "PP"
                // gives "PP-GF30".
                var index = polymerName.IndexOf(" FR", StringComparison.CurrentCulture);
                return index > 0 ? polymerName.Insert(index, "-" + zusatzStoffe) : polymerName + "-" + zusatzStoffe;
            }
            catch (Exception)
            {
                // Reached, for example, when Polymere is null.
                return null;
            }
        }


        /// <summary>
        /// Uses the first Dichte entry, so duplicates do not fail. True means an entry exists, even
        /// when both bounds stay null because their text does not parse.
        /// </summary>
        public bool GetDichte(out double? von, out double? bis)
        {
            von = bis = null;

            if (!FormStoff.StoffEigenschaftswertes.Any()) return false;

            var stoffeigenschaftswert =
                FormStoff.StoffEigenschaftswertes.FirstOrDefault(m => m.Stoffeigenschaften.Key == "Dichte");
            if (stoffeigenschaftswert == null) return false;

            von = ConvertToDouble(stoffeigenschaftswert.WertVon);
            bis = ConvertToDouble(stoffeigenschaftswert.WertBis);
            return true;
        }

        public double? GetEinspritzDruck()
        {
            // Reads only WertVon of the MindestEinspritzdruck processing entry.
            return GetVerarbeitungsEigenschaftswertVon("MindestEinspritzdruck");
        }

        public double? GetErstarrungstemperatur()
        {
            return GetStoffeigenschaftswertVon_De("ErstarrungsTemperatur");
        }

        public double? GetFliesstemperatur()
        {
            return GetStoffeigenschaftswertVon_De("FliessTemperatur");
        }

        public double? GetGlastemperatur()
        {
            return GetStoffeigenschaftswertVon_De("GlasTemperatur");
        }

        public string GetPolymerStrukturAsText()
        {
            // A missing polymer gives a null enum value, which is passed on to DmPolymer to
            // produce the text.
            EPolymerStruktur? val = (EPolymerStruktur?)FormStoff.Polymere?.PolymerStruktur;
            return DmPolymer.GetPolymerStrukturAsText(val);
        }

        public double? GetSchmelztemperatur()
        {
            return GetStoffeigenschaftswertVon_De("SchmelzTemperatur");
        }

        /// <summary>
        /// Takes the first matching entry and only its lower bound; with no entry or unparseable
        /// text the result is null.
        /// </summary>
        public double? GetSpezVolumenImSchmelzzustand()
        {
            if (!FormStoff.StoffEigenschaftswertes.Any()) return null;

            var stoffeigenschaftswert =
                FormStoff.StoffEigenschaftswertes.FirstOrDefault(m =>
                    m.Stoffeigenschaften.Key == "SpezVolumenImSchmelzZustand");
            if (stoffeigenschaftswert == null) return null;

            return ConvertToDouble(stoffeigenschaftswert.WertVon);
        }

        public double? GetVolumenbezogeneSchmelzwaerme()
        {
            return GetStoffeigenschaftswertVon_De("SchmelzWaerme");
        }

        /// <summary>
        /// Returns false when the list is empty or has no KonturTemperatur entry. Otherwise it
        /// returns true with both parsed bounds, either of which may be null.
        /// </summary>
        public bool GetWkzKonturTemperaturEinspritzbeginnVonBis(out double? von, out double? bis)
        {
            von = bis = null;

            if (!FormStoff.VerarbeitungsEigenschaftsWertes.Any()) return false;

            var verarbeitungsEigenschaftsWert =
                FormStoff.VerarbeitungsEigenschaftsWertes.FirstOrDefault(m =>
                    m.VerarbeitungsEigenschaften.Bezeichnung == "KonturTemperatur");
            if (verarbeitungsEigenschaftsWert == null) return false;

            von = ConvertToDouble(verarbeitungsEigenschaftsWert.WertVon);
            bis = ConvertToDouble(verarbeitungsEigenschaftsWert.WertBis);
            return true;
        }

        public double? GetVolumenbezogeneSpezWaermeKapazitaet()
        {
            return GetStoffeigenschaftswertVon_De("SpezWaermekapazitaetSchmelze");
        }

        public double? GetWaermeleitfaehigkeitBeiErstarrung()
        {
            return GetStoffeigenschaftswertVon_De("WaermeleitfaehigkeitErstarrung");
        }

        public double? GetWaermeleitzahlDerPolymerSchmelze()
        {
            return GetStoffeigenschaftswertVon_De("WaermeleitfaehigkeitSchmelze");
        }

        /// <summary>
        /// Same pattern as the contour temperature method, keyed on MasseTemperatur.
        /// </summary>
        public bool GetMasseTemperaturAnEinspritzduese(out double? von, out double? bis)
        {
            von = bis = null;

            if (!FormStoff.VerarbeitungsEigenschaftsWertes.Any()) return false;

            var verarbeitungsEigenschaftsWert =
                FormStoff.VerarbeitungsEigenschaftsWertes.FirstOrDefault(m =>
                    m.VerarbeitungsEigenschaften.Bezeichnung == "MasseTemperatur");
            if (verarbeitungsEigenschaftsWert == null) return false;

            von = ConvertToDouble(verarbeitungsEigenschaftsWert.WertVon);
            bis = ConvertToDouble(verarbeitungsEigenschaftsWert.WertBis);
            return true;
        }

        #region Hilfsmethoden

        public Polymer GetPolymer()
        {
            return FormStoff.Polymere;
        }

        /// <summary>
        /// SingleOrDefault throws when two entries share the key, and the catch turns that into
        /// null, just as for a missing entry or unparseable WertBis.
        /// </summary>
        public double? GetStoffeigenschaftswertBis_De(string nameStoffeigenschaft)
        {
            try
            {
                var element = FormStoff.StoffEigenschaftswertes.SingleOrDefault(m =>
                    m.Stoffeigenschaften.Key == nameStoffeigenschaft);
                if (element == null) return null;

                return ConvertToDouble(element.WertBis);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public double? GetStoffeigenschaftswertVon_De(string nameStoffeigenschaft)
        {
            try
            {
                var element = FormStoff.StoffEigenschaftswertes.SingleOrDefault(m =>
                    m.Stoffeigenschaften.Key == nameStoffeigenschaft);
                // An empty WertVon returns null before parsing.
                if (element == null || string.IsNullOrEmpty(element.WertVon)) return null;

                return ConvertToDouble(element.WertVon);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Same lookup as the material helpers, but over VerarbeitungsEigenschaftsWertes and keyed
        /// on VerarbeitungsEigenschaften.Bezeichnung.
        /// </summary>
        public double? GetVerarbeitungsEigenschaftswertBis(string nameVerarbEigenschaft)
        {
            try
            {
                var element = FormStoff.VerarbeitungsEigenschaftsWertes.SingleOrDefault(m =>
                    m.VerarbeitungsEigenschaften.Bezeichnung == nameVerarbEigenschaft);
                if (element == null) return null;

                return ConvertToDouble(element.WertBis);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public double? GetVerarbeitungsEigenschaftswertVon(string nameVerarbEigenschaft)
        {
            try
            {
                var element = FormStoff.VerarbeitungsEigenschaftsWertes.SingleOrDefault(m =>
                    m.VerarbeitungsEigenschaften.Bezeichnung == nameVerarbEigenschaft);
                if (element == null) return null;

                return ConvertToDouble(element.WertVon);
            }
            catch (Exception)
            {
                return null;
            }
        }


        /// <summary>
        /// The database stores numbers in the invariant format ("1.2"), read the same under every
        /// machine locale. Null or unparseable text gives null.
        /// </summary>
        private double? ConvertToDouble(string value)
        {
            // NumberStyles.Float allows a sign, a decimal point, an exponent and surrounding
            // blanks but no group separators, so "1.2e3" gives 1200 and "1,200.5" gives null.
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : (double?)null;
        }

        #endregion
    }
}
