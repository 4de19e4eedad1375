using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Data.Core;
using System.Xml.XPath;
using System.Data;
using System.Linq;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Tracks Form modification using Event model
    /// </summary> 
    public class OracleUIVFormChangeTracker
    {
        // Public constructor to track contorls running on a same form
        // Reason for having a large no of constructors - clarity
        public OracleUIVFormChangeTracker(Control.ControlCollection controls)
        {
            Initialize();
            AttachEventHandlers(controls, null);
        }

        public OracleUIVFormChangeTracker(Control.ControlCollection controls, ArrayList excludeControls)
        {
            Initialize();
            AttachEventHandlers(controls, excludeControls);
        }

        public OracleUIVFormChangeTracker(Control[] controls)
        {
            Initialize();
            AttachEventHandlers(controls, null);
        }
                
        // Event Handler type
        public delegate void FormModifiedEventHandler(bool bModified);

        // Event that other objects can subscribe to
        public event FormModifiedEventHandler FormModified;

        // Consists of the controls which are disabled
        private Hashtable m_hashDisabledCtlsList;

        // Dictionary to hold Controls and datatables
        private Hashtable m_hashChangeList;

        // Initialization to be performed for all the constructors. 
        // Reason - to avoid iteration on index creation as well as readability
        private void Initialize()
        {
            m_hashDisabledCtlsList = new Hashtable();
            m_hashChangeList = new Hashtable();
            m_hashDetailControls = new Hashtable();
            m_bControlsModified = false;
            m_bDataTablesModified = false;
            m_bDetailsCtrlModified = false;
        }

        // Attach control Events for each control array
        private void AttachEventHandlers(Control[] controls, ArrayList excludeControls)
        {
            foreach (Control obj in controls)
            {
                if (excludeControls == null || !excludeControls.Contains(obj))
                {
                    // Container controls are only walked into, never tracked themselves. Controls
                    // other than TextBox, ComboBox, CheckBox, RadioButton and DataGridView are
                    // silently ignored by the per-control overload.
                    if (obj is GroupBox || obj is Panel || obj is UserControl || obj is TabControl || obj is TabPage)
                    {
                        AttachEventHandlers(obj.Controls, excludeControls);
                    }
                    else
                    {
                        AttachEventHandlers(obj);
                    }
                }
            }
        }

        // Attach control Events for each control within the control collection
        private void AttachEventHandlers(Control.ControlCollection controls, ArrayList excludeControls)
        {
            foreach (Control obj in controls)
            {
                if (excludeControls == null || !excludeControls.Contains(obj))
                {
                    // Containers are recursed into, so the exclude list is checked at every level.
                    // Excluding a panel therefore skips everything inside it.
                    if (obj is GroupBox || obj is Panel || obj is UserControl || obj is TabControl || obj is TabPage)
                    {
                        AttachEventHandlers(obj.Controls, excludeControls);
                    }
                    else
                    {
                        AttachEventHandlers(obj);
                    }
                }
            }
        }
        
        // Control events
        private void AttachEventHandlers(Control control)
        {
            // Every tracked control also gets Enter (CellEnter for grids). This records the value
            // before editing, and the sender identity that ControlValueChanged checks against.
            if (control is TextBox)
            {
                TextBox tb = (control as TextBox);
                tb.TextChanged += new EventHandler(ControlValueChanged);
                tb.Enter += new EventHandler(ControlEnter);
                tb.EnabledChanged += new EventHandler(ControlEnabledOrVisibleChanged);
                tb.VisibleChanged += new EventHandler(ControlEnabledOrVisibleChanged);
            }
            else if (control is ComboBox)
            {
                ComboBox cb = (control as ComboBox);
                // If the ComboBox DropDownStyle is set to DropDownList and it's property FormattingEnabled is false, 
                // then the user cannot enter text in the ComboBox, so we will listen on SelectedIndexChanged event, 
                // otherwise we need to listen the TextChanged event.
                if (cb.DropDownStyle == ComboBoxStyle.DropDownList && !cb.FormattingEnabled)
                {
                    cb.SelectedIndexChanged += new EventHandler(ControlValueChanged);
                }
                else
                {
                    cb.TextChanged += new EventHandler(ControlValueChanged);
                }
                cb.Enter += new EventHandler(ControlEnter);
                cb.EnabledChanged += new EventHandler(ControlEnabledOrVisibleChanged);
                cb.VisibleChanged += new EventHandler(ControlEnabledOrVisibleChanged);
            }
            else if (control is CheckBox)
            {
                CheckBox cb = (control as CheckBox);
                cb.CheckedChanged += new EventHandler(ControlValueChanged);
                cb.Enter += new EventHandler(ControlEnter);
                cb.EnabledChanged += new EventHandler(ControlEnabledOrVisibleChanged);
                cb.VisibleChanged += new EventHandler(ControlEnabledOrVisibleChanged);
            }
            else if (control is RadioButton)
            {
                RadioButton rb = (control as RadioButton);
                rb.CheckedChanged += new EventHandler(ControlValueChanged);
                rb.Enter += new EventHandler(ControlEnter);
                rb.EnabledChanged += new EventHandler(ControlEnabledOrVisibleChanged);
                rb.VisibleChanged += new EventHandler(ControlEnabledOrVisibleChanged);
            }
            else if (control is DataGridView)
            {
                DataGridView dgv = (control as DataGridView);
                dgv.CellValueChanged += new DataGridViewCellEventHandler(DataGridViewValueChanged);
                dgv.CellEnter += new DataGridViewCellEventHandler(ControlEnter);
                dgv.EnabledChanged += new EventHandler(ControlEnabledOrVisibleChanged);
                dgv.VisibleChanged += new EventHandler(ControlEnabledOrVisibleChanged);
            }
        }

        // Enter event for controls and CellEnter event for DataGridView
        private void ControlEnter(object sender, EventArgs e)
        {
            // Capture the value before the user edits. If the control already has an entry in the
            // change list, that stored value is the true original. Reading the current text
            // instead would make a second edit compare against the first edit's result.
            if (sender is TextBox)
            {
                TextBox obj = sender as TextBox;
                if (m_hashChangeList.Contains(obj.Name))
                {
                    m_strValueOriginal = m_hashChangeList[obj.Name] as string;
                }
                else
                {
                    m_strValueOriginal = obj.Text;
                }
            }
            else if (sender is ComboBox)
            {
                ComboBox cbPre = sender as ComboBox;
                if (m_hashChangeList.Contains(cbPre.Name))
                {
                    m_strValueOriginal = m_hashChangeList[cbPre.Name] as string;
                }
                else
                {
                    m_strValueOriginal = cbPre.Text;
                }
            }
            else if (sender is DataGridView)
            {
                DataGridView dgv = sender as DataGridView;
                // CellEnter also fires when a grid gets its current cell without focus, e.g. while
                // being populated. Only a focused grid should capture an original value.
                if (!dgv.ContainsFocus)
                {
                    return;
                }

                DataGridViewCellEventArgs dgvea = e as DataGridViewCellEventArgs;
                Hashtable hashChangesForOneGrid;
                // In general when we are in a grid and the control is set as modified 
                // initially we were correctly getting the original value from m_strValueOriginal
                // during the event DataGridViewValueChanged. 
                // During the event DataGridViewValueChanged could have occured as a result of 
                // two actions (a) user editing a cell or (b) programatically code modifying a grid 
                // -- in this case we don't want to get the m_strValueOriginal again during cell enter
                // event rather we want to get the original value from the m_hashChangeList which 
                // gets updated in DataGridViewValueChanged event
                bool bFromChangeList = false;
                if (m_hashChangeList.Contains(dgv.Name))
                {
                    hashChangesForOneGrid = m_hashChangeList[dgv.Name] as Hashtable;
                    if (hashChangesForOneGrid != null)
                    {
                        // Cell keys are "row-column", e.g. row 3, column 2 gives "3-2". The same
                        // format is built in DataGridViewValueChanged, and both must stay in sync.
                        string strChangeKey = string.Format("{0}-{1}", dgvea.RowIndex, dgvea.ColumnIndex);
                        if (hashChangesForOneGrid.Contains(strChangeKey))
                        {
                            m_strValueOriginal = hashChangesForOneGrid[strChangeKey] as string;
                            bFromChangeList = true;
                        }
                    }

                }
                if (!bFromChangeList)
                {
                    // A non-string cell value yields null here. Null then takes part in the
                    // ordinal comparison in DataGridViewValueChanged.
                    m_strValueOriginal = dgv.Rows[dgvea.RowIndex].Cells[dgvea.ColumnIndex].Value as string;
                }
            }

            // Remembered so that ControlValueChanged can tell a user edit of the entered control
            // from a change made in code to some other control.
            m_controlEventSender = sender as Control;
        }

        // Control value changed event
        private void ControlValueChanged(object sender, EventArgs e)
        {
            bool bPreModified = false;

            // Entries are keyed by control Name. Two tracked controls with the same Name share one
            // entry.
            string str = m_hashChangeList[(sender as Control).Name] as string;
            string strname = (sender as Control).Name;
            if (str != null)
            {
                bPreModified = true;
            }
            else
            {
                str = m_strValueOriginal;
            }
            // A value change on a text or combo control that was not the last one entered is
            // treated as a change made in code. Any stored original for it is dropped, and no
            // notification is raised. Check boxes and radio buttons bypass this check because they
            // can change without Enter firing first.
            if (!(sender is RadioButton) && !(sender is CheckBox) && m_controlEventSender != (sender as Control))
            {
                // This scenario occurs for a combobox where the keyboard enter event is triggered. 
                // In this case cell enter is not called. So text changed or selectindex changed event may be called.
                // Hence this special check to see if enter key is actually triggered.
                if (bPreModified)
                {
                    m_hashChangeList.Remove(strname);
                }
                return;
            }
            bool bModified = false;

            if (sender is TextBox)
            {
                if (string.Compare(RemoveQuotes((sender as TextBox).Text), RemoveQuotes(str), System.StringComparison.Ordinal) != 0)
                {
                    bModified = true;
                }
            }
            else if (sender is ComboBox)
            {
                if (string.Compare(RemoveQuotes((sender as ComboBox).Text), RemoveQuotes(str), System.StringComparison.Ordinal) != 0)
                {
                    bModified = true;
                }
            }
            else if (sender is RadioButton)
            {
                if (!bPreModified)
                {
                    // CheckedChanged fires after the value has already flipped, so the original is
                    // the opposite of the current state. If Checked is now true, the stored
                    // original is "False". Any first change counts as a modification.
                    str = ((sender as RadioButton).Checked == true ? bool.FalseString : bool.TrueString);
                    bModified = true;
                }
                else if ((((sender as RadioButton).Checked == true) && (bool.Parse(str) == false)) ||
                        (((sender as RadioButton).Checked == false) && (bool.Parse(str) == true)))
                {
                    bModified = true;
                }
            }
            else if (sender is CheckBox)
            {
                if (!bPreModified)
                {
                    // Same inversion as for radio buttons: the event arrives after the flip, so
                    // the original is the negation of the current Checked state.
                    str = ((sender as CheckBox).Checked == true ? bool.FalseString : bool.TrueString);
                    bModified = true;
                }
                else if ((((sender as CheckBox).Checked == true) && (bool.Parse(str) == false)) ||
                        (((sender as CheckBox).Checked == false) && (bool.Parse(str) == true)))
                {
                    bModified = true;
                }
            }

            if (bModified)
            {
                if (!bPreModified)
                {
                    // The notification fires only on the transition from an empty change list to a
                    // non-empty one. Further modified controls add entries silently.
                    if (m_hashChangeList.Count == 0)
                    {
                        FireFormChangedEvent(true);
                        m_bControlsModified = true;
                    }
                    // The original is recorded only on the first modification. Later edits keep
                    // comparing against it until the value returns to it.
                    m_hashChangeList[(sender as Control).Name] = str;
                }
            }
            else
            {
                // Modified state of control is reverted back to unmodified state
                // So remove it from modification list.
                if (bPreModified)
                {
                    // When the last entry disappears, the form reports unmodified. This happens
                    // only when the change list empties and no data-table change is pending.
                    m_hashChangeList.Remove((sender as Control).Name);
                    if (m_hashChangeList.Count == 0)
                    {
                        if (!m_bDataTablesModified)
                        {
                            FireFormChangedEvent(false);
                        }
                        m_bControlsModified = false;
                    }
                }
            }
        }

        // Whenever the value of a datagridview cell is changed this event gets fired.
        // However when a cell goes out of scope because of scroll or when a grid is repopulated.
        // when a cell is not having focus it's value is kept constant for verification.
        // DataGridView value changed
        private void DataGridViewValueChanged(Object sender, DataGridViewCellEventArgs ea)
        {
            string strOriginalValue = null;
            bool bPreModified = false;

            DataGridView dgv = sender as DataGridView;
            // Each grid owns a nested table of cell key to original value, stored in the shared
            // change list under the grid's Name.
            Hashtable hashChangesForOneGrid = m_hashChangeList[(sender as Control).Name] as Hashtable; // hashtable with all the original values for a grid
            String strChangeKey = String.Format("{0}-{1}", ea.RowIndex, ea.ColumnIndex);
            // we try to get original value from the list of changes
            if (hashChangesForOneGrid != null && hashChangesForOneGrid.Contains(strChangeKey))
            {
                strOriginalValue = hashChangesForOneGrid[strChangeKey] as string;
                bPreModified = true;
            }
            else
            {
                strOriginalValue = m_strValueOriginal;
            }

            bool bModified = false;
            // The original is looked up before this check, but nothing is recorded unless the grid
            // has focus. Programmatic cell updates on an unfocused grid are therefore ignored.
            if (!dgv.ContainsFocus) // we only interested to do processing of grid contents in case the grid has focus
            {
                return;
            }

            if (dgv.Rows[ea.RowIndex].Cells[ea.ColumnIndex] is OracleUIVDataGridViewRadioButtonCell)
            {
                OracleUIVDataGridViewRadioButtonCell radiocell = dgv.Rows[ea.RowIndex].Cells[ea.ColumnIndex] as OracleUIVDataGridViewRadioButtonCell;
                if (!bPreModified)
                {
                    // The radio-button cell value is read after the change, so the original is its
                    // negation, as with plain radio buttons. The cast requires the cell value to
                    // be a bool.
                    strOriginalValue = ((bool)radiocell.Value == true ? bool.FalseString : bool.TrueString);
                    bModified = true;
                }
                else if ((((bool)radiocell.Value == true) && (bool.Parse(strOriginalValue) == false)) ||
                        (((bool)radiocell.Value == false) && (bool.Parse(strOriginalValue) == true)))
                {
                    bModified = true;
                }
            }
            else if (string.Compare(dgv.Rows[ea.RowIndex].Cells[ea.ColumnIndex].Value as string, strOriginalValue, System.StringComparison.Ordinal) != 0) 
            {
                bModified = true;
            }

            if (bModified)
            {
                if (!bPreModified)
                {
                    // parent grid in hashtable
                    Hashtable tmpChanges = null;
                    // When the change list is empty, no grid table can exist yet, so tmpChanges
                    // stays null and a new table is created below.
                    if (m_hashChangeList.Count == 0)
                    {
                        FireFormChangedEvent(true);
                        m_bControlsModified = true;
                    }
                    else
                    {
                        tmpChanges = m_hashChangeList[dgv.Name] as Hashtable;
                    }
                    // Parent grid not present - bug 17622598
                    if (tmpChanges == null)
                    {
                        tmpChanges = new Hashtable();
                        m_hashChangeList[dgv.Name] = tmpChanges;
                    }

                    tmpChanges[strChangeKey] = strOriginalValue;
                }
            }
            else
            {
                // Modified state of control is reverted back to unmodified state
                // So remove it from modification list.
                if (bPreModified)
                {
                    // bPreModified implies the grid's table held this key, so tmpChanges is
                    // non-null here.
                    Hashtable tmpChanges = m_hashChangeList[dgv.Name] as Hashtable;
                    tmpChanges.Remove(strChangeKey);
                    // A grid with no remaining changed cells is removed completely. This lets the
                    // change-list count reach zero.
                    if (tmpChanges.Count == 0)
                    {
                        m_hashChangeList.Remove(dgv.Name); // remove the grid
                    }
                    if (m_hashChangeList.Count == 0)
                    {
            
                        if (!m_bDataTablesModified)
                        {
                            FireFormChangedEvent(false);
                        }
                        m_bControlsModified = false;
                    }
                }
            }
        }

        // Control Enabled or Visible Changed
        private void ControlEnabledOrVisibleChanged(object sender, System.EventArgs e)
        {
            string strControlName = (sender as Control).Name;
            string str;
            // A control that is disabled or hidden stops counting as modified. Its stored original
            // moves to the disabled list, and it moves back only when the control is both enabled
            // and visible again.
            if ((sender as Control).Enabled && (sender as Control).Visible)
            {
                if (m_hashDisabledCtlsList.Contains(strControlName))
                {
                    object objParked = m_hashDisabledCtlsList[strControlName];
                    str = objParked as string;
                    m_hashDisabledCtlsList.Remove(strControlName);
                    // On re-enabling, a grid's parked cell changes are restored, and any other
                    // control counts as modified again only if its current value still differs
                    // from the parked original.
                    if ((objParked is Hashtable) || IsValueChanged(sender, str))
                    {
                        if (m_hashChangeList.Count == 0)
                        {
                            FireFormChangedEvent(true);
                            m_bControlsModified = true;
                        }
                        // Add throws if the name is already present in the change list.
                        m_hashChangeList.Add(strControlName, objParked);
                    }
                }
            }
            else
            {
                if (m_hashChangeList.Contains(strControlName))
                {
                    object objParked = m_hashChangeList[strControlName];
                    m_hashChangeList.Remove(strControlName);
                    // Add throws if the name is already in the disabled list.
                    m_hashDisabledCtlsList.Add(strControlName, objParked);
                    if (m_hashChangeList.Count == 0)
                    {
                        // Hiding the last modified control reports the form as unmodified,
                        // unless a data-table change is pending.
                        if (!m_bDataTablesModified)
                        {
                            FireFormChangedEvent(false);
                        }
                        m_bControlsModified = false;
                    }
                }
            }
        }

        // Check whether passed control's value is changed or not
        private bool IsValueChanged(Object sender, string strOriginalValue)
        {
            bool bModified = false;

            if (sender is TextBox)
            {
                if (string.Compare(RemoveQuotes((sender as TextBox).Text), RemoveQuotes(strOriginalValue), System.StringComparison.Ordinal) != 0)
                {
                    bModified = true;
                }
            }
            else if (sender is ComboBox)
            {
                if (string.Compare(RemoveQuotes((sender as ComboBox).Text), RemoveQuotes(strOriginalValue), System.StringComparison.Ordinal) != 0)
                {
                    bModified = true;
                }
            }
            else if (sender is RadioButton)
            {
                // bool.Parse throws if the stored original is null or not "True"/"False".
                if ((((sender as RadioButton).Checked == true) && (bool.Parse(strOriginalValue) == false)) ||
                    (((sender as RadioButton).Checked == false) && (bool.Parse(strOriginalValue) == true)))
                {
                    bModified = true;
                }
            }
            else if (sender is CheckBox)
            {
                if ((((sender as CheckBox).Checked == true) && (bool.Parse(strOriginalValue) == false)) ||
                    (((sender as CheckBox).Checked == false) && (bool.Parse(strOriginalValue) == true)))
                {
                    bModified = true;
                }
            }

            return bModified;
        }

        // Clears all the tracked changes
        public void ClearTrackedChanges()
        {
            // Only the tracking state is reset. Event handlers stay attached, and no FormModified
            // notification is raised here.
            m_hashChangeList.Clear();
            m_hashDisabledCtlsList.Clear();
            m_hashDetailControls.Clear();

            m_bControlsModified = false;
            m_bDataTablesModified = false;
            m_bDetailsCtrlModified = false;

            if (m_hashDataTables != null)
            {
                // The per-table row lists are emptied but the tables stay registered, so later
                // edits are still tracked.
                foreach (DataTable table in m_hashDataTables.Keys)
                {
                    (m_hashDataTables[table] as ArrayList).Clear();
                }
            }
            if (m_arrRowAddedOrDeletedDataTables != null)
            {
                m_arrRowAddedOrDeletedDataTables.Clear();
            }
        }

        // Remove start and end quotes from the beginning and end of an object string
        private string RemoveQuotes(string name)
        {
            string newName = null;
            // Length > 1 keeps a lone quote character, which both starts and ends with a quote,
            // from being stripped. "\"EMP\"" becomes EMP, so a quoted and an unquoted name compare
            // equal. A null argument throws.
            if (name.StartsWith("\"") && name.EndsWith("\"") && name.Length > 1)
            {
                newName = name.Remove(0, 1);
                newName = newName.Remove(newName.Length - 1, 1);
            }
            else
            {
                newName = name;
            }
            return newName;
        }

        // Fires the form changed event
        private void FireFormChangedEvent(bool bModified)
        {
            // The delegate is copied to a local so that an unsubscribe between the null check and
            // the call cannot leave a null to invoke.
            FormModifiedEventHandler handler = FormModified;
            if (handler != null)
            {
                handler(bModified);
            }
        }
               
        // Removes a data row from the tracked modified rows of a datatable. When no datatable has modified rows anymore,
        // and neither a regular control is modified nor rows are added or deleted, the form is reported as unmodified.
        internal void ClearChangesForDataTableRow(DataTable dt, DataRow dr)
        {
            // m_hashDataTables and m_arrRowAddedOrDeletedDataTables are created together in
            // AddDataTables, so the list is non-null whenever the hashtable is.
            if (m_bDataTablesModified && m_hashDataTables != null)
            {
                ArrayList arr = m_hashDataTables[dt] as ArrayList;
                if (arr != null)
                    arr.Remove(dr);

                bool bHasModifiedRows = false;
                foreach (DataTable table in m_hashDataTables.Keys)
                {
                    if ((m_hashDataTables[table] as ArrayList).Count != 0)
                    {
                        bHasModifiedRows = true;
                        break;
                    }
                }
                if (!bHasModifiedRows)
                {
                    m_bDataTablesModified = false;
                    // The form becomes unmodified only when no table has modified rows, no control
                    // is modified, and no table has added or deleted rows.
                    if (!m_bControlsModified && (m_arrRowAddedOrDeletedDataTables.Count <= 0))
                    {
                        FireFormChangedEvent(false);
                    }
                }
            }
        }

        // Add datatables to be tracked
        public void AddDataTables(DataTable[] datatables)
        {
            // The first call creates both collections. Later calls add to the same ones.
            if (m_hashDataTables == null)
            {
                m_hashDataTables = new Hashtable();
                m_arrRowAddedOrDeletedDataTables = new ArrayList();
            }
            foreach (DataTable table in datatables)
            {
                // Registering a table again replaces its modified-row list with an empty one and
                // subscribes its events again.
                m_hashDataTables[table] = new ArrayList();

                table.ColumnChanged += new DataColumnChangeEventHandler(DataColumnChanged);
                table.TableNewRow += new DataTableNewRowEventHandler(DataTableRowAdded);
                table.RowDeleted += new DataRowChangeEventHandler(DataTableRowDeleted);
            }
        }

        // Determine whether any column in a modified DataRow has modified data
        private bool IsRowModified(DataTable dt, DataRow dr, string strExceptCol) // strExceptCol is excluded from the check!
        {
            object objO;
            object objM;

            foreach (DataColumn col in dt.Columns)
            {
                if (!col.ColumnName.Equals(strExceptCol))
                {
                    // Reading the Original version throws for rows that have none, such as Added
                    // rows. Callers only pass rows whose state passed the filter in
                    // DataColumnChanged.
                    objO = dr[col.ColumnName, DataRowVersion.Original];
                    objM = dr[col.ColumnName];
                    // Values are compared through ToString with ordinal comparison. When either
                    // value is null, a reference comparison decides instead.
                    if ((objO != null) && (objM != null))
                    {
                        if (string.Compare(objO.ToString(), objM.ToString(), System.StringComparison.Ordinal) == 0)
                            continue;
                        else
                            return true;
                    }

                    if (objO != objM)
                        return true;
                }
            }
            return false;
        }

        // Whenever a column of a DataTable (a DataTable passed by AddDataTables) is changed, this event triggers
        private void DataColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            // Added, deleted and detached rows are covered by the row-added/row-deleted tracking.
            // Added and detached rows also have no Original version to read below.
            switch (e.Row.RowState)
            {
                case DataRowState.Added:
                case DataRowState.Deleted:
                case DataRowState.Detached:
                    return;
                default:
                    break;
            }

            DataTable dt = sender as DataTable;

            // The Original version is the value at the last AcceptChanges. Restoring it counts as
            // undoing the edit even if other edits happened in between.
            object objOriginal = e.Row[e.Column.ColumnName, DataRowVersion.Original];
            object objNew = e.Row[e.Column.ColumnName];

            ArrayList modifiedRowsArr = m_hashDataTables[dt] as ArrayList;
            bool bRestoredOriginalValue = false;

            if ((objOriginal != null) && (objNew != null))
            {
                if (string.Compare(objOriginal.ToString(), objNew.ToString(), System.StringComparison.Ordinal) == 0)
                    bRestoredOriginalValue = true;
                // Note that this is only one column's comparison, other columns of the row may still be modified.
            }
            else if (object.ReferenceEquals(objOriginal, objNew))
                bRestoredOriginalValue = true;

            if (bRestoredOriginalValue)
            {
                if (modifiedRowsArr.Contains(e.Row))
                {
                    // A matching column does not clear the row. Every column is rechecked because
                    // other columns of the row may still differ.
                    if (!IsRowModified(dt, e.Row, string.Empty))
                    {
                        modifiedRowsArr.Remove(e.Row);
                        // Unmodified is reported only when this table has no modified rows, no
                        // table has added or deleted rows, and no other table has modified rows.
                        // A regular control that is still modified keeps the form modified.
                        if ((modifiedRowsArr.Count == 0) && (m_arrRowAddedOrDeletedDataTables.Count == 0))
                        {
                            bool bHasModifiedRows = false;
                            foreach (DataTable table in m_hashDataTables.Keys)
                            {
                                if ((m_hashDataTables[table] as ArrayList).Count != 0)
                                {
                                    bHasModifiedRows = true;
                                    break;
                                }
                            }
                            if (!bHasModifiedRows)
                            {
                                if (!m_bControlsModified)
                                {
                                    FireFormChangedEvent(false);
                                }
                                m_bDataTablesModified = false;
                            }
                        }
                    }
                }
                else if (m_bDetailsCtrlModified && !m_bControlsModified && !m_bDataTablesModified)
                {
                    FireFormChangedEvent(false);
                }
            }
            else if (!modifiedRowsArr.Contains(e.Row))
            {
                // "Modified" is raised only on the first data-table change. Later rows are just
                // recorded.
                if (!m_bDataTablesModified)
                {
                    FireFormChangedEvent(true);
                    m_bDataTablesModified = true;
                }
                modifiedRowsArr.Add(e.Row);
            }

            // Any tracked column change resets the detail-control flag. The table state has now
            // taken over deciding modification.
            m_bDetailsCtrlModified = false;
        }

        // When a new row is added to the table, we will fire that the form is modified (if it is not already fired) (even if the row itself will be deleted)
        private void DataTableRowAdded(object sender, DataTableNewRowEventArgs e)
        {
            DataTable dt = sender as DataTable;
            // A table is listed once, however many rows are added. TableNewRow fires when NewRow
            // creates the row, even if the row is never added.
            if (!m_arrRowAddedOrDeletedDataTables.Contains(dt))
            {
                m_arrRowAddedOrDeletedDataTables.Add(dt);

                if (!m_bDataTablesModified)
                {
                    FireFormChangedEvent(true);
                    m_bDataTablesModified = true;
                }
            }
        }

        // 1. When a row is deleted, the table is recorded as having added or deleted rows and the form is reported as modified (if not already).
        // 2. When a row is detached and the table has no more added or deleted rows, the table is removed from that list;
        //    if no table has added, deleted or modified rows anymore, the form is reported as unmodified.
        private void DataTableRowDeleted(object sender, DataRowChangeEventArgs e)
        {
            DataTable dt = sender as DataTable;
            // RowDeleted reports Deleted for committed rows that were deleted, and Detached for
            // Added rows that were removed outright.
            if (e.Row.RowState == DataRowState.Deleted)
            {
                if (!m_arrRowAddedOrDeletedDataTables.Contains(dt)) // (1)
                {
                    m_arrRowAddedOrDeletedDataTables.Add(dt);
                    if (!m_bDataTablesModified)
                    {
                        FireFormChangedEvent(true);
                        m_bDataTablesModified = true;
                    }
                }
            }
            else if (e.Row.RowState == DataRowState.Detached && m_arrRowAddedOrDeletedDataTables.Contains(dt))
            {
                bool bModifiedRows = false; // (2)
                // After a detached row, the table leaves the added/deleted list only if no Added
                // or Deleted rows remain in it.
                foreach (DataRow row in dt.Rows)
                {
                    if ((row.RowState == DataRowState.Added) || (row.RowState == DataRowState.Deleted))
                    {
                        bModifiedRows = true;
                        break;
                    }
                }
                if (!bModifiedRows)
                {
                    m_arrRowAddedOrDeletedDataTables.Remove(dt);
                    if (m_arrRowAddedOrDeletedDataTables.Count == 0)
                    {
                        bool bHasModifiedRows = false;
                        foreach (DataTable table in m_hashDataTables.Keys)
                        {
                            if ((m_hashDataTables[table] as ArrayList).Count != 0)
                            {
                                bHasModifiedRows = true;
                                break;
                            }
                        }

                        if (!bHasModifiedRows)
                        {
                            if (!m_bControlsModified)
                            {
                                FireFormChangedEvent(false);
                            }
                            m_bDataTablesModified = false;
                        }
                    }
                }
            }
        }

        // Add detail control along with associated data row with value in the correct datatype (for extended datagridview cell controls)
        internal void AddDetailControl(Control ctrl, DataRow dRow, string strColName, string strOrigValue, bool bRemoveOnValidate)
        {
            // Note that each detail control can only have one associated data row
            object[] arr;
            // One entry per control. A later call for the same control overwrites its row, column
            // and original value.
            if (m_hashDetailControls[ctrl] == null)
            {
                arr = new object[3];
                m_hashDetailControls[ctrl] = arr;
            }
            else
                arr = (object[])m_hashDetailControls[ctrl];

            arr[0] = dRow;
            arr[1] = strColName;
            arr[2] = strOrigValue;

            if (ctrl is TextBox)
            {
                (ctrl as TextBox).TextChanged -= new EventHandler(DetailControlValueChanged);
                (ctrl as TextBox).TextChanged += new EventHandler(DetailControlValueChanged);

                if (bRemoveOnValidate)
                {
                    (ctrl as TextBox).Validating -= new CancelEventHandler(DetailControlValidating);
                    (ctrl as TextBox).Validating += new CancelEventHandler(DetailControlValidating);
                }
            }
            else if (ctrl is ComboBox)
            {
                ComboBox cb = (ctrl as ComboBox);
                cb.TextChanged -= new EventHandler(DetailControlValueChanged);
                cb.TextChanged += new EventHandler(DetailControlValueChanged);
                // Both TextChanged and SelectedIndexChanged are hooked, so one combo selection can
                // run the handler twice. The second run yields the same result.
                cb.SelectedIndexChanged -= new EventHandler(DetailControlValueChanged);
                cb.SelectedIndexChanged += new EventHandler(DetailControlValueChanged);

                if (bRemoveOnValidate)
                {
                    cb.Validating -= new CancelEventHandler(DetailControlValidating);
                    cb.Validating += new CancelEventHandler(DetailControlValidating);
                }
            }
        }

        internal void AddDetailControl(Control ctrl, DataRow dRow, string strColName, string strOrigValue)
        {
            AddDetailControl(ctrl, dRow, strColName, strOrigValue, false);
        }

        // Stops tracking a detail control once it has been validated
        private void DetailControlValidating(object sender, CancelEventArgs e)
        {
            if (sender is TextBox)
            {
                TextBox tb = (sender as TextBox);
                // Unhooking stops notifications, but the entry stays in m_hashDetailControls until
                // ClearTrackedChanges.
                tb.TextChanged -= new EventHandler(DetailControlValueChanged);
                tb.Validating -= new CancelEventHandler(DetailControlValidating);
            }
            else if (sender is ComboBox)
            {
                ComboBox cb = (sender as ComboBox);
                cb.TextChanged -= new EventHandler(DetailControlValueChanged);
                cb.SelectedIndexChanged -= new EventHandler(DetailControlValueChanged);
                cb.Validating -= new CancelEventHandler(DetailControlValidating);
            }
        }

        // This methode is for detail ctrl changed (to determine whether the form is modified)
        private void DetailControlValueChanged(object sender, EventArgs e)
        {
            // Detail edits are only reported while no regular control is modified and no table has
            // added or deleted rows. Otherwise the form is already dirty.
            if (m_bControlsModified || (m_arrRowAddedOrDeletedDataTables.Count > 0))
                // The form is already modified by other controls or by added/deleted rows
                return;

            try
            {
                // A control with no entry gives null here, and the resulting exception is logged
                // by the catch below.
                object[] arr = (object[])m_hashDetailControls[sender];
                DataRow dr = (DataRow)arr[0];
                string strColName = (string)arr[1];
                string strOrigDetailCtrlValue = (string)arr[2];
                string strDetailCtrlValue = string.Empty;

                if ((sender is TextBox) || (sender is ComboBox))
                    strDetailCtrlValue = (sender as Control).Text;

                m_bDetailsCtrlModified = true;

                // A value back at its original clears the flag only when no table change remains.
                // Otherwise it clears only when this row is the sole modified row, no other table
                // has modified rows, and the row differs in no column except this control's
                // column.
                if (string.Compare(RemoveQuotes(strOrigDetailCtrlValue), RemoveQuotes(strDetailCtrlValue), System.StringComparison.Ordinal) == 0)
                {
                    DataTable dt = dr.Table;
                    ArrayList arr1 = m_hashDataTables[dt] as ArrayList;
                    if (arr1.Count == 0 && !m_bDataTablesModified)
                    {
                        m_bDetailsCtrlModified = false;
                    }
                    else if (arr1.Count == 1 && object.ReferenceEquals(arr1[0], dr))
                    {
                        bool flag = false;
                        foreach (DataTable dt2 in m_hashDataTables.Keys)
                        {
                            if (!object.ReferenceEquals(dt2, dt) && (m_hashDataTables[dt2] as ArrayList).Count != 0)
                            {
                                flag = true;
                                break;
                            }
                        }
                        if (!flag)
                        {
                            if (!IsRowModified(dt, dr, strColName))
                                m_bDetailsCtrlModified = false;
                            // This checks whether the only modified row is unchanged apart from the detail control's column.
                        }
                    }
                }

                // Raised on every detail change, both true and false. Unlike the other handlers,
                // this is not limited to state transitions.
                FireFormChangedEvent(m_bDetailsCtrlModified);
            }
            catch (Exception exc)
            {
                string strName = string.Empty;
                if (sender != null)
                {
                    Control ctrl = sender as Control;
                    if (ctrl != null)
                        strName = ctrl.Name;
                }
                OracleSVCDbg.WriteLine(exc);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVTabDesDocView.OnDetailsPrecisionControlRefreshing",
                    string.Format("Exception on adding the Precision details control-'{0}'", strName), 0, exc);
            }
        }

        // Flags to indicate the type of modifications that happened on the form
        private bool m_bControlsModified;            // Flag to indicate regular modification detection - when Controls(textbox,combobox,checkbox etc.) gets modified.
        /// <summary>
        /// Set and cleared together with FormModified notifications from the data-table handlers.
        /// </summary>
        private bool m_bDataTablesModified;          // Flag to indicate modification of DataTables once any of the DataTable gets modified
        /// <summary>
        /// Reset by every tracked column change in DataColumnChanged.
        /// </summary>
        private bool m_bDetailsCtrlModified;         // Flag to indicate modification of detail controls that are outside the datacontext/datagridview

        // Control itself can get changed or the datatable cell can get changed. needs to differentiate both.
        private Control m_controlEventSender;
        
        // Contains the original value that is entered before modications are made.
        private string m_strValueOriginal;

        // Dictionary to hold DataTables and modified rows in the DataTable
        private Hashtable m_hashDataTables;

        /// <summary>
        /// Holds each table at most once. It is non-empty while any tracked table has added or
        /// deleted rows.
        /// </summary>
        private ArrayList m_arrRowAddedOrDeletedDataTables;    // Datatables whichever has row added or deleted

        // One record is entered (from here) for each detail ctrl
        private Hashtable m_hashDetailControls; // each control (e.g. a descriptive text box) has its own "details" (associated data row, column, original value)
    }
}
