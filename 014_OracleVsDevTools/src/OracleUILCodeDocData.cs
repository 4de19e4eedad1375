using System;
using System.ComponentModel;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// <para>Represents editable SQL or PL/SQL text.</para>
  /// <para>Supports connecting to the database.</para>
  /// </summary>
  public class OracleUILCodeDocData : OracleUILDocDataBase
  {
    /// <summary>
    /// The database text indicating that the code is a package body type.
    /// </summary>
    internal const string PkgBodyTypeId = "Package Body";
    /// <summary>
    /// The database text indicating that the code is a package type.
    /// </summary>
    internal const string PkgTypeId = "Package";
    /// <summary>
    /// The database text indicating that the code is a stored procedure type.
    /// </summary>
    internal const string SProcTypeId = "Procedure";
    /// <summary>
    /// The database text indicating that the code is a function type.
    /// </summary>
    internal const string FuncTypeId = "Function";
    /// <summary>
    /// The database text indicating that the code is a trigger type.
    /// </summary>
    internal const string TrigTypeId = "Trigger";
    /// <summary>
    /// The database text indicating that the code is an anonymous block type.
    /// </summary>
    internal const string BlockTypeId = "Block";
    /// <summary>
    /// The database text indicating that the code is an object type.
    /// </summary>
    internal const string ObjTypeTypeId = "Object Type";
    /// <summary>
    /// The database text indicating that the code is an object type body type.
    /// </summary>
    internal const string ObjTypeBodyTypeId = "Object Type Body";
    /// <summary>
    /// The database text indicating that the code is a collection type type.
    /// </summary>
    internal const string CollTypeTypeId = "Collection Type";

    /// <summary>
    /// The SQL or PL/SQL code.
    /// </summary>
    private string m_textData = string.Empty;
    /// <summary>
    /// Plain flag that defaults to false; this class only stores and returns it.
    /// </summary>
    private bool m_readOnly = false;
    /// <summary>
    /// True indicates that the document will be marked dirty when it's created on the VS side and the db object doesn't
    /// exist.  Outside code can set this value.
    /// </summary>
    public bool m_bMarkDirtyOnCreate = false;

    /// <summary>
    /// Construct document data that is not associated with a database connection
    /// </summary>
    public OracleUILCodeDocData()
      : this (null)
    {
    }
    /// <summary>
    /// Construct document data that is associated with a database connection
    /// </summary>
    /// <param name="connCtx">Initial database connection context</param>
    public OracleUILCodeDocData(OracleUILConnCtx connCtx)
      : base (connCtx)
    {
    }

    #region IOracleUIDocData implementation

    /// <summary>
    /// Construct a visual representation of the document
    /// </summary>
    /// <returns>Visual representation for the document</returns>
    public override OracleVSGDocDataBase CreateVSGDocData()
    {
      // Each call builds a new visual object that wraps this instance.
      return new OracleVSGCodeDocData(this);
    }

    #endregion

    #region public properties

    /// <summary>
    /// Code text
    /// </summary>
    public string TextData
    {
      get
      {
        return m_textData;
      }
      set
      {
        // The value is stored as given, with no null check and no effect on IsDirty. The field
        // starts as an empty string, so it is null only if a caller sets it to null.
        m_textData = value;
      }
    }

    /// <summary>
    /// True indicates that the document is read-only
    /// </summary>
    public bool ReadOnly
    {
      get
      {
        return m_readOnly;
      }
      set
      {
        m_readOnly = value;
      }
    }

    /// <summary>
    /// True indicates that the document will be marked dirty when it's created on the VS side and the db object doesn't exist
    /// </summary>
    public bool MarkDirtyOnCreate
    {
      get
      {
        return this.m_bMarkDirtyOnCreate;
      }
      set
      {
        // This property shares storage with the public field m_bMarkDirtyOnCreate, so a write
        // through either one is seen through both.
        this.m_bMarkDirtyOnCreate = value;
      }
    }

    /// <summary>
    /// True indicates that the document has been modified (not saved)
    /// </summary>
    public override bool IsDirty
    {
      get
      {
        // No dirty flag is kept in this class. Both get and set go to VSGDocData, so the modified
        // state always follows the visual representation.
        return VSGDocData.IsDirty;
      }
      set
      {
        VSGDocData.IsDirty = value;
      }
    }

    #endregion
  }
}
