/*
 * Defines option enums and turns their nullable values into display text. Every enum gives its
 * members explicit values spaced by ten. Each AsReadableText extension method switches over one
 * nullable enum and returns a string from the Resources class imported above. A null or unnamed
 * value yields null in every overload except the Mohs hardness one, which falls back to the text
 * for a polymer without solid additives.
 */
using Telvibex.DralaLin.Language.Properties;

namespace Telvibex.DralaLin.Definitions
{
    /// <summary>
    /// Static, as C# requires for a class holding extension methods; the enums are nested, so
    /// callers write Enums.ETypeOfWerkzeug and so on.
    /// </summary>
    public static class Enums
    {
        /// <summary>
        /// Explicit values spaced by ten fix each member's number independently of declaration
        /// order, so reordering members leaves their numbers unchanged.
        /// </summary>
        public enum ETypeOfAngussAnschnitt
        {
            EinfachAnschnitt = 10,
            MehrfachAnschnitt = 20
        }

        /// <summary>
        /// Values rise by ten from SehrGeringerAusschuss to SehrHoherAusschuss, so a comparison
        /// such as &gt;= HoherAusschuss follows the listed order.
        /// </summary>
        public enum ETypeOfAusschussMengenAbschaetzung
        {
            SehrGeringerAusschuss = 10,
            GeringerAusschuss = 20,
            ErhöhterAusschuss = 30,
            HoherAusschuss = 40,
            SehrHoherAusschuss = 50,
        }

        public enum ETypeOfDruck
        {
            Einspritzdruck = 10,
            Pressdruck = 20,
        }

        /// <summary>
        /// Three injection-pressure bands; AsReadableText maps each to its own resource text, and
        /// ETypeOfPressDruckBereich has its own bands and overload.
        /// </summary>
        public enum ETypeOfEinspritzDruckBereich
        {
            EinspritzDruckUnter600bar = 10,
            EinspritzDruck600Bis1200bar = 20,
            EinspritzDruckUeber1200bar = 30

        }

        public enum ETypeOfEntscheidungsKontext
        {
            Allgemein = 10,
            Verfahren = 20,
            Stueckzahlen = 30,
            Zeiten = 40,
            Verschleiss = 50
        }
        /// <summary>
        /// Tolerance levels ascend from NormalFertigung (10) to PräzisionsSonderFertigung (40), so
        /// numeric comparison matches the listed order.
        /// </summary>
        public enum ETypeOfFertigungsToleranzanforderung
        {
            NormalFertigung = 10,
            GenauFertigung = 20,
            PräzisionsFertigung = 30,
            PräzisionsSonderFertigung = 40,
        }

        /// <summary>
        /// Seven process variants valued 10 to 70; AsReadableText has a case for each, so a new
        /// member needs a matching case there or it reads as null.
        /// </summary>
        public enum ETypeOfFertigungsvariante
        {
            SpritzgießenUndSpritzprägenVonThermoplastformmassen = 10,
            SpritzgießenSpritzprägenUndSpritzpressenVonDuroplastformmassen = 20,
            FormpressenFlüssigerBzwVorplastizierterDuroplastformmassen = 30,
            FormpressenTeigartigerOderVorgewärmterDuroplastformmassen = 40,
            FormpressenFesterUnvorgewärmterDuroplastformmassen = 50,
            FormpressenGlasmattenverstärkterThermoplaste = 60,
            FließpressenGlasmattenverstärkterThermoplaste = 70,
        }
        /// <summary>
        /// Contour hardness states valued 10 to 50 in listed order; every member has a text in its
        /// AsReadableText overload.
        /// </summary>
        public enum ETypeOfHaerteZustandStahlkontur
        {
            Weich = 10,
            Verguetet = 20,
            Gehärtet = 30,
            NitriergehärtetOderVerchromt = 40,
            HartstoffBeschichtet = 50,

        }

