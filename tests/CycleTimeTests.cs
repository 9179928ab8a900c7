/*
 * Drives the injection-moulding cycle-time model and its helper calculations through Project,
 * DmFormStoff and the static Kennwerte classes, using material data built inside the test.
 * Formstoff turns compact "Key=von..bis" strings, parsed by Werte, into FormStoff entities with
 * material and processing values. Projekt answers every project question for such a material and
 * adds geometries, and Rechnen resets and recalculates. AlleGeometrien holds one part per geometry
 * type and KuehlzeitenPP the PP cooling times expected for them, so a changed cooling factor of
 * any geometry shows up as a failing value. The tests then vary one input at a time and check
 * results, hints, conflicts, and the null results of incomplete input.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PolCycleTime.DataModel.Core;
using PolCycleTime.Domain;
using Telvibex.Common.Logics;
using Telvibex.Constants.Enums;
using Telvibex.PolCycleTime.Common.Domain.CycleTime;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;
using Xunit;
using static Telvibex.PolCycleTime.Common.Domain.CycleTime.Project;
using static Telvibex.PolCycleTime.Common.Domain.Geometrien.GeometrieBase;

namespace PolCycleTime.Tests
{
    /// <summary>
    /// Cycle-time core driven the way PolCycleTime.Ui's ProjectViewModel joins it: a Project with
    /// geometries and a DmFormStoff built from PolCycleTime.DataModel.Core entities as the data service returns them.
    /// </summary>
    public class CycleTimeTests
    {
        public CycleTimeTests()
        {
            // xUnit builds a new instance for each test, so the host is started before every test.
            TestHost.Start();
        }

        #region Data (published figures: PP homopolymer, GPPS, glass fibre)

        private static FormStoff Formstoff(string kuerzel, int struktur, string stoff, string verarbeitung)
        {
            var formStoff = new FormStoff { Polymere = new Polymer { Kuerzel = kuerzel, PolymerStruktur = struktur } };
            // Material values are found by Stoffeigenschaft.Key, processing values by
            // VerarbeitungsEigenschaft.Bezeichnung; the keys in the strings must match those
            // names.
            foreach (var (key, von, bis) in Werte(stoff))
                formStoff.StoffEigenschaftswertes.Add(new StoffEigenschaftswert { Stoffeigenschaften = new Stoffeigenschaft { Key = key }, WertVon = von, WertBis = bis });
            foreach (var (key, von, bis) in Werte(verarbeitung))
                formStoff.VerarbeitungsEigenschaftsWertes.Add(new VerarbeitungsEigenschaftsWert { VerarbeitungsEigenschaften = new VerarbeitungsEigenschaft { Bezeichnung = key }, WertVon = von, WertBis = bis });
            return formStoff;
        }

        /// <summary>"Key=von..bis;Key=von" into triples.</summary>
        private static IEnumerable<(string, string, string)> Werte(string text) =>
            text.Split(';').Select(e => e.Split('=')).Select(kv =>
            {
                // The split is on ".." and not on '.', so decimal points survive. "0.90..0.91"
                // gives ("0.90", "0.91") and "165" gives ("165", null). An entry without '='
                // throws an IndexOutOfRangeException at kv[1].
                var range = kv[1].Split(new[] { ".." }, StringSplitOptions.None);
                return (kv[0], range[0], range.Length > 1 ? range[1] : null);
            });

        // Units as Project reads them: heat capacity and heat of fusion per volume (J/cm³K, J/cm³),
        // conductivities W/(m K), specific volume cm³/g, temperatures °C, pressure bar.
        private static FormStoff PP(string ohne = null) => Formstoff("PP", PolymerStruktur.TeilkristallineThermoplaste,
            Weglassen("Dichte=0.90..0.91;E0-Modul=1300..1800;SpezVolumenImSchmelzZustand=1.33;SpezWaermekapazitaetSchmelze=2.2;" +
                      "WaermeleitfaehigkeitSchmelze=0.19;WaermeleitfaehigkeitErstarrung=0.22;SchmelzWaerme=90;SchmelzTemperatur=165;ErstarrungsTemperatur=125", ohne),
            "MasseTemperatur=220..280;KonturTemperatur=20..60;MindestEinspritzdruck=600");

        private static FormStoff PS() => Formstoff("PS", PolymerStruktur.AmorpheThermoplaste,
            "Dichte=1.04..1.05;E0-Modul=3000..3400;SpezVolumenImSchmelzZustand=1.03;SpezWaermekapazitaetSchmelze=1.9;WaermeleitfaehigkeitSchmelze=0.16;GlasTemperatur=100",
            "MasseTemperatur=180..260;KonturTemperatur=10..60;MindestEinspritzdruck=600");

        /// <summary>
        /// Matching on key + "=" drops only the entry with that exact key, never one whose name
        /// merely begins with it. A null key returns the list unchanged.
        /// </summary>
        private static string Weglassen(string werte, string key) =>
            key == null ? werte : string.Join(";", werte.Split(';').Where(w => !w.StartsWith(key + "=")));

        private static ZusatzStoff Glasfaser()
        {
            var gf = new ZusatzStoff { Kuerzel = "GF" };
            // Only the first value is used, so each filler property is a single value with no
            // upper bound.
            foreach (var (key, von, _) in Werte("Dichte=2.54;SpezWaermekapazitaet23GradC=2.0;Waermeleitfaehigkeit23C=1.0"))
                gf.StoffEigenschaftswertes.Add(new StoffEigenschaftswert { Stoffeigenschaften = new Stoffeigenschaft { Key = key }, WertVon = von });
            return gf;
        }

        /// <summary>Tool heat-penetration numbers as the user settings hand them to the project.</summary>
        private static readonly List<KeyValuePair<ETypeOfWerkzeugKonturWerkstoffe, int>> Wkz = new List<KeyValuePair<ETypeOfWerkzeugKonturWerkstoffe, int>>
        {
            new KeyValuePair<ETypeOfWerkzeugKonturWerkstoffe, int>(ETypeOfWerkzeugKonturWerkstoffe.UeblicheKonturstaehle, 190),
            new KeyValuePair<ETypeOfWerkzeugKonturWerkstoffe, int>(ETypeOfWerkzeugKonturWerkstoffe.ChromStaehle, 140),
        };

        /// <summary>Every answer given, with the values the demo forces (flowability "mittel", chromium steel, precise work).</summary>
        private static Project Projekt(FormStoff formStoff, params GeometrieBase[] geometrien)
        {
            var p = new Project();
            // The heat-penetration numbers go in first. A tool material not in this list has no
            // number, which the HartNickel case relies on.
            p.UpdateWaermeeindringzahlenDerWkzWerkstoffe(Wkz);
            p.Polymer = formStoff.Polymere;
            // The calculation reads the material values through this wrapper, not from the
            // FormStoff entity.
            p.RelatedDomainFormStoff = new DmFormStoff(formStoff);
            p.SchmelzeStabEingeschraenktWegenSpezZusaetze = false;
            p.FormmasseEnthaeltNukleierungsmittel = false;
            p.FormmasseFliessfaehigkeit = ETypeOfFormmasseFliessfaehigkeit.mittel;
            p.GrosserGlanzUndPraeziseEntformungGefordert = false;
            p.SindBindenaehteZuErwarten = false;
            p.SollHoherKristallisationsgradAngestrebtWerden = false;
            p.BestehtGefahrVonSpannungsrissBildung = false;
            p.FormteilFuerOptischAktiveAnwendungen = false;
            p.MasseTemperatur = 240;
            p.FliesswiderstandWkzKonturen = ETypeOfFliessWiderstandWkzKonturen.mittel;
            // Chromium steel has the number 140 in Wkz; usual contour steel has 190.
            p.TypeOfWerkzeugKonturWerkstoffe = ETypeOfWerkzeugKonturWerkstoffe.ChromStaehle;
            p.TypeOfZusatzkuehlung = ETypeOfZusatzkuehlung.Keine;
            p.KuehlzeitReduzierung_AkzeptiereUnruhigeFtOberflaeche = false; // clears the contour temperature: set first
            p.KonturTemperatur = 40;
            p.TypeOfAngussEntformung = ETypeOfAngussEntformung.KeinAngussAbfall;
            p.DeformationBeiEntformung = ETypeOfDeformationBeiEntformung.bedeutungslos;
            p.ErwarteteEinfallStellen = ETypeOfErwarteteEinfallstellen.bedeutungslos;
            p.TypeOfFertigungsGenauigkeit = ETypeOfFertigungsGenauigkeit.Genaufertigung;
            p.Formteilverzug = ETypeOfFormteilVerzug.bedeutungslos;
            p.ZyklusZeitTypeOfEntformung = EZykluszeitTypeOfEntformung.Handlingsgeraet;
            // With the handling device, the demoulding and dry-cycle time adds up to 2 + 1.5 × 3 =
            // 6.5 s, as checked later.
            p.EntformzeitSekunden = 2;
            p.TrockenlaufZeitSekunden = 3;
            foreach (var g in geometrien) p.AddGeometrie(g);
            return p;
        }

        /// <summary>As ProjectViewModel.Recalculation: reset, then calculate.</summary>
        private static Project Rechnen(Project p)
        {
            // Resetting first gives every run cleared results. The hint test needs this: computed
            // results are rebuilt while a user's hint stays.
            p.ResetProjectCalculationMembers();
            p.CalculationIfPossible();
            return p;
        }

        private static GeometrieBase Geometrie(ETypeOfGeometrie typ, string werte)
        {
            // The type name is used both as the type and as the display name. An unknown name
            // throws, as checked with "Wuerfel".
            var g = GeometrieBase.CreateGeometrieInstance(typ.ToString(), typ.ToString());
            foreach (var (key, von, _) in Werte(werte))
                g.GetType().GetProperty(key).SetValue(g, (double?)double.Parse(von, CultureInfo.InvariantCulture));
            return g;
        }

        /// <summary>One plausible part of every geometry type the picker offers (mm, V in mm³).</summary>
        private static readonly Dictionary<ETypeOfGeometrie, string> AlleGeometrien = new Dictionary<ETypeOfGeometrie, string>
        {
            { ETypeOfGeometrie.KegelStangenVerteiler, "d1=4;d2=6" },
            { ETypeOfGeometrie.KanalVerteilerRund, "d=6" },
            { ETypeOfGeometrie.KanalVerteilerTrapezAbgerundet, "d=6" },
            { ETypeOfGeometrie.KanalVerteilerTrapez, "b1=6;b2=4;h=5" },
            { ETypeOfGeometrie.KanalVerteilerKreissegment, "h=4;b=8" },
            { ETypeOfGeometrie.SchirmPlattenSpaltVerteiler, "s=2" },
            { ETypeOfGeometrie.UnendlichePlatte, "s=2" },
            { ETypeOfGeometrie.GekruemmtePlatte, "s=2;r=3" },
            { ETypeOfGeometrie.HohlProfileKonstWanddicke, "s=2" },
            { ETypeOfGeometrie.Quader, "a=40;b=30;s=2" },
            { ETypeOfGeometrie.Keilstumpf, "a=40;b=30;s1=2;s2=3" },
            { ETypeOfGeometrie.Keil, "A=40;B=30;S=3" },
            { ETypeOfGeometrie.RundeckPrisma, "l=40;b=10;d=4" },
            { ETypeOfGeometrie.SegmentPrisma, "l=40;h1=2;h2=4;a=20" },
            { ETypeOfGeometrie.Zylinder, "l=20;d=4" },
            { ETypeOfGeometrie.Scheibe, "h=2;d=30" },
            { ETypeOfGeometrie.KegelStumpf, "l=20;d1=4;d2=6" },
            { ETypeOfGeometrie.KuebelPrisma, "a1=10;a2=12;b1=30;b2=32;l=40" },
            { ETypeOfGeometrie.Hohlzylinder, "da=20;di=16;l=40" },
            { ETypeOfGeometrie.HohlkegelStumpf, "DAMax=22;DAMin=20;DIMax=18;DIMin=16;l=40" },
            { ETypeOfGeometrie.Vollkugel, "d=6" },
            { ETypeOfGeometrie.KugelAehnlicherVollkoerper, "V=100" },
            { ETypeOfGeometrie.KugelKalotte, "h1=3;h2=2;d=30" },
            { ETypeOfGeometrie.Hohlkugel, "Ra=10;Ri=8" },
            { ETypeOfGeometrie.Rundring, "d=4" },
            { ETypeOfGeometrie.Flachring, "da=60;di=40;h=2" },
            { ETypeOfGeometrie.EllipsenPrisma, "a=8;b=4;l=40" },
        };

        /// <summary>
        /// Cooling times in s of AlleGeometrien for PP as the model computes them (its K, Q, M and contour thickness
        /// per geometry, the KF1/KF2 factors of GeometrieBase): a changed factor of any geometry shows here.
        /// </summary>
        private static readonly Dictionary<ETypeOfGeometrie, double> KuehlzeitenPP = new Dictionary<ETypeOfGeometrie, double>
        {
            { ETypeOfGeometrie.KegelStangenVerteiler, 9.61 },
            { ETypeOfGeometrie.KanalVerteilerRund, 13.84 },
            { ETypeOfGeometrie.KanalVerteilerTrapezAbgerundet, 13.84 },
            { ETypeOfGeometrie.KanalVerteilerTrapez, 5.25 },
            { ETypeOfGeometrie.KanalVerteilerKreissegment, 6.57 },
            { ETypeOfGeometrie.SchirmPlattenSpaltVerteiler, 3.76 },
            { ETypeOfGeometrie.UnendlichePlatte, 9.05 },
            { ETypeOfGeometrie.GekruemmtePlatte, 9.40 },
            { ETypeOfGeometrie.HohlProfileKonstWanddicke, 9.05 },
            { ETypeOfGeometrie.Quader, 9.00 },
            { ETypeOfGeometrie.Keilstumpf, 14.03 },
            { ETypeOfGeometrie.Keil, 6.21 },
            { ETypeOfGeometrie.RundeckPrisma, 32.34 },
            { ETypeOfGeometrie.SegmentPrisma, 60.50 },
            { ETypeOfGeometrie.Zylinder, 17.63 },
            { ETypeOfGeometrie.Scheibe, 8.98 },
            { ETypeOfGeometrie.KegelStumpf, 27.32 },
            { ETypeOfGeometrie.KuebelPrisma, 136.39 },
            { ETypeOfGeometrie.Hohlzylinder, 9.04 },
            { ETypeOfGeometrie.HohlkegelStumpf, 9.04 },
            { ETypeOfGeometrie.Vollkugel, 26.72 },
            { ETypeOfGeometrie.KugelAehnlicherVollkoerper, 24.59 },
            { ETypeOfGeometrie.KugelKalotte, 27.38 },
            { ETypeOfGeometrie.Hohlkugel, 9.20 },
            { ETypeOfGeometrie.Rundring, 17.89 },
            { ETypeOfGeometrie.Flachring, 8.78 },
            { ETypeOfGeometrie.EllipsenPrisma, 30.92 },
        };

        #endregion

        #region Jobs

        [Fact]
        public void CoolingTimeOfEveryGeometryAndCycleTime_AmorphousSemiCrystallineWithAndWithoutAdditive()
        {
            // This check fails whenever a geometry type is added without a test part.
            // KuehlzeitenPP is indexed by type as well, so it would throw on a missing entry.
            Assert.Equal(Enum.GetValues(typeof(ETypeOfGeometrie)).Length, AlleGeometrien.Count);

            foreach (var formStoff in new[] { PP(), PS() })
            {
                var p = Rechnen(Projekt(formStoff, AlleGeometrien.Select(kv => Geometrie(kv.Key, kv.Value)).ToArray()));
                Assert.True(p.AllInputsFuerKuehlzeitBerechnungOk);
                foreach (var g in p.Geometrien)
                    Assert.True(g.Kuehlzeit > 0 && g.Kuehlzeit < 200, $"{formStoff.Polymere.Kuerzel} {g.TypeOfGeometrie}: {g.Kuehlzeit}");
                if (formStoff.Polymere.Kuerzel == "PP")
                    foreach (var g in p.Geometrien)
                        Assert.True(Math.Abs(KuehlzeitenPP[g.TypeOfGeometrie] - g.Kuehlzeit.Value) < 0.01, $"PP {g.TypeOfGeometrie}: {g.Kuehlzeit}");
                // Handling device: 2 s demoulding + 1.5 * 3 s dry cycle.
                Assert.Equal(6.5, p.EntformzeitUndTrockenlaufzeit);
            }

            // A 2 mm plate: semi-crystalline PP takes longer than amorphous PS (heat of fusion).
            var platte = "s=2";
            var pp = Rechnen(Projekt(PP(), Geometrie(ETypeOfGeometrie.UnendlichePlatte, platte)));
            var ps = Rechnen(Projekt(PS(), Geometrie(ETypeOfGeometrie.UnendlichePlatte, platte)));
            // KF2 carries the heat-of-fusion term: it is positive for semi-crystalline PP and zero
            // for amorphous PS.
            Assert.True(pp.Geometrien[0].KF2 > 0 && ps.Geometrien[0].KF2 == 0);
            Assert.InRange(pp.Geometrien[0].Kuehlzeit.Value, 3, 30);
            Assert.InRange(ps.Geometrien[0].Kuehlzeit.Value, 3, 30);

            // 30 % glass fibre conducts heat better: the compound cools faster.
            var ppGf = Projekt(PP(), Geometrie(ETypeOfGeometrie.UnendlichePlatte, platte));
            // The same value for both bounds gives a fixed 30 % share.
            ppGf.AddZusatzstoffanteil(new ZusatzStoffAnteil { ZusatzStoffe = Glasfaser(), ProzentVon = 30, ProzentBis = 30 });
            Rechnen(ppGf);
            Assert.True(ppGf.Geometrien[0].Kuehlzeit < pp.Geometrien[0].Kuehlzeit);
        }

        [Fact]
        public void RecommendedRangesPressureHintsAndConflicts()
        {
            var p = Rechnen(Projekt(PP(), Geometrie(ETypeOfGeometrie.UnendlichePlatte, "s=2")));
            // No quality demand (comparison number 0): lower halves of the material ranges.
            Assert.True(p.GetEmpfohlenerMasseTempBereich(out var mVon, out var mBis));
            // PP's mass temperature range 220–280 °C has its lower half at 220–250 °C.
            Assert.Equal((220, 250), (mVon.Value, mBis.Value));
            Assert.True(p.GetEmpfohlenerKonturTempBereich(out var kVon, out var kBis));
            // PP's contour range 20–60 °C has its lower half at 20–40 °C.
            Assert.Equal((20, 40), (kVon.Value, kBis.Value));
            // Rheology score 4 (medium flow resistance + medium flowability): minimum + 400 bar.
            Assert.Equal(1000, p.CalcGeschaetzterEinspritzdruck);
            // This plain setup produces no hint and no conflict.
            Assert.Empty(p.Ergebnisse);

            // Cooling bath with precision work: a conflict, and no cooling time.
            p.TypeOfZusatzkuehlung = ETypeOfZusatzkuehlung.ImTemperierbad;
            p.TypeOfFertigungsGenauigkeit = ETypeOfFertigungsGenauigkeit.Praezisionsfertigung;
            Rechnen(p);
            Assert.Contains(p.Ergebnisse, e => e.TypeOfErgebnis == Ergebnis.ETypeOfErgebnis.Konflikt);
            // Once the conflict is there, no cooling time is given.
            Assert.Null(p.Geometrien[0].Kuehlzeit);

            // The user's hint stays across a recalculation; computed results are rebuilt.
            p.AddNutzerHinweisIfNotExists(new Ergebnis { Info = "fehlt", TypeOfErgebnis = Ergebnis.ETypeOfErgebnis.NutzerHinweis });
            // Going back from precision work removes the conflict, so the recalculation yields a
            // cooling time again.
            p.TypeOfFertigungsGenauigkeit = ETypeOfFertigungsGenauigkeit.Genaufertigung;
            Rechnen(p);
            // The user's hint comes first, followed by one rebuilt computed hint; the conflict is
            // gone.
            Assert.Equal(new[] { Ergebnis.ETypeOfErgebnis.NutzerHinweis, Ergebnis.ETypeOfErgebnis.Hinweis }, p.Ergebnisse.Select(e => e.TypeOfErgebnis).ToArray());
            Assert.NotNull(p.Geometrien[0].Kuehlzeit);

            // A contour too warm for a thin amorphous wall to reach its demoulding temperature: a note, no cooling time.
            var warm = Projekt(PS(), Geometrie(ETypeOfGeometrie.UnendlichePlatte, "s=1.5"));
            // A 70 °C contour on a 1.5 mm PS wall leaves the part unable to reach its demoulding
            // temperature.
            warm.KonturTemperatur = 70;
            Rechnen(warm);
            Assert.NotNull(warm.Geometrien[0].KonfliktHinweis);
            Assert.Null(warm.Geometrien[0].Kuehlzeit);

            // Missing inputs: nothing recommended, nothing computed.
            var offen = Projekt(PP(), Geometrie(ETypeOfGeometrie.UnendlichePlatte, "s=2"));
            offen.FormmasseFliessfaehigkeit = null;
            // Both answers are cleared, so the inputs count as incomplete.
            offen.TypeOfWerkzeugKonturWerkstoffe = null;
            Rechnen(offen);
            Assert.False(offen.AllInputsFuerKuehlzeitBerechnungOk);
            Assert.False(offen.GetEmpfohlenerMasseTempBereich(out _, out _));
            Assert.Null(offen.CalcGeschaetzterEinspritzdruck);
            // With inputs missing, neither the pressure estimate nor the cooling time is computed;
            // both stay null.
            Assert.Null(offen.Geometrien[0].Kuehlzeit);
        }

        [Fact]
        public void ResidenceTime()
        {
            // As VerweilzeitViewModel: melt density from the polymer's specific volume, with 30 % GF.
            var spezVolumen = new DmFormStoff(PP()).GetSpezVolumenImSchmelzzustand();
            // Melt density is the reciprocal of the specific volume: 1 / 1.33 ≈ 0.7519 g/cm³.
            var dichte = VerarbeitungsKennwerte.Calc_DichteDerSchmelze(spezVolumen);
            Assert.Equal(1 / 1.33, dichte.Value, 6);
            // Each tuple holds the filler's mass fraction (0.3) and its density (2.54).
            var dichteGf = VerarbeitungsKennwerte.Calc_DichteDerSchmelzeMitZusatzstoffen(spezVolumen,
                new List<Tuple<double, double>> { Tuple.Create(0.01 * 30, 2.54) });
            // 0.7 × 1.33 + 0.3 / 2.54 = 0.931 + 0.1181 = 1.0491 cm³/g, so the density is about
            // 0.9532 g/cm³.
            Assert.Equal(1 / (0.7 * 1.33 + 0.3 / 2.54), dichteGf.Value, 6);

            // 100 cm³ stroke, 20 s cycle, 4 cavities of 10 g, runner factor 0.5.
            var verweilzeit = VerarbeitungsKennwerte.Calc_Verweilzeit_Minuten(100, 20, dichte, 10, 0.5, 4);
            // 1.5 × 100 × 20 × 0.7519 = 2255.6. Divided by 4 × (10.2 + 1.581) = 47.12 this gives
            // 47.87, and divided by 60 about 0.798 minutes.
            Assert.Equal(1.5 * 100 * 20 * dichte.Value / (4 * (10.2 + 0.5 * Math.Sqrt(10))) / 60, verweilzeit.Value, 9);
            // Without a cavity count the residence time is null, not a fault.
            Assert.Null(VerarbeitungsKennwerte.Calc_Verweilzeit_Minuten(100, 20, dichte, 10, 0.5, null));

            // Allowed 5..20 min for 200..260 °C, at 230 °C: 12.5 min.
            Assert.Equal(12.5, VerarbeitungsKennwerte.Calc_ZulässigeVerweilzeit_ThermischeSchädingung_Minuten(5, 20, 200, 260, 230));
        }

        [Fact]
        public void LibraryCalculations()
        {
            // Container: water column of 2 m gives 19620 N/m²; hoop stress of a 1000 mm tank with a 2 mm wall.
            var p = Behälterberechnungen.MaxWanddruck_Npm2(1.0, 2000);
            // 1.0 × 2000 × 9.81 = 19620 N/m².
            Assert.Equal(19620, p.Value, 6);
            // 19620 N/m² is 0.01962 N/mm². Multiplied by 1000 and divided by 2 and 2, the stress
            // is 4.905.
            Assert.Equal(0.01962 * 1000 / 2 / 2, Behälterberechnungen.Calculation_MaximaleSpannung("Tank", p, 1000, 1, 2).Value, 9);
            // The 0.09 is 0.3², that is 1 − ν² with ν = 0.3. So 1000 × (12 × 0.91)^0.25 / 100 ≈
            // 18.18.
            Assert.Equal(1000 * Math.Pow(12 * (1 - 0.09), 0.25) / Math.Sqrt(1000 * 10), Behälterberechnungen.CalcSchlankheitsGrad_Atomar(1000, 0.3, 1000, 10).Value, 9);

            // Gear: torque 10 N·m at 1000 rpm driving 500 rpm gives 20 N·m; 1 kW at 1000 rpm gives 9.55 N·m (P in W).
            Assert.Equal(20, BetriebsdatenZahnrad.CalcDrehmoment(10, 1000, 500).Value, 9);
            // M = P / (2π n / 60). 1000 W at 1000 rpm gives 9.5493 N·m; at 2000 rpm the torque
            // halves to 4.77465 N·m.
            BetriebsdatenZahnrad.CalcDrehmoment(1000, 1000, 2000, out var mKlein, out var mGross);
            Assert.Equal((9.5493, 4.77465), (mKlein.Value, mGross.Value));

            // Deformation: temperature factor e^(-0.015 * (73 - 23)) and E from Shore D 50.
            Assert.Equal(Math.Exp(-0.75), Deformationskennwerte.Calc_Temperaturfaktor(15, 73), 12);
            // E from Shore D hardness is 1.1 to the power of the hardness: 1.1^50 ≈ 117.4.
            Assert.Equal(Math.Pow(1.1, 50), Deformationskennwerte.CalcE0ModulByShorehärte(true, 50).Value, 9);

            // Thermal: heat penetration of PA6 (1.14 g/cm³, 0.23 W/mK, 1700 J/kgK) = sqrt(ρλc).
            Assert.Equal(Math.Sqrt(1.14 * 0.23 * 1700), ThermischeKennwerte.CalcWaermeeindringZahl(1.14, 0.23, 1700).Value, 9);

            // Wear: dry friction of semi-crystalline thermoplastics (e.g. POM) on steel 0.2..0.4, mean 0.3.
            Verschleisskennwerte.GetOrientierungsMittelWert_ReibungsKoeffizientTrockengleitreibungPolymerStahl(false, EKunststoffeWerkstoffGruppe.TeilkristallineTP_Und_TPE_ShoreDGrößer60, out var mu);
            // The mean of the 0.2–0.4 range is 0.3.
            Assert.Equal(0.3, mu.Value, 9);
            Assert.Equal(0.6, BasisdatenZahnrad.GetWaermeEindringZahl(EKunststoffeWerkstoffGruppe.AmorpheTP_Und_TPE_ShoreDGrößer60));
        }

        #endregion

        #region Rules and error paths

        [Fact]
        public void InvalidGeometryDimensions_AreReportedOrSkipped()
        {
            // Each inline note gives the rule that part breaks, so every part fails in its own
            // way.
            var p = Rechnen(Projekt(PP(),
                Geometrie(ETypeOfGeometrie.Zylinder, "l=4;d=6"),               // l not above d
                Geometrie(ETypeOfGeometrie.Flachring, "da=44;di=40;h=4"),      // higher than wide
                Geometrie(ETypeOfGeometrie.EllipsenPrisma, "a=4;b=8;l=40"),    // axes swapped
                Geometrie(ETypeOfGeometrie.GekruemmtePlatte, "s=4;r=1"),       // no inner radius
                Geometrie(ETypeOfGeometrie.Quader, "a=40;b=30")));             // s missing
            var g = p.Geometrien;
            // The first three parts break a geometry rule and carry that rule's message as their
            // info.
            Assert.Equal(PolCycleTime.Language.Properties.Resources.ZylinderBedingung, g[0].InfoGeometrieBedingung);
            Assert.Equal(PolCycleTime.Language.Properties.Resources.FlachringBedingung, g[1].InfoGeometrieBedingung);
            Assert.Equal(PolCycleTime.Language.Properties.Resources.EllipsenPrismaBedingung, g[2].InfoGeometrieBedingung);
            // The curved plate is missing an inner radius, so it gets no cooling time.
            Assert.Null(g[3].Kuehlzeit);
            Assert.False(g[4].AlleParameterGesetzt());
            Assert.Null(g[4].Kuehlzeit);
            // One incomplete geometry is enough to make the project-wide check fail.
            Assert.False(p.AlleParameterAllerGeometrienSindGesetzt());
            Assert.ThrowsAny<Exception>(() => GeometrieBase.CreateGeometrieInstance("Wuerfel", "x"));

            // The flat ring cools across its height: same as a plate strip of that height and width.
            var ring = Rechnen(Projekt(PP(), Geometrie(ETypeOfGeometrie.Flachring, "da=60;di=40;h=2"), Geometrie(ETypeOfGeometrie.Quader, "a=10;b=100000;s=2")));
            // The ring's radial width is (60 − 40) / 2 = 10 mm and its height is 2 mm. A 10 mm by
            // 100000 mm block 2 mm thick acts as a plate strip, and both cooling times must agree
            // to three decimals.
            Assert.Equal(ring.Geometrien[1].Kuehlzeit.Value, ring.Geometrien[0].Kuehlzeit.Value, 3);
        }

        [Fact]
        public void MissingPolymerData_GivesNoResultInsteadOfAFault()
        {
            // Semi-crystalline without heat of fusion: the cooling time stays open.
            var p = Rechnen(Projekt(PP(ohne: "SchmelzWaerme"), Geometrie(ETypeOfGeometrie.UnendlichePlatte, "s=2")));
            // Leaving out the heat of fusion leaves the semi-crystalline cooling time null instead
            // of throwing.
            Assert.Null(p.Geometrien[0].Kuehlzeit);

            // An own polymer is only accepted complete; the structure code decides which temperatures it needs.
            var eigen = new DmPolymer
            {
                Designation = "PP eigen", TypeOfPolymerStruktur = EPolymerStruktur.TeilkristallinerThermoplast,
                DichteVon = 0.9, DichteBis = 0.91, E0ModulVon = 1300, E0ModulBis = 1800, SpezWaermekapazitaetSchmelze = 2.2,
                WaermeLeitfaehigkeitSchmelze = 0.19, WaermeLeitfaehigkeitBeiErstarrung = 0.22, MindestEinspritzdruck = 600,
                SpezVolumenImSchmelzZustand = 1.33, MasseTemperaturVon = 220, MasseTemperaturBis = 280, KonturTemperaturVon = 20,
                KonturTemperaturBis = 60, Schmelztemperatur = 165, Erstarrungstemperatur = 125, VolumenbezogeneSchmelzwaerme = 90,
            };
            // All values are present for the semi-crystalline structure, so the data count as
            // valid.
            Assert.True(eigen.DataAreValid());
            eigen.VolumenbezogeneSchmelzwaerme = null;
            // A semi-crystalline polymer needs the heat of fusion, so without it the data are
            // invalid.
            Assert.False(eigen.DataAreValid());
            eigen.TypeOfPolymerStruktur = EPolymerStruktur.AmorpherThermoplast;
            eigen.GlasTemperatur = 100;
            // The amorphous structure needs a glass temperature instead and not the heat of
            // fusion, so the same data become valid again.
            Assert.True(eigen.DataAreValid());

            // The stored structure codes and the enum name the same structures.
            Assert.Equal("teilkristalliner Thermoplast", new DmFormStoff(PP()).GetPolymerStrukturAsText());
            // The stored structure codes of PP and PS read back as the matching texts.
            Assert.Equal("amorpher Thermoplast", new DmFormStoff(PS()).GetPolymerStrukturAsText());
        }

        [Fact]
        public void AdditiveShareOfTheProject_EntersTheHeatOfFusionTerm()
        {
            var p = Projekt(PP());
            var ohne = p.CalcSpezifischeSchmelzwaermeleitFaehigkeitTeilkristallinerTPs();
            // Without additives the term is conductivity over heat of fusion: 0.22 / 90 ≈
            // 0.002444.
            Assert.Equal(0.22 / 90, ohne.Value, 12);

            // 30 % GF: only 70 % of the mass melts, and the fibres raise the conductivity (fle > 1).
            p.AddZusatzstoffanteil(new ZusatzStoffAnteil { ZusatzStoffe = Glasfaser(), ProzentVon = 30, ProzentBis = 30 });
            // The additive enters only through a recalculation, so Rechnen runs before
            // Calc_SchmelzwaermeKennzahl is read.
            Rechnen(p);
            // With 70 % of the mass melting, 0.22 / (90 × 0.7) ≈ 0.003492. The fibres raise the
            // conductivity, so the real value must lie above this.
            Assert.True(p.Calc_SchmelzwaermeKennzahl > 0.22 / (90 * 0.7));
            // The calculation method and the stored result must give the same number.
            Assert.Equal(p.CalcSpezifischeSchmelzwaermeleitFaehigkeitTeilkristallinerTPs().Value, p.Calc_SchmelzwaermeKennzahl.Value, 12);
        }

        [Fact]
        public void DemoForcedValues_ChangeTheResultAsTheirRulesSay()
        {
            // Chromium steel (the demo's tool material) conducts worse than usual steel: warmer contour, longer cooling.
            var chrom = Rechnen(Projekt(PS(), Geometrie(ETypeOfGeometrie.UnendlichePlatte, "s=2")));
            // The same PS plate, differing only in the tool material (190 instead of 140).
            var ueblich = Projekt(PS(), Geometrie(ETypeOfGeometrie.UnendlichePlatte, "s=2"));
            ueblich.TypeOfWerkzeugKonturWerkstoffe = ETypeOfWerkzeugKonturWerkstoffe.UeblicheKonturstaehle;
            Rechnen(ueblich);
            Assert.True(chrom.Calc_MittlereWerkzeugKonturTemperatur > ueblich.Calc_MittlereWerkzeugKonturTemperatur);
            Assert.True(chrom.Geometrien[0].Kuehlzeit > ueblich.Geometrien[0].Kuehlzeit);

            // A tool material without a heat-penetration number stops before the geometries.
            var ohneZahl = Projekt(PS(), Geometrie(ETypeOfGeometrie.UnendlichePlatte, "s=2"));
            // HartNickel has no entry in Wkz, so there is no heat-penetration number for it.
            ohneZahl.TypeOfWerkzeugKonturWerkstoffe = ETypeOfWerkzeugKonturWerkstoffe.HartNickel;
            Rechnen(ohneZahl);
            Assert.Null(ohneZahl.Calc_MittlereWerkzeugKonturTemperatur);
            // Without that number the contour temperature stays null and the geometries get no
            // cooling time.
            Assert.Null(ohneZahl.Geometrien[0].Kuehlzeit);

            // Gravity demoulding takes its time from the cavity count (8 cavities: 1.5 s).
            chrom.ZyklusZeitTypeOfEntformung = EZykluszeitTypeOfEntformung.Schwerkraft;
            chrom.Werkzeugfachzahl = 8;
            Rechnen(chrom);
            // 8 cavities give 1.5 s for demoulding, plus 1.5 × 3 s dry cycle, so 6.0 s in all.
            Assert.Equal(1.5 + 1.5 * 3, chrom.EntformzeitUndTrockenlaufzeit);
        }

        #endregion
    }
}
