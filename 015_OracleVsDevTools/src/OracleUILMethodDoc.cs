/*
 * Backs an editor document for one stored PL/SQL program or type open in Visual Studio, tying the
 * editor's text buffer to the matching schema object from the connection context. The static
 * LaunchDocWindow entries do the opening. They resolve an object, either given directly or from a
 * moniker id through ParseId and GetOmoObjectFromID, then reuse or construct the document and its
 * view, and can navigate to a package or object method once the language service has parsed the
 * source. Saving reads the buffer in SaveDocumentWindowText and checks with IsValidText that the
 * text still defines this same object. It then creates, replaces or recreates the object in the
 * database, comparing modify times held in m_modifiedDateTime to detect changes made elsewhere.
 * When a document is open, compile, direct debug and run requests first synchronize it with the
 * database and save pending edits, and each instance keeps its debug availability in step with the
 * debugger through the CanDebugProgramChanged event.
 */
using System;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;
using Microsoft.VisualStudio;
using Oracle.VsDevTools.DDEX_Interface;
using System.Collections;
using Microsoft.VisualStudio.TextManager.Interop;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualStudio.OLE.Interop;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Document data for one schema object. Its identity, made of object name, owner schema and
  /// document type string, is fixed at construction. The live OMO object is looked up again from
  /// the connection context each time OmoObject is read instead of being held.
  /// </summary>
  public class OracleUILMethodDoc : OracleUILCodeDocData
  {
    /// <summary>
    /// Private, so instances come only from LaunchDocWindow. The trigger parent's name, schema and
    /// kind are captured before InitializeDefaultStrings runs, because its trigger case reads
    /// m_omoParentObjectType to choose table versus view trigger. Initialize must come last, since
    /// UpdateId and UpdateCaption read the strings InitializeDefaultStrings sets.
    /// </summary>
    private OracleUILMethodDoc(SourceTypeBase omoObject, OracleUILConnCtx connCtx, bool markDirtyOnCreate, object eh)
      : base(connCtx)
    {
      // Shared compiler flags with Debug set, created once on first construction. They are used to
      // recompile objects that had been compiled with debug before a replace.
      if (s_plsqlCompilerDebug == null)
      {
        s_plsqlCompilerDebug = new PLSQLCompilerFlags();
        s_plsqlCompilerDebug.Debug = true;
      }

      // Only an object already in the database has a meaningful modify time; a new object leaves
      // m_modifiedDateTime at DateTime.MinValue.
      if (omoObject.State == ObjectState.InDatabase)
      {
        m_modifiedDateTime = omoObject.ModifyDateTime;
      }
      m_omoObjectName = omoObject.Name;
      m_omoObjectOwnerSchemaName = omoObject.OwnerSchemaName;
      m_bSourceWrapped = omoObject.IsWrapped;
      if (omoObject.DatabaseObjectType == TypeOfDatabaseObject.Trigger && omoObject.Parent != null)
      {
        m_omoParentObjectName = omoObject.Parent.Name;
        m_omoParentObjectOwnerSchemaName = omoObject.Parent.OwnerSchemaName;
        m_omoParentObjectType = omoObject.Parent.DatabaseObjectType;
      }
      // Receives objectIsNew from LaunchDocWindow. SaveSourceTypeObject clears it once a save
      // attempt reaches its end.
      MarkDirtyOnCreate = markDirtyOnCreate;
      InitializeDefaultStrings(omoObject);
      Initialize(omoObject, false);
    }

    /// <summary>
    /// Called from the constructor with setSrcText false. It is called again with true after a
    /// recreate or a synchronize, so the buffer text is replaced by the object's SourceText.
    /// m_methodName joins connection name, schema and object name: connection MyConn, schema HR and
    /// name P1 give MyConn.HR.P1, which appears in the recreate prompts.
    /// </summary>
    protected virtual void Initialize(SourceTypeBase omoObject, bool setSrcText)
    {
      ReadOnly = false;
      if (omoObject.State == ObjectState.InDatabase && !omoObject.IsInitialized)
      {
        // Loads the object's details on first use so SourceText and Status are available below.
        omoObject.Initialize();
      }
      try
      {
        m_methodName = ConnCtx.UILConn.Name + "." + m_omoObjectOwnerSchemaName + "." + m_omoObjectName;
        UpdateId();
        UpdateCaption();
        if (setSrcText)
        {
          TextData = omoObject.SourceText;
        }
      }
      catch (OmoException omoEx)
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                  "OracleUILMethodDoc.Initialize",
                  "Exception when initializing database object",
                  0,
                  omoEx);
        // An object that cannot be read removes this document from the global registry before the
        // exception propagates, so no half-built document can be found by id.
        OracleUILGlobal.OnDocRemoved(this);
        throw omoEx;
      }
      // Computed without raising CanDebugProgramChanged; the subscription that follows recomputes
      // it with events whenever the debugger starts or stops.
      UpdateCanDebugProgram(false);
      OracleUILGlobal.VSGPkg.IsDebuggerRunningChanged += OnVSGPkgIsDebuggerRunningChanged;
    }
    /// <summary>
    /// Sets the object kind, document type id, display type name and help keyword from the OMO
    /// object's database type. A trigger becomes a table or view trigger from the parent type
    /// captured in the constructor. SaveSourceTypeObject reruns this when a saved collection type
    /// resolves to an object type or the reverse. Unlisted types leave every field unchanged.
    /// </summary>
    private void InitializeDefaultStrings(OmoObject omoObj)
    {
      TypeOfDatabaseObject objType = omoObj.DatabaseObjectType;
      switch (objType)
      {
        case TypeOfDatabaseObject.Procedure:
          m_omoObjectType = OracleUILObjectType.StoredProcedure;
          m_docTypeString = OracleUILMethodDoc.SProcTypeId;
          m_omoObjectTypeString = OracleSVCRes.GetString(OracleRESStr.NodeTypeProc);
          this.HelpKeywords = new string[] { "Oracle.ODT.SQL.CREATE PROCEDURE" };
          break;

        case TypeOfDatabaseObject.Function:
          m_omoObjectType = OracleUILObjectType.Function;
          m_docTypeString = OracleUILMethodDoc.FuncTypeId;
          m_omoObjectTypeString = OracleSVCRes.GetString(OracleRESStr.NodeTypeFunc);
          this.HelpKeywords = new string[] { "Oracle.ODT.SQL.CREATE FUNCTION" };
          break;

        case TypeOfDatabaseObject.Package:
          m_omoObjectType = OracleUILObjectType.Package;
          m_docTypeString = OracleUILMethodDoc.PkgTypeId;
          m_omoObjectTypeString = OracleSVCRes.GetString(OracleRESStr.NodeTypePkg);
          this.HelpKeywords = new string[] { "Oracle.ODT.SQL.CREATE PACKAGE" };
          break;

        case TypeOfDatabaseObject.PackageBody:
          m_omoObjectType = OracleUILObjectType.PackageBody;
          m_docTypeString = OracleUILMethodDoc.PkgBodyTypeId;
          m_omoObjectTypeString = OracleSVCRes.GetString(OracleRESStr.NodeTypePkgBody);
          this.HelpKeywords = new string[] { "Oracle.ODT.SQL.CREATE PACKAGE BODY" };
          break;

        case TypeOfDatabaseObject.Trigger:
          // The parent kind comes from m_omoParentObjectType, which is set only when the trigger
          // had a parent at construction. If neither group matches, m_omoObjectType keeps whatever
          // value it already had.
          if ((TypeOfDatabaseObject.Table == m_omoParentObjectType)
              || (TypeOfDatabaseObject.RelationalTable == m_omoParentObjectType)
              || (TypeOfDatabaseObject.XmlTable == m_omoParentObjectType))
          {
            m_omoObjectType = OracleUILObjectType.TableTrigger;
          }
          else if ((TypeOfDatabaseObject.View == m_omoParentObjectType)
                  || (TypeOfDatabaseObject.RelationalView == m_omoParentObjectType)
                  || (TypeOfDatabaseObject.XmlView == m_omoParentObjectType))
          {
            m_omoObjectType = OracleUILObjectType.ViewTrigger;
          }

          m_docTypeString = OracleUILMethodDoc.TrigTypeId;
          m_omoObjectTypeString = OracleSVCRes.GetString(OracleRESStr.NodeTypeTrig);
          this.HelpKeywords = new string[] { "Oracle.ODT.SQL.CREATE TRIGGER" };
          break;

        case TypeOfDatabaseObject.ObjectType:
          m_omoObjectType = OracleUILObjectType.OBJECT;
          m_docTypeString = OracleUILMethodDoc.ObjTypeTypeId;
          m_omoObjectTypeString = OracleSVCRes.GetString(OracleRESStr.NodeTypeObjectType);
          this.HelpKeywords = new string[] { "Oracle.ODT.SQL.CREATE PACKAGE BODY" };
          // Type specifications, type bodies and collection types start as not debuggable.
          // UpdateCanDebugProgram likewise only ever enables procedures and functions.
          m_canDebugProgram = false;
          break;

        case TypeOfDatabaseObject.ObjectTypeBody:
          m_omoObjectType = OracleUILObjectType.UDTTypeBody;
          m_docTypeString = OracleUILMethodDoc.ObjTypeBodyTypeId;
          m_omoObjectTypeString = OracleSVCRes.GetString(OracleRESStr.NodeTypeObjectTypeBody);
          this.HelpKeywords = new string[] { "Oracle.ODT.SQL.CREATE PACKAGE BODY" };
          m_canDebugProgram = false;
          break;

        case TypeOfDatabaseObject.CollectionType:
          // A NestedTable collection keeps that kind; every other collection kind is treated as
          // Varray. Both share one lookup in GetOmoObject.
          if ((omoObj as CollectionType).CollectionsType == CollType.NestedTable)
          {
            m_omoObjectType = OracleUILObjectType.NestedTable;
          }
          else
          {
            m_omoObjectType = OracleUILObjectType.Varray;
          }
          m_docTypeString = OracleUILMethodDoc.CollTypeTypeId;
          m_omoObjectTypeString = OracleSVCRes.GetString(OracleRESStr.NodeTypeCollectionType);
          this.HelpKeywords = new string[] { "Oracle.ODT.SQL.CREATE PACKAGE BODY" };
          m_canDebugProgram = false;
          break;

        // A package method opens the whole package specification, consistent with GetDocId, which
        // keys a PackageMethod by its parent package.
        case TypeOfDatabaseObject.PackageMethod:
          m_omoObjectType = OracleUILObjectType.Package;
          m_docTypeString = OracleUILMethodDoc.PkgTypeId;
          m_omoObjectTypeString = OracleSVCRes.GetString(OracleRESStr.NodeTypePkg);
          this.HelpKeywords = new string[] { "Oracle.ODT.SQL.CREATE PACKAGE" };
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// Built by the base GetDocId from the same four values the static GetDocId uses for a live OMO
    /// object, so OracleUILGlobal.GetDoc finds this document by id.
    /// </summary>
    private void UpdateId()
    {
      Id = OracleUILDocDataBase.GetDocId(m_omoObjectName, m_omoObjectOwnerSchemaName, m_docTypeString, ConnCtx.UILConn.Id);
    }

    internal void UpdateCaption()
    {
      Caption = String.Format("ORACLE://{0}/{1}/{2}/{3}", ConnCtx.UILConn.Name, m_omoObjectTypeString,
                              m_omoObjectOwnerSchemaName, m_omoObjectName);
    }

    /// <summary>
    /// Unsubscribes from the debugger-state event only when disposing and while the package still
    /// exists, then drops both handler lists so no subscriber is kept alive by this document.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (null != OracleUILGlobal.VSGPkg))
      {
        OracleUILGlobal.VSGPkg.IsDebuggerRunningChanged -= OnVSGPkgIsDebuggerRunningChanged;
      }
      compileDebug = null;
      codeChanged = null;
      base.Dispose(disposing);
    }

    /// <summary>
    /// Looks the object up again on every read and never creates one. It returns null when the
    /// object cannot be found, except for bodies, which GetOmoObject can synthesize from their
    /// specification.
    /// </summary>
    internal SourceTypeBase OmoObject
    {
      get { return GetOmoObject(false); }
    }

    /// <summary>
    /// Fetches the object of m_omoObjectType through the connection context by name and owner. When
    /// nothing is found and bCreateNew is true, a new in-memory object of that kind is built with
    /// quoted owner and name, ready for a later Create. Returns null for kinds without a case, for
    /// triggers whose parent is gone, and for missing objects when bCreateNew is false.
    /// </summary>
    private SourceTypeBase GetOmoObject(bool bCreateNew)
    {
      SourceTypeBase omoObject = null;
      switch (m_omoObjectType)
      {
        case OracleUILObjectType.StoredProcedure:
          omoObject = m_connCtx.GetStoredProcedure(m_omoObjectName, m_omoObjectOwnerSchemaName);
          if (null == omoObject)
          {
            if (bCreateNew)
            {
              omoObject = new StoredProcedure(m_connCtx.OmoSchema);
              // Lookups pass the stored names unquoted, but a new object gets them wrapped by
              // AddQuotes.
              omoObject.OwnerSchemaName = Utils.AddQuotes(m_omoObjectOwnerSchemaName);
              omoObject.Name = Utils.AddQuotes(m_omoObjectName);
            }
          }
          break;

        case OracleUILObjectType.Function:
          omoObject = m_connCtx.GetFunction(m_omoObjectName, m_omoObjectOwnerSchemaName);
          if (null == omoObject)
          {
            if (bCreateNew)
            {
              omoObject = new Function(m_connCtx.OmoSchema);
              omoObject.OwnerSchemaName = Utils.AddQuotes(m_omoObjectOwnerSchemaName);
              omoObject.Name = Utils.AddQuotes(m_omoObjectName);
            }
          }
          break;

        case OracleUILObjectType.Package:
          omoObject = m_connCtx.GetPackage(m_omoObjectName, m_omoObjectOwnerSchemaName);
          if (null == omoObject)
          {
            if (bCreateNew)
            {
              omoObject = new Package(m_connCtx.OmoSchema);
              omoObject.OwnerSchemaName = Utils.AddQuotes(m_omoObjectOwnerSchemaName);
              omoObject.Name = Utils.AddQuotes(m_omoObjectName);
            }
          }
          break;

        // A missing package body is synthesized from its specification whether or not bCreateNew
        // is set. GetCreateSQL builds body source from the package, RemoveCreateFromText strips
        // the CREATE prefix, and the result is returned as a body not yet in the database.
        case OracleUILObjectType.PackageBody:
          omoObject = m_connCtx.GetPackageBody(m_omoObjectName, m_omoObjectOwnerSchemaName);
          if (null == omoObject)
          {
            Package omoPkg = m_connCtx.GetPackage(m_omoObjectName, m_omoObjectOwnerSchemaName);
            if (null != omoPkg)
            {
              PackageBody omoPkgBody = new PackageBody(omoPkg.Parent as Schema);
              // Quotes are added here with string.Format; for owner HR and package PKG the new
              // body gets "HR" and "PKG".
              omoPkgBody.OwnerSchemaName = string.Format("\"{0}\"", omoPkg.OwnerSchemaName);
              omoPkgBody.Name = string.Format("\"{0}\"", omoPkg.Name);
              omoPkgBody.SourceText = OracleUILHelper.RemoveCreateFromText(omoPkgBody.GetCreateSQL(omoPkg, OracleUILConn.AppendSchemaName), TypeOfDatabaseObject.PackageBody);
              omoObject = omoPkgBody;
            }
          }
          break;

        case OracleUILObjectType.OBJECT:
          omoObject = m_connCtx.GetObjectType(m_omoObjectName, m_omoObjectOwnerSchemaName);
          if (null == omoObject)
          {
            if (bCreateNew)
            {
              omoObject = new ObjectType(m_connCtx.OmoSchema);
              omoObject.OwnerSchemaName = Utils.AddQuotes(m_omoObjectOwnerSchemaName);
              omoObject.Name = Utils.AddQuotes(m_omoObjectName);
            }
          }
          break;

        // Type bodies follow the package body pattern: built from the object type when only the
        // specification exists.
        case OracleUILObjectType.UDTTypeBody:
          omoObject = m_connCtx.GetObjectTypeBody(m_omoObjectName, m_omoObjectOwnerSchemaName);
          if (null == omoObject)
          {
            ObjectType omoUDT = m_connCtx.GetObjectType(m_omoObjectName, m_omoObjectOwnerSchemaName);
            if (null != omoUDT)
            {
              ObjectTypeBody omoUDTBody = new ObjectTypeBody(omoUDT.Parent as Schema);
              omoUDTBody.OwnerSchemaName = string.Format("\"{0}\"", omoUDT.OwnerSchemaName);
              omoUDTBody.Name = string.Format("\"{0}\"", omoUDT.Name);
              omoUDTBody.SourceText = OracleUILHelper.RemoveCreateFromText(omoUDTBody.GetCreateSQL(omoUDT, OracleUILConn.AppendSchemaName), TypeOfDatabaseObject.ObjectTypeBody);
              omoObject = omoUDTBody;
            }
          }
          break;

        // Both collection kinds use the same lookup and constructor; the NestedTable or Varray
        // split only affects display.
        case OracleUILObjectType.NestedTable:
        case OracleUILObjectType.Varray:
          omoObject = m_connCtx.GetCollectionType(m_omoObjectName, m_omoObjectOwnerSchemaName);
          if (null == omoObject)
          {
            if (bCreateNew)
            {
              omoObject = new CollectionType(m_connCtx.OmoSchema);
              omoObject.OwnerSchemaName = Utils.AddQuotes(m_omoObjectOwnerSchemaName);
              omoObject.Name = Utils.AddQuotes(m_omoObjectName);
            }
          }
          break;

        // Triggers are found in their parent table's Triggers collection by a key of the form
        // "SCHEMA"."NAME", for example "HR"."TRG1". If the parent table is missing, null is
        // returned even when bCreateNew is true.
        case OracleUILObjectType.TableTrigger:
          {
            TableViewBase omoTV = m_connCtx.GetTable(m_omoParentObjectName, m_omoParentObjectOwnerSchemaName);
            if (null != omoTV)
            {
              omoObject = omoTV.Triggers[String.Format("\"{0}\".\"{1}\"", m_omoObjectOwnerSchemaName, m_omoObjectName)];
              if (null == omoObject)
              {
                if (bCreateNew)
                {
                  // A new trigger is built on the parent table, so a later Create targets that
                  // table.
                  omoObject = new DMLTrigger(omoTV);
                  omoObject.OwnerSchemaName = Utils.AddQuotes(m_omoObjectOwnerSchemaName);
                  omoObject.Name = Utils.AddQuotes(m_omoObjectName);
                }
              }
            }
          }
          break;

        // Same lookup as the table case, but the parent is fetched as a view.
        case OracleUILObjectType.ViewTrigger:
          {
            TableViewBase omoTV = m_connCtx.GetView(m_omoParentObjectName, m_omoParentObjectOwnerSchemaName);
            if (null != omoTV)
            {
              omoObject = omoTV.Triggers[String.Format("\"{0}\".\"{1}\"", m_omoObjectOwnerSchemaName, m_omoObjectName)];
              if (null == omoObject)
              {
                if (bCreateNew)
                {
                  omoObject = new DMLTrigger(omoTV);
                  omoObject.OwnerSchemaName = Utils.AddQuotes(m_omoObjectOwnerSchemaName);
                  omoObject.Name = Utils.AddQuotes(m_omoObjectName);
                }
              }
            }
          }
          break;
        default:
          break;
      }
      return omoObject;
    }

    internal string ObjectName
    {
      get { return m_omoObjectName; }
    }

    internal string ObjectSchemaName
    {
      get { return m_omoObjectOwnerSchemaName; }
    }

    internal string ObjectParentName
    {
      get { return m_omoParentObjectName; }
    }

    public override OracleUILObjectType ObjectType
    {
      get { return m_omoObjectType; }
    }

    public string ObjectTypeString
    {
      get { return m_omoObjectTypeString; }
    }

    public string DocumentTypeString
    {
      get { return m_docTypeString; }
    }

    /// <summary>
    /// Core save, shared by the public OnSave with promptForError false and by CompilePLSQLProgram
    /// with promptForError true. With true, a missing object leads to a recreate prompt instead of
    /// a plain Create. bResult stays false on every early return. The failure branch below clears
    /// IsDirty, while the returns for debugging, validation and the wrapped prompt leave it
    /// unchanged; CompilePLSQLProgram uses that difference.
    /// </summary>
    private void OnSave(OracleUILDocDataSaveArgs args, out bool bResult, bool promptForError)
    {
      bResult = false;

      //Do not save while the debugger is running
      if (OracleUILGlobal.VSGPkg.IsDebuggerRunning)
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                             "OracleUILMethodDoc.OnSave",
                                             string.Format("Error when trying to save changes from PL/SQL editor window with Caption:{0}. This operation is not supported while debugging."
                                                                , this.Caption),
                                             0,
                                             null);
        // The refusal is logged and shown, and the save ends with bResult false.
        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                              OracleSVCRes.GetString(OracleRESStr.MsgCmdNotSupportedDebugging),
                                              0,
                                              OracleVSGMsgBoxBtns.Ok,
                                              OracleVSGMsgBoxBtn.Ok,
                                              OracleVSGMsgBoxIcon.Warning);
        return;
      }

      // Gets the target object, or makes one if missing. For an object already in the database,
      // the text assigned next goes to what Clone returns rather than to the object held by the
      // connection context.
      SourceTypeBase omoSrcTypeObj = GetOmoObject(true);
      if (ObjectState.InDatabase == omoSrcTypeObj.State)
      {
        omoSrcTypeObj = omoSrcTypeObj.Clone() as SourceTypeBase;
      }
      // m_newTextData here is whatever the last buffer read left, possibly null after an earlier
      // save. SaveDocumentWindowText below reads the buffer again, and the text is assigned once
      // more after that.
      omoSrcTypeObj.SourceText = m_newTextData;
      // With bRecreate false, an object not yet in the database passes straight through. An
      // existing one is checked against the database modify time and may lead to an overwrite
      // prompt or a reload.
      if (!SynchronizeDocumentWindow(omoSrcTypeObj, false))
      {
        return;
      }

      OracleSVCDbg.ThrowIf(null == args);
      // Clears earlier task-list errors before this save reports its own.
      OracleUILHelper.ClearTaskList();
      try
      {
        // Saving over an object whose source is wrapped requires a Yes in the prompt; No ends the
        // save with bResult false.
        if (!PromptUserForOverwriteIfWrapped())
        {
          return;
        }

        // Reads the buffer into m_newTextData and stops if the text does not begin by defining
        // this same object.
        if (!SaveDocumentWindowText())
        {
          return;
        }

        OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(String.Format(
                                      OracleSVCRes.GetString(OracleRESStr.MsgSavingAndCompiling)
                                  , this.Caption)
          );

        bool bUserCancel = false;
        ErrorCollection errorCollection = null;
        omoSrcTypeObj.SourceText = m_newTextData;
        // m_newTextData must still hold the text during this call, because
        // PromptErrorAndRecreateObject reads it when the object has to be recreated; it is cleared
        // only afterwards.
        bResult = SaveSourceTypeObject(omoSrcTypeObj, m_newTextData, out errorCollection, out bUserCancel, promptForError);
        m_newTextData = null;
        // A true result with bUserCancel set means the user declined an overwrite or recreate.
        // Only a cancel message is shown and the document stays dirty.
        if (bResult)
        {
          if (bUserCancel)
          {
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(OracleSVCRes.GetString(OracleRESStr.MsgCancelledByUser));
          }
          else
          {
            this.IsDirty = false;
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                      String.Format(
                                    OracleSVCRes.GetString(OracleRESStr.MsgSuccess)
                                  , 0
                                  , 0));
          }
          OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
        }
        else
        {
          // On a failed compile the document is marked clean before errors are shown. The errors
          // go to the task list of the first code view, if one exists.
          IsDirty = false;
          OracleUIVMethodDoc uivMethodDoc = null;
          IList docViews = this.GetDocViews(typeof(OracleUIVMethodDoc));
          if (docViews.Count > 0)
          {
            uivMethodDoc = docViews[0] as OracleUIVMethodDoc;
          }
          DisplayError(uivMethodDoc, errorCollection);
        }
      }
      catch (Exception ex)
      {
        // Exceptions end up here, including OMO errors other than OBJECT_DELETED that
        // SaveSourceTypeObject rethrows. They are reported in the output window and log, and in a
        // message box only when the UI context allows prompts; bResult stays false.
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(ex.Message);
        OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                             "OracleUILMethodDoc.OnSave",
                                              String.Format("Exception when saving changes from PL/SQL Editor window with Caption: {0}", this.Caption),
                                             0,
                                             ex);
        if (OracleUILGlobal.UILContext.CanPrompt)
        {
          OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                                String.Format(OracleSVCRes.GetString(OracleRESStr.MsgSavingError), this.Caption) + "\n" + ex.Message,
                                                0,
                                                OracleVSGMsgBoxBtns.Ok,
                                                OracleVSGMsgBoxBtn.Ok,
                                                OracleVSGMsgBoxIcon.NoIcon);
        }
      }
    }

    /// <summary>
    /// Returns true at once for unwrapped source. For wrapped source it returns true only on a Yes,
    /// with No as the default button.
    /// </summary>
    private bool PromptUserForOverwriteIfWrapped()
    {
      if (m_bSourceWrapped)
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                                             "OracleUILMethodDoc.PromptUserForOverwriteIfWrapped",
                                             String.Format("Prompting to overwrite wrapped text. The body of schema object {0} {1} is wrapped, Do you want to overwrite it ?",
                                                               m_omoObjectTypeString, this.Caption),
                                             0, null);
        OracleVSGMsgBoxBtn result
          = OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                                  string.Format(OracleSVCRes.GetString(OracleRESStr.MsgWrappedOverwrite),
                                                                m_omoObjectTypeString, this.Caption),
                                                  0,
                                                  OracleVSGMsgBoxBtns.YesNo,
                                                  OracleVSGMsgBoxBtn.No,
                               OracleVSGMsgBoxIcon.Query);
        if (DialogResult.Yes == result.DialogResult)
        {
          return true;
        }
        else
        {
          return false;
        }
      }
      return true;
    }
    /// <summary>
    /// Checks token by token that the text starts with the keyword for this object kind, followed
    /// by this object's name, optionally schema-qualified. Each token is found by
    /// RemoveCommentsAtStrtReturnFirstToken, continuing from the end of the previous one, so
    /// comments between tokens are skipped. For a package body, PACKAGE BODY hr.pkg1 IS yields
    /// PACKAGE, BODY, hr, the dot and pkg1, and hr and pkg1 are matched against schema and name.
    /// Text after the name is not examined.
    /// </summary>
    private bool IsValidText(string text)
    {
      bool bValid = false;
      int firstLiteralStart = 0;
      int firstLiteralLen = 0;
      string literal = String.Empty;

      RemoveCommentsAtStrtReturnFirstToken(text, 0, out firstLiteralStart, out firstLiteralLen);
      // No token at the start means no keyword, so the text is rejected.
      if (firstLiteralLen <= 0)//all whitespaces is not valid
      {
        return false;
      }
      literal = text.Substring(firstLiteralStart, firstLiteralLen);

      // Kinds with no case below leave bValid false, and the text is rejected.
      switch (m_omoObjectType)
      {
        case OracleUILObjectType.StoredProcedure:
          bValid = (0 == String.Compare(literal, "PROCEDURE", true));
          break;

        case OracleUILObjectType.Function:
          bValid = (0 == String.Compare(literal, "FUNCTION", true));
          break;

        case OracleUILObjectType.Package:
          bValid = (0 == String.Compare(literal, "PACKAGE", true));
          break;

        case OracleUILObjectType.PackageBody:
          // Bodies need a second keyword, read only if characters remain after the first token.
          // Both keywords are compared ignoring case.
          if (firstLiteralStart + firstLiteralLen < text.Length)
          {
            RemoveCommentsAtStrtReturnFirstToken(text, firstLiteralStart + firstLiteralLen, out firstLiteralStart, out firstLiteralLen);
            if (firstLiteralLen <= 0)//all whitespaces is not valid
            {
              bValid = false;
            }
            else
            {
              string literal1 = text.Substring(firstLiteralStart, firstLiteralLen);
              bValid = (0 == String.Compare(literal, "PACKAGE", true))
                      && (0 == String.Compare(literal1, "BODY", true));
            }
          }
          else
          {
            bValid = false;
          }
          break;

        case OracleUILObjectType.TableTrigger:
        case OracleUILObjectType.ViewTrigger:
          bValid = (0 == String.Compare(literal, "TRIGGER", true));
          break;

        // Object types and both collection kinds start with TYPE; the keyword does not tell them
        // apart.
        case OracleUILObjectType.NestedTable:
        case OracleUILObjectType.OBJECT:
        case OracleUILObjectType.Varray:
          bValid = (0 == String.Compare(literal, "TYPE", true));
          break;

        case OracleUILObjectType.UDTTypeBody:
          if (firstLiteralStart + firstLiteralLen < text.Length)
          {
            RemoveCommentsAtStrtReturnFirstToken(text, firstLiteralStart + firstLiteralLen, out firstLiteralStart, out firstLiteralLen);
            if (firstLiteralLen <= 0)//all whitespaces is not valid
            {
              bValid = false;
            }
            else
            {
              string literal1 = text.Substring(firstLiteralStart, firstLiteralLen);
              bValid = (0 == String.Compare(literal, "TYPE", true))
                      && (0 == String.Compare(literal1, "BODY", true));
            }
          }
          else
          {
            bValid = false;
          }
          break;
      }

      if (bValid)
      {
        //
        //Validate that the object name is the same as the method name of this
        //code window
        //
        String tokenNextToFound = String.Empty;
        String tokenNextTokenNameNextToFound = String.Empty;
        // Reads up to three more tokens: the name or schema, a possible dot, and the name
        // following the dot.
        if (firstLiteralStart + firstLiteralLen < text.Length)
        {
          RemoveCommentsAtStrtReturnFirstToken(text, firstLiteralStart + firstLiteralLen, out firstLiteralStart, out firstLiteralLen);
          if (firstLiteralLen <= 0)//all whitespaces is not valid
          {
            return false;
          }
          literal = text.Substring(firstLiteralStart, firstLiteralLen);

          if (firstLiteralStart + firstLiteralLen < text.Length)
          {
            RemoveCommentsAtStrtReturnFirstToken(text, firstLiteralStart + firstLiteralLen, out firstLiteralStart, out firstLiteralLen);
            if (firstLiteralLen > 0)
            {
              tokenNextToFound = text.Substring(firstLiteralStart, firstLiteralLen);
            }

            if (firstLiteralStart + firstLiteralLen < text.Length)
            {
              RemoveCommentsAtStrtReturnFirstToken(text, firstLiteralStart + firstLiteralLen, out firstLiteralStart, out firstLiteralLen);
              if (firstLiteralLen > 0)
              {
                tokenNextTokenNameNextToFound = text.Substring(firstLiteralStart, firstLiteralLen);
              }
            }
          }
        }
        else
        {
          return false;
        }
        // A dot as the second token means the first token is the schema. hr.p1 compares hr with
        // the owner schema and p1 with the object name, while a bare p1 is compared only with the
        // name.
        if (0 == String.Compare(tokenNextToFound, "."))//is schema qualified
        {
          return IsObjectNameMatch(literal, m_omoObjectOwnerSchemaName)
                  && IsObjectNameMatch(tokenNextTokenNameNextToFound, m_omoObjectName);
        }
        else
        {
          return IsObjectNameMatch(literal, m_omoObjectName);
        }
      }
      return false;
    }
    private static void RemoveCommentsAtStrtReturnFirstToken(string InputStringPrm,
                        int StartIndex,
                        out int FirstLiteralStart,
                        out int FirstLiteralLen)
    {
      const char HypenSymbol = '-';
      const char AsterikSymbol = '*';
      const char FwardslshSymbol = '/';
      const char QuotSymbol = '"';
      // BackSlshSymbol holds the newline character that ends a -- comment.
      const char BackSlshSymbol = '\n';
      const char NTHashSymbol = '#';
      const char DollarSymbol = '$';
      const char Undrscre = '_';
      string AsterikFwardSlash = "*/";
      int lenInputString = 0;
      bool cmtStrtPresent = false;
      bool lngCmtStrtPresent = false;
      int cmtStrt = 0;
      FirstLiteralStart = 0;
      FirstLiteralLen = 0;
      int iPos = 0;
      //Get first literal
      ArrayList words = null;
      try
      {
        string StrUpr = InputStringPrm;
        lenInputString = StrUpr.Length;
        int cmntStartIndex = StartIndex;

        // Each pass skips whitespace and at most one comment, then continues, so runs of comments
        // and blank lines are skipped. A pass that finds no comment stops with cmtStrt on the
        // first token.
        while (cmntStartIndex < lenInputString)
        {
          int iFound = cmntStartIndex;
          while (iFound < lenInputString && Char.IsWhiteSpace(StrUpr[iFound]))
          {
            iFound++;
          }
          if (iFound < lenInputString)
          {
            cmntStartIndex = iFound;
          }
          else
          {
            // If only whitespace remains, the scan is pointed at the last character so the
            // indexing below stays in range.
            cmntStartIndex = (lenInputString - 1);
          }
          cmtStrt = cmntStartIndex;
          if (StrUpr[cmntStartIndex] == HypenSymbol && (cmntStartIndex + 1) < lenInputString
              && StrUpr[cmntStartIndex + 1] == HypenSymbol)
          {
            cmtStrtPresent = true;
          }

          //Found comment start=> so remove it
          if (cmtStrtPresent)
          {
            // Line comment: scanning resumes after the next newline. If there is none, the rest of
            // the input is comment, so cmtStrt moves to the end and the reported length becomes 0.
            int iFound1 = -1;
            if ((cmntStartIndex + 2) <= StrUpr.Length)
            {
              iFound1 = StrUpr.IndexOf(BackSlshSymbol, cmntStartIndex + 2);
            }
            if (iFound1 > 0)
            {
              cmntStartIndex = iFound1 + 1;
              cmtStrtPresent = false;
              cmtStrt = cmntStartIndex;
              continue;
            }
            else
            {
              cmtStrt = StrUpr.Length;
              break;
            }
          }

          if (StrUpr[cmntStartIndex] == FwardslshSymbol && (cmntStartIndex + 1) < lenInputString
              && StrUpr[cmntStartIndex + 1] == AsterikSymbol)
          {
            lngCmtStrtPresent = true;
          }

          // Neither comment form starts here, so this is where the first token begins.
          if (!lngCmtStrtPresent)
          {
            break;
          }

          int iFound2 = -1;
          if ((cmntStartIndex + 2) <= StrUpr.Length)
          {
            iFound2 = StrUpr.IndexOf(AsterikFwardSlash, cmntStartIndex + 2);
          }
          if (iFound2 > 0)
          {
            cmntStartIndex = iFound2 + 2;
            lngCmtStrtPresent = false;
            cmtStrt = cmntStartIndex;
            continue;
          }
          else
          {
            //long comment does not have an end
            break;
          }
        }//end while

        // Tokenizing works on the remainder from cmtStrt, so the reported start is cmtStrt and
        // only the first token's length is used.
        string InputString = string.Empty;
        if (cmtStrt <= StrUpr.Length)
        {
          InputString = StrUpr.Substring(cmtStrt);
        }
        int inputLength = InputString.Length;
        StringBuilder currentWord = new StringBuilder(1024);
        words = new ArrayList();
        bool inDoubleQuote = false;
        bool break_out = false;
        // Letters, digits, _, $ and # build up the current word, and the first other punctuation
        // or whitespace ends it. With no word started, that character becomes a one-character
        // token, which is how IsValidText sees the dot in hr.p1. A double quote starts a token
        // that runs to the next quote and keeps both quotes, so "My Proc" is one token of length
        // 9.
        for (iPos = 0; iPos < inputLength && !break_out; iPos++)
        {
          char curChar = InputString[iPos];
          if (Char.IsPunctuation(curChar) || Char.IsWhiteSpace(curChar))
          {
            if (curChar == Undrscre || curChar == DollarSymbol || curChar == NTHashSymbol)
            {
              currentWord.Append(curChar);
            }
            else if (curChar == QuotSymbol)
            {
              if (currentWord.Length > 0 && !inDoubleQuote)
              {
                words.Add(currentWord.ToString());
                currentWord.Remove(0, currentWord.Length);
                break_out = true;
              }
              else
              {
                currentWord.Append(curChar);
              }
              if (!inDoubleQuote)
              {
                inDoubleQuote = true;
              }
              else
              {
                inDoubleQuote = false;
                words.Add(currentWord.ToString());
                currentWord.Remove(0, currentWord.Length);
                break_out = true;
              }
            }
            else
            {
              if (inDoubleQuote)
              {
                currentWord.Append(curChar);
              }
              else
              {
                if (currentWord.Length > 0)
                {
                  words.Add(currentWord.ToString());
                  currentWord.Remove(0, currentWord.Length);
                  break_out = true;
                }
                else
                {
                  currentWord.Append(curChar);
                  words.Add(currentWord.ToString());
                  currentWord.Remove(0, currentWord.Length);
                  break_out = true;
                }
              }
            }
          }
          else
          {
            currentWord.Append(curChar);
          }
        }//end for
        // A token that runs to the end of the input is added here, since no delimiter closed it.
        if (!break_out && currentWord.Length > 0)
        {
          words.Add(currentWord.ToString());
        }
      }//end try
      catch (Exception exception)
      {
        // A parsing failure is traced and logged, and words is set to null so both outputs remain
        // 0.
        OracleSVCDbg.WriteLine(exception);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                       "OracleUILMethodDoc.RemoveCommentsAtStrtReturnFirstToken",
                      String.Format(
                                    "Exception when parsing string: ",
                                    InputStringPrm),
                      0,
                      exception);
        words = null;
      }

      if (null != words)
      {
        FirstLiteralStart = cmtStrt;
        if (words.Count > 0)
        {
          FirstLiteralLen = (words[0] as String).Length;
        }
        else
        {
          FirstLiteralLen = 0;
        }
      }
    }
    /// <summary>
    /// A token quoted at both ends is compared case-sensitively by its inner text against the
    /// stored name. An unquoted token is upper-cased first, so p1 matches a stored P1 while "p1"
    /// does not.
    /// </summary>
    private bool IsObjectNameMatch(string tokenName, string omoObjectName)
    {
      int tokLen = tokenName.Length;
      if (tokLen >= 2 && '"' == tokenName[0] && '"' == tokenName[tokLen - 1])
      {
        return (0 == String.Compare(tokenName, 1, omoObjectName, 0, tokLen - 2));
      }
      else
      {
        return (0 == String.Compare(tokenName.ToUpper(), omoObjectName));
      }
    }
    /// <summary>
    /// Writes the object to the database and returns whether that succeeded; when the user cancels
    /// an overwrite or recreate it returns true with bUserCancel set. An existing object is
    /// replaced only if the database modify time still equals its ModifyDateTime or the user
    /// confirms. A new object is created directly, or with promptForError goes through the recreate
    /// prompt. On failure errorCollection holds the object's Errors.
    /// </summary>
    private bool SaveSourceTypeObject(SourceTypeBase omoSrcTypeObj, string newTextData, out ErrorCollection errorCollection, out bool bUserCancel, bool promptForError)
    {
      errorCollection = null;
      bUserCancel = false;
      bool bResult = false;
      bool isCompiledWithDebug = false;

      try
      {
        // A trigger whose parent table or view is gone is reported by CheckTriggerParent and not
        // saved.
        if (TypeOfDatabaseObject.Trigger == omoSrcTypeObj.DatabaseObjectType)
        {
          //get the parent of this trigger.
          //if null/nonexisten throw error
          bool bResult2 = CheckTriggerParent(omoSrcTypeObj);
          if (!bResult2)
          {
            return false;
          }
        }

        if (ObjectState.InDatabase == omoSrcTypeObj.State)
        {
          omoSrcTypeObj.SourceText = newTextData;
          //
          //Validate that the object in the db hasn't been modified after
          //it was imported.
          //
          Status status = Status.Valid;
          DateTime dtCreate = DateTime.MinValue;
          DateTime dtModify = DateTime.MinValue;
          // Reads the object's current create time, modify time and status from the database for
          // the comparison below.
          omoSrcTypeObj.GetBasicProperties(out dtCreate, out dtModify, out status);

          // IsCompiledWithDebug is read only when the connection's DBVersion value is at least 90.
          // Otherwise isCompiledWithDebug stays false and no debug recompile follows the save.
          if ((int)m_connCtx.UILConn.OmoConn.DBVersion >= 90)
          {
            isCompiledWithDebug = omoSrcTypeObj.IsCompiledWithDebug;
          }
          // Equal times mean the object has not changed since it was loaded, so it is replaced
          // without asking.
          if (omoSrcTypeObj.ModifyDateTime == dtModify)
          {
            bResult = omoSrcTypeObj.CreateOrReplace(false, OracleUILConn.AppendSchemaName);
          }
          else
          {
            OracleUILGlobal.WriteToVsActivityLog(
                      OracleVSTraceMsgType.INFO,
                      "OracleUILMethodDoc.SaveSourceTypeObject",
                      String.Format("The schema object {0}  has changed since you last refreshed it. Do you want to overwrite the changes in the database"
                                                                      , this.Caption),
                      0, null);
            OracleVSGMsgBoxBtn result = OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                        String.Format(OracleSVCRes.GetString(OracleRESStr.MsgConfirmOverwrite), this.Caption),
                                        0,
                                        OracleVSGMsgBoxBtns.OkCancel,
                                        OracleVSGMsgBoxBtn.Cancel,
                                        OracleVSGMsgBoxIcon.Warning);
            // OK replaces the object. Cancel, the default, leaves the database untouched and
            // returns true with bUserCancel set.
            if (OracleVSGMsgBoxBtn.Ok == result)
            {
              bResult = omoSrcTypeObj.CreateOrReplace(false, OracleUILConn.AppendSchemaName);
            }
            else
            {
              bUserCancel = true;
              return true;
            }
          }
        }
        else
        {
          // An object not in the database is created. From the public save that is a plain Create;
          // from a compile the user is first asked whether to recreate it.
          if (!promptForError)
          {
            bResult = omoSrcTypeObj.Create(false, OracleUILConn.AppendSchemaName);
          }
          else
          {
            bResult = PromptErrorAndRecreateObject(ref omoSrcTypeObj, out bUserCancel);
            if (bUserCancel)
            {
              return bResult;
            }
          }
        }
      }
      catch (OmoException omoEx)
      {
        OracleUILGlobal.WriteToVsActivityLog(
            OracleVSTraceMsgType.EXCEPTION,
            "OracleUILMethodDoc.SaveSourceTypeObj",
            String.Format("Exception when saving changes to database object: {0}.{1}",
                          omoSrcTypeObj.OwnerSchemaName,
                          omoSrcTypeObj.Name),
            0, omoEx);
        // Only for object and collection types, and only for error code 2303, is the object
        // refreshed before the exception is handled below.
        if (TypeOfDatabaseObject.ObjectType == omoSrcTypeObj.DatabaseObjectType
          || TypeOfDatabaseObject.CollectionType == omoSrcTypeObj.DatabaseObjectType)
        {
          //refresh object type so as to get the latest dependent obj counter
          if (omoEx.ErrorCode == 2303)
          {
            omoSrcTypeObj.Refresh();
          }
        }
        // Only OBJECT_DELETED is handled here, by offering to recreate the object; every other OMO
        // error propagates to the caller's catch.
        if (omoEx.ErrorCode != OracleOmoErrors.OBJECT_DELETED)
        {
          throw omoEx;
        }
        else
        {
          bResult = PromptErrorAndRecreateObject(ref omoSrcTypeObj, out bUserCancel);
          if (bUserCancel)
          {
            return bResult;
          }
        }
      }

      // After a collection type is saved, if the schema yields an object type for it, the document
      // is retargeted to that object. Kind, display strings, caption and id are recomputed, while
      // the stored name and schema stay. The next branch does the reverse for a saved object type.
      if (TypeOfDatabaseObject.CollectionType == omoSrcTypeObj.DatabaseObjectType)
      {
        ObjectType omoUDT = ConnCtx.OmoSchema.CheckIfObjectExistsInDBAndFetch(omoSrcTypeObj as CollectionType);
        if (null != omoUDT)
        {
          String oldNodeID = this.Id;
          RemoveOldNode(ConnCtx, this, omoSrcTypeObj, bResult);
          omoSrcTypeObj = omoUDT;
          InitializeDefaultStrings(omoSrcTypeObj);
          UpdateCaption();
          UpdateId();
        }
      }
      else if (TypeOfDatabaseObject.ObjectType == omoSrcTypeObj.DatabaseObjectType)
      {
        CollectionType omoCltnType = ConnCtx.OmoSchema.CheckIfCollectionTypeExistsInDBAndFetch(omoSrcTypeObj as ObjectType);
        if (null != omoCltnType)
        {
          String oldNodeID = this.Id;
          RemoveOldNode(ConnCtx, this, omoSrcTypeObj, bResult);
          omoSrcTypeObj = omoCltnType;
          InitializeDefaultStrings(omoSrcTypeObj);
          UpdateCaption();
          UpdateId();
        }
      }
      // On failure the compiler errors are taken from whichever object is held at this point.
      if (!bResult)
      {
        errorCollection = omoSrcTypeObj.Errors;
      }
      //Recompile with debug
      if (isCompiledWithDebug)
      {
        // An object that was compiled with debug before the replace is compiled again with the
        // shared debug flags, so it keeps debug information.
        omoSrcTypeObj.Compile(s_plsqlCompilerDebug, OracleUILConn.AppendSchemaName);
      }
      // MarkDirtyOnCreate is cleared when a save attempt gets this far, whether or not it
      // succeeded.
      if(this.MarkDirtyOnCreate)
      {
        this.MarkDirtyOnCreate = false;
      }
      return bResult;
    }
    /// <summary>
    /// Returns false when the trigger's parent table or view cannot be found or is not in the
    /// database, after reporting that in the output window, the log and a message box. The local
    /// flag is set in exactly that case. A trigger with no parent passes, and any parent that is
    /// not one of the table kinds is looked up as a view.
    /// </summary>
    private bool CheckTriggerParent(SourceTypeBase omoTriggerObj)
    {
      OmoObject omoParentObj = omoTriggerObj.Parent;
      bool bDoesParentExist = false;
      if (null != omoParentObj)
      {
        if (omoParentObj.DatabaseObjectType == TypeOfDatabaseObject.Table
          || omoParentObj.DatabaseObjectType == TypeOfDatabaseObject.RelationalTable
          || omoParentObj.DatabaseObjectType == TypeOfDatabaseObject.XmlTable)
        {
          TableBase parentTable = m_connCtx.GetTable(omoParentObj.Name, omoParentObj.OwnerSchemaName);
          if (null == parentTable || parentTable.State == ObjectState.NotInDatabase)
          {
            bDoesParentExist = true;
          }
        }
        else
        {
          ViewBase parentView = m_connCtx.GetView(omoParentObj.Name, omoParentObj.OwnerSchemaName);
          if (null == parentView || parentView.State == ObjectState.NotInDatabase)
          {
            bDoesParentExist = true;
          }
        }
      }

      if (bDoesParentExist)
      {
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
              string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCannotCreateTrigger),
                            omoTriggerObj.Parent.OwnerSchemaName + "." + omoTriggerObj.Parent.Name));
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                              "OracleUILMethodDoc.CheckTriggerParent",
                                             String.Format("Error when creating trigger in the database. Table {0} does not exist, cannot create trigger on this table.",
                                                          omoTriggerObj.Parent.OwnerSchemaName + "." + omoTriggerObj.Parent.Name),
                                             0,
                                             null);
        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                               string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCannotCreateTrigger),
                                                                omoTriggerObj.Parent.OwnerSchemaName + "." + omoTriggerObj.Parent.Name),
                                              0,
                                              OracleVSGMsgBoxBtns.Ok,
                                              OracleVSGMsgBoxBtn.Ok,
                                              OracleVSGMsgBoxIcon.Warning);
        return false;
      }
      return true;
    }
    private void UpdateNodeInfo(OracleUILNodeBase uilNode, bool bResult)
    {
    }
    private static string[] UpdateNodePath(OmoObject omoObject, OracleUILConnCtx connCtx)
    {
      String[] path = null;
      return path;
    }
    /// <summary>
    /// Copies the in-memory object's ModifyDateTime into m_modifiedDateTime without querying the
    /// database. RefreshDocAndModifyUpdateTime and OnCompileDebug call it after the object has been
    /// refreshed.
    /// </summary>
    internal void UpdateModifiedDateTime()
    {
      SourceTypeBase omoSrcTypeObj = OmoObject;
      if (null != omoSrcTypeObj && ObjectState.InDatabase == omoSrcTypeObj.State)
      {
        m_modifiedDateTime = omoSrcTypeObj.ModifyDateTime;
      }
    }
    private static void RemoveOldAddNewNode(OracleUILConnCtx connCtx,
                                            OracleUILMethodDoc uilMethodDoc,
                                            OmoObject omoObject,
                                            bool bResult)
    {
    }
    private static void RemoveOldNode(OracleUILConnCtx connCtx,
                                      OracleUILMethodDoc uilMethodDoc,
                                      OmoObject omoObject,
                                      bool bResult)
    {
    }
    /// <summary>
    /// The value last computed by UpdateCanDebugProgram. StepInto and RunDebug both go through
    /// ProgramDebug, which does nothing while it is false.
    /// </summary>
    internal bool CanDebugProgram
    {
      get { return m_canDebugProgram; }
    }
    internal void StepInto()
    {
      ProgramDebug(OracleVSGDirectDebugMode.StepInto);
    }
    internal void RunDebug()
    {
      ProgramDebug(OracleVSGDirectDebugMode.RunDebug);
    }
    /// <summary>
    /// Starts direct database debugging of this procedure or function. It synchronizes and saves
    /// open documents, reads the object again because synchronizing may have recreated it, and lets
    /// PromptForSaveDuringDebug save and offer a debug compile. Only then is the debugger started
    /// by owner and name. Exceptions are traced and logged but not shown.
    /// </summary>
    internal void ProgramDebug(OracleVSGDirectDebugMode directDebugMode)
    {
      try
      {
        if ((!m_canDebugProgram) || OracleUILGlobal.VSGPkg.IsDebuggerRunning)
        {
          return;
        }
        SourceTypeBase omoObject = OmoObject;
        if (!SynchronizeDocumentWindowForObject(ConnCtx, omoObject, this))
        {
          return;
        }

        omoObject = OmoObject;
        // Proceeds only if dirty documents were saved and the user did not cancel the
        // debug-compile question.
        if (PromptForSaveDuringDebug(omoObject, this.ConnCtx))
        {
          OracleVSGDebugType debugType = OracleVSGDebugType.ProcedureType;
          // Procedures and functions map to their debug types; any other kind returns without
          // starting the debugger.
          if (TypeOfDatabaseObject.Procedure == omoObject.DatabaseObjectType)
          {
            debugType = OracleVSGDebugType.ProcedureType;
          }
          else if (TypeOfDatabaseObject.Function == omoObject.DatabaseObjectType)
          {
            debugType = OracleVSGDebugType.FunctionType;
          }
          else
          {
            return;
          }

          OracleProviderInterfaceUtilities.StartDebuggerForDirDbg(this.ConnCtx.UILConn.Id,
                                    this.ConnCtx,
                                    debugType,
                                    directDebugMode,
                                    omoObject.OwnerSchemaName,
                                    omoObject.Name);
        }
      }
      catch (Exception exception)
      {
        OracleSVCDbg.WriteLine(exception);//only log message

        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                             "OracleUILMethodDoc.ProgramDebug",
                                             String.Format("Exception when trying to do direct database debugging on database object: {0}.{1}", m_omoObjectOwnerSchemaName, m_omoObjectName),
                                             0,
                                             exception);
      }
    }
    /// <summary>
    /// Debugging is allowed only for a procedure or function whose Status is Valid while no
    /// debugger runs. A disposed document or a missing object keeps the previous value.
    /// CanDebugProgramChanged is raised only when the value changes and fireEvents is true. For
    /// example, when the debugger starts, a valid procedure flips from true to false and the event
    /// is raised once.
    /// </summary>
    internal void UpdateCanDebugProgram(bool fireEvents)
    {
      if (IsDisposed)
      {
        return;
      }
      SourceTypeBase omoObject = OmoObject;
      if (null == omoObject)
      {
        return;
      }
      bool canDebugProgram = false;
      if (!OracleUILGlobal.VSGPkg.IsDebuggerRunning)
      {
        switch (m_omoObjectType)
        {
          case OracleUILObjectType.StoredProcedure:
            canDebugProgram = (Status.Valid == omoObject.Status);
            break;
          case OracleUILObjectType.Function:
            canDebugProgram = (Status.Valid == omoObject.Status);
            break;
        }
      }

      if (canDebugProgram != m_canDebugProgram)
      {
        m_canDebugProgram = canDebugProgram;
        if (fireEvents && (null != compileDebug))
        {
          try
          {
            // Handler exceptions are traced and logged, so a failing subscriber does not stop the
            // update.
            compileDebug(this, new EventArgs());
          }
          catch (Exception exception)
          {
            OracleSVCDbg.WriteLine(exception);//only log message
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                 "OracleUILMethodDoc.UpdateCanDebugProgram",
                                                 String.Format("Exception when checking if direct database debugging can be started on database object: {0}.{1}", m_omoObjectOwnerSchemaName, m_omoObjectName),
                                                 0,
                                                 exception);
          }
        }
      }
    }
    /// <summary>
    /// Subscribed in Initialize; recomputes with events, so subscribers learn when debugging
    /// becomes possible or impossible.
    /// </summary>
    private void OnVSGPkgIsDebuggerRunningChanged(object sender, EventArgs e)
    {
      UpdateCanDebugProgram(true);
    }
    /// <summary>
    /// Chooses compiler flags for a compile request. When the matching UseCompileSettings is set,
    /// it uses a Clone of the user's compile settings for a normal compile, or of the debug
    /// settings for a debug compile. Otherwise it builds new flags whose Debug equals
    /// bCompileDebug. For example, bCompileDebug true with the debug settings unused gives new
    /// flags with Debug true.
    /// </summary>
    internal static void OnCompileDebug(OracleUILConnCtx connCtx,
                                        OmoObject omoObject,
                                        bool bCompileDebug,
                                        OracleUILMethodDoc uilMethodDoc)
    {
      PLSQLCompilerFlags plsqlCompilerFlags;
      if (!bCompileDebug && OracleUILGlobal.PLSQLCompileParameters.UseCompileSettings)
      {
        plsqlCompilerFlags
          = OracleUILGlobal.PLSQLCompileParameters.CompilerFlags.Clone()
            as PLSQLCompilerFlags;
      }
      else if (bCompileDebug && OracleUILGlobal.PLSQLCompileDebugParameters.UseCompileSettings)
      {
        plsqlCompilerFlags
          = OracleUILGlobal.PLSQLCompileDebugParameters.CompilerFlags.Clone()
            as PLSQLCompilerFlags;
      }
      else
      {
        plsqlCompilerFlags = new PLSQLCompilerFlags();
        plsqlCompilerFlags.Debug = bCompileDebug;
      }
      OnCompileDebug(connCtx, omoObject, plsqlCompilerFlags, uilMethodDoc);
    }
    /// <summary>
    /// Compiles an object with the given flags and reports to the output window and task list; it
    /// is refused while the debugger runs. If no document is passed, an open one is looked up by
    /// id, and the compile runs with launchedFromNode true, so the Compiled event is not raised. An
    /// open document is synchronized first. If the compile fails and no document is open, one is
    /// launched to show the errors.
    /// </summary>
    internal static void OnCompileDebug(OracleUILConnCtx connCtx,
                                        OmoObject omoObject,
                                        PLSQLCompilerFlags plsqlCompilerFlags,
                                        OracleUILMethodDoc uilMethodDoc)
    {
      if (OracleUILGlobal.VSGPkg.IsDebuggerRunning)
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                             "OracleUILMethodDoc.OnCompileDebug",
                                             String.Format("Error when processing compile debug for database object {0}.{1}. This operation is not supported while debugging.",
                                                          omoObject.OwnerSchemaName, omoObject.Name),
                                             0, null);
        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                              OracleSVCRes.GetString(OracleRESStr.MsgCmdNotSupportedDebugging),
                                              0,
                                              OracleVSGMsgBoxBtns.Ok,
                                              OracleVSGMsgBoxBtn.Ok,
                                              OracleVSGMsgBoxIcon.Warning);
        return;
      }

      bool bCreatedNewDocWindow = false;
      OracleUIVMethodDoc uivMethodDoc = null;
      String docId = null;
      try
      {
        ErrorCollection errorCollection = null;
        OracleUILHelper.ClearTaskList();
        // Loads the object's details before synchronizing and compiling.
        if (!omoObject.IsInitialized && omoObject.State == ObjectState.InDatabase)
        {
          omoObject.Initialize();
        }
        if (null == uilMethodDoc)
        {
          docId = GetDocId(connCtx.UILConn, omoObject);
          uilMethodDoc = OracleUILGlobal.GetDoc(docId) as OracleUILMethodDoc;
          // Records that the document was found by lookup rather than passed in. The flag is
          // handed to CompilePLSQLProgram as launchedFromNode.
          bCreatedNewDocWindow = true;
        }
        if (null != uilMethodDoc)
        {
          // Synchronizing with bRecreate false may reload the buffer or prompt to overwrite; a
          // false result ends the compile.
          if (!uilMethodDoc.SynchronizeDocumentWindow(omoObject as SourceTypeBase, false))
          {
            return;
          }
        }
        bool skipErrors = false;
        bool bResult = CompilePLSQLProgram(connCtx, omoObject, plsqlCompilerFlags, uilMethodDoc, bCreatedNewDocWindow, out errorCollection, out skipErrors);
        if (bResult)
        {
          if (null != uilMethodDoc)
          {
            uilMethodDoc.IsDirty = false;
          }
          if (!skipErrors)
          {
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                              String.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
          }
          OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
        }
        else if (!skipErrors)
        {
          // docId is set only when no document was passed, which is the only way uilMethodDoc can
          // still be null here. The lookup after launching therefore uses a computed id.
          if (null == uilMethodDoc)
          {
            LaunchDocWindow(omoObject, connCtx, null, false, false);
            uilMethodDoc = OracleUILGlobal.GetDoc(docId) as OracleUILMethodDoc;
          }
          if (null != uilMethodDoc)
          {
            // The document is marked clean before its errors are listed against its first code
            // view.
            uilMethodDoc.IsDirty = false;
            IList docViews = uilMethodDoc.GetDocViews(typeof(OracleUIVMethodDoc));
            if (docViews.Count > 0)
            {
              uivMethodDoc = docViews[0] as OracleUIVMethodDoc;
            }
          }
          if (null != uivMethodDoc)
          {
            DisplayError(uivMethodDoc, errorCollection);
          }
          else
          {
            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
          }
        }
        // The document's current object is used from here on, since a save during the compile may
        // have created a new one.
        if (null != uilMethodDoc)
        {
          omoObject = uilMethodDoc.OmoObject;
        }

        // Debug availability and the stored modify time are updated only after a successful
        // compile of an object that is now in the database.
        if (bResult && null != omoObject
            && ObjectState.InDatabase == omoObject.State
            && null != uilMethodDoc)
        {
          uilMethodDoc.UpdateCanDebugProgram(true);
          uilMethodDoc.UpdateModifiedDateTime();
        }
      }
      catch (Exception exception)
      {
        OracleSVCDbg.WriteLine(exception);//only log message
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                             "OracleUILMethodDoc.OnCompileDebug",
                                             String.Format("Exception when trying to do compile debug on database object: {0}.{1}",
                                                          omoObject.OwnerSchemaName, omoObject.Name),
                                             0, exception);
        // These exceptions are reported in the output window and rethrown to the caller. Any other
        // exception is also shown in a message box and then swallowed.
        if (exception is OmoException && ((((OmoException)exception).ErrorCode == -1451)
                                        || (((OmoException)exception).ErrorCode == 4043))
                                      || (exception is InvalidOperationException))
        {
          //for procedure objects, we are getting ErrorCode = 4043 
          //for function objects, we are getting ErrorCode = -1451
          OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(exception.Message);
          OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                            String.Format(
                                          OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));
          throw exception;
        }

        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(exception.Message);
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
            String.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));
            OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                                  exception.Message,
                                                  0,
                                                  OracleVSGMsgBoxBtns.Ok,
                                                  OracleVSGMsgBoxBtn.Ok,
                                                  OracleVSGMsgBoxIcon.Warning);
        OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
      }
    }
    /// <summary>
    /// Saves pending edits through OnSave with promptForError true when the document is dirty or
    /// the object was deleted, then compiles with the given flags and refreshes the object.
    /// skipErrors is set when the save failed but the document is still dirty. That happens when
    /// OnSave returned before reaching the database and had already told the user. With
    /// launchedFromNode true, the object passed in is compiled and the Compiled event is not
    /// raised.
    /// </summary>
    private static bool CompilePLSQLProgram(OracleUILConnCtx connCtx, OmoObject omoObject,
                                            PLSQLCompilerFlags plsqlCompilerFlags,
                                            OracleUILMethodDoc uilMethodDoc,
                                            bool launchedFromNode,
                                            out ErrorCollection errorCollection, out bool skipErrors)
    {
      errorCollection = null;
      skipErrors = false;
      bool bResult = false;
      if (null != uilMethodDoc)
      {
        try
        {
          if (uilMethodDoc.IsDirty
                  || OracleUILHelper.IsObjectDeleted(omoObject))
          {
            uilMethodDoc.OnSave(new OracleUILDocDataSaveArgs(OracleUILDocDataSaveType.Save),
                                out bResult, true);
            if (!bResult && uilMethodDoc.IsDirty)
            {
              //error is reported in OnSave
              skipErrors = true;
              return bResult;
            }
          }
        }
        catch (OmoException exception)
        {
          // An OMO error during the first save is logged as a warning and the save is tried once
          // more; only a second failure ends the compile.
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.WARNING,
                                               "OracleUILMethodDoc.CompilePLSQLProgram",
                                              String.Format("Exception when saving changes to database from PL/SQL editor window {0}. Schema Object not in database",
                                                          uilMethodDoc.Caption),
                                               0, exception);
          uilMethodDoc.OnSave(new OracleUILDocDataSaveArgs(OracleUILDocDataSaveType.Save),
                              out bResult, true);
          if (!bResult)
          {
            return bResult;
          }
        }
        catch (Exception exception)
        {
          // Any other exception is shown in the output window, logged, and put in a message box
          // when prompts are allowed, and the compile is abandoned with false.
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                "OracleUILMethodDoc.CompilePLSQLProgram",
                                               String.Format("Exception when trying to compile database object: {0}.{1}",
                                                            omoObject.OwnerSchemaName, omoObject.Name),
                                               0, exception);
          OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
          OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(exception.Message);
          OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();

          if (OracleUILGlobal.UILContext.CanPrompt)
          {
            OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                                 String.Format(OracleSVCRes.GetString(OracleRESStr.MsgCompilingError), uilMethodDoc.Caption) + "\n" + exception.Message,
                                                 0,
                              OracleVSGMsgBoxBtns.Ok,
                              OracleVSGMsgBoxBtn.Ok,
                              OracleVSGMsgBoxIcon.NoIcon);
          }
          return false;
        }
      }

      if (!launchedFromNode && null != uilMethodDoc)
      {
        //This handles the case where the object is modified and deleted and compiled for debugger, so get the
        //newly created OmoObject instead of the stale Omo object
        omoObject = uilMethodDoc.OmoObject;
      }

      // With no object to compile, for example when the document's object can no longer be found,
      // the method returns false without output.
      if (null == omoObject)
      {
        return false;
      }

      // Reads plsqlCompilerFlags.Debug.Value to choose the debug or plain compiling header for
      // owner.name.
      OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(
                        String.Format(
                                      OracleSVCRes.GetString(
                                            plsqlCompilerFlags.Debug.Value
                                            ? OracleRESStr.MsgCompilingDebug
                                            : OracleRESStr.MsgCompiling)
                                            , 
                                            omoObject.OwnerSchemaName + "." + omoObject.Name));
      // Only SourceTypeBase objects are compiled, and the compile statement is echoed to the
      // output window first. Any other OmoObject leaves bResult false with no errors collected.
      if (omoObject is SourceTypeBase)
      {
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage((omoObject as SourceTypeBase).GetCompileSQL(plsqlCompilerFlags, OracleUILConn.AppendSchemaName));
        bResult = (omoObject as SourceTypeBase).Compile(plsqlCompilerFlags, OracleUILConn.AppendSchemaName);
      }

      if (!bResult && (omoObject is SourceTypeBase))
      {
        errorCollection = (omoObject as SourceTypeBase).Errors;
      }
      // A compiled object in the database is refreshed. For a package or object type, its body is
      // also initialized when it exists in the database and is not yet loaded.
      if (ObjectState.InDatabase == omoObject.State)
      {
        if (!omoObject.IsInitialized)
        {
          omoObject.Initialize();
        }
        omoObject.Refresh();
        if (omoObject is Package)
        {
          PackageBody omoPkgBdy = connCtx.GetPackageBody(omoObject.Name, omoObject.OwnerSchemaName);
          if (null != omoPkgBdy && ObjectState.InDatabase == omoPkgBdy.State && !omoPkgBdy.IsInitialized)
          {
            omoPkgBdy.Initialize();
          }
        }
        if (omoObject is ObjectType)
        {
          ObjectTypeBody omoUDTBdy = connCtx.GetObjectTypeBody(omoObject.Name, omoObject.OwnerSchemaName);
          if (null != omoUDTBdy && ObjectState.InDatabase == omoUDTBdy.State && !omoUDTBdy.IsInitialized)
          {
            omoUDTBdy.Initialize();
          }
        }
      }

      // The Compiled event is raised only for a document the caller passed in. Handler exceptions
      // are asserted in debug output, traced and logged.
      if (!launchedFromNode && null != uilMethodDoc)
      {
        if (null != uilMethodDoc.codeChanged)
        {
          try
          {
            uilMethodDoc.codeChanged(uilMethodDoc, new OracleUILDocDataEventArgs(uilMethodDoc));
          }
          catch (Exception exception)
          {
            OracleSVCDbg.Assert(false, "Exception during Compiled.");
            OracleSVCDbg.WriteLine(exception);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                 "OracleUILMethodDoc.CompilePLSQLProgram",
                                                String.Format("Exception during Compiled event for database object: {0}.{1}",
                                                              omoObject.OwnerSchemaName, omoObject.Name),
                                                 0, exception);
          }
        }
      }
      return bResult;
    }
    /// <summary>
    /// Save entry from the document framework. It runs the private save with promptForError false,
    /// so a missing object is created without asking. It returns true when the object reached the
    /// database successfully, and also when an overwrite was declined.
    /// </summary>
    public override bool OnSave(OracleUILDocDataSaveArgs args)
    {
      bool bResult = false;
      OnSave(args, out bResult, false);
      return bResult;
    }
    /// <summary>
    /// Tells the user the object no longer exists. On OK, it creates a new object of the same kind
    /// from m_newTextData and the quoted object name, replaces the ref argument with it,
    /// reinitializes this document from it, and returns Create's result. Cancel returns true with
    /// bUserCancel set, and a kind with no case returns false.
    /// </summary>
    private bool PromptErrorAndRecreateObject(ref SourceTypeBase omoObject, out bool bUserCancel)
    {
      bUserCancel = false;
      bool bResult = false;
      OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
      OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgConfirmSaveNotExist), m_methodName));
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                                           "OracleUILMethodDoc.PromptErrorAndRecreateObject",
                                           String.Format("The schema object {0} no longer exists. Would you like to recreate the schema object ?",
                                                        m_methodName),
                                           0, null);
      OracleVSGMsgBoxBtn result = OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                  String.Format(OracleSVCRes.GetString(OracleRESStr.MsgConfirmSaveNotExist), m_methodName),
                                  0,
                                  OracleVSGMsgBoxBtns.OkCancel,
                                  OracleVSGMsgBoxBtn.Cancel,
                                  OracleVSGMsgBoxIcon.NoIcon);
      if (OracleVSGMsgBoxBtn.Ok == result)
      {
        //recreate object
        SourceTypeBase omoSrcTypeObj = null;
        switch (omoObject.DatabaseObjectType)
        {
          case TypeOfDatabaseObject.Function:
            omoSrcTypeObj = new Function(m_connCtx.OmoSchema);
            break;

          case TypeOfDatabaseObject.Procedure:
            omoSrcTypeObj = new StoredProcedure(m_connCtx.OmoSchema);
            break;

          case TypeOfDatabaseObject.Package:
            omoSrcTypeObj = new Package(m_connCtx.OmoSchema);
            break;

          case TypeOfDatabaseObject.PackageBody:
            omoSrcTypeObj = new PackageBody(m_connCtx.OmoSchema);
            break;

          case TypeOfDatabaseObject.Trigger:
            // A recreated trigger is attached to the old trigger's parent as a table or view.
            omoSrcTypeObj = new DMLTrigger(omoObject.Parent as TableViewBase);
            break;

          case TypeOfDatabaseObject.ObjectTypeBody:
            omoSrcTypeObj = new ObjectTypeBody(m_connCtx.OmoSchema);
            break;

          case TypeOfDatabaseObject.ObjectType:
            omoSrcTypeObj = new ObjectType(m_connCtx.OmoSchema);
            break;

          case TypeOfDatabaseObject.CollectionType:
            omoSrcTypeObj = new CollectionType(m_connCtx.OmoSchema);
            break;

          default:
            return false;
        }
        omoSrcTypeObj.SourceText = m_newTextData;
        omoSrcTypeObj.Name = Utils.AddQuotes(m_omoObjectName);
        bResult = omoSrcTypeObj.Create(false, OracleUILConn.AppendSchemaName);
        omoObject = omoSrcTypeObj;
        // Reinitializing reloads the buffer text from the new object and recomputes id, caption
        // and debug availability.
        Initialize(omoObject, true);
        return bResult;
      }
      else
      {
        bUserCancel = true;
        return true;
      }
    }
    /// <summary>
    /// Errors always go to the output window; the task list gets them only when both a code view
    /// and an error collection exist.
    /// </summary>
    private static void DisplayError(OracleUIVMethodDoc uivMethodDoc,
                                     ErrorCollection errorCollection)
    {
      OracleUILHelper.DisplayErrorsInOutputWindow(errorCollection);
      if (errorCollection != null && uivMethodDoc != null)
      {
        OracleUILHelper.DisplayErrorsInTaskList(uivMethodDoc, errorCollection);
      }
    }
    #region Constants
    /// <summary>
    /// Connection, schema and object name joined by dots, set in Initialize and used in the
    /// recreate prompts.
    /// </summary>
    string m_methodName = String.Empty;
    /// <summary>
    /// Name and owner schema stay fixed for the document's lifetime and drive every lookup, the id
    /// and the caption.
    /// </summary>
    string m_omoObjectName = String.Empty;
    string m_omoObjectOwnerSchemaName = String.Empty;
    /// <summary>
    /// Set only for triggers that had a parent at construction; read by InitializeDefaultStrings.
    /// </summary>
    string m_omoParentObjectName = String.Empty;
    string m_omoParentObjectOwnerSchemaName = String.Empty;
    /// <summary>
    /// Starts at (TypeOfDatabaseObject)(-1) and keeps that value for anything that is not a trigger
    /// with a parent.
    /// </summary>
    TypeOfDatabaseObject m_omoParentObjectType = (TypeOfDatabaseObject)(-1);
    /// <summary>
    /// Localized display name of the object kind, used in the caption and in messages.
    /// </summary>
    string m_omoObjectTypeString = String.Empty;
    /// <summary>
    /// Document type id, part of the document id that ParseId splits back out.
    /// </summary>
    string m_docTypeString = String.Empty;
    private const char IdEscapeChar = '\\';
    private static char[] IdEscapeMap = new char[]
    { IdEscapeChar, IdEscapeChar,'"', 'q', '.', 'p', '@', 'a' };
    #endregion
    /// <summary>
    /// Handler list behind CanDebugProgramChanged, raised from UpdateCanDebugProgram.
    /// </summary>
    private System.EventHandler compileDebug;
    /// <summary>
    /// Handler list behind Compiled, raised from CompilePLSQLProgram.
    /// </summary>
    private System.EventHandler codeChanged;
    /// <summary>
    /// Taken once at construction from IsWrapped; while true, every save asks before overwriting.
    /// </summary>
    private bool m_bSourceWrapped;
    /// <summary>
    /// Modify time of the object when the document was last loaded or refreshed. A mismatch with
    /// the database time signals a change made elsewhere and is checked in LaunchDocWindow and
    /// SynchronizeDocumentWindow.
    /// </summary>
    private System.DateTime m_modifiedDateTime;
    /// <summary>
    /// Buffer text without carriage returns, written by SaveDocumentWindowText and read by the
    /// save, overwrite and recreate paths. OnSave clears it after each save.
    /// </summary>
    private String m_newTextData;
    /// <summary>
    /// Cached result of UpdateCanDebugProgram.
    /// </summary>
    private bool m_canDebugProgram;
    static private PLSQLCompilerFlags s_plsqlCompilerDebug;
    /// <summary>
    /// Holds the run dialog most recently created by LaunchRunDialog.
    /// </summary>
    private OracleUILRunDialog m_uilRunDialog;
    /// <summary>
    /// The document's object kind, set by InitializeDefaultStrings. It chooses the lookup in
    /// GetOmoObject and the keywords in IsValidText.
    /// </summary>
    private OracleUILObjectType m_omoObjectType;
    /// <summary>
    /// Adds and removes handlers with a compare-and-swap loop. The current list is read and a
    /// combined list is built, and Interlocked.CompareExchange stores it only if the field still
    /// holds the list that was read. Otherwise the loop retries with the newer list, so concurrent
    /// subscriptions are not lost.
    /// </summary>
    public event EventHandler CanDebugProgramChanged
    {
      add
      {
        EventHandler prevDelg = compileDebug;
        EventHandler InitializedDelg;
        do
        {
          InitializedDelg = prevDelg;
          EventHandler newDelg
            = (EventHandler)Delegate.Combine(InitializedDelg, value);
          prevDelg = System.Threading.Interlocked.CompareExchange<EventHandler>(
                                  ref compileDebug, newDelg, InitializedDelg);
        }
        while (prevDelg != InitializedDelg);
      }
      remove
      {
        EventHandler prevDelg = compileDebug;
        EventHandler InitializedDelg;
        do
        {
          InitializedDelg = prevDelg;
          EventHandler newDlg
            = (EventHandler)Delegate.Remove(InitializedDelg, value);
          prevDelg = System.Threading.Interlocked.CompareExchange<EventHandler>(
                              ref compileDebug, newDlg, InitializedDelg);
        }
        while (prevDelg != InitializedDelg);
      }
    }
    /// <summary>
    /// Same compare-and-swap add and remove pattern, over the list raised after a compile started
    /// from this document.
    /// </summary>
    public event EventHandler Compiled
    {
      add
      {
        EventHandler prevDelg = codeChanged;
        EventHandler InitializedDelg;
        do
        {
          InitializedDelg = prevDelg;
          EventHandler newDelg
            = (EventHandler)Delegate.Combine(InitializedDelg, value);
          prevDelg = System.Threading.Interlocked.CompareExchange<EventHandler>(
                        ref codeChanged, newDelg, InitializedDelg);
        }
        while (prevDelg != InitializedDelg);
      }
      remove
      {
        EventHandler prevDelg = codeChanged;
        EventHandler InitializedDelg;
        do
        {
          InitializedDelg = prevDelg;
          EventHandler newDlg
            = (EventHandler)Delegate.Remove(InitializedDelg, value);
          prevDelg = System.Threading.Interlocked.CompareExchange<EventHandler>(
                      ref codeChanged, newDlg, InitializedDelg);
        }
        while (prevDelg != InitializedDelg);
      }
    }
    /*
     * methods
     */
    internal static String GetDocId(OracleUILConn uilConn, OmoObject omoObject)
    {
      // Maps the object's database type to its document type id, so the result equals the Id an
      // open document computed in UpdateId. A PackageMethod is keyed by its parent package.
      // Unsupported types return String.Empty instead of an id.
      String docType;
      switch (omoObject.DatabaseObjectType)
      {
        case TypeOfDatabaseObject.Procedure:
          docType = OracleUILMethodDoc.SProcTypeId;
          break;
        case TypeOfDatabaseObject.Function:
          docType = OracleUILMethodDoc.FuncTypeId;
          break;
        case TypeOfDatabaseObject.Package:
          docType = OracleUILMethodDoc.PkgTypeId;
          break;
        case TypeOfDatabaseObject.PackageBody:
          docType = OracleUILMethodDoc.PkgBodyTypeId;
          break;
        case TypeOfDatabaseObject.Trigger:
          docType = OracleUILMethodDoc.TrigTypeId;
          break;
        case TypeOfDatabaseObject.CollectionType:
          docType = OracleUILMethodDoc.CollTypeTypeId;
          break;
        case TypeOfDatabaseObject.ObjectType:
          docType = OracleUILMethodDoc.ObjTypeTypeId;
          break;
        case TypeOfDatabaseObject.ObjectTypeBody:
          docType = OracleUILMethodDoc.ObjTypeBodyTypeId;
          break;
        case TypeOfDatabaseObject.PackageMethod:
          omoObject = omoObject.Parent;
          docType = OracleUILMethodDoc.PkgTypeId;
          break;
        default:
          return String.Empty;
      }
      return OracleUILDocDataBase.GetDocId(omoObject.Name,
                                         omoObject.OwnerSchemaName,
                                         docType, uilConn.Id);
    }
    /// <summary>
    /// Splits a document id into connection id, document type, schema and name, after first
    /// swapping an id found in ModifiedDocIdToUniqueDocId for its mapped value. For conn/type/HR/P1
    /// the groups give conn, type, HR and P1. The first group may contain slashes and is tried
    /// longest first, so extra slashes before the last three fields end up in connId. A
    /// non-matching id returns false with all outputs null.
    /// </summary>
    public static bool ParseId(String id, out String connId,
                                          out String docType,
                                          out String objectSchema,
                                          out String objectName)
    {
      if (OracleUILDocDataBase.ModifiedDocIdToUniqueDocId.ContainsKey(id))
      {
        id = OracleUILDocDataBase.ModifiedDocIdToUniqueDocId[id];
      }

      Match Matches = ParseIdRx.Match(id);
      if (!Matches.Success || Matches.Groups.Count < 4)
      {
        connId = null;
        docType = null;
        objectSchema = null;
        objectName = null;
        return false;
      }
      else
      {
        docType = Matches.Groups[2].Value;
        connId = Matches.Groups[1].Value;
        objectSchema = Matches.Groups[3].Value;
        objectName = Matches.Groups[4].Value;
      }

      return true;
    }
    /// <summary>
    /// Opens a window from an id string. The object and a connection context are resolved through
    /// GetOmoObjectFromID, and null is returned if either is missing.
    /// </summary>
    public static OracleUILMethodDoc LaunchDocWindow(String id, bool CheckForDebugging)
    {
      OracleUILConnCtx connCtx = null;
      SourceTypeBase omoObject = GetOmoObjectFromID(id, out connCtx);
      if (null == omoObject || null == connCtx)
      {
        return null;
      }

      return LaunchDocWindow(omoObject, connCtx, null, false, false, CheckForDebugging);
    }
    /// <summary>
    /// Overload without a debug check and without an event connector.
    /// </summary>
    public static OracleUILMethodDoc LaunchDocWindow(
                          OmoObject omoObject,
                          OracleUILConnCtx connCtx,
                          OracleUILConnChildNodeBase node,
                          bool bTryUsingPkgBody,
                          bool objectIsNew)
    {
      return LaunchDocWindow(omoObject, connCtx, node, bTryUsingPkgBody, objectIsNew, false, null);
    }
    /// <summary>
    /// Overload with an event connector and without a debug check.
    /// </summary>
    public static OracleUILMethodDoc LaunchDocWindow(
                          OmoObject omoObject,
                          OracleUILConnCtx connCtx,
                          OracleUILConnChildNodeBase node,
                          bool bTryUsingPkgBody,
                          bool objectIsNew,
                          object eh)
    {
      return LaunchDocWindow(omoObject, connCtx, node, bTryUsingPkgBody, objectIsNew, false, eh);
    }
    /// <summary>
    /// Overload with a debug check and without an event connector.
    /// </summary>
    public static OracleUILMethodDoc LaunchDocWindow(
                          OmoObject omoObject,
                          OracleUILConnCtx connCtx,
                          OracleUILConnChildNodeBase node,
                          bool bTryUsingPkgBody,
                          bool objectIsNew,
                          bool chkForDebug)
    {
      return LaunchDocWindow(omoObject, connCtx, node, bTryUsingPkgBody, objectIsNew, chkForDebug, null);
    }
    /// <summary>
    /// Opens or reuses the editor for an object and returns its document. A package or object
    /// method is replaced by its parent specification, or by the body when bTryUsingPkgBody is set
    /// and a body exists, and the method is remembered for navigation. An existing document whose
    /// recorded modify time differs from the object's prompts for a refresh. A new document is
    /// filled from the object and wired to the event connector. Exceptions are logged and rethrown.
    /// </summary>
    public static OracleUILMethodDoc LaunchDocWindow(
                          OmoObject omoObject,
                          OracleUILConnCtx connCtx,
                          OracleUILConnChildNodeBase node,
                          bool bTryUsingPkgBody,
                          bool objectIsNew,
                          bool chkForDebug,
                          object eh)
    {
      OracleUILMethodDoc uilMethodDoc = null;
      OracleUIVMethodDoc uivMethodDoc = null;

      try
      {
        OmoObject pkgMethodNavigateObj = null;
        PackageBody omoPkgBody;
        if (TypeOfDatabaseObject.PackageMethod == omoObject.DatabaseObjectType)
        {
          pkgMethodNavigateObj = omoObject;
          omoObject = omoObject.Parent;
          if (bTryUsingPkgBody)
          {
            omoObject.Initialize();//added to get the package body that we got even though it has not been initialized...
            omoPkgBody = (omoObject as Package).Body;
            if (null != omoPkgBody)
            {
              omoObject = omoPkgBody;
            }
          }
        }
        else if (TypeOfDatabaseObject.ObjectMethod == omoObject.DatabaseObjectType)
        {
          pkgMethodNavigateObj = omoObject;
          omoObject = omoObject.Parent;
          if (bTryUsingPkgBody)
          {
            omoObject.Initialize();
            ObjectTypeBody omoObjectTypeBody = (omoObject as ObjectType).Body;
            if (null != omoObjectTypeBody)
            {
              omoObject = omoObjectTypeBody;
            }
          }
        }

        // The id is computed after the switch to parent or body, so all methods of one package
        // share that package's window.
        String docId = GetDocId(connCtx.UILConn, omoObject);
        uilMethodDoc = OracleUILGlobal.GetDoc(docId) as OracleUILMethodDoc;

        if (!objectIsNew && ObjectState.InDatabase == omoObject.State && !omoObject.IsInitialized)
        {
          omoObject.Initialize();
        }

        OracleVSGMsgBoxBtn result;
        // A mismatch means the object changed since the document loaded. On Yes, the first view is
        // closed and the document dropped, so a new one is built from the current object; No keeps
        // the open window as it is.
        if (null != uilMethodDoc && !uilMethodDoc.m_modifiedDateTime.Equals((omoObject as SourceTypeBase).ModifyDateTime))
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                                               "OracleUILMethodDoc.LaunchDocWindow",
                                               String.Format("Do you want to refresh the contents of {0}?",
                                                            uilMethodDoc.Caption),
                                               0, null);
          result = OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                                         string.Format(OracleSVCRes.GetString(OracleRESStr.MsgConfirmDocWindowRefresh),
                                                                  uilMethodDoc.Caption),
                                                         0,
                                                         OracleVSGMsgBoxBtns.YesNo,
                                                         OracleVSGMsgBoxBtn.No,
                                                         OracleVSGMsgBoxIcon.NoIcon);
          if (result.DialogResult == DialogResult.Yes)
          {
            IList docViews = uilMethodDoc.GetDocViews(typeof(OracleUIVMethodDoc));
            if (docViews.Count > 0)
            {
              (docViews[0] as OracleUIVMethodDoc).VSGDocView.Close(false, false);
            }
            uilMethodDoc = null;
          }
        }

        bool bCreatedNewDocWindow = false;
        SourceTypeBase omoSrcTypeObj;
        if (null == uilMethodDoc)
        {
          // objectIsNew also becomes MarkDirtyOnCreate on the new document.
          if (!objectIsNew && !omoObject.IsInitialized)
          {
            omoObject.Initialize();
          }
          omoSrcTypeObj = omoObject as SourceTypeBase;
          uilMethodDoc = new OracleUILMethodDoc(omoSrcTypeObj, connCtx, objectIsNew, eh);
          bCreatedNewDocWindow = true;
        }
        // Only a document's first code view is used; if it has none, one is created.
        IList docViewLst = uilMethodDoc.GetDocViews(typeof(OracleUIVMethodDoc));
        bool bNewWindow;
        if (docViewLst.Count > 0)
        {
          uivMethodDoc = docViewLst[0] as OracleUIVMethodDoc;
          bNewWindow = false;
        }
        else
        {
          uivMethodDoc = new OracleUIVMethodDoc(uilMethodDoc);
          bNewWindow = true;
        }

        if (bCreatedNewDocWindow)
        {
          // A new document is refreshed, its modify time is recorded, and its text is set from the
          // object's SourceText. A fatal refresh error closes the view and returns null.
          OracleUILDocDataRefreshEventArgs ea = uilMethodDoc.RefreshDocAndModifyUpdateTime(true);
          uilMethodDoc.TextData = (omoObject as SourceTypeBase).SourceText;
          if (ea.WasFatalError)
          {
            uivMethodDoc.VSGDocView.Close(false, false);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                 "OracleUILMethodDoc.LaunchDocWindow",
                                                String.Format("Error when launching PL/SQL editor window for database object: {0}.{1}",
                                                             omoObject.OwnerSchemaName, omoObject.Name),
                                                 0, ea.LastError.Exception);
            return null;
          }
          // With an event connector, the document is attached with the provider type that matches
          // the object kind. Triggers are split by parent kind into table and view trigger types.
          if (null != eh)
          {
            switch (omoObject.DatabaseObjectType)
            {
              case TypeOfDatabaseObject.Procedure:
                (eh as IOracleProviderDocumentDataEventConnector).AttachEventHandler(uilMethodDoc, (int)DDEX.OracleProviderTypes.ProcedureType);
                break;
              case TypeOfDatabaseObject.Function:
                (eh as IOracleProviderDocumentDataEventConnector).AttachEventHandler(uilMethodDoc, (int)DDEX.OracleProviderTypes.FunctionType);
                break;
              case TypeOfDatabaseObject.Package:
                (eh as IOracleProviderDocumentDataEventConnector).AttachEventHandler(uilMethodDoc, (int)DDEX.OracleProviderTypes.PackageType);
                break;
              case TypeOfDatabaseObject.PackageBody:
                (eh as IOracleProviderDocumentDataEventConnector).AttachEventHandler(uilMethodDoc, (int)DDEX.OracleProviderTypes.PackageBodyType);
                break;
              case TypeOfDatabaseObject.PackageMethod:
                (eh as IOracleProviderDocumentDataEventConnector).AttachEventHandler(uilMethodDoc, (int)DDEX.OracleProviderTypes.PackageMethodType);
                break;
              case TypeOfDatabaseObject.CollectionType:
              case TypeOfDatabaseObject.ObjectType:
                (eh as IOracleProviderDocumentDataEventConnector).AttachEventHandler(uilMethodDoc, (int)DDEX.OracleProviderTypes.UserDataTypeType);
                break;
              case TypeOfDatabaseObject.ObjectTypeBody:
                (eh as IOracleProviderDocumentDataEventConnector).AttachEventHandler(uilMethodDoc, (int)DDEX.OracleProviderTypes.UDTTypeBodyType);
                break;
              case TypeOfDatabaseObject.Trigger:
                switch (omoObject.Parent.DatabaseObjectType)
                {
                  case TypeOfDatabaseObject.Table:
                  case TypeOfDatabaseObject.RelationalTable:
                  case TypeOfDatabaseObject.XmlTable:
                    (eh as IOracleProviderDocumentDataEventConnector).AttachEventHandler(uilMethodDoc, (int)DDEX.OracleProviderTypes.TableTriggerType);
                    break;
                  case TypeOfDatabaseObject.View:
                  case TypeOfDatabaseObject.RelationalView:
                  case TypeOfDatabaseObject.XmlView:
                    (eh as IOracleProviderDocumentDataEventConnector).AttachEventHandler(uilMethodDoc, (int)DDEX.OracleProviderTypes.ViewTriggerType);
                    break;
                  default:
                    break;
                }
                break;
              default:
                break;
            }
          }
        }
        //
        // Enable VsGui to save the document data.
        //
        if (!chkForDebug)
        {
          // When opened for debugging, the window is not made visible here.
          uivMethodDoc.VSGDocView.SetVisible(true, true);
        }
        // The command filter is added only when the view was created in this call.
        if (bNewWindow)
        {
          (uivMethodDoc.VSGDocView as OracleVSGCodeViewBase).AddCommandFilter();
        }
        // For method navigation, the view remembers the method, and SetFocusOnPackageMethod moves
        // the caret now or after the next parse.
        if (null != pkgMethodNavigateObj)
        {
          uivMethodDoc.PackagMethodToNavigate = pkgMethodNavigateObj;
          SetFocusOnPackageMethod(uivMethodDoc);
        }
      }
      catch (Exception exception)
      {
        OracleSVCDbg.WriteLine(exception);//only log message
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                             "OracleUILMethodDoc.LaunchDocWindow",
                                             "Exception when launching PL/SQL editor window",
                                             0, exception);
        throw exception;
      }
      return uilMethodDoc;
    }
    /// <summary>
    /// Gets the code window and text buffer of the view and the language service's source for that
    /// buffer. If the source changed since its last parse, it starts a parse unless one is running,
    /// attaches the view's OnSourceParsingCompleted handler to ParseCompleted, and returns.
    /// Otherwise it navigates at once. Failing to get the window, buffer or source ends quietly.
    /// </summary>
    internal static void SetFocusOnPackageMethod(OracleUIVMethodDoc uivMethodDoc)
    {
      IVsCodeWindow codeWnd = null;
      if (OracleEXTCom.FAILED(OracleVSGHelper.GetCodeWindowFromWindowFrame(
                                      uivMethodDoc.VSGDocView.VsWinFrame, out codeWnd)))
      {
        return;
      }
      IVsTextLines textLines = null;
      if (OracleEXTCom.FAILED(codeWnd.GetBuffer(out textLines)))
      {
        return;
      }
      OracleMLSPLSQLSource source = OracleUILGlobal.VSGPkg.PLSQLLanguageService.GetSource(textLines) as OracleMLSPLSQLSource;
      if (null == source)
      {
        return;
      }
      if (source.HasSourceChangedAfterParse())
      {
        if (!source.LanguageService.IsParsing)
        {
          source.BeginParse();
        }
        (source.LanguageService as OracleMLSPLSQLLanguageService).ParseCompleted += new OracleMLSPLSQLLanguageService.ParseCompleteEventHandler(uivMethodDoc.OnSourceParsingCompleted);
        return;
      }
      SetFocusOnPackageMethodAfterParse(uivMethodDoc, codeWnd, source);
    }
    /// <summary>
    /// Scans the parsed method metadata for the first entry whose name and parameters match the
    /// method to navigate to, then puts the caret on its line and centers it. Returns E_FAIL when
    /// there is no metadata or nothing matches, otherwise the result of GetPrimaryView. Exceptions
    /// are logged and the current result is returned.
    /// </summary>
    internal static int SetFocusOnPackageMethodAfterParse(OracleUIVMethodDoc uivMethodDoc,
                                                          IVsCodeWindow codeWnd,
                                                          OracleMLSPLSQLSource source)
    {
      int hr = VSConstants.E_FAIL;
      ArrayList pkgMetaDataCollection = source.GetPackageMetaData();
      if (null == pkgMetaDataCollection)
      {
        return hr;
      }
      OmoObject pkgMethodNavigateObj = uivMethodDoc.PackagMethodToNavigate;
      try
      {
        bool bFound = false;
        int prmCnt = 0;
        foreach (OracleMethodMetaData mthdMetaData in pkgMetaDataCollection)
        {
          // Names are compared by CompareToken, so quoted names match exactly and unquoted names
          // ignore case.
          bFound = CompareToken(mthdMetaData.Name, pkgMethodNavigateObj.Name);
          if (bFound)
          {
            prmCnt = mthdMetaData.Parameters.Length;
            int paramStart = 1;
            ParameterCollection omoPrmCollOfPkgMthd;
            // Parameter counts must agree, and package method parameters line up from ordinal 1. A
            // non-static object method's collection has one extra leading entry, so parsed
            // parameters start at ordinal 2 and the counts differ by one. For member function f(a
            // NUMBER), the collection has 2 entries and the parse has 1, and parsed parameter 0 is
            // checked against ordinal 2.
            if (TypeOfDatabaseObject.PackageMethod == pkgMethodNavigateObj.DatabaseObjectType)
            {
              omoPrmCollOfPkgMthd = (pkgMethodNavigateObj as PackageMethod).Parameters;
              if (prmCnt != omoPrmCollOfPkgMthd.Count)
              {
                bFound = false;
              }
            }
            else
            {
              ObjectMethod omoObjMthd = pkgMethodNavigateObj as ObjectMethod;
              omoPrmCollOfPkgMthd = omoObjMthd.Parameters;
              if (!omoObjMthd.IsStatic)
              {
                paramStart = 2;
                if (prmCnt != (omoPrmCollOfPkgMthd.Count - 1))
                {
                  bFound = false;
                }
              }
              else if (prmCnt != omoPrmCollOfPkgMthd.Count) //static methods don't have self prm
              {
                bFound = false;
              }
            }

            //check the parameters also
            if (bFound)
            {
              OracleParameterMetaData prmData;
              String ploParamType;
              int lenUserType;
              for (int prmInd = 0; prmInd < prmCnt; prmInd++)
              {
                prmData = mthdMetaData.Parameters[prmInd];
                ploParamType = prmData.Type;
                lenUserType = ploParamType.Length;
                Oracle.Management.Omo.Parameter omoPrm = null;
                bFound = false;
                // Finds the database parameter whose ordinal corresponds to the parsed position.
                foreach (Oracle.Management.Omo.Parameter prm in omoPrmCollOfPkgMthd)
                {
                  if (prm.Ordinal == (prmInd + paramStart))
                  {
                    omoPrm = prm;
                    bFound = true;
                    break;
                  }
                }
                if (bFound)
                {
                  String omoParamType = Connection.PLSQLTypeEnumValue(omoPrm.DataType.PLSQLType);
                  int lenDBType = omoParamType.Length;
                  // Built-in types are compared by PL/SQL type name. A quoted parsed type whose
                  // inner text differs rejects the candidate; otherwise the whole parsed text must
                  // equal the type name, ignoring case. User-defined types are checked by
                  // ResolveUserDefineTypename.
                  if (omoPrm.DataType.PLSQLType != PLSQLType.USERDEFINEDTYPE)//not userdefined type
                  {
                    if (lenUserType > 2
                        && (lenUserType == (lenDBType + 2))
                        && '\"' == ploParamType[0]
                        && '\"' == ploParamType[lenUserType - 1]
                        && 0 != String.Compare(ploParamType, 1, omoParamType, 0, omoParamType.Length, false))
                    {
                      bFound = false;
                      break;
                    }
                    else
                    {
                      if (0 == String.Compare(ploParamType, omoParamType, true))
                      {
                        continue;
                      }
                      else
                      {
                        bFound = false;
                        break;
                      }
                    }
                  }
                  else
                  {
                    if (!OracleUILMethodDoc.ResolveUserDefineTypename(prmData, omoPrm))
                    {
                      bFound = false;
                      break;
                    }
                  }
                }
              }

            }
          }
          // The first matching entry wins; if the primary view cannot be obtained, its failure
          // code is returned.
          if (bFound)
          {
            IVsTextView wtView = null;
            if (OracleEXTCom.FAILED(hr = codeWnd.GetPrimaryView(out wtView)))
            {
              return hr;
            }
            // The metadata's LineNum is used directly as the caret line, at column 0.
            wtView.SetCaretPos(mthdMetaData.LineNum, 0);
            wtView.CenterLines(mthdMetaData.LineNum, 1);
            break;
          }
        }
      }
      catch (Exception exception)
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                             "OracleUILMethodDoc.SetFocusOnPackageMethod",
                                             "Exception when trying to set focus on package method",
                                             0, exception);
      }
      return hr;

    }
    /// <summary>
    /// Compares a possibly quoted token with a name. A token quoted at both ends and exactly two
    /// characters longer than the name is compared by its inner text, case-sensitively; anything
    /// else is compared whole, ignoring case. So "Emp" matches Emp but not EMP, while emp matches
    /// EMP.
    /// </summary>
    internal static bool CompareToken(string tok1, string tok2)
    {
      int tokLen = tok1.Length;
      if (tokLen > 2 && '\"' == tok1[0] && '\"' == tok1[tokLen - 1] && tokLen == (tok2.Length + 2))
      {
        return (0 == String.Compare(tok1, 1, tok2, 0, tokLen - 2));
      }
      else
      {
        return (0 == String.Compare(tok1, tok2, true));
      }
    }
    /// <summary>
    /// Matches a parsed type name, split on dots into at most three parts, against a parameter's
    /// user-defined type. Three parts are schema, package and type, and all must match. Two parts
    /// need the type plus either the package or the schema, and one part needs only the type. For
    /// HR.PKG.REC_T, REC_T is checked against UserDefinedType, PKG against UDTPackageName and HR
    /// against TypeSchema.
    /// </summary>
    internal static bool ResolveUserDefineTypename(OracleParameterMetaData prmData, Oracle.Management.Omo.Parameter omoPrm)
    {
      String[] dataType = prmData.Type.Split(new char[] { '.' }, 3);
      switch (dataType.Length)
      {
        default:
          return false;
        case 3:
          return
            CompareToken(dataType[dataType.Length - 1], omoPrm.DataType.UserDefinedType)
            && CompareToken(dataType[dataType.Length - 2], omoPrm.DataType.UDTPackageName)
            && CompareToken(dataType[dataType.Length - 3], omoPrm.DataType.TypeSchema);
        case 2:
          return
            CompareToken(dataType[dataType.Length - 1], omoPrm.DataType.UserDefinedType)
            &&
            (CompareToken(dataType[dataType.Length - 2], omoPrm.DataType.UDTPackageName)
            ||
            CompareToken(dataType[dataType.Length - 2], omoPrm.DataType.TypeSchema));
        case 1:
          return
            CompareToken(dataType[dataType.Length - 1], omoPrm.DataType.UserDefinedType);
      }
    }
    /// <summary>
    /// Synchronizes and saves open documents for this object, reads the object again since that may
    /// have recreated it, loads its details and runs the run dialog. Oracle tool exceptions that
    /// are not user cancels are logged and rethrown. Any other exception is logged and shown in a
    /// message box titled with the caption.
    /// </summary>
    internal void LaunchRunDialog(object source, OracleVSGCmdExecArgs args)
    {
      try
      {
        SourceTypeBase omoObject = OmoObject;
        if (!SynchronizeDocumentWindowForObject(this.ConnCtx, omoObject, this))
        {
          return;
        }

        omoObject = OmoObject;
        if (!omoObject.IsInitialized)
        {
          omoObject.Initialize();
        }
        this.m_uilRunDialog = new OracleUILRunDialog(omoObject, this.ConnCtx.UILConn);
        this.m_uilRunDialog.Run();
      }
      catch (OracleIntEx exception)
      {
        // A user cancel inside the dialog is reported back through args.Cancel and only traced.
        if (OracleIntExType.UserCancel == exception.ExType)
        {
          args.Cancel = true;
          OracleSVCDbg.WriteLine(exception);//only log message
        }
        else
        {
          OracleSVCDbg.WriteLine(exception);//only log message
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                               "OracleUILMethodDoc.LaunchRunDialog",
                                               String.Format("Oracle Developer Tools Exception when launching run dialog from PL/SQL editor window: {0}", this.Caption),
                                               0, exception);
          throw exception;
        }
      }
      catch (Exception exception)
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                             "OracleUILMethodDoc.LaunchRunDialog",
                                             String.Format("Exception when launching run dialog from PL/SQL editor window: {0}", this.Caption),
                                             0, exception);
        OracleUILGlobal.VSGPkg.ShowMessageBox(this.Caption,
                                              exception.Message,
                                              0,
                                              OracleVSGMsgBoxBtns.Ok,
                                              OracleVSGMsgBoxBtn.Ok,
                                              OracleVSGMsgBoxIcon.NoIcon);
      }
    }
    /// <summary>
    /// Prepares an object for debugging. Dirty open documents for it are saved with a save prompt
    /// and each saved one is debug-compiled; a declined or failed save makes the method return
    /// false. For a package method, both the package and its body are handled. Then, if the target
    /// is not compiled with debug, the user is asked Yes, No or Cancel: Yes debug-compiles, No
    /// continues, and Cancel or Abort stops. Returns whether debugging should proceed.
    /// </summary>
    internal static bool PromptForSaveDuringDebug(OmoObject objToWorkOn, OracleUILConnCtx connCTX)
    {
      IList docViews = null;
      OracleUILMethodDoc uilMethodDoc = null;
      bool bContinueToDebug = true;
      SourceTypeBase omoSrcTypeObj = null;
      __VSRDTSAVEOPTIONS saveOptions = __VSRDTSAVEOPTIONS.RDTSAVEOPT_PromptSave;
      PackageBody omoPkgBody;
      switch (objToWorkOn.DatabaseObjectType)
      {
        case TypeOfDatabaseObject.CollectionType:
        case TypeOfDatabaseObject.Function:
        case TypeOfDatabaseObject.Procedure:
        case TypeOfDatabaseObject.ObjectType:
        case TypeOfDatabaseObject.ObjectTypeBody:
          uilMethodDoc = OracleUILGlobal.GetDoc(
                              OracleUILMethodDoc.GetDocId(connCTX.UILConn, objToWorkOn))
                              as OracleUILMethodDoc;
          if (null != uilMethodDoc)
          {
            docViews = uilMethodDoc.GetDocViews(typeof(OracleUIVMethodDoc));
            if (null != docViews && docViews.Count > 0
                && null != uilMethodDoc && uilMethodDoc.IsDirty
                && null != uilMethodDoc.VSGDocData)
            {
              bContinueToDebug = uilMethodDoc.VSGDocData.Save(saveOptions);
              if (bContinueToDebug)
              {
                //Do not prompt to Compile for debug in case of save failure/cancel. 
                OracleUILMethodDoc.OnCompileDebug(connCTX, objToWorkOn, true, uilMethodDoc);
              }
            }
          }
          // For these kinds, the object itself is the one checked for debug compilation below.
          omoSrcTypeObj = objToWorkOn as SourceTypeBase;
          break;

        case TypeOfDatabaseObject.PackageMethod:
          uilMethodDoc
            = OracleUILGlobal.GetDoc(OracleUILMethodDoc.GetDocId(connCTX.UILConn, objToWorkOn.Parent))
                                                as OracleUILMethodDoc;
          if (null != uilMethodDoc)
          {
            docViews = uilMethodDoc.GetDocViews(typeof(OracleUIVMethodDoc));
          }
          if (null != docViews && docViews.Count > 0
              && null != uilMethodDoc && uilMethodDoc.IsDirty
              && null != uilMethodDoc.VSGDocData)
          {
            bContinueToDebug = uilMethodDoc.VSGDocData.Save(saveOptions);
            if (bContinueToDebug)
            {
              OracleUILMethodDoc.OnCompileDebug(connCTX, objToWorkOn.Parent, true, uilMethodDoc);
            }
          }

          //Also check for the package body associated with the package
          omoPkgBody = connCTX.GetPackageBody(objToWorkOn.Parent.Name, objToWorkOn.Parent.OwnerSchemaName);
          // The body is handled only if the package step did not stop. If the body's document is
          // open but has no code views, the method returns true at once and the debug-compile
          // question is skipped.
          if (bContinueToDebug && null != omoPkgBody)
          {
            uilMethodDoc
              = OracleUILGlobal.GetDoc(OracleUILMethodDoc.GetDocId(connCTX.UILConn, omoPkgBody))
                                                  as OracleUILMethodDoc;
            if (null != uilMethodDoc)
            {
              docViews = uilMethodDoc.GetDocViews(typeof(OracleUIVMethodDoc));
            }
            else
            {
              docViews = null;
            }
            if (null != docViews && docViews.Count <= 0)
            {
              return true;
            }
            if (null != uilMethodDoc
                && uilMethodDoc.IsDirty
                && null != uilMethodDoc.VSGDocData)
            {
              bContinueToDebug = uilMethodDoc.VSGDocData.Save(saveOptions);
              if (bContinueToDebug)
              {
                OracleUILMethodDoc.OnCompileDebug(connCTX, omoPkgBody, true, uilMethodDoc);
              }
            }
          }
          // For a package method the body, not the specification, is checked below; with no body
          // there is no question.
          omoSrcTypeObj = omoPkgBody;
          break;
      }

      if (null != omoSrcTypeObj)
      {
        if (bContinueToDebug && !omoSrcTypeObj.IsCompiledWithDebug)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                                               "OracleUILMethodDoc.PromptForSaveDuringDebug",
                                               String.Format("Schema Object {0}.{1} is not compiled with debug information. Do you want to compile it with debug information before continuing?",
                                                            omoSrcTypeObj.OwnerSchemaName, omoSrcTypeObj.Name),
                                               0, null);
          OracleVSGMsgBoxBtn result
            = OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgPLSQLNoDebugCompile),
                                                    string.Format("{0}.{1}",omoSrcTypeObj.OwnerSchemaName, omoSrcTypeObj.Name)),
                                                    0,
                                                    OracleVSGMsgBoxBtns.YesNoCancel,
                                                    OracleVSGMsgBoxBtn.No,
                                                    OracleVSGMsgBoxIcon.NoIcon);
          switch (result.DialogResult)
          {
            default:
              break;
            case DialogResult.Cancel:
            case DialogResult.Abort:
              bContinueToDebug = false;
              break;
            case DialogResult.Yes:
              // uilMethodDoc is the last document looked up and may be null, in which case
              // OnCompileDebug looks one up itself.
              OracleUILMethodDoc.OnCompileDebug(connCTX, omoSrcTypeObj, true, uilMethodDoc);
              break;
          }
        }
      }
      return bContinueToDebug;
    }
    /// <summary>
    /// Given an oracle: moniker, reloads the open document or the bare object from the database
    /// when needed, and returns whether the document was dirty at the start. A dirty open document
    /// with checkDirty only gets a warning and is not refreshed. With refreshWindow, an open
    /// document is refreshed and its modify time updated. Monikers that cannot be resolved return
    /// false.
    /// </summary>
    internal static bool RefreshDocIfNeeded(bool checkDirty, bool refreshWindow, string monikerName)
    {
      const string ThisMethodName = "OracleUILMethodDoc.RefreshDocIfNeeded";
      bool bDocDirty = false;

      // Strip the prefix to get the actual moniker name
      monikerName = monikerName.Substring("oracle:".Length);

      OracleUILConnCtx connCtx = null;
      // The stripped moniker, for example conn/type/HR/P1 from oracle:conn/type/HR/P1, is resolved
      // as a document id.
      OmoObject omoObj = GetOmoObjectFromID(monikerName, out connCtx);
      if ((omoObj == null) || (connCtx == null))
      {
        return false;
      }
      // Looks for an open document without switching to a package body.
      OracleUILMethodDoc uilDoc = GetUILMethodDoc(false, omoObj, connCtx);

      try
      {
        if (null != uilDoc)
        {
          bDocDirty = uilDoc.IsDirty;
          IList docViews = uilDoc.GetDocViews(typeof(OracleUIVMethodDoc));
          // The warning applies only when a code view is open and the document is dirty.
          // refreshWindow is then cleared, so the refresh below is skipped and the buffer keeps
          // its edits.
          if (docViews.Count > 0 && uilDoc.IsDirty)
          {
            if (checkDirty)
            {
              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                                                   ThisMethodName,
                                                   String.Format("PL/SQL Editor window with caption {0} has been modified so you may want to save the changes."
                                                                          , uilDoc.Caption),
                                                   0, null);
              //
              //Prompt to save that the method body window is dirty and
              //the user needs to save it to make the changes take place
              //in the database.
              //
              OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgDocWindowDirtyDebugging),
                                                                  uilDoc.Caption),
                                                    0,
                                                    OracleVSGMsgBoxBtns.Ok,
                                                    OracleVSGMsgBoxBtn.Ok,
                                                    OracleVSGMsgBoxIcon.NoIcon);
              refreshWindow = false;
            }
          }
        }

        if (refreshWindow)
        {
          if (null != uilDoc)
          {
            OracleUILDocDataRefreshEventArgs ea = uilDoc.RefreshDocAndModifyUpdateTime(refreshWindow);
            if (ea.WasFatalError)
            {
              OracleUILGlobal.WriteToVsActivityLog(
                                OracleVSTraceMsgType.EXCEPTION,
                                ThisMethodName,
                                String.Format("Error when trying to refresh the PL/SQL editor window: {0}", uilDoc.Caption),
                                0, null);
              return bDocDirty;
            }
          }
          else
          {
            if (!omoObj.IsInitialized)
            {
              omoObj.Initialize();
            }
            DateTime dtCreate = DateTime.MinValue;
            DateTime dtModify = DateTime.MinValue;
            Status status = default(Status);
            omoObj.GetBasicProperties(out dtCreate, out dtModify, out status);
            // With no open document, only the cached object is compared: if its database modify
            // time differs from ModifyDateTime, the user is told and the object refreshed. Kinds
            // with no case return false.
            if (dtModify != (omoObj as SourceTypeBase).ModifyDateTime)
            {
              string objTypeString;
              string docTypeString;
              switch (omoObj.DatabaseObjectType)
              {
                case TypeOfDatabaseObject.Procedure:
                  objTypeString = OracleSVCRes.GetString(OracleRESStr.NodeTypeProc);
                  docTypeString = OracleUILMethodDoc.SProcTypeId;
                  break;
                case TypeOfDatabaseObject.Function:
                  objTypeString = OracleSVCRes.GetString(OracleRESStr.NodeTypeFunc);
                  docTypeString = OracleUILMethodDoc.FuncTypeId;
                  break;
                case TypeOfDatabaseObject.Package:
                  objTypeString = OracleSVCRes.GetString(OracleRESStr.NodeTypePkg);
                  docTypeString = OracleUILMethodDoc.PkgTypeId;
                  break;
                case TypeOfDatabaseObject.PackageBody:
                  objTypeString = OracleSVCRes.GetString(OracleRESStr.NodeTypePkgBody);
                  docTypeString = OracleUILMethodDoc.PkgBodyTypeId;
                  break;
                case TypeOfDatabaseObject.Trigger:
                  objTypeString = OracleSVCRes.GetString(OracleRESStr.NodeTypeTrig);
                  docTypeString = OracleUILMethodDoc.TrigTypeId;
                  break;
                case TypeOfDatabaseObject.ObjectType:
                  objTypeString = OracleSVCRes.GetString(OracleRESStr.NodeTypeObjectType);
                  docTypeString = OracleUILMethodDoc.ObjTypeTypeId;
                  break;
                case TypeOfDatabaseObject.ObjectTypeBody:
                  objTypeString = OracleSVCRes.GetString(OracleRESStr.NodeTypeObjectTypeBody);
                  docTypeString = OracleUILMethodDoc.ObjTypeBodyTypeId;
                  break;
                case TypeOfDatabaseObject.CollectionType:
                  objTypeString = OracleSVCRes.GetString(OracleRESStr.NodeTypeCollectionType);
                  docTypeString = OracleUILMethodDoc.CollTypeTypeId;
                  break;
                default:
                  return false;
              }
              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                                                    ThisMethodName,
                                                   String.Format("{0} {1} has been modified and it will be refreshed with the contents in the database.",
                                                                docTypeString, omoObj.OwnerSchemaName + "." + omoObj.Name),
                                                   0, null);
              OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgDocWindowRefreshDebugging),
                                                                  objTypeString, omoObj.OwnerSchemaName + "." + omoObj.Name),
                                                    0,
                                                    OracleVSGMsgBoxBtns.Ok,
                                                    OracleVSGMsgBoxBtn.Ok,
                                                    OracleVSGMsgBoxIcon.NoIcon);
              omoObj.Refresh();
            }
          }
        }
      }
      catch (OmoException exception)
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                             ThisMethodName,
                                             String.Format("Exception when trying to refresh the PL/SQL editor window: {0}", uilDoc.Caption),
                                             0, exception);
        throw exception;
      }
      return bDocDirty;
    }
    /// <summary>
    /// Turns a document id into its OMO object and a connection context. Returns null when the id
    /// does not parse, the connection is unknown, the debug host refuses the document, or the
    /// lookup finds nothing. An admin connection gets a context for the object's schema.
    /// </summary>
    public static SourceTypeBase GetOmoObjectFromID(String monikerName, out OracleUILConnCtx connCtx)
    {
      connCtx = null;
      String connId;
      String docType;
      String objectSchema;
      String objectName;
      if (!ParseId(monikerName, out connId, out docType, out objectSchema, out objectName))
      {
        return null;
      }
      OracleUILConn uilConn = null;
      uilConn = OracleProviderInterfaceUtilities.GetUILConnection(connId);
      if (null == uilConn)
      {
        return null;
      }
      if (!OracleUILGlobal.VSGPkg.VSGDebugHost.CanGetDocumentFromConn(monikerName, connId, true, uilConn))
      {
        return null;
      }
      if (uilConn.IsAdminConn)
      {
        connCtx = new OracleUILConnCtx(uilConn, objectSchema);
      }
      else
      {
        connCtx = new OracleUILConnCtx(uilConn);
      }
      SourceTypeBase omoObject = null;
      switch (docType)
      {
        case OracleUILMethodDoc.SProcTypeId:
          omoObject = connCtx.GetStoredProcedure(objectName, objectSchema);
          break;

        case OracleUILMethodDoc.FuncTypeId:
          omoObject = connCtx.GetFunction(objectName, objectSchema);
          break;

        case OracleUILMethodDoc.PkgTypeId:
          omoObject = connCtx.GetPackage(objectName, objectSchema);
          break;

        case OracleUILMethodDoc.PkgBodyTypeId:
          omoObject = connCtx.GetPackageBody(objectName, objectSchema);
          break;

        case OracleUILMethodDoc.TrigTypeId:
          String parentTableOrView;
          String parentSchema;
          String parentTypeString;
          // A trigger id carries no parent, so the parent's name, kind and schema are queried. The
          // kind is trimmed and upper-cased and must be TABLE or VIEW. The trigger is then found
          // in the parent's Triggers under a key such as "HR"."TRG1".
          connCtx.UILConn.OmoConn.GetTriggerParentProperties(objectName, objectSchema,
                              out parentTableOrView, out parentTypeString, out parentSchema);
          parentTypeString = parentTypeString.Trim().ToUpper();
          if (parentTypeString.Equals("TABLE"))
          {
            TableBase omoTable = connCtx.GetTable(parentTableOrView, parentSchema);
            if (null != omoTable)
            {
              if (!omoTable.IsInitialized)
              {
                omoTable.Initialize();
              }
              omoObject = omoTable.Triggers["\"" + objectSchema + "\".\"" + objectName + "\""];
            }
            else
            {
              return null;
            }
          }
          else if (parentTypeString.Equals("VIEW"))
          {
            ViewBase omoView = connCtx.GetView(parentTableOrView, parentSchema);
            if (null != omoView)
            {
              if (!omoView.IsInitialized)
              {
                omoView.Initialize();
              }
              omoObject = omoView.Triggers["\"" + objectSchema + "\".\"" + objectName + "\""];
            }
            else
            {
              return null;
            }
          }
          else
          {
            return null;
          }
          break;
        case OracleUILMethodDoc.ObjTypeBodyTypeId:
          {
            omoObject = connCtx.GetObjectTypeBody(objectName, objectSchema);
            break;
          }
        case OracleUILMethodDoc.ObjTypeTypeId:
          {
            omoObject = connCtx.GetObjectType(objectName, objectSchema);
            break;
          }
        case OracleUILMethodDoc.CollTypeTypeId:
          {
            omoObject = connCtx.GetCollectionType(objectName, objectSchema);
            break;
          }
        default:
          {
            return null;
          }
      }
      return omoObject;
    }
    /// <summary>
    /// Finds the open document for an object, using the parent package for a package method. The
    /// only caller in this class passes bTryUsingPkgBody false.
    /// </summary>
    private static OracleUILMethodDoc GetUILMethodDoc(bool bTryUsingPkgBody, OmoObject objToOperate, OracleUILConnCtx connCtx)
    {
      OmoObject omoObject = objToOperate;
      PackageBody omoPkgBody;
      if (objToOperate.DatabaseObjectType == TypeOfDatabaseObject.PackageMethod)
      {
        omoObject = omoObject.Parent;
        if (bTryUsingPkgBody)
        {
          objToOperate.Initialize();
          omoPkgBody = (objToOperate as Package).Body;
          if (null != omoPkgBody)
          {
            omoObject = omoPkgBody;
          }
        }
      }
      String docId = GetDocId(connCtx.UILConn, omoObject);
      OracleUILMethodDoc uilMethodDoc = OracleUILGlobal.GetDoc(docId) as OracleUILMethodDoc;
      return uilMethodDoc;
    }
    /// <summary>
    /// Reloads the document from the database. A missing object goes through RefreshDBObject only.
    /// An object in the database is reloaded when its database modify time differs from the cached
    /// one, with a notice unless the refresh is forced. TextData is then set and, if a code view is
    /// open, the whole buffer is replaced and marked clean. OMO errors go to OnRefreshError instead
    /// of propagating.
    /// </summary>
    protected override void OnRefresh(OracleUILDocDataRefreshEventArgs eventArgs)
    {
      const string ThisMethodName = "OracleUILMethodDoc.OnRefresh";

      SourceTypeBase omoSrcTypeBase;
      try
      {
        omoSrcTypeBase = this.OmoObject;
        if (null == omoSrcTypeBase)
        {
          this.RefreshDBObject(eventArgs);
          return;
        }
        omoSrcTypeBase = this.OmoObject;
        if (omoSrcTypeBase.State == ObjectState.InDatabase)
        {
          if (!omoSrcTypeBase.IsInitialized)
          {
            omoSrcTypeBase.Initialize();
          }

          DateTime dtCreate = DateTime.MinValue;
          DateTime dtModify = DateTime.MinValue;
          Status status = default(Status);
          try
          {
            omoSrcTypeBase.GetBasicProperties(out dtCreate, out dtModify, out status);
          }
          catch (OmoException ex)
          {
            // On error code -1451 the object is reloaded and read again. dtModify then stays
            // DateTime.MinValue, so the comparison below also reloads, unless the object's
            // ModifyDateTime is MinValue too.
            if (ex.ErrorCode == -1451)
            {
              this.RefreshDBObject(eventArgs);
              omoSrcTypeBase = this.OmoObject;
              if (omoSrcTypeBase == null)
              {
                return;
              }
            }
            else
            {
              throw ex;
            }
          }
          if (null != omoSrcTypeBase && omoSrcTypeBase.State == ObjectState.InDatabase && dtModify != omoSrcTypeBase.ModifyDateTime)
          {
            if (!eventArgs.RefreshArgs.Force)
            {
              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, ThisMethodName,
                                                   string.Format("{0} {1} has been modified and it will be refreshed with the contents in the database.",
                                                                 this.m_omoObjectTypeString,
                                                                 m_omoObjectOwnerSchemaName + "." + m_omoObjectName),
                                                   0, null);
              OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgDocWindowRefreshDebugging),
                                                                  this.m_omoObjectTypeString,
                                                                  m_omoObjectOwnerSchemaName + "." + m_omoObjectName),
                                                    0,
                                                    OracleVSGMsgBoxBtns.Ok,
                                                    OracleVSGMsgBoxBtn.Ok,
                                                    OracleVSGMsgBoxIcon.NoIcon);
            }
            RefreshDBObject(eventArgs);
            omoSrcTypeBase = this.OmoObject;
            if (null == omoSrcTypeBase)
            {
              return;
            }
          }
        }
        String sourceText = omoSrcTypeBase.SourceText;
        TextData = sourceText;
        IList docViews = this.GetDocViews(typeof(OracleUIVMethodDoc));
        if (null != docViews && docViews.Count > 0)
        {
          OracleVSGCodeDocData docData = this.VSGDocData as OracleVSGCodeDocData;
          if (null != docData)
          {
            int lineCount = 0;
            int lastLineLen = 0;
            int hr = 0;
            docData.VsTextLines.GetLineCount(out lineCount);
            docData.VsTextLines.GetLengthOfLine(lineCount - 1, out lastLineLen);
            IntPtr newText = Marshal.StringToCoTaskMemUni(sourceText);
            TextSpan[] changedSpans = null;
            hr = docData.VsTextLines.ReloadLines(0, 0, lineCount - 1, lastLineLen, newText, sourceText.Length, changedSpans);
            OracleSVCDbg.ThrowIf(0 != hr);
            if (0 == hr)
            {
              this.IsDirty = false;
            }
            Marshal.FreeCoTaskMem(newText);
          }
        }
      }
      catch (OmoException exception)
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                             ThisMethodName,
                                             String.Format("Exception when trying to refresh PL/SQL editor window for database object: {0}.{1}", m_omoObjectOwnerSchemaName, m_omoObjectName),
                                             0, exception);
        OracleSVCDbg.WriteLine("Exception while refreshing OMO SourceType object.");
        OracleSVCDbg.WriteLine(exception);//only log message
        this.OnRefreshError(eventArgs, new OracleUILDocDataError(this,
                                                                 OracleUILDocDataError.IdUnexpected,
                                                                 exception.Message,
                                                                 null, false, exception, false));
      }
    }
    /// <summary>
    /// Synchronizes and saves the open documents for an object. A procedure or function uses its
    /// own document, and a package method uses the package and then, if that succeeded and a body
    /// exists, the body. Other kinds return true without action. A null object is taken from
    /// uilDoc, created if missing; with neither, the result is false.
    /// </summary>
    internal static bool SynchronizeDocumentWindowForObject(OracleUILConnCtx connCtx, OmoObject omoObject, OracleUILMethodDoc uilDoc)
    {
      if (null == omoObject)
      {
        if (null != uilDoc)
        {
          omoObject = uilDoc.GetOmoObject(true);
        }
        else
        {
          return false;
        }
      }
      bool bRetVal = true;
      switch (omoObject.DatabaseObjectType)
      {
        case TypeOfDatabaseObject.Function:
        case TypeOfDatabaseObject.Procedure:
          bRetVal = SaveAndSynchronizeDocWindow(connCtx, omoObject as SourceTypeBase);
          break;
        case TypeOfDatabaseObject.PackageMethod:
          Package omoPkg = omoObject.Parent as Package;
          if (null != omoPkg)
          {
            bRetVal = OracleUILMethodDoc.SaveAndSynchronizeDocWindow(connCtx, omoPkg);
            if (bRetVal)
            {
              PackageBody omoPkgBody = omoPkg.Body;
              if (null != omoPkgBody)
              {
                bRetVal = OracleUILMethodDoc.SaveAndSynchronizeDocWindow(connCtx, omoPkgBody);
              }
            }
          }
          break;
      }
      return bRetVal;
    }
    /// <summary>
    /// If a document for the object is open, synchronizes it with bRecreate true and then, if it is
    /// still dirty, saves it through the document framework with a save prompt. An exception during
    /// that save yields false. With no open document the result is true.
    /// </summary>
    internal static bool SaveAndSynchronizeDocWindow(OracleUILConnCtx connCtx, SourceTypeBase omoObject)
    {
      bool bRetVal = true;
      String docId = GetDocId(connCtx.UILConn, omoObject);
      OracleUILMethodDoc uilDoc = OracleUILGlobal.GetDoc(docId) as OracleUILMethodDoc;

      if (null != uilDoc)
      {
        //
        // Synchronize the document window with the database object.
        //
        bRetVal = uilDoc.SynchronizeDocumentWindow(omoObject, true);
        if (bRetVal && uilDoc.IsDirty)
        {
          //
          // Save the document text here. 
          //
          try
          {
            // Any exception from the framework save counts as failure.
            bRetVal = uilDoc.VSGDocData.Save(__VSRDTSAVEOPTIONS.RDTSAVEOPT_PromptSave);
          }
          catch
          {
            bRetVal = false;
          }
        }
      }
      return bRetVal;
    }

    //
    // Return: true if saved successfully.
    //
    internal bool SynchronizeDocumentWindow(SourceTypeBase o, bool bRecreate)
    {
      // Brings the document in line with the database before a save, compile, debug or run,
      // opening the connection first if needed. An object not yet in the database returns true at
      // once unless bRecreate is set. An object that can no longer be read is recreated from the
      // buffer with bRecreate, or otherwise reloaded. An object changed since loading may be
      // overwritten or reloaded when the document is dirty. Errors are reported and return false.
      DateTime dtCreate = DateTime.MinValue;
      Status status = default(Status);
      try
      {
        if (OracleUILConnState.Opened != this.ConnCtx.UILConn.State)
        {
          this.ConnCtx.UILConn.Open(true, true);
        }
      }
      catch (Exception connException)
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                              "OracleUILMethodDoc.SynchronizeDocumentWindow",
                                             String.Format("Connection Exception when saving changes from PL/SQL editor window {0} to database.",
                                                          this.Caption),
                                             0, connException);
        if (OracleUILGlobal.UILContext.CanPrompt)
        {
          OracleUILGlobal.VSGPkg.ShowMessageBox(this.Caption,
                                                OracleSVCRes.GetString(OracleRESStr.MsgConnErrReopenWindow),
                                                0,
                                                OracleVSGMsgBoxBtns.Ok,
                                                OracleVSGMsgBoxBtn.Ok,
                                                OracleVSGMsgBoxIcon.NoIcon);
        }
        return false;
      }
      try
      {
        // A new object has nothing in the database to compare with, so it passes unless bRecreate
        // asks for it to be created.
        if (null != o && o.State == ObjectState.NotInDatabase && !bRecreate)
        {
          return true;
        }

        bool bSrcObjExists = false;
        DateTime dtModify = DateTime.MinValue;
        if (null != o && ObjectState.InDatabase == o.State)
        {
          try
          {
            o.GetBasicProperties(out dtCreate, out dtModify, out status);
            bSrcObjExists = true;
          }
          catch (OmoException exception)
          {
            // Error code -1451 is treated as the object being absent; any other OMO error is
            // reported in the catch below.
            if (exception.ErrorCode != -1451)
            {
              throw exception;
            }
          }
        }
        if (!bSrcObjExists)
        {
          // With bRecreate, the buffer is read and validated and the user is asked to recreate; a
          // failed Create returns false at once. When the prompt returns true, the document is
          // marked clean and reloaded, and the method returns true only if the user chose OK and
          // the reloaded object exists.
          if (bRecreate)
          {
            if (!SaveDocumentWindowText())
            {
              return false;
            }
            bool bUserCancel = false;
            if (!PromptErrorAndRecreateObject(ref o, out bUserCancel))
            {
              return false;
            }
            else
            {
              this.IsDirty = false;
              RefreshDBObject(new OracleUILDocDataRefreshEventArgs(this, new OracleUILDocDataRefreshArgs()));
              if (!bUserCancel)
              {
                o = this.OmoObject;
                if (null != o)
                {
                  if (!o.IsInitialized)
                  {
                    o.Initialize();
                  }
                  return true;
                }
              }
              return false;
            }
          }
          // Without bRecreate, the object is just reloaded. dtModify is still DateTime.MinValue,
          // so if the reloaded object is in the database and m_modifiedDateTime is not MinValue,
          // the block below runs.
          RefreshDBObject(new OracleUILDocDataRefreshEventArgs(this, new OracleUILDocDataRefreshArgs()));
          o = this.OmoObject;
        }
        // A difference from the database time means the object changed elsewhere. If the document
        // is open and dirty the user chooses: Cancel returns false, and Yes writes the buffer text
        // over the database object. Any other answer goes on to the reload, which sets the text
        // from the object.
        if (null != o && ObjectState.InDatabase == o.State && !m_modifiedDateTime.Equals(dtModify))
        {
          bool bSaveSucceded = true;
          IList docViews = this.GetDocViews(typeof(OracleUIVMethodDoc));
          if (docViews.Count > 0 && IsDirty)
          {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                                                 "OracleUILMethodDoc.SynchronizeDocumentWindow",
                                                 String.Format("The schema object {0}  has changed since you last refreshed it. Do you want to overwrite the changes in the database",
                                                              this.Caption),
                                                 0, null);
            OracleVSGMsgBoxBtn result = OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                      string.Format(OracleSVCRes.GetString(OracleRESStr.MsgConfirmOverwrite), this.Caption),
                                      0,
                                      OracleVSGMsgBoxBtns.YesNoCancel,
                                      OracleVSGMsgBoxBtn.Yes,
                                      OracleVSGMsgBoxIcon.NoIcon);
            switch (result.DialogResult)
            {
              case DialogResult.Cancel:
                return false;

              case DialogResult.Yes:
                bSaveSucceded = this.SaveDocumentWindowText();
                if (!bSaveSucceded)
                {
                  throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgSaveDocumentTextFailed));
                }
                if (!o.IsInitialized)
                {
                  o.Initialize();
                }
                // Debug compilation status is read before the replace and restored with the shared
                // debug flags after it.
                bool isCompiledWithDebug = o.IsCompiledWithDebug;
                o.SourceText = m_newTextData;
                //
                //Validate if db object still exists; if so, do an ALTER 
                //otherwise do a CREATE.
                //

                bSaveSucceded = o.CreateOrReplace(false, OracleUILConn.AppendSchemaName);
                if (isCompiledWithDebug)
                {
                  o.Compile(s_plsqlCompilerDebug, OracleUILConn.AppendSchemaName);
                }
                o.Refresh();
                this.IsDirty = false;
                break;
            }
          }
          // Reinitializing sets TextData from the object's SourceText. The refresh then records
          // the new modify time, so the next comparison starts from the current state.
          this.Initialize(o, true);
          OracleUILDocDataRefreshEventArgs ea = RefreshDocAndModifyUpdateTime(true);
          if (ea.WasFatalError)
          {
            bSaveSucceded = false;
          }
          if (!bSaveSucceded)
          {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                                 "OracleUILMethodDoc.SynchronizeDocumentWindow",
                                                String.Format("Error when saving changes for database object: {0}.{1}. The object could not be saved in the database.",
                                                             m_omoObjectOwnerSchemaName, m_omoObjectName),
                                                 0, null);
            throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgSaveObjectToDBFailed));
          }
        }
      }
      catch (Exception exception)
      {
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(exception.Message);
        OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                             "OracleUILMethodDoc.SynchronizeDocumentWindow",
                                              String.Format("Exception when saving changes from PL/SQL editor window {0} to database.",
                                                          this.Caption),
                                             0, exception);
        if (OracleUILGlobal.UILContext.CanPrompt)
        {
          OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                                this.Caption + "\n" + exception.Message,
                                                0,
                                                OracleVSGMsgBoxBtns.Ok,
                                                OracleVSGMsgBoxBtn.Ok,
                                                OracleVSGMsgBoxIcon.NoIcon);
        }
        return false;
      }
      return true;
    }
    /// <summary>
    /// Reads the whole buffer into m_newTextData and removes carriage returns by splitting on them
    /// and joining, so CR LF line ends become LF. IsValidText then checks that the text still
    /// defines this object. Returns false if there is no document data, a buffer call fails, or the
    /// text is invalid. In the invalid case m_newTextData still holds the text, and the user is
    /// warned when prompts are allowed.
    /// </summary>
    protected bool SaveDocumentWindowText()
    {
      bool bRetVal = false;
      int lastLine = 0;
      int lastLineLen = 0;
      int hr = 0;
      if (null != VSGDocData)
      {
        hr = (VSGDocData as OracleVSGCodeDocData).VsTextLines.GetLineCount(out lastLine);
        if (hr == 0)
        {
          hr = (VSGDocData as OracleVSGCodeDocData).VsTextLines.GetLengthOfLine(lastLine - 1, out lastLineLen);
          if (hr == 0)
          {
            hr = (VSGDocData as OracleVSGCodeDocData).VsTextLines.GetLineText(0, 0,
                        lastLine - 1, lastLineLen, out m_newTextData);
            if (hr == 0)
            {
              string[] arr = m_newTextData.Split('\r');
              StringBuilder buf = new StringBuilder(1024);
              foreach (string line in arr)
              {
                buf.Append(line);
              }
              m_newTextData = buf.ToString();
              if (!IsValidText(m_newTextData))
              {
                //
                //Prompt the user that the text must only include the
                //database schema object of the current code window.
                //
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                                      "OracleUILMethodDoc.SaveDocumentWindowText",
                                                     "Cannot create other database schema objects from this window. Please use the appropriate designers to create the new database schema objects.",
                                                     0, null);
                if (OracleUILGlobal.UILContext.CanPrompt)
                {
                  OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                                        OracleSVCRes.GetString(OracleRESStr.MsgCannotCreateOtherObjects),
                                                        0,
                                                        OracleVSGMsgBoxBtns.Ok,
                                                        OracleVSGMsgBoxBtn.Ok,
                                                        OracleVSGMsgBoxIcon.Warning);
                }
              }
              else
              {
                bRetVal = true;
              }
            }
          }
        }
      }
      return bRetVal;
    }
    /// <summary>
    /// Handles a compile or debug-compile request. When a document is given, the connection is
    /// opened first, and a failure shows a message and returns false. Flags are chosen by
    /// compileType the same way as in the Boolean OnCompileDebug overload. Returns true once the
    /// compile has been attempted, whatever its outcome.
    /// </summary>
    static public bool CompileNode(OracleUILConnCtx connCtx, SourceTypeBase srcTypeBase,
                            OracleVSPLSCompileType compileType, OracleUILMethodDoc uilMethodDoc)
    {
      if (uilMethodDoc != null)
      {
        try
        {
          connCtx.UILConn.Open();
        }
        catch
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                               "OracleUILMethodDoc.CompileNode",
                                               String.Format("Connection error when processing compile or compile debug from PL/SQL code window {0}.",
                                                            uilMethodDoc.Caption),
                                               0, null);
          OracleUILGlobal.VSGPkg.ShowMessageBox(uilMethodDoc.Caption,
                                                OracleSVCRes.GetString(OracleRESStr.MsgConnErrReopenWindow),
                                                0,
                                                OracleVSGMsgBoxBtns.Ok,
                                                OracleVSGMsgBoxBtn.Ok,
                                                OracleVSGMsgBoxIcon.Warning);
          return false;
        }
      }
      PLSQLCompilerFlags plsqlCompilerFlags;
      if (OracleVSPLSCompileType.Compile == compileType
        && OracleUILGlobal.PLSQLCompileParameters.UseCompileSettings)
      {
        plsqlCompilerFlags = OracleUILGlobal.PLSQLCompileParameters.CompilerFlags.Clone() as PLSQLCompilerFlags;
      }
      else if (compileType == OracleVSPLSCompileType.CompileDebug
        && OracleUILGlobal.PLSQLCompileDebugParameters.UseCompileSettings)
      {
        plsqlCompilerFlags = OracleUILGlobal.PLSQLCompileDebugParameters.CompilerFlags.Clone() as PLSQLCompilerFlags;
      }
      else
      {
        plsqlCompilerFlags = new PLSQLCompilerFlags();
        plsqlCompilerFlags.Debug = (compileType == OracleVSPLSCompileType.CompileDebug);
      }

      OnCompileDebug(connCtx, srcTypeBase, plsqlCompilerFlags, uilMethodDoc);
      return true;
    }
    /// <summary>
    /// Refreshes the OMO object from the database when it exists there; failures are traced, logged
    /// and rethrown.
    /// </summary>
    public override void OnRefreshDBObject(OracleUILDocDataRefreshEventArgs eventArgs)
    {
      try
      {
        OmoObject omoObject = this.OmoObject;//get from db
        if (null != omoObject && omoObject.State == ObjectState.InDatabase)
        {
          omoObject.Refresh();//refreshes from db....
        }
      }
      catch (Exception exception)
      {
        OracleSVCDbg.WriteLine(exception);//only log message
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                             String.Format("OracleUILMethodDocOnRefreshDbObject for code window: {0}", this.Caption),
                                             String.Format("Exception when refreshing omo sourcetype object: {0}.{1}", m_omoObjectOwnerSchemaName, m_omoObjectName),
                                             0, exception);
        throw exception;
      }
    }
    /// <summary>
    /// The document is refreshed first and only then is the modify time copied, so
    /// m_modifiedDateTime matches the reloaded object.
    /// </summary>
    private OracleUILDocDataRefreshEventArgs RefreshDocAndModifyUpdateTime(bool force)
    {
      OracleUILDocDataRefreshEventArgs ea = Refresh(force);
      UpdateModifiedDateTime();
      return ea;
    }
    /// <summary>
    /// parse out the second member for object matching
    /// </summary>
    private static Regex ParseIdRx = new Regex("([^\"]*)/([^/]*)/([^\"]*)/([^\"]*)", RegexOptions.Compiled);
  }

}