        /// <summary>
        /// Polish levels rise from TechnischRauh (10) to Spiegelnd (50); the two structured
        /// finishes follow as 60 and 70, so a numeric comparison places them above Spiegelnd even
        /// though their names describe texture rather than polish.
        /// </summary>
        public enum ETypeOfKonturOberflaechenBeschaffenheit
        {
            TechnischRauh = 10,
            Glatt = 20,
            Glänzend = 30,
            HochGlänzend = 40,
            Spiegelnd = 50,
            StrukturiertGrobstruktur = 60,
            StrukturiertFeinstruktur = 70,
        }

        public enum ETypeOfMaschine
        {
            SpritzgiessMaschine = 10,
            Presse = 20
        }

        public enum ETypeOfMaschinenBedienung
        {
            EinmaschinenBedienung = 10,
            MehrmaschinenBedienung = 20
        }

        public enum ETypeOfMaschinenstundensatz
        {
            Berechnung = 10,
            Stundensatz_1 = 20,
            Stundensatz_2 = 30,
            Stundensatz_3 = 40,
        }

        public enum ETypeOfPressDruckBereich
        {
            PressDruckUnter250bar = 10,
            PressDruck250bis500bar = 20,
            PressDruckUeber500bar = 30

        }

        /// <summary>
        /// Mohs scratch-hardness bands; a null value of this type is read by AsReadableText as a
        /// polymer without solid additives, not as missing data.
        /// </summary>
        public enum ETypeOfRitzhaerteNachMohs
        {
            Von1Bis2 = 10,
            Über2Bis4 = 20,
            Über4Bis6 = 30,
            Über6 = 40,
        }

        public enum ETypeOfSchichtSystem
        {
            EinschichtSystem = 10,
            ZweischichtSystem = 20,
            DreischichtSystem = 30
        }

        public enum ETypeOfWerkstattRaeume
        {
            Konventionelle_Räume = 10,
            Klimatisierte_Räume_ohne_Partikelbegrenzung = 20,
            Reinräume_nach_DIN_EN_ISO_14644_Klasse_8 = 30,
            Reinräume_nach_DIN_EN_ISO_14644_Klasse_7 = 40,
            Reinräume_nach_DIN_EN_ISO_14644_Klasse_6 = 50
        }

        public enum ETypeOfWerkzeug
        {
            EinfachWerkzeug = 10,
            MehrfachWerkzeug = 20,
            MehrfachWerkzeugPaarweise = 30
        }

        #region EnumsAndText
        /// <summary>
        /// Maps a process variant to its resource text, returning null when no variant is set. As
        /// an extension on the nullable type it can be called on an ETypeOfFertigungsvariante?
        /// variable; a plain enum value needs a cast to the nullable type first, since extension
        /// receivers do not take nullable conversions.
        /// </summary>
        public static string AsReadableText(this ETypeOfFertigungsvariante? typeOfFertigungsvariante)
        {
            if (!typeOfFertigungsvariante.HasValue)
            { return null; }

            if (typeOfFertigungsvariante.HasValue)
            {
                switch (typeOfFertigungsvariante.Value)
                {
                    case ETypeOfFertigungsvariante.SpritzgießenUndSpritzprägenVonThermoplastformmassen:
                        return Resources.FV_SpritzThermo;
                    case ETypeOfFertigungsvariante.SpritzgießenSpritzprägenUndSpritzpressenVonDuroplastformmassen:
                        return Resources.FV_SpritzDuro;
                    case ETypeOfFertigungsvariante.FormpressenFlüssigerBzwVorplastizierterDuroplastformmassen:
                        return Resources.FV_FormPressFlüssigDuro;
                    case ETypeOfFertigungsvariante.FormpressenTeigartigerOderVorgewärmterDuroplastformmassen:
                        return Resources.FV_FormPressTeigDuro;
                    case ETypeOfFertigungsvariante.FormpressenFesterUnvorgewärmterDuroplastformmassen:
                        return Resources.FV_FormPressFestDuro;
                    case ETypeOfFertigungsvariante.FormpressenGlasmattenverstärkterThermoplaste:
                        return Resources.FV_FormPressGlasMattenThermo;
                    case ETypeOfFertigungsvariante.FließpressenGlasmattenverstärkterThermoplaste:
                        return Resources.FV_FließPressGlasMattenThermo;
                    // Reached only for a value outside the named members, for example
                    // (ETypeOfFertigungsvariante)15, which then falls through to the null return
                    // below.
                    default:
                        break;
                }
            }

            return null;
        }

