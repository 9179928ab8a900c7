/*
 * Keeps one list of VerweilzeitData_Dto in memory. The setter stores the reference as given, and
 * the getter returns it, or null before any set.
 */
using System.Collections.Generic;
using PolCycleTime.Domain.DTO;

namespace PolCycleTime.Ui.Provider
{
    public class StateProvider
    {
        private List<VerweilzeitData_Dto> _verweilzeitDaten;

        public void SetVerweilzeitDaten(List<VerweilzeitData_Dto> alleVerwielzeitDaten)
        {
            _verweilzeitDaten = alleVerwielzeitDaten;
        }

          public List<VerweilzeitData_Dto> GetVerweilzeitDaten()
        {
            return _verweilzeitDaten;
        }
    }
}
