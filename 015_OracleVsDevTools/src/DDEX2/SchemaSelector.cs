using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Windows.Forms;

using tom = global::Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio;

namespace Oracle.VsDevTools.DDEX2
{
    using System.Data.SqlClient;

    using Microsoft.Data.Entity.Design;
    using Microsoft.VisualStudio.Data;
    using Microsoft.VisualStudio.Data.Services;

    using Oracle.Management.Omo;

    #region OracleProviderSchemaSelector
    /// <summary>
    /// OracleProviderObjectSelector which extracts the schema name from the restrictions passed in to the GetObjects method.
    /// That method is used from various places in this code for the different implementations
    ///    e.g., Schema name option and the schema filter DSR view selector
    /// </summary>
    class OracleProviderSchemaSelector : OracleProviderObjectSelector
    {
        #region --- Constructors ---
        /// <summary>
        /// Constructor
        /// </summary>
        public OracleProviderSchemaSelector()
            : base()
        {
        }

        /// <summary>
        /// Constructor used when instantiating based on an IVsDataConnection, which was done in the V1 implementation
        /// </summary>
        /// <param name="connection"></param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Don't call this constructor with null")]
        public OracleProviderSchemaSelector(IVsDataConnection connection)
            : base(connection)
        {
        }
        #endregion --- Constructors ---

        /// <summary>
        /// Defines the actual retrieval of the objects. This was factored out because the implementations of the 
        /// DataObjectSupportAdapter.GetObjects function vary significantly for the different implementations, of which
        /// there are four:  Connection, NativeConnection, ConnectionUIControl and Selector.  This was done mostly 
        /// through
        /// simple cut & paste in the V1 implementation, and it was found that this was by far the most common implementation
        /// until now. It actually appears to provide the different implementations for parsing the restrictions and 
        /// calling the OmoConnection, but generally defines the retrieval of the objects, which is the same for all.
        /// </summary>
        /// <param name="typeName">see the typeName parameter of the https://msdn.microsoft.com/en-us/library/microsoft.visualstudio.data.services.idataobjectsupport.getobjects%28v=vs.80%29.aspx
        /// function.  For the most part this is not actually used in implementating retrievers, as the implementations are customized for the particular
        /// kind of object being retrieved and the typeName is rarely relevant anyway.</param>
        /// <param name="restrictions">see the restrictions parameter of the https://msdn.microsoft.com/en-us/library/microsoft.visualstudio.data.services.idataobjectsupport.getobjects%28v=vs.80%29.aspx
        /// function. These are the restrictions on the returned objects</param>
        /// <param name="properties">see the properties parameter of the https://msdn.microsoft.com/en-us/library/microsoft.visualstudio.data.services.idataobjectsupport.getobjects%28v=vs.80%29.aspx
        /// function. </param>
        /// <param name="parameters">see the parameters parameter of the https://msdn.microsoft.com/en-us/library/microsoft.visualstudio.data.services.idataobjectsupport.getobjects%28v=vs.80%29.aspx
        /// function. </param>
        protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
        {
            // Writes statement tracing for this connection before the schema query runs.
            OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

            // force cache refresh
            ConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string).ThrowAwayCachedCollections(OracleUILConnCollectionType.Schema);

            List<OracleDDEXRestriction> ddexRestrictions = new List<OracleDDEXRestriction>();
            OracleConnectionPersistentData persistentData = ConnectionSupport.ConnectionPersistentData;

            #region --- Build the DDEX restriction array ---

