using System;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;
using P = Microsoft.VisualStudio.Data.Services;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Converts the provider OMO object to the DDEX mapped object.
  /// </summary>
  internal class OracleProviderViewMappedConverter : DataMappedObjectConverter
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="OracleProviderViewMappedConverter"/> class.
    /// </summary>
    public OracleProviderViewMappedConverter()
    {
    }

    /// <summary>
    /// Converts to a mapped member value.
    /// </summary>
    /// <param name="typeName">The mapped type name.</param>
    /// <param name="mappedMemberName">The mapped member name.</param>
    /// <param name="underlyingValues">The underlying values.</param>
    /// <param name="parameters">The parameters.</param>
    /// <returns>
    /// Returns the mapped member value.
    /// </returns>
    protected override object ConvertToMappedMember(string typeName, string mappedMemberName, object[] underlyingValues, object[] parameters)
    {
      // Index 0 is taken to hold a TableBase; any other object gives null and a
      // NullReferenceException on the Name or Schema branch.
      TableBase table = underlyingValues[0] as TableBase;

      // Only Name and Schema are mapped; every other member name returns null.
      if (mappedMemberName == "Name")
      {
        return table.Name;
      }

      if (mappedMemberName == ("Schema"))
      {
        return table.OwnerSchemaName;
      }

      return null;
    }

    /// <summary>
    /// Converts to a underlying restriction value.
    /// </summary>
    /// <param name="mappedTypeName">The mapped type name.</param>
    /// <param name="substitutionValueIndex">Index of the substitution value.</param>
    /// <param name="mappedRestrictions">The mapped restriction values.</param>
    /// <param name="parameters">The parameters.</param>
    /// <returns>
    /// Returns the underlying restriction value.
    /// </returns>
    protected override object ConvertToUnderlyingRestriction(string mappedTypeName, int substitutionValueIndex, object[] mappedRestrictions, object[] parameters)
    {
      // Restriction 1 is the table name, index 0 the schema; without a table name there is nothing
      // to look up, so no restriction is applied.
      if (mappedRestrictions[1] == null)
      {
        return null;
      }
      // The connection support service must be this provider's type, otherwise the cast yields
      // null and the lookups below fail.
      OracleProviderConnectionSupport connectionSupport = ((System.IServiceProvider)Site).GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

      // A null schema falls back to the connection's default schema, so an unqualified name
      // resolves against that schema.
      string schemaName = (mappedRestrictions[0] == null) ? connectionSupport.UILConnection.DefaultSchemaName : mappedRestrictions[0] as string;

      string tableName = mappedRestrictions[1] as string;

      // Returns the table object itself as the restriction rather than its name, and may be null
      // if the lookup finds nothing.
      TableBase table = connectionSupport.GetOracleUILConnectionCtx(schemaName).GetTable(tableName, schemaName);

      return table;
    }
  }
}
