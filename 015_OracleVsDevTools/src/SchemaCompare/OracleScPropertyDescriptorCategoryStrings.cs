/*
 * Holds the display text for each property category, referenced by the category enum's
 * OracleDisplayName attributes; these are const because attribute arguments must be compile-time
 * constants.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
	public static class OracleScPropertyDescriptorCategoryStrings
	{
		public const string c_sCatNone = "None";
		public const string c_sCatBasic = "Basic";
		public const string c_sCatBasicCollections = "Basic Collections";
        public const string c_sCatComments = "Comments";
        public const string c_sCatCompiler = "Compiler";
        public const string c_sCatRAC = "RAC";
        public const string c_sCatSort = "Sort";
        public const string c_sCatStatus = "Status";
        public const string c_sCatStorage = "Storage";
        public const string c_sCatStreams = "Streams";
	}
}
