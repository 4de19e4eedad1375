namespace OracleInternal.Json.Sql
{
    /// <summary>
    /// A JSON array with random access to its elements.
    /// </summary>
    internal interface IOracleJsonArray
    {
        int Count { get; }

        OracleJsonValue this[int index] { get; }
    }
}
