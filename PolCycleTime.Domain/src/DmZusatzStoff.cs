/*
 * Wraps a ZusatzStoff and looks up its property values by Stoffeigenschaften.Key, returning each
 * as a nullable double. The static forms take the additive as an argument, so DmZusatzStoffAnteil
 * can read values without building a wrapper. The instance members apply the same lookups to the
 * wrapped entity. WertVon and WertBis are read the same way, differing only in which field is
 * parsed.
 */
using System;
using System.Globalization;
using System.Linq;
using PolCycleTime.DataModel.Core;

namespace PolCycleTime.Domain
{
    /// <summary>
    /// Reads additive property values. Numbers are parsed in the invariant format the database
    /// stores, and any failure gives null.
    /// </summary>
    public class DmZusatzStoff
    {
        private readonly ZusatzStoff _zusatzStoff;

        public DmZusatzStoff(ZusatzStoff zusatzStoff)
        {
            _zusatzStoff = zusatzStoff;
        }

        public ZusatzStoff ZusatzStoff => _zusatzStoff;

        /// <summary>
        /// Computed again on each read; it is not cached.
        /// </summary>
        public double? DichteVon => GetDichteVon(_zusatzStoff);

        public static double? GetDichteVon(ZusatzStoff zusatzStoff)
        {
            try
            {
                // FirstOrDefault tolerates duplicate Dichte entries. When none exists, reading
                // WertVon on null throws, and the catch returns null.
                return double.TryParse(zusatzStoff.StoffEigenschaftswertes.FirstOrDefault(m => m.Stoffeigenschaften.Key == "Dichte").WertVon, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : (double?)null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static double? GetStoffeigenschaftswertBis(ZusatzStoff zusatzStoff, string nameStoffeigenschaft)
        {
            try
            {
                // Two entries with the same key make SingleOrDefault throw, which also ends in
                // null.
                var stoffeigenschaftswert = zusatzStoff.StoffEigenschaftswertes.SingleOrDefault(m => m.Stoffeigenschaften.Key == nameStoffeigenschaft);
                if (stoffeigenschaftswert == null) return null;

                return double.TryParse(stoffeigenschaftswert.WertBis, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : (double?) null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static double? GetStoffeigenschaftswertVon(ZusatzStoff zusatzStoff, string nameStoffeigenschaft)
        {
            try
            {
                var stoffeigenschaftswert = zusatzStoff.StoffEigenschaftswertes.SingleOrDefault(m => m.Stoffeigenschaften.Key == nameStoffeigenschaft);
                if(stoffeigenschaftswert == null) return null;

                return double.TryParse(stoffeigenschaftswert.WertVon, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : (double?)null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Instance counterpart of the static GetStoffeigenschaftswertVon, run against the wrapped
        /// additive.
        /// </summary>
        public double? GetStoffeigenschaftswertVon(string nameStoffeigenschaft)
        {
            try
            {
                var stoffeigenschaftswert = ZusatzStoff.StoffEigenschaftswertes.SingleOrDefault(m => m.Stoffeigenschaften.Key == nameStoffeigenschaft);
                if (stoffeigenschaftswert == null) return null;

                return double.TryParse(stoffeigenschaftswert.WertVon, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : (double?)null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
