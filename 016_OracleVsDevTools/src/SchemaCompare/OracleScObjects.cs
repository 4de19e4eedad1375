/*
 * Object-level contracts for schema compare. A database version can be compared with other
 * versions. Every compared object implements one interface that combines descriptor access, parent
 * and child links, scripting and naming with an object type, a structural type, an ancestry test,
 * a per-property compare check and two logical comparison methods. OracleScNonSupportedGCSObjMsg
 * starts with None at 0.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data.Services.SupportEntities.Interfaces;
using Oracle.VsDevTools.DDEX2;

namespace Oracle.VsDevTools.SchemaCompare
{
  #region enums

  public enum OracleScNonSupportedGCSObjMsg
  {
    None = 0,
    TablewithXMLOrUDTColumn,
    ObjectTable,
    XMLTable,
    ObjectView,
    XMLView,
    ObjectNotSupported,
    InternalError,
    ObjectNotFound,
    CategoryNotSupported
  }

  #endregion enums

  internal interface IOracleScDbVersion : IComparable<IOracleScDbVersion>
  {
    string Version { get; }
  }

  internal interface IOracleScObject : IOracleScPropertyDescriptorsAccessor, IOracleScParentEntity, IOracleScChildEntity, IOracleScriptableObject, IOracleScNamedEntity
  {
    OracleScObjectType ObjectType { get; }
    OracleScObjectStructuralType StructuralType { get; }

    bool HasParent(IOracleScObject parentObject);
    bool CompareProperty(string propertyName);
    int LogicalCompare_1(IOracleScObject targetObject);
    int LogicalCompare_2(IOracleScObject targetObject);
  }
}
