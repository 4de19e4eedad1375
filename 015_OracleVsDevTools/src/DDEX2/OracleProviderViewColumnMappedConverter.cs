using System;
using Oracle.Management.Omo;
using Microsoft.VisualStudio.Data.Framework;
using OMO = Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    using IVsDataConnectionSupport = Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataConnectionSupport;

    /// <summary>
    /// The mapping converter for Oracle View Column in the SchemaCustomizer Mapper.
    /// </summary>
    class OracleProviderViewColumnMappedConverter : DataMappedObjectConverter
    {
        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        public OracleProviderViewColumnMappedConverter()
        {
        }

        /// <summary>
        /// Called when the underlying column objects are being converted into the mapped views.
        /// </summary>
        /// <param name="typeName">The type of underlying objects.</param>
        /// <param name="mappedMemberName">The type of the mapped member for the underlying sources.</param>
        /// <param name="underlyingValues">The values of the underlying objects used as sources for conversion.</param>
        /// <param name="parameters">The parameters passed to the selector (not used in this case).</param>
        /// <returns>If there is only one underlying object and the mapped type is supported, returns a primitive value for the mapped object.
        /// If there are more than one underlying object or the mapped type is not supported, returns null.</returns>
        protected override object ConvertToMappedMember(string typeName, string mappedMemberName, object[] underlyingValues, object[] parameters)
        {
            // Only the first underlying value is read, and extra values are ignored. A non-Column
            // value becomes null, and each case below then throws NullReferenceException.
            OMO.Column omoColumn = underlyingValues[0] as OMO.Column;
            switch (mappedMemberName)
            {
                case "Name": return (omoColumn as OMO.OmoObject).Name;
                case "Table": return (omoColumn as OMO.OmoObject).Parent.Name;
                case "Schema": return (omoColumn as OMO.OmoObject).OwnerSchemaName;
                // These numeric metadata values are cast to int because the mapping layer expects
                // Int32 for these members.
                case "Ordinal": return (int)omoColumn.Ordinal;
                case "Length": return (int)omoColumn.DataType.Size;
                case "Precision": return (int)omoColumn.DataType.Precision;
                case "Scale": return (int)omoColumn.DataType.Scale;
                case "Nullable": return omoColumn.IsNullable;
                case "Default": return omoColumn.DefaultValue;
                // Members that are not supported map to null and are not treated as an error.
                default: return null;
            }
        }

        /// <summary>
        /// Called when the the Schemacustomizer UI Manager extract the Restrictions out of
        /// the ServerExplorer UI then call the underlying omo object with the extracted restrictions
        /// </summary>
        /// <param name="mappedTypeName">The object type name for the mapped restrictions.</param>
        /// <param name="substitutionValueIndex">The index into <paramref name="mappedRestrictions"/> of the restriction whose value may be substituted.</param>
        /// <param name="mappedRestrictions">The restriction values for the mapped objects.</param>
        /// <param name="parameters">The parameters passed to the selector.</param>
        /// <returns>The underlying restrictions.</returns>
        protected override object ConvertToUnderlyingRestriction(string mappedTypeName, int substitutionValueIndex, object[] mappedRestrictions, object[] parameters)
        {
            // Index 0 asks for a single column and needs three restrictions. Any other index asks
            // for the view and needs two.
            if (substitutionValueIndex == 0)
            {
                // If any restriction is missing, the lookup cannot be made, so null is returned
                // and no connection work is done.
                if (mappedRestrictions[0] == null || mappedRestrictions[1] == null || mappedRestrictions[2] == null)
                {
                    return null;
                }

                // The as-cast gives null if the registered connection support is a different type.
                // The call below then throws.
                OracleProviderConnectionSupport connSupport =
                    ((IServiceProvider)this.Site).GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                string connName = mappedRestrictions[0] as string;
                string vschemaName = mappedRestrictions[1] as string;
                string columnName = mappedRestrictions[2] as string;

                // Restriction 0 is passed as both the connection name and the second GetTable
                // argument, so it is used twice in this call.
                OMO.TableBase omoView = connSupport.GetOracleUILConnectionCtx(connName).GetTable(vschemaName, connName);
                // The column is looked up by name in the view's Columns collection. What happens
                // when the name is absent depends on that indexer.
                return omoView.Columns[columnName];
            }
            else
            {
                if (mappedRestrictions[0] == null || mappedRestrictions[1] == null)
                {
                    return null;
                }

                OracleProviderConnectionSupport connSupport =
                    ((IServiceProvider)this.Site).GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                string connName = mappedRestrictions[0] as string;
                string vschemaName = mappedRestrictions[1] as string;

                OMO.TableBase omoTable = connSupport.GetOracleUILConnectionCtx(connName).GetTable(vschemaName, connName);
                return omoTable;
            }
        }
    }
}
