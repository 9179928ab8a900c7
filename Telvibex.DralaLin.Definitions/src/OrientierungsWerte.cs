/*
 * Maps categorical production and tooling inputs to fixed numeric guideline values (surcharges,
 * rates, hours and wear factors), and computes two derived values: a sprue waste surcharge from
 * part mass and a wear count from a reference count and six factors. Each method stands alone and
 * keeps no state, except that VerschleissStandzahl hands its product of factors to
 * CalculateVerschleissStandzahl. A null input gives a null result, or a default pair with both
 * parts null for the pair-returning methods. Most members are static.
 * GeschaetzteAusschussMengeProzent and VerschleissStandZahl_Vickershärte are instance methods, so
 * they need an object of a derived type.
 */
using static Telvibex.DralaLin.Definitions.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telvibex.DralaLin.Definitions;

/// <summary>
/// The class is abstract but declares no abstract members. Static lookups are called on the type
/// itself, while the two instance lookups need a subclass instance.
/// </summary>
public abstract class OrientierungsWerte
{
    /// <param name="fertigteilMasseGramm">
    /// MasseFertigteilEinzel in Gramm.
    /// </param>
    public static double? AngussAbfallZuschlag(
        ETypeOfFertigungsvariante? typeOfFertigungsvariante,
        ETypeOfAngussAnschnitt? typeOfAngussAnschnitt,
        double? fertigteilMasseGramm)
    {
        // If any one of the three inputs is missing, the whole surcharge is unknown, so null is
        // returned instead of a value built from defaults.
        if (typeOfFertigungsvariante == null ||
            typeOfAngussAnschnitt == null ||
            fertigteilMasseGramm == null)
        {
            return null;
        }

        // The factor stays 0 for any production variant other than the two injection variants.
        // Those variants therefore get a surcharge of 0, not null.
        double faktorTypeOfFertigungsvariante = 0;

        if (typeOfFertigungsvariante is not null)
        {
            switch (typeOfFertigungsvariante)
            {
                case ETypeOfFertigungsvariante.SpritzgießenUndSpritzprägenVonThermoplastformmassen:
                case ETypeOfFertigungsvariante.SpritzgießenSpritzprägenUndSpritzpressenVonDuroplastformmassen:

                    // Every gate type other than EinfachAnschnitt gets the doubled factor of 0.4.
                    if (typeOfAngussAnschnitt == ETypeOfAngussAnschnitt.EinfachAnschnitt)
                    {
                        faktorTypeOfFertigungsvariante = 0.2;
                    }
                    else
                    {
                        faktorTypeOfFertigungsvariante = 0.4;
                    }
                    break;
            }
        }

        // The surcharge grows with the square root of the part mass. For example, 25 g with
        // EinfachAnschnitt gives sqrt(25) * 0.2 = 1.0, and 100 g with another gate type gives 10 *
        // 0.4 = 4.0. A negative mass makes Math.Sqrt return NaN.
        return Math.Sqrt((double)fertigteilMasseGramm!) * faktorTypeOfFertigungsvariante;
    }

    public static double? Bedienfaktor(
        ETypeOfMaschine? typeOfMaschine,
        ETypeOfMaschinenBedienung? typeOfMaschinenBedienung)
    {
        if (typeOfMaschine == null ||
            typeOfMaschinenBedienung == null)
        {
            return null;
        }

        // Single-machine operation returns 1 whatever the machine type, so the machine type only
        // matters for the other operating modes.
        if (typeOfMaschinenBedienung == ETypeOfMaschinenBedienung.EinmaschinenBedienung)
        {
            return 1;
        }

        // For any other operating mode, SpritzgiessMaschine gets 0.7 and every other machine type
        // gets 0.85.
        return typeOfMaschine == ETypeOfMaschine.SpritzgiessMaschine ? 0.7 : 0.85;
    }

