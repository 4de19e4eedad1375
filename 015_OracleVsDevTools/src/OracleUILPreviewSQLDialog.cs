/*
 * Holds the SQL text to preview, along with the object name, schema, type, connection context and
 * a password-authentication flag, and builds its view, OracleUIVPreviewSqlDialog, passing this
 * instance. Run calls the base PreRun and then shows that view as a modal dialog.
 * AddScriptToProject hands script text to the DB project service under the object's name, schema
 * and type and the connection's TNS alias. When the password flag is set, it first shows a
 * warning. Any exception is logged rather than thrown to the caller.
 */
using System;
using System.Text;

using System.Collections.Generic;

using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
  internal  sealed class OracleUILPreviewSqlDialog : OracleUILDialogBase
  {
    /// <summary>
    /// Overload for SQL with no object or connection attached; AddScriptToProject then
    /// adds the script without a connection alias.
    /// </summary>
    internal OracleUILPreviewSqlDialog( StringBuilder sqlStatements )
      : this ( sqlStatements, string.Empty, string.Empty, OracleUILObjectType.Unknown , null , false)
    {
    }

    /// <summary>
    /// Keeps the object and connection details but passes false for password authentication, so
    /// AddScriptToProject shows no password warning.
    /// </summary>
    internal OracleUILPreviewSqlDialog(
                                        StringBuilder     sqlStatements ,
                                        string            objectName ,
                                        string            objectSchemaName ,
                                        OracleUILObjectType     objectType ,
                                        OracleUILConnCtx        connCtx )
      : this ( sqlStatements, objectName, objectSchemaName, objectType, connCtx, false )
    {
    }

    /// <summary>
    /// Every other constructor forwards here. The view is created last, after all fields are set,
    /// because it is given this instance.
    /// </summary>
    internal OracleUILPreviewSqlDialog(
                                        StringBuilder     sqlStatements ,
                                        string            objectName ,
                                        string            objectSchemaName ,
                                        OracleUILObjectType     objectType ,
                                        OracleUILConnCtx        connCtx,
                                        bool              bPasswordAuthentication )
    {
      m_sqlStatements = sqlStatements;
      m_objectName = objectName;
      m_objectSchemaName = objectSchemaName;
      m_objectType = objectType;
      m_ConnCtx = connCtx;
      m_bPasswordAuthentication = bPasswordAuthentication;

      m_uivPreviewSqlDialog = new OracleUIVPreviewSqlDialog( this );
    }

    #region Overriding abstracts from base class

    internal StringBuilder SQLStatements
    {
      get
      {
        return m_sqlStatements ;
      }
    }

    public string ObjectName
    {
      get 
      {
        return m_objectName;
      }
    }

    public string ObjectSchemaName
    {
      get
      {
        return m_objectSchemaName;
      }
    }

    public OracleUILObjectType ObjectType
    {
      get
      {
        return m_objectType;
      }
    }

    /// <summary>
    /// Display the GUI
    /// </summary>
    public override void Run( System.Windows.Forms.IWin32Window dialogParent )
    {
      // The base class setup step runs before the modal view is shown.
      PreRun();

      // Launch the modal dialog synchronously
      //
      m_uivPreviewSqlDialog.ShowDialog();
    }

    #endregion

    #region Public members

    /// <summary>
    /// scriptText goes to the project service unchanged; this method only adds the warning, the
    /// project lookup and the connection alias.
    /// </summary>
    public void AddScriptToProject(System.Collections.ICollection scriptText)
    {
      try
      {
    // The message box has only an OK button, so the warning never stops the script from being
    // added afterwards.
    if (m_bPasswordAuthentication)
    {
      OracleUILGlobal.VSGPkg.ShowMessageBox(
      OracleUILGlobal.UILContext.MessageBoxTitle,
      OracleSVCRes.GetString(OracleRESStr.MsgWarningReplacePasswordInScript),
      0,
      OracleVSGMsgBoxBtns.Ok,
      OracleVSGMsgBoxBtn.Ok,
      OracleVSGMsgBoxIcon.Warning);
    }

    OracleUILDBProjectServices dbProjectService = OracleUILGlobal.VSGPkg.DBProjectServices;
    string szDBProjectName = dbProjectService.GetDBProjectName();
        // An empty project name means there is nowhere to add the script, so the method returns
        // without adding it or showing any message.
        if (szDBProjectName != string.Empty)
        {
          // A null connection context, as with the SQL-only constructor, gives an empty connection
          // alias.
          dbProjectService.AddScriptToProject(szDBProjectName,scriptText,ObjectName,ObjectSchemaName,(m_ConnCtx != null) ? m_ConnCtx.UILConn.TnsAlias : string.Empty,ObjectType);
        }
      }
      catch(Exception e)
      {
        // Errors are swallowed here: they go to debug output and to the VS activity log with a
        // "schema.name" label, and the caller sees no failure.
        OracleSVCDbg.WriteLine(e);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
                                             "OracleUILPreviewSqlDialog.AddScriptToProject", 
                                             string.Format("Exception when adding script to project from preview sql dialog for {0}.{1}", 
                                                            ObjectSchemaName, ObjectName),
                                              0, e);
      }
    }

    #endregion

    #region Private data

    private StringBuilder         m_sqlStatements;
    private string                m_objectName;
    private string                m_objectSchemaName;
    private OracleUILObjectType         m_objectType;
    private OracleUIVPreviewSqlDialog   m_uivPreviewSqlDialog;
    private OracleUILConnCtx            m_ConnCtx;
    private bool                  m_bPasswordAuthentication;

    #endregion
  }
}
