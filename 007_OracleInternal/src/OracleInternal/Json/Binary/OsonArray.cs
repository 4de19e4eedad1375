using OracleInternal.Json.Sql;

namespace OracleInternal.Json.Binary
{
    /// <summary>
    /// An array read from an OSON image; elements are decoded when asked for.
    /// </summary>
    internal class OsonArray : OsonAbstractArray, IOracleJsonArray
    {
        internal OsonArray(OsonContext ctx, int pos) : base(ctx, pos)
        {
        }

        public int Count
        {
            get { return Size(); }
        }

        public OracleJsonValue this[int index]
        {
            get { return (OracleJsonValue)GetInternal(index); }
        }
    }
}