    /// <summary>
    /// Maps the five scrap estimate levels to the percentages 1, 3, 5, 8 and 10. An enum value
    /// outside these cases falls through to the final null.
    /// </summary>
    public double? GeschaetzteAusschussMengeProzent(
        ETypeOfAusschussMengenAbschaetzung? typeOfAusschussMengenAbschaetzung)
    {

        if (typeOfAusschussMengenAbschaetzung == null)
        {
            return null;
        }

        switch (typeOfAusschussMengenAbschaetzung)
        {
            case ETypeOfAusschussMengenAbschaetzung.SehrGeringerAusschuss:
                return 1;

            case ETypeOfAusschussMengenAbschaetzung.GeringerAusschuss:
                return 3;

            case ETypeOfAusschussMengenAbschaetzung.ErhöhterAusschuss:
                return 5;

            case ETypeOfAusschussMengenAbschaetzung.HoherAusschuss:
                return 8;

            case ETypeOfAusschussMengenAbschaetzung.SehrHoherAusschuss:
                return 10;
        }

        return null;
    }

    /// <summary>
    /// Takes no inputs and always returns 4. The nullable return type never carries null here.
    /// </summary>
    public static double? FertigungsKostenZuschlagsFaktor()
    {
        return 4;
    }

    public static double? JahresAbschreibungssatz(
        ETypeOfSchichtSystem? typeOfSchichtSystem,
        ETypeOfFertigungsvariante? typeOfFertigungsvariante)
    {
        if (typeOfSchichtSystem == null ||
            typeOfFertigungsvariante == null)
        {
            return null;
        }

        // The rate rises with the number of shifts. For the two injection variants it is 0.12,
        // 0.14 and 0.17; for all other variants it is 0.08, 0.10 and 0.12.
        if (typeOfSchichtSystem == ETypeOfSchichtSystem.EinschichtSystem)
        {
            if (typeOfFertigungsvariante == ETypeOfFertigungsvariante.SpritzgießenUndSpritzprägenVonThermoplastformmassen ||
                typeOfFertigungsvariante == ETypeOfFertigungsvariante.SpritzgießenSpritzprägenUndSpritzpressenVonDuroplastformmassen)
            {
                return 0.12;
            }
            else
            {
                return 0.08;
            }
        }

        if (typeOfSchichtSystem == ETypeOfSchichtSystem.ZweischichtSystem)
        {
            if (typeOfFertigungsvariante == ETypeOfFertigungsvariante.SpritzgießenUndSpritzprägenVonThermoplastformmassen ||
                typeOfFertigungsvariante == ETypeOfFertigungsvariante.SpritzgießenSpritzprägenUndSpritzpressenVonDuroplastformmassen)
            {
                return 0.14;
            }
            else
            {
                return 0.10;
            }
        }
        else
        {
            // This branch takes any shift system that is neither one nor two shifts, including
            // enum values outside the named ones. So a non-null input never yields null here.
            if (typeOfFertigungsvariante == ETypeOfFertigungsvariante.SpritzgießenUndSpritzprägenVonThermoplastformmassen ||
                typeOfFertigungsvariante == ETypeOfFertigungsvariante.SpritzgießenSpritzprägenUndSpritzpressenVonDuroplastformmassen)
            {
                return 0.17;
            }
            else
            {
                return 0.12;
            }
        }
    }

    public static double? JahresflaechenKostensatz(
        ETypeOfWerkstattRaeume? typeOfWerkstattRaeume)
    {
        if (typeOfWerkstattRaeume == null)
        {
            return null;
        }

        if (typeOfWerkstattRaeume is not null)
        {
            // Unlike the shift-based rate methods, an unlisted room type returns null here rather
            // than falling back to a default rate.
            switch (typeOfWerkstattRaeume)
            {
                case ETypeOfWerkstattRaeume.Konventionelle_Räume:
                    return 90;

                case ETypeOfWerkstattRaeume.Klimatisierte_Räume_ohne_Partikelbegrenzung:
                    return 180;

                case ETypeOfWerkstattRaeume.Reinräume_nach_DIN_EN_ISO_14644_Klasse_8:
                    return 360;

                case ETypeOfWerkstattRaeume.Reinräume_nach_DIN_EN_ISO_14644_Klasse_7:
                    return 720;

                case ETypeOfWerkstattRaeume.Reinräume_nach_DIN_EN_ISO_14644_Klasse_6:
                    return 1400;
            }
        }

        return null;
    }

