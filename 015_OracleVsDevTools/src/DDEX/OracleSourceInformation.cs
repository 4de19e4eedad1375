using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.OleDb;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.AdoDotNet;
using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX
{
/// <summary>
/// DataSource provides specific information about your data source features in addition to the 
/// information about the .NET managed provider features available through the 
/// AdoDotNetDataSourceInformation class.
/// </summary>
internal class OracleSourceInformation : AdoDotNetDataSourceInformation
{
	public const string s_vBackendTypePropName = "BackendType";

	/// <summary>
	/// Constructor inherited from AdoDotNetDataSourceInformation
	/// </summary>
	/// <param name="connection"></param>
	/// <param name="propertyNames"></param>
	public OracleSourceInformation(DataConnection connection, ICollection propertyNames)
		: base(connection, propertyNames)
	{
		// Every constructor ends here, so the Oracle-specific properties are added after the base
		// class has set up its own values from the connection.
		AddSpecificProperties(connection);
	}

	/// <summary>
	/// Constructor inherited from AdoDotNetDataSourceInformation
	/// </summary>
	/// <param name="properties"></param>
	/// <param name="connection"></param>
	public OracleSourceInformation(DataConnection connection, IDictionary properties)
		: base(connection, properties)
	{
		AddSpecificProperties(connection);
	}

	/// <summary>
	/// Constructor inherited from AdoDotNetDataSourceInformation
	/// </summary>
    public OracleSourceInformation(DataConnection connection) 
        : base(connection)
    {
		AddSpecificProperties(connection);
    }

	/// <summary>
	/// Add the Oracle specific PropertiesCollection Values
	/// </summary>
	/// <param name="connection"></param>
	public void AddSpecificProperties(DataConnection connection)
	{
		// Command supports 	
		AddProperty("CommandExecuteSupport", "1,4,5");
		// The values "1,4,5" and "4,5" are passed through unchanged as the data source reports
		// them; the execute, prepare and derive-schema entries share one set, while
		// derive-parameters omits the first value.
		AddProperty("CommandPrepareSupport", "1,4,5");
		AddProperty("CommandDeriveSchemaSupport", "1,4,5");
		AddProperty("CommandDeriveParametersSupport", "4,5");
		AddProperty("CommandParameterSupport", DataParameterDirection.In | DataParameterDirection.Out | DataParameterDirection.ReturnValue );		
		
		// Schema Property 
		AddProperty("SchemaSupported", true);		
        AddProperty("SchemaSupportedInDml", true);
		AddProperty("SchemaSeparator", ".");

		// Catalog Property 
		AddProperty("CatalogSupported", false);		
        AddProperty("CatalogSupportedInDml", false);		
        AddProperty("CatalogIsSuffixed", true);
		// A catalog is written after the object name with an "@" separator, as CatalogIsSuffixed
		// says, yet catalogs are reported as unsupported in DML.
		AddProperty("CatalogSeparator", "@");

		// Identifiers Property 
		AddProperty("IdentifierOpenQuote", "\"");
		AddProperty("IdentifierCloseQuote", "\"");		
		// Unquoted identifier parts are stored in upper case, while quoted parts keep their mixed
		// case, so a lookup has to match the storage case for each kind.
		AddProperty("IdentifierPartsStorageCase", "U"); 
		AddProperty("IdentifierPartsCaseSensitive", true);

		// QuotedIdentifiers
		AddProperty("SupportsQuotedIdentifierParts", true);
		AddProperty("QuotedIdentifierPartsCaseSensitive", true);	
		AddProperty("QuotedIdentifierPartsStorageCase", "M");
		AddProperty("SupportsAnsi92Sql", true);

		// Parameters Property 		
		AddProperty("ParameterPrefix", ":");				
		// The ":" prefix is part of the parameter name itself, so a name such as ":id" keeps its
		// colon.
		AddProperty("ParameterPrefixInName", true);
		
		// Table Property  
		AddProperty("TableSupported", true);
		// The invalid character strings are passed on exactly as written, including their trailing
		// spaces.
		AddProperty("TableInvalidCharacters", "$#   ");
		AddProperty("TableInvalidStartCharacters", "_");   

		// Column Property 
		AddProperty("ColumnSupported", true);
		AddProperty("ColumnInvalidCharacters", "$#  ");
		AddProperty("ColumnInvalidStartCharacters", "_");		
				
		// Index Property 
		AddProperty("IndexSupported", true);				

		// This is the Default Schema.
		DbProvider oracleDbProvider;
		DbConnectionStringBuilder builder;
		try
		{
			oracleDbProvider = DbProvider.GetInstance(connection.GetLockedProviderObject() as System.Data.Common.DbConnection);
			// The displayed connection string is parsed with the provider's own builder so that the
			// DBAPrivilege and UserID keys are read in its format.
			builder = oracleDbProvider.CreateDbProviderConnectionStringBuilder(connection.DisplayConnectionString);
		}
		finally
		{
			connection.UnlockProviderObject();
		}
		string strDBAPrivilege = String.Empty;
		object objDBAPrivilege = null;
		if (builder.TryGetValue("DBAPrivilege", out objDBAPrivilege))
		{
			strDBAPrivilege = objDBAPrivilege as string;
		}
		// A SYSDBA connection works in the SYS schema whatever user name it used, so that schema
		// becomes the default.
		if (string.Compare("SYSDBA", strDBAPrivilege, StringComparison.InvariantCultureIgnoreCase) == 0)
		{
			AddProperty("DefaultSchema", "SYS");
		}
		else if ((String.Compare(String.Empty, strDBAPrivilege) == 0) && !builder["UserID"].Equals("/"))
		{
			// With no DBA privilege and a real user name, the default schema is the user itself;
			// OS-authenticated "/" and other privileges add no DefaultSchema.
			AddProperty("DefaultSchema", builder["UserID"]);
		}
		
		// Backend Type
		// Note: By default Datasource treats Oracle Connection as an MeltalinConnection.  
		// Adding this property causes Datasource not to treat the Connection as an MeltalinConnection.
		// since MeltalinConnection requires special handling while getting the ConnectionString
		AddProperty(s_vBackendTypePropName, 5888);
	} // AddSpecificProperties(DataConnection connection)

		/// <summary>
		/// Comparing two strings for case insensitive equality.
		/// </summary>
		/// <param name="propertyName">Value 1</param>
		/// <param name="candidate">Value 2</param>
		/// <returns>True if the two values are the same using case insensitive comparison; false otherwise.</returns>
		private static bool AreEqual(string propertyName, string candidate)
		{
			// The comparison is ordinal and ignores case, so "Name" and "NAME" match; a null
			// propertyName throws.
			return propertyName.Equals(candidate, StringComparison.OrdinalIgnoreCase);
		}

    /// <summary>
    /// Retrieves a property value for a key.
    /// </summary>
    /// <param name="propertyName">The property whose value is to be retrieved.</param>
    /// <returns>The value of the property.</returns>
		protected override object RetrieveValue(string propertyName)
		{
			return base.RetrieveValue(propertyName);
		}
	} // class OracleSourceInformation
} // namespace Oracle.VsDevTools.DDEX
