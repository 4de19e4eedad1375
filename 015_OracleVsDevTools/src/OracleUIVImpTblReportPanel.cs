/*
 * Keeps a running text log of table creation and data import in a multiline text box that fills
 * the base panel's content area. On construction it subscribes to four wizard events: creating a
 * table, table created, importing data and data imported. Each handler formats localized messages
 * and appends them to the box. Outcome lines are indented eight spaces and error details sixteen.
 * Nothing in the panel clears the box, so each event's text adds to what is already shown.
 */
namespace Oracle.VsDevTools
{
  /// <summary>
  /// Report panel for Import Tables Wizard.
  /// This type is internal.
  /// </summary>
  /// 
  internal class OracleUIVImpTblReportPanel : OracleUIVImpTblDynamicPanel
  {
    #region Control Instances
    private System.Windows.Forms.TextBox m_textBox;
    #endregion

    #region Constructors

    internal OracleUIVImpTblReportPanel(OracleUILImpTblWizard uilImpTblWizard)
      : base(uilImpTblWizard) 
    {
      // Uses m_pContent and m_uilImpTblWizard from the base panel, so it runs after the base
      // constructor.
      InitialComponent2();
    }
    #endregion

    #region Private Methods

    private void InitialComponent2()
    {
      m_textBox = new System.Windows.Forms.TextBox();
      // Suspending layout while the properties are set avoids a layout pass after each change;
      // ResumeLayout at the end applies them together.
      m_textBox.SuspendLayout();

      m_textBox.BackColor  = System.Drawing.SystemColors.ControlLight;
      m_textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
      m_textBox.Multiline = true;
      m_textBox.Dock = System.Windows.Forms.DockStyle.Fill;
      m_textBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;

      // Fill docking makes the text box take the whole content area and resize with it.
      this.m_pContent.Controls.Add(m_textBox);

      // The panel reports only through these four wizard events; it has no other input.
      m_uilImpTblWizard.CreatingTableEvent += new ImpTblCreatingTableEventHandler(this.OnCreatingTableEvent);
      m_uilImpTblWizard.CreatedTableEvent  += new ImpTblCreatedTableEventHandler(this.OnCreatedTableEvent);
      m_uilImpTblWizard.ImportingDataEvent += new ImpTblImportingDataEventHandler(this.OnImportingDataEvent);
      m_uilImpTblWizard.ImportedDataEvent  += new ImpTblImportedDataEventHandler(this.OnImportedDataEvent);

      m_textBox.ResumeLayout();
    }

    private void AppendText(string text)
    {
      // TextBox.AppendText adds at the end and moves the caret there, so the newest line scrolls
      // into view.
      m_textBox.AppendText(text);
    }

    private void AppendNewLine()
    {
      // A multiline TextBox breaks lines only on CR LF, which is why the handlers also turn bare
      // "\n" in error messages into "\r\n".
      AppendText("\r\n");
    }
    #endregion

    #region Private Fields

    /// <summary>
    /// Two indent levels: the first for outcome lines under a table heading, the second (twice as
    /// wide) for error details beneath them.
    /// </summary>
    private static readonly string s_indent1 = "        ";
    private static readonly string s_indent2 = "                ";

    /// <summary>
    /// Format strings are loaded once from resources on first use of the type; the handlers fill
    /// them with the table name or the inserted row count.
    /// </summary>
    private static readonly string s_createTableMessage = OracleSVCRes.GetString(OracleRESStr.MsgCreatingTable);
    private static readonly string s_creatingTableSuccess = OracleSVCRes.GetString(OracleRESStr.MsgCreatingTableSuccess);
    private static readonly string s_creatingTableFailError = OracleSVCRes.GetString(OracleRESStr.MsgCreatingTableFailError);
    private static readonly string s_creatingTableFail = OracleSVCRes.GetString(OracleRESStr.MsgCreatingTableFail);
    private static readonly string s_importingData = OracleSVCRes.GetString(OracleRESStr.MsgImportingData);
    private static readonly string s_importDataSuccess = OracleSVCRes.GetString(OracleRESStr.MsgImportDataSuccess);
    private static readonly string s_importDataFailError = OracleSVCRes.GetString(OracleRESStr.MsgImportDataFailError);
    private static readonly string s_importDataFail = OracleSVCRes.GetString(OracleRESStr.MsgImportDataFail);
    private static readonly string s_noDataImported = OracleSVCRes.GetString(OracleRESStr.MsgNoDataImported);
    #endregion

