namespace Oracle.VsDevTools
{
    /// <summary>
    /// Container of the configuration file names we will be looking for.
    /// </summary>
    internal class OracleUILDbProviderNamesInConfigFile
	{
		/// <summary>
		/// Stored in upper case, so lookups that compare against it need to match
		/// case-insensitively or upper-case the file name first.
		/// </summary>
		internal const string AppConfigFileName = "APP.CONFIG";
		internal const string WebConfigFileName = "WEB.CONFIG";
	}
}
