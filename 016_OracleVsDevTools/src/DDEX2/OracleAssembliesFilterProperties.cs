/*
 * Describes the filterable properties of the assemblies category: three string properties, each
 * marked with the filter attribute, a display name and an internal name. The base class's
 * CategoryFilterPropertyDescriptors returns them as descriptors of the shared static instance,
 * which is the only instance built here because the constructor is protected.
 */
using System;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Summary description for OracleAssembliesFilterProperties.
  /// </summary>
  internal class OracleAssembliesFilterProperties :
        OracleCategoryFilterProperties
    {
    protected OracleAssembliesFilterProperties()
    {

    }
    public static OracleAssembliesFilterProperties s_vAssembliesFilterProperties = new OracleAssembliesFilterProperties();

    /// <summary>
    /// Each backing field starts as String.Empty, so an untouched property reads as an empty string
    /// rather than null.
    /// </summary>
    protected string m_vOwner = String.Empty;

    /// <summary>
    /// Owner alone sets Context to 1, so a lookup that compares contexts can treat it apart from
    /// Name and FileSpecification.
    /// </summary>
    [
            OracleFilterProperty(Context = 1),
            OracleDisplayName("StrProperty_Owner_DisplayName"),
            OracleFilterPropertyInternalName("Schema")
        ]
    public string Owner
    {
      get { return m_vOwner; }
      set { m_vOwner = value; }
    }

    protected string m_vName = String.Empty;

    [
      OracleFilterProperty,
            OracleDisplayName("StrProperty_Name_DisplayName"),
            OracleFilterPropertyInternalName("Name")
        ]
    public string Name
    {
      get { return m_vName; }
      set { m_vName = value; }
    }

    protected string m_vFileSpecification = String.Empty;

    [
            OracleFilterProperty,
            OracleDisplayName("StrProperty_AssemblyFileSpecification_DisplayName"),
            OracleFilterPropertyInternalName("FileSpecification")
        ]
    public string FileSpecification
    {
      get { return m_vFileSpecification; }
      set { m_vFileSpecification = value; }
    }
  }
}