    public static double? JahresVerrechnungsSatzInstandhaltungReparaturWartung(
        ETypeOfSchichtSystem? typeOfSchichtSystem)
    {
        if (typeOfSchichtSystem == null)
        {
            return null;
        }

        // As in JahresAbschreibungssatz, every value other than one or two shifts gets the highest
        // rate, 0.05, so a non-null input always yields a number.
        if (typeOfSchichtSystem == ETypeOfSchichtSystem.EinschichtSystem)
        {
            return 0.03;
        }

        if (typeOfSchichtSystem == ETypeOfSchichtSystem.ZweischichtSystem)
        {
            return 0.04;
        }
        else
        {
            return 0.05;
        }
    }

    public static int? Kalenderzeitfonds(
        ETypeOfSchichtSystem? typeOfSchichtSystem)
    {
        if (typeOfSchichtSystem == null)
        {
            return null;
        }

        if (typeOfSchichtSystem is not null)
        {
            // Hours grow by 2000 per shift. Unlike
            // JahresVerrechnungsSatzInstandhaltungReparaturWartung, an enum value other than the
            // three named ones returns null.
            switch (typeOfSchichtSystem)
            {
                case ETypeOfSchichtSystem.EinschichtSystem:
                    return 2000;

                case ETypeOfSchichtSystem.ZweischichtSystem:
                    return 4000;

                case ETypeOfSchichtSystem.DreischichtSystem:
                    return 6000;
            }
        }

        return null;
    }

    public static double? MaterialverlustZuschlag(
        ETypeOfFertigungsvariante? typeOfFertigungsvariante)
    {
        if (typeOfFertigungsvariante == null)
        {
            return null;
        }

        if (typeOfFertigungsvariante is not null)
        {
            // Thermoplastic injection has the lowest loss, 2, and three press variants share the
            // highest value, 7. An unlisted variant returns null.
            switch (typeOfFertigungsvariante)
            {
                case ETypeOfFertigungsvariante.SpritzgießenUndSpritzprägenVonThermoplastformmassen:
                    return 2;

                case ETypeOfFertigungsvariante.SpritzgießenSpritzprägenUndSpritzpressenVonDuroplastformmassen:
                    return 3;

                case ETypeOfFertigungsvariante.FormpressenFlüssigerBzwVorplastizierterDuroplastformmassen:
                    return 4;

                case ETypeOfFertigungsvariante.FormpressenTeigartigerOderVorgewärmterDuroplastformmassen:
                    return 6;

                case ETypeOfFertigungsvariante.FormpressenFesterUnvorgewärmterDuroplastformmassen:
                case ETypeOfFertigungsvariante.FormpressenGlasmattenverstärkterThermoplaste:
                case ETypeOfFertigungsvariante.FließpressenGlasmattenverstärkterThermoplaste:
                    return 7;
            }
        }

        return null;
    }

    public static double? QualitaetsSicherungZuschlagsSatz(
        ETypeOfFertigungsToleranzanforderung? typeOfFertigungsToleranzanforderung)
    {
        if (typeOfFertigungsToleranzanforderung == null)
        {
            return null;
        }

        if (typeOfFertigungsToleranzanforderung is not null)
        {
            switch (typeOfFertigungsToleranzanforderung)
            {
                // NormalFertigung returns a real 0, meaning no surcharge. Callers can tell this
                // apart from the null returned for a missing input.
                case ETypeOfFertigungsToleranzanforderung.NormalFertigung:
                    return 0;

                case ETypeOfFertigungsToleranzanforderung.GenauFertigung:
                    return 5;

                case ETypeOfFertigungsToleranzanforderung.PräzisionsFertigung:
                    return 25;

                case ETypeOfFertigungsToleranzanforderung.PräzisionsSonderFertigung:
                    return 75;
            }
        }

        return null;
    }

