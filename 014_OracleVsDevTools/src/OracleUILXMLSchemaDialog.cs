using System;
using System.Text;
using System.Drawing.Design;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Logic half of the new XML schema dialog. The visual half, OracleUIVXMLSchemaDialog, is created
  /// in the constructor and is handed this instance.
  /// </summary>
  internal sealed class OracleUILXMLSchemaDialog : OracleUILDialogBase
  {
    OracleUILConnCtx m_connCtx;
    Oracle.Management.Omo.XMLSchema m_XMLSchema;
    string m_fileName;
    string m_schemaUrl;
    bool m_bIsLocalXmlSchema;

    OracleUIVXMLSchemaDialog m_uivXMLSchemaDlg;
    
    /// <summary>
    /// Constructor for the create new dialog logic class
    /// </summary>
    /// <remarks>
    /// It is the caller's responsibility to call Run() on this instance
    /// </remarks>
    internal OracleUILXMLSchemaDialog(OracleUILConnCtx connCtx)
    {
      OracleSVCDbg.EnterFxn();
      try
      {
        m_connCtx = connCtx;

        m_XMLSchema = null;
        m_fileName = null;
        m_schemaUrl = null;
        m_bIsLocalXmlSchema = false;
       
        // The schema object and the default URL are prepared before the visual dialog is
        // constructed, so both are already set when it receives this instance.
        m_XMLSchema = new XMLSchema(m_connCtx.OmoSchema);
        // Can be an empty string when no free default URL is found, and callers read it back
        // through SchemaURL.
        m_schemaUrl = GetUniqueXMLSchemaName();

        // Instantiate the visual instance that best corresponds to
        // the logics defined above
        m_uivXMLSchemaDlg = new OracleUIVXMLSchemaDialog(this);
        UIVDialog = m_uivXMLSchemaDlg;
      }
      finally
      { OracleSVCDbg.ExitFxn(); }
    }

    // Properties to be set by caller to this dialog
    internal XMLSchema XMLSchema
    { 
      get  
      {
        // Recreated on demand so callers never get null; a new object is bound to the connection's
        // current schema.
        if(m_XMLSchema == null)
        {
          m_XMLSchema = new XMLSchema(m_connCtx.OmoSchema);
        }

        return m_XMLSchema; 
      }
    }
    internal string FileName { get { return m_fileName; } set { m_fileName = value; } }
    internal string SchemaURL { get { return m_schemaUrl; } set { m_schemaUrl = value; } }
    internal bool IsLocalXmlSchema { get { return m_bIsLocalXmlSchema; } set { m_bIsLocalXmlSchema = value; } }

    /// <summary>
    /// Returns a xml schema name that is guaranteed to be unique in the user's schema
    /// </summary>
    /// <returns>Returns a unique URL. Returns a empty string if a unique URL cannot be determined</returns>
    internal string GetUniqueXMLSchemaName()
    {
      // We need to go to the user's schema, and find a XML schema with the URL
      // http://www.company.com/XMLSchema1.xsd where we go on upto int32.max to find one
      // Once we have one where such a xml schema does not exist, we select that
      XMLSchemaCollection xmlSchemas = m_connCtx.UILConn.OmoConn.GetXMLSchemas(false, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_connCtx.OwnerSchemaName));

      bool urlFoundUnique = false;
      string uniqueURL = string.Empty;

      // The counter starts at 1. If XMLSchema1.xsd and XMLSchema2.xsd already exist for the owner,
      // the result ends in XMLSchema3.xsd. Every candidate rescans the whole filtered collection.
      for(int i = 1; i <= System.Int32.MaxValue && !urlFoundUnique; ++i)
      {
         uniqueURL = "http://www.company.com/XMLSchema" + i + ".xsd";
         urlFoundUnique = true; // we assume that this URL is unique

         // Get the list of all existing XML Schemas that we could potentially use
         foreach(XMLSchema schema in (xmlSchemas as AbstractCollectionBase))
         {
           // string.Equals(string) is ordinal and case-sensitive, so a URL that differs only in
           // case counts as free.
           if(uniqueURL.Equals(schema.URL))
           {
             // This URL already exists, so we don't want to use it.
             urlFoundUnique = false;
             break; // no point in checking the rest of the schemas, since this one was not unique
           }
         }
      }

      if(urlFoundUnique)
        return uniqueURL;
      else
        return string.Empty;
    }

    internal bool CreateXMLSchema()
    {
      // Copies the values set through the properties onto the schema object just before
      // registering. Later property changes do not reach this registration.
      m_XMLSchema.URL = m_schemaUrl;
      m_XMLSchema.IsLocal = m_bIsLocalXmlSchema;

      // The owner-qualified name is used only in the output pane header.
      string s = (m_connCtx.OwnerSchemaName + "." + m_XMLSchema.URL);
      
      try
      {
        OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreating),
          OracleSVCRes.GetString(OracleRESStr.NodeTypeXmlSchema), s));

        // Initialize and Refresh are inside the same try. An OmoException from them is reported as
        // a failure even though Register has already returned.
        m_XMLSchema.Register(m_fileName, OracleUILConn.AppendSchemaName);

        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));

        // Initialize runs only if it has not been done yet. Refresh then reloads the registered
        // schema's state.
        if(m_XMLSchema.IsInitialized == false)
          m_XMLSchema.Initialize();
        
        m_XMLSchema.Refresh();

        OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();

        return true;
      }
      catch(OmoException ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(ex.Message); // only display the error message
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
         "OracleUILXMLSchemaDialog.CreateXMLSchema", "Exception when creating XML Schema", 
          0, ex);

        OracleUILGlobal.VSGPkg.ShowMessageBox(
          OracleSVCRes.GetString(OracleRESStr.DialogCaptionNewXMLSchema),
          ex.Message,
          0,
          OracleVSGMsgBoxBtns.Ok,
          OracleVSGMsgBoxBtn.Ok,
          OracleVSGMsgBoxIcon.NoIcon
          );
      }

      // Reached only from the catch path, so the footer is shown once on either path.
      OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
      return false;
    }

    // Called just before environment is esetablished to show this dialog
    protected override void
    PreRun()
    {
    }

    // Called just after environment is esetablished to show this
    // dialog. At this time, the dialog results need to be
    // evaluated and action taken appropriately
    protected override void
    PostRun(
      System.Windows.Forms.DialogResult result
    )
    {
      // If result of user action is OK, then we go ahead and
      // process input from which to spawn the user selected
      // instance
      if (UIVDialog.DialogResult == DialogResult.OK)
      {
        // OK returns without calling SetCancelled. The check reads UIVDialog.DialogResult, not the
        // result argument.
        return;
      }

      // User aborted the dialog -- the post-condition that we care
      // about (as a factory) is that no instance was spawned
      SetCancelled(
        true
        );
    }
  }
}