            // The restrictions array must hold at least one element. A null first restriction
            // lists every schema, limited by the connection's include and exclude lists. A value
            // asks for that single schema name.
            if (restrictions[0] == null)
            {
                ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, ConnectionSupport.UILConnection.IncludeSchemaNames));
                ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, ConnectionSupport.UILConnection.ExcludeSchemaNames));
            }
            else
            {
                ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[0]));
            }

            // See if objects should also be filtered.
            OracleCategoryFilter categoryFilter = persistentData.CategoryFiltersDictionary[OracleFilterCategoryType.Users];

            // The Users category filter is added only when it exists, is enabled and has a
            // non-empty filter string. A null or empty string adds no restriction.
            if (categoryFilter != null)
            {
                if (categoryFilter.Disabled == false)
                {
                    string filterString = categoryFilter.FilterString;
                    if (filterString != null)
                    {
                        if (filterString.Length > 0)
                        {
                            ddexRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, filterString));
                        }
                    }
                }
            }
            OracleDDEXRestriction[] omoRestrictionsArray = null;

            if (ddexRestrictions.Count > 0)
            {
                omoRestrictionsArray = new OracleDDEXRestriction[ddexRestrictions.Count];
                ddexRestrictions.CopyTo(omoRestrictionsArray);
            }
            #endregion --- Build the DDEX restriction array ---

            QueryResult queryResult = null;
            int actualNumRestrictions = 0; // don't care to return actual number

            // GetObjects fills queryResult by reference. actualNumRestrictions is passed only
            // because the signature requires it.
            ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_Schema, omoRestrictionsArray, "", RefreshFromDB, ref queryResult, ref actualNumRestrictions);

            DataTable resultTable = queryResult.GetDataTable();

            // we have to pick out the Included and Excluded Schemata.; the ddex restrictions aren't rich enough to do that.
            // we can't do it if the restrictions included a value for the schema name, because this indicates
            // the OmoConnection for which the restrictions were specified came directly from the selector,
            // not from a connection for which the schema name was used as an identifier; the include & exclude only
            // apply for a name based identifier that was used in an OmoConnection, not in an OmoConnectionSelector
            if (restrictions[0] == null)
            {
                string[] excludedSchemaNames = ConnectionSupport.UILConnection.ExcludeSchemaNames;
                string[] includedSchemaNames = ConnectionSupport.UILConnection.IncludeSchemaNames;
                // Nothing is removed unless at least one of the two lists has entries.
                if ((((excludedSchemaNames != null) && (excludedSchemaNames.Length != 0)) ||
                     ((includedSchemaNames != null) && (includedSchemaNames.Length != 0))))
                {
                    // sort for binary search
                    if (excludedSchemaNames != null)
                    {
                        // Array.BinarySearch needs a sorted array, and both use the default string
                        // comparer, so matching is case-sensitive. A stored "hr" does not match an
                        // "HR" row.
                        Array.Sort(excludedSchemaNames);
                    }
                    if (includedSchemaNames != null)
                    {
                        Array.Sort(includedSchemaNames);
                    }

                    string schemaName;
                    bool keep;
                    // Rows are collected first and removed after the loop, because removing from
                    // DataTable.Rows while enumerating it throws InvalidOperationException.
                    List<DataRow> rowsToRemove = new List<DataRow>();

                    // and we have to account for a missing inclusion list which means all accounts.
                    foreach (DataRow row in resultTable.Rows)
                    {
                        schemaName = row[DataColumnMapping.USERNAME] as string;
                        keep = false;

                        // explicitly excluded schemata are never kept
                        if ((excludedSchemaNames == null) || (Array.BinarySearch(excludedSchemaNames, schemaName) < 0))
                        {
                            // Exclusion wins over inclusion, and a null include list keeps
                            // everything not excluded. For example, include {HR, SCOTT} with
                            // exclude {SCOTT} keeps only HR.
                            if ((includedSchemaNames == null) || (includedSchemaNames.Length == 0) || (Array.BinarySearch(includedSchemaNames, schemaName) >= 0))
                            {
                                keep = true;
                            }
                        }

                        if (keep == false)
                        {
                            rowsToRemove.Add(row);
                        }
                    }
                    foreach (DataRow row in rowsToRemove)
                    {
                        resultTable.Rows.Remove(row);
                    }
                }
            }

            ObjectDataTable = resultTable;  // will handle copying column schema into the the contract type's member
        }
    }
    #endregion OracleProviderSchemaSelector

    #region OracleProviderDBLinkSelector
    /// <summary>
    /// OracleProviderObjectSelector which creates DBLink DataTable from the restrictions passed in to the GetObjects method.
    /// That method is used from various places in this code for the different implementations.  It is 
    /// anticipated that this will not be used much, since other wizards will manage DatabaseLinks differently.
    /// The OMO source for this may be refactored to manage pseudo-schemas and allow the Connections thhat use this 
    /// to pull in database links if (and only if) they are managed as objects by the UI.
    /// </summary>
    class OracleProviderDBLinkSelector : OracleProviderObjectSelector
    {
        #region --- Constructors ---
        /// <summary>
        /// Constructor
        /// </summary>
        public OracleProviderDBLinkSelector()
            : base()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connection"></param>
        public OracleProviderDBLinkSelector(IVsDataConnection connection)
            : base(connection)
        {
        }
        #endregion --- Constructors ---

        /// <summary>
        /// Defines the actual retrieval of the objects. This was factored out because the implementations of the 
        /// DataObjectSupportAdapter.GetObjects function vary significantly for the different implementations, of which
        /// there are four:  Connection, NativeConnection, ConnectionUIControl and Selector.  This was done mostly 
        /// through
        /// simple cut & paste in the V1 implementation, and it was found that this was by far the most common implementation
        /// until now. It actually appears to provide the different implementations for parsing the restrictions and 
        /// calling the OmoConnection, but generally defines the retrieval of the objects, which is the same for all.
        /// </summary>
        /// <param name="typeName">see the typeName parameter of the https://msdn.microsoft.com/en-us/library/microsoft.visualstudio.data.services.idataobjectsupport.getobjects%28v=vs.80%29.aspx
        /// function.  For the most part this is not actually used in implementating retrievers, as the implementations are customized for the particular
        /// kind of object being retrieved and the typeName is rarely relevant anyway.</param>
        /// <param name="restrictions">see the restrictions parameter of the https://msdn.microsoft.com/en-us/library/microsoft.visualstudio.data.services.idataobjectsupport.getobjects%28v=vs.80%29.aspx
        /// function. These are the restrictions on the returned objects</param>
        /// <param name="properties">see the properties parameter of the https://msdn.microsoft.com/en-us/library/microsoft.visualstudio.data.services.idataobjectsupport.getobjects%28v=vs.80%29.aspx
        /// function. </param>
        /// <param name="parameters">see the parameters parameter of the https://msdn.microsoft.com/en-us/library/microsoft.visualstudio.data.services.idataobjectsupport.getobjects%28v=vs.80%29.aspx
        /// function. </param>
        protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
        {
            // Writes statement tracing for this connection before the link row is built.
            OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

            StringBuilder tempString = new StringBuilder(128);

            // The array must hold at least three entries: schema, object and parent, in that
            // order. Non-string entries become null.
            string schemaName = restrictions[0] as string;
            string objectName = restrictions[1] as string;
            string parentName = restrictions[2] as string;

            // The default schema is used only for the composed name. The row's schema column keeps
            // the original value, which may be null or empty.
            if (schemaName == null || schemaName.Length == 0)
            {
                tempString.Append(ConnectionSupport.UILConnection.DefaultSchemaName);
            }
            else
            {
                tempString.Append(schemaName);
            }

            // Builds "schema.object@parent". With schema null, default schema HR, object EMP and
            // parent REMOTE, this gives "HR.EMP@REMOTE". A null object or parent adds nothing,
            // which gives "HR.@".
            tempString.Append('.');
            tempString.Append(objectName);
            tempString.Append('@');
            tempString.Append(parentName);

            DataTable resultTable = ConnectionSupport.DBLinkDataTable;

            // The table from DBLinkDataTable is cleared first, so it holds exactly the one row
            // added below.
            resultTable.Clear();

            // The values are positional and must follow the table's column order: full name,
            // schema, object, parent.
            resultTable.Rows.Add(new object[]{tempString.ToString(), schemaName, objectName, parentName});

            ObjectDataTable = resultTable;
        }
    }
    #endregion OracleProviderDBLinkSelector
}
