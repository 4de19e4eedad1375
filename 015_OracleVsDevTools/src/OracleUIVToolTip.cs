/*
 * Gives form controls tooltips showing their current text by walking a control collection once and
 * wiring each supported kind of control to one shared OracleCustomToolTip. Text boxes and combo
 * boxes get their text as a tooltip at once, and again on every change. List boxes, tree views and
 * old-style DataGrids set the tooltip on mouse moves, from the item or cell under the pointer.
 * DataGridView cells get their own ToolTipText on enter and lose it on leave, and list view items
 * are given their text once. Captions that pass through OracleCustomToolTip are cut at the first
 * line break and to 50 characters by FormatTextForToolTip.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
    //=========================================================================
    class OracleUIVToolTip
    //=========================================================================
    {
        /// <summary>
        /// Building the object does all the work: the tooltip component is created first because
        /// AttachEventHandlers writes captions into it straight away, and the subscribed handlers
        /// keep this instance reachable for as long as the controls hold them.
        /// </summary>
        public OracleUIVToolTip(Control.ControlCollection controls, ArrayList excludeControls)
        {
            this.m_toolTip = new OracleCustomToolTip();
            AttachEventHandlers(controls, excludeControls);
        }

        /// <summary>
        /// Visits one level of controls and recurses only into GroupBox, Panel, UserControl,
        /// TabControl and TabPage; children of any other control are not visited.
        /// </summary>
        private void AttachEventHandlers(Control.ControlCollection controls, ArrayList excludeControls)
        {
            foreach (Control control in controls)
            {
                // The exclusion test comes before the container test, so excluding a container
                // also skips everything inside it; a null excludeControls excludes nothing.
                if (excludeControls != null && excludeControls.Contains(control))
                    continue;

                if (control is GroupBox || control is System.Windows.Forms.Panel || control is UserControl || control is TabControl || control is TabPage)
                {
                    AttachEventHandlers(control.Controls, excludeControls);
                    continue;
                }

                if (control is TextBox)
                {
                    TextBox textBox = control as TextBox;
                    // A PasswordChar of '\0' means the box shows its text unmasked; masked boxes
                    // get neither a tooltip nor a handler, so their text never reaches a tooltip.
                    if (textBox.PasswordChar == m_cNullPasswordChar)
                    {
                        this.m_toolTip.SetToolTip(textBox, textBox.Text);
                        textBox.TextChanged += ControlValueChanged;
                    }
                }
                else if (control is ComboBox)
                {
                    ComboBox comboBox = control as ComboBox;
                    this.m_toolTip.SetToolTip(comboBox, comboBox.Text);
                    // A DropDownList combo with FormattingEnabled false is followed through
                    // SelectedIndexChanged, and every other combo through TextChanged; either way
                    // ControlValueChanged re-reads Text.
                    if (comboBox.DropDownStyle == ComboBoxStyle.DropDownList &&
                        comboBox.FormattingEnabled == false)
                        comboBox.SelectedIndexChanged += ControlValueChanged;
                    else
                        comboBox.TextChanged += ControlValueChanged;
                }
                else if (control is DataGridView)
                {
                    (control as DataGridView).CellMouseEnter += CellMouseEnter;
                    (control as DataGridView).CellMouseLeave += CellMouseLeave;
                }
                else if (control is DataGrid)
                {
                    // The old DataGrid has no per-cell tooltip, so the whole grid's caption is
                    // swapped as the pointer moves.
                    control.MouseMove += DataGridMouseMove;
                }
                else if (control is ListBox)
                {
                    control.MouseMove += ListboxMouseMove;
                }
                else if (control is ListView)
                {
                    ListView listView = control as ListView;
                    // Item tooltips are copied only here, so only items present when this object
                    // is built get ToolTipText; ListView shows them itself rather than through
                    // m_toolTip, so they are not shortened.
                    listView.ShowItemToolTips = true;
                    foreach (ListViewItem item in listView.Items)
                        item.ToolTipText = item.Text;
                }
                else if (control is TreeView)
                {
                    control.MouseMove += TreeViewMouseMove;
                }
            }
        }

        /// <summary>
        /// Shared change handler for text and combo boxes: reads Text from whichever box raised the
        /// event and stores it through m_toolTip, which formats it again.
        /// </summary>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            string newToolTip = string.Empty;

            if (sender is TextBox)
            {
                newToolTip = (sender as TextBox).Text;
            }
            else if (sender is ComboBox)
            {
                newToolTip = (sender as ComboBox).Text;
            }

            if (newToolTip != null)
                this.m_toolTip.SetToolTip(sender as Control, newToolTip);
        }

        /// <summary>
        /// Gives the hovered DataGridView cell its own ToolTipText when its value is a string;
        /// checkbox and OracleUIVDataGridViewRadioButtonCell cells are left alone, as are
        /// non-string values. Header cells report a negative index and are skipped. This text does
        /// not pass through FormatTextForToolTip, so it is not shortened.
        /// </summary>
        private void CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                DataGridViewCell cell = (sender as DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex];
                if (!(cell is OracleUIVDataGridViewRadioButtonCell) &&
                         !(cell is DataGridViewCheckBoxCell))
                {
                    string newToolTip = cell.Value as string;
                    if (newToolTip != null)
                        cell.ToolTipText = newToolTip;
                }
            }
        }

        /// <summary>
        /// Clears the left cell's ToolTipText for every cell type, so text set by CellMouseEnter
        /// only lasts while the pointer is over that cell.
        /// </summary>
        private void CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                DataGridViewCell cell = (sender as DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex];
                cell.ToolTipText = string.Empty;
            }

        }

        /// <summary>
        /// Recomputes the caption on every mouse move from the hit-tested cell; outside a cell, or
        /// on a non-string value, the caption becomes empty.
        /// </summary>
        private void DataGridMouseMove(object sender, MouseEventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;
            DataGrid.HitTestInfo hit = dataGrid.HitTest(e.X, e.Y);
            string newToolTip = string.Empty;

            if (hit.Type == DataGrid.HitTestType.Cell)
            {
                // For a bound grid the cell is read only when hit.Row is below the bound list's
                // Count: with Count 3, rows 0 to 2 are read and a hit on row 3 gives an empty
                // caption.
                if (dataGrid.DataSource == null ||
                    dataGrid.BindingContext[dataGrid.DataSource, dataGrid.DataMember].Count > hit.Row)
                {
                    newToolTip = dataGrid[hit.Row, hit.Column] as string;
                    if (newToolTip == null)
                        newToolTip = string.Empty;
                }
            }

            // GetToolTip returns the caption as stored, that is already formatted, and SetToolTip
            // is called only when newToolTip differs from it.
            if (!newToolTip.Equals(this.m_toolTip.GetToolTip(dataGrid)))
            {
                this.m_toolTip.SetToolTip(dataGrid, newToolTip);
            }
        }

        /// <summary>
        /// Uses the item under the pointer; IndexFromPoint gives a negative index off the items,
        /// which leaves the caption empty.
        /// </summary>
        private void ListboxMouseMove(object sender, MouseEventArgs e)
        {
            ListBox listbox = sender as ListBox;
            int i = listbox.IndexFromPoint(e.Location);
            string newToolTip = string.Empty;

            if (i >= 0 && i < listbox.Items.Count)
            {
                // With a DataSource, only a PropertyDescriptor[] source yields text (the
                // DisplayName at the same index); any other source leaves the caption empty.
                // Unbound lists use the item's ToString.
                if (listbox.DataSource != null)
                {
                    PropertyDescriptor[] collection =
                                  listbox.DataSource as PropertyDescriptor[];
                    if (collection != null)
                        newToolTip = collection[i].DisplayName;
                }
                else
                    newToolTip = listbox.Items[i].ToString();
            }

            if (!newToolTip.Equals(this.m_toolTip.GetToolTip(listbox)))
            {
                this.m_toolTip.SetToolTip(listbox, newToolTip);
            }
        }

        /// <summary>
        /// Same pattern for tree views: the node under the pointer supplies its Text, and empty
        /// space clears the caption.
        /// </summary>
        private void TreeViewMouseMove(object sender, MouseEventArgs e)
        {
            TreeView treeView = sender as TreeView;
            TreeNode node = treeView.GetNodeAt(e.X, e.Y);
            string newToolTip = string.Empty;

            if (node != null && node.Text != null)
                newToolTip = node.Text.ToString();

            if (!newToolTip.Equals(this.m_toolTip.GetToolTip(treeView)))
            {
                this.m_toolTip.SetToolTip(treeView, newToolTip);
            }
        }

        //---------------------------------------------------------------------
        private const int s_tooltipMaxLenth = 50;
        /// <summary>
        /// Appended whenever text was cut; its length is taken from the 50-character limit so the
        /// result still fits.
        /// </summary>
        private const string s_tooltipTrimmed = "...";
        /// <summary>
        /// The PasswordChar value of a TextBox that does not mask its text.
        /// </summary>
        private const char m_cNullPasswordChar = '\0';
        //---------------------------------------------------------------------

        //---------------------------------------------------------------------
        internal static string FormatTextForToolTip(string strText)
        //---------------------------------------------------------------------
        {
            // strText must not be null, since its Length is read. Keeps the text before the first
            // '\n', then before the first '\r', drops trailing breaks and cuts to 50 characters,
            // marking any cut with "...". Example: "abc\r\ndef" is cut at '\n' (index 4) to
            // "abc\r", then at '\r' (index 3) to "abc", and returns "abc...".
            bool bTrimmed = false;
            string resultString = strText;

            // Strings of length 0 or 1 skip break handling, so a lone "\n" is returned as it is; a
            // break at index 0 is not cut either, because IndexOf must be above 0, so "\nabc"
            // stays whole.
            if (resultString.Length > 1) // (-1 or 1) < (new line, new line and \r)
            {
                int iPosNewLine;
                // \n takes the precedence
                if ((iPosNewLine = resultString.IndexOf('\n')) > 0)
                    resultString = resultString.Substring(0, iPosNewLine);
                if ((iPosNewLine = resultString.IndexOf('\r')) > 0)
                    resultString = resultString.Substring(0, iPosNewLine);
                // Only trailing breaks go here: "\n\n" (first break at index 0) trims to an empty
                // string and, being shorter than the input, comes back as "...".
                resultString = resultString.TrimEnd('\n', '\r');
                if (resultString.Length != strText.Length)
                    bTrimmed = true;
            }
            // A 60-character line keeps its first 47 characters and then gets "...", 50 in all;
            // text already cut at a break is shortened here too but receives the suffix only once.
            if (resultString.Length > s_tooltipMaxLenth)
            {
                resultString = resultString.Substring(0,
                                s_tooltipMaxLenth - s_tooltipTrimmed.Length);
                bTrimmed = true;
            }
            if (bTrimmed)
                resultString = String.Format("{0}{1}", resultString, s_tooltipTrimmed);

            return resultString;
        }

        /// <summary>
        /// The one tooltip component shared by all wired controls.
        /// </summary>
        private OracleCustomToolTip m_toolTip;
    }

    //-------------------------------------------------------------------------
    class OracleCustomToolTip : System.Windows.Forms.ToolTip
    //-------------------------------------------------------------------------
    {
        /// <summary>
        /// Hides rather than overrides ToolTip.SetToolTip, so formatting applies only to calls made
        /// through an OracleCustomToolTip reference; a call through a plain ToolTip reference
        /// stores the caption unchanged.
        /// </summary>
        public void SetToolTip(Control control, string caption)
        {
            base.SetToolTip(control,
                OracleUIVToolTip.FormatTextForToolTip(caption));
        }
    }
}