    /// <summary>
    /// The key carries the hardness value and the value part stays null in every case shown. A null
    /// or unmatched input gives a default pair with both parts null, so callers should check
    /// Key.HasValue.
    /// </summary>
    public KeyValuePair<double?, double?> VerschleissStandZahl_Vickershärte(ETypeOfHaerteZustandStahlkontur? typeOfHaerteZustandStahlkontur)
    {
        if (typeOfHaerteZustandStahlkontur == null)
        {
            return new KeyValuePair<double?, double?>();
        }

        if (typeOfHaerteZustandStahlkontur is not null)
        {
            switch (typeOfHaerteZustandStahlkontur)
            {
                case ETypeOfHaerteZustandStahlkontur.Weich:
                    return new(200, null);

                case ETypeOfHaerteZustandStahlkontur.Verguetet:
                    return new(400, null);

                case ETypeOfHaerteZustandStahlkontur.Gehärtet:
                    return new(700, null);

                case ETypeOfHaerteZustandStahlkontur.NitriergehärtetOderVerchromt:
                    return new(1000, null);

                case ETypeOfHaerteZustandStahlkontur.HartstoffBeschichtet:
                    return new(2000, null/* 2000 oder höher*/);
            }
        }

        return new KeyValuePair<double?, double?>();
    }

    public static double? VerschleissStandZahl_FaktorKonturoberflaechenBeschaffenheit(ETypeOfKonturOberflaechenBeschaffenheit? konturOberflaechenBeschaffenheit)
    {
        if (konturOberflaechenBeschaffenheit == null)
        {
            return null;
        }

        if (konturOberflaechenBeschaffenheit is not null)
        {
            // Smoother surfaces give smaller factors, from 2 for TechnischRauh down to 0.4 for
            // Spiegelnd. Passed as a4 to VerschleissStandzahl, a smaller factor lowers the
            // resulting count.
            switch (konturOberflaechenBeschaffenheit)
            {
                case ETypeOfKonturOberflaechenBeschaffenheit.TechnischRauh:
                    return 2;

                case ETypeOfKonturOberflaechenBeschaffenheit.Glatt:
                    return 1.4;

                case ETypeOfKonturOberflaechenBeschaffenheit.Glänzend:
                    return 1;

                case ETypeOfKonturOberflaechenBeschaffenheit.HochGlänzend:
                    return 0.7;

                case ETypeOfKonturOberflaechenBeschaffenheit.Spiegelnd:
                    return 0.4;

                case ETypeOfKonturOberflaechenBeschaffenheit.StrukturiertGrobstruktur:
                    return 1;

                case ETypeOfKonturOberflaechenBeschaffenheit.StrukturiertFeinstruktur:
                    return 0.6;
            }
        }

        return null;
    }

    public static double? VerschleissStandZahl_FaktorMechanischeWkzBeanspruchung(
        ETypeOfDruck? typeOfDruck,
        int? druckInBar)
    {
        if (typeOfDruck == null ||
            druckInBar == null)
        {
            return null;
        }

        // Einspritzdruck uses the thresholds 600 and 1200 bar, and both bounds fall in the middle
        // band. For example, 599 gives 1.4, 600 and 1200 give 1, and 1201 gives 0.7.
        if (typeOfDruck == ETypeOfDruck.Einspritzdruck)
        {
            if (druckInBar < 600)
            {
                return 1.4;
            }

            if (druckInBar >= 600 && druckInBar <= 1200)
            {
                return 1;
            }
            else
            {
                return 0.7;
            }
        }
        else
        {
            // Every pressure type other than Einspritzdruck uses the lower thresholds 250 and 500.
            // For example, 249 gives 1.4, 250 and 500 give 1, and 501 gives 0.7.
            if (druckInBar < 250)
            {
                return 1.4;
            }

            if (druckInBar >= 250 && druckInBar <= 500)
            {
                return 1;
            }
            else
            {
                return 0.7;
            }
        }
    }

