namespace Telvibex.Datamodel.Plastics
{
    /// <summary>
    /// An additive (filler, reinforcement) of a moulding compound: its density and the range of its
    /// abrasive wear factor on the tool.
    /// </summary>
    public class FormmasseZusatzStoff
    {
        public double? DichteVon { get; set; }

        public double VerschleissFaktorMax { get; set; }

        public double VerschleissFaktorMin { get; set; }
    }
}
