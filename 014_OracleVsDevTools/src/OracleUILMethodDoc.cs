using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.OLE.Interop;

using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;
using System.Windows;
using Oracle.VsDevTools.CSLanguageService;


using System.Windows.Forms;

namespace Oracle.VsDevTools {
  public class OracleUILMethodDoc : OracleUILCodeDocData {
    private const char IdEscapeChar = '\\';
    private static char[] IdEscapeMap = new char[] { '\\', '\\', '"', 'q', '.', 'p', '@', 'a' };
    /// <summary>
    /// Matches a document id of the form "conn"/type/"schema"/"name": groups 1, 3 and 4 are the
    /// quoted text without its quotes, and group 2 is the bare text between the first two slashes.
    /// Quoted parts cannot hold a double quote, and the type part cannot hold a slash.
    /// </summary>
    static Regex ParseIdRx = new Regex("\"([^\"]*)\"/([^/]*)/\"([^\"]*)\"/\"([^\"]*)\"",
      RegexOptions.Compiled);
    /// <summary>
    /// Connection name, schema and object name joined by periods, set in Initialize. It is used
    /// only in the messages that offer to recreate a dropped object.
    /// </summary>
    string m_methodName = string.Empty;
    /// <summary>
    /// Editor text captured by SaveDocumentWindowText with carriage returns removed. OnSave and
    /// PromptErrorAndRecreateObject write it to the database, and OnSave sets it back to null once
    /// SaveSourceTypeObject returns.
    /// </summary>
    string m_newTextData;
    /// <summary>
    /// The object-model object this document edits. It is replaced by the parent package when a
    /// package method is opened, by a new object when a dropped object is recreated, by the other
    /// type kind when a save turns a collection type into an object type or back, and by a freshly
    /// fetched instance in SynchronizeDocumentWindow.
    /// </summary>
    SourceTypeBase m_omoObject;
    /// <summary>
    /// Cached answer of UpdateCanDebugProgram; only that method and InitializeDefaultStrings assign
    /// it.
    /// </summary>
    bool m_canDebugProgram;
    string m_omoObjectName = string.Empty;
    string m_omoObjectOwnerSchemaName = string.Empty;
    string m_omoObjectTypeString = string.Empty;
    string m_docTypeString = string.Empty;
    /// <summary>
    /// Created on the first run request and reused for later runs of the same document.
    /// </summary>
    OracleUILRunDialog m_uilRunDialog;
    /// <summary>
    /// UI-side kind chosen by InitializeDefaultStrings. BaseObject, IsValidText and
    /// UpdateCanDebugProgram switch on it, so it must be set before any of them runs.
    /// </summary>
    OracleUILObjectType m_omoObjectType;
    /// <summary>
    /// Debug-only compiler flags shared by all instances and created by the first constructor call.
    /// SaveSourceTypeObject uses them to recompile an object that was compiled with debug
    /// information before the save.
    /// </summary>
    static PLSQLCompilerFlags s_plsqlCompilerDebug;

    /// <summary>
    /// Private; documents are built only through LaunchDocWindow. Initialize runs before the event
    /// hookup, and for a package method it has already swapped m_omoObject for the parent package,
    /// so in that case the switch below sees the Package type.
    /// </summary>
    private OracleUILMethodDoc(SourceTypeBase omoObject, OracleUILConnCtx connCtx, 
      bool markDirtyOnCreate, object eh)
      : base(connCtx) {

      // Instantiate PL/SQL compilation debug compiler flags.
      if (null == s_plsqlCompilerDebug) {
        s_plsqlCompilerDebug = new PLSQLCompilerFlags();
        s_plsqlCompilerDebug.Debug = true;
      }

      m_omoObject = omoObject;
      // Set before Initialize so the base class already knows whether this is a new object when
      // the text is loaded.
      this.MarkDirtyOnCreate = markDirtyOnCreate;
      // This Initialize does not call event
      this.Initialize();

      // The eh argument must implement IOracleProviderDocumentDataEventConnector. The as-cast
      // gives null for any other object, and the AttachEventHandler call would then throw.
      if (null != eh) {
        switch (m_omoObject.DatabaseObjectType) {
          case TypeOfDatabaseObject.StoredProcedure:
            (eh as IOracleProviderDocumentDataEventConnector).AttachEventHandler(this, OracleUILNodeEvents.ProgramCompileEvent);
            break;
          case TypeOfDatabaseObject.Function:
            (eh as IOracleProviderDocumentDataEventConnector).AttachEventHandler(this, OracleUILNodeEvents.ProgramCompileDebugEvent);
            break;
          case TypeOfDatabaseObject.Package:
            (eh as IOracleProviderDocumentDataEventConnector).AttachEventHandler(this, OracleUILNodeEvents.PackageCompileEvent);
            break;
          case TypeOfDatabaseObject.PackageBody:
            (eh as IOracleProviderDocumentDataEventConnector).AttachEventHandler(this, OracleUILNodeEvents.PackageBodyCompileEvent);
            break;
          case TypeOfDatabaseObject.PackageMethod:
            (eh as IOracleProviderDocumentDataEventConnector).AttachEventHandler(this, OracleUILNodeEvents.PackageMethodCompileEvent);
            break;
          case TypeOfDatabaseObject.CollectionType:
          case TypeOfDatabaseObject.ObjectType:
            (eh as IOracleProviderDocumentDataEventConnector).AttachEventHandler(this, OracleUILNodeEvents.ObjectTypeCompileEvent);
            break;
          case TypeOfDatabaseObject.ObjectTypeBody:
            (eh as IOracleProviderDocumentDataEventConnector).AttachEventHandler(this, OracleUILNodeEvents.ObjectTypeBodyCompileEvent);
            break;
          case TypeOfDatabaseObject.Trigger:
            // A trigger gets a table or view compile event according to its parent's type. Any
            // other parent type attaches nothing.
            switch (m_omoObject.Parent.DatabaseObjectType) {
              case TypeOfDatabaseObject.Table:
              case TypeOfDatabaseObject.AdvTable:
              case TypeOfDatabaseObject.IndexOrganizedTable:
                (eh as IOracleProviderDocumentDataEventConnector).AttachEventHandler(this, OracleUILNodeEvents.TableTriggerCompileEvent);
                break;
              case TypeOfDatabaseObject.View:
              case TypeOfDatabaseObject.AdvView:
              case TypeOfDatabaseObject.MaterializedView:
                (eh as IOracleProviderDocumentDataEventConnector).AttachEventHandler(this, OracleUILNodeEvents.ViewTriggerCompileEvent);
                break;
            }
            break;

        }
      }
    }

    /// <summary>
    /// Loads the object if it is persistent but not yet initialized, derives the type strings,
    /// names, id, caption and text, then works out whether debugging is possible. It runs from the
    /// constructor, from PromptErrorAndRecreateObject after a recreate, and from
    /// SynchronizeDocumentWindow after a new object is adopted.
    /// </summary>
    protected virtual void Initialize() {
      ReadOnly = false;

      if (ObjectState.Persistent == m_omoObject.State && !m_omoObject.IsInitialized) {
        m_omoObject.Initialize();
      }

      try {
        // Must come first, because InitializeDefaultStrings may replace m_omoObject with the
        // parent package, and the name, schema and source text below are read from whatever object
        // ends up there.
        InitializeDefaultStrings();
        m_omoObjectName = m_omoObject.Name;
        m_omoObjectOwnerSchemaName = m_omoObject.OwnerSchemaName;
        // Example: connection "Dev", schema HR and object P1 give "Dev.HR.P1".
        m_methodName = ConnCtx.UILConn.Name + "." + m_omoObjectOwnerSchemaName + "." + m_omoObjectName;
        // UpdateId and UpdateCaption read the name, schema and type strings set just above, so
        // they must follow those assignments.
        UpdateId();
        UpdateCaption();
        TextData = m_omoObject.SourceText;
      }
      catch (OmoException e) {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
          "OracleUILMethodDoc.Initialize",
          "Exception when initializing database object", 0, e);
        // A failed load removes the document from the global registry before the exception is
        // rethrown, so no half-built document stays findable by its id.
        OracleUILGlobal.OnDocRemoved(this);
        throw e;
      }

      // Passing false computes the flag without raising CanDebugProgramChanged.
      UpdateCanDebugProgram(false);
      // Keeps CanDebugProgram in step with the debugger; Dispose removes this handler.
      OracleUILGlobal.VSGPkg.IsDebuggerRunningChanged += new EventHandler(OnVSGPkgIsDebuggerRunningChanged);
    }

    /// <summary>
    /// Maps the object's database type to the UI kind, the document type id used in ids and
    /// captions, the localized type name, and the help keyword. An unlisted type leaves all four
    /// unchanged.
    /// </summary>
    private void InitializeDefaultStrings() {
      switch (m_omoObject.DatabaseObjectType) {
        case TypeOfDatabaseObject.StoredProcedure:
          m_omoObjectType = OracleUILObjectType.StoredProcedure;
          m_docTypeString = SProcTypeId;
          m_omoObjectTypeString = OracleSVCRes.GetString(OracleRESStr.NodeTypeProc);
          HelpKeywords = new string[] { "Oracle.ODT.SQL.CREATE PROCEDURE" };
          break;
        case TypeOfDatabaseObject.Function:
          m_omoObjectType = OracleUILObjectType.Function;
          m_docTypeString = FuncTypeId;
          m_omoObjectTypeString = OracleSVCRes.GetString(OracleRESStr.NodeTypeFunc);
          HelpKeywords = new string[] { "Oracle.ODT.SQL.CREATE FUNCTION" };
          break;
        case TypeOfDatabaseObject.Package:
          m_omoObjectType = OracleUILObjectType.Package;
          m_docTypeString = PkgTypeId;
          m_omoObjectTypeString = OracleSVCRes.GetString(OracleRESStr.NodeTypePkg);
          HelpKeywords = new string[] { "Oracle.ODT.SQL.CREATE PACKAGE" };
          break;
        case TypeOfDatabaseObject.PackageBody:
          m_omoObjectType = OracleUILObjectType.PackageBody;
          m_docTypeString = PkgBodyTypeId;
          m_omoObjectTypeString = OracleSVCRes.GetString(OracleRESStr.NodeTypePkgBody);
          HelpKeywords = new string[] { "Oracle.ODT.SQL.CREATE PACKAGE BODY" };
          break;
        // A trigger's UI kind depends on its parent. A parent that is neither a table nor a view
        // keeps the previous m_omoObjectType, but the document type and strings are still those of
        // a trigger.
        case TypeOfDatabaseObject.Trigger: {
            TypeOfDatabaseObject parentType = m_omoObject.Parent.DatabaseObjectType;
            if (TypeOfDatabaseObject.Table == parentType ||
              TypeOfDatabaseObject.AdvTable == parentType ||
              TypeOfDatabaseObject.IndexOrganizedTable == parentType) {
              m_omoObjectType = OracleUILObjectType.TableTrigger;
            }
            else if (TypeOfDatabaseObject.View == parentType ||
              TypeOfDatabaseObject.AdvView == parentType ||
              TypeOfDatabaseObject.MaterializedView == parentType) {
              m_omoObjectType = OracleUILObjectType.ViewTrigger;
            }
            m_docTypeString = TrigTypeId;
            m_omoObjectTypeString = OracleSVCRes.GetString(OracleRESStr.NodeTypeTrig);
            HelpKeywords = new string[] { "Oracle.ODT.SQL.CREATE TRIGGER" };
          }
          break;
        case TypeOfDatabaseObject.ObjectType:
          m_omoObjectType = OracleUILObjectType.OBJECT;
          m_docTypeString = ObjTypeTypeId;
          m_omoObjectTypeString = OracleSVCRes.GetString(OracleRESStr.NodeTypeObjectType);
          HelpKeywords = new string[] { "Oracle.ODT.SQL.CREATE PACKAGE BODY" };
          // Object types, type bodies and collection types are never debuggable;
          // UpdateCanDebugProgram also yields false for these kinds.
          m_canDebugProgram = false;
          break;
        case TypeOfDatabaseObject.ObjectTypeBody:
          m_omoObjectType = OracleUILObjectType.UDTTypeBody;
          m_docTypeString = ObjTypeBodyTypeId;
          m_omoObjectTypeString = OracleSVCRes.GetString(OracleRESStr.NodeTypeObjectTypeBody);
          HelpKeywords = new string[] { "Oracle.ODT.SQL.CREATE PACKAGE BODY" };
          m_canDebugProgram = false;
          break;
        case TypeOfDatabaseObject.CollectionType:
          // A nested table and a varray share one document type id and differ only in the UI kind.
          if ((m_omoObject as CollectionType).CollectionsType == CollType.NestedTable) {
            m_omoObjectType = OracleUILObjectType.NestedTable;
          }
          else {
            m_omoObjectType = OracleUILObjectType.Varray;
          }
          m_docTypeString = CollTypeTypeId;
          m_omoObjectTypeString = OracleSVCRes.GetString(OracleRESStr.NodeTypeCollectionType);
          HelpKeywords = new string[] { "Oracle.ODT.SQL.CREATE PACKAGE BODY" };
          m_canDebugProgram = false;
          break;
        case TypeOfDatabaseObject.PackageMethod:
          // A package method is edited through its parent package, so from here on the document
          // works on the package spec.
          m_omoObject = m_omoObject.Parent as Package;
          m_omoObjectType = OracleUILObjectType.Package;
          m_docTypeString = PkgTypeId;
          m_omoObjectTypeString = OracleSVCRes.GetString(OracleRESStr.NodeTypePkg);
          HelpKeywords = new string[] { "Oracle.ODT.SQL.CREATE PACKAGE" };
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// Must follow InitializeDefaultStrings and the name assignments, because the id joins the
    /// name, schema, document type id and connection id.
    /// </summary>
    private void UpdateId() {
      Id = OracleUILDocDataBase.GetDocId(m_omoObjectName, m_omoObjectOwnerSchemaName,
        m_docTypeString, ConnCtx.UILConn.Id);
    }

    internal void UpdateCaption() {
      Caption = string.Format("ORACLE://{0}/{1}/{2}/{3}", ConnCtx.UILConn.Name,
        m_omoObjectTypeString, m_omoObjectOwnerSchemaName, m_omoObjectName);
    }

    /// <summary>
    /// Unhooks from the package only when the package still exists, then drops all Compiled and
    /// CanDebugProgramChanged subscribers so they are not held after disposal.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && null != OracleUILGlobal.VSGPkg) {
        OracleUILGlobal.VSGPkg.IsDebuggerRunningChanged -= new EventHandler(OnVSGPkgIsDebuggerRunningChanged);
      }
      Compiled = null;
      CanDebugProgramChanged = null;
      base.Dispose(disposing);
    }