        /// <summary>
        /// Unlike the other overloads, a missing hardness does not yield null: it returns the same
        /// polymer-without-solid-additives text as an unnamed value, so callers get that text
        /// instead of null.
        /// </summary>
        public static string AsReadableText(this ETypeOfRitzhaerteNachMohs? typeOfRitzhaerteNachMohs)
        {
            if (!typeOfRitzhaerteNachMohs.HasValue)
            { return Resources.Polymer_ohne_feste_Zusatzstoffe; }

            if (typeOfRitzhaerteNachMohs.HasValue)
            {
                switch (typeOfRitzhaerteNachMohs.Value)
                {
                    case ETypeOfRitzhaerteNachMohs.Von1Bis2:
                        // Each text joins a hardness-range resource, a space and an example list
                        // in single quotes; only this lowest band stops at the closing quote,
                        // while the higher bands go on to the als_Zusatzstoff resource.
                        return Resources.Ritzhärte_nach_Mohs__1___2__bzw_ + " '" + Resources.PolymerOhneZusatzstoffe_ReibkraftMind_usw + "'";
                    case ETypeOfRitzhaerteNachMohs.Über2Bis4:
                        // Produces range text, space, quote, example list, quote, space, then the
                        // suffix resource; the space after the closing quote keeps the suffix
                        // apart from it.
                        return Resources.Ritzhärte_nach_Mohs__über_2___4__bzw_ + " '" + Resources.KreideAluminumtri_usw + "' " + Resources.als_Zusatzstoff;
                    case ETypeOfRitzhaerteNachMohs.Über4Bis6:
                        return Resources.Ritzhärte_nach_Mohs__über_4___6__bzw_ + " '" + Resources.GlasfaserGlasmirkro_usw + "' " + Resources.als_Zusatzstoff;
                    case ETypeOfRitzhaerteNachMohs.Über6:
                        return Resources.Ritzhärte_nach_Mohs__über_6__bzw_ + " '" + Resources.GlasfaserMahlgut_usw + "' " + Resources.als_Zusatzstoff;
                    default:
                        break;
                }
            }

            // Fallback for an unnamed value such as (ETypeOfRitzhaerteNachMohs)25, matching the
            // null case above.
            return Resources.Polymer_ohne_feste_Zusatzstoffe;
        }

