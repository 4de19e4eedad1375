/*
 * Shows and edits one database synonym inside Visual Studio by keeping a set of WinForms controls
 * in step with a synonym document-data object held in m_uilSynDesDocData. The constructor builds
 * the controls and sets resource captions. SetDefaultValues then copies the document data into the
 * controls under the m_bInInitialize guard and ends with EnableControls; OnDocDataRefreshed
 * repeats that pass whenever the document data is refreshed. After that, the event handlers push
 * each user edit back into the document data, and most of them clear OnlyNameChanged when a value
 * differs from the stored synonym object. Two radio buttons switch between a local-object panel
 * and a database-link panel, and the handlers keep only one panel enabled at a time.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Designer.Interfaces;
using Oracle.VsDevTools;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Editor view used to view and edit Oracle Synonym objects.
    /// </summary>
    internal class OracleUIVSynonymDesignerDocView : OracleUIVDesDocViewBase
    {
        #region UI Members

        /// <summary>
        /// The owner-schema, synonym-name and public-flag controls sit directly on m_pContent,
        /// outside both panels, so switching between local and remote mode never disables them.
        /// </summary>
        private System.Windows.Forms.Label m_schemaNameLabel;
        private System.Windows.Forms.ComboBox m_schemaNameComboBox;
        private System.Windows.Forms.Label m_synonymNameLabel;
        private System.Windows.Forms.TextBox m_synonymNameTextBox;
        private System.Windows.Forms.CheckBox m_createAsPublicCheckBox;

        /// <summary>
        /// These controls make up the local-object group and are placed inside m_localDbPanel, so
        /// enabling or disabling that panel switches the whole group at once.
        /// </summary>
        private System.Windows.Forms.ComboBox m_localObjectNameComboBox;
        private System.Windows.Forms.Label m_localObjectNameLabel;
        /// <summary>
        /// Both radio buttons are added to m_pContent, outside the panels they control; their
        /// handlers also uncheck each other explicitly and swap which panel is enabled.
        /// </summary>
        private System.Windows.Forms.RadioButton m_localDbRadioButton;
        private System.Windows.Forms.RadioButton m_remoteDbRadioButton;
        private System.Windows.Forms.ComboBox m_localObjectTypeComboBox;
        private System.Windows.Forms.ComboBox m_localSchemaNameComboBox;
        private System.Windows.Forms.Label m_localSchemaNameLabel;
        private System.Windows.Forms.Label m_localObjectTypeLabel;
        /// <summary>
        /// The remote schema and object names are typed as free text and checked in the Validating
        /// handlers, unlike the local names, which are picked from lists filled from the document
        /// data.
        /// </summary>
        private System.Windows.Forms.TextBox m_remoteSchemaNameTextBox;
        private System.Windows.Forms.TextBox m_remoteObjectNameTextBox;
        private System.Windows.Forms.Label m_dblinkLabel;
        private System.Windows.Forms.Label m_remoteSchemaNameLabel;
        private System.Windows.Forms.Label m_remoteObjectNameLabel;
        private System.Windows.Forms.ComboBox m_dblinkComboBox;
        private System.Windows.Forms.Panel m_localDbPanel;
        private System.Windows.Forms.Panel m_remoteDbPanel;

        #endregion UI Members

        #region Private Member Variables

        /// <summary>
        /// Object type string passed to GetDocId, so the id built for the open-designer check names
        /// a synonym rather than some other object kind.
        /// </summary>
        private const string SYNONYM_TYPE = "Synonym";
        /// <summary>
        /// Compared against m_localSchemaNameComboBox items with its double quotes included, and
        /// added to or removed from that list as the object type changes.
        /// </summary>
        private const string PUBLIC_SCHEMA = "\"PUBLIC\"";
        /// <summary>
        /// When the selected index in m_localObjectTypeComboBox equals this value,
        /// OnObjectTypeComboBox_SelectedIndexChanged takes its PUBLIC path; the rule holds only
        /// while that list is filled in the order of SupportedObjectTypes.
        /// </summary>
        private const int OBJ_TYPE_IDX_PUBLIC = 6;

        /// <summary>
        /// Document data this view edits: set in the constructor, read and written by the handlers
        /// and SetDefaultValues, and set to null in Dispose.
        /// </summary>
        private OracleUILSynonymDesignerDocData m_uilSynDesDocData;
        /// <summary>
        /// Set at the start of SetDefaultValues and cleared at its end; only handlers that test it
        /// skip work during that pass, and the owner-schema, source-schema and object-name handlers
        /// do not test it.
        /// </summary>
        private bool m_bInInitialize; // use to prevent control events getting fired during initialization.

        #endregion Private Member Variables

        #region Control Dev Code

        /// <summary>
        /// Creates every control, wires its handlers and nests the local and remote groups inside
        /// their panels. Layout is suspended on m_pContent and both panels while controls are added
        /// and resumed with false, so no layout pass runs here; the constructor calls PerformLayout
        /// later. The local radio button starts checked and the remote panel starts disabled,
        /// matching local mode. The object-name combo box's handler is also hooked to Enter and
        /// TextChanged, so it runs on focus entry and on every text change as well as on selection.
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

            // m_schemaNameLabel
            this.m_schemaNameLabel.AutoSize = true;
            this.m_schemaNameLabel.Location = new System.Drawing.Point(12, 12);
            this.m_schemaNameLabel.Name = "m_schemaNameLabel";
            this.m_schemaNameLabel.Size = new System.Drawing.Size(79, 17);
            this.m_schemaNameLabel.TabIndex = 1;
            this.m_schemaNameLabel.Text = "&Schema name:";
            this.m_schemaNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // m_schemaNameComboBox
            this.m_schemaNameComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_schemaNameComboBox.Location = new System.Drawing.Point(164, 12);
            this.m_schemaNameComboBox.Name = "m_schemaNameComboBox";
            this.m_schemaNameComboBox.Size = new System.Drawing.Size(252, 21);
            this.m_schemaNameComboBox.TabIndex = 2;
            this.m_schemaNameComboBox.SelectedIndexChanged += new System.EventHandler(this.OnSchemaNameComboBox_SelectedIndexChanged);

            // m_synonymNameLabel
            this.m_synonymNameLabel.AutoSize = true;
            this.m_synonymNameLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_synonymNameLabel.Location = new System.Drawing.Point(12, 36);
            this.m_synonymNameLabel.Name = "m_synonymNameLabel";
            this.m_synonymNameLabel.Size = new System.Drawing.Size(87, 17);
            this.m_synonymNameLabel.TabIndex = 3;
            this.m_synonymNameLabel.Text = "S&ynonym Name:";
            this.m_synonymNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // m_synonymNameTextBox
            this.m_synonymNameTextBox.Location = new System.Drawing.Point(164, 36);
            this.m_synonymNameTextBox.MaxLength = 30;
            this.m_synonymNameTextBox.Name = "m_synonymNameTextBox";
            this.m_synonymNameTextBox.Size = new System.Drawing.Size(252, 21);
            this.m_synonymNameTextBox.TabIndex = 4;
            this.m_synonymNameTextBox.Text = "";
            this.m_synonymNameTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnSynonymNameTextBox_Validating);

            // m_createAsPublicCheckBox
            this.m_createAsPublicCheckBox.Location = new System.Drawing.Point(12, 276);
            this.m_createAsPublicCheckBox.Name = "m_createAsPublicCheckBox";
            this.m_createAsPublicCheckBox.Size = new System.Drawing.Size(360, 24);
            this.m_createAsPublicCheckBox.TabIndex = 21;
            this.m_createAsPublicCheckBox.Text = "&Create as public";
            this.m_createAsPublicCheckBox.CheckedChanged += new System.EventHandler(this.OnCreateAsPublicCheckBox_CheckedChanged);

            // m_localDbRadioButton
            this.m_localDbRadioButton.Checked = true;
            this.m_localDbRadioButton.Location = new System.Drawing.Point(12, 72);
            this.m_localDbRadioButton.Name = "m_localDbRadioButton";
            this.m_localDbRadioButton.Size = new System.Drawing.Size(546, 24);
            this.m_localDbRadioButton.TabIndex = 5;
            this.m_localDbRadioButton.TabStop = true;
            this.m_localDbRadioButton.Text = "Create as alias for &local database object";
            this.m_localDbRadioButton.CheckedChanged += new System.EventHandler(this.OnLocalDbRadioButton_CheckedChanged);

            // m_localDbPanel
            this.m_localDbPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.m_localObjectNameComboBox,
                this.m_localObjectNameLabel,
                this.m_localObjectTypeComboBox,
                this.m_localSchemaNameComboBox,
                this.m_localSchemaNameLabel,
                this.m_localObjectTypeLabel});
            this.m_localDbPanel.Location = new System.Drawing.Point(24, 96);
            this.m_localDbPanel.Name = "m_localDbPanel";
            this.m_localDbPanel.Size = new System.Drawing.Size(400, 72);
            this.m_localDbPanel.TabIndex = 6;

            // m_localObjectNameComboBox
            this.m_localObjectNameComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_localObjectNameComboBox.Location = new System.Drawing.Point(140, 48);
            this.m_localObjectNameComboBox.Name = "m_localObjectNameComboBox";
            this.m_localObjectNameComboBox.Size = new System.Drawing.Size(252, 21);
            this.m_localObjectNameComboBox.TabIndex = 12;
            this.m_localObjectNameComboBox.SelectedIndexChanged += new System.EventHandler(this.OnObjectNameComboBox_SelectedIndexChanged);
            //Sprint 2, Bug 5949
            //Need to add below two handlers to fire while populating He combobox
            this.m_localObjectNameComboBox.Enter += new System.EventHandler(this.OnObjectNameComboBox_SelectedIndexChanged);
            this.m_localObjectNameComboBox.TextChanged += new System.EventHandler(this.OnObjectNameComboBox_SelectedIndexChanged);

            // m_localObjectNameLabel
            this.m_localObjectNameLabel.AutoSize = true;
            this.m_localObjectNameLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_localObjectNameLabel.Location = new System.Drawing.Point(0, 48);
            this.m_localObjectNameLabel.Name = "m_localObjectNameLabel";
            this.m_localObjectNameLabel.Size = new System.Drawing.Size(72, 17);
            this.m_localObjectNameLabel.TabIndex = 11;
            this.m_localObjectNameLabel.Text = "Object n&ame:";
            this.m_localObjectNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // m_localObjectTypeComboBox
            this.m_localObjectTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_localObjectTypeComboBox.Location = new System.Drawing.Point(140, 0);
            this.m_localObjectTypeComboBox.Name = "m_localObjectTypeComboBox";
            this.m_localObjectTypeComboBox.Size = new System.Drawing.Size(252, 21);
            this.m_localObjectTypeComboBox.TabIndex = 8;
            this.m_localObjectTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.OnObjectTypeComboBox_SelectedIndexChanged);

            // m_localSchemaNameComboBox
            this.m_localSchemaNameComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_localSchemaNameComboBox.Location = new System.Drawing.Point(140, 24);
            this.m_localSchemaNameComboBox.Name = "m_localSchemaNameComboBox";
            this.m_localSchemaNameComboBox.Size = new System.Drawing.Size(252, 21);
            this.m_localSchemaNameComboBox.TabIndex = 10;
            this.m_localSchemaNameComboBox.SelectedIndexChanged += new System.EventHandler(this.OnSourceSchemaNameComboBox_SelectedIndexChanged);
            // m_localSchemaNameLabel
            this.m_localSchemaNameLabel.AutoSize = true;
            this.m_localSchemaNameLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_localSchemaNameLabel.Location = new System.Drawing.Point(0, 24);
            this.m_localSchemaNameLabel.Name = "m_localSchemaNameLabel";
            this.m_localSchemaNameLabel.Size = new System.Drawing.Size(80, 17);
            this.m_localSchemaNameLabel.TabIndex = 9;
            this.m_localSchemaNameLabel.Text = "Sc&hema Name:";
            this.m_localSchemaNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // m_localObjectTypeLabel
            this.m_localObjectTypeLabel.AutoSize = true;
            this.m_localObjectTypeLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_localObjectTypeLabel.Location = new System.Drawing.Point(0, 0);
            this.m_localObjectTypeLabel.Name = "m_localObjectTypeLabel";
            this.m_localObjectTypeLabel.Size = new System.Drawing.Size(66, 17);
            this.m_localObjectTypeLabel.TabIndex = 7;
            this.m_localObjectTypeLabel.Text = "Object &type:";
            this.m_localObjectTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // m_remoteDbRadioButton
            this.m_remoteDbRadioButton.Location = new System.Drawing.Point(12, 168);
            this.m_remoteDbRadioButton.Name = "m_remoteDbRadioButton";
            this.m_remoteDbRadioButton.Size = new System.Drawing.Size(541, 24);
            this.m_remoteDbRadioButton.TabIndex = 13;
            this.m_remoteDbRadioButton.Text = "Create as alias for &remote database object(DB Link)";
            this.m_remoteDbRadioButton.CheckedChanged += new System.EventHandler(this.OnRemoteDbRadioButton_CheckedChanged);

            // m_remoteDbPanel
            this.m_remoteDbPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                       this.m_remoteSchemaNameTextBox,
                                                       this.m_remoteObjectNameTextBox,
                                                       this.m_remoteObjectNameLabel,
                                                       this.m_remoteSchemaNameLabel,
                                                       this.m_dblinkComboBox,
                                                       this.m_dblinkLabel});
            this.m_remoteDbPanel.Enabled = false;
            this.m_remoteDbPanel.Location = new System.Drawing.Point(24, 192);
            this.m_remoteDbPanel.Name = "m_remoteDbPanel";
            this.m_remoteDbPanel.Size = new System.Drawing.Size(400, 72);
            this.m_remoteDbPanel.TabIndex = 14;

            // m_remoteSchemaNameTextBox
            this.m_remoteSchemaNameTextBox.Location = new System.Drawing.Point(140, 24);
            this.m_remoteSchemaNameTextBox.Name = "m_remoteSchemaNameTextBox";
            this.m_remoteSchemaNameTextBox.Size = new System.Drawing.Size(252, 21);
            this.m_remoteSchemaNameTextBox.TabIndex = 18;
            this.m_remoteSchemaNameTextBox.Text = "";
            this.m_remoteSchemaNameTextBox.TextChanged += new System.EventHandler(this.OnRemoteSchemaNameTextBox_TextChanged);
            this.m_remoteSchemaNameTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnRemoteSchemaNameTextBox_Validating);

            // m_remoteObjectNameTextBox
            this.m_remoteObjectNameTextBox.Location = new System.Drawing.Point(140, 48);
            this.m_remoteObjectNameTextBox.Name = "m_remoteObjectNameTextBox";
            this.m_remoteObjectNameTextBox.Size = new System.Drawing.Size(252, 21);
            this.m_remoteObjectNameTextBox.TabIndex = 20;
            this.m_remoteObjectNameTextBox.Text = "";
            this.m_remoteObjectNameTextBox.TextChanged += new System.EventHandler(this.OnRemoteObjectNameTextBox_TextChanged);
            this.m_remoteObjectNameTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnRemoteObjectNameTextBox_Validating);

            // m_remoteObjectNameLabel
            this.m_remoteObjectNameLabel.AutoSize = true;
            this.m_remoteObjectNameLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_remoteObjectNameLabel.Location = new System.Drawing.Point(0, 48);
            this.m_remoteObjectNameLabel.Name = "m_remoteObjectNameLabel";
            this.m_remoteObjectNameLabel.Size = new System.Drawing.Size(72, 17);
            this.m_remoteObjectNameLabel.TabIndex = 19;
            this.m_remoteObjectNameLabel.Text = "Object n&ame:";
            this.m_remoteObjectNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // m_remoteSchemaNameLabel
            this.m_remoteSchemaNameLabel.AutoSize = true;
            this.m_remoteSchemaNameLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_remoteSchemaNameLabel.Location = new System.Drawing.Point(0, 24);
            this.m_remoteSchemaNameLabel.Name = "m_remoteSchemaNameLabel";
            this.m_remoteSchemaNameLabel.Size = new System.Drawing.Size(79, 17);
            this.m_remoteSchemaNameLabel.TabIndex = 17;
            this.m_remoteSchemaNameLabel.Text = "Sc&hema name:";
            this.m_remoteSchemaNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // m_dblinkComboBox
            this.m_dblinkComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_dblinkComboBox.Location = new System.Drawing.Point(140, 0);
            this.m_dblinkComboBox.Name = "m_dblinkComboBox";
            this.m_dblinkComboBox.Size = new System.Drawing.Size(252, 21);
            this.m_dblinkComboBox.TabIndex = 16;
            this.m_dblinkComboBox.SelectedIndexChanged += new System.EventHandler(this.OnDblinkComboBox_SelectedIndexChanged);
            // m_dblinkLabel
            this.m_dblinkLabel.AutoSize = true;
            this.m_dblinkLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dblinkLabel.Location = new System.Drawing.Point(0, 0);
            this.m_dblinkLabel.Name = "m_dblinkLabel";
            this.m_dblinkLabel.Size = new System.Drawing.Size(75, 17);
            this.m_dblinkLabel.TabIndex = 15;
            this.m_dblinkLabel.Text = "&Database link:";
            this.m_dblinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // m_pContent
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

			// OracleUIVSynonymDesignerDocView
            this.Name = "OracleUIVSynonymDesignerDocView";
            this.Size = new System.Drawing.Size(1064, 725);

            m_pContent.ResumeLayout(false);
            m_localDbPanel.ResumeLayout(false);
            m_remoteDbPanel.ResumeLayout(false);
        }

        /// <summary>
        /// Initialize the control by the strings we get from the resource dll.
        /// </summary>
        private void InitializeFromResourceFile()
        {
            // Must run after InitializeComponent, because these captions overwrite the literal
            // texts set there; a colon is appended where the resource string is used as a field
            // label, and the local and remote schema labels share one resource string.
            this.m_schemaNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSchemaName2);
            this.m_synonymNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSynonymName) + ":";
            this.m_localDbRadioButton.Text = OracleSVCRes.GetString(OracleRESStr.CaptionCreateAsLocal);
            this.m_localObjectTypeLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionObjectType) + ":";
            this.m_localSchemaNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSchemaName3);
            this.m_localObjectNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionObjectName) + ":";
            this.m_remoteDbRadioButton.Text = OracleSVCRes.GetString(OracleRESStr.CaptionCreateAsRemote);
            this.m_dblinkLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionDatabaseLink) + ":";
            this.m_remoteSchemaNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSchemaName3);
            this.m_remoteObjectNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionObjectName) + ":";
            this.m_createAsPublicCheckBox.Text = OracleSVCRes.GetString(OracleRESStr.CaptionCreateAsPublic);
        }

        /// <summary>
        /// Event handler to validate and perform checks on the new synonym name.
        /// </summary>
        private void OnSynonymNameTextBox_Validating(object o, CancelEventArgs e)
        {
            // The sender is cast rather than read from m_synonymNameTextBox; this handler is wired
            // only to that text box.
            TextBox txtName = o as TextBox;

            // Returns at once while m_bInInitialize is set, so nothing is parsed or stored during
            // SetDefaultValues.
            if (m_bInInitialize)
                return;

            // Any throw from parsing, formatting or the open-designer check lands in the catch
            // block, which logs it, may warn, and restores the last accepted name.
            try
            {
                string strName = null;
                string strIdSynonymName = null;

                // ParseIdentifier gives the identifier form in strIdSynonymName, which is what
                // gets stored; FormatIdentifier then rebuilds the display form that is written
                // back to the text box.
                OracleUIVHelper.ParseIdentifier(txtName.Text
                                                , out strIdSynonymName
                                                , true);

                strName = OracleUIVHelper.FormatIdentifier(strIdSynonymName);

                // If a changed was made to the object name.
                // Also does not need to be checked on new objects, since
                // editing is disabled.
                string strDocID;
                string strTemp = string.Empty;

                // The id joins the candidate name with the current owner schema, the synonym type
                // and the connection id, so the check looks for another designer open on that same
                // synonym over this connection.
                strDocID = OracleUILDocDataBase.GetDocId(strIdSynonymName,
                                m_uilSynDesDocData.OwnerSchemaName,
                                    SYNONYM_TYPE,
                                    m_uilSynDesDocData.ConnCtx.UILConn.Id);

                // When another designer is open, strTemp carries the message that is shown.
                // Setting e.Cancel keeps focus in the box, and the text returns to the stored
                // SynonymName, so the document data keeps its old name.
                if (OracleUILHelper.IsDesignerOpen(strDocID, out strTemp, m_uilSynDesDocData) == true)
                {
                    ShowErrorDialog(strTemp);

                    // Revert to the entered value.
                    e.Cancel = true;
                    txtName.Text = OracleUIVHelper.FormatIdentifier(m_uilSynDesDocData.SynonymName);
                    txtName.ClearUndo();
                    // Records the failed validation in the document data; this branch leaves
                    // SynonymName and NameChanged untouched.
                    m_uilSynDesDocData.IsValidationError = true;
                    return;
                   
                }

                // The document data gets the unquoted identifier, while the text box shows the
                // formatted form.
                m_uilSynDesDocData.SynonymName = strIdSynonymName;
                txtName.Text = strName;

                // NameChanged becomes true only for an existing synonym whose case-converted text
                // differs from the name on OmoSynObj; for a new synonym it is always set false.
                if (OracleUIVHelper.ConvertStringCase(txtName.Text) !=
                    m_uilSynDesDocData.OmoSynObj.Name &&
                    m_uilSynDesDocData.IsNew == false)
                {
                    m_uilSynDesDocData.NameChanged = true;
                }
                else
                {
                    m_uilSynDesDocData.NameChanged = false;
                }
                // Clears the undo buffer so the accepted text becomes the new baseline in the text
                // box.
                txtName.ClearUndo();
            }
            catch (System.Exception ex)
            {
                // The exception is written to debug output and to the activity log with the
                // designer caption. Unlike the open-designer branch, this path does not set
                // e.Cancel, so focus may leave the box after the text is reverted.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    string.Format("OracleUIVSynonymDesignerDocData.OnSynoymNameTextBox_Validating for synonym designer: {0}",
                    this.UILDocData.Caption),
                    string.Format("Exception when validating synonym name.Invalid value {0} specified", txtName.Text),
                    0, ex);

                // The warning box appears only when UILContext.CanPrompt is true; logging,
                // reverting and flagging happen either way.
                if (OracleUILGlobal.UILContext.CanPrompt == true)
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        OracleUILGlobal.UILContext.MessageBoxTitle,
                        (string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified) + "\n", txtName.Text)),
                        0,
                        OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.Warning);
                }

                // Revert to old value.
                txtName.Text = OracleUIVHelper.FormatIdentifier(m_uilSynDesDocData.SynonymName);
                // After the revert, the undo buffer is cleared so Undo cannot bring back the
                // rejected text.
                txtName.ClearUndo();
                // Sets the same error flag as the open-designer branch, after the text has been
                // restored.
                m_uilSynDesDocData.IsValidationError = true;
            }
        }

        /// <summary>
        /// Event handler to process user selected object type.
        /// </summary>
        private void OnObjectTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Returns while m_bInInitialize is set, because SetDefaultValues sets the type index
            // and loads the object names itself.
            if (m_bInInitialize)
                return;

            if (m_localObjectTypeComboBox.SelectedIndex >= 0)
            {
                // OnlyNameChanged is only ever cleared here, when the chosen type text differs
                // from the object type stored on OmoSynObj; nothing in this handler sets it back
                // to true.
                if (!m_localObjectTypeComboBox.SelectedItem.ToString().Equals(m_uilSynDesDocData.OmoSynObj.ObjectType))
                    m_uilSynDesDocData.OnlyNameChanged = false;

                // Update the newly selected owner schema name index.
                m_uilSynDesDocData.SelectedSourceObjectTypeIndex = m_localObjectTypeComboBox.SelectedIndex;

                // Bug 2089: Handle a user selecting public in the As Objects selection list.
                if (m_localObjectTypeComboBox.SelectedIndex == OBJ_TYPE_IDX_PUBLIC)
                {
                    // Ignore what they selected in As Object and use schema public for synonym owner.
                    // Need to add public to the schemalist since the user might not be a dba user.
                    int nIndex = m_localSchemaNameComboBox.Items.IndexOf(PUBLIC_SCHEMA);
                    // When PUBLIC is missing from the schema list, it is appended only if
                    // CanAddSchema allows it under the connection's PreserveCase setting;
                    // otherwise the first schema is selected. Each selection change raises
                    // OnSourceSchemaNameComboBox_SelectedIndexChanged, which stores the owner and
                    // reloads the object names.
                    if (nIndex < 0)
                    {
                        // Bug 4074455: Ensure public schema can be added.
                        if (OracleUILHelper.CanAddSchema(m_uilSynDesDocData.ConnCtx.UILConn.OmoConn.PreserveCase, PUBLIC_SCHEMA))
                        {
                            // Appended at the end of the list, so its index is found again with
                            // IndexOf rather than assumed.
                            m_localSchemaNameComboBox.Items.Add(PUBLIC_SCHEMA);
                            m_localSchemaNameComboBox.SelectedIndex = m_localSchemaNameComboBox.Items.IndexOf(PUBLIC_SCHEMA);
                        }
                        else
                            // Just use the first schema for the user.
                            m_localSchemaNameComboBox.SelectedIndex = 0;
                    }
                    else
                        m_localSchemaNameComboBox.SelectedIndex = nIndex;

                    // Disable the schema name list.
                    m_localSchemaNameComboBox.Enabled = false;
                   
                }
                else    // Ensure the schema list is always checked if you do not select PUBLIC for As objects.
                {
                    // Remove public from schema list.
                    int nIndex = m_localSchemaNameComboBox.Items.IndexOf(PUBLIC_SCHEMA);
                    // Only a PUBLIC entry after the first position is removed. The first schema is
                    // then selected, which raises the source-schema handler for the new owner.
                    if (nIndex > 0)
                    {
                        m_localSchemaNameComboBox.Items.Remove(PUBLIC_SCHEMA);
                        m_localSchemaNameComboBox.SelectedIndex = 0;
                    }

                    // Enable schema name list.
                    m_localSchemaNameComboBox.Enabled = true;
                }


                // Populate the object name combo box.
                PopulateLocalObjectNamesComboBox();

                // Select the first item in the combo box.
                if (m_localObjectNameComboBox.Items.Count > 0)
                {
                    // Records and selects the first name; selecting it raises
                    // OnObjectNameComboBox_SelectedIndexChanged, which stores the name again after
                    // passing it through ParseIdentifier.
                    m_uilSynDesDocData.SelectedSourceObjectName = m_localObjectNameComboBox.Items[0].ToString();
                    m_localObjectNameComboBox.SelectedItem = m_localObjectNameComboBox.Items[0];
                }
                else
                    m_localObjectNameComboBox.Text = "";

            } // m_objectTypeComboBox.SelectedIndex >= 0
        }//

        /// <summary>
        /// Event handler to process user selected schema name.
        /// </summary>
        private void OnSchemaNameComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Has no m_bInInitialize check, so it also runs when SetDefaultValues fills and
            // selects the owner schema list.
            string strTemp = string.Empty;
            string strIdSchemaName = null;

            // The combo box text is parsed to the identifier form used both in the document id and
            // in SelectedOwnerSchemaName.
            OracleUIVHelper.ParseIdentifier((sender as ComboBox).Text
                                            , out strIdSchemaName
                                            , true);

            // Builds the id from the current synonym name and the candidate owner, so the check
            // finds a designer already open on that owner's synonym of the same name.
            string strDocID = OracleUILDocDataBase.GetDocId(m_uilSynDesDocData.SynonymName, strIdSchemaName,
                SYNONYM_TYPE, m_uilSynDesDocData.ConnCtx.UILConn.Id);

            // Check whether designer is opened for the already selected schema name if yes
            // roll back to the previously selected value
            if (OracleUILHelper.IsDesignerOpen(strDocID, out strTemp, m_uilSynDesDocData) == true)
            {
                // The message text comes back from IsDesignerOpen through strTemp.
                ShowErrorDialog(strTemp);

                // Selecting the stored owner again raises this handler once more with that owner.
                // If the formatted owner is not in the list, IndexOf returns -1 and the selection
                // is cleared.
                m_schemaNameComboBox.SelectedIndex =
                    m_schemaNameComboBox.Items.IndexOf(OracleUIVHelper.FormatIdentifier(m_uilSynDesDocData.OwnerSchemaName));

                // Returns before OnlyNameChanged or SelectedOwnerSchemaName are touched, so the
                // rejected owner never reaches the document data.
                return;
            }


            // Update the dirty variable and newly selected owner schema name index
            // only if the selection has changed from the default value.
            if (m_schemaNameComboBox.SelectedIndex >= 0)
            {
                // The formatted item text is compared with OmoSynObj.OwnerSchemaName, while the
                // unquoted strIdSchemaName is what gets stored.
                if (!m_schemaNameComboBox.SelectedItem.ToString().Equals(m_uilSynDesDocData.OmoSynObj.OwnerSchemaName))
                    m_uilSynDesDocData.OnlyNameChanged = false;

                // Update the newly selected owner schema name index.
                m_uilSynDesDocData.SelectedOwnerSchemaName = strIdSchemaName;
            }
        }//



        /// <summary>
        /// Event handler to process the user selected synonym local (not DB link) source object schema name.
        /// </summary>
        private void OnSourceSchemaNameComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A cleared selection (-1) changes nothing. Otherwise the index, the owner name and a
            // fresh object-name list are all updated in this order.
            if (m_localSchemaNameComboBox.SelectedIndex >= 0)
            {
                // Update the newly selected source object owner schema name index.
                m_uilSynDesDocData.SelectedSourceObjectOwnerSchemaNameIndex = m_localSchemaNameComboBox.SelectedIndex;

                // Update the dirty variable only if the selection has changed from the default value.
                string strObjectOwner = m_uilSynDesDocData.OmoSynObj.ObjectOwner;
                // The owner as read from OmoSynObj is kept before parsing, and the comparison
                // below uses this value.
                string strOriginalObjectOwnerSchemaName = strObjectOwner;
                try
                {
                    // Strip quotes if present and store unquoted identifier value.
                    OracleUIVHelper.ParseIdentifier(strObjectOwner
                                                    , out strObjectOwner);
                }
                catch (System.Exception ex)
                {
                    // A parse failure is logged with the designer caption, and the handler
                    // continues.
                    OracleSVCDbg.WriteLine(ex);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        string.Format("OracleUIVSynonymDesignerDocData.OnSourceSchemaNameComboBox_SelectedIndexChanged for synonym designer: {0}",
                        this.UILDocData.Caption),
                        "Exception when parsing existing synonym object owner schema name",
                        0, ex);
                }

                // Need to POST a quoted identifier into the OMO2 Oracle Management Objects Model.
                string strSelectedObjectOwnerSchemaName = m_localSchemaNameComboBox.SelectedItem.ToString();

                // Starts as the raw item text, so if parsing throws, that text is used in the
                // comparison below.
                string strSelectedObjectOwnerSchemaNameUnquoted = strSelectedObjectOwnerSchemaName;
                try
                {
                    // Strip quotes if present and store unquoted identifier value.
                    OracleUIVHelper.ParseIdentifier(strSelectedObjectOwnerSchemaName
                                                    , out strSelectedObjectOwnerSchemaNameUnquoted);
                }
                catch (System.Exception ex)
                {
                    // A failure here is also only logged; the selection is still stored below.
                    OracleSVCDbg.WriteLine(ex);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        string.Format("OracleUIVSynonymDesignerDocData.OnSourceSchemaNameComboBox_SelectedIndexChanged for synonym designer: {0}",
                        this.UILDocData.Caption),
                        "Exception when parsing new object owner schema name for synonym selected by user",
                        0, ex);
                }

                // Clears OnlyNameChanged when the unquoted selection differs from the stored
                // owner; an equal value leaves the flag as it was.
                if (!strSelectedObjectOwnerSchemaNameUnquoted.Equals(strOriginalObjectOwnerSchemaName))
                    m_uilSynDesDocData.OnlyNameChanged = false;


                // Update the newly selected source owner schema name index - keep bug 5061973 in mind.                    
                m_uilSynDesDocData.SelectedSourceObjectOwnerSchemaName = strSelectedObjectOwnerSchemaName;

                // Clear the object name combo box values and reload with the list of
                // object names for the new object type and object owner schema name.
                PopulateLocalObjectNamesComboBox();

                // Select the first item in the combo box.
                if (m_localObjectNameComboBox.Items.Count > 0)
                    m_localObjectNameComboBox.SelectedItem = m_localObjectNameComboBox.Items[0];
                else
                    m_localObjectNameComboBox.Text = "";

            } // m_localSchemaNameComboBox.SelectedIndex >= 0

        }//



        /// <summary>
        /// Event handler to process user selected synonym source object name.
        /// </summary>
        private void OnObjectNameComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs on selection, on Enter and on every text change, with no m_bInInitialize check,
            // so it also runs while other code fills or selects in the box.
            try
            {
                // With a non-empty list, the text is parsed and compared. With an empty list, the
                // raw text is stored as typed or set, with no parsing.
                if (m_localObjectNameComboBox.Items != null
                    && m_localObjectNameComboBox.Items.Count > 0)
                {
                    // Reads Text rather than SelectedItem, so it reflects whatever the box shows
                    // when the event fires.
                    string strObjectName = m_localObjectNameComboBox.Text;

                    // Bug 5061973 is only needed if the string is empty
                    // But it should not exit the UI untill the user
                    // selects any one item from the combo or the Text is empty.
                    try
                    {
                        // A null result from parsing leaves the raw text in place; a throw is
                        // logged and also keeps the raw text.
                        string strName;
                        OracleUIVHelper.ParseIdentifier(strObjectName, out strName);
                        if (strName != null)
                        {
                            // The parse identifier result - unquotes the identifier
                            strObjectName = strName;
                        }
                    }
                    catch (System.Exception ex)  // Nothing we can do if the name is invalid
                    {
                        OracleSVCDbg.WriteLine(ex);
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                            string.Format("OracleUIVSynonymDesignerDocData.OnObjectNameComboBox_SelectedIndexChanged for synonym designer: {0}",
                            this.UILDocData.Caption),
                            "Exception when parsing the user selected synonym source object name",
                            0, ex);
                    }

                    // Clears OnlyNameChanged when the name differs from the object name stored on
                    // OmoSynObj.
                    if (!strObjectName.Equals(m_uilSynDesDocData.OmoSynObj.ObjectName))
                        m_uilSynDesDocData.OnlyNameChanged = false;

                    // Stored after parsing, so a quoted item such as one built by FormatIdentifier
                    // is handed over in the form ParseIdentifier returns.
                    m_uilSynDesDocData.SelectedSourceObjectName = strObjectName;
                }
                else
                {
                    //Sprint 2, Bug 5949
                    //Whenever there are now object names in m_localObjectNameComboBox, put the formatted text in Selected Object variable
                    m_uilSynDesDocData.SelectedSourceObjectName = m_localObjectNameComboBox.Text;
                }
            }
            catch (System.Exception ex)
            {
                // Any other failure is logged to the activity log, then OracleSVCDbg.Assert(false)
                // is hit and the exception goes to debug output; the event itself does not fail.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    string.Format("OracleUIVSynonymDesignerDocData.OnObjectNameComboBox_SelectedIndexChanged for synonym designer: {0}",
                    this.UILDocData.Caption),
                    "Exception when processing the user selected synonym source object name",
                    0, ex);

                // The assert runs before the debug write, so the debug output comes after it.
                OracleSVCDbg.Assert(false);
                OracleSVCDbg.WriteLine(ex);
            }

        }//

        /// <summary>
        /// Event handler to process user selected database link.
        /// </summary>
        private void OnDblinkComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With a valid selection, SelectedItem is set to the item at SelectedIndex.
            // Reselecting the stored link returns early, so OnlyNameChanged is not touched.
            if (m_dblinkComboBox.SelectedIndex >= 0
                && m_dblinkComboBox.Items.Count > 0)
            {
                m_dblinkComboBox.SelectedItem = m_dblinkComboBox.Items[m_dblinkComboBox.SelectedIndex];

                // The early return also skips the OnlyNameChanged update below, so picking the
                // already stored link is not counted as a change.
                if (m_dblinkComboBox.SelectedItem.ToString().Equals(m_uilSynDesDocData.SelectedDBLinkName))
                    return;

                // A new link is stored as its item text.
                m_uilSynDesDocData.SelectedDBLinkName = m_dblinkComboBox.SelectedItem.ToString();
            }

            // Outside initialization, OnlyNameChanged is also cleared when the selection is -1 or
            // the list is empty.
            if (!m_bInInitialize)
                m_uilSynDesDocData.OnlyNameChanged = false;
        }

        /// <summary>
        /// Event handler to process if the user checked the Create synonym as public box.
        /// </summary>
        private void OnCreateAsPublicCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Returns while m_bInInitialize is set, so the checkbox set by SetDefaultValues does
            // not change the enabled state here; EnableControls handles that.
            if (m_bInInitialize)
                return;

            // Only Checked and Unchecked are handled; an Indeterminate state changes neither the
            // document data nor the owner controls.
            if ((sender as CheckBox).CheckState == CheckState.Checked)
            {
                // A public synonym has no user-chosen owner, so the owner label and combo box are
                // disabled while the flag is set.
                m_uilSynDesDocData.IsPublicSynonym = true;
                m_schemaNameLabel.Enabled = false;
                m_schemaNameComboBox.Enabled = false;
            }
            else if ((sender as CheckBox).CheckState == CheckState.Unchecked)
            {
                // Unchecking turns the owner schema choice back on.
                m_uilSynDesDocData.IsPublicSynonym = false;
                m_schemaNameLabel.Enabled = true;
                m_schemaNameComboBox.Enabled = true;
            }
        }

        /// <summary>
        /// Event handler to process user enabling/disabling the radio button.
        /// </summary>
        private void OnRemoteDbRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Returns while m_bInInitialize is set, because SetDefaultValues sets the panels and
            // the link selection itself.
            if (m_bInInitialize)
                return;

            // Switching to remote mode disables the local panel, unchecks the local button and
            // enables the remote panel. The local handler then sees Checked false and does
            // nothing.
            if (m_remoteDbRadioButton.Checked)
            {
                m_localDbPanel.Enabled = false;

                m_localDbRadioButton.Checked = false;

                m_remoteDbPanel.Enabled = true;

                // The link list is rebuilt from DatabaseLinks each time remote mode is chosen.
                PopulateDbLinkNamesComboBox();

                // Select the first index in the combo box list if there are items.
                if (m_dblinkComboBox.Items.Count > 0)
                {
                    // IndexOf returns -1 when the stored link is empty or not in the list, so the
                    // first link is chosen. Either selection raises
                    // OnDblinkComboBox_SelectedIndexChanged, which stores the link.
                    int nIndex = m_dblinkComboBox.Items.IndexOf(m_uilSynDesDocData.SelectedDBLinkName);
                    if (nIndex < 0)
                        m_dblinkComboBox.SelectedItem = m_dblinkComboBox.Items[0];
                    else
                        m_dblinkComboBox.SelectedItem = m_dblinkComboBox.Items[nIndex];
                }

                // Writing the stored remote names back into the text boxes raises their
                // TextChanged handlers, which compare them with OmoSynObj.
                m_remoteSchemaNameTextBox.Text = m_uilSynDesDocData.SelectedRemoteObjectOwnerSchemaName;
                m_remoteObjectNameTextBox.Text = m_uilSynDesDocData.SelectedRemoteObjectName;
            }
            else
            {
                // An empty SelectedDBLinkName is what SetDefaultValues reads as local mode, so
                // clearing it here records the switch.
                m_uilSynDesDocData.SelectedDBLinkName = string.Empty;

                // OnlyNameChanged is cleared only when the document data is not already dirty.
                if (!m_uilSynDesDocData.IsDirty
                    && m_uilSynDesDocData.SelectedDBLinkName.Equals(string.Empty))
                    m_uilSynDesDocData.OnlyNameChanged = false;
            }
        }

        /// <summary>
        /// Event handler to process when the user enters something in the remote
        /// object name textbox.
        /// </summary>
        private void OnRemoteObjectNameTextBox_TextChanged(object sender, EventArgs e)
        {
            // Bug 5063059: Ignore if readonly
            if (m_bInInitialize)
                return;

            // Runs on every keystroke and can only clear OnlyNameChanged, when the case-converted
            // text differs from the object name on OmoSynObj.
            if (!m_uilSynDesDocData.OmoSynObj.ObjectName.Equals(
                OracleUIVHelper.ConvertStringCase((sender as TextBox).Text)))
                m_uilSynDesDocData.OnlyNameChanged = false;
        }

        /// <summary>
        /// Parses and formats the remote object name on focus loss, then stores the formatted form;
        /// an invalid name is reverted with Undo.
        /// </summary>
        private void OnRemoteObjectNameTextBox_Validating(object o, CancelEventArgs e)
        {
            // Returns while m_bInInitialize is set.
            if (m_bInInitialize)
                return;

            // The sender is cast; this handler is wired only to m_remoteObjectNameTextBox.
            TextBox txt = o as TextBox;

            // If name left empty, exit.
            if (txt.Text == string.Empty)
                return;

            // Empty text is accepted with no change, so SelectedRemoteObjectName keeps its earlier
            // value.
            try
            {
                string strObjectName = null;

                // Parsed and then formatted as in the synonym-name handler.
                OracleUIVHelper.ParseIdentifier(txt.Text
                                                , out strObjectName
                                                , true);

                // Unlike the synonym name, this name is stored in its formatted form, not as the
                // unquoted identifier.
                strObjectName = OracleUIVHelper.FormatIdentifier(strObjectName);

                // Stored before the text box is updated, so the stored value is the same text that
                // is then shown.
                m_uilSynDesDocData.SelectedRemoteObjectName = strObjectName;
                // Setting Text raises OnRemoteObjectNameTextBox_TextChanged once more with the
                // formatted value.
                txt.Text = strObjectName;

                // Compare to original object name.
                if (OracleUIVHelper.ConvertStringCase((o as TextBox).Text) != m_uilSynDesDocData.OmoSynObj.ObjectName)
                    m_uilSynDesDocData.OnlyNameChanged = false;

                // Clearing undo here means a later failed validation can only go back as far as
                // this accepted text.
                txt.ClearUndo();
            }
            catch (System.Exception ex)
            {
                // The failure is logged with the rejected text, and a warning is shown only when
                // prompting is allowed.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    string.Format("OracleUIVSynonymDesignerDocData.OnRemoteObjectNameTextBox_Validating for synonym designer: {0}",
                    this.UILDocData.Caption),
                    string.Format("Exception when processing the user selected synonym remote (database link) source object name. Invalid value {0} specified", txt.Text),
                    0, ex);

                // BUG# 1913600: Special case. 
                // The user has entered an invalid name for for remote schema name.
                // To bring up a helpful message.
                if (OracleUILGlobal.UILContext.CanPrompt == true)
                {
                    // The warning fills the rejected text into the MsgInvalidValueSpecified format
                    // string.
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                       OracleUILGlobal.UILContext.MessageBoxTitle,
                       (string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified) + "\n", txt.Text)),
                       0,
                       OracleVSGMsgBoxBtns.Ok,
                       OracleVSGMsgBoxBtn.Ok,
                       OracleVSGMsgBoxIcon.Warning);
                }

                // Revert.
                txt.Undo();
                // Undo restores the text from before the edit, and ClearUndo then fixes that text
                // as the new baseline; e.Cancel is not set.
                txt.ClearUndo();

                // Flags the document data after the revert, as the other validating handlers do.
                m_uilSynDesDocData.IsValidationError = true;
            }
        }

        /// <summary>
        /// Same rule as the remote object name: every keystroke can clear OnlyNameChanged when the
        /// case-converted text differs from OmoSynObj.ObjectOwner.
        /// </summary>
        private void OnRemoteSchemaNameTextBox_TextChanged(object sender, EventArgs e)
        {
            // Returns while m_bInInitialize is set.
            if (m_bInInitialize)
                return;

            // Compare to original remote object schema name.
            if (!m_uilSynDesDocData.OmoSynObj.ObjectOwner.Equals(
                OracleUIVHelper.ConvertStringCase((sender as TextBox).Text)))
                m_uilSynDesDocData.OnlyNameChanged = false;
        }



        /// <summary>
        /// Validates the remote owner schema on focus loss in the same way as the remote object
        /// name, storing the formatted form or reverting with Undo.
        /// </summary>
        private void OnRemoteSchemaNameTextBox_Validating(object o, CancelEventArgs e)
        {
            // Returns while m_bInInitialize is set.
            if (m_bInInitialize)
                return;

            // The sender is cast; this handler is wired only to m_remoteSchemaNameTextBox.
            TextBox txt = o as TextBox;

            // If name left empty, exit.
            if (txt.Text == string.Empty)
                return;

            // Empty text leaves SelectedRemoteObjectOwnerSchemaName unchanged.
            try
            {
                // Parsed to an identifier and then formatted for display.
                string strSchemaName = null;
                OracleUIVHelper.ParseIdentifier(txt.Text
                                                , out strSchemaName
                                                , true);

                // The formatted form is what gets stored and shown.
                strSchemaName = OracleUIVHelper.FormatIdentifier(strSchemaName);

                // Stored in formatted form, matching what SetDefaultValues later runs through
                // FormatIdentifier again.
                m_uilSynDesDocData.SelectedRemoteObjectOwnerSchemaName = strSchemaName;
                // Setting Text raises OnRemoteSchemaNameTextBox_TextChanged once more with the
                // formatted value.
                txt.Text = strSchemaName;

                // Compare to original remote object schema name.
                if (OracleUIVHelper.ConvertStringCase(txt.Text)
                    != m_uilSynDesDocData.OmoSynObj.ObjectOwner)
                    m_uilSynDesDocData.OnlyNameChanged = false;

                // The accepted text becomes the undo baseline.
                txt.ClearUndo();
            }
            catch (System.Exception ex)
            {
                // Logged with the rejected text before any warning is shown.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    string.Format("OracleUIVSynonymDesignerDocData.OnRemoteSchemaNameTextBox_Validating for synonym designer: {0}",
                    this.UILDocData.Caption),
                    string.Format("Exception when parsing the user selected synonym remote (database link) source object owner schema name. Invalid value {0} specified", txt.Text),
                    0, ex);

                // BUG# 1913600: Special case. 
                // The user has entered an invalid name for for remote schema name.
                // To bring up a helpful message.
                if (OracleUILGlobal.UILContext.CanPrompt == true)
                {
                    // The warning is shown only when UILContext.CanPrompt is true.
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        OracleUILGlobal.UILContext.MessageBoxTitle,
                        (string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified) + "\n", txt.Text)),
                        0,
                        OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.Warning);
                }

                // Undo restores the text from before this edit, and ClearUndo makes it the new
                // baseline; focus is not held, since e.Cancel stays false.
                txt.Undo();
                // Clearing undo here stops a second Undo from bringing back the rejected text.
                txt.ClearUndo();

                // Records the failed validation in the document data.
                m_uilSynDesDocData.IsValidationError = true;
            }
        }

        /// <summary>
        /// Switches to local mode and, on the first switch after a remote-mode load, fills the
        /// local lists.
        /// </summary>
        private void OnLocalDbRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Returns while m_bInInitialize is set.
            if (m_bInInitialize)
                return;

            // Unchecking does nothing here; OnRemoteDbRadioButton_CheckedChanged handles the
            // remote side.
            if (m_localDbRadioButton.Checked)
            {
                // Enables the local panel and disables the remote one, so only one group can be
                // edited.
                m_localDbPanel.Enabled = true;
                m_remoteDbPanel.Enabled = false;

                // Clear the remote database information.
                m_remoteDbRadioButton.Checked = false;
                // Clearing the link name is what marks local mode for SetDefaultValues on a later
                // refresh.
                m_uilSynDesDocData.SelectedDBLinkName = string.Empty;

                // Populate all local data lists.
                if (m_localSchemaNameComboBox.SelectedIndex == -1
                    && m_localObjectTypeComboBox.SelectedIndex == -1
                    && m_localObjectNameComboBox.SelectedIndex == -1)
                {
                    // Schemas come first, so the type selection below can reload object names for
                    // an owner that is already selected.
                    PopulateLocalSchemaNamesComboBox();
                    // The type list is filled here, before its index is looked up below.
                    PopulateLocalObjectTypesComboBox();

                    // With no types, both the stored index and the combo index are set to -1 by
                    // the chained assignment.
                    if (m_localObjectTypeComboBox.Items != null
                        && m_localObjectTypeComboBox.Items.Count > 0)
                    {
                        // The stored type name is looked up in SupportedObjectTypes, and the first
                        // type is used when it is missing. Example: a type name not in the list
                        // gives -1, so index 0 is selected.
                        m_uilSynDesDocData.SelectedSourceObjectTypeIndex =
                             m_uilSynDesDocData.SupportedObjectTypes.IndexOf(m_uilSynDesDocData.SelectedSourceObjectTypeName);
                        // Falls back to the first type when the stored name is not found.
                        if (m_uilSynDesDocData.SelectedSourceObjectTypeIndex == -1)
                            m_uilSynDesDocData.SelectedSourceObjectTypeIndex = 0;

                        // Setting SelectedIndex raises OnObjectTypeComboBox_SelectedIndexChanged,
                        // which reloads the names and selects the first one before the reload
                        // below.
                        m_localObjectTypeComboBox.SelectedIndex = m_uilSynDesDocData.SelectedSourceObjectTypeIndex;
                    }
                    else
                        m_uilSynDesDocData.SelectedSourceObjectTypeIndex =
                            m_localObjectTypeComboBox.SelectedIndex = -1;

                    // The names are loaded again so the first-item choice below is based on the
                    // current list.
                    PopulateLocalObjectNamesComboBox();

                    // Stays empty when there are no object names, so an empty name is stored.
                    string strKey = string.Empty;
                    if (m_localObjectNameComboBox.Items.Count > 0)
                    {
                        // The items are the formatted strings added in
                        // PopulateLocalObjectNamesComboBox, so the cast is to string.
                        strKey = (string)m_localObjectNameComboBox.Items[0];
                    }

                    // Stored before selecting, and the selection then raises
                    // OnObjectNameComboBox_SelectedIndexChanged, which may store it again in
                    // parsed form.
                    m_uilSynDesDocData.SelectedSourceObjectName = strKey;
                    m_localObjectNameComboBox.SelectedItem = strKey;
                }
            }
        }

        #endregion Control Dev Code

        #region Local Constructor

        /// <summary>
        /// The order matters. Controls must exist before captions are replaced, and
        /// SetDefaultValues needs both the controls and m_uilSynDesDocData. Layout is then
        /// performed once, and tooltips are registered over the finished control tree.
        /// </summary>
        internal OracleUIVSynonymDesignerDocView(OracleUILSynonymDesignerDocData uilSynDesDoc)
            :
            base(uilSynDesDoc)
        {
            // Assigned before InitializeComponent and SetDefaultValues, since the handlers and the
            // default pass read it.
            m_uilSynDesDocData = uilSynDesDoc;

            // Builds the controls and wires their handlers.
            InitializeComponent();
            // Replaces the designer-time texts with resource strings.
            InitializeFromResourceFile();
            // Fills the controls from the document data and sets which ones are enabled.
            SetDefaultValues();

            // The view caption comes from the resources, like the control captions.
            this.ViewCaption = OracleSVCRes.GetString(OracleRESStr.CaptionDesign);
            // One layout pass, after InitializeComponent resumed layout with false.
            this.PerformLayout();

            // Bug 4914722: Handle dynamic language change.
            OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);
        }

        /// <summary>
        /// Dispose of the control.
        /// </summary>
        /// <param name="disposing">If we want to dispose of managed resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (this.IsDisposed)
                return;

            // Handlers are detached only when disposing is true, but the control fields and the
            // document data are set to null in either case before base.Dispose runs.
            if (disposing)
            {
                // We have managed resources to dispose of.
                if (m_schemaNameComboBox != null)
                {
                    // Each handler is detached only if its control field is still set.
                    m_schemaNameComboBox.SelectedIndexChanged -= OnSchemaNameComboBox_SelectedIndexChanged;
                }

                if (m_synonymNameTextBox != null)
                {
                    // Detaches the Validating handler from the synonym name box.
                    m_synonymNameTextBox.Validating -= OnSynonymNameTextBox_Validating;
                }

                if (m_createAsPublicCheckBox != null)
                {
                    // Detaches the checkbox handler.
                    m_createAsPublicCheckBox.CheckedChanged -= OnCreateAsPublicCheckBox_CheckedChanged;
                }

                if (m_localDbRadioButton != null)
                {
                    // Detaches the local radio button handler.
                    m_localDbRadioButton.CheckedChanged -= OnLocalDbRadioButton_CheckedChanged;
                }

                if (m_localObjectNameComboBox != null)
                {
                    // Only the SelectedIndexChanged subscription is removed here; the Enter and
                    // TextChanged subscriptions of the same handler stay.
                    m_localObjectNameComboBox.SelectedIndexChanged -= OnObjectNameComboBox_SelectedIndexChanged;
                }

                if (m_localObjectTypeComboBox != null)
                {
                    // Detaches the object type handler.
                    m_localObjectTypeComboBox.SelectedIndexChanged -= OnObjectTypeComboBox_SelectedIndexChanged;
                }

                if (m_localSchemaNameComboBox != null)
                {
                    // Detaches the source schema handler.
                    m_localSchemaNameComboBox.SelectedIndexChanged -= OnSourceSchemaNameComboBox_SelectedIndexChanged;
                }

                if (m_remoteDbRadioButton != null)
                {
                    // Detaches the remote radio button handler.
                    m_remoteDbRadioButton.CheckedChanged -= OnRemoteDbRadioButton_CheckedChanged;
                }

                if (m_remoteSchemaNameTextBox != null)
                {
                    // Only TextChanged is removed from the remote text boxes here; their
                    // Validating handlers stay attached.
                    m_remoteSchemaNameTextBox.TextChanged -= OnRemoteSchemaNameTextBox_TextChanged;
                }

                if (m_remoteObjectNameTextBox != null)
                {
                    // Detaches the remote object name TextChanged handler.
                    m_remoteObjectNameTextBox.TextChanged -= OnRemoteObjectNameTextBox_TextChanged;
                }

                if (m_dblinkComboBox != null)
                {
                    // Detaches the database link handler.
                    m_dblinkComboBox.SelectedIndexChanged -= OnDblinkComboBox_SelectedIndexChanged;
                }
            }

            // Release the references held by this control.
            m_schemaNameLabel = null;
            // The controls themselves remain children of m_pContent, so the base Dispose can still
            // reach them after these fields are set to null.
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
            // After this, handlers that reach m_uilSynDesDocData have no document data to work
            // with.
            m_uilSynDesDocData = null;

            // The base Dispose runs last, after this class has released its own fields.
            base.Dispose(disposing);
        }

        #endregion Local Constructor


        #region OracleUIVDesDoctViewBase Overrides

        /// <summary>
        /// Reloads every control from the refreshed document data, then applies the enabled rules
        /// before the base class handles the event.
        /// </summary>
        protected override void OnDocDataRefreshed(object sender, OracleUILDocDataRefreshEventArgs args)
        {
            // SetDefaultValues already ends with EnableControls, so the call below applies the
            // same rules a second time.
            SetDefaultValues();
            EnableControls();

            // The base handler runs after the controls have been updated.
            base.OnDocDataRefreshed(sender, args);
        }//

        #endregion OracleUIVDesDoctViewBase Overrides

        #region Public and Internal Members

        /// <summary>
        /// To enable or disable the controls based on the underlying object.
        /// </summary>
        internal void EnableControls()
        {
            // Bug 5050065 - Do not make it read only if not a new synonym. If it is public, then make it readonly
            // To avoid the anonymous block connection hanging issue. 
            if (m_uilSynDesDocData.IsNew == true)
            {
                // A new synonym can have its owner, name and public flag set, and the name box
                // takes focus.
                m_schemaNameLabel.Enabled = true;
                m_schemaNameComboBox.Enabled = true;
                m_synonymNameLabel.Enabled = true;
                m_synonymNameTextBox.Enabled = true;
                m_createAsPublicCheckBox.Enabled = true;

                // Start off with the keyboard cursor in the name text box.
                m_synonymNameTextBox.Focus();

            }
            else
            {
                // An existing synonym's owner cannot change, and neither can its public flag,
                // which is disabled below.
                m_schemaNameLabel.Enabled = false;
                m_schemaNameComboBox.Enabled = false;

                // Bug: 1991520 Check if the synonym is opened in the editor and 
                // the owner schema is same as the connected user id in solution explorer, 
                // disable the Synonym textbox
                if (m_uilSynDesDocData.IsPublicSynonym ||
                    string.Compare(OracleUIVHelper.FormatIdentifier(m_uilSynDesDocData.OwnerSchemaName),
                            OracleUIVHelper.FormatIdentifier(m_uilSynDesDocData.ConnCtx.UILConn.UserId)) != 0)
                {
                    // The name stays editable only for a private synonym whose formatted owner
                    // equals the connected user id. Example: owner HR with user HR enables it,
                    // while a public synonym or owner SCOTT with user HR disables it.
                    m_synonymNameLabel.Enabled = false;
                    m_synonymNameTextBox.Enabled = false;
                }
                else
                {
                    // Re-enables the name box in case an earlier pass disabled it.
                    m_synonymNameLabel.Enabled = true;
                    m_synonymNameTextBox.Enabled = true;
                }

                // The public flag can only be set while the synonym is new.
                m_createAsPublicCheckBox.Enabled = false;
            }

        }//

        #endregion Public and Internal Members

        #region Private Members

        /// <summary>
        /// Delegates to the shared helper, passing the stored source owner as the entry to select
        /// and the connection's case setting.
        /// </summary>
        private void PopulateLocalSchemaNamesComboBox()
        {
            OracleUIVHelper.InitializeSchemaComboBox(m_localSchemaNameComboBox,
                m_uilSynDesDocData.UserSchemaNames,
                true,
                m_uilSynDesDocData.SelectedSourceObjectOwnerSchemaName,
                OracleUILHelper.PreserveCase(m_uilSynDesDocData.ConnCtx));
        }//

        /// <summary>
        /// Clears the type list and refills it from SupportedObjectTypes in order, so a combo index
        /// always equals the list index used by SelectedSourceObjectTypeIndex and
        /// OBJ_TYPE_IDX_PUBLIC.
        /// </summary>
        private void PopulateLocalObjectTypesComboBox()
        {
            // Clear the combo box.
            if (m_localObjectTypeComboBox.Items != null
                && m_localObjectTypeComboBox.Items.Count > 0)
            {
                // Items are cleared only when there are some to clear.
                m_localObjectTypeComboBox.Items.Clear();
            }

            if (m_uilSynDesDocData.SupportedObjectTypes != null
                && m_uilSynDesDocData.SupportedObjectTypes.Count > 0)
            {
                // With no supported types, the box is left empty and callers select -1.
                m_localObjectTypeComboBox.Items.AddRange(
                    m_uilSynDesDocData.SupportedObjectTypes.ToArray());
            }
        }//

        /// <summary>
        /// Refills the object-name list from ObjectNames, formatting each name through
        /// FormatIdentifier so items match the formatted text the handlers compare and select.
        /// </summary>
        private void PopulateLocalObjectNamesComboBox()
        {
            // Clear the combo box.
            if (m_localObjectNameComboBox.Items != null
                && m_localObjectNameComboBox.Items.Count > 0)
            {
                // The old items are removed so names from a previous owner or type do not remain.
                m_localObjectNameComboBox.Items.Clear();
            }

            if (m_uilSynDesDocData.ObjectNames != null
                && m_uilSynDesDocData.ObjectNames.Count > 0)
            {
                // The names are formatted in this array before it is added to the combo box.
                string[] strObjectNames = (string[])m_uilSynDesDocData.ObjectNames.ToArray(typeof(string));
                for (int i = 0, loopcnt = strObjectNames.Length; i < loopcnt; i++)
                {
                    // Each name is turned into its display form, quoted where needed.
                    strObjectNames[i] = OracleUIVHelper.FormatIdentifier(strObjectNames[i]);
                }

                // The items added are the formatted strings, which later code casts back to
                // string.
                m_localObjectNameComboBox.Items.AddRange(strObjectNames);
            }
        }//

        /// <summary>
        /// Rebuilds the database link list from DatabaseLinks each time remote mode is chosen.
        /// </summary>
        private void PopulateDbLinkNamesComboBox()
        {
            // Clear the combo box.
            if (m_dblinkComboBox.Items != null
                || m_dblinkComboBox.Items.Count > 0)
            {
                // Removes the old link entries before refilling.
                m_dblinkComboBox.Items.Clear();
            }

            if (m_uilSynDesDocData.DatabaseLinks != null
                && m_uilSynDesDocData.DatabaseLinks.Count > 0)
            {
                // With no links, the box stays empty and the caller selects nothing.
                m_dblinkComboBox.Items.AddRange(m_uilSynDesDocData.DatabaseLinks.ToArray());
            }
        }

        /// <summary>
        /// Copies the document data into every control while m_bInInitialize is set, then applies
        /// the enabled rules. An empty SelectedDBLinkName selects local mode, and any other value
        /// selects remote mode.
        /// </summary>
        private void SetDefaultValues()
        {
            // From here until the flag is cleared, every handler that checks m_bInInitialize
            // ignores the events these assignments raise.
            m_bInInitialize = true;

            // Initialize the owner schemas combo box.
            //Bug 4933594 : Now the object contains the case information, pass false while initializing the schema combobox
            OracleUIVHelper.InitializeSchemaComboBox(m_schemaNameComboBox,
                m_uilSynDesDocData.UserSchemaNames,
                true,
                m_uilSynDesDocData.OwnerSchemaName,
                OracleUILHelper.PreserveCase(m_uilSynDesDocData.ConnCtx));

            //Sprint 2, Bug 5949
            // Make sure the text we get from the omo is formatted with the case information
            // Button goes ahead and unquotes the input if needed.
            m_synonymNameTextBox.Text = OracleUIVHelper.FormatIdentifier(m_uilSynDesDocData.SynonymName);

            // Default is to create a new alias for a local database object,
            // which are stored in the database link names combo box property.
            if (m_uilSynDesDocData.SelectedDBLinkName.Equals(string.Empty))
            {
                // Local mode: the local panel and radio button are on and the remote panel is off.
                m_localDbPanel.Enabled = true;
                m_localDbRadioButton.Checked = true;
                m_remoteDbPanel.Enabled = false;

                // Populate the local database objects combo boxes.
                PopulateLocalSchemaNamesComboBox();
                // Schemas are loaded before types and types before names, following the order the
                // name list depends on.
                PopulateLocalObjectTypesComboBox();

                // Select the first index in the combo box list if there are items.
                if (m_localObjectTypeComboBox.Items != null
                    && m_localObjectTypeComboBox.Items.Count > 0)
                {
                    // A new synonym starts on the first type. An existing one looks up its stored
                    // type name, and an empty name gives -1, which leaves no type selected.
                    if (this.m_uilSynDesDocData.IsNew == true)
                        m_uilSynDesDocData.SelectedSourceObjectTypeIndex = 0;
                    else
                    {
                        if (m_uilSynDesDocData.SelectedSourceObjectTypeName != null
                            && m_uilSynDesDocData.SelectedSourceObjectTypeName.Length > 0)
                            m_uilSynDesDocData.SelectedSourceObjectTypeIndex =
                                m_uilSynDesDocData.SupportedObjectTypes.IndexOf(
                                m_uilSynDesDocData.SelectedSourceObjectTypeName);
                        else
                            m_uilSynDesDocData.SelectedSourceObjectTypeIndex = -1; // Fail on Behind Defect 6055761: cannot create private synonym from vs
                    }

                    // Select the element matching the selected source object type.
                    m_localObjectTypeComboBox.SelectedIndex = m_uilSynDesDocData.SelectedSourceObjectTypeIndex;
                }
                else
                    m_localObjectTypeComboBox.SelectedIndex = -1;

                // Names are loaded after the type has been selected.
                PopulateLocalObjectNamesComboBox();

                // Select the first index in the combo box list if there are items.
                if (m_localObjectNameComboBox.Items.Count > 0)
                {
                    // A new synonym selects and stores the first name. An existing one selects its
                    // stored object name without storing it again.
                    if (this.m_uilSynDesDocData.IsNew == true)
                    {
                        m_uilSynDesDocData.SelectedSourceObjectName =
                            m_localObjectNameComboBox.Items[0].ToString();
                        m_localObjectNameComboBox.SelectedItem = m_localObjectNameComboBox.Items[0];
                    }
                    else
                    {
                        // The stored name is quoted through AddQuotesToVar when
                        // IdentifierNeedsQuotes says so, so it can match the formatted items in
                        // the list.
                        object objObjectName = m_uilSynDesDocData.OmoSynObj.ObjectName;

                        //Sprint 2, Bug 5949
                        if (OracleUIVHelper.IdentifierNeedsQuotes(m_uilSynDesDocData.OmoSynObj.ObjectName))
                        {
                            // The quoted form is what FormatIdentifier produced for the list
                            // items, so SelectedItem can find a match.
                            objObjectName = this.m_uilSynDesDocData.AddQuotesToVar(m_uilSynDesDocData.OmoSynObj.ObjectName);
                        }

                        // Selecting an item raises OnObjectNameComboBox_SelectedIndexChanged,
                        // which does not check m_bInInitialize.
                        m_localObjectNameComboBox.SelectedItem = objObjectName;
                    }
                }
                else
                    m_localObjectNameComboBox.Text = "";
            }
            else
            {
                // Remote mode: the remote panel and radio button are on and the local panel is
                // off.
                m_remoteDbPanel.Enabled = true;
                m_remoteDbRadioButton.Checked = true;
                m_localDbPanel.Enabled = false;

                // The link list is filled only when it is empty, so a refresh keeps the items
                // already loaded.
                if (m_dblinkComboBox.Items == null || m_dblinkComboBox.Items.Count == 0)
                {
                    // Links are added straight from DatabaseLinks, without the clear step in
                    // PopulateDbLinkNamesComboBox.
                    m_dblinkComboBox.Items.AddRange(m_uilSynDesDocData.DatabaseLinks.ToArray());
                }

                // Select the stored database link in the combo box list if there are items.
                if (m_dblinkComboBox.Items.Count > 0)
                {
                    // If the stored link is not in the list, IndexOf gives -1 and no link is
                    // selected.
                    m_dblinkComboBox.SelectedIndex =
                        m_dblinkComboBox.Items.IndexOf(m_uilSynDesDocData.SelectedDBLinkName);
                    // Reassigns SelectedItem to the item already at SelectedIndex, as the link
                    // handler also does.
                    if (m_dblinkComboBox.SelectedIndex >= 0)
                        m_dblinkComboBox.SelectedItem = m_dblinkComboBox.Items[m_dblinkComboBox.SelectedIndex];
                }

                //Sprint 2, Bug 5949
                m_remoteSchemaNameTextBox.Text =
                    OracleUIVHelper.FormatIdentifier(m_uilSynDesDocData.SelectedRemoteObjectOwnerSchemaName);

                //Sprint 2, Bug 5949
                m_remoteObjectNameTextBox.Text =
                    OracleUIVHelper.FormatIdentifier(m_uilSynDesDocData.SelectedRemoteObjectName);
            }

            // Set while the guard is on, so OnCreateAsPublicCheckBox_CheckedChanged leaves the
            // owner controls alone; EnableControls decides their state.
            m_createAsPublicCheckBox.Checked = m_uilSynDesDocData.IsPublicSynonym;

            // The guard is cleared before EnableControls, so focus and enabled-state changes there
            // reach the handlers normally.
            m_bInInitialize = false;

            // Applies the new-or-existing enabled rules after all values are in place.
            EnableControls();
        }//

        #endregion Private Members
    }//end synonym docview
}
