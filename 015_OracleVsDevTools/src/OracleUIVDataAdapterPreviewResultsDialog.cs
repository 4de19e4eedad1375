/*
 * Shows the DataSet held by an OracleUILDataAdapterPreviewResultsDialog in a read-only grid, in a
 * resizable dialog with a single OK button. Run reads m_uil.DataSet, so the dialog must be built
 * with the constructor that takes that object. If the DataSet has more than one table, Run binds
 * the whole DataSet. Otherwise it binds only the first table, so the DataSet must hold at least
 * one table. Run then hands off to the base class to show the dialog.
 */
namespace Oracle.VsDevTools {
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Visual class for showing a generic data adapter query results (select or modified from insert or select).
    /// </summary>
    internal class OracleUIVDataAdapterPreviewResultsDialog : OracleUIVDialogBase {
        private Button m_bOk;
        private Panel m_pBot;
        private DataGrid m_dg;

        private OracleUILDataAdapterPreviewResultsDialog m_uil;

        private void InitializeComponent() {
            this.m_bOk = new Button();
            this.m_pBot = new Panel();
            this.m_dg = new DataGrid();
            this.m_pBot.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dg)).BeginInit();
            this.SuspendLayout();
            // 
            // m_bOk
            // 
            this.m_bOk.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
            this.m_bOk.ImeMode = ImeMode.NoControl;
            this.m_bOk.Location = new Point(227, 12);
            this.m_bOk.Name = "m_bOk";
            this.m_bOk.Size = new Size(75, 25);
            this.m_bOk.TabIndex = 67;
            this.m_bOk.Text = "OK";
            // 
            // m_pBot
            // 
            this.m_pBot.Controls.Add(this.m_bOk);
            this.m_pBot.Dock = DockStyle.Bottom;
            this.m_pBot.Location = new Point(0, 335);
            this.m_pBot.Name = "m_pBot";
            this.m_pBot.Size = new Size(522, 48);
            this.m_pBot.TabIndex = 72;
            // 
            // m_dg
            // 
            this.m_dg.DataMember = "";
            this.m_dg.Dock = DockStyle.Fill;
            this.m_dg.HeaderForeColor = SystemColors.ControlText;
            this.m_dg.Location = new Point(0, 0);
            this.m_dg.Name = "m_dg";
            this.m_dg.Size = new Size(522, 335);
            this.m_dg.TabIndex = 73;
            // 
            // OracleUIVDataAdapterPreviewResultsDialog
            // 
            this.AutoScaleBaseSize = new Size(5, 14);
            this.ClientSize = new Size(522, 383);
            this.Controls.Add(this.m_dg);
            this.Controls.Add(this.m_pBot);
            this.Name = "OracleUIVDataAdapterPreviewResultsDialog";
            this.SizeGripStyle = SizeGripStyle.Show;
            this.Text = "Preview Results...";
            this.m_pBot.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_dg)).EndInit();
            this.ResumeLayout(false);

        }

        internal OracleUIVDataAdapterPreviewResultsDialog()
        {
            InitializeComponent();
        }

        internal OracleUIVDataAdapterPreviewResultsDialog(OracleUILDataAdapterPreviewResultsDialog uil) {
            this.SuspendLayout();

            InitializeComponent();

            this.Text = OracleSVCRes.GetString(OracleRESStr.CaptionPreviewResults);
            m_bOk.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);

            this.ResumeLayout();

            m_uil = uil;

            // Initialize Data Grid
            m_dg.ReadOnly = true;
            m_dg.BackColor = SystemColors.Window;

            // Set the cancel / OK buttons
            m_bOk.DialogResult = DialogResult.OK;
            // The OK button is also the cancel button, so pressing Escape closes the dialog and it
            // returns DialogResult.OK.
            this.CancelButton = m_bOk;

            // Initializing control handlers
            OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);
        }

        /// <summary>
        /// Binds the dataset to the datagrid that is displayed.
        /// </summary>
        /// <param name="owner"></param>
        /// <returns></returns>
        public override DialogResult Run(IWin32Window owner)
        {
            // Bind the DataGrid
            if (m_uil.DataSet.Tables.Count > 1)
            {
                m_dg.DataSource = m_uil.DataSet;
                m_dg.CaptionVisible = true;
                m_dg.AllowNavigation = true; // to move within child tables
                // Passing -1 expands every row, so the relation links to child tables show without
                // extra clicks.
                m_dg.Expand(-1);
            }
            else
            {
                m_dg.DataSource = m_uil.DataSet.Tables[0];
                m_dg.CaptionVisible = false;
                m_dg.AllowNavigation = false;
            }
            return base.Run(owner);        
        }
    }
}