    public static double? VerschleissStandZahl_FaktorVerschleissWiderstand(ETypeOfHaerteZustandStahlkontur? typeOfHaerteZustandStahlkontur)
    {
        if (typeOfHaerteZustandStahlkontur == null)
        {
            return null;
        }

        if (typeOfHaerteZustandStahlkontur is not null)
        {
            // Harder contour states give larger factors, from 0.5 to 2.5. They follow the same
            // order of states as the hardness values in VerschleissStandZahl_Vickershärte.
            switch (typeOfHaerteZustandStahlkontur)
            {
                case ETypeOfHaerteZustandStahlkontur.Weich:
                    return 0.5;

                case ETypeOfHaerteZustandStahlkontur.Verguetet:
                    return 0.7;

                case ETypeOfHaerteZustandStahlkontur.Gehärtet:
                    return 1;

                case ETypeOfHaerteZustandStahlkontur.NitriergehärtetOderVerchromt:
                    return 1.4;

                case ETypeOfHaerteZustandStahlkontur.HartstoffBeschichtet:
                    return 2.5;
            }
        }

        return null;
    }

    public static int? VerschleissStandzahl(
        long? bezugsStandzahl,
        double? a1KompliziertheitWkzAufbau,
        double? a2MechanischWkzBeanspruchung,
        double? a3VerschleissWiderstandWkzKonturteile,
        double? a4KonturOberflaechenBeschaffenheit,
        double? a5FertigungstoleranzAnforderungen,
        double? a6AbrasionsverschleissDurchPolymerschmelzen)
    {
        // Putting the six factors in one array lets a single check find a missing factor and a
        // single fold form their product.
        var einflussfaktoren = new[] { a1KompliziertheitWkzAufbau, a2MechanischWkzBeanspruchung, a3VerschleissWiderstandWkzKonturteile, a4KonturOberflaechenBeschaffenheit, a5FertigungstoleranzAnforderungen, a6AbrasionsverschleissDurchPolymerschmelzen };

        // One missing factor or a missing reference count makes the result null. A factor of 0 is
        // accepted and simply drives the result to 0.
        if (bezugsStandzahl is null || einflussfaktoren.Any(m => !m.HasValue))
        {
            return null;
        }

        // The fold starts from 1.0 and multiplies every factor. For example, factors 1, 1, 0.5, 1,
        // 1, 1 give 0.5, and a reference count of 100000 then yields 50000.
        var multiplying = einflussfaktoren.Aggregate(1.0, (acc, val) => acc * val!.Value);

        return CalculateVerschleissStandzahl(bezugsStandzahl, multiplying);
    }

    public static int? CalculateVerschleissStandzahl(long? bezugsStandzahl, double? gesamtEinflussfaktor)
    {
        if (bezugsStandzahl is null || gesamtEinflussfaktor is null)
        {
            return null;
        }

        // The long and double operands are multiplied as double, and the cast to int drops the
        // fractional part. For example, 1001 * 0.5 = 500.5 becomes 500.
        return (int)(bezugsStandzahl * gesamtEinflussfaktor);
    }