    #region Events
    
    /// <summary>
    /// Raised by UpdateCanDebugProgram only when the flag actually flips and the caller asked for
    /// events.
    /// </summary>
    public event EventHandler CanDebugProgramChanged;
    
    /// <summary>
    /// Raised after a compile that was started from this document's window, not from a tree node.
    /// </summary>
    public event EventHandler Compiled;
    #endregion
    #region Static members
    /// <summary>
    /// Computes the same id a document would give itself, so callers can look up an open document
    /// without creating one. It maps types as InitializeDefaultStrings does, and a package method
    /// is mapped to its parent package.
    /// </summary>
    internal static string GetDocId(OracleUILConn uilConn, OmoObject omoObject) {
      String docType;
      switch (omoObject.DatabaseObjectType) {
        case TypeOfDatabaseObject.StoredProcedure:
          docType = SProcTypeId;
          break;
        case TypeOfDatabaseObject.Function:
          docType = FuncTypeId;
          break;
        case TypeOfDatabaseObject.Package:
          docType = PkgTypeId;
          break;
        case TypeOfDatabaseObject.PackageBody:
          docType = PkgBodyTypeId;
          break;
        case TypeOfDatabaseObject.Trigger:
          docType = TrigTypeId;
          break;
        case TypeOfDatabaseObject.CollectionType:
          docType = CollTypeTypeId;
          break;
        case TypeOfDatabaseObject.ObjectType:
          docType = ObjTypeTypeId;
          break;
        case TypeOfDatabaseObject.ObjectTypeBody:
          docType = ObjTypeBodyTypeId;
          break;
        case TypeOfDatabaseObject.PackageMethod:
          omoObject = omoObject.Parent;
          docType = PkgTypeId;
          break;
        // Any other type, including an object type method, gets an empty id.
        default:
          return String.Empty;
      }
      return OracleUILDocDataBase.GetDocId(omoObject.Name, omoObject.OwnerSchemaName,
        docType, uilConn.Id);
    }

    /// <summary>
    /// Splits an id with ParseIdRx. Example: "c1"/T/"HR"/"P1" gives connId c1, docType T,
    /// objectSchema HR and objectName P1. Match is not anchored, so the pattern can be found inside
    /// a longer string. On no match all four outputs are null and the result is false.
    /// </summary>
    public static bool ParseId(string id, out string connId, out string docType,
      out string objectSchema, out string objectName) {

      Match match = ParseIdRx.Match(id);
      if (!match.Success || match.Groups.Count < 4) {
        connId = null;
        docType = null;
        objectSchema = null;
        objectName = null;
        
        return false;
      }

      docType = match.Groups[2].Value;
      connId = match.Groups[1].Value;
      objectSchema = match.Groups[3].Value;
      objectName = match.Groups[4].Value;
      
      return true;
    }

    /// <summary>
    /// Opens the window named by a document id string. It returns null when the id does not parse,
    /// the connection is unknown, the debug host refuses access, or no object of that type and name
    /// is found.
    /// </summary>
    public static OracleUILMethodDoc LaunchDocWindow(string id, bool CheckForDebugging) {
      OracleUILConnCtx connCtx = null;
      SourceTypeBase omoObject = GetOmoObjectFromID(id, out connCtx);

      if (null == omoObject || null == connCtx) return null;

      return LaunchDocWindow(omoObject, connCtx, null, false, false, CheckForDebugging);
    }
    //launch doc used by snippet details, pkg node launch in body and others
    public static OracleUILMethodDoc LaunchDocWindow(OmoObject omoObject, OracleUILConnCtx connCtx,
      OracleUILConnChildNodeBase node, bool bTryUsingPkgBody, bool objectIsNew) {
      // Passes false for chkForDebug, so the window is always made visible.
      return LaunchDocWindow(omoObject, connCtx, node, bTryUsingPkgBody, objectIsNew, false);
    }

    public static OracleUILMethodDoc LaunchDocWindow(OmoObject omoObject,
      OracleUILConnCtx connCtx, OracleUILConnChildNodeBase node, bool bTryUsingPkgBody, 
      bool objectIsNew, object eh) {
      // Passes false for chkForDebug and forwards the event connector used to hook compile events
      // to a new document.
      return LaunchDocWindow(omoObject, connCtx, node, bTryUsingPkgBody, objectIsNew, false, eh);
    }

    public static OracleUILMethodDoc LaunchDocWindow(OmoObject omoObject,
      OracleUILConnCtx connCtx, OracleUILConnChildNodeBase node, bool bTryUsingPkgBody,
      bool objectIsNew, bool chkForDebug) {
      // Passes no event connector, so a new document gets no compile event handlers.
      return LaunchDocWindow(omoObject, connCtx, node, bTryUsingPkgBody, objectIsNew, chkForDebug,
        null);
    }

    /// <summary>
    /// Finds or creates the document and its view, optionally switching a package or type method to
    /// its spec or body, and then navigates to that method. It returns the document, or null when
    /// the first refresh of a new document fails fatally; other exceptions are logged and rethrown.
    /// </summary>
    public static OracleUILMethodDoc LaunchDocWindow(OmoObject omoObject,
      OracleUILConnCtx connCtx, OracleUILConnChildNodeBase node, bool bTryUsingPkgBody,
      bool objectIsNew, bool chkForDebug, object eh) {

      OracleUILMethodDoc uilMethodDoc = null; 
      OracleUIVMethodDoc uivMethodDoc = null;

      try {
        OmoObject origPackageObj = null;

        // Is the doc id referring to a packaged item?
        if (TypeOfDatabaseObject.PackageMethod == omoObject.DatabaseObjectType) {
          // The original method object is kept so the caret can be moved to it once the window is
          // open.
          origPackageObj = omoObject;
          omoObject = omoObject.Parent;
          // With bTryUsingPkgBody, the parent is initialized so its Body can be read, and the body
          // replaces the spec only if it exists.
          if (bTryUsingPkgBody) {
            omoObject.Initialize();
            PackageBody pkgBody = ((Package)omoObject).Body;
            if (null != pkgBody) omoObject = pkgBody;
          }
        } else if (TypeOfDatabaseObject.ObjectTypeMethod == omoObject.DatabaseObjectType) {
          origPackageObj = omoObject;
          omoObject = omoObject.Parent;
          if (bTryUsingPkgBody) {
            omoObject.Initialize();
            ObjectTypeBody typeBody = ((ObjectType)omoObject).Body;
            if (null != typeBody) omoObject = typeBody;
          }
        }

        // The id is computed after the redirect, so a method opened through its body lands in the
        // body document, not the spec document.
        string docId = GetDocId(connCtx.UILConn, omoObject);
        uilMethodDoc = (OracleUILMethodDoc)OracleUILGlobal.GetDoc(docId);

        if (!objectIsNew && omoObject.State == ObjectState.Persistent &&
          !omoObject.IsInitialized) {
          omoObject.Initialize();
        }

        // An open document whose object is not Equal to the one being launched is stale. The user
        // may close its window and start a new document; a No answer keeps the existing one.
        if (null != uilMethodDoc && !uilMethodDoc.OmoObject.Equals(omoObject)) {
         // Prompt the user whether to refresh the document window.
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
            "OracleUILMethodDoc.LaunchDocWindow", String.Format("Do you want to refresh the contents of {0}?", uilMethodDoc.Caption));
          
          OracleVSGMsgBoxBtn retVal = OracleUILGlobal.VSGPkg.ShowMessageBox(
            OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
            String.Format(OracleSVCRes.GetString(OracleRESStr.MsgConfirmDocWindowRefresh),
            uilMethodDoc.Caption), 0, OracleVSGMsgBoxBtns.YesNo,
            OracleVSGMsgBoxBtn.No, OracleVSGMsgBoxIcon.NoIcon);

          if (DialogResult.Yes == retVal.DialogResult) {
            IList docViews = uilMethodDoc.GetDocViews(typeof(OracleUIVMethodDoc));
            if (docViews.Count > 0)
              ((OracleUIVMethodDoc)docViews[0]).VSGDocView.Close(false, false);
            uilMethodDoc = null;
          }
        }

        bool bUilMethodDocCreated = false;
        // A new document is created only when no usable one exists. objectIsNew becomes
        // MarkDirtyOnCreate so a new object opens as unsaved.
        if (null == uilMethodDoc) {
          if (!objectIsNew && !omoObject.IsInitialized) {
            omoObject.Initialize();
          }

          uilMethodDoc = new OracleUILMethodDoc(
            omoObject as SourceTypeBase, connCtx, objectIsNew, eh);
            
          bUilMethodDocCreated = true;

        }

        // At most one view is used: the first existing one is reused, otherwise a new view is
        // built over the document.
        IList docViewList = uilMethodDoc.GetDocViews(typeof(OracleUIVMethodDoc));

        bool uivMethodDocCreated;
        if (docViewList.Count > 0) {
          uivMethodDoc = (OracleUIVMethodDoc)docViewList[0];
          uivMethodDocCreated = false;
        }
        else {
          uivMethodDoc = new OracleUIVMethodDoc(uilMethodDoc);
          uivMethodDocCreated = true;
        }



        // Only a new document is refreshed here. On a fatal error its freshly made view is closed
        // and null is returned so no empty window stays open.
        if (bUilMethodDocCreated) {
          OracleUILDocDataRefreshEventArgs refreshEventArgs =
            uilMethodDoc.Refresh(true);
            if (refreshEventArgs.WasFatalError) {
            uivMethodDoc.VSGDocView.Close(false, false);

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
              "OracleUILMethodDoc.LaunchDocWindow",
              String.Format("Error when launching PL/SQL editor window for database object: {0}.{1}",
              omoObject.OwnerSchemaName, omoObject.Name), 0,
              refreshEventArgs.LastError.Exception);

            return null;
          }
        }

        // When checking for debugging, the window is left hidden.
        if (!chkForDebug) {
          uivMethodDoc.VSGDocView.SetVisible(true, true);
        }

        // The command filter is added only once, when the view is first created.
        if (uivMethodDocCreated) {
          (uivMethodDoc.VSGDocView as OracleVSGCodeViewBase).AddCommandFilter();
        }

