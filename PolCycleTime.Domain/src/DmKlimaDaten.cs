/*
 * Offers static helpers on climate records: one picks the German or English designation, and one
 * returns a standard-climate record only when its semicolon-separated Köppen list contains a given
 * code.
 */
using System.Linq;
using Telvibex.Common.Language;
using Telvibex.DataModel.Core.Climate;

namespace PolCycleTime.Domain
{
    public class DmKlimaDaten
    {
        private readonly KlimaDaten _klimaDaten;

        public static string GetBezeichnung(KlimaDaten klimaDaten, string language)
        {
            // Any language starting with "de" (lower-cased first) picks Bezeichnung; a null record
            // gives null.
            return language.ToLower().StartsWith("de") ? klimaDaten?.Bezeichnung : klimaDaten?.BezeichnungEn;
        }

        public DmKlimaDaten(KlimaDaten klimaDaten)
        {
            _klimaDaten = klimaDaten;
        }

        public static KlimaDaten GetDataByKoeppenKuerzel(KlimaDaten klimaDaten, string koeppenKuerzel)
        {
            // A record of any other climate type is rejected before the list is checked.
            if (klimaDaten.TypeOfKlima != KlimaEnum.StandardKlima)
                return null;

            // Entries must match exactly: "Cfb;Dfb" contains "Cfb" but not "cfb" or "Cf". A null
            // list gives null, and a code listed twice makes SingleOrDefault throw.
            var koeppenListe = klimaDaten.KoeppenKlassifikationen?.Split(';').ToList();

            var koeppenK = koeppenListe?.SingleOrDefault(m => m == koeppenKuerzel);
            if (koeppenK == null) return null;

            return klimaDaten;
        }
    }
}