    #region Impl Tbl Report Panel Implementation
    internal void OnCreatingTableEvent (object sender, ImpTblCreatingTableEventArgs e)
    {
      // The blank line before each heading separates this table's block from the previous one in
      // the log.
      AppendNewLine();
      AppendText(string.Format(s_createTableMessage, e.TableName));
      AppendNewLine();
    }

    internal void OnImportingDataEvent (object sender, System.EventArgs e)
    {
      AppendText(s_importingData);
      AppendNewLine();
    }

    internal void OnCreatedTableEvent (object sender, ImpTblCreatedTableEventArgs e)
    {
      System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();
      
        // On error, three lines are written: the failure heading, the error text indented one
        // level deeper, and a closing failure line. The early return keeps the success line out.
        if (e.HasError)
      {
        sBuilder.Append(s_indent1);
        sBuilder.AppendLine(string.Format(s_creatingTableFailError, e.TableName));
        sBuilder.Append(s_indent2);
        // Turning "\n" into "\r\n" lets a multi-line error message show as separate lines in the
        // box.
        sBuilder.AppendLine(e.ErrorMessage.Replace("\n", "\r\n") );
                                    
        sBuilder.Append(s_indent1);
        sBuilder.AppendLine(string.Format(s_creatingTableFail, e.TableName));

        AppendText(sBuilder.ToString());

        return;
      }

      sBuilder.Append(s_indent1);
      sBuilder.AppendLine(string.Format(s_creatingTableSuccess, e.TableName));

      AppendText(sBuilder.ToString());
    }

    internal void OnImportedDataEvent (object sender, ImpTblImportedDataEventArgs e)
    {
      System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();

        //Print error messages.
      if (e.HasError)
      {
        sBuilder.Append(s_indent1);
        sBuilder.AppendLine(s_importDataFailError);
        
                // Without IgnoreErrors, only ErrorMessages[0] is printed, and the block ends with
                // the failure line instead of a row count.
                if (!e.IgnoreErrors)
        {
          //Here, only one error info is available
          if(e.ErrorMessages.Count > 0)
          {
            sBuilder.Append(s_indent2);
            string errorMessage = e.ErrorMessages[0] as string;
            errorMessage = errorMessage.Replace ("\n", "\r\n");
            sBuilder.AppendLine(errorMessage);
          }
          
          sBuilder.Append(s_indent1);
          sBuilder.AppendLine(s_importDataFail);
        }
        else
        {
          // With IgnoreErrors, every collected message is printed, and the block then ends with a
          // row count as on success. For example, two errors and RowInserted 5 give the failure
          // heading, two indented messages and the success line formatted with 5.
          foreach (string errorMessage in e.ErrorMessages)
          { 
            sBuilder.Append(s_indent2);
            string msg = errorMessage.Replace("\n", "\r\n");
            sBuilder.AppendLine(msg);
          }

          sBuilder.Append(s_indent1);
          // Zero inserted rows shows the no-data message rather than a success line with a count
          // of 0.
          if(e.RowInserted == 0)
          sBuilder.AppendLine(s_noDataImported);
          else
            sBuilder.AppendLine(string.Format(s_importDataSuccess, e.RowInserted));
        }
      }
      else
      {
        sBuilder.Append(s_indent1);
        if (e.RowInserted == 0)
          sBuilder.AppendLine(s_noDataImported);
        else
          sBuilder.AppendLine(string.Format(s_importDataSuccess, e.RowInserted));
      }
      // The whole block is built first and appended in one call, so each event updates the box
      // once. StringBuilder.AppendLine ends lines with Environment.NewLine, which is CR LF on
      // Windows.
      AppendText(sBuilder.ToString());
    }
    #endregion
    }
}
