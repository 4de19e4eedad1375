using System;
using System.Windows.Forms;
using Oracle.Management.Omo;
using System.Text;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// OracleUILTriggerDialog
  /// </summary>
  /// <remarks>
  /// This is the OracleUILTriggerDialog JIO class that collects information
  /// from a user to create a new DML trigger or modify an existing DML trigger.
  /// </remarks>
  public sealed class OracleUILTriggerDialog : OracleUILDialogBase
  {
    /// <summary>
    /// Create trigger dialog control based on the input trigger type
    ///  for the specified table.
    /// </summary>
    /// <param name="connCtx">Connection context.</param>
    /// <param name="table">Table object.</param>
    /// <param name="isTable">Is the trigger type for table.</param>
    public OracleUILTriggerDialog(OracleUILConnCtx connCtx,
        TableViewBase table, bool isTable)
    {
      OracleSVCDbg.EnterFxn();
      try
      {
        m_connCtx = connCtx;
        // The dialog works on a clone, so the caller's table object is not changed by the new
        // trigger.
        m_table = table.Clone();
        m_bIsTable = isTable;
        m_trigger = null;
        if (!m_table.IsInitialized)
          m_table.Initialize();
        // The default trigger needs the table's triggers for its unique name, so Initialize must
        // run first.
        CreateNewDMLTrigger();
        // UIVDialog must be set before the base Show can run this dialog.
        m_uivTriggerDlg = new OracleUIVTriggerDialog(this);
        // set this so we can call the Show method
        UIVDialog = m_uivTriggerDlg;
      }
      finally
      {
        OracleSVCDbg.ExitFxn();
      }
    }

    /// <summary>
    /// The Trigger property.
    /// </summary>
    public TriggerBase Trigger
    {
      get
      {
        return m_trigger;
      }
      set
      {
        m_trigger = value;
      }
    }

    /// <summary>
    /// The IsTable property.
    /// </summary>
    public bool IsTable
    {
      get
      {
        return m_bIsTable;
      }
    }

    /// <summary>
    /// The OwnerSchemaName property to retrieve the name of the
    /// owner schema of the selected trigger.
    /// </summary>
    public string OwnerSchemaName
    {
        get
        {
            if (m_trigger != null)
            {
                return m_trigger.OwnerSchemaName;
            }
            else
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// The UserSchemaNames property.
    /// </summary>
    public string[] UserSchemaNames
    {
      get
      {
        return m_connCtx.GetSchemasForDisplay();
      }
    }

    /// <summary>
    /// Determines whether to preserve the case of the identifiers in SQL.
    /// </summary>
    internal bool PreserveCase
    {
      get
      {
        return OracleUILHelper.PreserveCase(m_connCtx);
      }
    }

    /// <summary>
    /// Get unique name to generate a new name that nobody else owns.
    /// </summary>
    /// <returns>New unique id in form of string.</returns>
    public string GetUniqueName()
    {
      // Finds the highest number among names of the form TABLE_TRIGGERn and returns the next one,
      // e.g. EMP_TRIGGER1 and EMP_TRIGGER3 give EMP_TRIGGER4; with no such triggers it gives
      // TABLE_TRIGGER1.
      DMLTriggerCollection triggersc = m_table.Triggers;
      string strUniqueName = string.Empty;
      int iUniqueNameNumber = 0;

      for (int iIndex = 0; iIndex < triggersc.Count; iIndex++)
      {
        string strTriggerName = triggersc[iIndex].Name;
        if (strTriggerName.StartsWith(m_table.Name + "_TRIGGER"))
        {
          try
          {
            // Eight is the length of "_TRIGGER"; a suffix that is not a number is logged and
            // ignored.
            int iTriggerNumber = int.Parse(strTriggerName.
                                  Substring(m_table.Name.Length + 8));
            if (iTriggerNumber > iUniqueNameNumber)
              iUniqueNameNumber = iTriggerNumber;
          }
          catch (Exception ex)
          {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                "OracleUILTriggerDialog.GetUniqueName",
                "Exception when generating unique name for new trigger",
                0, ex);
          }
        }
      }
      iUniqueNameNumber++;
      strUniqueName = m_table.Name + "_TRIGGER" + iUniqueNameNumber;
      return strUniqueName;
    }

    /// <summary>
    /// Create a new DML trigger so that we can collect the desired trigger characteristics
    /// with this trigger object.
    /// </summary>
    public void CreateNewDMLTrigger()
    {
      DMLTrigger newTrigger = new DMLTrigger(m_table);
      newTrigger.Name = GetUniqueName();
      // Without preserved case the schema name is quoted here.
      if (OracleUILHelper.PreserveCase(m_connCtx))
      {
        newTrigger.OwnerSchemaName = m_connCtx.OwnerSchemaName;
      }
      else
      {
        newTrigger.OwnerSchemaName = "\"" + m_connCtx.OwnerSchemaName + "\""; ;
      }
      if (m_bIsTable)
      {
        newTrigger.Type = TriggerType.Before;
      }
      else
      {
        newTrigger.Type = TriggerType.InsteadOf;
      }
      // Defaults are a statement-level INSERT trigger with no columns and no WHEN clause.
      newTrigger.IsRowLevel = false;
      newTrigger.EventList.Insert = true;
      newTrigger.ColumnNames.Clear();
      newTrigger.WhenClause = string.Empty;
      m_trigger = newTrigger;
      newTrigger = null;
    }

    /// <summary>
    /// Get the DDL for the trigger that will be sent to generate and create trigger for the object on database.
    /// </summary>
    /// <returns>The DDL for trigger.</returns>
    public string GetCreateSQL()
    {
      if (m_trigger != null)
      {
        // SQL lines are converted to CRLF line endings for display in Windows controls.
        return m_trigger.GetCreateSQL(true, OracleUILConn.AppendSchemaName).Replace("\n", "\r\n");
      }
      return string.Empty;
    }

    /// <summary>
    /// Get columns of the table.
    /// </summary>
    /// <returns> Column names in type of string[].</returns>
    public string[] GetTableColumns()
    {
      // Returns null when reading the columns throws, not an empty array.
      string[] tableColumns = null;
      try
      {
        tableColumns = new string[m_table.Columns.Count];
        for (int iIndex = 0; iIndex < m_table.Columns.Count; iIndex++)
        {
          tableColumns[iIndex] = m_table.Columns[iIndex].Name;
        }
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
            "OracleUILTriggerDialog.GetTableColumns",
            string.Format("Exception when getting table columns for table {0}.{1}",
            m_table.OwnerSchemaName, m_table.Name), 0,  ex);
      }
      return tableColumns;
    }

    /// <summary>
    /// To create the new or replaced the trigger on database.
    /// </summary>
    /// <returns>True if trigger created otherwise false.</returns>
    public bool CreateTriggerInDB()
    {
      // Tries a plain create first; only when the database reports the trigger already exists and
      // the user agrees is a create-or-replace attempted.
      bool bReplace = false;
      string strObjectName = m_trigger.OwnerSchemaName + "." + m_trigger.Name;
      string strErrorMessage;
      try
      {
        OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(
            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreating),
            OracleSVCRes.GetString(OracleRESStr.NodeTypeTrig), strObjectName));
        // A false return means the statement ran but compiled with errors; those are in
        // m_trigger.Errors.
        if (m_trigger.Create(true, OracleUILConn.AppendSchemaName))
        {
          m_trigger.Refresh();

          // Display message
          OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
          OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
          return true;
        }

        strErrorMessage = FormatErrorMessage(m_trigger.Errors);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                "OracleUILTriggerDialog.CreateTriggerinDB",
            string.Format("Error when creating trigger object {0} in database: {1}",
            strObjectName, strErrorMessage), 0, null);

        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.
                    MessageBoxTitle, strErrorMessage, 0,
                    OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
            OracleVSGMsgBoxIcon.NoIcon);
        // Refreshes so the object reflects the database after a failed create.
        m_trigger.Refresh();
      }
      catch (OmoException omoEx)
      {
        OracleSVCDbg.WriteLine(omoEx);
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
          string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(omoEx.Message);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                "OracleUILTriggerDialog.CreateTriggerinDB",
            string.Format("Exception when creating trigger object {0} in database",
            strObjectName), 0,  omoEx);
        // Error code 4081 is treated as the trigger already existing; any other error is only
        // shown.
        if (omoEx.ErrorCode == 4081)
        {
          // trigger exists
          OracleVSGMsgBoxBtn bRet = OracleUILGlobal.VSGPkg.ShowMessageBox(
              OracleSVCRes.GetString(OracleRESStr.DialogCaptionAddTrigger),
              string.Format(
              OracleSVCRes.GetString(OracleRESStr.MsgPromptForReplacing),
              OracleSVCRes.GetString(OracleRESStr.NodeTypeTrig),
              strObjectName), 0, OracleVSGMsgBoxBtns.YesNo,
              OracleVSGMsgBoxBtn.No, OracleVSGMsgBoxIcon.NoIcon);
          if (bRet.DialogResult == DialogResult.Yes)
          {
            bReplace = true;
          }
        }
        else
        {
          OracleUILGlobal.VSGPkg.
                ShowMessageBox(OracleUILGlobal.UILContext.
                MessageBoxTitle, omoEx.Message, 0,
                OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                OracleVSGMsgBoxIcon.NoIcon);
        }
      }
      // Every path through here ends with the output pane footer.
      if (!bReplace)
      {
        OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
        return false;
      }
      try
      {
        OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(
            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgReplacing),
            OracleSVCRes.GetString(OracleRESStr.NodeTypeTrig), strObjectName));
        if (m_trigger.CreateOrReplace(true, OracleUILConn.AppendSchemaName))
        {
          m_trigger.Refresh();

          // Display message
          OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
          OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
          return true;
        }

        strErrorMessage = FormatErrorMessage(m_trigger.Errors);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                "OracleUILTriggerDialog.CreateTriggerinDB",
            string.Format("Error when replacing trigger object {0} in database: {1}",
            strObjectName, strErrorMessage), 0,  null);

        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.
                MessageBoxTitle, strErrorMessage, 0,
                OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
            OracleVSGMsgBoxIcon.NoIcon);
        m_trigger.Refresh();
      }
      catch (OmoException omoEx)
      {
        OracleSVCDbg.WriteLine(omoEx);
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
          string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(omoEx.Message);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                "OracleUILTriggerDialog.CreateTriggerinDB",
            string.Format("Exception when replacing trigger object {0} in database",
            strObjectName), 0,  omoEx);
        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.
                MessageBoxTitle, omoEx.Message, 0, OracleVSGMsgBoxBtns.Ok,
                OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
      }
      OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
      return false;
    }

    /// <summary>
    /// An overridden virtual function. Marks the dialog as cancelled
    /// unless it was closed with OK.
    /// </summary>
    /// <param name="result"></param>
    protected override void PostRun(DialogResult result)
    {
      // The UI dialog's result decides cancellation, not the result passed in.
      if (m_uivTriggerDlg.DialogResult != DialogResult.OK)
      {
        SetCancelled(true);
      }
    }

    /// <summary>
    /// Format error message for the trigger.
    /// </summary>
    /// <param name="errorCollection">The ErrorCollection object that need to format.</param>
    /// <returns>Formatted messages in string.</returns>
    private string FormatErrorMessage(ErrorCollection errorCollection)
    {
      // Counts errors and warnings and builds one message listing each entry on its own line.
      StringBuilder builder = new StringBuilder(1024);
      int errorCount = 0; int warningCount = 0;
      if (errorCollection != null)
      {
        foreach (Error errorObject in errorCollection)
        {
          if (errorObject.ErrorType == ErrorType.Warning)
          {
            warningCount++;
          }
          else if (errorObject.ErrorType == ErrorType.Error)
          {
            errorCount++;
          }
          builder.Append("\n");
          builder.Append(errorObject.Message + "\n");
        }
      }
      // If at least one warning and no errors, treat as success
      if (warningCount > 0 && errorCount == 0)
      {
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
          string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), errorCount, warningCount));
      }
      else
      {
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
          string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), errorCount, warningCount));
      }
      OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(builder.ToString());
      return builder.ToString();
    }

    /// <summary>
    /// Generate the sql to preview.
    /// </summary>
    internal void DisplayPreviewSqlDialog()
    {
      StringBuilder builder = null;
      try
      {
        builder = new StringBuilder(1024);
        // GetCreateSQL already uses CRLF, so this second replacement turns each CR LF into CR CR
        // LF.
        builder.Append(GetCreateSQL().Replace("\n", "\r\n"));
        OracleUILObjectType objectType = (IsTable) ? OracleUILObjectType.
                            TableTrigger : OracleUILObjectType.ViewTrigger;
        // Display preview sql dialog.
        OracleUILPreviewSqlDialog previewSqlDialog =
              new OracleUILPreviewSqlDialog(builder, this.Trigger.Name,
              this.OwnerSchemaName, objectType, m_connCtx);
        previewSqlDialog.Run();
      }
      catch (Exception ex)
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                "OracleUILTriggerDialog.DisplayPreviewSqlDialog",
            string.Format("Exception when displaying preview sql dialog from trigger dialog for trigger object {0}.{1}",
            this.Trigger.OwnerSchemaName, this.Trigger.Name), 0, ex);
      }
    }

    private OracleUIVTriggerDialog m_uivTriggerDlg;
    private OracleUILConnCtx m_connCtx;
    private TableViewBase m_table;
    private bool m_bIsTable;
    private TriggerBase m_trigger;
  }
}
