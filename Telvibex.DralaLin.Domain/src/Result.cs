/*
 * Describes one named calculation result with a unit, a value range from ValueVon to ValueBis, the
 * runtime type of those values, and whether it is a final or an intermediate result. A static
 * lookup maps the display names of reference values to text naming what each value depends on,
 * mostly taken from localized resources.
 */
using Telvibex.DralaLin.Language.Properties;
using System;

namespace Telvibex.DralaLin.Domain
{
    public class Result
    {
        /// <summary>
        /// Ergebnis is 0, so a new Result counts as a final result unless ZwischenErgebnis is set.
        /// </summary>
        public enum ETypeOfResult
        {
            Ergebnis = 0,
            ZwischenErgebnis = 10
        }




        private object _valueVon;

        public string Name { get; set; }

        public ETypeOfResult TypeOfResult { get; set; }

        public Type TypeOfValue { get; set; }

        public string Unit { get; set; }



        /// <summary>
        /// Both ends of the range are typed as object. TypeOfValue records their type for callers,
        /// and no member here compares the values against it.
        /// </summary>
        public object ValueBis { get; set; }



        public object ValueVon
        {
            get
            {
                return _valueVon;
            }

            set
            {
                _valueVon = value;
            }
        }



        /// <summary>
        /// The name must match exactly, including case and any "(Orientierungswert)" suffix, and
        /// unknown names return null. Two names map to the same resource. One case returns a fixed
        /// German string instead of a resource.
        /// </summary>
        public static string GetAbhaengigkeitsInfoOrientierungswerte(string nameOfOrientierungsWert)
        {
            switch (nameOfOrientierungsWert)
            {
                case "Stillstandzeiten in % (Orientierungswert)":
                    return Resources.Fertigungsverfahren;

                case "jährlich verfügbare Maschinenlaufzeit (Orientierungswert)":
                    return Resources.Fertigungsverfahren__verfügbare_Maschinenlaufzeit_pro_Jahr;

                case "Stückzahl für Werkzeugabschreibung":
                    return Resources.Fachzahl__Verschleißstandzahl;

                case "Formkontur-Kosten":
                    return Resources.Werkzeugkosten_Abschätzung__Mindest__und_Maximal_Fachzahl;

                case "Kalkulations-Werkzeug-Kosten":
                    return "Werkzeuggrundkosten, Formkonturkosten, Fachzahl";

                case "Verschleiß-Standzahl (Abschätzung)":
                    return Resources.Werkzeugkompliziertheit__Werkzeugbeanspruchung__Verschleißwiderstand__usw;

                case "Angußabfall-Zuschlag":
                    return Resources.Fertigungsverfahren__Angußanschnitt__Fertigteilmasse;

                case "Fertigungskosten-Zuschlagsfaktor":
                    return Resources.Erfahrungswert;

                case "Qualitäts-Sicherungs-Zuschlagssatz":
                    return Resources.Fertigungstoleranz_Anforderungen;

                case "Materialverlust-Zuschlag":
                    return Resources.Fertigungsverfahren;

                case "Jahresabschreibungssatz":
                    return Resources.Fertigungsverfahren__Schicht_System;

                case "Jahresverrechnungssatz (Instandhaltung, Reparatur, Wartung)":
                    return Resources.Schichtsystem;

                default: return null;
            }
        }


    }
}
