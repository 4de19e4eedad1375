using System;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
    /*
        I have to override a number of methods in DataGridView in order to make ComboBoxCells
        get the new value only after the user selects it from the comboBox (hitting "Escape"
        should not change the combobox). Only mouse clicks should allow the cell to go into
        edit mode.
    */
    internal class OracleUIVTablespacesDataGridView : DataGridView
    {
        bool m_bThroughMouseClick;

        protected override bool SetCurrentCellAddressCore(int columnIndex, 
                                                          int rowIndex, 
                                                          bool setAnchorCellAddress, 
                                                          bool validateCurrentCell, 
                                                          bool throughMouseClick)
        {
            // Remembered so IsCellEnterThrougMouse can tell whether the last cell change came from
            // a mouse click.
            m_bThroughMouseClick = throughMouseClick;

            return base.SetCurrentCellAddressCore(columnIndex, 
                                                  rowIndex, 
                                                  setAnchorCellAddress, 
                                                  validateCurrentCell, 
                                                  throughMouseClick);
        }

        protected override bool ProcessDataGridViewKey(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape && this.IsCurrentCellInEditMode && this.CurrentCell is OracleUIVComboBoxCell)
            {
                // cancel edits to the combo box
                this.CancelEdit();
                // EndEdit after CancelEdit leaves edit mode with the old value restored; marking
                // the key handled keeps the base grid from processing Escape again.
                this.EndEdit();
                e.Handled = true;
                return true;
            }

            return base.ProcessDataGridViewKey(e);
        }

        protected override void OnCellEnter(DataGridViewCellEventArgs e)
        {
            if (m_bThroughMouseClick && this.CurrentCell is OracleUIVComboBoxCell)
            {
                // Combo cells enter edit mode when a mouse click gives them focus.
                this.BeginEdit(true);
            }

            base.OnCellEnter(e);
        }

        /// <summary>
        /// Only logs the error; no error dialog is shown and the base handler is not called.
        /// </summary>
        protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
        {
            OracleSVCDbg.WriteLine(e);

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                               "OracleUIVTablespacesDataGridView.OnDataError",
                                               "DataError in Tablespaces DataGridView",
                                               0,
                                               e.Exception);
        }

        public bool IsCellEnterThrougMouse
        {
            get
            {
                // Reading clears the flag, so each mouse click is reported to one caller only.
                bool bRet = m_bThroughMouseClick;
                m_bThroughMouseClick = false;
                return bRet;
            }
        }
    }
}
