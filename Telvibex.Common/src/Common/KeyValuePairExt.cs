namespace Telvibex.Common
{
    /// <summary>
    /// A key/value pair whose value can be replaced in place (unlike KeyValuePair).
    /// </summary>
    public class KeyValuePairExt<TK, TV>
    {
        private TV _value;

        public KeyValuePairExt(TK key, TV value)
        {
            Key = key;
            _value = value;
        }

        public TK Key { get; }

        public TV Value { get => _value; set => _value = value; }
    }
}
