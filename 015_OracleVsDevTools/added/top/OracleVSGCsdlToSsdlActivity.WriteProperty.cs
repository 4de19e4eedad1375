// WriteProperty of the CSDL-to-SSDL step, which its SSDL writer (GenerateDatabaseDDLPipeline.Ssdl.cs)
// calls, as 014's version of the class (014_OracleVsDevTools/src/OracleVSGCsdlToSsdlActivity.cs) has it.
using System;
using System.Collections.Generic;
using System.Data.Metadata.Edm;
using System.Text;
using Microsoft.Data.Entity.Design.DatabaseGeneration;

namespace Oracle.VsDevTools
{
  public partial class OracleVSGCsdlToSsdlActivity
  {
    
    /// <summary>
    /// Write out the a property
    /// </summary>
    /// <param name="name">The name of the property</param>
    /// <param name="property">The object that holds the meta data for the property</param>
    /// <param name="isNullableStr">Helps to determine if Nullable should be written to the output</param>
    protected virtual void WriteProperty(string name, EdmProperty property, string isNullableStr)
    {      
      // Each property goes on one line, indented by Whitespace(3). The two formats differ only in
      // the trailing Nullable attribute, and which one is used depends on whether isNullableStr is
      // null.
      string indent = Whitespace(3);
      const string propertyFormat = "<Property Name=\"{0}\" Type=\"{1}\" {2} />";
      const string propertyFormatNullable = "<Property Name=\"{0}\" Type=\"{1}\" {2} Nullable=\"{3}\" />";
      // sbTemp collects the attribute text for the {2} slot, and each attribute ends with a space,
      // e.g. Precision="10" followed by a space.
      StringBuilder sbTemp = new StringBuilder(256);
      string facetName = null;

      // Get SSDL facets, and if there are any add them to the strBldr
      IEnumerable<Facet> astoreFacets =
        MetadataWorkspaceExtensions.InferSsdlFacetsForCsdlProperty(property, ProviderManifest);
      // Inferred facets with a null value are skipped. When the caller passes isNullableStr, an
      // inferred Nullable facet is also dropped so the attribute is not written twice.
      foreach (Facet facet in astoreFacets)
      {
        if (facet.Value != null)
        {
          facetName = facet.Name;
          if (isNullableStr != null)
          {
            if (string.Compare(facetName, "Nullable",
              StringComparison.InvariantCultureIgnoreCase) == 0)
              continue;
          }
          // Precision, Scale and MaxLength are taken only from the store type below.
          // StoreGeneratedPattern is never written here.
          if ((string.Compare(facetName, "StoreGeneratedPattern",
              StringComparison.InvariantCultureIgnoreCase) == 0) ||
              (string.Compare(facetName, "Precision",
              StringComparison.InvariantCultureIgnoreCase) == 0) ||
              (string.Compare(facetName, "Scale",
              StringComparison.InvariantCultureIgnoreCase) == 0) ||
              (string.Compare(facetName, "MaxLength",
              StringComparison.InvariantCultureIgnoreCase) == 0))
              continue;

          sbTemp.Append(facetName);
          sbTemp.Append("=\"");
          string value = facet.Value.ToString();
          // Boolean values are written in lower case, so a facet value True becomes true in the
          // attribute.
          if (value.Equals(
              bool.TrueString, StringComparison.OrdinalIgnoreCase) ||
              value.Equals(bool.FalseString, StringComparison.OrdinalIgnoreCase))
          {
            sbTemp.Append(value.ToLower());
          }
          else
            sbTemp.Append(value);
          sbTemp.Append("\" ");
        }
      }
      
      // Get the store type, and for some data types process the facets
      // to avoid any runtime exceptions.
      TypeUsage storeTypeUsage = ProviderManifest.GetStoreType(property.TypeUsage);
      // The comparisons are exact and case-sensitive. Only names starting with raw or number, or
      // equal to nvarchar2, varchar2, nchar, char or timestamp, have their Precision, Scale and
      // MaxLength written; any other store type gets none of the three, because the first loop
      // skipped them.
      string typeName = storeTypeUsage.EdmType.Name;
      bool isNumber = false;
      bool isDate = false;
      bool isBlob = false;
      if (typeName.StartsWith("raw") ||
        typeName.Equals("nvarchar2") || typeName.Equals("varchar2")
        || typeName.Equals("nchar")  || typeName.Equals("char"))
        isBlob = true;
      else if (typeName.StartsWith("number") || typeName.Equals("timestamp"))
      {
        isNumber = true;
        isDate = true;
      }

      if (isNumber || isDate || isBlob)
      {
        foreach (Facet facet in storeTypeUsage.Facets)
        {
          if (facet.Value != null)
          {
            facetName = facet.Name;
            string value = facet.Value.ToString();
            if (facetName.Equals("Scale",
              StringComparison.InvariantCultureIgnoreCase))
            {
              // A Scale of "0" is left out. A number with Precision 10 and Scale 0 yields only
              // Precision="10", while a Scale of 2 also adds Scale="2".
              if (string.Compare(value, "0", true) != 0)
              {
                sbTemp.Append(facetName);
                sbTemp.Append("=\"");
              sbTemp.Append(value);
              sbTemp.Append("\" ");
              }
            }
            else if (facetName.Equals("Precision",
              StringComparison.InvariantCultureIgnoreCase) ||
              facetName.Equals("MaxLength",
              StringComparison.InvariantCultureIgnoreCase))
            {
              sbTemp.Append(facetName);
              sbTemp.Append("=\"");
              if (value.Equals(
              bool.TrueString, StringComparison.OrdinalIgnoreCase) ||
              value.Equals(bool.FalseString, StringComparison.OrdinalIgnoreCase))
              {
                sbTemp.Append(value.ToLower());
              }
              else
                sbTemp.Append(value);
              sbTemp.Append("\" ");
            }
          }
        }
      }
      
      // The line is appended to the shared m_SsdlStrBldr, so properties appear in the order of the
      // calls. For example, name Id, type number, Precision 10 and isNullableStr "false" give
      // <Property Name="Id" Type="number" Precision="10"  Nullable="false" />.
      m_SsdlStrBldr.Append(indent);
      if (isNullableStr == null)
        m_SsdlStrBldr.AppendFormat(
            propertyFormat, name, typeName, sbTemp.ToString());
      else
        m_SsdlStrBldr.AppendFormat(
            propertyFormatNullable, name, typeName, sbTemp.ToString(), isNullableStr);
      m_SsdlStrBldr.Append(Newline);
    }
  }
}
