/*
 * Collects German label texts as public string constants, grouped by field-name prefix:
 * ORIENTIERUNG_ for the first group and RESULT_ for result texts. GetAllPublicConstantValues reads
 * these constants through reflection and returns their values, either all of them or only those
 * whose field name starts with a given prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Telvibex.DralaLin.Definitions
{
    /// <summary>
    /// Only static members are declared; the reflection below starts at typeof(Constants), so
    /// constants declared in a derived class are not returned.
    /// </summary>
    public abstract class Constants
    {
        public const string ORIENTIERUNG_AngussAbfallzuschlag = "Angußabfall-Zuschlag";
        public const string ORIENTIERUNG_FertigungsKostenZuschlagsfaktor = "Fertigungskosten-Zuschlagsfaktor";
        public const string ORIENTIERUNG_FormkonturKosten = "Formkontur-Kosten";
        public const string ORIENTIERUNG_KalkulationsWkzKosten = "Kalkulations-Werkzeug-Kosten";
        public const string ORIENTIERUNG_JAEHRLICH_VERFUEGBARE_MASCHINENLAUFZEIT = "jährlich verfügbare Maschinenlaufzeit (Orientierungswert)";
        public const string ORIENTIERUNG_Jahresabschreibungssatz = "Jahresabschreibungssatz";
        public const string ORIENTIERUNG_JahresVerrechnungssatz_Inst_Rep_Wartung = "Jahresverrechnungssatz (Instandhaltung, Reparatur, Wartung)";
        public const string ORIENTIERUNG_MaterialverlustZuschlag = "Materialverlust-Zuschlag";
        public const string ORIENTIERUNG_QualitaetsSicherungsZuschlagsSatz = "Qualitäts-Sicherungs-Zuschlagssatz";
        public const string ORIENTIERUNG_STILLSTANDSZEITEN_PROZENT = "Stillstandzeiten in % (Orientierungswert)";
        public const string ORIENTIERUNG_StueckzahlFuerWkzAbschreibung = "Stückzahl für Werkzeugabschreibung";
        public const string ORIENTIERUNG_VerschleissStandzahl = "Verschleiß-Standzahl (Abschätzung)";

        // Ergebnis-Texte
        public const string RESULT_FERTIGUNGS_STCKKOSTEN = "Fertigungs-Stückkosten";
        public const string RESULT_FERTIGUNGSBEDINGTE_FACHZAHL = "fertigungsbedingte Fachzahl";
        public const string RESULT_GESAMT_WKZ_BEDARF_DER_SERIE = "Gesamt-Werkzeugbedarf der Serie";
        public const string RESULT_JAEHRLICH_VERFUEGBARE_MASCHINENLAUFZEIT = "berechnete jährlich verfügbare Maschinenlaufzeit";
        public const string RESULT_MASCHINEN_BELEGUNGSZEITEN = "Maschinenbelegungszeiten";
        public const string RESULT_MATERIAL_STCKKOSTEN = "Material-StückKosten";
        public const string RESULT_OPTIMALE_FACHZAHL = "optimale Fachzahl";
        public const string RESULT_QS_STCKKOSTEN = "QS-StückKosten";
        public const string RESULT_VERSCHLEISS_STUECKZAHL = "Verschleiss-Stückzahl";
        public const string RESULT_VERSCHLEISSBEDINGTE_FACHZAHL = "verschleißbedingte Fachzahl";
        public const string RESULT_WIRTSCHAFTL_LOSGROESSE = "wirtschaftliche Losgröße";
        public const string RESULT_WIRTSCHAFTLICHE_FACHZAHL = "wirtschaftliche Fachzahl";
        public const string RESULT_WKZ_STCKKOSTEN = "Werkzeug-Stückkosten";

        public static List<string> GetAllPublicConstantValues(string startsWith = null)
        {
            try
            {
                // IsLiteral && !IsInitOnly keeps const fields and drops static readonly ones; the
                // string type test drops constants of other types, so every remaining raw value
                // can be cast to string.
                var fldsGotten = (from fi in typeof(Constants).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy) where (fi.IsLiteral && !fi.IsInitOnly) && (fi.FieldType == typeof(string)) select fi).ToList();
                // A null or whitespace prefix keeps every constant; otherwise the field name, not
                // its text, is matched case-sensitively: "RESULT_" yields texts such as "optimale
                // Fachzahl", and a prefix matching nothing yields an empty list.
                var fldsGottenFiltered = (from m in fldsGotten where string.IsNullOrWhiteSpace(startsWith) || m.Name.StartsWith(startsWith) select m).ToList(); var fldsGottenVals = (from x in fldsGottenFiltered select (string)x.GetRawConstantValue()).ToList();
                return fldsGottenVals;
            }
            catch (System.Exception)
            {
                // Any reflection failure returns null rather than a list, so callers have to check
                // for null as well as for an empty result.
                return null;
            }
        }
    }
}
