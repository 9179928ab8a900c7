namespace Telvibex.Constants
{
    /// <summary>
    /// Keys under which the database stores the machine properties (MaschinenEigenschaft.Key).
    /// </summary>
    public static class DataModelKeys
    {
        public const string MaschinenEigenschaft_Hubvolumen = "Hubvolumen";
        public const string MaschinenEigenschaft_SchliessKraft = "SchliessKraft";
        public const string MaschinenEigenschaft_SpritzEinheit = "SpritzEinheit";
        public const string MaschinenEigenschaft_Trockenlaufzeit = "Trockenlaufzeit";
    }
}
