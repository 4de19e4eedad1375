using System;
using System.Collections.Generic;
using System.Collections;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Class for drag drop data reference types.
  /// </summary>
  internal sealed class OracleUILDragDropDataRef : OracleUILDragDropObjectBase
  {
    internal readonly IList DataRefObjects;

    internal OracleUILDragDropDataRef(ICollection dataRefObjects)
    {
      // Copied so later changes to the caller's collection do not alter the drag data. A null
      // collection throws here. The object from CreateVSGDragDropObject was built before this
      // line, while DataRefObjects was still null.
      m_dataRefObjects = new ArrayList(dataRefObjects);
      // Read-only wrapper, so receivers of the drag data cannot change the list.
      DataRefObjects = ArrayList.ReadOnly(m_dataRefObjects);
    }

    /// <summary>
    /// Called by base class primarily to return appropriate VSG object.
    /// </summary>
    protected override OracleVSGDragDropObjectBase CreateVSGDragDropObject()
    {
      // Runs from the base constructor, before DataRefObjects is assigned.
      return new OracleVSGDragDropDataRef(this);
    }

    private ArrayList m_dataRefObjects;
   }

  /// <summary>
  /// Represents data ref drag drop object.
  /// </summary>
  internal struct OracleUILDragDropDataRefObject
  {
    internal OracleUILDragDropDataRefObjectType Type;
    internal string ConnId;
    internal string Name;
    internal string Schema;
    internal string ParentName;
    /// <summary>
    /// Schema of parent object. This gets you parent id.  
    /// For example, parent object id of column a in table hr.emp is hr.emp
    /// </summary>
    internal string ParentSchema;

    // Only for connection id
    internal OracleUILDragDropDataRefObject(OracleUILDragDropDataRefObjectType type, string connId) : this(type, connId, null, null, null, null)
    { }

    /// <summary>
    /// For objects with no parent; ParentName and ParentSchema stay null.
    /// </summary>
    internal OracleUILDragDropDataRefObject(OracleUILDragDropDataRefObjectType type, string connId, string name, string schema) :
      this(type, connId, name, schema, null, null)
    { }

    internal OracleUILDragDropDataRefObject(OracleUILDragDropDataRefObjectType type, string connId,
      string name, string schema, string parentName, string parentSchema)
    {
      this.Type = type;
      this.ConnId = connId;
      this.Name = name;
      this.Schema = schema;
      this.ParentName = parentName;
      this.ParentSchema = parentSchema;
    }
  }
}
