namespace Telvibex.Common.Language
{
    /// <summary>
    /// Values of KlimaDaten.TypeOfKlima.
    /// </summary>
    public static class KlimaEnum
    {
        /// <summary>
        /// Outdoor climate zone classified by Köppen codes (KlimaDaten.KoeppenKlassifikationen).
        /// </summary>
        public const int StandardKlima = 1;
    }
}