    public static double? VerschleissStandZahl_FertigungsToleranzAnforderungen(ETypeOfFertigungsToleranzanforderung? fertigungsToleranzanforderung)
    {
        if (fertigungsToleranzanforderung == null)
        {
            return null;
        }

        if (fertigungsToleranzanforderung is not null)
        {
            // Normal tolerance gives the largest factor, 1.4, and both precision levels share 0.7.
            // Tighter tolerances therefore lower the wear count when passed as a5.
            switch (fertigungsToleranzanforderung)
            {
                case ETypeOfFertigungsToleranzanforderung.NormalFertigung:
                    return 1.4;

                case ETypeOfFertigungsToleranzanforderung.GenauFertigung:
                    return 1;

                case ETypeOfFertigungsToleranzanforderung.PräzisionsFertigung:
                case ETypeOfFertigungsToleranzanforderung.PräzisionsSonderFertigung:
                    return 0.7;
            }
        }

        return null;


    }

    /// <summary>
    /// Matches the complexity factor against five fixed values within 0.001 rather than by exact
    /// equality, so a computed value such as 0.8750004 still matches 0.875.
    /// </summary>
    public static double? WerkzeugkostenZuschlagssatzFuerInstandhaltungRepUndWartung(double? wkzKompliziertheitsFaktor)
    {
        if (wkzKompliziertheitsFaktor == null)
        {
            return null;
        }

        var tolerance = 0.001;

        // Lower complexity factors map to higher rates. For example, 1 gives 0.15, 0.875 gives
        // 0.225 and 0.5 gives 0.50.
        if (Math.Abs(wkzKompliziertheitsFaktor.Value - 1) < tolerance)
        {
            return 0.15;
        }
        else
        if (Math.Abs(wkzKompliziertheitsFaktor.Value - 0.875) < tolerance)
        {
            return 0.225;
        }
        else
        if (Math.Abs(wkzKompliziertheitsFaktor.Value - 0.75) < tolerance)
        {
            return 0.30;
        }
        else
        if (Math.Abs(wkzKompliziertheitsFaktor.Value - 0.625) < tolerance)
        {
            return 0.40;
        }
        else
        if (Math.Abs(wkzKompliziertheitsFaktor.Value - 0.5) < tolerance)
        {
            return 0.50;
        }

        // Any factor not within 0.001 of 1, 0.875, 0.75, 0.625 or 0.5 returns null; for example,
        // 0.9 or 0.8.
        return null;
    }

    /// <summary>
    /// Returns a pair with the key as the lower bound and the value as the upper bound: (0.8, 0.9)
    /// for the injection variants and (0.85, 0.9) for the press variants. A null input gives a
    /// default pair with both parts null.
    /// </summary>
    public static KeyValuePair<double?, double?> Zeitauslastungsgrad(
        ETypeOfFertigungsvariante? typeOfFertigungsvariante)
    {
        if (typeOfFertigungsvariante == null)
        {
            return new KeyValuePair<double?, double?>();
        }


        if (typeOfFertigungsvariante is not null)
        {
            switch (typeOfFertigungsvariante)
            {
                case ETypeOfFertigungsvariante.SpritzgießenUndSpritzprägenVonThermoplastformmassen:
                case ETypeOfFertigungsvariante.SpritzgießenSpritzprägenUndSpritzpressenVonDuroplastformmassen:
                    return new(0.8, 0.9);
                
                case ETypeOfFertigungsvariante.FormpressenFlüssigerBzwVorplastizierterDuroplastformmassen:
                case ETypeOfFertigungsvariante.FormpressenTeigartigerOderVorgewärmterDuroplastformmassen:
                case ETypeOfFertigungsvariante.FormpressenFesterUnvorgewärmterDuroplastformmassen:
                case ETypeOfFertigungsvariante.FormpressenGlasmattenverstärkterThermoplaste:
                case ETypeOfFertigungsvariante.FließpressenGlasmattenverstärkterThermoplaste:
                    return new(0.85, 0.9);

            }
        }
        // Reached by enum values outside the seven listed variants. They get the same both-null
        // pair as a null input.
        return new KeyValuePair<double?, double?>();
    }
}
