/*
 * Maps an EDM schema version to the XML namespace strings used for EDMX, conceptual (EDM), storage
 * (SSDL), store generator and mapping (MSL) content. Only Version.Major is read. The extension
 * methods navigate Entity Framework metadata: from an entity type to the single entity set of its
 * root type, and from there to every type that set contains.
 */
using System;
using System.Collections.Generic;
using System.Data.Metadata.Edm;
using System.Data.SqlClient;
using System.Linq;
using Microsoft.Data.Entity.Design.DatabaseGeneration;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Holds the namespace constants for versions 1 to 3 and static lookups keyed by Version.Major.
  /// </summary>
  public class OracleUILEFSchemaManager
  {
    private const string EDMXNamespaceName_v3 = "http://schemas.microsoft.com/ado/2009/11/edmx";
    private const string EDMXNamespaceName_v2 = "http://schemas.microsoft.com/ado/2008/10/edmx";
    private const string EDMXNamespaceName_v1 = "http://schemas.microsoft.com/ado/2007/06/edmx";

    private const string EDMNamespaceName_v3 = "http://schemas.microsoft.com/ado/2009/11/edm";
    private const string EDMNamespaceName_v2 = "http://schemas.microsoft.com/ado/2008/09/edm";
    private const string EDMNamespaceName_v1 = "http://schemas.microsoft.com/ado/2006/04/edm";

    private const string SSDLNamespaceName_v3 = "http://schemas.microsoft.com/ado/2009/11/edm/ssdl";
    private const string SSDLNamespaceName_v2 = "http://schemas.microsoft.com/ado/2009/02/edm/ssdl";
    private const string SSDLNamespaceName_v1 = "http://schemas.microsoft.com/ado/2006/04/edm/ssdl";

    /// <summary>
    /// All three versions share the same store schema generator namespace, so its getter returns
    /// the same string for any version.
    /// </summary>
    private const string EntityStoreSchemaGeneratorNamespaceName_v3 = "http://schemas.microsoft.com/ado/2007/12/edm/EntityStoreSchemaGenerator";
    private const string EntityStoreSchemaGeneratorNamespaceName_v2 = "http://schemas.microsoft.com/ado/2007/12/edm/EntityStoreSchemaGenerator";
    private const string EntityStoreSchemaGeneratorNamespaceName_v1 = "http://schemas.microsoft.com/ado/2007/12/edm/EntityStoreSchemaGenerator";

    private const string MSLNamespaceName_v3 = "http://schemas.microsoft.com/ado/2009/11/mapping/cs";
    private const string MSLNamespaceName_v2 = "http://schemas.microsoft.com/ado/2008/09/mapping/cs";
    private const string MSLNamespaceName_v1 = "urn:schemas-microsoft-com:windows:storage:mapping:CS";

    public OracleUILEFSchemaManager()
      : base()
    { }

    /// <summary>
    /// Accepts majors 1, 2 and 3 only; minor and build numbers are ignored. A null version throws
    /// on the Major access.
    /// </summary>
    public static bool IsValidEdmSchemaVersion(Version version)
    {
      switch (version.Major)
      {
        case 1:
        case 2:
        case 3:
          return true;
      }

      return false;
    }

    /// <summary>
    /// Any major other than 1 or 2, including 0 or 4, falls through to the version 3 namespace. The
    /// same fallback applies to each getter below.
    /// </summary>
    public static string GetEDMXNamespaceName(Version version)
    {
      switch (version.Major)
      {
        case 1:
          return EDMXNamespaceName_v1;
        case 2:
          return EDMXNamespaceName_v2;
        case 3:
        default:
          return EDMXNamespaceName_v3;
      }
    }

    public static string GetEDMNamespaceName(Version version)
    {
      switch (version.Major)
      {
        case 1:
          return EDMNamespaceName_v1;
        case 2:
          return EDMNamespaceName_v2;
        case 3:
        default:
          return EDMNamespaceName_v3;
      }
    }

    public static string GetSSDLNamespaceName(Version version)
    {
      switch (version.Major)
      {
        case 1:
          return SSDLNamespaceName_v1;
        case 2:
          return SSDLNamespaceName_v2;
        case 3:
        default:
          return SSDLNamespaceName_v3;
      }
    }

    public static string GetEntityStoreSchemaGeneratorNamespaceName(Version version)
    {
      switch (version.Major)
      {
        case 1:
          return EntityStoreSchemaGeneratorNamespaceName_v1;
        case 2:
          return EntityStoreSchemaGeneratorNamespaceName_v2;
        case 3:
        default:
          return EntityStoreSchemaGeneratorNamespaceName_v3;
      }
    }

    public static string GetMSLNamespaceName(Version version)
    {
      switch (version.Major)
      {
        case 1:
          return MSLNamespaceName_v1;
        case 2:
          return MSLNamespaceName_v2;
        case 3:
        default:
          return MSLNamespaceName_v3;
      }
    }
  }

  /// <summary>
  /// Entity Framework metadata helpers that build on the database generation library's
  /// GetContainingTypes and GetRootOrSelf.
  /// </summary>
  public static class OracleUILEFMWExtensions
  {
    /// <summary>
    /// True when the entity set holds more than one type, for example a base type together with one
    /// derived type.
    /// </summary>
    public static bool ContainsInheritanceHierarchy(this EntitySet entitySet, EdmItemCollection edm)
    {
      var containingTypes = entitySet.GetContainingTypes(edm);
      if (containingTypes.Count() > 1)
        return true;
      else
        return false;
    }

    /// <summary>
    /// Collects the Properties of each type in the set that the entity type's root belongs to, in
    /// the order GetContainingTypes returns them.
    /// </summary>
    public static IEnumerable<EdmProperty> GetAllPropertiesInHierarchy(this EntityType entityType, EdmItemCollection edm)
    {
      var properties = new List<EdmProperty>();

      var entitySet = entityType.GetEntitySet(edm);
      var containingTypes = entitySet.GetContainingTypes(edm);

      foreach (var type in containingTypes)
        foreach (EdmProperty prop in type.Properties)
          properties.Add(prop);

      return properties;
    }

    /// <summary>
    /// Entity sets are keyed by their root element type, so the lookup starts from the root and
    /// matches on both name and namespace.
    /// </summary>
    public static EntitySet GetEntitySet(this EntityType entityType, EdmItemCollection edm)
    {
      EntityType rootType = entityType.GetRootOrSelf();
      string baseTypeName = rootType.Name;
      string baseTypeNamespace = rootType.NamespaceName;
      // Single throws unless exactly one entity set matches.
      EntitySet entitySet = edm.GetAllEntitySets().Where(e => e.ElementType.Name == baseTypeName && e.ElementType.NamespaceName == baseTypeNamespace).Single<EntitySet>();

      return entitySet;
    }

    /// <summary>
    /// Returns a new list holding the entries of entityType.Properties.
    /// </summary>
    public static IEnumerable<EdmProperty> GetPropertiesInAllBaseTypes(this EntityType entityType)
    {
      List<EdmProperty> properties = new List<EdmProperty>();

      foreach (EdmProperty prop in entityType.Properties)
        properties.Add(prop);

      return properties;
    }
  }
}
