namespace Oracle.Management.Omo
{
	/// <summary>
	/// SQL keywords as plain strings, for statements built by concatenation (the StringTemps
	/// tokens are in SQLGrammarKeywordTokens), and the name of the NAME bind variable.
	/// </summary>
	internal class KeywordTokens
	{
		internal const string CREATE = "CREATE";
		internal const string DROP = "DROP";
		internal const string FOR = "FOR";
		internal const string FORCE = "FORCE";
		internal const string PUBLIC = "PUBLIC";
		internal const string SYNONYM = "SYNONYM";
		// Bind variable :NAME of the object queries.
		internal const string NAME = "NAME";

		private KeywordTokens()
		{
		}
	}

	/// <summary>
	/// Column names and values of the schema (tablespace) queries of ConnectionSQLContainer.
	/// </summary>
	internal class SchemaKeywordTokens
	{
		internal const string NAME = "NAME";
		internal const string CONTENTS = "CONTENTS";
		internal const string INITIAL_EXTENT = "INITIAL_EXTENT";
		internal const string NEXT_EXTENT = "NEXT_EXTENT";
		internal const string MIN_EXTENTS = "MIN_EXTENTS";
		internal const string MAX_EXTENTS = "MAX_EXTENTS";
		internal const string PCT_INCREASE = "PCT_INCREASE";
		// LOGGING is both the column name and one of its values.
		internal const string LOGGING = "LOGGING";
		internal const string NOLOGGING = "NOLOGGING";

		private SchemaKeywordTokens()
		{
		}
	}
}
