/*
 * Pairs a FormmasseZusatzStoff with a percentage share. The constructor sets both values, the
 * setters can replace them later, and no range check is made on the percentage.
 */
using Telvibex.Datamodel.Plastics;

namespace Telvibex.DralaLin.Domain
{
    public class ZusatzStoffAnteil
    {
        private FormmasseZusatzStoff _zusatzStoff;
        private double _anteilProzent;

        public FormmasseZusatzStoff ZusatzStoff { get => _zusatzStoff; set => _zusatzStoff = value; }
        public double AnteilProzent { get => _anteilProzent; set => _anteilProzent = value; }

        public ZusatzStoffAnteil(FormmasseZusatzStoff zusatzStoff, double anteilProzent)
        {
            _zusatzStoff = zusatzStoff;
            _anteilProzent = anteilProzent;
        }
    }
}
