namespace Telvibex.PolCycleTime.Common.Domain.CycleTime
{
    /// <summary>
    /// Codes of Polymer.PolymerStruktur (the same values as Telvibex.Constants.Enums.EPolymerStruktur).
    /// </summary>
    public static class PolymerStruktur
    {
        public const int AmorpheThermoplaste = 10;
        public const int TeilkristallineThermoplaste = 20;
        public const int Elastoplaste = 25;
        public const int Thermotrope = 40;
    }
}
