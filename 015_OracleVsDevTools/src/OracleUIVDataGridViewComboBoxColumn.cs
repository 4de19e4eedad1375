/*
 * A DataGridView column whose cells are edited through a ComboBox but hold plain strings. The
 * column passes an OracleUIVComboBoxCell as its template. The cell names
 * OracleUIVComboBoxEditingControl as its EditType, so the grid creates that control when editing
 * begins, and the control reports its Text back as the formatted value. Both the cell and the
 * control cap text at OracleUIVHelper.MaxInputVarSize - 2. The control marks the cell dirty only
 * when its text moves away from the initial value.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Oracle.VsDevTools
{
    internal class OracleUIVDataGridViewComboBoxColumn :
        DataGridViewColumn
    {
        /// <summary>
        /// The base constructor stores the cell as CellTemplate, which the grid clones for each
        /// row.
        /// </summary>
        public OracleUIVDataGridViewComboBoxColumn()
            : base(new OracleUIVComboBoxCell())
        {
        }
    }

    internal class OracleUIVComboBoxCell : DataGridViewTextBoxCell
    {
        public OracleUIVComboBoxCell()
        {
            // Limits how many characters can be typed into the cell; the editing control applies
            // the same limit to itself.
            this.MaxInputLength = OracleUIVHelper.MaxInputVarSize
                - 2;
        }

        public override Type EditType
        {
            get {
                return typeof(OracleUIVComboBoxEditingControl);
            }
        }
        public override Type ValueType
        {
            get
            {
                // Cell values are always treated as strings, matching the Text returned by the
                // editing control.
                return typeof(System.String);
            }
        }

        protected override void OnMouseClick(
            DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseClick (e);
            if (this.DataGridView != null)
            {
                Point p = this.DataGridView.CurrentCellAddress;
                // Editing starts only when the click lands on the cell that is already current, so
                // the first click selects the cell and a second one opens the editor; grids in
                // EditProgrammatically mode are left alone.
                if (p.X == e.ColumnIndex && p.Y == e.RowIndex &&
                    e.Button == System.Windows.Forms.MouseButtons.Left &&
                    this.DataGridView.EditMode != DataGridViewEditMode.EditProgrammatically)
                {
                    // Passing true selects all of the cell's content when the editor opens.
                    this.DataGridView.BeginEdit(true);
                }
            }
        }
    }

    internal class OracleUIVComboBoxEditingControl : ComboBox,
        IDataGridViewEditingControl
    {
        private DataGridView m_dataGridView;
        private bool m_bValueChanged;
        private int m_nRowIndex;
        /// <summary>
        /// Baseline that OnTextChanged compares against; it starts empty, so any non-empty text
        /// counts as a change until InitialValue is set.
        /// </summary>
        private string m_strInitialValue = String.Empty;

        public OracleUIVComboBoxEditingControl()
        {
            this.MaxLength = OracleUIVHelper.MaxInputVarSize
                - 2;
        }

        // Implements the IDataGridViewEditingControl.EditingControlFormattedValue 
        // property.
        public object EditingControlFormattedValue
        {
            get
            {
                return this.Text;
            }
            set
            {
                // Values that are not strings are ignored and leave Text as it was.
                if (value is String)
                {
                    this.Text = (String)value;
                }
            }
        }

        // Implements the
        // IDataGridViewEditingControl.GetEditingControlFormattedValue method.
        public object GetEditingControlFormattedValue(
            DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        // Implements the 
        // IDataGridViewEditingControl.ApplyCellStyleToEditingControl method.
        public void ApplyCellStyleToEditingControl(
            DataGridViewCellStyle dataGridViewCellStyle)
        {
            // Only the font is taken from the cell style; colors and alignment keep the combo box
            // defaults.
            this.Font = dataGridViewCellStyle.Font;
        }

        // Implements the IDataGridViewEditingControl.EditingControlRowIndex 
        // property.
        public int EditingControlRowIndex
        {
            get
            {
                return m_nRowIndex;
            }
            set
            {
                m_nRowIndex = value;
            }
        }

        // Implements the IDataGridViewEditingControl.EditingControlWantsInputKey 
        // method.
        public bool EditingControlWantsInputKey(
            Keys key, bool dataGridViewWantsInputKey)
        {
            // The control keeps a key by default. Up and Down go to the grid when Shift is held,
            // Left, Right, Home and End always stay here, and any other key stays here only if the
            // grid does not want it. Example: Shift+Down returns false, plain Down returns true.
            bool bInputKey = true;
            switch (key & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                    bInputKey = !((key & Keys.Shift) == Keys.Shift);
                    break;
                case Keys.Right:
                case Keys.Left:
                case Keys.Home:
                case Keys.End:
                    break;
                default:
                    bInputKey = !dataGridViewWantsInputKey;
                    break;
            }
            return bInputKey;
        }

        // Implements the IDataGridViewEditingControl.PrepareEditingControlForEdit 
        // method.
        public void PrepareEditingControlForEdit(bool selectAll)
        {
        }

        // Implements the IDataGridViewEditingControl
        // .RepositionEditingControlOnValueChange property.
        public bool RepositionEditingControlOnValueChange
        {
            get
            {
                // False tells the grid not to move the editor when the value changes.
                return false;
            }
        }

        // Implements the IDataGridViewEditingControl
        // .EditingControlDataGridView property.
        public DataGridView EditingControlDataGridView
        {
            get
            {
                return m_dataGridView;
            }
            set
            {
                m_dataGridView = value;
            }
        }

        // Implements the IDataGridViewEditingControl
        // .EditingControlValueChanged property.
        public bool EditingControlValueChanged
        {
            get
            {
                return m_bValueChanged;
            }
            set
            {
                m_bValueChanged = value;
            }
        }

        // Implements the IDataGridViewEditingControl
        // .EditingPanelCursor property.
        public Cursor EditingPanelCursor
        {
            get
            {
                return base.Cursor;
            }
        }

        public string InitialValue
        {
            set
            {
                // The assignment runs right to left, so the baseline is updated before Text
                // changes and the resulting OnTextChanged sees equal strings and does not mark the
                // cell dirty.
                this.Text = m_strInitialValue = value;
            }
        }

        // Notify the DataGridView that the contents of the cell
        // have changed.
        protected override void OnTextChanged(EventArgs e)
        {
            // The flag is set here but never cleared in this class; it stays true until it is set
            // back through EditingControlValueChanged.
            if (!m_strInitialValue.Equals(this.Text))
            {
                m_bValueChanged = true;
                this.EditingControlDataGridView.NotifyCurrentCellDirty(true);
            }
            base.OnTextChanged(e);
        }
    }
}
