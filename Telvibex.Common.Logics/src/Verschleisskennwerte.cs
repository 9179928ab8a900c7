/*
 * Lookup tables for sliding conditions without active lubricant: one factor per application
 * condition, and one friction-coefficient range per plastic material group, with a midpoint
 * derived from that range. The midpoint method calls the range method and averages its two
 * outputs.
 */
using System.Collections.Generic;
using Telvibex.Common.Calculations;

namespace Telvibex.Common.Logics
{
    public abstract class Verschleisskennwerte
    {
        #region Methoden

        /// <summary>
        /// Dry sliding or PTFE gives 1.0, friction-reducing additives give 0.5, and moist or
        /// grease-contaminated surfaces give 0.3; null or any other value returns null.
        /// </summary>
        public static double? GetAnwendungsFaktor(ETypeOfAnwendungsBedingungOhneAktiveSchmierstoffe? typeOfAnwendungsBedingungFügenLösen)
        {
            if (typeOfAnwendungsBedingungFügenLösen != null)
                switch (typeOfAnwendungsBedingungFügenLösen)
                {

                    case ETypeOfAnwendungsBedingungOhneAktiveSchmierstoffe.Feuchte_bzw_fettverunreinigte_Reibflächen:
                        return 0.3;

                    case ETypeOfAnwendungsBedingungOhneAktiveSchmierstoffe.Trockengleitreibung_bzw_Werkstoff_PTFE:
                        return 1.0;

                    case ETypeOfAnwendungsBedingungOhneAktiveSchmierstoffe.Reibkraftmindernde_Zusatzstoffe:
                        return  0.5;

                    default:
                        break;
                }
            
            return null;
        }
        public static void GetOrientierungsMittelWert_ReibungsKoeffizientTrockengleitreibungPolymerStahl(bool mitReibkratftMinderndenZusatzStoffen, EKunststoffeWerkstoffGruppe? wstGruppe, out double? mittelwert)
        {
            GetOrientierungsWerte_ReibungsKoeffizientTrockengleitreibungPolymerStahl(mitReibkratftMinderndenZusatzStoffen, wstGruppe, out double? von, out double? bis);
            // The & operator evaluates both null checks, and the result is null unless both bounds
            // are set. Example: Duroplaste without additives gives 0.2 and 0.4, so the mean is
            // 0.3.
            mittelwert = von != null & bis.HasValue ? (von.Value + bis.GetValueOrDefault()) / 2 : (double?)null;
        }
        public static void GetOrientierungsWerte_ReibungsKoeffizientTrockengleitreibungPolymerStahl(bool mitReibkratftMinderndenZusatzStoffen, EKunststoffeWerkstoffGruppe? wstGruppe, out double? von, out double? bis)
        {
            // Both outputs start null, so a null group or an unhandled value leaves them null.
            von = bis = null; 
            if (wstGruppe == null)
                return;

            // The additive flag lowers the range only for the two Shore-above-60 groups and
            // Duroplaste; the Shore-up-to-60 groups and PTFE ignore it.
            switch (wstGruppe)
            {
                case EKunststoffeWerkstoffGruppe.TeilkristallineTP_Und_TPE_ShoreDGrößer60:
                    von = mitReibkratftMinderndenZusatzStoffen ? 0.1 : 0.2;
                    bis = mitReibkratftMinderndenZusatzStoffen ? 0.2 : 0.4;
                    break;
                case EKunststoffeWerkstoffGruppe.Duroplaste:
                    von = mitReibkratftMinderndenZusatzStoffen ? 0.1 : 0.2;
                    bis = mitReibkratftMinderndenZusatzStoffen ? 0.2 : 0.4;
                    break;
                case EKunststoffeWerkstoffGruppe.TeilkristallineTP_Und_TPE_ShoreDBis60:
                    von = 0.4;
                    bis = 0.6;
                    break;
                case EKunststoffeWerkstoffGruppe.AmorpheTP_Und_TPE_ShoreDGrößer60:
                    von = mitReibkratftMinderndenZusatzStoffen ? 0.2 : 0.4;
                    bis = mitReibkratftMinderndenZusatzStoffen ? 0.3 : 0.6;
                    break;
                case EKunststoffeWerkstoffGruppe.AmorpheTP_Und_TPE_ShoreDBis60:
                    von = 0.6;
                    bis = 0.8;
                    break;
                case EKunststoffeWerkstoffGruppe.PTFE:
                    von = 0.1;
                    bis = 0.2;
                    break;

         
            }
            
        }
        #endregion

    }
}
