/*
 * A modal WinForms dialog that asks for a row number to go to, backed by the "Row" table of a
 * layout model's DataSet. The constructor that takes the model localizes the captions, binds the
 * up-down value and maximum to the table's Row and MaxRows columns, and binds the total-rows label
 * through a format handler. On OK, the typed text is parsed and clamped into 1..MaxRows, then
 * written to the model's Row. The Help button and F1 open the same help topic and log any failure.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
    public sealed class OracleUIVRowDialog : OracleUIVDialogBase
    {
        #region Dialog Controls

        private Button m_bHelp;
        private Button m_bCancel;
        private Button m_bOk;
        private Label m_lRowNum;
        private Label m_lMaxRows;
        private NumericUpDown m_udRowNum;
        private Panel m_pContent;
        private Panel m_pButtons;

        #endregion  // Dialog Controls

        #region Construction

        /// <summary>
        /// Supplies the DataSet the controls bind to and receives the chosen row; only the
        /// constructor that takes a model sets it.
        /// </summary>
        private OracleUILRowDialog m_uil; // Layout Model

        private void InitializeComponent()
        {
            m_bHelp = new System.Windows.Forms.Button();
            m_bCancel = new System.Windows.Forms.Button();
            m_bOk = new System.Windows.Forms.Button();
            m_lRowNum = new System.Windows.Forms.Label();
            m_lMaxRows = new System.Windows.Forms.Label();
            m_udRowNum = new System.Windows.Forms.NumericUpDown();
            m_pContent = new System.Windows.Forms.Panel();
            m_pButtons = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.m_udRowNum)).BeginInit();
            this.m_pContent.SuspendLayout();
            this.m_pButtons.SuspendLayout();
            this.SuspendLayout();

            // 
            // m_bHelp
            // 
            this.m_bHelp.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            this.m_bHelp.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.m_bHelp.ImeMode = ImeMode.NoControl;
            this.m_bHelp.Location = new System.Drawing.Point(8, 60);
            this.m_bHelp.Name = "m_bHelp";
            this.m_bHelp.Size = new System.Drawing.Size(75, 25);
            this.m_bHelp.TabIndex = 2;
            this.m_bHelp.Text = "&Help";
            this.m_bHelp.Click += new EventHandler(OnHelpButtonClick);
            // 
            // m_bCancel
            //
            this.m_bCancel.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            this.m_bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_bCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.m_bCancel.ImeMode = ImeMode.NoControl;
            this.m_bCancel.Location = new System.Drawing.Point(8, 30);
            this.m_bCancel.Name = "m_bCancel";
            this.m_bCancel.Size = new System.Drawing.Size(75, 25);
            this.m_bCancel.TabIndex = 1;
            this.m_bCancel.Text = "Cancel";
            // 
            // m_bOk
            // 
            this.m_bOk.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            this.m_bOk.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.m_bOk.ImeMode = ImeMode.NoControl;
            this.m_bOk.Location = new System.Drawing.Point(8, 0);
            this.m_bOk.Name = "m_bOk";
            this.m_bOk.Size = new System.Drawing.Size(75, 25);
            this.m_bOk.TabIndex = 0;
            this.m_bOk.Text = "OK";
            this.m_bOk.Click += new EventHandler(this.m_bOk_Click);
            // 
            // m_lRowNum
            // 
            this.m_lRowNum.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.m_lRowNum.ImeMode = ImeMode.NoControl;
            this.m_lRowNum.Location = new System.Drawing.Point(0, 0);
            this.m_lRowNum.Name = "m_lRowNum";
            this.m_lRowNum.Size = new System.Drawing.Size(64, 23);
            this.m_lRowNum.TabIndex = 0;
            this.m_lRowNum.Text = "&Go to row:";
            this.m_lRowNum.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // m_lMaxRows
            // 
            this.m_lMaxRows.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.m_lMaxRows.Location = new System.Drawing.Point(64, 24);
            this.m_lMaxRows.Name = "m_lMaxRows";
            this.m_lMaxRows.TabIndex = 2;
            this.m_lMaxRows.Text = "(42 total rows)";
            this.m_lMaxRows.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // m_udRowNum
            // 
            this.m_udRowNum.Location = new System.Drawing.Point(64, 0);
            this.m_udRowNum.Name = "m_udRowNum";
            this.m_udRowNum.Size = new System.Drawing.Size(72, 20);
            this.m_udRowNum.TabIndex = 1;
            this.m_udRowNum.Value = new decimal(new int[] { 2, 0, 0, 0});
            // 
            // m_pContent
            // 
            this.m_pContent.Controls.Add(this.m_udRowNum);
            this.m_pContent.Controls.Add(this.m_lMaxRows);
            this.m_pContent.Controls.Add(this.m_lRowNum);
            this.m_pContent.Dock = DockStyle.Fill;
            this.m_pContent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
            this.m_pContent.Location = new System.Drawing.Point(11, 11);
            this.m_pContent.Name = "m_pContent";
            this.m_pContent.Size = new System.Drawing.Size(164, 85);
            this.m_pContent.TabIndex = 3;
            // 
            // m_pButtons
            // 
            this.m_pButtons.Controls.Add(this.m_bOk);
            this.m_pButtons.Controls.Add(this.m_bCancel);
            this.m_pButtons.Controls.Add(this.m_bHelp);
            this.m_pButtons.Dock = DockStyle.Right;
            this.m_pButtons.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
            this.m_pButtons.Location = new System.Drawing.Point(175, 11);
            this.m_pButtons.Name = "m_pButtons";
            this.m_pButtons.Size = new System.Drawing.Size(84, 85);
            this.m_pButtons.TabIndex = 4;
            //
            // OracleUIVRowDialog
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(270, 107);
            this.Controls.Add(this.m_pContent);
            this.Controls.Add(this.m_pButtons);
            this.DockPadding.All = 11;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "OracleUIVRowDialog";
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Row...";
            this.HelpRequested += new HelpEventHandler(OnHelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.m_udRowNum)).EndInit();
            this.m_pContent.ResumeLayout(false);
            this.m_pButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Builds only the designer layout with its placeholder texts; no bindings are made and
        /// m_uil stays null.
        /// </summary>
        public OracleUIVRowDialog()
        {
            InitializeComponent();
        }

        public OracleUIVRowDialog(OracleUILRowDialog uil)
        {
            this.SuspendLayout();
            InitializeComponent();

            m_bHelp.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionHelp);
            m_bOk.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
            m_bCancel.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);

            m_lRowNum.Text = OracleSVCRes.GetString(OracleRESStr.CaptionGoToRow);

            this.Text = OracleSVCRes.GetString(OracleRESStr.DialogCaptionRowDialog); 

            // Layout resumes before the bindings below are added, so the data-bound values are
            // applied to an already laid-out form.
            this.ResumeLayout();
            m_uil = uil;

            DataTable table = m_uil.DataSet.Tables["Row"];

            // Row number textbox
            m_udRowNum.DataBindings.Add("Value", table,
                "Row");
            // The valid range is 1..MaxRows: Minimum is fixed here and Maximum follows the MaxRows
            // column.
            m_udRowNum.Minimum = 1;
            m_udRowNum.DataBindings.Add("Maximum", table,
                "MaxRows");

            // Max rows label
            Binding b = new Binding("Text", table,
                "MaxRows");
            // Format turns the raw MaxRows value into the label text each time the binding pushes
            // a value to the label.
            b.Format += new ConvertEventHandler(
                OnLMaxRowsFormat);
            m_lMaxRows.DataBindings.Add(b);

            // Ok/Cancel button result
            m_bOk.DialogResult = DialogResult.OK;
            m_bCancel.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Converts from binding format to display format.
        /// </summary>
        private void OnLMaxRowsFormat(object sender, ConvertEventArgs e)
        {
            // Example: with MaxRows 42 and a CaptionTotalRows resource such as "{0} total rows",
            // the label shows "(42 total rows)". The cast requires an int, and on any exception
            // the value is left unformatted and the error is logged.
            try
            {
                // Format from (42) to (42 total rows)
                e.Value = string.Format("({0})",
                        string.Format(
                        OracleSVCRes.GetString(OracleRESStr.CaptionTotalRows),
                        (int)e.Value));
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVRowDialog.OnLMaxRowsFormat",
                    "Exception when converting MaxRows value",
                    0, ex);
            }
        }

        private void m_bOk_Click(object sender, EventArgs e)
        {
            // Stays 0 when parsing fails, which the range check below turns into row 1.
            int j = 0;
            try
            {
                j = int.Parse(m_udRowNum.Text);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);

                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVRowDialog.m_bOk_Click",
                    "Exception when parsing rownum value",
                    0, ex);
            }

            // Clamping example with MaxRows 42: input 0 gives row 1, 50 gives 42, 17 stays 17. The
            // dialog then closes with OK because the constructor set m_bOk.DialogResult.
            if (j < 1)
            {
                m_uil.Row = 1;
            }
            else if (j > m_uil.MaxRows)
            {
                m_uil.Row = m_uil.MaxRows;
            }
            else
            {
                m_uil.Row = j;
            }
        }

        private void OnHelpButtonClick(object sender, EventArgs e)
        {
            try
            {
                // Opens the same topic as the F1 path in OnHelpRequested.
                DisplayF1Help("Oracle.ODT.VSDevTools.Data_Window");
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);

                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVRowDialog.OnHelpButton_Click",
                    "Exception when launching help for row dialog by clicking the Help Button",
                    0, ex);
            }
        }

        private void OnHelpRequested(object sender, HelpEventArgs e)
        {
            try
            {
                DisplayF1Help("Oracle.ODT.VSDevTools.Data_Window");
                // Handled is true only after help opens; on failure it is set to false so the
                // request is left unhandled.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                e.Handled = false;

                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVRowDialog.OnHelpRequested",
                    "Exception when launching F1 help for the row dialog",
                    0, ex);
            }
        }

        #endregion Construction
    }
}