        // PackagMethodToNavigate remembers the target for the parse-completed callback in case
        // navigation has to wait for a parse.
        if (null != origPackageObj) {
          uivMethodDoc.PackagMethodToNavigate = origPackageObj;
          SetFocusOnPackageMethod(uivMethodDoc);
        }

      }
      catch (Exception ex) {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
          "OracleUILMethodDoc.LaunchDocWindow",
          "Exception when launching PL/SQL editor window", 0, ex);

        throw ex;
      }

      return uilMethodDoc;
    }

    /// <summary>
    /// Moves the caret to the method stored in PackagMethodToNavigate. If the buffer has changed
    /// since its last parse, it starts a parse when none is running and lets the view's
    /// parse-completed handler finish the job. Otherwise it navigates at once. Any failure while
    /// reaching the code window, buffer or language source just returns.
    /// </summary>
    internal static void SetFocusOnPackageMethod(OracleUIVMethodDoc uivMethodDoc) {
      IVsCodeWindow codeWnd = null;
      if(OracleEXTCom.FAILED(OracleVSGHelper.GetCodeWindowFromWindowFrame(uivMethodDoc.VSGDocView.VsWinFrame, out codeWnd)))
        return;
      
      IVsTextLines textLines = null;
      if(OracleEXTCom.FAILED(codeWnd.GetBuffer(out textLines)))
        return;

      OracleMLSPLSQLSource src = OracleUILGlobal.VSGPkg.PLSQLLanguageService.GetSource(textLines) as
          OracleMLSPLSQLSource;
      if (null == src)
        return;

      // Check if the source code has changed or if it has never been parsed
      // If this is the case we want to parse the code before we navigate to the package method
      if(src.HasSourceChangedAfterParse()) {
        // A parse already in progress is not restarted; the handler below is subscribed either
        // way, so navigation happens when the running parse ends.
        if (!src.LanguageService.IsParsing)
          src.BeginParse();

        (src.LanguageService as OracleMLSPLSQLLanguageService).ParseCompleted +=
          new OracleMLSPLSQLLanguageService.ParseCompleteEventHandler(
          uivMethodDoc.OnSourceParsingCompleted);
      }
      else
        SetFocusOnPackageMethodAfterParse(uivMethodDoc, codeWnd, src);
    }

    /// <summary>
    /// Finds the parsed method whose name, parameter count and parameter types match
    /// PackagMethodToNavigate, then moves the caret to its line and centres it. It returns the
    /// GetPrimaryView result when a match is found, and the failure value below otherwise.
    /// Exceptions are logged and also give that value.
    /// </summary>
    internal static int SetFocusOnPackageMethodAfterParse(OracleUIVMethodDoc uivMethodDoc,
      IVsCodeWindow codeWnd, OracleMLSPLSQLSource source) {

      // The generic COM failure code E_FAIL, returned when nothing was navigated to.
      const int NOT_FOUND = unchecked((int)0x80004005);
      int retVal = NOT_FOUND;

      // No metadata means the source has not produced a method list, so nothing can be found.
      ArrayList methodList = source.GetPackageMetaData();

      if (null == methodList) return retVal;

      OmoObject methodToNavigate = uivMethodDoc.PackagMethodToNavigate;

      try {
        bool bMatch = false;
        int omoMethodParamCount = 0;

        // Overloads share a name, so every parsed method with a matching name is checked in turn,
        // and the first full match wins.
        foreach (OracleMethodMetaData methodData in methodList) {
          // Does the package method name match?
          bMatch = CompareToken(methodData.Name, methodToNavigate.Name);
          if (bMatch) {
            // Package methods must have exactly as many parsed parameters as object-model
            // parameters. A non-static type method has one more object-model parameter than the
            // parsed list, so its ordinals are compared from 2, skipping ordinal 1.
            omoMethodParamCount = methodData.Parameters.Length;
            int prmStartIdx = 1;

            ParameterCollection omoPrms =
              ((MethodBase)methodToNavigate).Parameters;

            if (methodToNavigate.DatabaseObjectType ==
              TypeOfDatabaseObject.PackageMethod) {
              if (omoMethodParamCount != omoPrms.Count) bMatch = false;
            }
            else {
              ObjectMethod method = (ObjectMethod)methodToNavigate;
              if (!method.IsStatic) {
                prmStartIdx = 2;
                if (omoMethodParamCount != (omoPrms.Count - 1)) bMatch = false;
              }
              else {
                if (omoMethodParamCount != (omoPrms.Count)) bMatch = false;
              }
            }

            if (bMatch) {
              OracleParameterMetaData prmData = null;
              string prmType = null;
              int prmTypeLen;
              // Each parsed parameter at position i is paired with the object-model parameter
              // whose Ordinal is i plus the start index. A missing ordinal ends the check as a
              // mismatch.
              for (int prmIdx = 0; prmIdx < omoMethodParamCount; prmIdx++) {
                prmData = methodData.Parameters[prmIdx];
                prmType = prmData.Type;
                prmTypeLen = prmType.Length;

                Parameter omoPrm = null;
                bMatch = false;
                foreach (Parameter omoInPrm in omoPrms) {
                  if (omoInPrm.Ordinal == (prmIdx + prmStartIdx)) {
                    omoPrm = omoInPrm;
                    bMatch = true;
                    break;
                  }
                }
                if (bMatch) {
                  string omoPrmTypeName = Connection.PLSQLTypeEnumValue(
                    omoPrm.DataType.PLSQLType);
                  int omoPrmTypeNameLen = omoPrmTypeName.Length;
                  
                  // For a built-in type, a quoted parsed type whose inner text differs
                  // case-sensitively from the enum name is rejected. Otherwise the parsed type
                  // must equal the enum name ignoring case, for example varchar2 against VARCHAR2.
                  if (omoPrm.DataType.PLSQLType != PLSQLType.Udefined) {
                    if ((prmTypeLen > 2)
                      && (prmTypeLen == (omoPrmTypeNameLen + 2))
                      && prmType.StartsWith("\"") && prmType.EndsWith("\"")
                      && string.Compare(prmType, 1, omoPrmTypeName, 0, omoPrmTypeName.Length) != 0) {
                      bMatch = false;
                      break;
                    }
                    else if (0 == string.Compare(prmType, omoPrmTypeName, true)) {
                      //This near parameter matched good.
                      continue;
                    }
                    else {
                      bMatch = false;
                      break;
                    } 
                  }
                  else {
                    // A user-defined type is matched by its schema, package and type name parts
                    // instead.
                    if (!ResolveUserDefineTypename(prmData, omoPrm)) {
                      bMatch = false;
                      break;
                    }
                  }
                }
              }
            }
            if (bMatch) {
              // I found the method the user wants to navigate to.
              IVsTextView view = null;

              // Only reached on a full match; retVal then holds this call's result, so a failure
              // to get the view is returned as is.
              if (OracleEXTCom.FAILED(retVal = codeWnd.GetPrimaryView(out view)))
                return retVal;

              // Move the caret to the start of the declaration/body
              view.SetCaretPos(methodData.LineNum, 0);

              // Scroll the method into view and make sure it is centered
              view.CenterLines(methodData.LineNum, 1);

              // If we successfully navigated to the right method we just break
              break;
            }
          }
        }
      }
      
      catch (Exception e) {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
          "OracleUILMethodDoc.SetFocusOnPackageMethod",
          "Exception when trying to set focus on package method", 0, e);
      }

      return retVal;
    }

    /// <summary>
    /// A quoted tok1 that is exactly two characters longer than tok2 is compared case-sensitively
    /// without its quotes. Any other pair is compared whole, ignoring case. For example, quoted Emp
    /// matches Emp but not EMP, while unquoted emp matches EMP.
    /// </summary>
    internal static bool CompareToken(string tok1, string tok2) {
      int nameLen = tok1.Length;

      if ((nameLen > 2) && (tok1[0] == '"') && (tok1[nameLen - 1] == '"')
        && (nameLen == (tok2.Length + 2))) {
        return (0 == string.Compare(tok1, 1, tok2, 0, nameLen - 2));
      }

      return (0 == string.Compare(tok1, tok2, true));
    }

    /// <summary>
    /// Splits the parsed type on periods into at most three parts, so "a.b.c.d" gives a, b and
    /// "c.d". Three parts must match schema, package and type. Two parts match type plus either
    /// package or schema. One part matches the type name alone.
    /// </summary>
    internal static bool ResolveUserDefineTypename(OracleParameterMetaData prmData,
      Parameter omoPrm) {
      string[] typeToks = prmData.Type.Split(new char[] { '.' }, 3);

      switch (typeToks.Length) {
        case 3:
          return (CompareToken(typeToks[2], omoPrm.DataType.UserDefinedType)
            && CompareToken(typeToks[1], omoPrm.DataType.UDTPackageName)
            && CompareToken(typeToks[0], omoPrm.DataType.TypeSchema));
        case 2:
          return (CompareToken(typeToks[1], omoPrm.DataType.UserDefinedType)
            && (CompareToken(typeToks[0], omoPrm.DataType.UDTPackageName)
                  || CompareToken(typeToks[0], omoPrm.DataType.TypeSchema)));
        case 1:
          return CompareToken(typeToks[0], omoPrm.DataType.UserDefinedType);

        default:
          return false;
      }
    }
    #endregion

    /// <summary>
    /// Makes sure the connection and object are current, builds the run dialog on first use, and
    /// runs it.
    /// </summary>
    internal void LaunchRunDialog(object source, OracleVSGCmdExecArgs args) {
      try {
        if (!SynchronizeDocumentWindow()) return;

        if (null == m_uilRunDialog) {
          if (!m_omoObject.IsInitialized) m_omoObject.Initialize();
          m_uilRunDialog = new OracleUILRunDialog(m_omoObject, ConnCtx.UILConn);
        }

        m_uilRunDialog.Run();
      }
      catch (OracleIntEx e) {
        // A user cancel only cancels the command. Other internal exceptions are logged and
        // rethrown; the rethrow is not caught by the general handler below.
        if (e.ExType == OracleIntExType.UserCancel) {
          args.Cancel = true;
          OracleSVCDbg.WriteLine(e);
        }
        else {
          OracleSVCDbg.WriteLine(e);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
            "OracleUILMethodDoc.LaunchRunDialog",
            string.Format("Oracle Developer Tools Exception when launching run dialog from PL/SQL editor window: {0}", Caption),
            0, e);
          throw e;
        }
      }
      catch (Exception e) {
        // Any other failure is logged and shown in a message box, not rethrown.
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
          "OracleUILMethodDoc.LaunchRunDialog",
          string.Format("Exception when launching run dialog from PL/SQL editor window: {0}", Caption),
          0, e);
        OracleUILGlobal.VSGPkg.ShowMessageBox(Caption, e.Message, 0,
          OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
      }
    }

    #region Properties
                                          
    /// <summary>
    /// Fetches the current object for this document's name, schema and kind from the connection
    /// context. SynchronizeDocumentWindow compares this instance by reference with m_omoObject to
    /// spot a replaced or vanished object. It returns null for unlisted kinds and when any
    /// exception occurs.
    /// </summary>
    private SourceTypeBase BaseObject {
      get {
        SourceTypeBase baseObject = null;
        try {
          switch (m_omoObjectType) {
            case OracleUILObjectType.StoredProcedure:
              baseObject = ConnCtx.GetStoredProcedure(m_omoObjectName, m_omoObjectOwnerSchemaName);
              break;
            case OracleUILObjectType.Function:
              baseObject = ConnCtx.GetFunction(m_omoObjectName, m_omoObjectOwnerSchemaName);
              break;
            case OracleUILObjectType.Package:
              baseObject = ConnCtx.GetPackage(m_omoObjectName, m_omoObjectOwnerSchemaName);
              break;
            case OracleUILObjectType.PackageBody:
              baseObject = ConnCtx.GetPackageBody(m_omoObjectName, m_omoObjectOwnerSchemaName);
              break;
            case OracleUILObjectType.TableTrigger:
              // Triggers are not fetched directly. The parent table or view is re-fetched by name,
              // and the trigger is then looked up in its Triggers collection.
              TableViewBase tableObj = OmoObject.Parent as TableViewBase;
              tableObj = ConnCtx.GetTable(tableObj.Name, tableObj.OwnerSchemaName);
              if (null != tableObj) {
                // "Parent" is initialized in "GetTable" method only but not in "GetView", so 
                // initialize TableViewBase OmoObject
                if (!tableObj.IsInitialized) tableObj.Initialize();
                // Triggers are keyed by the quoted, schema-qualified name, for example "HR"."TRG1"
                // with the double quotes included.
                baseObject = tableObj.Triggers[String.Concat("\"", m_omoObjectOwnerSchemaName, "\".\"", m_omoObjectName, "\"")] as SourceTypeBase;
              }
              break;
            case OracleUILObjectType.ViewTrigger:
              TableViewBase viewObj = OmoObject.Parent as TableViewBase;
              viewObj = ConnCtx.GetView(viewObj.Name, viewObj.OwnerSchemaName);
              if (null != viewObj) {
                if (!viewObj.IsInitialized) viewObj.Initialize();
                baseObject = viewObj.Triggers[String.Concat("\"", m_omoObjectOwnerSchemaName, "\".\"", m_omoObjectName, "\"")] as SourceTypeBase;
              }

              break;
            case OracleUILObjectType.OBJECT:
              baseObject = ConnCtx.GetObjectType(m_omoObjectName, m_omoObjectOwnerSchemaName);
              break;
            case OracleUILObjectType.UDTTypeBody:
              baseObject = ConnCtx.GetObjectTypeBody(m_omoObjectName, m_omoObjectOwnerSchemaName);
              break;
            case OracleUILObjectType.NestedTable:
            case OracleUILObjectType.Varray:
              baseObject = ConnCtx.GetCollectionType(m_omoObjectName, m_omoObjectOwnerSchemaName);
              break;
            default:
              break;
          }
        }
        catch (Exception e) {
          baseObject = null;
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
            "OracleUILMethodDoc.BaseObject", 
            String.Format("Exception when getting the database object related to the PL/SQL editor window: {0}", Caption),
            0, e);
        }
        return baseObject;
      }
    }

    /// <summary>
    /// Exposes the edited object; LaunchDocWindow compares it with the object being launched.
    /// </summary>
    internal OmoObject OmoObject {
      get
      {
        return m_omoObject;
      }
    }

    public override OracleUILObjectType ObjectType
    {
      get
      {
        return m_omoObjectType;
      }
    }

    public string ObjectTypeString
    {
      get
      {
        return m_omoObjectTypeString;
      }
    }

    public string DocumentTypeString
    {
      get
      {
        return m_docTypeString;
      }
    }
    #endregion

    /// <summary>
    /// Writes the editor text to the database. It refuses while debugging and stops early if
    /// synchronization fails, the user declines to overwrite wrapped source, or the text fails
    /// validation. bResult is true only when SaveSourceTypeObject reports success or a user cancel.
    /// </summary>
    private void OnSave(OracleUILDocDataSaveArgs args, out bool bResult, bool promptForError) {
      bResult = false;

      // Saving during a debug session is refused with a warning, and bResult stays false.
      if (OracleUILGlobal.VSGPkg.IsDebuggerRunning) {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUILMethodDoc.OnSave",
          string.Format("Error when trying to save changes from PL/SQL editor window with Caption:{0}. This operation is not supported while debugging.", Caption));

        OracleVSGMsgBoxBtn btn = OracleUILGlobal.VSGPkg.ShowMessageBox(
          OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
          OracleSVCRes.GetString(OracleRESStr.MsgCmdNotSupportedDebugging), 0,
          OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
          OracleVSGMsgBoxIcon.Warning);

        return;
      }

      // Runs before anything is read from the editor, because synchronizing may swap m_omoObject
      // and reload the buffer.
      if (!SynchronizeDocumentWindow()) return;

      OracleSVCDbg.ThrowIf(null == args);

      // Clears errors left by an earlier save or compile so only this attempt's errors are listed.
      OracleUILHelper.ClearTaskList();

      try {
        if (null == m_omoObject) return;

        // If the object is wrapped, alert user and prompt whether
        // to continue.
        bool cont = PromptUserForOverwriteIfWrapped();
        if (!cont) return;

        // Grab the latest document window text.
        if (!SaveDocumentWindowText()) return;

        OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(
          string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSavingAndCompiling), Caption));
        bool bUserCancel = false;
        ErrorCollection errorCollection = null;

        // The text is set on the object before the save call; the Transient path in
        // SaveSourceTypeObject sets it again.
        m_omoObject.SourceText = m_newTextData;

        bResult = SaveSourceTypeObject(m_omoObject, m_newTextData, out errorCollection, out bUserCancel, promptForError);
        m_newTextData = null;
        // Process the response
        if (bResult) {
          // A user cancel still counts as success but keeps the document dirty, because nothing
          // was written.
          if (bUserCancel) {
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
              OracleSVCRes.GetString(OracleRESStr.MsgCancelledByUser));
          }
          else {
            IsDirty = false;
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
              string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
          }
          OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
        }
        else {
          // When the database rejects the source, the document is also marked clean and the errors
          // go to the output window and to the task list of the first view, if there is one.
          IsDirty = false;
          OracleUIVMethodDoc uiDoc = null;

          IList docViews = GetDocViews(typeof(OracleUIVMethodDoc));
          
          if (docViews.Count > 0) {
            uiDoc = (OracleUIVMethodDoc)docViews[0];
          }
          
          DisplayError(uiDoc, errorCollection);
        }
      }
      catch (Exception e) {
        // Unexpected failures are written to the output window and the activity log, and a message
        // box is shown only when the UI context allows prompts.
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
          OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(e.Message);
        OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();

        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
          "OracleUILMethodDoc.OnSave",
          string.Format("Exception when saving changes from PL/SQL Editor window with Caption: {0}", Caption),
          0, e);

        if (OracleUILGlobal.UILContext.CanPrompt) {
          OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
            String.Format(OracleSVCRes.GetString(OracleRESStr.MsgSavingError),
            Caption) + "\n" + e.Message, 0,
            OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
        }
      }
    }

    /// <summary>
    /// Returns true when the object is not wrapped or when the user answers Yes to overwriting the
    /// wrapped source; No returns false.
    /// </summary>
    private bool PromptUserForOverwriteIfWrapped() {
      bool retVal = m_omoObject.IsWrapped;
      if (retVal) {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
          "OracleUILMethodDoc.PromptUserForOverwriteIfWrapped", 
          String.Format("Prompting to overwrite wrapped text. The body of schema object {0} {1} is wrapped, Do you want to overwrite it ?", m_omoObjectTypeString, Caption));
        
        OracleVSGMsgBoxBtn btn = OracleUILGlobal.VSGPkg.ShowMessageBox(
          OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
          String.Format(OracleSVCRes.GetString(OracleRESStr.MsgWrappedOverwrite),
          m_omoObjectTypeString,
          Caption), 0,
          OracleVSGMsgBoxBtns.YesNo, OracleVSGMsgBoxBtn.No,
          OracleVSGMsgBoxIcon.Query);

        if (DialogResult.Yes == btn.DialogResult) return true;
        else return false;
      }
      return true;
    }

    /// <summary>
    /// Accepts the editor text only if its leading tokens name this document's kind and object:
    /// PROCEDURE, FUNCTION, PACKAGE, PACKAGE BODY, TRIGGER, TYPE or TYPE BODY, followed by either
    /// the object name or schema, period, name. Example: "PROCEDURE hr.p1 IS" gives tokens
    /// PROCEDURE, hr, a period and p1, and passes for schema HR and name P1.
    /// </summary>
    private bool IsValidText(string text) {
      bool retVal = false;

      int start;
      int len;

      string tokenText = string.Empty;
      RemoveCommentsAtStrtReturnFirstToken(text, 0, out start, out len);
      //Defect CH-DEC-008 Attempting to save a procedure or function that begins with ';' thows an exception
      //Should not attempt to locate valid PL/SQL if no non-whitespace/non-comment tokens exist
      //If a user sees this message with valid looking PL/SQL then indentifyier quoting around may be bad.
      if (len <= 0) {
        return false;
      }

      // start and len point at the first token within the whole text, so Substring takes it
      // directly.
      tokenText = text.Substring(start, len);
     
      switch (m_omoObjectType) {
        case OracleUILObjectType.StoredProcedure:
          retVal = (0 == string.Compare(tokenText, "PROCEDURE", true));
          break;
        case OracleUILObjectType.Function:
          retVal = (0 == string.Compare(tokenText, "FUNCTION", true));
          break;
        case OracleUILObjectType.Package:
          retVal = (0 == string.Compare(tokenText, "PACKAGE", true));
          break;
        // A body needs a second keyword. Each further token is read from just after the previous
        // one, and reading stops as a failure when the text ends first.
        case OracleUILObjectType.PackageBody:
          string tmpToken = string.Empty;
          if ((start + len) < text.Length) {
            RemoveCommentsAtStrtReturnFirstToken(text, start + len, out start, out len);
            //Defect CH-DEC-008 Attempting to save a procedure or function that begins with ';' thows an exception
            //Should not attempt to locate valid PL/SQL if no non-whitespace/non-comment tokens exist
            //If a user sees this message with valid looking PL/SQL then indentifyier quoting around may be bad.
            if (len <= 0) {
              return false;
            }
            tmpToken = text.Substring(start, len);
            retVal =
              ((0 == string.Compare(tokenText, "PACKAGE", true)) &&
              (0 == string.Compare(tmpToken, "BODY", true)));
          }
          else {
            retVal = false;
          }
          break;
        case OracleUILObjectType.TableTrigger:
        case OracleUILObjectType.ViewTrigger:
          retVal = (0 == string.Compare(tokenText, "TRIGGER", true));
          break;
        case OracleUILObjectType.NestedTable:
        case OracleUILObjectType.OBJECT:
        case OracleUILObjectType.Varray:
          // All three collection and object kinds share the TYPE keyword, so the kind cannot be
          // told from the text alone.
          retVal = (0 == string.Compare(tokenText, "TYPE", true));
          break;
        case OracleUILObjectType.UDTTypeBody:
          string TmpToken = string.Empty;
          if ((start + len) < text.Length) {
            RemoveCommentsAtStrtReturnFirstToken(text, start + len, out start, out len);
            //Defect CH-DEC-008 Attempting to save a procedure or function that begins with ';' thows an exception
            //Should not attempt to locate valid PL/SQL if no non-whitespace/non-comment tokens exist
            //If a user sees this message with valid looking PL/SQL then indentifyier quoting around may be bad.
            if (len <= 0) {
              return false;
            }
            TmpToken = text.Substring(start, len);
            retVal = 
              ((0 == string.Compare(tokenText, "TYPE", true)) && 
              (0 == string.Compare(TmpToken, "BODY", true)));
          }
          else {
            retVal = false;
          }
          break;
        default:
          break;
      }

      // After the kind keywords, the next token is the name, or the schema when a period follows
      // it.
      if (retVal) {
        // Is this an attempt to replace this object with... Some other object?
        string period = string.Empty;
        string tokenSchema = string.Empty;
        if ((start + len) < text.Length) {
          RemoveCommentsAtStrtReturnFirstToken(text, start + len, out start, out len);
          //Defect CH-DEC-008 Attempting to save a procedure or function that begins with ';' thows an exception
          //Should not attempt to locate valid PL/SQL if no non-whitespace/non-comment tokens exist
          //If a user sees this message with valid looking PL/SQL then indentifyier quoting around may be bad.
          if (len <= 0) {
            return false;
          }
          tokenText = text.Substring(start, len);


          // Is this a database schema object name with schema qualifier?
          if ((start + len) < text.Length) {
            RemoveCommentsAtStrtReturnFirstToken(text, start + len, out start, out len);
            if (len > 0) {
              period = text.Substring(start, len);
            }

            if ((start + len) < text.Length) {
              RemoveCommentsAtStrtReturnFirstToken(text, start + len, out start, out len);
              if (len > 0) {
                tokenSchema = text.Substring(start, len);
              }
            }
          }
        }
        else {
          return false;
        }

        // With a period, the first token is matched against the owner schema and the third against
        // the object name. Without one, the first token must be the object name.
        if (0 == string.Compare(period, ".")) {
          return (IsObjectNameMatch(tokenText, m_omoObjectOwnerSchemaName) &&
            IsObjectNameMatch(tokenSchema, m_omoObjectName));
        }
        else return IsObjectNameMatch(tokenText, m_omoObjectName);
      }
      else return false;
    }
    
    private static void RemoveCommentsAtStrtReturnFirstToken(string InputStringPrm, int StartIndex,
      out int FirstLiteralStart, out int FirstLiteralLen) {
      const char HYPHEN_CHAR1 = '-';
      const char ASTERISK_CHAR = '*';
      const char SLASH_CHAR = '/';
      const char QUOTE_MARK_CHAR = '"';
      const char NEW_LINE_CHAR = '\n';
      const char POUND_CHAR = '#';
      const char DOLLAR_CHAR = '$';
      const char UNDERSCORE_CHAR = '_';
      const string END_COMMENT_BLOCK_TOKEN = "*/";

      int inputStringLen = 0;
      bool bLineCommentSQL = false;
      bool bBlockCommentSQL = false;
      int idxAfterComments = 0;
      FirstLiteralStart = 0;
      FirstLiteralLen = 0;
      int sIdx = 0;

      ArrayList tokenList = null;

      try {
        string inputString = InputStringPrm;
        inputStringLen = inputString.Length;

        // Loop to eat the comments at the start
        for (int startIndex = StartIndex; startIndex < inputStringLen; ) {
          // Eat any spaces at the beginning
          int i;
          // For all-whitespace input the scan stops on the last character, so that single
          // whitespace character later comes out as a one-character token.
          for (i = startIndex; (i < inputStringLen) && Char.IsWhiteSpace(inputString[i]); i++) ;
          if (i < inputStringLen) startIndex = i;
          else startIndex = inputStringLen - 1;

          idxAfterComments = startIndex;

          // Check whether this is the start of line Comment
          if ((inputString[startIndex] == HYPHEN_CHAR1) &&
              (startIndex + 1 <= inputStringLen) &&
                (inputString[(startIndex + 1)] == HYPHEN_CHAR1)) {
            bLineCommentSQL = true;
          }

          // A line comment runs to the next newline. If none follows, the rest of the text is
          // comment and the token length ends up zero.
          if (bLineCommentSQL) {
            int indxOf = -1;
            if ((startIndex + 2) <= inputString.Length) {
              indxOf = inputString.IndexOf(NEW_LINE_CHAR, startIndex + 2);
            }
            if (indxOf > 0) {
              startIndex = indxOf + 1;
              bLineCommentSQL = false;
              idxAfterComments = startIndex;
            }
            else {
              idxAfterComments = inputString.Length;
              break;
            }
            continue;
          }

          // Check whether this is the start of block Comment
          if ((inputString[startIndex] == SLASH_CHAR) &&
            (startIndex + 1 <= inputStringLen) &&
            (inputString[(startIndex + 1)] == ASTERISK_CHAR)) {
            bBlockCommentSQL = true;
          }

          // Anything that is not a comment start ends the skipping; the token scan begins here.
          if (!bBlockCommentSQL) {
            break;
          }

          // Forward the start.. till the end of block comment is there in the string
          int indxOf1 = -1;
          if ((startIndex + 2) <= inputString.Length) {
            indxOf1 = inputString.IndexOf(END_COMMENT_BLOCK_TOKEN, startIndex + 2);
          }
          // An unterminated block comment stops the skipping at its opening slash, so the token
          // returned is "/".
          if (indxOf1 > 0) {
            startIndex = indxOf1 + 2;
            bBlockCommentSQL = false;
            idxAfterComments = startIndex;
          }
          else {
            break;
          }
        }

        string remaningString = string.Empty;
        if (idxAfterComments <= inputString.Length)
          remaningString = inputString.Substring(idxAfterComments);

        //will only parse enough to find out if the given target is matching its required type.
        int remainingStrLen = remaningString.Length;

        // Declare the building string
        StringBuilder tokenBuildingString = new StringBuilder(1024);
        // Only the first token matters: every branch that adds a token also sets
        // bTokenCollectionOver, which ends the loop.
        tokenList = new ArrayList();

        bool bWithinQuotedIdenfiers = false;
        bool bTokenCollectionOver = false;

        // Read the characters till the end of white space
        for (sIdx = 0;
          ((sIdx < remainingStrLen) && (!bTokenCollectionOver)); sIdx++) {
          char curChar = remaningString[sIdx];

          // Check whether we have a whitespace character and
          // we are not withing quoted identifiers
          if (Char.IsPunctuation(curChar) || Char.IsWhiteSpace(curChar)) {
            // Underscore, dollar and pound are treated as identifier characters, so names like
            // ORDER_V1 or A$B stay one token.
            if ((curChar != UNDERSCORE_CHAR) &&
                (curChar != DOLLAR_CHAR) &&
                (curChar != POUND_CHAR) ){
              // A double quote opens a quoted identifier that keeps its quotes and everything
              // inside, including spaces and periods. For example, a quoted "My Proc" comes back
              // as a ten-character token with both quotes. A quote right after unquoted text ends
              // that text as the token instead.
              if (curChar == QUOTE_MARK_CHAR) {
                if ((tokenBuildingString.Length > 0) && !bWithinQuotedIdenfiers) {
                  // Add this substring to the token list
                  tokenList.Add(tokenBuildingString.ToString());

                  // Reset the building string
                  tokenBuildingString.Remove(0, tokenBuildingString.Length);

                  // Start collecting the quoted identifier
                  bTokenCollectionOver = true;
                }
                else {
                  tokenBuildingString.Append(curChar);
                }

                if (!bWithinQuotedIdenfiers) {
                  // We collect only the quoted identifier, no other characters are appended
                  bWithinQuotedIdenfiers = true;
                  continue;
                }
                else {
                  // Finished collecting quoted identifier
                  bWithinQuotedIdenfiers = false;

                  // Add the final bulding string as first token
                  tokenList.Add(tokenBuildingString.ToString());

                  // Reset the building string
                  tokenBuildingString.Remove(0, tokenBuildingString.Length);

                  // Start collecting the quoted identifier
                  bTokenCollectionOver = true;
                  continue;
                }
              }
              else if (!bWithinQuotedIdenfiers) {
                // Punctuation or whitespace after collected text ends the token without taking the
                // separator.
                if (tokenBuildingString.Length > 0) {
                  // Add this substring to the token list
                  tokenList.Add(tokenBuildingString.ToString());

                  // Reset the building string
                  tokenBuildingString.Remove(0, tokenBuildingString.Length);

                  // Start collecting the quoted identifier
                  bTokenCollectionOver = true;
                  continue;
                }
                else {
                  // Add the character to the buiding string
                  tokenBuildingString.Append(curChar);
                  // Punctuation met before any other character becomes a one-character token, so a
                  // period between schema and name is returned on its own and a leading ';' is
                  // returned as ";".
                  tokenList.Add(tokenBuildingString.ToString());
                  // Reset the building string
                  tokenBuildingString.Remove(0, tokenBuildingString.Length);

                  // Start collecting the quoted identifier
                  bTokenCollectionOver = true;
                  continue;
                }
              }
            }
          }

          // Add the character to the buiding string
          tokenBuildingString.Append(curChar);
        }

        // Add the last token in to the Arraylist
        if (!bTokenCollectionOver && tokenBuildingString.Length > 0) {
          // Text that runs to the end of the input without a separator is still returned as the
          // token.
          tokenList.Add(tokenBuildingString.ToString());
        }
      }
      catch (Exception e) {
        // A scanning error is logged, and both outputs then stay zero.
        OracleSVCDbg.WriteLine(e);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
          "OracleUILMethodDoc.RemoveCommentsAtStrtReturnFirstToken", string.Format ("Exception when parsing string: ", InputStringPrm), 0, e);
        tokenList = null; // Removed from OracleSVCOraUtils as part of VS item 927.
      }

      if (null != tokenList) {
        FirstLiteralStart = idxAfterComments;
        if (tokenList.Count > 0) {
          FirstLiteralLen = ((string)tokenList[0]).Length;
        }
        else FirstLiteralLen = 0;
      }
    }

    /// <summary>
    /// A quoted token must match the stored name exactly, case-sensitively, without its quotes. An
    /// unquoted token is upper-cased and compared case-sensitively, so hr matches HR but not a
    /// stored mixed-case Hr.
    /// </summary>
    private bool IsObjectNameMatch(string tokenName, string omoObjectName) {
      int tokenLen = tokenName.Length;

      if ((tokenLen >= 2) && (tokenName[0] == '"') && (tokenName[tokenLen - 1] == '"')) {
        return ((tokenLen - 2) == (omoObjectName ?? string.Empty).Length) &&
          (0 == string.Compare(tokenName, 1, omoObjectName, 0, tokenLen - 2));
      }

      return (0 == string.Compare(tokenName.ToUpper(), omoObjectName));
    }

    /// <summary>
    /// Writes newTextData to the database. A new object is created; an existing one is replaced
    /// only if its modify time in the database still equals the cached one, otherwise the user must
    /// confirm. It returns the database result, or true with bUserCancel when the user declines.
    /// Afterwards it recompiles with debug flags if needed, refreshes the object and re-evaluates
    /// debuggability.
    /// </summary>
    private bool SaveSourceTypeObject(SourceTypeBase omoSrcTypeObj, string newTextData, out ErrorCollection errorCollection, out bool bUserCancel, bool promptForError) {
      errorCollection = null;
      bUserCancel = false;

      bool isCompileDebug = false;
      bool bResult = false;

      try {
        // A trigger whose parent table or view does not exist yet cannot be created, so the save
        // stops here with a message.
        if (TypeOfDatabaseObject.Trigger == omoSrcTypeObj.DatabaseObjectType) {
          bool tmpBresult = CheckTriggerParent(omoSrcTypeObj);
          if (!tmpBresult) return false;
        }

        if (omoSrcTypeObj.State == ObjectState.Transient) {
          omoSrcTypeObj.SourceText = newTextData;
          bResult = omoSrcTypeObj.Create(false, OracleUILConn.AppendSchemaName);
        }
        else {
          // The basic properties are read fresh from the database and compared with the values
          // cached on the object, to detect edits made elsewhere since the last refresh.
          DateTime createdDateTime = default(DateTime), modifyDateTime = default(DateTime);
          Status status = Status.NotAssigned;
          omoSrcTypeObj.GetBasicProperties(ref createdDateTime,
            ref modifyDateTime, ref status);


          // Check whether compiled with debug information
          if ((int)ConnCtx.UILConn.OmoConn.DBVersion >= 90) {
            // Debug compilation state is only read when the connection's DBVersion value is at
            // least 90; otherwise isCompileDebug stays false and no debug recompile follows.
            isCompileDebug = omoSrcTypeObj.IsCompiledWithDebug;
          }
          // Check whether database object exist in database
          if (omoSrcTypeObj.ModifyDateTime == modifyDateTime) {
            bResult = omoSrcTypeObj.CreateOrReplace(false, OracleUILConn.AppendSchemaName);
          }
          else {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
              "OracleUILMethodDoc.SaveSourceTypeObject",
              string.Format("The schema object {0}  has changed since you last refreshed it. Do you want to overwrite the changes in the database", Caption));

            //In the database this method has been modified so prompt user whether to overwrite it to database.
            OracleVSGMsgBoxBtn btn = OracleUILGlobal.VSGPkg.ShowMessageBox(
              OracleUILGlobal.UILContext.MessageBoxTitle,
              String.Format(OracleSVCRes.GetString(OracleRESStr.MsgConfirmOverwrite), Caption),
              0, OracleVSGMsgBoxBtns.OkCancel, OracleVSGMsgBoxBtn.Cancel,
              OracleVSGMsgBoxIcon.Warning);
            if (OracleVSGMsgBoxBtn.Ok == btn) {
              bResult = omoSrcTypeObj.CreateOrReplace(false, OracleUILConn.AppendSchemaName);
            }
            else {
              // Declining the overwrite reports success with a cancel, so OnSave keeps the
              // document dirty and prints the cancelled message.
              bUserCancel = true;
              return true;
            }
          }
        }
      }
      catch (OmoException e) {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
          "OracleUILMethodDoc.SaveSourceTypeObj",
          string.Format("Exception when saving changes to database object: {0}.{1}", omoSrcTypeObj.OwnerSchemaName, omoSrcTypeObj.Name),
          0, e);

        // Defect 14002647 - If the type changes to having methods or adding Quotes then recreate and replace missing parts.
        if ((TypeOfDatabaseObject.ObjectType == omoSrcTypeObj.DatabaseObjectType) ||
          (TypeOfDatabaseObject.CollectionType == omoSrcTypeObj.DatabaseObjectType)) {
          // For object and collection types, this error code refreshes the object before the
          // exception is handled further.
          if (e.ErrorCode == 2303) {
            omoSrcTypeObj.Refresh();
          }
        }

        // Check if the OMO got an OMO error and the error code is 12510
        if (e.ErrorCode != OracleOmoErrors.OBJECT_DELETED) {
          // Only the object-deleted error is handled here; any other object-model error goes back
          // to OnSave.
          throw e;
        }

        // If promptForError is false only this exception will come (i.e, prompt for creating the object)
        bResult = PromptErrorAndRecreateObject(ref omoSrcTypeObj, out bUserCancel);
        // The recreate path may have replaced omoSrcTypeObj through ref. A cancel returns at once,
        // before any refresh.
        if (bUserCancel) return bResult;
      }

      // Find which methods were removed/added and update the method nodes
      if (TypeOfDatabaseObject.CollectionType == omoSrcTypeObj.DatabaseObjectType) {

        // A save can change a collection type into an object type. When the schema returns an
        // object type for it, the document switches to that object and rebuilds its kind, strings,
        // caption and id so later lookups use the new type.
        ObjectType newOmoObjType = this.ConnCtx.OmoSchema.CheckIfObjectExistsInDBAndFetch(
                                 (omoSrcTypeObj as CollectionType));

        if (null != newOmoObjType) {
          string oldId = this.Id;
          RemoveOldNode(ConnCtx, this, omoSrcTypeObj, bResult);
          omoSrcTypeObj = newOmoObjType;
          m_omoObject = newOmoObjType;
          InitializeDefaultStrings();
          UpdateCaption();
          UpdateId();
        }

      }
      else if (TypeOfDatabaseObject.ObjectType ==
        omoSrcTypeObj.DatabaseObjectType) {
        // The reverse case: an object type redefined as a collection type is swapped the same way.
        CollectionType newOmoCollType = this.ConnCtx.OmoSchema.CheckIfCollectionTypeExistsInDBAndFetch(
                                (omoSrcTypeObj as ObjectType));

        if (null != newOmoCollType) {
          string oldId = this.Id;
          RemoveOldNode(ConnCtx, this, omoSrcTypeObj, bResult);
          omoSrcTypeObj = newOmoCollType;
          m_omoObject = newOmoCollType;
          InitializeDefaultStrings();
          UpdateCaption();
          UpdateId();
        }
      }


      // Errors are read from whichever object is current after the swaps above.
      if (!bResult) {
        errorCollection = omoSrcTypeObj.Errors;
      }

      // An object that was compiled with debug information before the replace is compiled again
      // with debug flags.
      if (isCompileDebug) {
        omoSrcTypeObj.Compile(s_plsqlCompilerDebug, OracleUILConn.AppendSchemaName);
      }

      // Refreshed after every path, so cached modify times match the database for the next save.
      omoSrcTypeObj.Refresh();
      this.UpdateCanDebugProgram(true);

      // After the first successful pass, the document no longer counts as new on create.
      if (this.MarkDirtyOnCreate) this.MarkDirtyOnCreate = false;
      return bResult;
    }

    /// <summary>
    /// Returns false, after output, log and a warning box, when the trigger's parent table or view
    /// cannot be fetched or is only transient. A trigger without a parent passes.
    /// </summary>
    private bool CheckTriggerParent(SourceTypeBase omoTriggerObj) {
      OmoObject parent = omoTriggerObj.Parent;

      bool bCreateTrigger = false;
      if (null != parent) {
        if (parent.DatabaseObjectType == TypeOfDatabaseObject.Table ||
          parent.DatabaseObjectType == TypeOfDatabaseObject.AdvTable ||
          parent.DatabaseObjectType == TypeOfDatabaseObject.IndexOrganizedTable) {

          TableBase table = ConnCtx.GetTable(parent.Name, parent.OwnerSchemaName);
          if (null == table || table.State == ObjectState.Transient)
            bCreateTrigger = true;
        }
        else {
          ViewBase view = ConnCtx.GetView(parent.Name, parent.OwnerSchemaName);
          if (null == view || view.State == ObjectState.Transient)
            bCreateTrigger = true;
        }
      }

      if (bCreateTrigger) {
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
          string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
          String.Format(OracleSVCRes.GetString(OracleRESStr.MsgCannotCreateTrigger),
          omoTriggerObj.Parent.OwnerSchemaName + "." + omoTriggerObj.Parent.Name));

        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUILMethodDoc.CheckTriggerParent",
          String.Format("Error when creating trigger in the database. Table {0} does not exist, cannot create trigger on this table.",
          omoTriggerObj.Parent.OwnerSchemaName + "." + omoTriggerObj.Parent.Name));

        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
          String.Format(OracleSVCRes.GetString(OracleRESStr.MsgCannotCreateTrigger),
          omoTriggerObj.Parent.OwnerSchemaName + "." + omoTriggerObj.Parent.Name), 0,
          OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);

        return false;
      }

      return true;
    }

    private void UpdateNodeInfo(OracleUILNodeBase uilNode, bool bResult) {
    }

    private static string[] UpdateNodePath(OmoObject omoObject,
      OracleUILConnCtx connCtx) {
      // No longer used.
      string[] updatedNodePath = null;
      return updatedNodePath;
    }

    /// <summary>
    /// Cached flag maintained by UpdateCanDebugProgram; true only for valid procedures and
    /// functions while the debugger is idle.
    /// </summary>
    internal bool CanDebugProgram {
      get {
        return m_canDebugProgram;
      }
    }

    internal void StepInto() {
      this.ProgramDebug(OracleVSGDirectDebugMode.StepInto);
    }

    internal void RunDebug() {
      this.ProgramDebug(OracleVSGDirectDebugMode.RunDebug);
    }

    /// <summary>
    /// Starts a direct debug session on this procedure or function after synchronizing and offering
    /// to save and debug-compile. Other object types return without doing anything. Errors are
    /// logged and not rethrown.
    /// </summary>
    internal void ProgramDebug(OracleVSGDirectDebugMode directDebugMode) {
      try {

        // Defect 12704179 - Starting a debug session while another is in progress may cause an incorrectly invalid call model.
        if (!m_canDebugProgram || OracleUILGlobal.VSGPkg.IsDebuggerRunning) {
          // Starting a session is refused while one is running or when the object cannot be
          // debugged.
          return;
        }

        if (!SynchronizeDocumentWindow()) return;

        // A false result means a save failed or the user cancelled the debug-compile prompt, so no
        // session starts.
        if (PromptForSaveDuringDebug(this.m_omoObject, this.ConnCtx)) {
          OracleVSGDebugType debugType;

          if (TypeOfDatabaseObject.StoredProcedure == m_omoObject.DatabaseObjectType) {
            debugType = OracleVSGDebugType.ProcedureType;
          }
          else if (TypeOfDatabaseObject.Function == m_omoObject.DatabaseObjectType) {
            debugType = OracleVSGDebugType.FunctionType;
          }
          else return;

          // The debugger is given the connection id, context, debug type, mode, and the owner
          // schema and name of the object.
          OracleProviderInterfaceUtilities.StartDebuggerForDirDbg(ConnCtx.UILConn.Id, ConnCtx, debugType, directDebugMode,
            m_omoObject.OwnerSchemaName, m_omoObject.Name);
        }
      }
      catch (Exception e) {
        OracleSVCDbg.WriteLine(e);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
          "OracleUILMethodDoc.ProgramDebug",
          string.Format("Exception when trying to do direct database debugging on database object: {0}.{1}", m_omoObject.OwnerSchemaName, m_omoObject.Name),
          0, e);
      }
    }

    /// <summary>
    /// Recomputes m_canDebugProgram. It is true only when the debugger is not running and the
    /// object is a procedure or function whose Status is not Invalid. The event is raised only when
    /// the value changes and fireEvents is true, and handler exceptions are logged and swallowed.
    /// </summary>
    private void UpdateCanDebugProgram(bool fireEvents) {
      if (IsDisposed) {
        return;
      }

      bool canDebugProgram = false;

      if (!OracleUILGlobal.VSGPkg.IsDebuggerRunning) {
        switch (m_omoObjectType) {
          case OracleUILObjectType.StoredProcedure:
            canDebugProgram = (((StoredProcedure)m_omoObject).Status != Status.Invalid);
            break;
          case OracleUILObjectType.Function:
            canDebugProgram = (((Function)m_omoObject).Status != Status.Invalid);
            break;
          default:
            break;
        }
      }

      if (m_canDebugProgram != canDebugProgram) {
        m_canDebugProgram = canDebugProgram;
        if (fireEvents && null != this.CanDebugProgramChanged) {
          try {
            this.CanDebugProgramChanged(this, new EventArgs());
          }
          catch (Exception e) {
            OracleSVCDbg.WriteLine(e);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
              "OracleUILMethodDoc.UpdateCanDebugProgram",
              string.Format("Exception when checking if direct database debugging can be started on database object: {0}.{1}", m_omoObject.OwnerSchemaName, m_omoObject.Name),
              0, e);
          }
        }
      }
    }

    /// <summary>
    /// Any start or stop of the debugger can flip debuggability, so the flag is recomputed with
    /// events.
    /// </summary>
    private void OnVSGPkgIsDebuggerRunningChanged(object sender, EventArgs e) {
      this.UpdateCanDebugProgram(true);
    }

    #region CompileDebug
    /// <summary>
    /// Picks the compiler flags, then compiles. When the matching user settings are enabled, a
    /// clone of the saved flags is used so the shared settings are not changed. Otherwise new flags
    /// carry only the Debug value. Example: bCompileDebug true with debug settings disabled gives
    /// fresh flags with Debug true.
    /// </summary>
    internal static void OnCompileDebug(OracleUILConnCtx connCtx,
         OmoObject omoObject,
         bool bCompileDebug,
         OracleUILMethodDoc uilMethodDoc) {

      PLSQLCompilerFlags plsqlCompilerFlags;
      if (bCompileDebug == false &&  OracleUILGlobal.PLSQLCompileParameters.UseCompileSettings) {
        plsqlCompilerFlags = (PLSQLCompilerFlags)
                           OracleUILGlobal.PLSQLCompileParameters.CompilerFlags.Clone();
      }
      else if(bCompileDebug == true && OracleUILGlobal.PLSQLCompileDebugParameters.UseCompileSettings) {
        plsqlCompilerFlags = (PLSQLCompilerFlags)
                           OracleUILGlobal.PLSQLCompileDebugParameters.CompilerFlags.Clone();
      }
      else {
        plsqlCompilerFlags = new PLSQLCompilerFlags();
        plsqlCompilerFlags.Debug = bCompileDebug;
      }
      OnCompileDebug(connCtx,
        omoObject,
        plsqlCompilerFlags,
				uilMethodDoc);
      
    }

    /// <summary>
    /// Compiles omoObject, saving the open document first if needed, then reports success or shows
    /// the errors, opening the window when no document was given. uilMethodDoc may be null; the
    /// open document is then looked up by id, and the compile is treated as launched from a tree
    /// node.
    /// </summary>
    internal static void OnCompileDebug(OracleUILConnCtx connCtx,
     OmoObject omoObject,
     PLSQLCompilerFlags plsqlCompilerFlags,
     OracleUILMethodDoc uilMethodDoc) {

      bool bSaveMarkedDirty = false;

      // Compiling is refused with a warning while the debugger runs.
      if (OracleUILGlobal.VSGPkg.IsDebuggerRunning) {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
          "OracleUILMethodDoc.OnCompileDebug", 
          String.Format("Error when processing compile debug for database object {0}.{1}. This operation is not supported while debugging.",
                        omoObject.OwnerSchemaName,
                        omoObject.Name));

        OracleVSGMsgBoxBtn btn = OracleUILGlobal.VSGPkg.ShowMessageBox(
          OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
          OracleSVCRes.GetString(OracleRESStr.MsgCmdNotSupportedDebugging), 0,
          OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
          OracleVSGMsgBoxIcon.Warning);

        return;
      }

      OracleUIVMethodDoc uivMethodDoc = null; 
      string docId = null;
      try {
        ErrorCollection errorCollection = null;

        // Defect 14005655 - set error to report compile failure but syntax error is found on valid source code
        OracleUILHelper.ClearTaskList();

        // Expected that this is called for database objects that exist.
        if (!omoObject.IsInitialized && 
          omoObject.State == ObjectState.Persistent) {
          // A persistent object must be loaded before it can be saved or compiled.
          omoObject.Initialize();
        }

        // Only this path sets docId, which is reused below to find the window after a launch.
        if (null == uilMethodDoc) {
          // Launch sets focus.
          docId = GetDocId(connCtx.UILConn, omoObject);
          uilMethodDoc = (OracleUILMethodDoc)OracleUILGlobal.GetDoc(docId);
          
          bSaveMarkedDirty = true;
        }

        // An open document is synchronized first; if that fails, the compile is abandoned.
        if (null != uilMethodDoc) {
          if (!uilMethodDoc.SynchronizeDocumentWindow())
            return;
        }

        bool bCompileError = false;

        bool bResult = CompilePLSQLProgram(connCtx, omoObject, plsqlCompilerFlags,uilMethodDoc,
          bSaveMarkedDirty, out errorCollection, out bCompileError);
        // On success the document is marked clean, because its text is now in the database.
        if (bResult) {
          if (null != uilMethodDoc) {
            uilMethodDoc.IsDirty = false;
          }

          if (bCompileError == false)
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(
              OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));

          OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
        }
        else if(!bResult && bCompileError==false){
          // On a compile failure with no document, the window is launched so the errors can be
          // shown in its task list, and the document is then looked up again because launching can
          // fail.
          if (null == uilMethodDoc) {
            OracleUILMethodDoc.LaunchDocWindow(omoObject, connCtx, null, false, false);
            // Get focus back.
            uilMethodDoc = (OracleUILMethodDoc)OracleUILGlobal.GetDoc(docId);
          }

          // Launching the doc could have failed.
          if (null != uilMethodDoc) {
            uilMethodDoc.IsDirty = false;

            IList docViews = uilMethodDoc.GetDocViews(typeof(OracleUIVMethodDoc));
            if (docViews.Count > 0) {
              uivMethodDoc = (OracleUIVMethodDoc)docViews[0];
            }
          }

          if (null != uivMethodDoc) {
            DisplayError(uivMethodDoc, errorCollection);
          }
          else {
            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
          }
        }

        // Cache the OmoObject.
        if (null != uilMethodDoc) {
          // The document's object may have been replaced during the save, so later checks use that
          // one.
          omoObject = uilMethodDoc.m_omoObject;
        }

        if (bResult && (omoObject.State == ObjectState.Persistent) && 
           null != uilMethodDoc) {
          uilMethodDoc.UpdateCanDebugProgram(true);
        }
      }
      catch (Exception e) {
        OracleSVCDbg.WriteLine(e);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
          "OracleUILMethodDoc.OnCompileDebug", 
          string.Format("Exception when trying to do compile debug on database object: {0}.{1}", omoObject.OwnerSchemaName, omoObject.Name),
          0, e);

        // Defect 13430821 - reports on compile error and skips this writing to output window and launch display message box.
        // Rethrowing the exception is expected to be caught and reported by ODT in the exception dialog.
        if ((e is OmoException && (((OmoException)e).ErrorCode == -1451 || ((OmoException)e).ErrorCode == 4043)) || e is InvalidOperationException) {
          // For these error codes and for InvalidOperationException, the failure is written to the
          // output window and rethrown for the caller's exception dialog. Other errors are
          // reported here with a message box.
          OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(e.Message);
          OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
          OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));
          throw e;
        }
        else
        {
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(e.Message);
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
          OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));
        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
          e.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
          OracleVSGMsgBoxIcon.Warning);
        OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
        }

      }
    }
    #endregion

    /// <summary>
    /// Saves a dirty or deleted object through its document, then compiles. skipErrors is set when
    /// the save stopped without reaching the database, so the caller shows no compile errors. It
    /// returns the compile result; errorCollection holds the object's errors on failure.
    /// </summary>
    private static bool CompilePLSQLProgram(OracleUILConnCtx connCtx,
      OmoObject omoObject, PLSQLCompilerFlags plsqlCompilerFlags, OracleUILMethodDoc uilMethodDoc,
      bool launchedFromNode, out ErrorCollection errorCollection, out bool skipErrors) {

      errorCollection = null;
      skipErrors = false;
      bool bResult = false;

      if (uilMethodDoc != null) {
        try {
          // A deleted object is saved even when the document is clean, so OnSave can offer to
          // recreate it.
          if (uilMethodDoc.IsDirty || OracleUILHelper.IsObjectDeleted(omoObject)) {
            uilMethodDoc.OnSave(
              new OracleUILDocDataSaveArgs(OracleUILDocDataSaveType.Save),
              out bResult, true);
            // OnSave clears IsDirty when the database rejected the source, so a failed save that
            // left the document dirty stopped before the database was asked or threw an exception.
            if (!bResult && uilMethodDoc.IsDirty) {
              skipErrors = true; // show a message box to the user.
              return bResult;
            }
          }
        }
        catch (OmoException e) {
          // An object-model exception during the save is logged as a warning and the save is tried
          // once more; if that also fails, compiling stops.
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.WARNING,
            "OracleUILMethodDoc.CompilePLSQLProgram",
            String.Format("Exception when saving changes to database from PL/SQL editor window {0}. Schema Object not in database", uilMethodDoc.Caption),
            0, e);
          uilMethodDoc.OnSave(new OracleUILDocDataSaveArgs(OracleUILDocDataSaveType.Save),
            out bResult, true);
          // Save failed or was cancelled return.
          if(!bResult) {
            return bResult;
          }
        }
        catch (Exception e) {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
            "OracleUILMethodDoc.CompilePLSQLProgram", 
            String.Format("Exception when trying to compile database object: {0}.{1}", omoObject.OwnerSchemaName, omoObject.Name),
            0, e);
          OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
                OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
          OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(e.Message);
          OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();

          if (OracleUILGlobal.UILContext.CanPrompt) {
            OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
              String.Format(OracleSVCRes.GetString(OracleRESStr.MsgCompilingError),
              uilMethodDoc.Caption) + "\n" + e.Message, 0,
              OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
          }
          return false;
        }
      }

      // At this point we have either called Save with success 
      // or the node was launched rather than the document.


      if (!launchedFromNode && null != uilMethodDoc) {
        // From a document window, the document's object is compiled, since the save may have
        // swapped it for a new instance.
        omoObject = uilMethodDoc.m_omoObject;
      }

      OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(
        String.Format(OracleSVCRes.GetString(
        plsqlCompilerFlags.Debug == true ? OracleRESStr.MsgCompilingDebug : OracleRESStr.MsgCompiling),
        omoObject.OwnerSchemaName + "." + omoObject.Name));

      // The compile debug flag is the only necessary compiler flag
      // here but using the standard utility ensures consistent 
      // response to other use cases if later added based on external input.

      if (omoObject is SourceTypeBase) {
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
          ((SourceTypeBase)omoObject).GetCompileSQL(plsqlCompilerFlags, OracleUILConn.AppendSchemaName));
        // The SQL is written to the output window before the compile runs, so the statement is
        // visible even when compiling fails.
        bResult = ((SourceTypeBase)omoObject).Compile(plsqlCompilerFlags, OracleUILConn.AppendSchemaName);
      }

      if (!bResult && (omoObject is SourceTypeBase)) {
        errorCollection = ((SourceTypeBase)omoObject).Errors;
      }

      // After the compile the object is refreshed. A package's body or a type's body is loaded if
      // not already, so the tree reflects status changes caused by recompiling the spec.
      if (omoObject.State == ObjectState.Persistent) {
        if (!omoObject.IsInitialized) {
            omoObject.Initialize();
        }

        omoObject.Refresh();

        if (omoObject is Package) {
          Package package = (Package)omoObject;
          PackageBody existingPackageBody = connCtx.GetPackageBody(package.Name,
            package.OwnerSchemaName);
          if ((null != existingPackageBody) &&
            existingPackageBody.State == ObjectState.Persistent &&
            !existingPackageBody.IsInitialized) {
            existingPackageBody.Initialize();
          }
        }
        
        if (omoObject is ObjectType) {
          ObjectType type = (ObjectType)omoObject;
          ObjectTypeBody existingObjectTypeBody = connCtx.GetObjectTypeBody(type.Name,
          type.OwnerSchemaName);
          if ((null != existingObjectTypeBody) &&
            existingObjectTypeBody.State == ObjectState.Persistent &&
            !existingObjectTypeBody.IsInitialized) {
            existingObjectTypeBody.Initialize();
          }
        }
      }

      // Compiled is raised only for compiles started from the document, and handler exceptions are
      // logged, not thrown.
      if (!launchedFromNode && null != uilMethodDoc && null != uilMethodDoc.Compiled) {
        try {
          uilMethodDoc.Compiled(uilMethodDoc,
            new OracleUILDocDataEventArgs(uilMethodDoc));
        }
        catch (Exception e) {
          OracleSVCDbg.Assert(false, "Exception during Compiled.");
          OracleSVCDbg.WriteLine(e);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
            "OracleUILMethodDoc.CompilePLSQLProgram", string.Format("Exception during Compiled event for database object: {0}.{1}", omoObject.OwnerSchemaName, omoObject.Name),
            0, e);
        }
      }
      return bResult;
    }

    /// <summary>
    /// Save entry point used by the document framework. It passes false for promptForError and
    /// returns the private overload's result.
    /// </summary>
    public override bool OnSave(OracleUILDocDataSaveArgs args) {
      bool bResult = false;
      OnSave(args, out bResult, false);
      return bResult;
    }

    /// <summary>
    /// Offers to recreate an object that was dropped from the database, using the text in
    /// m_newTextData. On OK, a new object of the same type is created and becomes the document's
    /// object, and Initialize rebuilds the names, id and caption. On Cancel it returns true with
    /// bUserCancel set; unsupported types return false.
    /// </summary>
    private bool PromptErrorAndRecreateObject(ref SourceTypeBase omoObject, out bool bUserCancel) {
      bUserCancel = false;
      bool bResult = false;

      OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
      OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
        String.Format(OracleSVCRes.GetString(OracleRESStr.MsgConfirmSaveNotExist),
        m_methodName));

      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
        "OracleUILMethodDoc.PromptErrorAndRecreateObject",
        string.Format("The schema object {0} no longer exists. Would you like to recreate the schema object ?", m_methodName));

      OracleVSGMsgBoxBtn btn =  OracleUILGlobal.VSGPkg.ShowMessageBox(
        OracleUILGlobal.UILContext.MessageBoxTitle,
        String.Format(OracleSVCRes.GetString(OracleRESStr.MsgConfirmSaveNotExist),
        m_methodName),
        0, OracleVSGMsgBoxBtns.OkCancel, OracleVSGMsgBoxBtn.Cancel, OracleVSGMsgBoxIcon.NoIcon);
      if (OracleVSGMsgBoxBtn.Ok == btn) {
        SourceTypeBase newOmoObject = null;
        // A trigger is recreated under its old parent table or view. All other supported types are
        // created in the connection's schema.
        switch (omoObject.DatabaseObjectType) {
          case TypeOfDatabaseObject.Function:
            newOmoObject = new Function(this.ConnCtx.OmoSchema);
            break;
          case TypeOfDatabaseObject.StoredProcedure:
            newOmoObject = new StoredProcedure(this.ConnCtx.OmoSchema);
            break;
          case TypeOfDatabaseObject.Package:
            newOmoObject = new Package(this.ConnCtx.OmoSchema);
            break;
          case TypeOfDatabaseObject.PackageBody:
            newOmoObject = new PackageBody(this.ConnCtx.OmoSchema);
            break;
          case TypeOfDatabaseObject.Trigger:
            newOmoObject = new DMLTrigger((TableViewBase)omoObject.Parent);
            break;
          case TypeOfDatabaseObject.ObjectTypeBody:
            newOmoObject = new ObjectTypeBody(this.ConnCtx.OmoSchema);
            break;
          case TypeOfDatabaseObject.ObjectType:
            newOmoObject = new ObjectType(this.ConnCtx.OmoSchema);
            break;
          case TypeOfDatabaseObject.CollectionType:
            newOmoObject = new CollectionType(this.ConnCtx.OmoSchema);
            break;
          default:
            return false;
        }

        newOmoObject.SourceText = m_newTextData;

        // Always prompted for new object creation so quote the name to create a case sensitive name.
        newOmoObject.Name = Utils.AddQuotes(m_omoObjectName);
        bResult = newOmoObject.Create(false, OracleUILConn.AppendSchemaName);

        // Replaced through ref as well, so the caller's later steps work on the new object.
        m_omoObject = newOmoObject;
        omoObject = newOmoObject;
        Initialize();

        return bResult;
      }
      else {
        bUserCancel = true;
      }

      return true;
    }

    /// <summary>
    /// Errors always go to the output window. The task list is used only when both a view and an
    /// error collection exist.
    /// </summary>
    private static void DisplayError(OracleUIVMethodDoc uivMethodDoc, ErrorCollection errorCollection) {
      // Defect 14041294 - Some errors are not displayed unless outputing all to the window and the first listed error is displayed on the status bar.
      OracleUILHelper.DisplayErrorsInOutputWindow(errorCollection);

      if ((null != errorCollection) && (null != uivMethodDoc)) {
        OracleUILHelper.DisplayErrorsInTaskList(uivMethodDoc, errorCollection);
      }
    }

    private static void RemoveOldAddNewNode(OracleUILConnCtx connCtx, OracleUILMethodDoc uilMethodDoc, OmoObject omoObject, bool bResult) {
      // No longer used
    }

    private static void RemoveOldNode(OracleUILConnCtx connCtx, OracleUILMethodDoc uilMethodDoc, OmoObject omoOldObject, bool bResult) {
    }

    /// <summary>
    /// Before debugging, saves and debug-compiles dirty open windows for the object and, for a
    /// package method, for its spec and body. It then offers to debug-compile the object if it
    /// lacks debug information. It returns false when a save failed or the user chose Cancel.
    /// </summary>
    internal static bool PromptForSaveDuringDebug(OmoObject objToWorkOn, OracleUILConnCtx connCTX) {
      IList documentViewColl = null;
      OracleUILMethodDoc uilDoc = null;
      bool saveResult = true;
      SourceTypeBase newSourceType = null;

      Microsoft.VisualStudio.Shell.Interop.__VSRDTSAVEOPTIONS saveOptions =
        Microsoft.VisualStudio.Shell.Interop.__VSRDTSAVEOPTIONS.RDTSAVEOPT_PromptSave;

      // Procedures and functions save only their own window, and only when it is open, has a view,
      // and is dirty.
      switch (objToWorkOn.DatabaseObjectType) {
        case TypeOfDatabaseObject.StoredProcedure:
        case TypeOfDatabaseObject.Function:
          uilDoc = (OracleUILMethodDoc)OracleUILGlobal.GetDoc(
              GetDocId(connCTX.UILConn, objToWorkOn));
          if (uilDoc != null)
            documentViewColl = uilDoc.GetDocViews(typeof(OracleUIVMethodDoc));

          if ((documentViewColl != null) && (documentViewColl.Count > 0) && (uilDoc != null)
            && uilDoc.IsDirty && (uilDoc.VSGDocData != null)) {
            saveResult = uilDoc.VSGDocData.Save(saveOptions);

            if (saveResult) {
              OnCompileDebug(connCTX,
                  objToWorkOn, true, uilDoc);
            }
          }

          newSourceType = objToWorkOn as SourceTypeBase;
          break;

        // For a package method, the spec window is handled first, then the body window, and the
        // body is what gets checked for debug information.
        case TypeOfDatabaseObject.PackageMethod:
          uilDoc = (OracleUILMethodDoc)OracleUILGlobal.GetDoc(
              GetDocId(connCTX.UILConn, objToWorkOn.Parent));
          if (uilDoc != null)
            documentViewColl = uilDoc.GetDocViews(typeof(OracleUIVMethodDoc));

          if ((documentViewColl != null) && (documentViewColl.Count > 0) && (uilDoc != null)
            && uilDoc.IsDirty && (uilDoc.VSGDocData != null)) {
            saveResult = uilDoc.VSGDocData.Save(saveOptions);

            if (saveResult) {
              OnCompileDebug(connCTX,
                  objToWorkOn.Parent, true, uilDoc);
            }
          }

          PackageBody omoPkgBody = connCTX.GetPackageBody(objToWorkOn.Parent.Name,
            objToWorkOn.Parent.OwnerSchemaName);

          if (saveResult && null != omoPkgBody) {
            uilDoc = (OracleUILMethodDoc)OracleUILGlobal.GetDoc(
                GetDocId(connCTX.UILConn, omoPkgBody));
            if (uilDoc != null)
              documentViewColl = uilDoc.GetDocViews(typeof(OracleUIVMethodDoc));
            else documentViewColl = null;

            // A body document that exists but has no view ends the method with true, skipping the
            // debug-information prompt.
            if ((documentViewColl != null) && (documentViewColl.Count <= 0)) {
              return true;
            }

            if ((uilDoc != null) && uilDoc.IsDirty && (uilDoc.VSGDocData != null)) {
              saveResult = uilDoc.VSGDocData.Save(saveOptions);

              if (saveResult) {
                OnCompileDebug(connCTX,
                    omoPkgBody, true, uilDoc);
              }
            }
          }

          // When the package has no body, newSourceType is null and no debug prompt follows.
          newSourceType = omoPkgBody;
          break;

        case TypeOfDatabaseObject.CollectionType:
        case TypeOfDatabaseObject.ObjectType:
        case TypeOfDatabaseObject.ObjectTypeBody:
          uilDoc = (OracleUILMethodDoc)OracleUILGlobal.GetDoc(
              GetDocId(connCTX.UILConn, objToWorkOn));

          if (null != uilDoc) {
            documentViewColl = uilDoc.GetDocViews(typeof(OracleUIVMethodDoc));
            if ((documentViewColl != null) && (documentViewColl.Count > 0) && (uilDoc != null)
              && uilDoc.IsDirty && (uilDoc.VSGDocData != null)) {
              saveResult = uilDoc.VSGDocData.Save(saveOptions);

              if (saveResult) {
                OnCompileDebug(connCTX,
                    objToWorkOn, true, uilDoc);
              }
            }
          }

          newSourceType = objToWorkOn as SourceTypeBase;
          break;
        default:
          break;
      }

      // If the object is not compiled with debug information, Yes compiles it with debug and
      // continues, No continues without it, and Cancel or Abort stops with false.
      if ((null != newSourceType) && saveResult && !newSourceType.IsCompiledWithDebug) {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
          "OracleUILMethodDoc.PromptForSaveDuringDebug", 
          string.Format("Schema Object {0}.{1} is not compiled with debug information. Do you want to compile it with debug information before continuing?", newSourceType.OwnerSchemaName, newSourceType.Name));
        
        OracleVSGMsgBoxBtn btn = OracleUILGlobal.VSGPkg.ShowMessageBox(
          OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
          String.Format(OracleSVCRes.GetString(OracleRESStr.MsgPLSQLNoDebugCompile),
          String.Format("{0}.{1}", newSourceType.OwnerSchemaName, newSourceType.Name)), 0,
          OracleVSGMsgBoxBtns.YesNoCancel, OracleVSGMsgBoxBtn.No,
          OracleVSGMsgBoxIcon.NoIcon);
        switch (btn.DialogResult) {
          case DialogResult.Cancel:
          case DialogResult.Abort:
            saveResult = false;
            break;
          case DialogResult.Yes:
            OnCompileDebug(connCTX,
                newSourceType, true, uilDoc);
            break;
        }
      }

      return saveResult;
    }

    /// <summary>
    /// Called with a moniker while debugging. It refreshes the open document, or the cached object
    /// when no document is open, if the database copy changed. With checkDirty, a dirty open window
    /// is only reported and left untouched. It returns whether the open document was dirty.
    /// </summary>
    internal static bool RefreshDocIfNeeded(bool checkDirty,
      bool refreshWindow, string monikerName) {
      string methodName = "OracleUILMethodDoc.RefreshDocIfNeeded";

      bool needsToSave = false;
      OracleUILConnCtx connCtx = null;
      // The moniker must start with the provider name; that prefix is cut off so the rest has the
      // id form ParseId expects.
      monikerName = monikerName.Substring(OraclePackage.OracleProviderName.Length);
      SourceTypeBase uilObj = GetOmoObjectFromID(monikerName, out connCtx);

      if ((null == uilObj) || (null == connCtx)) {
        return false;
      }

      OracleUILMethodDoc methodDoc = GetUILMethodDoc(false, uilObj, connCtx);

      try {
        if (null != methodDoc) {
          // Save the dirty flag for the docview
          needsToSave = methodDoc.IsDirty;

          // A dirty window is never refreshed when checkDirty is true, so unsaved edits are not
          // lost.
          IList docViews = methodDoc.GetDocViews(typeof(OracleUIVMethodDoc));

          // Check whether the docview is open and document is in dirty state
          if (docViews.Count > 0 && methodDoc.IsDirty) {
            // Check if this function is called to just check
            if (checkDirty) {
              OracleUILGlobal.WriteToVsActivityLog(
                OracleVSTraceMsgType.INFO, methodName,
              string.Format("PL/SQL Editor window with caption {0} has been modified so you may want to save the changes.", methodDoc.Caption));

              OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.
                GetString(OracleRESStr.ExplorerWindow),
                String.Format(OracleSVCRes.GetString(
                OracleRESStr.MsgDocWindowDirtyDebugging), methodDoc.Caption), 0,
                OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                OracleVSGMsgBoxIcon.NoIcon);

              refreshWindow = false;
            }
          }
        }

        if (refreshWindow) {
          // Refresh the infromation for this document window
          if (null != methodDoc) {
            // The document's own refresh compares modify times and reloads the buffer itself.
            OracleUILDocDataRefreshEventArgs refreshArgs = methodDoc.Refresh(refreshWindow);
            if (refreshArgs.WasFatalError) {
              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                String.Format("Error when trying to refresh the PL/SQL editor window: {0}", methodDoc.Caption));

              return needsToSave;
            }
          }
          else {
            // With no document open, only the cached object is compared against the database and
            // refreshed, after the user is told.
            if (!uilObj.IsInitialized) uilObj.Initialize();

            DateTime createdDateTime = default(DateTime);
            DateTime modifyDateTime = default(DateTime);
            Status status = default(Status);
            uilObj.GetBasicProperties(ref createdDateTime,
              ref modifyDateTime, ref status);

            if (modifyDateTime != ((SourceTypeBase)uilObj).ModifyDateTime) {
              string objNameType;
              string docType;
              switch (uilObj.DatabaseObjectType) {
                case TypeOfDatabaseObject.StoredProcedure:
                  objNameType = OracleSVCRes.GetString(OracleRESStr.NodeTypeProc);
                  docType = SProcTypeId;
                  break;
                case TypeOfDatabaseObject.Function:
                  objNameType = OracleSVCRes.GetString(OracleRESStr.NodeTypeFunc);
                  docType = FuncTypeId;
                  break;
                case TypeOfDatabaseObject.Package:
                  objNameType = OracleSVCRes.GetString(OracleRESStr.NodeTypePkg);
                  docType = PkgTypeId;
                  break;
                case TypeOfDatabaseObject.PackageBody:
                  objNameType = OracleSVCRes.GetString(OracleRESStr.NodeTypePkgBody);
                  docType = PkgBodyTypeId;
                  break;
                case TypeOfDatabaseObject.Trigger:
                  objNameType = OracleSVCRes.GetString(OracleRESStr.NodeTypeTrig);
                  docType = TrigTypeId;
                  break;
                case TypeOfDatabaseObject.ObjectType:
                  objNameType = OracleSVCRes.GetString(OracleRESStr.NodeTypeObjectType);
                  docType = ObjTypeTypeId;
                  break;
                case TypeOfDatabaseObject.ObjectTypeBody:
                  objNameType = OracleSVCRes.GetString(OracleRESStr.NodeTypeObjectTypeBody);
                  docType = ObjTypeBodyTypeId;
                  break;
                case TypeOfDatabaseObject.CollectionType:
                  objNameType = OracleSVCRes.GetString(OracleRESStr.NodeTypeCollectionType);
                  docType = CollTypeTypeId;
                  break;
                default:
                  return false;
              }
              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                methodName,
                String.Format("{0} {1} has been modified and it will be refreshed with the contents in the database.",
                docType, uilObj.OwnerSchemaName + "." + uilObj.Name));

              OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.
                GetString(OracleRESStr.ExplorerWindow),
                String.Format(OracleSVCRes.GetString(
                OracleRESStr.MsgDocWindowRefreshDebugging),
                objNameType, uilObj.OwnerSchemaName + "." + uilObj.Name),
                0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                OracleVSGMsgBoxIcon.NoIcon);

              // Refreshing brings the cached object's source and modify time up to date, so the
              // next open or compare sees the database state.
              uilObj.Refresh();
            }
          }
        }
      }
      catch (OmoException e) {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
          methodName, 
          String.Format("Exception when trying to refresh the PL/SQL editor window: {0}", methodDoc.Caption), 0, e);
        throw e;
      }
      return needsToSave;
    }

    /// <summary>
    /// Turns a document id back into a source object and a connection context. It returns null when
    /// the id does not parse, the connection is unknown, the debug host refuses access, the type is
    /// unknown, or a trigger's parent is not a table or view. connCtx may be set even when null is
    /// returned.
    /// </summary>
    public static SourceTypeBase GetOmoObjectFromID(string monikerName,  out OracleUILConnCtx connCtx) {
      connCtx = null;

      string connId;
      string docType;
      string objectSchema;
      string objectName;

      if (!ParseId(monikerName, out connId, out docType, out objectSchema, out objectName))
        return null;

      OracleUILConn uilConn = null;
      uilConn = OracleProviderInterfaceUtilities.GetUILConnection(connId);
      if (null == uilConn) return null;

      if (!OracleUILGlobal.VSGPkg.VSGDebugHost.CanGetDocumentFromConn(monikerName,
        connId, true, uilConn)) {
        return null;
      }

      // An admin connection gets a context scoped to the object's schema; other connections use
      // their default context.
      if (uilConn.IsAdminConn) {
        connCtx = new OracleUILConnCtx(uilConn, objectSchema);
      }
      else {
        connCtx = new OracleUILConnCtx(uilConn);
      }

      SourceTypeBase omoObject;
      // The type ids are used as case labels, so they are compile-time constant strings.
      switch (docType) {
        case SProcTypeId:
          omoObject = connCtx.GetStoredProcedure(objectName, objectSchema);
          break;
        case FuncTypeId:
          omoObject = connCtx.GetFunction(objectName, objectSchema);
          break;
        case PkgTypeId:
          omoObject = connCtx.GetPackage(objectName, objectSchema);
          break;
        case PkgBodyTypeId:
          omoObject = connCtx.GetPackageBody(objectName, objectSchema);
          break;
        case TrigTypeId:
          string tableSchema;
          string tableName;
          string parentType;
          // Get Trigger parent & schema
          connCtx.UILConn.OmoConn.GetTriggerParentProperties(
            objectName, objectSchema, out tableName, out parentType, out tableSchema);
          // The parent type from the database is trimmed and upper-cased before being compared
          // with VIEW and TABLE.
          parentType = parentType.Trim().ToUpper();

          if (parentType.Equals("VIEW")) {
            ViewBase view = connCtx.GetView(tableName, tableSchema);

            if (null != view) {
              if (!view.IsInitialized) view.Initialize();
              // As in BaseObject, the trigger is found in its parent's collection under the
              // quoted, schema-qualified name.
              omoObject = view.Triggers[String.Format(
                "\"{0}\".\"{1}\"", objectSchema, objectName)] as SourceTypeBase;
            }
            else return null;
          }
          else if (parentType.Equals("TABLE")) {
            TableBase table = connCtx.GetTable(tableName, tableSchema);
            if (null != table) {
              if (!table.IsInitialized) table.Initialize();
              omoObject = table.Triggers[String.Format(
              "\"{0}\".\"{1}\"", objectSchema, objectName)] as SourceTypeBase;
            }
            else return null;
          }
          else return null;
          break;
        case ObjTypeBodyTypeId:
          omoObject = connCtx.GetObjectTypeBody(objectName, objectSchema);
          break;

        case ObjTypeTypeId:
          omoObject = connCtx.GetObjectType(objectName, objectSchema);
          break;

        case CollTypeTypeId:
          omoObject = connCtx.GetCollectionType(objectName, objectSchema);
          break;

        default:
          return null;
      }

      return omoObject;
    }

    /// <summary>
    /// Returns the open document for objToOperate, or for the parent package of a package method,
    /// or null when none is open.
    /// </summary>
    private static OracleUILMethodDoc GetUILMethodDoc(bool bTryUsingPkgBody, OmoObject objToOperate,
      OracleUILConnCtx connCtx) {
      OmoObject objToWorkOn = objToOperate;

      if (objToOperate.DatabaseObjectType == TypeOfDatabaseObject.PackageMethod) {
        objToWorkOn = objToOperate.Parent;
        if (bTryUsingPkgBody) {
          objToOperate.Initialize();
          PackageBody pkgBody = ((Package)objToOperate).Body;
          if (null != pkgBody) objToWorkOn = pkgBody;
        }
      }

      // Launch the doc window for the package body or for the sourcetype:
      string docId = GetDocId(connCtx.UILConn, objToWorkOn);
      OracleUILMethodDoc methodDoc = (OracleUILMethodDoc)OracleUILGlobal.GetDoc(docId);
      return methodDoc;
    }

    /// <summary>
    /// Reloads the window from the database. If the object's modify time differs from the cached
    /// one, the object is refreshed, and the user is told unless the refresh is forced. The source
    /// text is then pushed into the editor buffer, and a successful reload marks the document
    /// clean. Object-model errors are logged and reported through OnRefreshError.
    /// </summary>
    protected override void OnRefresh(OracleUILDocDataRefreshEventArgs eventArgs) {
      string internalMethodName = "OracleUILMethodDoc.OnRefresh";
      
      try {
        // Check whether the database object exists in database
        if (ObjectState.Persistent == m_omoObject.State) {
         // Check whether database object initialized
          if (!m_omoObject.IsInitialized) m_omoObject.Initialize();

          // Refresh code in the text window
          DateTime createdDateTime = DateTime.Now;
          DateTime modifyDateTime = DateTime.MinValue;
          Status status = Status.NotAssigned;

          try {
            m_omoObject.GetBasicProperties(ref createdDateTime,
              ref modifyDateTime, ref status);
          }
          catch (OmoException e) {
            // A deleted object goes through RefreshDBObject; any other object-model error is
            // rethrown to the outer handler.
            if (e.ErrorCode == OracleOmoErrors.OBJECT_DELETED) {
              RefreshDBObject(eventArgs);
            }
            else throw e;
          }

          if (modifyDateTime != m_omoObject.ModifyDateTime) {
            if (!eventArgs.RefreshArgs.Force) {

              // In the database this method has been modified so prompt user whether to refresh it from the database.
              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, 
                internalMethodName,
                String.Format("{0} {1} has been modified and it will be refreshed with the contents in the database.",
                m_omoObjectTypeString, m_omoObjectOwnerSchemaName + "." + m_omoObjectName));

              OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.
                GetString(OracleRESStr.ExplorerWindow),
                String.Format(OracleSVCRes.GetString(OracleRESStr.MsgDocWindowRefreshDebugging),
                m_omoObjectTypeString, m_omoObjectOwnerSchemaName + "." + m_omoObjectName), 0,
                OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
            RefreshDBObject(eventArgs);

          }
        }

        // The text is taken from the object after any refresh above, so it reflects the database.
        string docText = m_omoObject.SourceText;
        TextData = docText;

        IList docViews = GetDocViews(typeof(OracleUIVMethodDoc));

        if (null != docViews && docViews.Count > 0) {
          OracleVSGCodeDocData codeDocData =
              VSGDocData as OracleVSGCodeDocData;

          if (null != codeDocData) {
            int totalLines = 0;
            int lastLineLen = 0;
            int returnVal = VSConstants.S_OK;
            codeDocData.VsTextLines.GetLineCount(out totalLines);
            codeDocData.VsTextLines.GetLengthOfLine(totalLines - 1, out lastLineLen);
            // ReloadLines takes a native Unicode string, so the text is copied to COM task memory
            // and freed after the call.
            IntPtr tmpPtr = Marshal.StringToCoTaskMemUni(docText);

            TextSpan[] sa = null;
            returnVal = codeDocData.VsTextLines.ReloadLines(
              0, 0, totalLines - 1, lastLineLen, tmpPtr, docText.Length, sa);

            OracleSVCDbg.ThrowIf(returnVal != VSConstants.S_OK);

            // Only a successful reload clears the dirty flag, since the buffer then matches the
            // database.
            if (returnVal == VSConstants.S_OK) {
              IsDirty = false;
            }

            Marshal.FreeCoTaskMem(tmpPtr);
          }
        }
      }
      catch (OmoException e) {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
          internalMethodName, 
          String.Format("Exception when trying to refresh PL/SQL editor window for database object: {0}.{1}", m_omoObject.OwnerSchemaName, m_omoObject.Name),
          0, e);
        OracleSVCDbg.WriteLine("Exception while refreshing OMO SourceType object.");
        OracleSVCDbg.WriteLine(e);
        OnRefreshError(eventArgs, new OracleUILDocDataError(
        this, (int)OracleUILDocDataErrorCode.RefreshError, e.Message, null, false, e, false));
      }
    }

    /// <summary>
    /// Makes the document match the database before an operation. It reopens a closed connection,
    /// then re-fetches the object. If the fetched instance differs from the cached one, it
    /// optionally writes the dirty editor text to it, adopts it and reloads the window. It returns
    /// false on a cancel or any failure, after reporting.
    /// </summary>
    internal bool SynchronizeDocumentWindow() {
      try {
        // A connection that is not open is reopened; a failure there returns false after a
        // message.
        if (this.ConnCtx.UILConn.State != OracleUILConnState.Opened) {
          this.ConnCtx.UILConn.Open(true, true);
        }
      }
      catch (Exception e) {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUILMethodDoc.SynchronizeDocumentWindow",
          String.Format("Connection Exception when saving changes from PL/SQL editor window {0} to database.", Caption), 0, e);

        if (OracleUILGlobal.UILContext.CanPrompt)
        OracleUILGlobal.VSGPkg.ShowMessageBox(Caption,
          OracleSVCRes.GetString(OracleRESStr.MsgConnErrReopenWindow), 0,
          OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);

        return false;
      }

      try {
        // A transient object has no database copy to compare with, so it is left as is.
        if (ObjectState.Transient == m_omoObject.State) return true;

        SourceTypeBase omoSrcTypeObj = BaseObject;

        // Check whether the object exist in database
        if (!object.ReferenceEquals(omoSrcTypeObj, m_omoObject)) {
          // A differing instance means the object was re-fetched or changed since this document
          // loaded it.
          bool bResult = true;

          IList docViews = GetDocViews(typeof(OracleUIVMethodDoc));
          if (docViews.Count > 0 && IsDirty) {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
              "OracleUILMethodDoc.SynchronizeDocumentWindow",
              String.Format("The schema object {0}  has changed since you last refreshed it. Do you want to overwrite the changes in the database", Caption));
            //Defect CH-DEC-002 show YES/NO/Cancel not OK/Cancel
            OracleVSGMsgBoxBtn btn = OracleUILGlobal.VSGPkg.ShowMessageBox(
              OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
              String.Format(OracleSVCRes.GetString(OracleRESStr.MsgConfirmOverwrite), Caption),
              0, OracleVSGMsgBoxBtns.YesNoCancel, OracleVSGMsgBoxBtn.Yes,
              OracleVSGMsgBoxIcon.NoIcon);

            // Cancel stops the operation. Yes writes the editor text over the database copy first.
            // No discards the local edits, because the window is reloaded from the fetched object
            // below.
            switch (btn.DialogResult) {
              case DialogResult.Cancel:
                return false;
              case DialogResult.Yes:
                // Save any uncommitted data in the open document
                bResult = SaveDocumentWindowText();
                if (!bResult) {
                  throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgSaveDocumentTextFailed));
                }

                // Save to database
                if (!omoSrcTypeObj.IsInitialized) omoSrcTypeObj.Initialize();
                omoSrcTypeObj.SourceText = m_newTextData;
                bResult = omoSrcTypeObj.CreateOrReplace(false, OracleUILConn.AppendSchemaName);
                omoSrcTypeObj.Refresh(); // SCR 1058560
                break;
              default:
                break;
            }
          }

          // Refresh the OMO object in MethodDoc.
          m_omoObject = omoSrcTypeObj;
          // Initialize rebuilds names, id, caption and text from the adopted object, and Refresh
          // then reloads the editor buffer.
          Initialize();

          // A fatal refresh, or a failed write on Yes, is turned into an exception so the catch
          // below reports it and returns false.
          OracleUILDocDataRefreshEventArgs eventArgs = Refresh(true);
          if (eventArgs.WasFatalError) {
            bResult = false;
          }

          if (!bResult) {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, 
              "OracleUILMethodDoc.SynchronizeDocumentWindow", 
              String.Format("Error when saving changes for database object: {0}.{1}. The object could not be saved in the database.", m_omoObject.OwnerSchemaName, m_omoObject.Name));            
            throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgSaveObjectToDBFailed));
          }
        }
      }
      catch (Exception e) {
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
          OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(e.Message);
        OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
          "OracleUILMethodDoc.SynchronizeDocumentWindow",
          String.Format("Exception when saving changes from PL/SQL editor window {0} to database.", Caption), 0, e);

        if (OracleUILGlobal.UILContext.CanPrompt) {
          OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
              Caption + "\n" + e.Message, 0,
                OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                OracleVSGMsgBoxIcon.NoIcon);
        }

        return false;
      }
      return true;
    }

    /// <summary>
    /// Reads the whole editor buffer into m_newTextData, removes every carriage return (so "A\r\nB"
    /// becomes "A\nB"), and validates it with IsValidText. It returns true only when every buffer
    /// call returns 0 (S_OK) and the text is valid. Invalid text is left in m_newTextData, and a
    /// warning is shown when prompts are allowed.
    /// </summary>
    protected bool SaveDocumentWindowText() {
      bool retVal = false;

      int totalLines = 0;
      int lastLineLen = 0;
      int returnVal = 0;
      if (null != VSGDocData) {
        // Each buffer call must succeed before the next; the last line's length gives the end
        // point for reading all the text.
        returnVal =
          ((OracleVSGCodeDocData)VSGDocData).VsTextLines.GetLineCount(out totalLines);
        if (0 == returnVal) {
          returnVal = ((OracleVSGCodeDocData)VSGDocData).VsTextLines.GetLengthOfLine(totalLines - 1, out lastLineLen);
          if (0 == returnVal) {
            returnVal = ((OracleVSGCodeDocData)VSGDocData).VsTextLines.
              GetLineText(0, 0, totalLines - 1, lastLineLen, out m_newTextData);

            if (0 == returnVal) {
              // Remove all the \r before constructing the new string
              string[] temparr = m_newTextData.Split('\r');
              StringBuilder removedStr = new StringBuilder(1024);
              foreach (string str in temparr) {
                removedStr.Append(str);
              }
              m_newTextData = removedStr.ToString();

              if (!IsValidText(m_newTextData)) {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                  "OracleUILMethodDoc.SaveDocumentWindowText",
                  "Cannot create other database schema objects from this window. Please use the appropriate designers to create the new database schema objects.");              
             
                if (OracleUILGlobal.UILContext.CanPrompt) {
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, 
                  OracleSVCRes.GetString(OracleRESStr.MsgCannotCreateOtherObjects),
                  0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                  OracleVSGMsgBoxIcon.Warning);
                }
              }
              else {
                retVal = true;
              }
            }
          }
        }
      }
      return retVal;
    }

    /// <summary>
    /// Compile entry point for a tree node or window command. With a document, it first opens the
    /// connection and returns false after a warning if that fails. It then chooses flags as
    /// OnCompileDebug(bool) does, using the compile type, and compiles. It returns true whether or
    /// not the compile succeeded.
    /// </summary>
    public static bool CompileNode(OracleUILConnCtx connCtx,
      SourceTypeBase srcTypeBase,
      OracleVSPLSCompileType compileType,
      OracleUILMethodDoc uilMethodDoc) {
      // Synchronize the active PL/SQLEditorWindow.
      if (null != uilMethodDoc) {
        try {
          connCtx.UILConn.Open();
        }
        catch {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, 
            "OracleUILMethodDoc.CompileNode",
            String.Format("Connection error when processing compile or compile debug from PL/SQL code window {0}.",  uilMethodDoc.Caption));

          OracleUILGlobal.VSGPkg.ShowMessageBox(uilMethodDoc.Caption,
          OracleSVCRes.GetString(OracleRESStr.MsgConnErrReopenWindow), 0,
          OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
          return false;
        }
      }

      PLSQLCompilerFlags plsqlCompilerFlags;
      // Example: CompileDebug with debug settings disabled falls through to fresh flags with Debug
      // set to true.
      if (compileType == OracleVSPLSCompileType.Compile
        && OracleUILGlobal.PLSQLCompileParameters.UseCompileSettings) {
				plsqlCompilerFlags = (PLSQLCompilerFlags)
                           OracleUILGlobal.PLSQLCompileParameters.CompilerFlags.Clone();
      }
      else if (compileType == OracleVSPLSCompileType.CompileDebug 
        && OracleUILGlobal.PLSQLCompileDebugParameters.UseCompileSettings) {
				plsqlCompilerFlags = (PLSQLCompilerFlags)
                           OracleUILGlobal.PLSQLCompileDebugParameters.CompilerFlags.Clone();
      }
      else {
        plsqlCompilerFlags = new PLSQLCompilerFlags();
				plsqlCompilerFlags.Debug = (compileType == OracleVSPLSCompileType.CompileDebug);
      }

      OnCompileDebug(connCtx, srcTypeBase, plsqlCompilerFlags, uilMethodDoc);

      return true;
    }

    /// <summary>
    /// Refreshes a persistent object from the database. Exceptions, including the one raised for a
    /// deleted object, are logged and rethrown to the caller.
    /// </summary>
    public override void OnRefreshDBObject(OracleUILDocDataRefreshEventArgs eventArgs) {
      try {
        if (ObjectState.Persistent == m_omoObject.State) {
          // Let OMO handle the exception when object is deleted
          m_omoObject.Refresh();
        }
      }
      catch (Exception e) {
        OracleSVCDbg.WriteLine(e);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
          string.Format("OracleUILMethodDocOnRefreshDbObject for code window: {0}", Caption),
          String.Format("Exception when refreshing omo sourcetype object: {0}.{1}", m_omoObject.OwnerSchemaName, m_omoObject.Name),
          0, e);
        throw e;
      }
    }
  }
}
