namespace Telvibex.Common.Language.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Texts shared by the modules (resource file Resources.resx beside this class).
    /// </summary>
    public class Resources
    {
        private static ResourceManager resourceMan;

        internal Resources()
        {
        }

        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("Telvibex.Common.Language.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        public static CultureInfo Culture { get; set; }

        /// <summary>aktuell keine Vorschau möglich</summary>
        public static string aktuell_keine_Vorschau_möglich => ResourceManager.GetString("aktuell_keine_Vorschau_möglich", Culture);

        /// <summary>amorpher Duroplast</summary>
        public static string amorpher_Duroplast => ResourceManager.GetString("amorpher_Duroplast", Culture);

        /// <summary>amorpher Thermoplast</summary>
        public static string amorpher_Thermoplast => ResourceManager.GetString("amorpher_Thermoplast", Culture);

        /// <summary>amorpher thermoplastischer Elastomer</summary>
        public static string amorpher_thermoplastischer_Elastomer => ResourceManager.GetString("amorpher_thermoplastischer_Elastomer", Culture);

        /// <summary>Der Wert '{0}' hat sich geändert. Prüfen/Korrigieren Sie ggf. Ihre Eingabe(n) bezüglich '{1}'.</summary>
        public static string Der_Wert__input__hat_sich_geändert__Prüfen_Korrigieren_Sie_ggf__Ihre_Eingabe_n__bezüglich___dep___ => ResourceManager.GetString("Der_Wert__input__hat_sich_geändert__Prüfen_Korrigieren_Sie_ggf__Ihre_Eingabe_n__bezüglich___dep___", Culture);

        /// <summary>Die Datei enthält ungültige Daten bzw. das Datei-Format ist ungültig!</summary>
        public static string Die_Datei_enhält_ungültige_Daten_bzw__das_Datei_Format_ist_ungültig_ => ResourceManager.GetString("Die_Datei_enhält_ungültige_Daten_bzw__das_Datei_Format_ist_ungültig_", Culture);

        /// <summary>Fehler</summary>
        public static string Fehler => ResourceManager.GetString("Fehler", Culture);

        /// <summary>Fehler beim Laden</summary>
        public static string Fehler_beim_Laden => ResourceManager.GetString("Fehler_beim_Laden", Culture);

        /// <summary>Ihre Entscheidung '{0}' hat sich geändert. Prüfen/Korrigieren Sie ggf. Ihre Eingabe(n) bezüglich '{1}'.</summary>
        public static string Ihre_Entscheidung__input__hat_sich_geändert__Prüfen_Korrigieren_Sie_ggf__Ihre_Eingabe_n__bezüglich___dep___ => ResourceManager.GetString("Ihre_Entscheidung__input__hat_sich_geändert__Prüfen_Korrigieren_Sie_ggf__Ihre_Eingabe_n__bezüglich___dep___", Culture);

        /// <summary>mesomorpher Thermoplast</summary>
        public static string mesomorpher_Thermoplast => ResourceManager.GetString("mesomorpher_Thermoplast", Culture);

        /// <summary>teilkristalliner Thermoplast</summary>
        public static string teilkristalliner_Thermoplast => ResourceManager.GetString("teilkristalliner_Thermoplast", Culture);

        /// <summary>teilkristalliner thermoplastischer Elastomer</summary>
        public static string teilkristalliner_thermoplastischer_Elastomer => ResourceManager.GetString("teilkristalliner_thermoplastischer_Elastomer", Culture);

        /// <summary>Vorschau</summary>
        public static string Vorschau => ResourceManager.GetString("Vorschau", Culture);
    }
}
