/*
 * Shows generated SQL read-only in a fixed-size dialog and lets the user add it to an open
 * database project. The constructor that takes the UIL dialog object is the one that builds a
 * usable form: it creates the controls, then fills captions, the SQL text and the Add button's
 * enabled state from that object. A Copy / separator / Select All context menu is attached to the
 * text box, and OnPopup enables its items by position each time it opens. Clicking Add splits the
 * shown text into lines, puts a generated header comment first and passes the list back to the
 * same UIL object.
 */
namespace Oracle.VsDevTools
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel;
    using System.Collections.Generic;

    // ------------------------------------------------------------------
    // OracleUIVPreviewSqlDialog - Dialog that previews the generated SQL.
    // ------------------------------------------------------------------
    internal class OracleUIVPreviewSqlDialog : OracleUIVDialogBase
    {
        // Dlg Window Controls

        //  Dialog Controls
        private OracleUILPreviewSqlDialog m_uilPreviewSqlDialog;
        private TextBox m_sqlTextBox;
        private Button m_okButton;
        private Button m_add2ProjButton;
        private System.ComponentModel.Container components = null;

        #region Constructor

        /// <summary>
        /// This constructor leaves every control and m_uilPreviewSqlDialog null; only the
        /// constructor below builds the form.
        /// </summary>
        internal OracleUIVPreviewSqlDialog()
        {
               // Nothing to do
        }

        internal OracleUIVPreviewSqlDialog(OracleUILPreviewSqlDialog uilDialog)
        {
            // The UIL object is stored first because InitializeFromResourceFile reads its SQL,
            // object type and object names.
            m_uilPreviewSqlDialog = uilDialog;
            // The controls must exist before InitializeFromResourceFile sets their text and state.
            InitializeComponent();
            InitializeFromResourceFile();
        }

        private void InitializeFromResourceFile()
        {
            Text = OracleSVCRes.GetString(OracleRESStr.DialogCaptionPreviewSql);
            m_okButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
            Icon = OracleSVCRes.GetIcon(OracleRESBmp.NewPlsqlProcedureDialog);

            m_sqlTextBox.Text = m_uilPreviewSqlDialog.SQLStatements.ToString();
            m_add2ProjButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionAdd2Proj);
            // Add to Project is enabled only when all three hold: the object type is known, at
            // least one character of SQL was generated, and a database project is open; otherwise
            // it keeps the disabled state set in InitializeComponent.
            m_add2ProjButton.Enabled = ((m_uilPreviewSqlDialog.ObjectType != OracleUILObjectType.Unknown) &&
                                        (m_uilPreviewSqlDialog.SQLStatements.Length > 0) &&
                                        (OracleUILGlobal.VSGPkg.DBProjectServices.IsDBProjectOpen()) );

            // Context menus
            ContextMenu cmOracleQueryOutputRTBMenu = new ContextMenu();

            MenuItem mnuItemCopy = new MenuItem(OracleSVCRes.GetString(OracleRESStr.MenuCaptionCopy));
            mnuItemCopy.Click += new EventHandler(CopyText);
            mnuItemCopy.Shortcut = Shortcut.CtrlC;
            mnuItemCopy.ShowShortcut = false;
            cmOracleQueryOutputRTBMenu.MenuItems.Add(mnuItemCopy);

            // The "-" caption makes a separator, which sits at index 1, so OnPopup finds Copy at 0
            // and Select All at 2.
            MenuItem mnuItemSep = new MenuItem("-");
            cmOracleQueryOutputRTBMenu.MenuItems.Add(mnuItemSep);

            MenuItem mnuItemSelAll = new MenuItem(OracleSVCRes.GetString(OracleRESStr.MenuCaptionSelectAll));
            mnuItemSelAll.Click += new EventHandler(SelectAllText);
            mnuItemSelAll.Shortcut = Shortcut.CtrlA;
            mnuItemSelAll.ShowShortcut = false;
            cmOracleQueryOutputRTBMenu.MenuItems.Add(mnuItemSelAll);

            m_sqlTextBox.ContextMenu = cmOracleQueryOutputRTBMenu;
            m_sqlTextBox.ContextMenu.Popup += new EventHandler(OnPopup);

            // Collapsing the selection to the start leaves nothing selected, so Copy starts
            // disabled the first time the menu opens.
            m_sqlTextBox.Select(0, 0);
        }

        #endregion

        #region Context Menu Handlers

        #region CopyText
        private void CopyText(Object o, System.EventArgs args)
        {
            m_sqlTextBox.Copy();
        }
        #endregion

        #region SelectAllText
        private void SelectAllText(Object o, System.EventArgs args)
        {
            m_sqlTextBox.SelectAll();
        }
        #endregion

        #endregion

        #region Dispose
        /// <param name="disposing">Boolean flag for disposing.</param>
        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        #endregion

        #region InitializeComponent

        private void InitializeComponent()
        {
            this.m_sqlTextBox = new System.Windows.Forms.TextBox();
            this.m_okButton = new System.Windows.Forms.Button();
            this.m_add2ProjButton = new System.Windows.Forms.Button();
            this.SuspendLayout();

            //
            // m_sqlTextBox
            //
            this.m_sqlTextBox.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.m_sqlTextBox.Location = new System.Drawing.Point(0, 0);
            this.m_sqlTextBox.Multiline = true;
            this.m_sqlTextBox.Name = "m_sqlTextBox";
            this.m_sqlTextBox.Size = new System.Drawing.Size(628, 432);
            this.m_sqlTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.m_sqlTextBox.TabIndex = 1;
            this.m_sqlTextBox.Text = "";
            this.m_sqlTextBox.ReadOnly = true;

            //
            //
            // m_okButton
            //
            this.m_okButton.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_okButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_okButton.Location = new System.Drawing.Point(284, 443);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new System.Drawing.Size(108, 25);
            this.m_okButton.TabIndex = 2;
            this.m_okButton.Text = "OK";

            //
            // m_add2ProjButton
            //
            this.m_add2ProjButton.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.m_add2ProjButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_add2ProjButton.Location = new System.Drawing.Point(168, 443);
            this.m_add2ProjButton.Name = "m_add2ProjButton";
            this.m_add2ProjButton.Size = new System.Drawing.Size(108, 25);
            this.m_add2ProjButton.TabIndex = 2;
            this.m_add2ProjButton.Text = "Add to Project";
            this.m_add2ProjButton.Enabled = false;

            //
            // OracleUIVPreviewSqlDialog
            //
            this.AcceptButton = this.m_okButton;
            this.CancelButton = this.m_okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(628, 487);
            this.Controls.Add(this.m_okButton);
            this.Controls.Add(this.m_add2ProjButton);
            this.Controls.Add(this.m_sqlTextBox);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "OracleUIVPreviewSqlDialog";
            this.Text = "Preview Sql Dialog";
            this.Closing += new CancelEventHandler(Dialog_Closing);
            this.HelpRequested += new HelpEventHandler(OnHelpRequested);
            this.m_add2ProjButton.Click += new EventHandler(OnAdd2ProjButton_Click);
            this.ResumeLayout(false);
        }
        #endregion

        #region Event Handlers

        #region OnClosing
        private void Dialog_Closing(Object sender, CancelEventArgs e)
        {
            // Closing is never cancelled, so the dialog closes however the close was requested.
            e.Cancel = false;
        }
        #endregion

        #region OnHelpRequested
        private void OnHelpRequested(object sender, HelpEventArgs e)
        {
            // Handled becomes true only when the help call returns normally; on an exception it
            // stays false and the error goes to the debug output and the activity log.
            try
            {
                DisplayF1Help("Oracle.ODT.VSDevTools.Preview_SQL_Dialog_Box");
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                e.Handled = false;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        "OracleUIVPreviewSqlDialog.OnHelpRequested",
                        "Exception when launching F1 help for the Preview SQL dialog",
                        0,
                        ex);
                return;
            }
            e.Handled = true;
        }
        #endregion

        #region OnPopup
        protected void OnPopup(object sender, System.EventArgs e)
        {
            ContextMenu cm = m_sqlTextBox.ContextMenu;
            Menu.MenuItemCollection subItems = cm.MenuItems;
            int i;
            foreach (MenuItem mii in subItems)
            {
                i = mii.Index;

                // Items are matched by index: 0 is Copy, enabled only while text is selected; 2 is
                // Select All, enabled only when the box holds any text; the separator at 1 is left
                // as it is.
                if (i == 0)
                {
                    if (string.Empty == m_sqlTextBox.SelectedText)
                    {
                        mii.Enabled = false;
                    }
                    else
                    {
                        mii.Enabled = true;
                    }
                }
                else if (i == 2)
                {
                    if (string.Empty == m_sqlTextBox.Text)
                    {
                        mii.Enabled = false;
                    }
                    else
                    {
                        mii.Enabled = true;
                    }
                }
            }
        }
        #endregion

        private void OnAdd2ProjButton_Click(object sender, EventArgs e)
        {
            char[] separator = {'\r', '\n'};
            // Splitting on CR and LF as separate characters leaves an empty entry between each
            // pair, for example "A\r\nB" gives "A", "", "B".
            ICollection lines = m_sqlTextBox.Text.Split(separator);

            // Due to a bug in SplitString Contract, empty lines are returned with
            // the CR LF. Will use the normal split function till the contract code is fixed.

            ArrayList scripts = new ArrayList(lines.Count + 1);

            // The generated header comment always comes first, ahead of every SQL line.
            scripts.Add(OracleUILHelper.GetGeneratedComment(
                             m_uilPreviewSqlDialog.ObjectSchemaName,
                             m_uilPreviewSqlDialog.ObjectName,
                             m_uilPreviewSqlDialog.ObjectType));

            foreach (string str in lines)
            {
                // Empty entries, whether from CR LF pairs or from blank SQL lines, are dropped, so
                // the example above yields the header, "A", "B".
                if (str != "\r\n" && str != String.Empty)
                {
                    scripts.Add(str);
                }
            }

            // The UIL object receives the assembled list and does the actual adding to the
            // project.
            m_uilPreviewSqlDialog.AddScriptToProject(scripts);
        }
        #endregion
    }
}