        /// <summary>
        /// Maps a contour hardness state to its resource text; all five members have a case, and
        /// null or an unnamed number gives null.
        /// </summary>
        public static string AsReadableText(this ETypeOfHaerteZustandStahlkontur? typeOfHaerteZustandStahlkontur)
        {
            if (!typeOfHaerteZustandStahlkontur.HasValue)
            { return null; }

            if (typeOfHaerteZustandStahlkontur.HasValue)
            {
                switch (typeOfHaerteZustandStahlkontur.Value)
                {
                    case ETypeOfHaerteZustandStahlkontur.Weich:
                        return Resources.weich_HV200_usw;
                    case ETypeOfHaerteZustandStahlkontur.Verguetet:
                        return Resources.vergütet_HV400_Usw;

                    case ETypeOfHaerteZustandStahlkontur.Gehärtet:
                        return Resources.gehärtet_HV700;

                    case ETypeOfHaerteZustandStahlkontur.NitriergehärtetOderVerchromt:
                        return Resources.nitriergehärtet_oder_verchromt;

                    case ETypeOfHaerteZustandStahlkontur.HartstoffBeschichtet:
                        return Resources.hartstoffbeschichtet__z_B__TiN_;

                    default:
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the resource text for the tolerance level; null input or a value outside 10, 20,
        /// 30 and 40 gives null, which a caller showing the label has to handle.
        /// </summary>
        public static string AsReadableText(this ETypeOfFertigungsToleranzanforderung? typeOfFertigungsToleranzanforderung)
        {
            if (!typeOfFertigungsToleranzanforderung.HasValue)
            { return null; }

            if (typeOfFertigungsToleranzanforderung.HasValue)
            {
                switch (typeOfFertigungsToleranzanforderung.Value)
                {
                    case ETypeOfFertigungsToleranzanforderung.NormalFertigung:
                        return Resources.Normalfertigung;
                    case ETypeOfFertigungsToleranzanforderung.GenauFertigung:
                        return Resources.Genaufertigung;
                    case ETypeOfFertigungsToleranzanforderung.PräzisionsFertigung:
                        return Resources.Präzisionsfertigung;
                    case ETypeOfFertigungsToleranzanforderung.PräzisionsSonderFertigung:
                        return Resources.PräzisionsSonderFertigung;

                    default:
                        break;
                }
            }

            return null;
        }

        /// <summary>
        /// Two-way mapping for single- versus multi-machine operation; any other number, such as 0
        /// from default(ETypeOfMaschinenBedienung) cast to the nullable type, returns null because
        /// no member has the value 0.
        /// </summary>
        public static string AsReadableText(this ETypeOfMaschinenBedienung? typeOfMaschinenBedienung)
        {
            if (!typeOfMaschinenBedienung.HasValue)
            { return null; }

            if (typeOfMaschinenBedienung.HasValue)
            {
                switch (typeOfMaschinenBedienung.Value)
                {
                    case ETypeOfMaschinenBedienung.EinmaschinenBedienung:
                        return Resources.EinmaschinenBedienung;

                    case ETypeOfMaschinenBedienung.MehrmaschinenBedienung:
                        return Resources.MehrmaschinenBedienung;

                    default:
                        break;
                }
            }

            return null;
        }

        /// <summary>
        /// Covers all seven surface finishes, including both structured ones; null or an unnamed
        /// value yields null.
        /// </summary>
        public static string AsReadableText(this ETypeOfKonturOberflaechenBeschaffenheit? typeOfKonturOberflaechenBeschaffenheit)
        {
            if (!typeOfKonturOberflaechenBeschaffenheit.HasValue)
            { return null; }

            if (typeOfKonturOberflaechenBeschaffenheit.HasValue)
            {
                switch (typeOfKonturOberflaechenBeschaffenheit.Value)
                {
                    case ETypeOfKonturOberflaechenBeschaffenheit.TechnischRauh:
                        return Resources.technisch_rauh__ohne_Feinbearbeitung_;
                    case ETypeOfKonturOberflaechenBeschaffenheit.Glatt:
                        return Resources.glatt__mit_Feinbearbeitung;
                    case ETypeOfKonturOberflaechenBeschaffenheit.Glänzend:
                        return Resources.glänzend__Grobpolitur_;
                    case ETypeOfKonturOberflaechenBeschaffenheit.HochGlänzend:
                        return Resources.hochglänzend__Feinpolitur_;
                    case ETypeOfKonturOberflaechenBeschaffenheit.Spiegelnd:
                        return Resources.spiegelnd__Feinstpolitur_;
                    case ETypeOfKonturOberflaechenBeschaffenheit.StrukturiertGrobstruktur:
                        return Resources.strukturiert__Grobstruktur_;
                    case ETypeOfKonturOberflaechenBeschaffenheit.StrukturiertFeinstruktur:
                        return Resources.strukturiert__Feinstruktur_;
                    default:
                        break;
                }
            }

            return null;
        }
        /// <summary>
        /// Maps the three shift systems to their resource texts; null or unnamed values give null.
        /// </summary>
        public static string AsReadableText(this ETypeOfSchichtSystem? typeOfSchichtSystem)
        {
            if (!typeOfSchichtSystem.HasValue)
            { return null; }

            if (typeOfSchichtSystem.HasValue)
            {
                switch (typeOfSchichtSystem.Value)
                {
                    case ETypeOfSchichtSystem.EinschichtSystem:
                        return Resources._1Schichtsystem;
                    case ETypeOfSchichtSystem.ZweischichtSystem:
                        return Resources._2Schichtsystem;
                    case ETypeOfSchichtSystem.DreischichtSystem:
                        return Resources._3Schichtsystem;

                    default:
                        break;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the band text for injection pressure below 600, 600 to 1200 or above 1200 bar,
        /// as the members are named; null or unnamed values give null.
        /// </summary>
        public static string AsReadableText(this ETypeOfEinspritzDruckBereich? typeOfEinspritzDruckBereich)
        {
            if (!typeOfEinspritzDruckBereich.HasValue)
            { return null; }

            if (typeOfEinspritzDruckBereich.HasValue)
            {
                switch (typeOfEinspritzDruckBereich.Value)
                {
                    case ETypeOfEinspritzDruckBereich.EinspritzDruckUnter600bar:
                        return Resources.unter600Bar_usw;
                    case ETypeOfEinspritzDruckBereich.EinspritzDruck600Bis1200bar:
                        return Resources._600Bis1200Bar;
                    case ETypeOfEinspritzDruckBereich.EinspritzDruckUeber1200bar:
                        return Resources.über1200Bar_usw;

                    default:
                        break;
                }
            }

            return null;
        }

        /// <summary>
        /// Same pattern for press-pressure bands below 250, 250 to 500 and above 500 bar; being a
        /// separate overload, it cannot receive an injection band without a cast.
        /// </summary>
        public static string AsReadableText(this ETypeOfPressDruckBereich? typeOfPressDruckBereich)
        {
            if (!typeOfPressDruckBereich.HasValue)
            { return null; }

            if (typeOfPressDruckBereich.HasValue)
            {
                switch (typeOfPressDruckBereich.Value)
                {
                    case ETypeOfPressDruckBereich.PressDruckUnter250bar:
                        return Resources.unter250Bar_usw;
                    case ETypeOfPressDruckBereich.PressDruck250bis500bar:
                        return Resources._250Bis500Bar;
                    case ETypeOfPressDruckBereich.PressDruckUeber500bar:
                        return Resources.über500Bar_usw;

                    default:
                        break;
                }
            }

            return null;
        }

        /// <summary>
        /// Maps the three tool kinds to resource texts; MehrfachWerkzeugPaarweise has its own text
        /// rather than reusing the MehrfachWerkzeug one, and null or unnamed values give null.
        /// </summary>
        public static string AsReadableText(this ETypeOfWerkzeug? typeOfWerkzeug)
        {
            if (!typeOfWerkzeug.HasValue)
            { return null; }

            if (typeOfWerkzeug.HasValue)
            {
                switch (typeOfWerkzeug.Value)
                {
                    case ETypeOfWerkzeug.EinfachWerkzeug:
                        return Resources.Einfach_Werkzeug;

                    case ETypeOfWerkzeug.MehrfachWerkzeug:
                        return Resources.Mehrfach_Werkzeug;

                    case ETypeOfWerkzeug.MehrfachWerkzeugPaarweise:
                        return Resources.Mehrfach_Werkzeug__paarweise_Fachzahl_Anordnung_;

                    default:
                        break;
                }
            }

            return null;
        }
        #endregion EnumsAndText
    }
}
