/*
 * Provides the design view of a synonym document: Windows Forms controls are bound to columns of
 * the table behind the document data's DataRow, and the user picks either a local target object
 * (type, schema, name) or a remote one reached through a database link. The constructor builds the
 * controls, replaces captions with resource strings, then calls SetDefaultValues, which rebinds
 * every control and ends by calling SetLocalOrRemoteObj and EnableControls. Changing the local
 * object type or local schema writes those selections to the row and refills the object name list
 * from the document data. Typed identifiers are normalized when their text boxes validate; a
 * failure restores the previous text and sets IsValidationError on the document data. A refresh of
 * the document data reruns the rebinding.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools
{
  internal class OracleUIVSynonymDesignerDocView
    : OracleUIVDesDocViewBase
  {
    /// <summary>
    /// Control fields are created in InitializeComponent and set to null in Dispose; the local and
    /// remote groups sit inside their own panels, so enabling or disabling a panel switches its
    /// whole group at once.
    /// </summary>
    private System.Windows.Forms.Label m_schemaNameLabel;
    private System.Windows.Forms.ComboBox m_schemaNameComboBox;
    private System.Windows.Forms.Label m_synonymNameLabel;
    private System.Windows.Forms.TextBox m_synonymNameTextBox;
    private System.Windows.Forms.CheckBox m_createAsPublicCheckBox;
    private System.Windows.Forms.ComboBox m_localObjectNameComboBox;
    private System.Windows.Forms.Label m_localObjectNameLabel;
    private System.Windows.Forms.RadioButton m_localDbRadioButton;
    private System.Windows.Forms.RadioButton m_remoteDbRadioButton;
    private System.Windows.Forms.ComboBox m_localObjectTypeComboBox;
    private System.Windows.Forms.ComboBox m_localSchemaNameComboBox;
    private System.Windows.Forms.Label m_localSchemaNameLabel;
    private System.Windows.Forms.Label m_localObjectTypeLabel;
    private System.Windows.Forms.TextBox m_remoteSchemaNameTextBox;
    private System.Windows.Forms.TextBox m_remoteObjectNameTextBox;
    private System.Windows.Forms.Label m_dblinkLabel;
    private System.Windows.Forms.Label m_remoteSchemaNameLabel;
    private System.Windows.Forms.Label m_remoteObjectNameLabel;
    private System.Windows.Forms.ComboBox m_dblinkComboBox;
    private System.Windows.Forms.Panel m_localDbPanel;
    private System.Windows.Forms.Panel m_remoteDbPanel;
    /// <summary>
    /// Same document data object that is passed to the base constructor, kept with its
    /// synonym-specific type; its DataRow's table is the binding source for every bound control.
    /// </summary>
    private OracleUILSynonymDesignerDocData m_uilSynDesDocData;

    /// <summary> 
    /// Required method for designer support.
    /// </summary>
    private void InitializeComponent()
    {
      this.m_schemaNameLabel = new System.Windows.Forms.Label();
      this.m_schemaNameComboBox = new System.Windows.Forms.ComboBox();
      this.m_synonymNameLabel = new System.Windows.Forms.Label();
      this.m_synonymNameTextBox = new System.Windows.Forms.TextBox();
      this.m_createAsPublicCheckBox = new System.Windows.Forms.CheckBox();
      this.m_localDbRadioButton = new System.Windows.Forms.RadioButton();
      this.m_localDbPanel = new System.Windows.Forms.Panel();
      this.m_localObjectNameComboBox = new System.Windows.Forms.ComboBox();
      this.m_localObjectNameLabel = new System.Windows.Forms.Label();
      this.m_localObjectTypeComboBox = new System.Windows.Forms.ComboBox();
      this.m_localSchemaNameComboBox = new System.Windows.Forms.ComboBox();
      this.m_localSchemaNameLabel = new System.Windows.Forms.Label();
      this.m_localObjectTypeLabel = new System.Windows.Forms.Label();
      this.m_remoteDbRadioButton = new System.Windows.Forms.RadioButton();
      this.m_remoteDbPanel = new System.Windows.Forms.Panel();
      this.m_remoteSchemaNameTextBox = new System.Windows.Forms.TextBox();
      this.m_remoteObjectNameTextBox = new System.Windows.Forms.TextBox();
      this.m_remoteObjectNameLabel = new System.Windows.Forms.Label();
      this.m_remoteSchemaNameLabel = new System.Windows.Forms.Label();
      this.m_dblinkComboBox = new System.Windows.Forms.ComboBox();
      this.m_dblinkLabel = new System.Windows.Forms.Label();
      this.m_pContent.SuspendLayout();
      this.m_localDbPanel.SuspendLayout();
      this.m_remoteDbPanel.SuspendLayout();
      // 
      // m_pContent
      // 
      this.m_pContent.Controls.Add(this.m_schemaNameLabel);
      this.m_pContent.Controls.Add(this.m_schemaNameComboBox);
      this.m_pContent.Controls.Add(this.m_synonymNameLabel);
      this.m_pContent.Controls.Add(this.m_synonymNameTextBox);
      this.m_pContent.Controls.Add(this.m_localDbRadioButton);
      this.m_pContent.Controls.Add(this.m_localDbPanel);
      this.m_pContent.Controls.Add(this.m_remoteDbRadioButton);
      this.m_pContent.Controls.Add(this.m_remoteDbPanel);
      this.m_pContent.Controls.Add(this.m_createAsPublicCheckBox);
      this.m_pContent.Name = "m_pContent";
      this.m_pContent.Size = new System.Drawing.Size(1060, 663);
      // 
      // m_schemaNameLabel
      // 
      this.m_schemaNameLabel.AutoSize = true;
      this.m_schemaNameLabel.Location = new System.Drawing.Point(12, 12);
      this.m_schemaNameLabel.Name = "m_schemaNameLabel";
      this.m_schemaNameLabel.Size = new System.Drawing.Size(79, 17);
      this.m_schemaNameLabel.TabIndex = 1;
      this.m_schemaNameLabel.Text = "&Schema name:";
      this.m_schemaNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_schemaNameComboBox
      // 
      this.m_schemaNameComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_schemaNameComboBox.Location = new System.Drawing.Point(164, 12);
      this.m_schemaNameComboBox.Name = "m_schemaNameComboBox";
      this.m_schemaNameComboBox.Size = new System.Drawing.Size(252, 21);
      this.m_schemaNameComboBox.TabIndex = 2;
      this.m_schemaNameComboBox.SelectedIndexChanged += new System.EventHandler(this.OnSchemaNameComboBox_SelectedIndexChanged);
      // 
      // m_synonymNameLabel
      // 
      this.m_synonymNameLabel.AutoSize = true;
      this.m_synonymNameLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_synonymNameLabel.Location = new System.Drawing.Point(12, 36);
      this.m_synonymNameLabel.Name = "m_synonymNameLabel";
      this.m_synonymNameLabel.Size = new System.Drawing.Size(87, 17);
      this.m_synonymNameLabel.TabIndex = 3;
      this.m_synonymNameLabel.Text = "S&ynonym Name:";
      this.m_synonymNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_synonymNameTextBox
      // 
      this.m_synonymNameTextBox.Location = new System.Drawing.Point(164, 36);
      this.m_synonymNameTextBox.MaxLength = 30;
      this.m_synonymNameTextBox.Name = "m_synonymNameTextBox";
      this.m_synonymNameTextBox.Size = new System.Drawing.Size(252, 21);
      this.m_synonymNameTextBox.TabIndex = 4;
      this.m_synonymNameTextBox.Text = "";
      this.m_synonymNameTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnSynonymNameTextBox_Validating);
      // 
      // m_createAsPublicCheckBox
      // 
      this.m_createAsPublicCheckBox.Location = new System.Drawing.Point(12, 276);
      this.m_createAsPublicCheckBox.Name = "m_createAsPublicCheckBox";
      this.m_createAsPublicCheckBox.Size = new System.Drawing.Size(360, 24);
      this.m_createAsPublicCheckBox.TabIndex = 21;
      this.m_createAsPublicCheckBox.Text = "&Create as public";
      this.m_createAsPublicCheckBox.CheckedChanged += new System.EventHandler(this.OnCreateAsPublicCheckBox_CheckedChanged);
      // 
      // m_localDbRadioButton
      // 
      this.m_localDbRadioButton.Checked = true;
      this.m_localDbRadioButton.Location = new System.Drawing.Point(12, 72);
      this.m_localDbRadioButton.Name = "m_localDbRadioButton";
      this.m_localDbRadioButton.Size = new System.Drawing.Size(546, 24);
      this.m_localDbRadioButton.TabIndex = 5;
      this.m_localDbRadioButton.TabStop = true;
      this.m_localDbRadioButton.Text = "Create as alias for &local database object";
      this.m_localDbRadioButton.CheckedChanged += new System.EventHandler(this.OnLocalDbRadioButton_CheckedChanged);
      // 
      // m_localDbPanel
      // 
      this.m_localDbPanel.Controls.Add(this.m_localObjectNameComboBox);
      this.m_localDbPanel.Controls.Add(this.m_localObjectNameLabel);
      this.m_localDbPanel.Controls.Add(this.m_localObjectTypeComboBox);
      this.m_localDbPanel.Controls.Add(this.m_localSchemaNameComboBox);
      this.m_localDbPanel.Controls.Add(this.m_localSchemaNameLabel);
      this.m_localDbPanel.Controls.Add(this.m_localObjectTypeLabel);
      this.m_localDbPanel.Location = new System.Drawing.Point(24, 96);
      this.m_localDbPanel.Name = "m_localDbPanel";
      this.m_localDbPanel.Size = new System.Drawing.Size(400, 72);
      this.m_localDbPanel.TabIndex = 6;
      // 
      // m_localObjectNameComboBox
      // 
      this.m_localObjectNameComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_localObjectNameComboBox.Location = new System.Drawing.Point(140, 48);
      this.m_localObjectNameComboBox.Name = "m_localObjectNameComboBox";
      this.m_localObjectNameComboBox.Size = new System.Drawing.Size(252, 21);
      this.m_localObjectNameComboBox.TabIndex = 12;
      // 
      // m_localObjectNameLabel
      // 
      this.m_localObjectNameLabel.AutoSize = true;
      this.m_localObjectNameLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_localObjectNameLabel.Location = new System.Drawing.Point(0, 48);
      this.m_localObjectNameLabel.Name = "m_localObjectNameLabel";
      this.m_localObjectNameLabel.Size = new System.Drawing.Size(72, 17);
      this.m_localObjectNameLabel.TabIndex = 11;
      this.m_localObjectNameLabel.Text = "Object n&ame:";
      this.m_localObjectNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_localObjectTypeComboBox
      // 
      this.m_localObjectTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_localObjectTypeComboBox.Location = new System.Drawing.Point(140, 0);
      this.m_localObjectTypeComboBox.Name = "m_localObjectTypeComboBox";
      this.m_localObjectTypeComboBox.Size = new System.Drawing.Size(252, 21);
      this.m_localObjectTypeComboBox.TabIndex = 8;
      this.m_localObjectTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.OnObjectTypeComboBox_SelectedIndexChanged);
      // 
      // m_localSchemaNameComboBox
      // 
      this.m_localSchemaNameComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_localSchemaNameComboBox.Location = new System.Drawing.Point(140, 24);
      this.m_localSchemaNameComboBox.Name = "m_localSchemaNameComboBox";
      this.m_localSchemaNameComboBox.Size = new System.Drawing.Size(252, 21);
      this.m_localSchemaNameComboBox.TabIndex = 10;
      this.m_localSchemaNameComboBox.SelectedIndexChanged += new System.EventHandler(this.OnSourceSchemaNameComboBox_SelectedIndexChanged);
      // 
      // m_localSchemaNameLabel
      // 
      this.m_localSchemaNameLabel.AutoSize = true;
      this.m_localSchemaNameLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_localSchemaNameLabel.Location = new System.Drawing.Point(0, 24);
      this.m_localSchemaNameLabel.Name = "m_localSchemaNameLabel";
      this.m_localSchemaNameLabel.Size = new System.Drawing.Size(80, 17);
      this.m_localSchemaNameLabel.TabIndex = 9;
      this.m_localSchemaNameLabel.Text = "Sc&hema Name:";
      this.m_localSchemaNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_localObjectTypeLabel
      // 
      this.m_localObjectTypeLabel.AutoSize = true;
      this.m_localObjectTypeLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_localObjectTypeLabel.Location = new System.Drawing.Point(0, 0);
      this.m_localObjectTypeLabel.Name = "m_localObjectTypeLabel";
      this.m_localObjectTypeLabel.Size = new System.Drawing.Size(66, 17);
      this.m_localObjectTypeLabel.TabIndex = 7;
      this.m_localObjectTypeLabel.Text = "Object &type:";
      this.m_localObjectTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_remoteDbRadioButton
      // 
      this.m_remoteDbRadioButton.Location = new System.Drawing.Point(12, 168);
      this.m_remoteDbRadioButton.Name = "m_remoteDbRadioButton";
      this.m_remoteDbRadioButton.Size = new System.Drawing.Size(541, 24);
      this.m_remoteDbRadioButton.TabIndex = 13;
      this.m_remoteDbRadioButton.Text = "Create as alias for &remote database object(DB Link)";
      // 
      // m_remoteDbPanel
      // 
      this.m_remoteDbPanel.Controls.Add(this.m_remoteSchemaNameTextBox);
      this.m_remoteDbPanel.Controls.Add(this.m_remoteObjectNameTextBox);
      this.m_remoteDbPanel.Controls.Add(this.m_remoteObjectNameLabel);
      this.m_remoteDbPanel.Controls.Add(this.m_remoteSchemaNameLabel);
      this.m_remoteDbPanel.Controls.Add(this.m_dblinkComboBox);
      this.m_remoteDbPanel.Controls.Add(this.m_dblinkLabel);
      this.m_remoteDbPanel.Enabled = false;
      this.m_remoteDbPanel.Location = new System.Drawing.Point(24, 192);
      this.m_remoteDbPanel.Name = "m_remoteDbPanel";
      this.m_remoteDbPanel.Size = new System.Drawing.Size(400, 72);
      this.m_remoteDbPanel.TabIndex = 14;
      // 
      // m_remoteSchemaNameTextBox
      // 
      this.m_remoteSchemaNameTextBox.Location = new System.Drawing.Point(140, 24);
      this.m_remoteSchemaNameTextBox.Name = "m_remoteSchemaNameTextBox";
      this.m_remoteSchemaNameTextBox.Size = new System.Drawing.Size(252, 21);
      this.m_remoteSchemaNameTextBox.TabIndex = 18;
      this.m_remoteSchemaNameTextBox.Text = "";
      this.m_remoteSchemaNameTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnRemoteSchemaNameTextBox_Validating);
      // 
      // m_remoteObjectNameTextBox
      // 
      this.m_remoteObjectNameTextBox.Location = new System.Drawing.Point(140, 48);
      this.m_remoteObjectNameTextBox.Name = "m_remoteObjectNameTextBox";
      this.m_remoteObjectNameTextBox.Size = new System.Drawing.Size(252, 21);
      this.m_remoteObjectNameTextBox.TabIndex = 20;
      this.m_remoteObjectNameTextBox.Text = "";
      this.m_remoteObjectNameTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnRemoteObjectNameTextBox_Validating);
      // 
      // m_remoteObjectNameLabel
      // 
      this.m_remoteObjectNameLabel.AutoSize = true;
      this.m_remoteObjectNameLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_remoteObjectNameLabel.Location = new System.Drawing.Point(0, 48);
      this.m_remoteObjectNameLabel.Name = "m_remoteObjectNameLabel";
      this.m_remoteObjectNameLabel.Size = new System.Drawing.Size(72, 17);
      this.m_remoteObjectNameLabel.TabIndex = 19;
      this.m_remoteObjectNameLabel.Text = "Object n&ame:";
      this.m_remoteObjectNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_remoteSchemaNameLabel
      // 
      this.m_remoteSchemaNameLabel.AutoSize = true;
      this.m_remoteSchemaNameLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_remoteSchemaNameLabel.Location = new System.Drawing.Point(0, 24);
      this.m_remoteSchemaNameLabel.Name = "m_remoteSchemaNameLabel";
      this.m_remoteSchemaNameLabel.Size = new System.Drawing.Size(79, 17);
      this.m_remoteSchemaNameLabel.TabIndex = 17;
      this.m_remoteSchemaNameLabel.Text = "Sc&hema name:";
      this.m_remoteSchemaNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_dblinkComboBox
      // 
      this.m_dblinkComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_dblinkComboBox.Location = new System.Drawing.Point(140, 0);
      this.m_dblinkComboBox.Name = "m_dblinkComboBox";
      this.m_dblinkComboBox.Size = new System.Drawing.Size(252, 21);
      this.m_dblinkComboBox.TabIndex = 16;
      // 
      // m_dblinkLabel
      // 
      this.m_dblinkLabel.AutoSize = true;
      this.m_dblinkLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_dblinkLabel.Location = new System.Drawing.Point(0, 0);
      this.m_dblinkLabel.Name = "m_dblinkLabel";
      this.m_dblinkLabel.Size = new System.Drawing.Size(75, 17);
      this.m_dblinkLabel.TabIndex = 15;
      this.m_dblinkLabel.Text = "&Database link:";
      this.m_dblinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      //
      // OracleUIVSynonymDesignerDocView
      // 
      this.Name = "OracleUIVSynonymDesignerDocView";
      this.Size = new System.Drawing.Size(1064, 725);

      this.m_pContent.ResumeLayout(false);
      this.m_localDbPanel.ResumeLayout(false);
      this.m_remoteDbPanel.ResumeLayout(false);
    }

    /// <summary>
    /// Initializes strings from the resource file.
    /// </summary>
    void InitializeFromResourceFile()
    {
      // Must run after InitializeComponent, because it overwrites the design-time captions; some
      // captions get a colon appended here, while the schema name captions are used exactly as the
      // resource returns them.
      m_schemaNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSchemaName2);
      m_synonymNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSynonymName) + ":";
      m_localDbRadioButton.Text = OracleSVCRes.GetString(OracleRESStr.CaptionCreateAsLocal);
      m_localObjectTypeLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionObjectType) + ":";
      m_localSchemaNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSchemaName3);
      m_localObjectNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionObjectName) + ":";
      m_remoteDbRadioButton.Text = OracleSVCRes.GetString(OracleRESStr.CaptionCreateAsRemote);
      m_dblinkLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionDatabaseLink) + ":";
      m_remoteSchemaNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSchemaName3);
      m_remoteObjectNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionObjectName) + ":";
      m_createAsPublicCheckBox.Text = OracleSVCRes.GetString(OracleRESStr.CaptionCreateAsPublic);
    }

    /// <summary>
    /// Provides handling for the synonym name textbox validating event.
    /// Checks to see if the user explicitly quoted the name using double quotes.
    /// If quoted, preseve the letter case of the input string. 
    /// If not quoted, the letter case of the input string is changed to uppercase.
    /// </summary>
    /// <param name="o">objects firing the event</param>
    /// <param name="e">event arguments</param>
    private void OnSynonymNameTextBox_Validating(object o, System.ComponentModel.CancelEventArgs e)
    {
      // The control is taken with 'as', so the handler relies on being attached only to a TextBox.
      System.Windows.Forms.TextBox textBox = o as System.Windows.Forms.TextBox;
      try
      {
        string temp = null;
        string newName = null;
        // ParseIdentifier gives the bare name and FormatIdentifier turns it back into the display
        // form; an identifier that cannot be parsed throws and is handled in the catch below.
        OracleUIVHelper.ParseIdentifier(textBox.Text, out newName, true);
        temp = OracleUIVHelper.FormatIdentifier(newName);
        string existingView;
        // The document id combines the new name, the current synonym schema, the "Synonym" kind
        // and the connection id, so it names the designer a synonym with this name would belong
        // to.
        string sSchemaName = m_uilSynDesDocData.SynonymSchema;
        string sDocId = OracleUILDocDataBase.GetDocId(newName,
          sSchemaName,
          "Synonym",
          m_uilSynDesDocData.ConnCtx.UILConn.Id);
        // If another designer already holds that id, the rename is refused: e.Cancel keeps focus
        // in the box, the text reverts to the stored SynonymName, and ClearUndo stops Undo from
        // bringing the rejected name back.
        if (OracleUILHelper.IsDesignerOpen(sDocId, out existingView, m_uilSynDesDocData))
        {
          this.ShowErrorDialog(existingView);
          e.Cancel = true;
          string existingSynName = m_uilSynDesDocData.SynonymName;
          textBox.Text = OracleUIVHelper.FormatIdentifier(existingSynName);
          textBox.ClearUndo();
          m_uilSynDesDocData.IsValidationError = true;
        }
        else
        {
          // On success the box and SynonymName receive the same formatted string; the Name column
          // binding uses OnValidation, so the row is updated from this box only through
          // validation.
          textBox.Text = temp;
          m_uilSynDesDocData.SynonymName = temp;
          textBox.ClearUndo();
        }
      }
      catch (Exception ex)
      {
        // Any exception is logged to the debug output and the Visual Studio activity log, the
        // warning box appears only when prompting is allowed, and the text reverts to SynonymName;
        // e.Cancel is not set here, so focus may still leave the box.
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(
          OracleVSTraceMsgType.EXCEPTION,
          string.Format("OracleUIVSynonymDesignerDocData.OnSynoymNameTextBox_Validating for synonym designer: {0}",
          this.UILDocData.Caption),
          string.Format("Exception when validating synonym name.Invalid value {0} specified",
          textBox.Text),
          0,
          ex);
        if (OracleUILGlobal.UILContext.CanPrompt)
        {
          OracleUILGlobal.VSGPkg.ShowMessageBox(
          OracleUILGlobal.UILContext.MessageBoxTitle,
          string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified) + "\n",
            textBox.Text),
          0,
          OracleVSGMsgBoxBtns.Ok,
          OracleVSGMsgBoxBtn.Ok,
          OracleVSGMsgBoxIcon.Warning);
        }
        string name = m_uilSynDesDocData.SynonymName;
        textBox.Text = OracleUIVHelper.FormatIdentifier(name);
        textBox.ClearUndo();
        m_uilSynDesDocData.IsValidationError = true;
      }
    }

    /// <summary>
    /// Provides handling for the object type combobox selected index changed event.
    /// </summary>
    /// <param name="sender">objects firing the event</param>
    /// <param name="e">event arguments</param>
    private void OnObjectTypeComboBox_SelectedIndexChanged(Object sender, System.EventArgs e)
    {
      // The local schema list is filled on demand, the first time a type is chosen while no local
      // schema is selected.
      if (m_localSchemaNameComboBox.SelectedIndex < 0)
      {
        this.PopulateLocalSchemaNamesComboBox();
      }

      if (m_localObjectTypeComboBox.SelectedIndex >= 0)
      {
        // When the entry at index 6 of the type list is chosen, the local schema is pinned to the
        // quoted PUBLIC entry and the schema combo is disabled so it cannot be changed.
        if (m_localObjectTypeComboBox.SelectedIndex == 6)
        {
          //package
          int iIndex = m_localSchemaNameComboBox.Items.IndexOf("\"PUBLIC\"");
          // PUBLIC is added to the list only if CanAddSchema allows it for the connection's
          // PreserveCase setting; otherwise the selection falls back to the first schema.
          if (iIndex < 0)
          {
            if(OracleUILHelper.CanAddSchema(m_uilSynDesDocData.ConnCtx.UILConn.OmoConn.PreserveCase,
              "\"PUBLIC\""))
            {
              m_localSchemaNameComboBox.Items.Add("\"PUBLIC\"");
              m_localSchemaNameComboBox.SelectedIndex = 
                m_localSchemaNameComboBox.Items.IndexOf("\"PUBLIC\"");
            }
            else
              m_localSchemaNameComboBox.SelectedIndex = 0;
          }
          else
          {
            m_localSchemaNameComboBox.SelectedIndex = iIndex;
          }
          m_localSchemaNameComboBox.Enabled = false;
        }
        else
        {
          // For any other type the PUBLIC entry that the branch above may have added is removed,
          // and the schema combo becomes editable again.
          int iIndex = m_localSchemaNameComboBox.Items.IndexOf("\"PUBLIC\"");
          if (iIndex > 0)
          {
            m_localSchemaNameComboBox.Items.Remove("\"PUBLIC\"");
            m_localSchemaNameComboBox.SelectedIndex = 0;
          }
          m_localSchemaNameComboBox.Enabled = true;
        }
        // Changing the schema selection above also raises
        // OnSourceSchemaNameComboBox_SelectedIndexChanged, which refills the names as well, so the
        // name list can be rebuilt more than once for one type change.
        this.PopulateLocalObjectNamesComboBox();
      }
    }

    /// <summary>
    /// Guards the owner schema choice the same way the name validator guards the synonym name: the
    /// pair of schema and name must not already be open in another designer.
    /// </summary>
    private void OnSchemaNameComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      if (((ComboBox)sender).SelectedIndex < 0)
      {
        return;
      }
      string sSchemaName = (string)((ComboBox)sender).SelectedItem;
      // Combo items are in display form, so the schema is parsed back to the bare name before the
      // document id is built, matching the bare name used by the name validator.
      OracleUIVHelper.ParseIdentifier(sSchemaName, out sSchemaName);
      string existingView;
      string synonymName = m_uilSynDesDocData.SynonymName;
      string sDocId = OracleUILDocDataBase.GetDocId(synonymName,
        sSchemaName,
        "Synonym",
        m_uilSynDesDocData.ConnCtx.UILConn.Id);
      if (OracleUILHelper.IsDesignerOpen(sDocId, out existingView, m_uilSynDesDocData))
      {
        // Setting SelectedIndex re-raises this handler with the restored schema; if the formatted
        // schema is not in the list, IndexOf returns -1, the selection is cleared, and the handler
        // stops at its first check.
        this.ShowErrorDialog(existingView);
        string synName = m_uilSynDesDocData.SynonymSchema;
        m_schemaNameComboBox.SelectedIndex = m_schemaNameComboBox.Items.IndexOf(OracleUIVHelper.FormatIdentifier(synName));
      }
    }

    /// <summary>
    /// Provides handling for the source schema name combobox selected index changed event.
    /// </summary>
    /// <param name="sender">objects firing the event</param>
    /// <param name="e">event arguments</param>
    private void OnSourceSchemaNameComboBox_SelectedIndexChanged(Object sender, System.EventArgs e)
    {
      // Any change of the local schema refills the object name list for the current type and
      // schema.
      this.PopulateLocalObjectNamesComboBox();
    }

    /// <summary>
    /// Provides handling for the create as public checkbox checked event.
    /// </summary>
    /// <param name="sender">objects firing the event</param>
    /// <param name="e">event arguments</param>
    private void OnCreateAsPublicCheckBox_CheckedChanged(Object sender, System.EventArgs e)
    {
      // A public synonym has no owner schema, so the schema label and combo are disabled while the
      // box is checked; the check state reaches the IsPublic column through its binding.
      if (((CheckBox)sender).CheckState == CheckState.Checked)
      {
        //disable the schema label & combobox
        m_schemaNameLabel.Enabled = false;
        m_schemaNameComboBox.Enabled = false;
      }
      else
      {
        m_schemaNameLabel.Enabled = true;
        m_schemaNameComboBox.Enabled = true;
      }
    }

    /// <summary>
    /// Provides handling for the remote object name textbox validating event.
    /// Checks to see if the user explicitly quoted the name using double quotes.
    /// If quoted, preseve the letter case of the input string.
    /// If not quoted, the letter case of the input string is changed to uppercase.
    /// </summary>
    /// <param name="o">objects firing the event</param>
    /// <param name="e">event arguments</param>
    private void OnRemoteObjectNameTextBox_Validating(object o, System.ComponentModel.CancelEventArgs e)
    {
      System.Windows.Forms.TextBox textBox = o as System.Windows.Forms.TextBox;
      // An empty box is accepted unchanged and skips parsing.
      if (textBox.Text == string.Empty)
      {
        return;
      }
      try
      {
        string newName = null;
        OracleUIVHelper.ParseIdentifier(textBox.Text, out newName, true);
        textBox.Text = OracleUIVHelper.FormatIdentifier(newName);
        textBox.ClearUndo();
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(
          OracleVSTraceMsgType.EXCEPTION,
          string.Format("OracleUIVSynonymDesignerDocData.OnRemoteObjectNameTextBox_Validating for synonym designer: {0}",
          this.UILDocData.Caption),
          string.Format("Exception when processing the user selected synonym remote (database link) source object name. Invalid value {0} specified",
          textBox.Text),
          0,
          ex);
        if (OracleUILGlobal.UILContext.CanPrompt)
        {
          OracleUILGlobal.VSGPkg.ShowMessageBox(
          OracleUILGlobal.UILContext.MessageBoxTitle,
          string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified) + "\n",
            textBox.Text),
          0,
          OracleVSGMsgBoxBtns.Ok,
          OracleVSGMsgBoxBtn.Ok,
          OracleVSGMsgBoxIcon.Warning);
        }
        // Undo returns the text that was there before the last edit, because every successful
        // validation clears the undo buffer; focus is not held, since e.Cancel stays false.
        textBox.Undo();
        textBox.ClearUndo();
        m_uilSynDesDocData.IsValidationError = true;
      }
    }

    /// <summary>
    /// Provides handling for the remote schema name textbox validating event.
    /// Checks to see if the user explicitly quoted the name using double quotes.
    /// If quoted, preseve the letter case of the input string.
    /// If not quoted, the letter case of the input string is changed to uppercase.
    /// </summary>
    /// <param name="o">objects firing the event</param>
    /// <param name="e">event arguments</param>
    private void OnRemoteSchemaNameTextBox_Validating(object o, System.ComponentModel.CancelEventArgs e)
    {
      System.Windows.Forms.TextBox textBox = o as System.Windows.Forms.TextBox;
      if (textBox.Text == string.Empty)
      {
        return;
      }
      try
      {
        string parsedValue = null;
        OracleUIVHelper.ParseIdentifier(textBox.Text, out parsedValue, true);
        textBox.Text = OracleUIVHelper.FormatIdentifier(parsedValue);
        textBox.ClearUndo();
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(
          OracleVSTraceMsgType.EXCEPTION,
          string.Format("OracleUIVSynonymDesignerDocData.OnRemoteSchemaNameTextBox_Validating for synonym designer: {0}",
          this.UILDocData.Caption),
          string.Format("Exception when parsing the user selected synonym remote (database link) source object owner schema name. Invalid value {0} specified",
          textBox.Text),
          0,
          ex);
        if (OracleUILGlobal.UILContext.CanPrompt)
        {
          OracleUILGlobal.VSGPkg.ShowMessageBox(
          OracleUILGlobal.UILContext.MessageBoxTitle,
          string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified) + "\n",
            textBox.Text),
          0,
          OracleVSGMsgBoxBtns.Ok,
          OracleVSGMsgBoxBtn.Ok,
          OracleVSGMsgBoxIcon.Warning);
        }
        // Restores and flags the value in the same way as the remote object name handler.
        textBox.Undo();
        textBox.ClearUndo();
        m_uilSynDesDocData.IsValidationError = true;
      }
    }
    
    /// <summary>
    /// Provides handling for the local database object radiobutton checked event.
    /// </summary>
    /// <param name="sender">objects firing the event</param>
    /// <param name="e">event arguments</param>
    private void OnLocalDbRadioButton_CheckedChanged(object sender, System.EventArgs e)
    {
      // Only the local radio button has a handler; both buttons share the content panel, so
      // checking the remote one unchecks this one and raises this handler with false.
      SetLocalOrRemoteObj((sender as RadioButton).Checked);
    }

    /// <summary>
    /// Constructor 
    /// </summary>
    /// <param name="uilSynDesDoc">The corresponding docuemnt data</param>
    internal OracleUIVSynonymDesignerDocView(OracleUILSynonymDesignerDocData uilSynDesDoc): 
      base(uilSynDesDoc)
    {
      // Stored before InitializeComponent because SetDefaultValues, called below, reads the
      // document data for schemas, bindings and flags.
      m_uilSynDesDocData = uilSynDesDoc;
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
      InitializeFromResourceFile();
      // SetDefaultValues needs both the controls and the document data, so it runs after
      // InitializeComponent and after the field is set.
      SetDefaultValues();
      this.ViewCaption = OracleSVCRes.GetString(OracleRESStr.CaptionDesign);
      this.PerformLayout();
      OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);
    }

    /// <summary>
    /// Returns at once if the control is already disposed; event handlers are detached only on an
    /// explicit dispose, while the fields are set to null in both cases before the base class
    /// disposes.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (this.IsDisposed)
      {
        return;
      }
      if (disposing)
      {
        if (m_schemaNameComboBox != null)
        {
          m_schemaNameComboBox.SelectedIndexChanged -= new System.EventHandler(this.OnSchemaNameComboBox_SelectedIndexChanged);
        }
        if (m_synonymNameTextBox != null)
        {
          m_synonymNameTextBox.Validating -= new System.ComponentModel.CancelEventHandler(this.OnSynonymNameTextBox_Validating);
        }
        if (m_createAsPublicCheckBox != null)
        {
          m_createAsPublicCheckBox.CheckedChanged -= new System.EventHandler(this.OnCreateAsPublicCheckBox_CheckedChanged);
        }
        if (m_localDbRadioButton != null)
        {
          m_localDbRadioButton.CheckedChanged -= new System.EventHandler(this.OnLocalDbRadioButton_CheckedChanged);
        }
        if (m_localObjectTypeComboBox != null)
        {
          m_localObjectTypeComboBox.SelectedIndexChanged -= new System.EventHandler(this.OnObjectTypeComboBox_SelectedIndexChanged);
        }
        if (m_localSchemaNameComboBox != null)
        {
          m_localSchemaNameComboBox.SelectedIndexChanged -= new System.EventHandler(this.OnSourceSchemaNameComboBox_SelectedIndexChanged);
        }
      }
      m_schemaNameLabel = null;
      m_schemaNameComboBox = null;
      m_synonymNameLabel = null;
      m_synonymNameTextBox = null;
      m_createAsPublicCheckBox = null;
      m_localObjectNameComboBox = null;
      m_localObjectNameLabel = null;
      m_localDbRadioButton = null;
      m_remoteDbRadioButton = null;
      m_localObjectTypeComboBox = null;
      m_localSchemaNameComboBox = null;
      m_localSchemaNameLabel = null;
      m_localObjectTypeLabel = null;
      m_remoteSchemaNameTextBox = null;
      m_remoteObjectNameTextBox = null;
      m_dblinkLabel = null;
      m_remoteSchemaNameLabel = null;
      m_remoteObjectNameLabel = null;
      m_dblinkComboBox = null;
      m_localDbPanel = null;
      m_remoteDbPanel = null;
      m_uilSynDesDocData = null;
      base.Dispose(disposing);
    }

    /// <summary>
    /// Callback called to be notified when the underlying base data class is refreshed.
    /// </summary>
    /// <param name="sender">objects firing the event</param>
    /// <param name="args">event arguments</param>
    protected override void OnDocDataRefreshed(object sender, OracleUILDocDataRefreshEventArgs args)
    {
      // Rebinding comes first so that the enabled state is worked out from the refreshed row.
      this.SetDefaultValues();
      this.EnableControls();
      base.OnDocDataRefreshed(sender, args);
    }

    /// <summary>
    /// Enable or disbale controls based on certain conditions
    /// </summary>
    internal void EnableControls()
    {
      // A new document lets the user set the owner schema, the name and the public flag; focus
      // goes to the name box.
      if (m_uilSynDesDocData.IsNew)
      {
        //enable the schema label & combobox, synonym name label & textbox and create as public check box
        m_schemaNameLabel.Enabled = true;
        m_schemaNameComboBox.Enabled = true;
        m_synonymNameLabel.Enabled = true;
        m_synonymNameTextBox.Enabled = true;
        m_createAsPublicCheckBox.Enabled = true;
        //This is to consider the fact that user may want to change the selection value
        //from the default choice that the tool offers when the designer was launched
        m_synonymNameTextBox.Focus();
      }
      else
      {
        //disable the schema label & combobox
        m_schemaNameLabel.Enabled = false;
        // For an existing synonym the owner schema and the public flag are fixed.
        m_schemaNameComboBox.Enabled = false;

        // Example: a public synonym, or one whose schema differs from the connection's user id,
        // keeps its name box disabled; a private synonym owned by the connected user can be
        // renamed.
        bool bIsPublic = (bool)m_uilSynDesDocData.DataRow["IsPublic"];
        string existingSchema = m_uilSynDesDocData.SynonymSchema;
        // Both sides go through FormatIdentifier so that the schema and the user id are compared
        // in the same display form; the comparison is case-sensitive.
        if (bIsPublic || string.Compare(OracleUIVHelper.FormatIdentifier(existingSchema),
            OracleUIVHelper.FormatIdentifier(m_uilSynDesDocData.ConnCtx.UILConn.UserId)) != 0)
        {
          // public synonyms and synonyms of other schemas cannot be renamed here
          m_synonymNameLabel.Enabled = false;
          m_synonymNameTextBox.Enabled = false;
        }
        else
        {
          //enable the synonym name label & textbox
          m_synonymNameLabel.Enabled = true;
          m_synonymNameTextBox.Enabled = true;
        }
        m_createAsPublicCheckBox.Enabled = false;
      }
    }

    /// <summary>
    /// Poluate schema names combobox - local schema names.
    /// </summary>
    private void PopulateLocalSchemaNamesComboBox()
    {
      // 'as string' yields null when localObjSchema holds no string; after the combo is filled,
      // WriteValue copies its SelectedItem back into the row so the column and the combo agree.
      string localSchemaName = m_uilSynDesDocData.DataRow["localObjSchema"] as string;
      OracleUIVHelper.InitializeSchemaComboBox(
        m_localSchemaNameComboBox, 
        m_uilSynDesDocData.UserSchemaNames,
        true, 
        localSchemaName, 
        OracleUILHelper.PreserveCase(m_uilSynDesDocData.ConnCtx));
      // DataBindings[0] is the single binding added in SetDefaultValues, so this method needs
      // SetDefaultValues to have run first.
      m_localSchemaNameComboBox.DataBindings[0].WriteValue();
    }

    /// <summary>
    /// Populate schema object types combobox.
    /// </summary>
    private void PopulateLocalObjectTypesComboBox()
    {
      // The type list is filled only while nothing is selected; the selection is what prevents the
      // list being added a second time.
      if (m_localObjectTypeComboBox.SelectedIndex < 0)
      {
        m_localObjectTypeComboBox.Items.AddRange(m_uilSynDesDocData.SupportedObjectTypes.ToArray());

        // A new document starts on the first type and writes it to localObjType; an existing one
        // reads the stored type into the combo, and either change raises the type handler that
        // fills schemas and names.
        if (m_uilDocData.IsNew)
        {
          m_localObjectTypeComboBox.SelectedIndex = 0;
          m_localObjectTypeComboBox.DataBindings[0].WriteValue();
        }
        else
        {
          m_localObjectTypeComboBox.DataBindings[0].ReadValue();
        }
      }
    }

    /// <summary>
    /// Poluate schema object names.
    /// </summary>
    private void PopulateLocalObjectNamesComboBox()
    {
      // Writes the current type and schema selections into the row before ObjectNames is read, so
      // the row reflects them at that point.
      m_localObjectTypeComboBox.DataBindings[0].WriteValue();
      m_localSchemaNameComboBox.DataBindings[0].WriteValue();
      // The selection is cleared before the items are cleared, and the names are converted to
      // display form to match the form the other combos use.
      m_localObjectNameComboBox.SelectedIndex = -1;

      m_localObjectNameComboBox.Items.Clear();
      ArrayList localObjNames = m_uilSynDesDocData.ObjectNames;
      if (localObjNames != null && localObjNames.Count > 0)
      {
        string[] formattedLocalObjNames = (string[])m_uilSynDesDocData.ObjectNames.ToArray(typeof(string));
        for (int i = 0, count = formattedLocalObjNames.Length; i < count; ++i)
        {
          formattedLocalObjNames[i] = OracleUIVHelper.FormatIdentifier(formattedLocalObjNames[i]);
        }
        m_localObjectNameComboBox.Items.AddRange(formattedLocalObjNames);
      }      
      
      // New documents take the first name and write it to localObjName; otherwise, or when the
      // list is empty, the stored name is read back into the combo.
      if (m_uilDocData.IsNew && m_localObjectNameComboBox.Items.Count > 0)
      {
        m_localObjectNameComboBox.SelectedIndex = 0;
        m_localObjectNameComboBox.DataBindings[0].WriteValue();
      }
      else
      {
        m_localObjectNameComboBox.DataBindings[0].ReadValue();
      }
    }

    /// <summary>
    /// Poluate default values .
    /// </summary>
    private void SetDefaultValues()
    {
      // Handlers are detached while the combos and bindings are rebuilt, so that filling and
      // binding the controls does not start the population and check handlers midway; they are
      // attached again further down.
      m_createAsPublicCheckBox.CheckedChanged -= new System.EventHandler(this.OnCreateAsPublicCheckBox_CheckedChanged);
      m_localDbRadioButton.CheckedChanged -= new System.EventHandler(this.OnLocalDbRadioButton_CheckedChanged);
      m_localObjectTypeComboBox.SelectedIndexChanged -= new System.EventHandler(this.OnObjectTypeComboBox_SelectedIndexChanged);
      m_localSchemaNameComboBox.SelectedIndexChanged -= new System.EventHandler(this.OnSourceSchemaNameComboBox_SelectedIndexChanged);

      string sSchemaName = m_uilSynDesDocData.SynonymSchema;
      OracleUIVHelper.InitializeSchemaComboBox(m_schemaNameComboBox,
        m_uilSynDesDocData.UserSchemaNames, true, sSchemaName, OracleUILHelper.PreserveCase(m_uilSynDesDocData.ConnCtx));
      // Existing bindings are cleared because SetDefaultValues runs again on every refresh, and
      // WinForms throws when a second binding is added for the same property.
      m_synonymNameTextBox.DataBindings.Clear();
      m_schemaNameComboBox.DataBindings.Clear();
      m_localDbRadioButton.DataBindings.Clear();
      m_localObjectTypeComboBox.DataBindings.Clear();
      m_localSchemaNameComboBox.DataBindings.Clear();
      m_localObjectNameComboBox.DataBindings.Clear();
      m_dblinkComboBox.DataBindings.Clear();
      m_remoteSchemaNameTextBox.DataBindings.Clear();
      m_remoteObjectNameTextBox.DataBindings.Clear();
      m_createAsPublicCheckBox.DataBindings.Clear();

      // The synonym name uses OnValidation so that the row receives the text only when the box
      // validates; the other bindings use OnPropertyChanged and push each change at once.
      m_synonymNameTextBox.DataBindings.Add("Text", 
        m_uilSynDesDocData.DataRow.Table,
        "Name",
        false,
        DataSourceUpdateMode.OnValidation);

      m_schemaNameComboBox.DataBindings.Add("SelectedItem", 
        m_uilSynDesDocData.DataRow.Table,
        "OwnerSchema",
        false,
        DataSourceUpdateMode.OnPropertyChanged);

      // Only the local radio button is bound; the remote button's state follows from it, because
      // the two are mutually exclusive.
      m_localDbRadioButton.DataBindings.Add("Checked", 
        m_uilSynDesDocData.DataRow.Table,
        "IslocalObj",
        false,
        DataSourceUpdateMode.OnPropertyChanged);

      m_localObjectTypeComboBox.DataBindings.Add("SelectedItem", 
        m_uilSynDesDocData.DataRow.Table,
        "localObjType",
        false,
        DataSourceUpdateMode.OnPropertyChanged);

      m_localSchemaNameComboBox.DataBindings.Add("SelectedItem", 
        m_uilSynDesDocData.DataRow.Table,
        "localObjSchema",
        false,
        DataSourceUpdateMode.OnPropertyChanged);

      m_localObjectNameComboBox.DataBindings.Add("SelectedItem", 
        m_uilSynDesDocData.DataRow.Table,
        "localObjName",
        false,
        DataSourceUpdateMode.OnPropertyChanged);

      m_dblinkComboBox.DataBindings.Add("SelectedItem", 
        m_uilSynDesDocData.DataRow.Table,
        "DbLinkName",
        false,
        DataSourceUpdateMode.OnPropertyChanged);
      
      m_remoteSchemaNameTextBox.DataBindings.Add("Text", 
        m_uilSynDesDocData.DataRow.Table,
        "RemoteObjSchema",
        false,
        DataSourceUpdateMode.OnPropertyChanged);
      
      m_remoteObjectNameTextBox.DataBindings.Add("Text", 
        m_uilSynDesDocData.DataRow.Table,
        "RemoteObjName",
        false,
        DataSourceUpdateMode.OnPropertyChanged);

      m_createAsPublicCheckBox.DataBindings.Add("Checked", 
        m_uilSynDesDocData.DataRow.Table, 
        "IsPublic", 
        false, 
        DataSourceUpdateMode.OnPropertyChanged);

      m_createAsPublicCheckBox.CheckedChanged += new System.EventHandler(this.OnCreateAsPublicCheckBox_CheckedChanged);
      m_localDbRadioButton.CheckedChanged += new System.EventHandler(this.OnLocalDbRadioButton_CheckedChanged);
      m_localObjectTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.OnObjectTypeComboBox_SelectedIndexChanged);
      m_localSchemaNameComboBox.SelectedIndexChanged += new System.EventHandler(this.OnSourceSchemaNameComboBox_SelectedIndexChanged);

      // Read after the handlers are attached again, so the selections made by SetLocalOrRemoteObj
      // start the normal population chain; EnableControls then sets the enabled state.
      bool bIsLocalObj = (bool)m_uilSynDesDocData.DataRow["IslocalObj"];
      SetLocalOrRemoteObj(bIsLocalObj);
      this.EnableControls();
    }

    /// <summary>
    /// Sets local or remote obj.
    /// </summary>
    /// <param name="bIsLocalObj"></param>
    private void SetLocalOrRemoteObj(bool bIsLocalObj)
    {
      // The local branch fills the type list only the first time, while no type is selected; that
      // selection in turn fills schemas and names through the type handler.
      if (bIsLocalObj)
      {
        m_localDbRadioButton.Checked = true;
        m_localDbPanel.Enabled = true;
        m_remoteDbPanel.Enabled = false;
        if (m_localObjectTypeComboBox.SelectedIndex < 0)
        {
          this.PopulateLocalObjectTypesComboBox();
        }
      }
      else
      {
        // Checking the remote button unchecks the local one and raises its handler, which calls
        // back into this method with false.
        m_remoteDbRadioButton.Checked = true;
        m_localDbPanel.Enabled = false;
        m_remoteDbPanel.Enabled = true;
        // The link list is filled once; a new document selects and writes the first link, and an
        // existing one reads DbLinkName back.
        if (m_dblinkComboBox.SelectedIndex < 0)
        {
          ArrayList dblinkArrayList = m_uilSynDesDocData.DatabaseLinks;
          if (dblinkArrayList != null && dblinkArrayList.Count > 0)
          {
            m_dblinkComboBox.Items.AddRange(dblinkArrayList.ToArray());
            if (m_uilDocData.IsNew)
            {
              m_dblinkComboBox.SelectedIndex = 0;
              m_dblinkComboBox.DataBindings[0].WriteValue();
            }
            else
            {
              m_dblinkComboBox.DataBindings[0].ReadValue();
            }
          }
          // The remote boxes are filled straight from the row; 'as string' gives null when the
          // column holds no string, and the box then shows empty text.
          m_remoteSchemaNameTextBox.Text =
            m_uilSynDesDocData.DataRow["RemoteObjSchema"] as string;
          m_remoteObjectNameTextBox.Text =
            m_uilSynDesDocData.DataRow["RemoteObjName"] as string;
        }
      }
    }
  }
}
