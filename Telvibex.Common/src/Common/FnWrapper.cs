namespace Telvibex.Common
{
    /// <summary>
    /// The two getters stand for values the maker hides: the database password (GetT56ffgHm) and the licence key of
    /// the database provider (GetAXsdfrTTz7). They stay hidden: nothing is decoded here and no value is given. The
    /// shipped databases are unencrypted, and the provider's stand-in drops the keys these values would fill.
    /// </summary>
    public static class FnWrapper
    {
        public static string GetT56ffgHm()
        {
            return string.Empty;
        }

        public static string GetAXsdfrTTz7()
        {
            return string.Empty;
        }
    }
}
