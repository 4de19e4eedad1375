/*
 * Data grid column style that edits cells with a ComboBox held by the base as EditControl. When
 * the base commits, OnCommit writes either the combo's Text or its SelectedValue into EditValue,
 * according to the commit behavior, which starts as Value. The combo box takes the grid's font
 * when it is added. On each edit it is moved down one pixel and its text is selected. Preferred
 * size and minimum height come straight from the combo box rather than from the cell value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// Data grid column style that edits its cells with a combo box.
	/// </summary>
    internal class OracleUIVDataGridComboBoxColumnStyle : OracleUIVDataGridColumnStyleBase
    {
        #region Constructors
        // Use a default instance.
        public OracleUIVDataGridComboBoxColumnStyle()
            : this(new ComboBox(), true)
        {
        }

        // This is the preferred constructor.
        public OracleUIVDataGridComboBoxColumnStyle(ComboBox comboBox)
            : this(comboBox, false)
        {
        }

        // ComboBox provided by derived class.
        public OracleUIVDataGridComboBoxColumnStyle(ComboBox comboBox, bool disposeEditControl)
            : base(comboBox, disposeEditControl)
        {
            // Value is the default, so a commit stores SelectedValue unless CommitBehavior or
            // CommitText changes it.
            m_commitBehavior = OracleUIVDataGridComboBoxColumnStyleCommitBehavior.Value;
        }
        #endregion

        #region Properties
        public ComboBox CbEditControl
        {
            get
            {
                // This is null when EditControl is not a ComboBox. Every member below dereferences
                // it.
                return EditControl as ComboBox;
            }
        }
        #endregion

        #region Event Handlers
        protected override void OnEditControlAdded()
        {
            // The font is applied when the control is added, so the text matches the grid's font
            // before any edit.
            this.CbEditControl.Font = this.DataGridFont;
        }

        protected override void OnEdit(Rectangle bounds, Rectangle paddedBounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            // Shift the edit control down by a pixel.
            this.CbEditControl.Location = new Point(this.CbEditControl.Location.X, this.CbEditControl.Location.Y + 1);
            // Make sure everything is selected right away.
            this.CbEditControl.SelectAll();
        }
        #endregion

        #region Methods
        public OracleUIVDataGridComboBoxColumnStyleCommitBehavior CommitBehavior
        {
            get
            {
                return m_commitBehavior;
            }
            set
            {
                m_commitBehavior = value;
            }
        }

        /// <summary>
        /// CommitText is a boolean view over CommitBehavior. Setting it to true forces Text.
        /// Setting it to false turns only a Text behavior back to Value and leaves any other
        /// behavior unchanged.
        /// </summary>
        public bool CommitText
        {
            get
            {
                return (m_commitBehavior == OracleUIVDataGridComboBoxColumnStyleCommitBehavior.Text);
            }
            set
            {
                if (value)
                {
                    // Force it.
                    m_commitBehavior = OracleUIVDataGridComboBoxColumnStyleCommitBehavior.Text;
                }
                else
                {
                    if (m_commitBehavior == OracleUIVDataGridComboBoxColumnStyleCommitBehavior.Text)
                    {
                        // Use the new default.
                        m_commitBehavior = OracleUIVDataGridComboBoxColumnStyleCommitBehavior.Value;
                    }
                }
            }
        }

        protected override void OnCommit()
        {
            // Any behavior other than Text or Value leaves EditValue untouched. Text commits free
            // typing, while Value commits the selected item's value, which may be null when
            // nothing is selected.
            switch (m_commitBehavior)
            {
                case OracleUIVDataGridComboBoxColumnStyleCommitBehavior.Text:
                    this.EditValue = this.CbEditControl.Text;
                    break;
                case OracleUIVDataGridComboBoxColumnStyleCommitBehavior.Value:
                    this.EditValue = this.CbEditControl.SelectedValue;
                    break;
            }
        }

        protected override Size GetUnpaddedPreferredSize(Graphics g, object oValue)
        {
            // The Graphics and the value are ignored, so every cell requests the combo box's
            // current size.
            return this.CbEditControl.Size;
        }

        protected override int GetUnpaddedMinimumHeight()
        {
            return this.CbEditControl.Height;
        }

        // This allows the comboBox to hit Return and end up on the next Row
        // after the update of the value.
        private void OnEditControlKeyPress(Object sender, KeyPressEventArgs e)
        {
            // Already handled
            if (e.Handled)
            {
                return;
            }

            if (e.KeyChar == (char)Keys.Enter)
            {
                if ((Control.ModifierKeys & Keys.Shift) == 0)
                {
                    DataGridCell _cell = base.DataGrid.CurrentCell;
                    _cell.RowNumber++;
                    base.DataGrid.CurrentCell = _cell;
                    e.Handled = true;
                }
            }
        }
        #endregion

        #region Variables
        private OracleUIVDataGridComboBoxColumnStyleCommitBehavior m_commitBehavior;
        #endregion
    }
}
