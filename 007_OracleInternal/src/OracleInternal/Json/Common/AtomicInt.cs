namespace OracleInternal.Json.Common
{
    /// <summary>
    /// Mutable int box used as an out channel, for example the UTF-8 length computed by a hash.
    /// </summary>
    internal class AtomicInt
    {
        internal int Value;

        internal AtomicInt(int value = 0)
        {
            Value = value;
        }
    }
}
