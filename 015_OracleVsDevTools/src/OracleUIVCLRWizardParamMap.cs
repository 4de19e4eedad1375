/*
 * Dialog that lists the parameters of the wizard's CLR method and lets the user pick an Oracle
 * type for each. The constructor copies each parameter into a DataTable whose Index column records
 * its position in the method, accepts the changes so that later edits stand out as modified rows,
 * and binds the table to a grid whose third column is a drop-down. When that column starts
 * editing, the drop-down is filled with the valid Oracle types for the row's parameter. The mouse,
 * enter and visibility handlers keep moving the current cell to that column so that one click
 * starts editing. On OK only the changed rows are written back to the method.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// Summary description for OracleUIVCLRWizardParamMap.
	/// </summary>
	public class OracleUIVCLRWizardParamMap : OracleUIVDialogBase
	{
		/// <summary>
		/// Columns are Index, then name, .NET type and Oracle type; the last three are named by
		/// resource strings, so every lookup must use the same GetString key.
		/// </summary>
		private DataTable m_parametersDataTable;
		private OracleUILCLRWizardParamMap m_uil;

		private Button m_ok;
		private Button m_cancel;
		private Button m_help;
		private OracleUIVDataGrid m_parametersDataGrid;
		private Label m_label1;
		private Label m_label2;
		private System.ComponentModel.Container components = null;
		private OracleUIVDataGridComboBoxColumnStyle m_oracleTypeColumn;
		private OracleUIVDataGridLayoutMgr m_parametersDataGridLayoutMgr;

		public OracleUIVCLRWizardParamMap(OracleUILCLRWizardParamMap uil)
		{
			// Captions are set after InitializeComponent so that the resource strings replace the
			// designer's fixed text.
			SuspendLayout();
			InitializeComponent();
			Text = OracleSVCRes.GetString(OracleRESStr.CaptionOracleClrWizardParamMap);
			m_label1.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionPMapSpecify);
			m_label2.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionPMapParameters);
			m_help.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionHelp);
			m_ok.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
			m_cancel.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
			ResumeLayout();

			m_uil = uil;

			m_parametersDataTable = new DataTable("Parameters");
			m_parametersDataTable.Columns.Add("Index", typeof(int));
			m_parametersDataTable.Columns.Add(OracleSVCRes.GetString(OracleRESStr.LblCaptionPMapParamName), typeof(string));
			m_parametersDataTable.Columns.Add(OracleSVCRes.GetString(OracleRESStr.LblCaptionPMapParamDotnetType), typeof(string));
			m_parametersDataTable.Columns.Add(OracleSVCRes.GetString(OracleRESStr.LblCaptionPMapParamOracleType), typeof(string));

			for (int ix = 0; ix < m_uil.CLRMethod.ParamCount; ix ++)
			{
				ParameterDirection pdir = m_uil.CLRMethod.GetParamDotNetDirection(ix);
				string dotNetType = m_uil.CLRMethod.GetParamDotNetType(ix);
				// A void return shows up as a ReturnValue entry of type "System.Void" and gets no
				// row, so a row's position can differ from its parameter index. For example, if
				// parameter 0 is the void return, row 0 holds Index 1.
				if (pdir == ParameterDirection.ReturnValue && dotNetType == "System.Void")
					continue;
				DataRow dr = m_parametersDataTable.NewRow();
				dr["Index"] = ix;
				dr[OracleSVCRes.GetString(OracleRESStr.LblCaptionPMapParamName)] = m_uil.CLRMethod.GetParamDotNetName(ix);
				dr[OracleSVCRes.GetString(OracleRESStr.LblCaptionPMapParamDotnetType)] = dotNetType;
				dr[OracleSVCRes.GetString(OracleRESStr.LblCaptionPMapParamOracleType)] = m_uil.CLRMethod.GetParamOracleType(ix);
				m_parametersDataTable.Rows.Add(dr);
			}
			// Marks every row Unchanged, so OnOkClick later picks out only the rows the user
			// edited.
			m_parametersDataTable.AcceptChanges();

			m_parametersDataGrid.MouseDown += new MouseEventHandler(OnParemeterGridMouseDown);
			m_parametersDataGrid.Enter += new EventHandler(OnParametersDataGridEnter);
			
			// Index gets no column style, so it stays hidden while still being readable from each
			// row.
			DataGridColumnStyle clmParamName = new DataGridTextBoxColumn();
			clmParamName.MappingName = OracleSVCRes.GetString(OracleRESStr.LblCaptionPMapParamName);
			clmParamName.HeaderText = OracleSVCRes.GetString(OracleRESStr.LblCaptionPMapParamName);
			(clmParamName as DataGridTextBoxColumn).TextBox.Enter += new EventHandler(OnTextBoxEnter);

			DataGridColumnStyle clmParamDotNetType = new DataGridTextBoxColumn();
			clmParamDotNetType.MappingName = OracleSVCRes.GetString(OracleRESStr.LblCaptionPMapParamDotnetType);
			clmParamDotNetType.HeaderText = OracleSVCRes.GetString(OracleRESStr.LblCaptionPMapParamDotnetType);
			(clmParamDotNetType as DataGridTextBoxColumn).TextBox.Enter += new EventHandler(OnTextBoxEnter);

			m_oracleTypeColumn = new OracleUIVDataGridComboBoxColumnStyle(new OracleUIVDataGridComboBox(m_parametersDataGrid));
			m_oracleTypeColumn.CbEditControl.DropDownStyle = ComboBoxStyle.DropDownList;
			m_oracleTypeColumn.CommitText = true;
			// The handler refills the drop-down each time an edit starts, so every row offers the
			// types valid for its own parameter.
			m_oracleTypeColumn.Editing += new System.EventHandler(OnOracleTypeColumnEditing);
			m_oracleTypeColumn.MappingName = OracleSVCRes.GetString(OracleRESStr.LblCaptionPMapParamOracleType);
			m_oracleTypeColumn.HeaderText = OracleSVCRes.GetString(OracleRESStr.LblCaptionPMapParamOracleType);

			DataGridTableStyle ts = new DataGridTableStyle();
			// The style applies only because its MappingName equals the table name "Parameters".
			ts.MappingName = m_parametersDataTable.TableName;
			ts.GridColumnStyles.Add(clmParamName);
			ts.GridColumnStyles.Add(clmParamDotNetType);
			ts.GridColumnStyles.Add(m_oracleTypeColumn);
			ts.RowHeadersVisible = false;
			ts.ColumnHeadersVisible = true;
			m_parametersDataGrid.TableStyles.Add(ts);
			m_parametersDataGrid.ReadOnly = true;
			m_parametersDataGrid.RowHeadersVisible = false;
			m_parametersDataGrid.ColumnHeadersVisible = true;
			m_parametersDataGrid.CaptionVisible = false;
			m_parametersDataGrid.BackgroundColor = SystemColors.Window;
			m_parametersDataGrid.DataSource = m_parametersDataTable;

			m_parametersDataGridLayoutMgr = new OracleUIVDataGridLayoutMgr();
			m_parametersDataGridLayoutMgr.DataGrid = m_parametersDataGrid;
			m_parametersDataGridLayoutMgr.AutosizeColumns = true;

			// Only OK is wired to copy changes back; Cancel closes the dialog and leaves the
			// method untouched.
			m_ok.Click += new System.EventHandler(this.OnOkClick);
			this.VisibleChanged += new System.EventHandler(OnVisibleChanged);
			// Registers tooltips for the dialog's controls.
			OracleUIVHelper.RegisterControlsForTooTip(Controls, null);
		}

		#region Overrides

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer container only when called from Dispose, not from the
			// finalizer.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_parametersDataGrid = new OracleUIVDataGrid();
			this.m_ok = new System.Windows.Forms.Button();
			this.m_cancel = new System.Windows.Forms.Button();
			this.m_help = new System.Windows.Forms.Button();
			this.m_label1 = new System.Windows.Forms.Label();
			this.m_label2 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.m_parametersDataGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// m_parametersDataGrid
			// 
			this.m_parametersDataGrid.DataMember = "";
			this.m_parametersDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.m_parametersDataGrid.Location = new System.Drawing.Point(16, 64);
			this.m_parametersDataGrid.Name = "m_parametersDataGrid";
			this.m_parametersDataGrid.Size = new System.Drawing.Size(320, 152);
			this.m_parametersDataGrid.TabIndex = 6;
			// 
			// m_ok
			// 
			this.m_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_ok.Location = new System.Drawing.Point(80, 231);
			this.m_ok.Name = "m_ok";
			this.m_ok.Size = new System.Drawing.Size(75, 25);
			this.m_ok.TabIndex = 1;
			this.m_ok.Text = "OK";
			// 
			// m_cancel
			// 
			this.m_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_cancel.Location = new System.Drawing.Point(168, 231);
			this.m_cancel.Name = "m_cancel";
			this.m_cancel.Size = new System.Drawing.Size(75, 25);
			this.m_cancel.TabIndex = 2;
			this.m_cancel.Text = "Cancel";
			// 
			// m_help
			// 
			this.m_help.Location = new System.Drawing.Point(256, 231);
			this.m_help.Name = "m_help";
			this.m_help.Size = new System.Drawing.Size(75, 25);
			this.m_help.TabIndex = 3;
			this.m_help.Text = "&Help";
			this.m_help.Click += new System.EventHandler(this.OnHelpButton_Click);
			// 
			// m_label1
			// 
			this.m_label1.Location = new System.Drawing.Point(16, 16);
			this.m_label1.Name = "m_label1";
			this.m_label1.Size = new System.Drawing.Size(312, 23);
			this.m_label1.TabIndex = 4;
			this.m_label1.Text = "Specify parameter mapping from .NET type to Oracle type.";
			this.m_label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_label2
			// 
			this.m_label2.Location = new System.Drawing.Point(16, 40);
			this.m_label2.Name = "m_label2";
			this.m_label2.TabIndex = 5;
			this.m_label2.Text = "&Parameters:";
			this.m_label2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// OracleUIVCLRWizardParamMap
			// 
			this.AcceptButton = this.m_ok;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.m_cancel;
			this.ClientSize = new System.Drawing.Size(352, 266);
			this.Controls.Add(this.m_label2);
			this.Controls.Add(this.m_label1);
			this.Controls.Add(this.m_help);
			this.Controls.Add(this.m_cancel);
			this.Controls.Add(this.m_ok);
			this.Controls.Add(this.m_parametersDataGrid);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "OracleUIVCLRWizardParamMap";
			this.Text = "Parameter Type Mapping";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
			((System.ComponentModel.ISupportInitialize)(this.m_parametersDataGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Fills the Oracle type drop-down for the row being edited and selects that row's current
		/// value.
		/// </summary>
		private void OnOracleTypeColumnEditing(object sender, System.EventArgs e)
		{
			try
			{
				ComboBox cb = m_oracleTypeColumn.CbEditControl;
				// Reads the row through DefaultView, the view the grid is bound to, then maps it
				// back to the method through its Index value.
				DataRowView drv = m_parametersDataTable.DefaultView[m_oracleTypeColumn.EditRowNum];
				int param_index = (int)drv["Index"];
				string[] ora_types = m_uil.CLRMethod.GetParamValidOracleTypes(param_index);
				Array.Sort(ora_types);
				// Clears the selection before the items are replaced, so no old item stays
				// selected.
				cb.SelectedIndex = -1;
				cb.Items.Clear();
				cb.Items.AddRange(ora_types);
				string ora_type = (string)drv[OracleSVCRes.GetString(OracleRESStr.LblCaptionPMapParamOracleType)];
				// IndexOf returns -1 when the row's current type is not in the valid list, which
				// leaves nothing selected.
				cb.SelectedIndex = cb.Items.IndexOf(ora_type);
			}
			catch (Exception exc)
			{
				// Failures are only logged; the edit continues with whatever the drop-down holds.
				OracleSVCDbg.WriteLine(exc);
			}
		}

		private void OnOkClick(object sender, System.EventArgs args)
		{
			// ModifiedCurrent returns only rows changed since the AcceptChanges in the
			// constructor. For example, if the row with Index 1 changed its Oracle type to another
			// value, SetParamOracleType(1, that value) is called; a row set back to its first
			// value still counts as modified and is written again.
			DataRow[] modifiedRows = m_parametersDataTable.Select(null, null, DataViewRowState.ModifiedCurrent);
			foreach(DataRow dr in modifiedRows)
			{
				int param_index = (int)dr["Index"];
				string ora_type = (string)dr[OracleSVCRes.GetString(OracleRESStr.LblCaptionPMapParamOracleType)];
				m_uil.CLRMethod.SetParamOracleType(param_index, ora_type);
			}
		}

		private void OnHelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			try
			{
				// Both F1 and the Help button open the same help topic.
				DisplayF1Help("Oracle.ODT.VSDevTools.Oracle_Deployment_Wizard_for_.NET");
				hlpevent.Handled = true;
			}
			catch (Exception exc)
			{
				OracleSVCDbg.WriteLine(exc);
				hlpevent.Handled = false;
			}
		}

		private void OnHelpButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				DisplayF1Help("Oracle.ODT.VSDevTools.Oracle_Deployment_Wizard_for_.NET");
			}
			catch (Exception exc)
			{
				// The message is read into a local and then discarded; a help failure does nothing
				// visible.
				String msg = exc.Message;
			}
		}

        //We want the grid to respond to a single click. To do this, we make a control the current
        //grid cell and start editing it when the mouse is clicked. This works well until the
        //control is added to the grid and the user switches to another cell. The grid cell now
        //has a text box associated with it from editing. When the user clicks back on it,
        //the edit part of the column has a text box that is a child of the text box from before.

        //We don't want this behavior so we hide it. Unfortunately, there is no mechanism to
        //eliminate a text box once it is associated another, so we simply hide it. This is
        //undocumented behavior and probably is not 100% correct.
        private void OnTextBoxEnter(object sender, System.EventArgs e)
        {
            // Column 2 is the Oracle type column, the third column style added to the table style.
            DataGridTextBox tb = (DataGridTextBox)sender;
            DataGrid dataGrid = (DataGrid)tb.Parent;
            DataGridCell cell = m_parametersDataGrid.CurrentCell;
            // When a name or .NET type cell would be edited, its text box is hidden and focus
            // moves to the Oracle type cell of the same row.
            if (cell.ColumnNumber != 2)
            {
                tb.Visible = false;
                m_parametersDataGrid.CurrentCell = new DataGridCell(m_parametersDataGrid.CurrentCell.RowNumber, 2);
            }
        }

        // We want to act in instant on a single click on the OracleType column. To do this,
        // we make (0, 2) the current cell and switch to edit state.
        private void OnParametersDataGridEnter(object sender, System.EventArgs e)
        {
            DataGrid dataGrid = (DataGrid)sender;
            // Entering the grid makes the first row's Oracle type cell current.
            m_parametersDataGrid.CurrentCell = new DataGridCell(0, 2);
        }

        // We want to act instantly on a single click on Oracle Type column. This works for a grid
        // only if a column is the current cell. This sets the current cell and goes to edit mode.
        private void OnParemeterGridMouseDown(object sender, MouseEventArgs e)
        {
            // The hit result is logged to the developer console before acting on it.
            DataGrid.HitTestInfo hit = m_parametersDataGrid.HitTest(e.X, e.Y);
            OracleSVCDbg.WriteLine("{0} {1} {2}", hit.Type, hit.Column, hit.Row);
            // Clicks on cells, headers or empty grid area are handled; other areas such as scroll
            // bars fall through to the grid's normal handling.
            if (hit.Type == DataGrid.HitTestType.None ||
                hit.Type == DataGrid.HitTestType.ColumnHeader ||
                hit.Type == DataGrid.HitTestType.RowHeader || hit.Type == DataGrid.HitTestType.Cell)
            {
                m_parametersDataGrid.Focus();

                // Moves to the Oracle type column of the current row and starts editing it, which
                // leads to the drop-down being filled for that row.
                m_parametersDataGrid.CurrentCell = new DataGridCell(m_parametersDataGrid.CurrentRowIndex, 2);
                DataGridColumnStyle clm = (DataGridColumnStyle)
                    m_parametersDataGrid.TableStyles[0].GridColumnStyles[2];

                m_parametersDataGrid.BeginEdit(clm, m_parametersDataGrid.CurrentRowIndex);
            }
        }

        //Enchacement Control and focus handling when grid visible
        protected void OnVisibleChanged(object o, System.EventArgs e)
        {
            // The check skips setting a current cell when there are no rows; it runs each time the
            // dialog is shown or hidden.
            if (m_parametersDataTable!= null && m_parametersDataTable.Rows.Count > 0)
            {
                m_parametersDataGrid.CurrentCell = new DataGridCell(0, 2);
                m_parametersDataGrid.Invalidate();
                Refresh();
            }
        }
    }
}
