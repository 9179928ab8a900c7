/*
 * Looks up a fixed heat penetration number for a plastics material group. A missing group gives
 * null. Two groups share 0.7, one gets 0.6 and one gets 0.8.
 */
using Telvibex.EventLogging;
using System;

namespace Telvibex.Common.Logics
{
    public abstract class BasisdatenZahnrad
    {
        public static double? GetWaermeEindringZahl(EKunststoffeWerkstoffGruppe? eKunststoffeWerkstoffGruppe)
        {
            if (!eKunststoffeWerkstoffGruppe.HasValue)
            {
                return null;
            }
            if (eKunststoffeWerkstoffGruppe.HasValue)
            {
                switch (eKunststoffeWerkstoffGruppe.GetValueOrDefault())
                {
                    case EKunststoffeWerkstoffGruppe.TeilkristallineTP_Und_TPE_ShoreDGrößer60:
                    case EKunststoffeWerkstoffGruppe.PTFE:
                        return 0.7;
                    case EKunststoffeWerkstoffGruppe.AmorpheTP_Und_TPE_ShoreDGrößer60:
                        return 0.6;
                    case EKunststoffeWerkstoffGruppe.Duroplaste:
                        return 0.8;
                }
            }
            // Reached for any group value that none of the four cases above matches, so such a
            // group fails loudly instead of yielding a number.
            throw new NotImplementedException();
        }
    }
}
