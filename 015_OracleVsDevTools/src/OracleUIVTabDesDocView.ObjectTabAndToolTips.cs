using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
    public partial class OracleUIVTabDesDocView : OracleUIVDesDocViewBase
    {
        #region Event Handlers

        /// <summary>
        /// Handler for OnRefreshing() event of OracleUIVConRefreshNotifier interface
        /// Populate the name of the table/view to the Common controller
        /// </summary>
        private void OnIdentifierRefreshing(object sender,
            OracleUIVConRefreshEventArgs args)
        {
            OracleUIVController controller = (OracleUIVController)sender;

            if (args.Value == null)
            {
                return;
            }

            OracleUIVConComboBoxRefreshEventArgs comboBoxRefreshArgs =
                args as OracleUIVConComboBoxRefreshEventArgs;
            OracleUIVConTextBoxRefreshEventArgs textBoxRefreshArgs =
                args as OracleUIVConTextBoxRefreshEventArgs;

            // When a combo box already has a list item selected, it shows that item, so the raw
            // text is not overwritten.
            if ((comboBoxRefreshArgs != null) && comboBoxRefreshArgs.SelectedIndex >= 0)
                return;

            // Only the first value is formatted. Null args.Value was rejected above, but a null
            // first element still gets passed to FormatIdentifier.
            string value = (string)args.Value[0];
            string text = OracleUIVHelper.FormatIdentifier(value);

            if (comboBoxRefreshArgs != null)
            {
                // The combo box is forced to no selection so that the formatted text is shown as
                // free text.
                comboBoxRefreshArgs.SelectedIndex = -1;
                comboBoxRefreshArgs.Text = text;
            }
            else if (textBoxRefreshArgs != null)
            {
                textBoxRefreshArgs.Text = text;
            }
        }

        /// <summary>
        /// Handler for OnCommitting() event of Table/View name controller
        /// </summary>
        private void OnIdentifierCommitting(object sender,
            OracleUIVConCommitEventArgs args, OracleRESStr resStr)
        {
            OnIdentifierCommitting(sender, args, OracleSVCRes.GetString(resStr));
        }

        /// <summary>
        /// Handler for OnCommitting() event
        /// </summary>
        private void OnIdentifierCommitting(object sender,
            OracleUIVConCommitEventArgs args, string errorMessage)
        {
            OracleUIVController controller = (OracleUIVController)sender;
            Control control = controller.Control;

            // A picked list item is already valid, so only typed text is parsed.
            if (control is ComboBox && ((ComboBox)control).SelectedIndex != -1)
                return;

            string value = control.Text;
            value = value.Trim();

            string identifier = null;

            // Empty or whitespace-only text skips parsing, leaves identifier null and is reported
            // as invalid.
            if (value != string.Empty)
            {
                try
                {
                    // The first attempt parses the text as typed, honouring quotes and the case
                    // rules. Exceptions are swallowed so the quoted retry below can run.
                    OracleUIVHelper.ParseIdentifier(value, out identifier);
                }
                catch (System.Exception)
                {
                    // Do nothing
                }

                if (identifier == null)
                {
                    try
                    {
                        // Second attempt: the text is wrapped in double quotes and read as a
                        // quoted identifier. For example, my table becomes "my table". Text that
                        // already has embedded quotes can still fail.
                        OracleUIVHelper.ParseIdentifier(String.Format("\"{0}\"", value),
                            out identifier);
                    }
                    catch (System.Exception)
                    {
                        // Do nothing
                    }
                }
            }

            // If identifier is null then error invalid identifier
            if (identifier == null)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                    "OracleUIVTableDesDocView.OnIdentifierCommitting",
                    String.Format(String.Format("Error:: {0}", errorMessage), controller.Control.Text), 0, null);
                ShowErrorDialog(errorMessage, controller.Control.Text);
                // Focus goes back to the control, and CommitOk=false keeps the bad value from
                // being stored.
                controller.Control.Focus();
                args.CommitOk = false;
                return;
            }

            // Populate the object name for the Common controller
            args.Value[0] = identifier;
        }

        /// <summary>
        /// Handler for OnRefreshing() event of OracleUIVConRefreshNotifier 
        /// The Column Master controller is refreshed when UIVBndMgr finished 
        /// the Bindings refresh
        /// </summary>
        private void OnColMasterRefreshing(object sender,
            OracleUIVConRefreshEventArgs args)
        {
            args.Enabled = true;
        }

        /// <summary>
        /// Handler for OnRefreshing() event of OracleUIVConRefreshNotifier 
        /// The Constraints Master controller is refreshed when UIVBndMgr 
        /// finished the Bindings refresh
        /// </summary>
        private void OnConMasterRefreshing(object sender,
            OracleUIVConRefreshEventArgs args)
        {
            args.Enabled = true;
        }

        /// <summary>
        /// Handler for OnRefreshing() event of OracleUIVConRefreshNotifier 
        /// The Index Master controller is refreshed when UIVBndMgr finished 
        /// the Bindings refresh
        /// </summary>
        private void OnIdxMasterRefreshing(object sender,
            OracleUIVConRefreshEventArgs args)
        {
            args.Enabled = true;
        }

        /// <summary>
        /// Handler for OnRefreshing() event of OracleUIVConRefreshNotifier
        /// The Column Master controller is about to refresh the details control
        /// </summary>
        private void OnColMasterRefreshingDetails(object sender, EventArgs e)
        {
            // Each Suspend call here must be matched by the RefreshedDetails handler's
            // ResumeLayout. If a refresh never finishes, layout stays suspended.
            SuspendLayout();
        }

        /// <summary>
        /// Handler for OnRefreshedDetails() event of OracleUIVConRefreshNotifier
        /// The Column Master controller finished refreshing the details control
        /// </summary>
        private void OnColMasterRefreshedDetails(object sender, EventArgs e)
        {
            ResumeLayout();
        }

        /// <summary>
        /// Handler for OnRefreshing() event of OracleUIVConRefreshNotifier
        /// The Constraints Master controller is about to refresh the details control
        /// </summary>
        private void OnConMasterRefreshingDetails(object sender, EventArgs e)
        {
            SuspendLayout();
        }

        /// <summary>
        /// Handler for OnRefreshedDetails() event of OracleUIVConRefreshNotifier
        /// The Constraints Master controller finished refreshing the details control
        /// </summary>
        private void OnConMasterRefreshedDetails(object sender, EventArgs e)
        {
            ResumeLayout();
        }

        /// <summary>
        /// Handler for OnRefreshing() event of OracleUIVConRefreshNotifier
        /// the Index Master controller is about to refresh the details control
        /// </summary>
        private void OnIdxMasterRefreshingDetails(object sender, EventArgs e)
        {
            SuspendLayout();
        }

        /// <summary>
        /// Handler for OnRefreshedDetails() event of OracleUIVConRefreshNotifier
        /// The Index Master controller finished refreshing the details control
        /// </summary>
        private void OnIdxMasterRefreshedDetails(object sender, EventArgs e)
        {
            ResumeLayout();
        }

        /// <summary>
        /// Updates the database version from the connection object
        /// </summary>
        private void UpdateDatabaseVersion()
        {
            // The version is read only while the connection is open. Otherwise the previous value
            // is kept.
            if ((m_tdDocData.ConnCtx.UILConn.State & OracleUILConnState.Opened) != 0)
            {
                m_databaseVersion = m_tdDocData.ConnCtx.UILConn.OmoConn.DBVersion;
            }
        }

        /// <summary>
        /// Handler for CheckedItem.OnValueChanged() event
        /// </summary>
        private void OnIsScopedChanged(object sender, EventArgs args)
        {
            RadioButton rb = (RadioButton)sender;
            // The scope table combo box is enabled only while this radio button is checked.
            if (rb.Checked)
            {
                m_cbcConScopeTabName.ComboBox.Enabled = true;
            }
            else
            {
                m_cbcConScopeTabName.ComboBox.Enabled = false;
            }
        }

        /// <summary>
        /// Handler for OnPopulating() event of
        /// Object Type controller in the Table definition tab
        /// </summary>
        private void OnObjectTabObjectTypePopulating(object sender,
            OracleUIVConComboBoxPopulatingEventArgs args)
        {
            Cursor oldCursor = Cursor.Current;
            // The wait cursor covers the possibly slow database query. If populating throws, the
            // old cursor is not restored.
            Cursor.Current = Cursors.WaitCursor;
            OracleUIVConComboBox controller = args.OracleUIVConComboBox;

            // Clear items in the controller first
            controller.ClearItems();
            // Both the list and the auto-complete items are cleared so neither keeps stale types
            // from an earlier connection.
            controller.AutoCompleteImpl.Items.Clear();

            UpdateDatabaseVersion();
            OracleUILHelper.PopulateObjectTypesInCombo(controller, m_uilDocData.ConnCtx);
            Cursor.Current = oldCursor;
        }

        /// <summary>
        /// Handler for OnRefreshing() event of OOE name controller
        /// </summary>
        private void OnIsOIDSystemGeneratedRefresh(object sender,
            OracleUIVConRefreshEventArgs args)
        {
            // Create must be a non-null bool in the row, or this unboxing throws. When Create is
            // false, the control is disabled.
            bool isSystemGenerated = (bool)args.Row["Create"];
            if (!isSystemGenerated)
                args.Enabled = false;
        }

        /// <summary>
        /// Handler for OnCommitting() event of
        /// Object Type controller in the Table definition tab
        /// </summary>
        private void OnObjectTabObjectTypeCommitting(object sender,
            OracleUIVConCommitEventArgs args)
        {
            OracleUIVConComboBoxCommitEventArgs arg =
                (OracleUIVConComboBoxCommitEventArgs)args;
            if (arg.SelectedIndex != -1)
                return;

            string text = arg.Text.Trim();
            object[] value = null;
            if (text == string.Empty)
            {
                // Empty type is allowed
                value = new object[2] { m_tdDocData.ConnCtx.OwnerSchemaName, string.Empty };
            }
            else
            {
                string defaultOwner = m_tdDocData.ConnCtx.OwnerSchemaName;
                string owner;
                string typeName = null;

                owner = null;

                try
                {
                    // This parses an optional owner.name pair as typed. On failure both parts are
                    // reset, so a partial result is not trusted.
                    OracleUIVHelper.ParseIdentifier(text, out owner, out typeName);
                }
                catch (System.Exception)
                {
                    typeName = null;
                    owner = null;
                }

                if (typeName == null)
                {
                    try
                    {
                        // The retry wraps the whole text in quotes, which reads it as one quoted
                        // type name with no owner.
                        OracleUIVHelper.ParseIdentifier(String.Format("\"{0}\"", text),
                            out owner, out typeName);
                    }
                    catch (System.Exception)
                    {
                        typeName = null;
                        owner = null;
                    }
                }

                if (typeName != null)
                {
                    if (owner == null)
                    {
                        // A name with no owner falls back to the connection's owner schema. For
                        // example, MYTYPE becomes { owner schema, MYTYPE }.
                        owner = defaultOwner;
                    }
                    UpdateDatabaseVersion();
                    value = new object[] { owner, typeName };
                }
            }

            if (value == null)
            {
                // Invalid identifier
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                    "OracleUIVTableDesDocView.OnObjectTabObjectTypeCommitting",
                    String.Format("Error: {0} is not a valid type name", text), 0, null);
                ShowErrorDialog(
                    OracleSVCRes.GetString(OracleRESStr.MsgErrorInvalidTypeName), text);
                args.CommitOk = false;
                return;
            }

            // Populate the object type name and owner for the Table/View controller
            args.Value = value;
        }

        /// <summary>
        /// Handler for OnCommitted() event of
        /// Object Type controller in the Table definition tab
        /// </summary>
        private void OnObjectTabObjectTypeCommitted(object sender,
            OracleUIVConCommitEventArgs args)
        {
            object[] value = (object[])args.Value;
            OracleUIVConComboBoxCommitEventArgs arg =
                (OracleUIVConComboBoxCommitEventArgs)args;
            // The row takes the raw combo text, not the parsed owner and type pair in args.Value.
            args.Row["Name"] = arg.Text;
        }

        /// <summary>
        /// Handler for OnRefreshing() event of OOE name controller
        /// </summary>
        private void OnObjectTabObjectTypeRefreshing(object sender,
            OracleUIVConRefreshEventArgs args)
        {
            OracleUIVConComboBoxRefreshEventArgs arg =
                (OracleUIVConComboBoxRefreshEventArgs)args;

            // Disable the controller when it is system generated.
            DisableIfEqual(sender, args, "Create", false);
            if (arg.SelectedIndex != -1)
                return;

            // A blank type name leaves the text untouched. Otherwise the owner is left out of the
            // name when it equals the default schema.
            if (((string)args.Value[1]).Trim().Length != 0)
            {
                // Display formatted full name
                arg.Text = OracleUIVHelper.FormatIdentifier(
                    (string)args.Value[0], (string)args.Value[1],
                        null, null, m_uilDocData.ConnCtx.UILConn.DefaultSchemaName);
            }
        }

        /// <summary>
        /// Sets the specified DataGrid Cell's Tool Tip text
        /// </summary>
        /// <param name="dg">DataGrid</param>
        /// <param name="hti">HitTest info for the cell</param>
        /// <param name="toolTipText">Tool Tip text to be set</param>
        /// <returns>Nothing</returns>
        private void SetDataGridCellToolTip(System.Windows.Forms.DataGrid dg, System.Windows.Forms.DataGrid.HitTestInfo hti, string toolTipText)
        {
            // Set Tool Tip text for the cell only, if it is non-empty
            if (toolTipText != null && toolTipText.Length > 0)
            {
                // The cell is remembered only when a tip is shown. An empty tip resets it to -1,
                // so the next move over the same cell tries again.
                m_nLastToolTipRow = hti.Row;
                m_nLastToolTipCol = hti.Column;
                m_toolTip.SetToolTip(dg, toolTipText);
                m_toolTip.Active = true;                // Enable the Tool Tip
            }
            else
            {
                ResetDataGridCellToolTip();
            }
        }

        /// <summary>
        /// Resets Tool Tip related variables
        /// </summary>
        /// <returns>Nothing</returns>
        private void ResetDataGridCellToolTip()
        {
            // -1 matches no real cell, so the next move onto any cell builds a new tip.
            m_nLastToolTipRow = -1;
            m_nLastToolTipCol = -1;
            // This can run before the tooltip exists, which is why it checks for null.
            if (m_toolTip != null)
            {
                m_toolTip.Active = false;           // Disable the Tool Tip
            }
        }

        /// <summary>
        /// Handles the MouseMove Event for the Columns DataGrid
        /// </summary>
        public void OnColumnsDataGridMouseMove(object sender,
            System.Windows.Forms.MouseEventArgs e)
        {
            string cellToolTip;

            System.Windows.Forms.DataGrid dg = (System.Windows.Forms.DataGrid)sender;
            System.Windows.Forms.DataGrid.HitTestInfo hti = dg.HitTest(new Point(e.X, e.Y));

            // Process MouseMove event, only if the mouse is on the cell
            if (hti.Type != System.Windows.Forms.DataGrid.HitTestType.Cell)
            {
                ResetDataGridCellToolTip();
                return;
            }


            // Process MouseMove event, only on the 1st 2 columns - Name and DataType
            if (hti.Column > 1)
            {
                ResetDataGridCellToolTip();
                return;
            }

            // The tooltip is rebuilt only when the pointer enters a different cell. Repeated moves
            // within one cell keep the current tip and avoid reformatting.
            if ((hti.Row != m_nLastToolTipRow) ||
                (hti.Column != m_nLastToolTipCol))
            {
                if (m_toolTip != null)
                {
                    // The old tip is turned off before the new text is computed. If the new text
                    // is empty, it stays off.
                    m_toolTip.Active = false;
                }
                // Tool Tip for "Name" column cell will be the Column Name itself
                if (hti.Column == 0)
                {
                    cellToolTip = OracleUIVHelper.FormatIdentifier(
                        System.Convert.ToString(dg[hti.Row, hti.Column]));
                }
                // DataType
                else         // (hti.Column == 1)
                {
                    // The row comes from m_dvCols by grid row index, which assumes the grid is
                    // bound to that view in the same order.
                    DataRowView drv = m_dvCols[hti.Row];

                    // Get DB type and type name
                    Oracle.Management.Omo.DataBaseType dataBaseType = (Oracle.Management.Omo.DataBaseType)drv["DataType"];

                    string dataTypeName = (string)drv["UserDefinedType"];
                    string dataTypeOwner = (string)drv["UserDefinedTypeOwner"];
                    string dispDataTypeName = this.GetDisplayNameForType(dataBaseType, dataTypeName, dataTypeOwner);
                    string dispDataTypeSize = this.GetDisplaySizeForType(drv, dataBaseType);
                    cellToolTip = dispDataTypeName + dispDataTypeSize;
                }

                SetDataGridCellToolTip(dg, hti, cellToolTip);
            }

        }

        /// <summary>
        /// Handles the MouseMove Event for the Indexes-Keys DataGrid
        /// </summary>
        public void OnIdxKeysDataGridMouseMove(object sender,
            System.Windows.Forms.MouseEventArgs e)
        {
            string cellToolTip;

            System.Windows.Forms.DataGrid dg = (System.Windows.Forms.DataGrid)sender;
            System.Windows.Forms.DataGrid.HitTestInfo hti = dg.HitTest(new Point(e.X, e.Y));

            // Process MouseMove event, only if the mouse is on the cell
            if (hti.Type != System.Windows.Forms.DataGrid.HitTestType.Cell)
            {
                ResetDataGridCellToolTip();
                return;
            }


            // Process MouseMove event, only on the 1st 2 columns - [Column] Order and Sorting
            if (hti.Column > 1)
            {
                ResetDataGridCellToolTip();
                return;
            }

            if ((hti.Row != m_nLastToolTipRow) ||
                (hti.Column != m_nLastToolTipCol))
            {
                if (m_toolTip != null)
                {
                    m_toolTip.Active = false;
                }

                if (hti.Column == 0)            // [Column] Order
                {
                    // The Order cell is converted to an int and mapped back to the key display
                    // name. A null or non-numeric cell throws here.
                    int order = System.Convert.ToInt32(dg[hti.Row, hti.Column]);
                    string indexKeyName = this.GetIndexKeyDisplayName(order, true);
                    cellToolTip = indexKeyName;
                }
                else                              // Sorting (hti.Column == 1)
                {
                    bool bIsAsc = System.Convert.ToBoolean(dg[hti.Row, hti.Column]);
                    cellToolTip = bIsAsc ?
                        OracleSVCRes.GetString(OracleRESStr.CaptionAscending) :
                        OracleSVCRes.GetString(OracleRESStr.CaptionDescending);
                }

                SetDataGridCellToolTip(dg, hti, cellToolTip);
            }
        }

        /// <summary>
        /// Handles the MouseMove Event for the Indexes DataGrid
        /// </summary>
        public void OnIdxsDataGridMouseMove(object sender,
            System.Windows.Forms.MouseEventArgs e)
        {
            string cellToolTip;

            System.Windows.Forms.DataGrid dg = (System.Windows.Forms.DataGrid)sender;
            System.Windows.Forms.DataGrid.HitTestInfo hti = dg.HitTest(new Point(e.X, e.Y));

            // Process MouseMove event, only if the mouse is on the cell
            if (hti.Type != System.Windows.Forms.DataGrid.HitTestType.Cell)
            {
                ResetDataGridCellToolTip();
                return;
            }


            // Process MouseMove event, only on the 1st 2 columns - Name and Type
            if (hti.Column > 1)
            {
                ResetDataGridCellToolTip();
                return;
            }

            if ((hti.Row != m_nLastToolTipRow) ||
                (hti.Column != m_nLastToolTipCol))
            {
                if (m_toolTip != null)
                {
                    m_toolTip.Active = false;
                }

                if (hti.Column == 0)                // Name
                {
                    cellToolTip = OracleUIVHelper.FormatIdentifier(
                        System.Convert.ToString(dg[hti.Row, hti.Column]));
                }
                else                                // Type: (hti.Column == 1)
                {
                    // True means bitmap and false means B-tree.
                    bool bIsBiTmp = System.Convert.ToBoolean(dg[hti.Row, hti.Column]);
                    cellToolTip = bIsBiTmp ?
                        OracleSVCRes.GetString(OracleRESStr.CaptionBitmap) :
                        OracleSVCRes.GetString(OracleRESStr.CaptionBTree);
                }

                SetDataGridCellToolTip(dg, hti, cellToolTip);
            }
        }

        /// <summary>
        /// Handles the MouseMove Event for the Constraints DataGrid
        /// </summary>
        public void OnConsDataGridMouseMove(object sender,
            System.Windows.Forms.MouseEventArgs e)
        {
            string cellToolTip;

            System.Windows.Forms.DataGrid dg = (System.Windows.Forms.DataGrid)sender;
            System.Windows.Forms.DataGrid.HitTestInfo hti = dg.HitTest(new Point(e.X, e.Y));

            // Process MouseMove event, only if the mouse is on the cell
            if (hti.Type != System.Windows.Forms.DataGrid.HitTestType.Cell)
            {
                ResetDataGridCellToolTip();
                return;
            }


            // Process MouseMove event, only on the 1st 2 columns - Name and Type
            if (hti.Column > 1)
            {
                ResetDataGridCellToolTip();
                return;
            }

            if ((hti.Row != m_nLastToolTipRow) ||
                (hti.Column != m_nLastToolTipCol))
            {
                if (m_toolTip != null)
                {
                    m_toolTip.Active = false;
                }

                // This starts empty so that an unknown constraint type yields no tooltip instead
                // of a stale one.
                cellToolTip = string.Empty;
                if (hti.Column == 0)                // Name
                {
                    cellToolTip = OracleUIVHelper.FormatIdentifier(
                        System.Convert.ToString(dg[hti.Row, hti.Column]));
                }
                else                                // Type: (hti.Column == 1)
                {
                    OracleUILTabDesDocData.OracleUILConstraintType type =
                        (OracleUILTabDesDocData.OracleUILConstraintType)System.Convert.ToInt32(dg[hti.Row, hti.Column]);
                    for (int i = 0; i < m_cbcConType.ItemValues.Count; i++)
                    {
                        object[] itemValue = (object[])m_cbcConType.ItemValues[i];
                        // The tooltip text is the display string of the first m_cbcConType item
                        // whose value tuple begins with this type.
                        if (type == (OracleUILTabDesDocData.OracleUILConstraintType)itemValue[0])
                        {
                            cellToolTip = (String)m_cbcConType.ItemDisplays[i];
                            break;
                        }
                    }
                }

                SetDataGridCellToolTip(dg, hti, cellToolTip);
            }
        }

        /// <summary>
        /// Handles the MouseMove Event for the Constraint Pkey-UniqueCols DataGrid
        /// </summary>
        public void OnConPkeyUniqColsDataGridMouseMove(object sender,
            System.Windows.Forms.MouseEventArgs e)
        {
            string cellToolTip;

            System.Windows.Forms.DataGrid dg = (System.Windows.Forms.DataGrid)sender;
            System.Windows.Forms.DataGrid.HitTestInfo hti = dg.HitTest(new Point(e.X, e.Y));

            // Process MouseMove event, only if the mouse is on the cell
            if (hti.Type != System.Windows.Forms.DataGrid.HitTestType.Cell)
            {
                ResetDataGridCellToolTip();
                return;
            }


            // Process MouseMove event, only on the 1st column - IdColumn
            if (hti.Column > 0)
            {
                ResetDataGridCellToolTip();
                return;
            }

            if ((hti.Row != m_nLastToolTipRow) ||
                (hti.Column != m_nLastToolTipCol))
            {
                if (m_toolTip != null)
                {
                    m_toolTip.Active = false;
                }

                // The view is indexed by grid row, so m_dvConCols must be the view bound to this
                // grid in the same order.
                DataRowView dr = m_dvConCols[hti.Row];
                int columnId = (int)dr["Id"];
                // Check if this row is either deleted or created.  In either of both these cases,
                // the Column display name fetched below will be blank.  In that case, show "[Specify column or expression]"
                // as Tool Tip text for this Cell
                bool bIsRowDeleteOrCreate = (bool)dr["Create"];

                cellToolTip = GetConstraintColumnDisplayName(columnId, true);
                // The placeholder is shown only for created rows. An existing row with a blank
                // name gets no tooltip.
                if (bIsRowDeleteOrCreate && (cellToolTip == string.Empty))
                {
                    cellToolTip = OracleSVCRes.GetString(OracleRESStr.CaptionSpecifyColumnOrExpression);
                }

                SetDataGridCellToolTip(dg, hti, cellToolTip);
            }
        }

        /// <summary>
        /// Handles the MouseMove Event for the Constraint Fkey-Association DataGrid
        /// </summary>
        public void OnConFkeyAssocDataGridMouseMove(object sender,
            System.Windows.Forms.MouseEventArgs e)
        {
            string cellToolTip;

            System.Windows.Forms.DataGrid dg = (System.Windows.Forms.DataGrid)sender;
            System.Windows.Forms.DataGrid.HitTestInfo hti = dg.HitTest(new Point(e.X, e.Y));

            // Process MouseMove event, only if the mouse is on the cell
            if (hti.Type != System.Windows.Forms.DataGrid.HitTestType.Cell)
            {
                ResetDataGridCellToolTip();
                return;
            }


            // Process MouseMove event, only on the 1st 2 columns - Fkey[ColName]
            // and Pkey[Col/Exprs]
            if (hti.Column > 1)
            {
                ResetDataGridCellToolTip();
                return;
            }

            if ((hti.Row != m_nLastToolTipRow) ||
                (hti.Column != m_nLastToolTipCol))
            {
                if (m_toolTip != null)
                {
                    m_toolTip.Active = false;
                }

                DataRowView dr = m_dvConCols[hti.Row];
                if (hti.Column == 0)                // FkeyColumn
                {
                    cellToolTip = (string)dr["FkeyColumn"];
                }
                else                                // (hti.Column == 1)
                {
                    int columnId = (int)dr["Id"];
                    cellToolTip = GetConstraintColumnDisplayName(columnId, true);
                    // Unlike the primary-key grid, any blank name here shows the placeholder,
                    // whether or not the row is new.
                    if (cellToolTip == string.Empty)
                    {
                        cellToolTip = OracleSVCRes.GetString(OracleRESStr.CaptionSpecifyColumnOrExpression);
                    }
                }

                SetDataGridCellToolTip(dg, hti, cellToolTip);
            }
        }

        /// <summary>
        /// Handles the Paint Event for the Columns DataGrid
        /// </summary>
        public void OnColumnsDataGridPaint(object sender,
            System.Windows.Forms.PaintEventArgs e)
        {
            //
            // Show the PKEY icon in the Column editor
            //
            foreach (int primaryKeyId in m_tdDocData.PrimaryKeyColumns)
            {
                // Negative ids in PrimaryKeyColumns are skipped and get no icon.
                if (primaryKeyId >= 0)
                {
                    System.Data.DataRow colRow = m_tdDocData.GetColumn(primaryKeyId);
                    if (colRow != null)
                    {
                        // Order is 1-based and grid rows are 0-based. For example, Order 3 maps to
                        // grid row 2.
                        int dataGridRow = (int)colRow["Order"];
                        try
                        {
                            // GetCellBounds throws IndexOutOfRangeException for a row past the end
                            // of the grid, for instance while rows are being removed. That
                            // exception is only logged, so painting goes on for the other keys.
                            Rectangle rect =
                                m_dgCols.GetCellBounds(dataGridRow - 1, 0);
                            // The hit test at the cell's top-left corner checks that the row is
                            // actually visible before the key icon is drawn.
                            System.Windows.Forms.DataGrid.HitTestInfo hti =
                                m_dgCols.HitTest(rect.Location);
                            if (hti.Row >= 0)
                            {
                                // The 8x12 icon is drawn 12 pixels left of the cell, in the row
                                // header area. For a cell at X=40 it covers X 28 to 35.
                                Rectangle rcImgOuter =
                                    new Rectangle(rect.X - 12, rect.Y + 2, 8, 12);
                                Bitmap imgPrimaryKey =
                                    OracleSVCRes.GetBitmap(OracleRESBmp.PrimaryKey);
                                e.Graphics.DrawImage(imgPrimaryKey, rcImgOuter);
                            }
                        }
                        catch (IndexOutOfRangeException ex)
                        {
                            OracleSVCDbg.WriteLine(ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selects the given row in the specified DataGrid
        /// </summary>
        /// <param name="objNameToSelect">Name of the Object whose row is to be Selected</param>
        /// <param name="dataGrid">DataGrid</param>
        /// <returns>Nothing</returns>
        private void SelectRow(string objNameToSelect, DataGrid dataGrid)
        {
            if (!string.IsNullOrEmpty(objNameToSelect) && dataGrid != null)
            {
                int index = 0;
                // The grid's DataSource must be a DataView. A different source type makes this
                // cast throw.
                DataView dataView = (DataView)dataGrid.DataSource;
                // The position is counted over the underlying table's rows, not the view's rows.
                // The two indexes agree only when the view is unsorted and unfiltered.
                foreach (DataRow dataRow in dataView.Table.Rows)
                {
                    // The match is exact and case-sensitive against the stored Name. The first
                    // matching row wins, and if none match the current row is left unchanged.
                    if (Object.Equals(objNameToSelect, dataRow["Name"]))
                    {
                        dataGrid.CurrentRowIndex = index;
                        break;
                    }
                    index++;
                }
            }
        }

        /// <summary>
        /// Selects the Tab Page being displayed
        /// </summary>
        /// <returns>Nothing</returns>
        private void SelectTabPage()
        {
            switch (m_tabPage)
            {
                case OracleUILTabDesDocData.DisplayTabPage.Index:
                    m_tcMain.SelectedTab = m_tpIdxs;
                    SelectRow(m_objNameToSelect, m_dgIdxs);
                    break;

                case OracleUILTabDesDocData.DisplayTabPage.Constraints:
                    m_tcMain.SelectedTab = m_tpCons;
                    SelectRow(m_objNameToSelect, m_dgCons);
                    break;

                case OracleUILTabDesDocData.DisplayTabPage.Table:
                    // The table tab is chosen by index 0, while the other cases set the tab page
                    // object.
                    m_tcMain.SelectedIndex = 0;
                    SelectRow(m_objNameToSelect, m_dgCols);
                    break;

                // Any other page value shows the first tab and selects no row.
                default:
                    m_tcMain.SelectedIndex = 0;
                    break;
            }
        }

        // Changes the index name of the specified index and resets the change tracker
        internal void UpdateIndexName(string oldName, string newName, string ownerSchemaName)
        {
            // Bindings are suspended so the rename does not push through the grids' refresh
            // handlers while the row is half-updated.
            SuspendBindings();
            DataRow indexRow = m_tdDocData.GetIndex(oldName, ownerSchemaName);
            // If no row matches oldName and owner, indexRow is null and the assignment throws
            // before ResumeBindings runs.
            indexRow["Name"] = newName;
            // AcceptChanges makes the new name the original value, so the rename does not count as
            // an unsaved edit. The tracker entry for the row is then dropped to match.
            indexRow.AcceptChanges();

            if (m_uivFrmChangeTracker != null)
            {
                m_uivFrmChangeTracker.ClearChangesForDataTableRow(
                        m_tdDocData.DataSet.Tables["Indexes"], indexRow);
            }
            ResumeBindings();
        }

        // Changes the constaint name of the specified constraint and resets the change tracker
        internal void UpdateConstraintName(string oldName, string newName, string ownerSchemaName)
        {
            SuspendBindings();
            // ownerSchemaName is ignored here. Constraints are looked up by name alone, unlike
            // indexes.
            DataRow constraintRow = m_tdDocData.GetConstraint(oldName);
            constraintRow["Name"] = newName;
            // If no row matches oldName, constraintRow is null and this line throws while bindings
            // are still suspended.
            constraintRow.AcceptChanges();

            if (m_uivFrmChangeTracker != null)
            {
                m_uivFrmChangeTracker.ClearChangesForDataTableRow(
                        m_tdDocData.DataSet.Tables["Constraints"], constraintRow);
            }
            ResumeBindings();
        }

        /// <summary>
        /// Sets up the change tracker for an existing table, or clears the
        /// tracked changes when it is already set up
        /// </summary>
        protected override void InitializeFormChangeTracker()
        {
            // New tables get no change tracker, so m_uivFrmChangeTracker stays null. Every other
            // use of it must check for null first.
            if (!m_uilDocData.IsNew)
            {
                // The Refreshing handlers are attached only once, when the tracker is created.
                // Later calls just clear the tracked changes, so the handlers are never doubled.
                if (m_uivFrmChangeTracker == null)
                {
                    Control[] trackedControls = new Control[] { m_cbTabSchName, m_tbTabName };
                    m_uivFrmChangeTracker = new OracleUIVFormChangeTracker(trackedControls);

                    DataTable[] trackedTables = new DataTable[] {
                        m_tdDocData.DataSet.Tables["Columns"],
                        m_tdDocData.DataSet.Tables["Constraints"],
                        m_tdDocData.DataSet.Tables["Indexes"] };
                    m_uivFrmChangeTracker.AddDataTables(trackedTables);
                    m_uivFrmChangeTracker.FormModified +=
                        new OracleUIVFormChangeTracker.FormModifiedEventHandler(OnFormModified);

                    m_tbcColName.Refreshing +=
                        new OracleUIVConRefreshEventHandler(OnDetailsControlRefreshing);
                    m_tbcConName.Refreshing +=
                        new OracleUIVConRefreshEventHandler(OnDetailsControlRefreshing);
                    m_tbcIdxName.Refreshing +=
                        new OracleUIVConRefreshEventHandler(OnDetailsControlRefreshing);
                    m_cbcColType.Refreshing +=
                        new OracleUIVConRefreshEventHandler(OnDetailsDataTypeRefreshing);
                    m_tbcColScale.Refreshing +=
                        new OracleUIVConRefreshEventHandler(OnDetailsScaleControlRefreshing);
                    m_tbcColSec.Refreshing +=
                        new OracleUIVConRefreshEventHandler(OnDetailsScaleControlRefreshing);
                    m_tbcColSec2.Refreshing +=
                        new OracleUIVConRefreshEventHandler(OnDetailsScaleControlRefreshing);
                    m_tbcColDay.Refreshing +=
                        new OracleUIVConRefreshEventHandler(OnDetailsPrecisionControlRefreshing);
                    m_tbcColPrec.Refreshing +=
                        new OracleUIVConRefreshEventHandler(OnDetailsPrecisionControlRefreshing);
                    m_tbcColPrec2.Refreshing +=
                        new OracleUIVConRefreshEventHandler(OnDetailsPrecisionControlRefreshing);
                    m_tbcColYear.Refreshing +=
                        new OracleUIVConRefreshEventHandler(OnDetailsPrecisionControlRefreshing);
                    m_tbcColDefault.Refreshing +=
                        new OracleUIVConRefreshEventHandler(OnDetailsControlRefreshing);
                    m_tbcColSize.Refreshing +=
                        new OracleUIVConRefreshEventHandler(OnDetailsControlRefreshing);
                    m_tbcColSize2.Refreshing +=
                        new OracleUIVConRefreshEventHandler(OnDetailsControlRefreshing);
                    m_cbcColXmlRootElm.Refreshing +=
                        new OracleUIVConRefreshEventHandler(OnDetailsControlRefreshing);
                }
                else
                {
                    m_uivFrmChangeTracker.ClearTrackedChanges();
                }
                // The modified state is reset after setup or clearing, so a freshly loaded or
                // just-saved table starts unmodified.
                OnFormModified(false);
            }
        }

        /// <summary>
        /// handles all the detail controls refreshing events for the change tracker
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnDetailsControlRefreshing(object sender,
            OracleUIVConRefreshEventArgs args)
        {
            Control ctrl = null;
            try
            {
                DataRow row = args.Row;
                // Only rows that have an Original version are tracked. Added rows have none, and
                // reading DataRowVersion.Original on them would throw, so new columns are never
                // compared.
                if (row.RowState == DataRowState.Modified ||
                        row.RowState == DataRowState.Unchanged)
                {
                    ctrl = args.OracleUIVController.Control;
                    string fieldName = args.OracleUIVController.Columns[0];
                    // The original value is compared as text, so the tracker sees an edit only
                    // when the control text differs from this string.
                    string origValue = row[fieldName, DataRowVersion.Original].ToString();
                    m_uivFrmChangeTracker.AddDetailControl(ctrl, row, fieldName, origValue);
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVTabDesDocView.OnDetailsControlRefreshing",
                    "Exception on adding the details control-'" + ((ctrl == null) ? string.Empty : ctrl.Name) + "'", 0, ex);
            }
        }

        /// <summary>
        /// Handles all Details Data Type control's refresh event
        /// </summary>
        /// <remarks>
        /// While handling Data Type control's refresh event, we need to take the following steps
        /// --> 1.  Determine the Data Type control being refreshed
        ///     2.  Get the Original Data Type from the Column Data Row, using the Data Type Controller's Columns args
        ///     3.  Check the User Defined Type & Owner columns contain valid data in the Data Row, if the Data Type in the previous step is "User Defined" type
        ///     4.  Format the Data Type's text and Keep it for future Undo
        /// </remarks>
        /// <param name="sender">OracleUIVController that encapsulates the Data Type control</param>
        /// <param name="args">Refresh event args contain the Current Data Type control and Column Data Row</param>
        /// <returns>Nothing</returns>
        private void OnDetailsDataTypeRefreshing(object sender,
            OracleUIVConRefreshEventArgs args)
        {
            Control ctrl = null;
            try
            {
                DataRow row = args.Row;
                if (row.RowState == DataRowState.Modified ||
                        row.RowState == DataRowState.Unchanged)
                {
                    // Columns must name at least three fields: the type, the user-defined type
                    // name and its owner. Controllers that name fewer are skipped silently.
                    if (args.OracleUIVController.Columns.Length >= 3)
                    {
                        ctrl = args.OracleUIVController.Control;

                        string columnName = args.OracleUIVController.Columns[0];
                        // The original type, name and schema are all read from the row, using the
                        // controller's column names.
                        Oracle.Management.Omo.DataBaseType dt = (Oracle.Management.Omo.DataBaseType)row[columnName, DataRowVersion.Original];
                        string dataTypeName = args.OracleUIVController.Columns[1];
                        string dataTypeSchema = args.OracleUIVController.Columns[2];

                        // The data type control is registered only when both the name and the
                        // schema column names are non-empty.
                        if (!string.IsNullOrEmpty(dataTypeName) && !string.IsNullOrEmpty(dataTypeSchema))
                        {
                            //
                            // Get the formatted Data Type, using dataBaseType, UserDefinedType and UserDefinedTypeOwner
                            // - We have UserDefinedTypeOwner & UserDefinedType available in DataRow, in the original
                            //   format.  However, we want this Data Type's string to formatted (Capitalize) so we need
                            //   this labor intensive approach
                            //
                            string dataTypeString = this.GetDisplayNameForType(dt,
                                Convert.ToString(row[dataTypeName, DataRowVersion.Original]),
                                Convert.ToString(row[dataTypeSchema, DataRowVersion.Original]));
                            // The formatted display text becomes the original value. This lets
                            // undo and modification checks compare against the text the combo box
                            // actually shows.
                            m_uivFrmChangeTracker.AddDetailControl(ctrl, row, columnName, dataTypeString);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVTabDesDocView.OnDetailsDataTypeRefreshing",
                    "Exception on adding the DataType details control-'" + ((ctrl == null) ? string.Empty : ctrl.Name) + "'", 0, ex);
            }
        }

        /// <summary>
        /// Handles all Details Scale control's refresh event
        /// </summary>
        private void OnDetailsScaleControlRefreshing(object sender,
            OracleUIVConRefreshEventArgs args)
        {
            Control ctrl = null;
            try
            {
                DataRow row = args.Row;
                if (row.RowState == DataRowState.Modified ||
                        row.RowState == DataRowState.Unchanged)
                {
                    ctrl = args.OracleUIVController.Control;

                    string fieldName = args.OracleUIVController.Columns[0];
                    // Int32.MinValue is the marker for "no value". It becomes an empty original
                    // string, so an empty text box does not count as an edit. Any other stored
                    // value, such as 2, becomes "2".
                    int scaleValue = (int)row[fieldName, DataRowVersion.Original];
                    string scaleString = string.Empty;
                    if (scaleValue != Int32.MinValue)
                        scaleString = scaleValue.ToString();

                    m_uivFrmChangeTracker.AddDetailControl(ctrl, row, fieldName, scaleString);
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVTabDesDocView.OnDetailsScaleControlRefreshing",
                    "Exception on adding the Scale details control-'" + ((ctrl == null) ? string.Empty : ctrl.Name) + "'", 0, ex);
            }
        }

        /// <summary>
        /// handles Precision control's refresh event
        /// </summary>
        private void OnDetailsPrecisionControlRefreshing(object sender,
            OracleUIVConRefreshEventArgs args)
        {
            Control ctrl = null;
            try
            {
                DataRow row = args.Row;
                if (row.RowState == DataRowState.Modified ||
                        row.RowState == DataRowState.Unchanged)
                {
                    ctrl = args.OracleUIVController.Control;

                    string fieldName = args.OracleUIVController.Columns[0];
                    // Int32.MinValue is the marker for "no precision" and turns into an empty
                    // original string, matching what the blank text box shows. For example, a
                    // stored 10 becomes "10".
                    int precisionValue = (int)row[fieldName, DataRowVersion.Original];
                    string precisionString = string.Empty;
                    if (precisionValue != System.Int32.MinValue)
                        precisionString = precisionValue.ToString();

                    m_uivFrmChangeTracker.AddDetailControl(ctrl, row, fieldName, precisionString);
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVTabDesDocView.OnDetailsPrecisionControlRefreshing",
                    "Exception on adding the Precision details control-'" + ((ctrl == null) ? string.Empty : ctrl.Name) + "'", 0, ex);
            }
        }

        /// <summary>
        /// Fill all the identity column DataGrid fields from its corresponding row in data table
        /// </summary>
        /// <param name="IdentityColRow">This is the row to use to fill the fields</param>
        /// <returns>Nothing</returns>
        private void FillIdentityColumnDataGridFromDataRow(DataRow IdentityColRow)
        {
            bool bCacheIsDemanded = false;
            // A CacheSize of 0 means no cache. Any other value, even a negative one, shows "Yes"
            // and lets the user edit the size cell.
            if (0 == (decimal)IdentityColRow["CacheSize"])
            {
                bCacheIsDemanded = false;
            }
            else
            {
                bCacheIsDemanded = true;
            }

            // Positive response strings
            string strYes = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionYes);
            string strNo = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionNo);

            // Row 0 holds the generation type and row 4 holds the start value. Both are set by the
            // helper calls at the end, after the plain value rows are filled.
            m_dgvIdentityColDataGridView[1, 1].Value = (decimal)IdentityColRow["MinimumValue"];
            m_dgvIdentityColDataGridView[1, 2].Value = (decimal)IdentityColRow["MaximumValue"];
            m_dgvIdentityColDataGridView[1, 3].Value = (decimal)IdentityColRow["Interval"];

            // Recycle values: "Yes"/"No"
            m_dgvIdentityColDataGridView[1, 5].Value = (bool)IdentityColRow["Recycle"] ? strYes : strNo;

            // Order values: "Yes"/"No"
            m_dgvIdentityColDataGridView[1, 6].Value = (bool)IdentityColRow["OrderBy"] ? strYes : strNo;

            // Cache values: "Yes"/"No"
            m_dgvIdentityColDataGridView[1, 7].Value = bCacheIsDemanded ? strYes : strNo;
            // The size is written even when it is 0, so a table with no cache still shows 0 in a
            // read-only cell.
            m_dgvIdentityColDataGridView[1, 8].Value = (decimal)IdentityColRow["CacheSize"];
            if (bCacheIsDemanded)
            {
                m_dgvIdentityColDataGridView[1, 8].ReadOnly = false;
            }
            else
            {
                m_dgvIdentityColDataGridView[1, 8].ReadOnly = true;
            }

            // Start with combo box cell
            this.SetStartWithComboBoxValue((string)IdentityColRow["StartWith"], (bool)IdentityColRow["Create"]);

            // Generation Type combo box cell
            SetGenerationTypeComboBoxValue((bool)IdentityColRow["Create"],
                (bool)IdentityColRow["DefaultOnNull"],
                (Oracle.Management.Omo.GenType)IdentityColRow["GenerationType"]);
        }

        /// <summary>
        /// Set the Generation Type cell in the identity column datagrid
        /// </summary>
        /// <param name="bCreate">An indication from DataSet</param>
        /// <param name="genType">This type cames from Data Set</param>
        /// <returns>Nothing</returns>
        private void SetGenerationTypeComboBoxValue(bool bCreate,
            bool bDefaultOnNull, Oracle.Management.Omo.GenType genType)
        {
            // bCreate and bDefaultOnNull are accepted but have no effect. Only genType decides
            // what the cell shows.
            m_dgvIdentityColDataGridView[1, 0].Value = Oracle.Management.Omo.Utils.GetGenerationType(genType);
        }

        private void SetStartWithComboBoxValue(string value, bool bNewCol)
        {
            if (bNewCol)
            {
                DataGridViewTextBoxCell cellTextBox = new DataGridViewTextBoxCell();
                cellTextBox.Tag = "StartWith";
                // The cell is replaced before its Value is set, so the value lands on the cell
                // that the grid now owns. A new column gets a free-text cell so that any start
                // value can be typed.
                m_dgvIdentityColDataGridView[1, 4] = cellTextBox;
                cellTextBox.Value = value;
            }
            else
            {
                // Start with combo box cell
                DataGridViewComboBoxCell cbc = new DataGridViewComboBoxCell();
                cbc.Tag = "StartWith";
                // An existing column offers only two choices: its current start value or
                // LimitValue. If LimitValue is null, AddRange is handed a null item.
                cbc.Items.AddRange(new string[] { value, this.LimitValue });
                m_dgvIdentityColDataGridView[1, 4] = cbc;
                // Value is set through the grid indexer after the cell is attached, so the grid
                // validates it against the items just added.
                m_dgvIdentityColDataGridView[1, 4].Value = value;
                // Hiding the drop-down button makes the cell look like plain text until the user
                // interacts with it.
                cbc.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            }
        }

        #endregion
    }
}
