using System;

namespace Telvibex.Common.Calculations
{
    public static class Mathematic
    {
        /// <summary>
        /// Rounds to the nearest multiple of roundTo (halves away from zero), e.g. 98765 to 1000 gives 99000.
        /// A null value stays null; roundTo of 1 or less leaves the value as it is.
        /// </summary>
        public static int? Round(int? value, int roundTo)
        {
            if (!value.HasValue || roundTo <= 1)
                return value;

            return (int)(Math.Round((double)value.Value / roundTo, MidpointRounding.AwayFromZero) * roundTo);
        }
    }
}
