/*
 * Enforces demo limits on conditioning projects. Geometries are limited to Zylinder and Hohlkugel,
 * and the desired water content must lie between MinAllowedWassergehalt and
 * MaxAllowedWassergehalt, which default to 0 and 2.9. When IsDemoVersion is false, every check
 * passes. The type-based geometry check and the range check report rejections to handlers added
 * with RegisterForOnDemoVersionInfo, while the enum-based geometry check returns false without
 * notifying anyone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telvibex.PolCycleTime.Common.Domain.Geometrien;
using Telvibex.PolCycleTime.Common.Domain.Konditionierung;
using PolCycleTime.Language.Properties;

namespace PolCycleTime.Conditioning.Ui.Provider
{
    public class DemoVersionProviderConditioning
    {
        public bool IsDemoVersion { get; set; } = true;

        public double MaxAllowedWassergehalt { get; set; } = 2.9;
        public double MinAllowedWassergehalt { get; set; }

        private Action<string> OnDemoVersionInfo { get; set; }

        public bool CheckAndResetAllProjectValuesAgainstDemoVersion(ConditioningProject project)
        {
            // A missing project or conditioning type counts as acceptable, and nothing is changed.
            if (project?.TypeOfKonditionierung == null) return true;

            //Mittlerer Wassergehalt
            if (!GewünschterWassergehaltOk(project.MittlererWassergehalt))
            {
                // A rejected value is overwritten with the maximum, so 3.5 becomes 2.9, and
                // returning false tells the caller that a value was reset.
                project.MittlererWassergehalt = MaxAllowedWassergehalt;
                return false;
            }

            return true;
        }

        public bool CheckGeometrieIsUseable(
            GeometrieBase.ETypeOfGeometrie typeOfGeometrie)
        {
            if (!IsDemoVersion)
                return true;

            if (typeOfGeometrie == GeometrieBase.ETypeOfGeometrie.Zylinder || typeOfGeometrie == GeometrieBase.ETypeOfGeometrie.Hohlkugel)
                return true;

            return false;
        }

        public List<long> GetNotUseableGeometrieIds(List<GeometrieBase> projectGeometries)
        {
            // IsGeometrieUseable runs for each geometry with its runtime type, so each rejected
            // geometry raises one notification. The list must not be null.
            return projectGeometries
                .Where(m => !IsGeometrieUseable(m.GetType()))
                .Select(m => m.Id)
                .ToList();
        }

        public bool IsGeometrieUseable(Type type)
        {
            if (type == null)
                return true;

            if (!IsDemoVersion)
                return true;

            if (type == typeof(Zylinder))
                return true;

            if (type == typeof(Hohlkugel))
                return true;
            
            OnDemoVersionInfo?.Invoke(Resources.In_der_DEMO_Version_sind_nur_die_Geometrien__Zylinder__und__Hohlkugel__nutzbar_);
            return false;
        }

        public bool GewünschterWassergehaltOk(double? wassergehalt)
        {
            // A null value is not checked and passes even in the demo.
            if (!wassergehalt.HasValue)
                return true;
            if (!IsDemoVersion)
                return true;

            //In der DEMO Version ist der gewünschte Wassergehalt entsprechend zulässig

            if (wassergehalt <= MaxAllowedWassergehalt &&
                wassergehalt >= MinAllowedWassergehalt) return true;

            OnDemoVersionInfo?.Invoke(string.Format(Resources.In_der_DEMO_Version_ist_der_gewünschte_Wassergehalt_nur_im_Bereich_von__0_____1___zulässig, MinAllowedWassergehalt, MaxAllowedWassergehalt));

            return false;
        }

        public void RegisterForOnDemoVersionInfo(Action<string> handler)
        {
            // A handler already in the invocation list is skipped, so registering the same
            // delegate twice still notifies it only once.
            if (OnDemoVersionInfo == null || !OnDemoVersionInfo.GetInvocationList().Contains(handler))
                OnDemoVersionInfo = (Action<string>)Delegate.Combine(OnDemoVersionInfo, handler);
        }
    }
}
