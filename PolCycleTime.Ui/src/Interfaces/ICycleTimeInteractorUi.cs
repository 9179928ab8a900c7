/*
 * Contract of delegate properties that the UI invokes and the implementing side assigns: adding or
 * editing own additives, polymers and injection machines returns a list of that type, and the two
 * string-to-bool functions answer whether an item is currently used. An unassigned property is
 * null, so invoking it throws.
 */
using System;
using System.Collections.Generic;
using PolCycleTime.Domain;

namespace PolCycleTime.Ui.Interfaces
{
    public interface ICycleTimeInteractorUi
    {
        Func<Additive, List<Additive>> OnAddOwnZusatzstoff { get; set; }

        Func<Additive, string, List<Additive>> OnEditedOwnZusatzstoff { get; set; }

        Func<DmPolymer, List<DmPolymer>> OnAddOwnPolymer { get; set; }

        Func<DmPolymer, string, List<DmPolymer>> OnEditedOwnPolymer { get; set; }

        Func<string, bool> OnPolymerIsCurrentUsed { get; set; }

        Func<string, bool> OnZusatzstoffIsCurrentUsed { get; set; }

        Func<SgMaschine, List<SgMaschine>> OnAddOwnSgMaschine { get; set; }

        Func<SgMaschine, string, List<SgMaschine>> OnEditedOwnMaschine { get; set; }

    }
}
