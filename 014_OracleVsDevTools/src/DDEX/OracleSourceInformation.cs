/*
 * Extends the ADO.NET data source information with fixed values for Oracle syntax and features,
 * plus the default schema and user taken from the connection. Each constructor passes its
 * arguments to the base and then calls AddSpecificProperties, so every instance gets the same
 * fixed values. DefaultSchema and User depend on the DBA privilege and user id in the connection's
 * display string. RetrieveValue adds nothing and returns the base result.
 */
using System;
using System.Collections;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;
using Oracle.DataAccess.Client;


namespace Oracle.VsDevTools.DDEX
{
    class OracleSourceInformation : AdoDotNetDataSourceInformation
    {
   
    public OracleSourceInformation(DataConnection connection, ICollection propertyNames) : base(connection, propertyNames) { AddSpecificProperties(connection); }
    public OracleSourceInformation(DataConnection connection, IDictionary properties) : base(connection, properties) { AddSpecificProperties(connection); }
    public OracleSourceInformation(DataConnection connection) : base(connection) { AddSpecificProperties(connection); }

		#region Methods

		public void AddSpecificProperties(DataConnection connection)
		{
			AddProperty("CommandExecuteSupport", "1,4,5");
			AddProperty("CommandPrepareSupport", "1,4,5");

			AddProperty("CommandDeriveSchemaSupport", "1,4,5");

			AddProperty("CommandDeriveParametersSupport", "4,5");

			AddProperty("CommandParameterSupport", (DataParameterDirection.In | DataParameterDirection.Out | DataParameterDirection.ReturnValue));

			AddProperty("SchemaSupported", true);
			AddProperty("SchemaSupportedInDml", true);
			AddProperty("SchemaSeparator", ".");
			AddProperty("CatalogSupported", false);
			AddProperty("CatalogSupportedInDml", false);
			AddProperty("CatalogIsSuffixed", true);
			AddProperty("CatalogSeparator", "@");

			AddProperty("IdentifierOpenQuote", "\"");
			AddProperty("IdentifierCloseQuote", "\"");
			AddProperty("IdentifierPartsStorageCase", "U");
			AddProperty("IdentifierPartsCaseSensitive", true);
			AddProperty("SupportsQuotedIdentifierParts", true);
			AddProperty("QuotedIdentifierPartsCaseSensitive", true);
			AddProperty("QuotedIdentifierPartsStorageCase", "M");
			AddProperty("SupportsAnsi92Sql", true);

			AddProperty("ParameterPrefix", ":");
			AddProperty("ParameterPrefixInName", true);
			AddProperty("TableSupported", true);
			AddProperty("TableInvalidCharacters", "$#   ");
			AddProperty("TableInvalidStartCharacters", "_");
			AddProperty("ColumnSupported", true);
			AddProperty("ColumnInvalidCharacters", "$#  ");
			AddProperty("ColumnInvalidStartCharacters", "_");
			AddProperty("IndexSupported", true);

			// The display connection string is parsed with the Oracle builder. A DBA Privilege of
			// SYSDBA, in any letter case, makes SYS the schema and user. An empty privilege with a
			// user id other than "/" makes the user id both. Any other privilege, or a user id of
			// "/", adds neither property.
			OracleConnectionStringBuilder conBuilder = new OracleConnectionStringBuilder(connection.DisplayConnectionString);
			if (string.Compare("SYSDBA", conBuilder.DBAPrivilege, StringComparison.InvariantCultureIgnoreCase) == 0)
			{
				//If the connection is for a sysdba user we will use "SYS" as the default schema
				AddProperty("DefaultSchema", "SYS");
				AddProperty("User", "SYS");
			}
			else if (string.Compare(string.Empty, conBuilder.DBAPrivilege) == 0 && !(conBuilder.UserID.Equals("/")))
			{
				// The user id is added exactly as written in the connection string; this method
				// does not change its case.
				AddProperty("DefaultSchema", conBuilder.UserID);
				AddProperty("User", conBuilder.UserID);
			}

			// The backend type is added under the name held in s_vBackendTypePropName.
			AddProperty(s_vBackendTypePropName, 5888);
		}

		private static bool AreEqual(string propertyName, string candidate)
		{
			return (propertyName.Equals(candidate, StringComparison.OrdinalIgnoreCase));
		}
		protected override object RetrieveValue(string propertyName)
		{
			return base.RetrieveValue(propertyName);
		}

		#endregion

		#region Constants

		public const string s_vBackendTypePropName = "BackendType";

		#endregion
    }
}
