/*
 * Opens a read-only code window for an anonymous block. LaunchDocWindow fetches the block's source
 * from the debug host, reuses or creates the document by id, then reuses or creates its view, and
 * shows it unless a debug session is in progress.
 */
using System;
using System.Collections.Generic;
using Oracle.VsDevTools;
using System.Collections;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Class that handles anonymous block documents. A code window doc will be associated with this doc.
  /// </summary>
  internal class OracleUILAnonymousMethodDoc : OracleUILCodeDocData
  {
    private OracleUILAnonymousMethodDoc(bool markDirtyOnCreate, string docId, string programSource, string programName, string schemaName)
    {
      ReadOnly = true;//save is not happening, set as read only
      TextData = programSource;
      MarkDirtyOnCreate = markDirtyOnCreate;
      Id = docId;
      Caption = String.Format("ORACLE://Block/{0}/ANONYMOUS_BLOCK", schemaName);
    }

    internal bool CanDebugProgram
    {
      get { return false; }
    }
    public static OracleUILAnonymousMethodDoc LaunchDocWindow(OracleUILOE uilOE, string id, string schemaName, string programName, bool IsDebuggging)
    {
      string programSource;
      // A non-zero result means the source could not be fetched, and the caller gets null.
      int result = OracleUILGlobal.VSGPkg.VSGDebugHost.GetSource(OracleVSGFlatObjectType.ANONYMOUSMETHOD, schemaName, programName, out programSource);
      if (result != 0)
        return null;

      OracleUILAnonymousMethodDoc anonymousMethodDoc = null;
      try
      {
        // The cast throws if the id belongs to a document of another type; the catch below logs it
        // and null is returned. The fetched source is used only when a new document is built.
        anonymousMethodDoc = (OracleUILAnonymousMethodDoc)OracleUILGlobal.GetDoc(id);
        if (anonymousMethodDoc == null)
          anonymousMethodDoc = new OracleUILAnonymousMethodDoc(false, id, programSource, programName, schemaName);


        OracleUIVAnonymousMethodDoc anonymousMethodDocView = null;
        IList docViewList = anonymousMethodDoc.GetDocViews(typeof(OracleUIVAnonymousMethodDoc));
        bool addFilterCommands;
        if (docViewList.Count > 0)
        {
          anonymousMethodDocView = (OracleUIVAnonymousMethodDoc)docViewList[0];
          addFilterCommands = false;
        }
        else
        {
          anonymousMethodDocView = new OracleUIVAnonymousMethodDoc(anonymousMethodDoc);
          addFilterCommands = true;
        }

        // During debugging the view is left hidden.
        if (!IsDebuggging)
          anonymousMethodDocView.VSGDocView.SetVisible(true, true);

        // Only a view created in this call gets AddCommandFilter; a reused view is left as is.
        if (addFilterCommands)
          (anonymousMethodDocView.VSGDocView as OracleVSGCodeViewBase).AddCommandFilter();
      }
      catch (Exception e)
      {
        // Failures are logged and swallowed, so the caller may get a document whose view was never
        // shown.
        OracleSVCDbg.WriteLine(e);
      }
      return anonymousMethodDoc;
    }
    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
    }
  }
}
