/*
 * Wraps one additive share and reads property values of its linked additive through
 * DmZusatzStoff's static lookup, so a missing link or value gives null.
 */
using PolCycleTime.DataModel.Core;

namespace PolCycleTime.Domain
{
    public class DmZusatzStoffAnteil
    {
        public DmZusatzStoffAnteil(ZusatzStoffAnteil zusatzStoffAnteil)
        {
            ZusatzStoffAnteil = zusatzStoffAnteil;
        }

        public ZusatzStoffAnteil ZusatzStoffAnteil { get; }

        public double? GetStoffeigenschaftswertVon(string nameStoffeigenschaft)
        {
            return DmZusatzStoff.GetStoffeigenschaftswertVon(ZusatzStoffAnteil.ZusatzStoffe, nameStoffeigenschaft);
        }
    }
}
