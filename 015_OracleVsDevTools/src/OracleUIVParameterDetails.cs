/*
 * Builds a label and a DataGridView showing a parameter's detail table, both created hidden for a
 * caller to place and show. The label is always set up; the grid is set up and bound only when a
 * table is given. Before binding, the table's default view is set to disallow edits and deletes.
 */
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
    #region OracleUIVParameterDetails

    internal class OracleUIVParameterDetails
    {
        /// <summary>
        /// Read-only references handed to the caller, who adds these controls to a form and shows
        /// them.
        /// </summary>
        internal readonly Label m_label;
        internal readonly DataGridView m_dataGrid;

        internal OracleUIVParameterDetails(string lbl, DataTable dt)
        {
            m_label = new Label();
            m_label.Text = lbl;
            m_label.TextAlign = ContentAlignment.BottomLeft;

            m_dataGrid = new DataGridView();
            // The label must be created first, because PopulateParamDetailsGrid also sets up
            // m_label.
            PopulateParamDetailsGrid(m_dataGrid, dt);
        }

        private void PopulateParamDetailsGrid(DataGridView paramValueDataGrid, DataTable dt)
        {
            // Label for parameter detail

            m_label.Dock = DockStyle.Top;
            // Fixed position and size put the label on top and the grid right below it, at y = 17,
            // the label's height.
            m_label.Location = new System.Drawing.Point(0, 0);
            m_label.Name = "paramDetailsLabel";
            m_label.Size = new System.Drawing.Size(520, 17);
            m_label.TabIndex = 8;
            m_label.TabStop = false;
            m_label.Hide();

            // grid for parameter detail

            if (dt != null)
            {
                // Shares the grid setup used by the output document view before this grid's own
                // layout is applied.
                OracleUIVOutputDoc.InitializeDataGridview(paramValueDataGrid);
                paramValueDataGrid.Location = new System.Drawing.Point(0, 17);
                paramValueDataGrid.Name = "paramValueDataGrid";
                paramValueDataGrid.Size = new System.Drawing.Size(520, 216);
                paramValueDataGrid.TabIndex = 9;
                paramValueDataGrid.TabStop = true;
                paramValueDataGrid.Hide();

                ((System.ComponentModel.ISupportInitialize)(paramValueDataGrid)).EndInit();

                //data grid table populated, set to read only
                dt.DefaultView.AllowEdit = false;
                // These settings change the caller's own table's DefaultView, not a copy, so they
                // stay in force wherever that table is displayed.
                dt.DefaultView.AllowDelete = false;

                // With a null table the grid stays unbound and empty, though it is still returned
                // through m_dataGrid.
                paramValueDataGrid.DataSource = dt;
            }
        }
    }


    #endregion
}
