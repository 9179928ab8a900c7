/*
 * Pairs a polymer with a flag marking it as user-owned data. The static IsValid check is shared,
 * among others, by OwnPolymerViewModel's OK command.
 */
using Telvibex.PolCycleTime.Common.Domain.Konditionierung;
using Telvibex.Common;

namespace PolCycleTime.Conditioning.Ui.Tuples
{
    public class PolymerItem
    {
        #region Public Konstruktoren

        public PolymerItem(ConditioningPolymer polymer, bool ownData)
        {
            Polymer = polymer;
            OwnData = ownData;
        }

        #endregion Public Konstruktoren

        #region Public Eigenschaften

        public bool OwnData { get; set; } = false;
        public ConditioningPolymer Polymer { get; set; }

        #endregion Public Eigenschaften

        #region Public Methoden

        public static bool IsValid(ConditioningPolymer polymer)
        {
            // A polymer passes only when it is non-null, has a non-blank name, and all four
            // numeric parameters are strictly positive. For example, BasisTemperatur 0 fails even
            // if everything else is set.
            return polymer != null &&
            !string.IsNullOrWhiteSpace(polymer.Bezeichnung) &&
                   polymer.WassersättigungsKonzentration > 0 &&
                   polymer.AktivierungsEnergie > 0 &&
                   polymer.BasisTemperatur > 0 &&
                   polymer.BasisDiffusionsKoeffizient > 0;
        }

        #endregion Public Methoden
    }
}
