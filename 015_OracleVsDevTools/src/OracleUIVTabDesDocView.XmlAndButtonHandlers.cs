namespace Oracle.VsDevTools {
    using System;
    using System.Drawing;
    using System.Collections;
    using System.Data;
    using System.Data.SqlTypes;
    using System.Windows.Forms;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.TextManager.Interop;
    
    public partial class OracleUIVTabDesDocView : OracleUIVDesDocViewBase {
        
        private void OnIdxKeyCommitting(Object sender, OracleUIVConCommitEventArgs args) {
            OracleUIVConComboBoxCommitEventArgs myArgs = 
                (OracleUIVConComboBoxCommitEventArgs) args;
            
            // Only parse typed text when no list item is selected (i.e. index == -1)
            if (myArgs.SelectedIndex != -1) {
                return;
            }

            // Changed. Parse the expression
            string expression = myArgs.Text.Trim();
            // Blank text commits column id -1 with an empty message, which clears the key.
            if (expression == String.Empty) {
                args.Value = new object[] { -1, String.Empty };
                return;
            }

            // Parse the expression into a column.
            int colId = m_tdDocData.ParseExpressionIntoColumnId(expression);
            // If no match found, maybe the user forgot " surrounding, so try quoting it
            if (colId == -1) {
                // Retry with the text wrapped in double quotes, so a name typed without its
                // identifier quotes can still match a column.
                colId = m_tdDocData.ParseExpressionIntoColumnId(
                    String.Format("\"{0}\"", expression));
            }
            // Fall back on functional index scenario
            string errorMessage;
            // When no column matches, the raw expression is kept as the message and the id stays
            // -1, so the entry is treated as a functional index expression rather than rejected.
            if (colId == -1) {
                errorMessage = expression;
            } else {
                errorMessage = String.Empty;
            }

            // Set the value accordingly.
            args.Value = new object[] { colId, errorMessage };
        }

        private void OnIdxKeyAscFormatDisplay(Object sender, OracleUIVDataGridColumnStyleConvertEventArgs args) {
            try {
                bool ascending = (Boolean) args.Value;
                if (ascending) {
                    args.Value = OracleSVCRes.GetString(OracleRESStr.CaptionAscending);
                } else {
                    args.Value = OracleSVCRes.GetString(OracleRESStr.CaptionDescending);
                }
            } catch (Exception e) { OracleSVCDbg.WriteLine(e); }
        }
        
        private void OnIdxKeyAscPopulatingItems(Object sender, OracleUIVConComboBoxPopulatingEventArgs args) {
            try {
                OracleUIVConComboBox con = args.OracleUIVConComboBox;
                
                // Clear
                con.ClearItems();
                
                // Always display Ascending
                con.AddItem(OracleSVCRes.GetString(OracleRESStr.CaptionAscending), new object[] { true });
                
                // But only display descending if these properties are false.
                if (m_cIdxMaster.DetailRow != null) {
                    // Descending order is offered only when the index is neither reverse nor
                    // bitmap; for those indexes the list holds Ascending only.
                    if (! (Boolean) m_cIdxMaster.DetailRow["Reverse"] && 
                        ! (Boolean) m_cIdxMaster.DetailRow["Bitmap"]) {
                            con.AddItem(OracleSVCRes.GetString(OracleRESStr.CaptionDescending), new object[] { false });
                    }
                }
            } catch (Exception e) { OracleSVCDbg.WriteLine(e); }
        }

        private void OnIdxKeyAddRefreshing(Object sender, OracleUIVConRefreshEventArgs args) {
            DisableIfEqual(sender, args, "Create", false);
        }        

        private void OnIdxKeyAddClick(object sender, EventArgs e) {
            try {
                // Get the current index row
                DataRow idxRow = m_cIdxMaster.DetailRow;
                if (idxRow == null) {
                    return;
                }
                
                // Add the key column
                DataRow row = m_cIdxKeys.AddNewRow(false);
                // The new key row is linked to the current index through the index row's Id.
                int idxId = (int)idxRow["Id"];
                m_tdDocData.InitNewIndexColumnsRow(row, idxId);
                
                // Refresh
                m_cIdxKeys.RefreshView(true);
                m_cIdxKeys.RefreshDetails();
                
                // Edit the column name
                m_cIdxKeys.EditRow(row, "ColumnId");
            }
            catch (Exception ex)
            { OracleSVCDbg.WriteLine(ex); }
        }
        
        private void OnIdxKeyRemRefreshing(Object sender, OracleUIVConRefreshEventArgs args) {
            OracleSVCDbg.WriteLine();
            if (m_cIdxMaster.DetailRow != null) {
                // Keys of an index that already exists cannot be removed; only indexes being
                // created allow it.
                if (! (Boolean) m_cIdxMaster.DetailRow["Create"]) {
                    args.Enabled = false;
                }
            }
        }
        
        private void OnIdxKeyRemClick(object sender, EventArgs e) {
            try {
                m_cIdxKeys.RemoveRow();
                m_cIdxKeys.Refresh();

                // If the new current row index is invalid, set focus 
                // on the Add. Otherwise, set it on the Remove.
                if (m_dgIdxKeys.CurrentRowIndex < 0) {
                    m_bIdxKeyAdd.Focus();
                } else {
                    m_bIdxKeyRem.Focus();
                }
            }
            catch (Exception ex)
            { OracleSVCDbg.WriteLine(ex); }
        }
                
        private void OnXmlStoreAsRefreshing(Object sender, OracleUIVConRefreshEventArgs args) {
            DisableIfEqual(sender, args, "Create", false);
        }
        
        private void OnXmlStoreAsCommitted(Object sender, OracleUIVConCommitEventArgs args) {
            // Only do something when the text changed.
            if (! args.ValueChanged) return;
            
            Oracle.Management.Omo.SpecialTypeStoreAs storeAs = 
                (Oracle.Management.Omo.SpecialTypeStoreAs) args.Value[0];

            // Object storage always uses a schema.
            if (storeAs == Oracle.Management.Omo.SpecialTypeStoreAs.Objectrelational) {
                // Object storage forces schema-based mode; the use-schema check box is then
                // disabled by its refresh handler.
                args.Row["XmlUseSchema"] = true;
            } else {
                m_cbXmlUseSchema.Enabled = true;
                // Reset EnableXmlSchema to false when the value is binary.
                if (storeAs == Oracle.Management.Omo.SpecialTypeStoreAs.Binary) {
                    // Binary storage starts in non-schema mode, but the check box stays enabled so
                    // the user can turn schema use back on.
                    args.Row["XmlUseSchema"] = false;                                
                }
            }
            
            // Reset all values.
            args.Row["BinaryStorageOptions"] = BinaryStorageOptions.None;
            args.Row["XmlSchema"] = string.Empty;
            args.Row["XmlRootElement"] = string.Empty;
        }
        
        private void OnXmlUseSchemaRefreshing(Object sender, OracleUIVConRefreshEventArgs args) {
            DisableIfEqual(sender, args, "Create", false);
            
            // Disallow when stored as object
            if ((Oracle.Management.Omo.SpecialTypeStoreAs) args.Row["StoreAs"] == Oracle.Management.Omo.SpecialTypeStoreAs.Objectrelational) {
                args.Enabled = false;
            }
        }
        
        private void OnXmlUseSchemaCommitted(Object sender, OracleUIVConCommitEventArgs args) {
            // Only do something when the text changed.
            if (! args.ValueChanged) return;
            
            // Reset all values.
            args.Row["BinaryStorageOptions"] = BinaryStorageOptions.None;
            args.Row["XmlSchema"] = string.Empty;
            args.Row["XmlRootElement"] = string.Empty;
            
            // Updated the Storage combo bases on the new value.
            bool nonSchemaBased = (Boolean) args.Value[0];
            // The flag that was just committed decides which binary-storage combo is refreshed, so
            // the visible options match the new mode.
            if (!nonSchemaBased) {
                m_cbcXmlBinStorageNonSchema.Refresh();
            } else {
                m_cbcXmlBinStorageUseSchema.Refresh();
            }
        }

        private void OnXmlSchemaOwnerCommitted(Object sender, OracleUIVConCommitEventArgs args) {                        
            // Only do something when the text changed.
            if (! args.ValueChanged) return;

            // Reset the schema and the root element.
            args.Row["XmlSchema"] = string.Empty;
            args.Row["XmlRootElement"] = string.Empty;
        }

        private void OnXmlSchPopulating(Object sender, OracleUIVConComboBoxPopulatingEventArgs args) {
            // First, get the schema owner.
            OracleUIVConComboBox con = args.OracleUIVConComboBox;
            con.ClearItems();
            con.AutoCompleteImpl.Items.Clear();
            string owner = (String) args.Row["XmlSchemaOwner"];
            // With no owner there is nothing to list, so the combo is left empty.
            if (String.IsNullOrEmpty(owner)) return;
                            
            ArrayList lst;
            
            // Set to wait cursor.
            Cursor oldCursor = Cursor.Current;
            try {
                // Opening the connection may show a prompt, so the wait cursor is set only after
                // this call.
                m_tdDocData.ConnCtx.UILConn.Open();
                
                Cursor.Current = Cursors.WaitCursor;
                Oracle.Management.Omo.XMLSchemaCollection xs = 
                    m_tdDocData.ConnCtx.GetXMLSchemas();
                Oracle.Management.Omo.SpecialTypeStoreAs storeAs =
                    (Oracle.Management.Omo.SpecialTypeStoreAs) args.Row["StoreAs", DataRowVersion.Current];

                // First, add matching URLs to a list. Cannot add directly to combobox because you
                // can't sort in place.
                lst = new ArrayList(xs.Count);
                foreach (Oracle.Management.Omo.XMLSchema x in xs) {
                    if (x.OwnerSchemaName == owner) {
                        // Binary schemas for binary storage, non-binary schemas otherwise.
                        if ((storeAs == Oracle.Management.Omo.SpecialTypeStoreAs.Binary &&
                            x.IsBinary)
                            ||
                            (storeAs != Oracle.Management.Omo.SpecialTypeStoreAs.Binary && 
                            ! x.IsBinary)) {
                                lst.Add(x.URL);
                        }
                    }
                }
            } catch (Exception e) {
                OracleSVCDbg.Assert(false, "Exception while fetching XML schemas.");
                OracleSVCDbg.WriteLine(e);
                // On a fetch failure the lists stay empty; the finally block still restores the
                // cursor.
                return;
            } finally {
                Cursor.Current = oldCursor;
            }
            
            // Then add those items to the combobox.
            foreach (string uri in lst) {
                // Items are added only after the fetch, through the sorted insert, so the combo
                // stays in order.
                con.AddSortedItem(uri, uri, new object[] { uri });
                con.AutoCompleteImpl.Items.Add(new OracleUIVAutoCompleteItem(uri, true, true));
            }

            (con.ComboBox as OracleUIVHComboBox).SetHorizontalExtent();
        }
        
        private void OnXmlSchRefreshing(Object sender, OracleUIVConRefreshEventArgs args) {
            DisableIfEqual(sender, args, "Create", false);
            OracleUIVConComboBoxRefreshEventArgs myArgs = 
                    (OracleUIVConComboBoxRefreshEventArgs) args;
                        
            // If the item already selected, return.
            if (myArgs.SelectedIndex != -1) {
                // A selection that already exists is left alone.
                return;   
            }
            
            // Disallow check for non-schema based always.
            if ((Boolean) args.Row["XmlUseSchema"]) {
                UpdateDatabaseVersion();
                // On Db90 the schema control is always disabled.
                if (m_databaseVersion == Oracle.Management.Omo.DatabaseVersion.Ora9iR1) {
                    args.Enabled = false;
                    return;
                }

                // Get the current row and simulate a selection if the value
                // is not null.
                string xmlSchema = (String) args.Value[0];
                if (!String.IsNullOrEmpty(xmlSchema)) {
                    // Since schema-based, we have the correct text.
                    myArgs.SelectedIndex = myArgs.ComboBox.Items.IndexOf(xmlSchema);
                
                // Otherwise select the first item in the list if amongst the items
                } else {
                    // For a new column, an empty value defaults to the first schema in the list
                    // and is written back to the row. Existing columns keep the empty value.
                    if (myArgs.ComboBox.Items.Count > 0 &&
                        ((Boolean) myArgs.Row["Create"])) {
                        
                        xmlSchema = myArgs.ComboBox.Items[0] as string;
                        args.Row["XmlSchema"] = xmlSchema;
                        myArgs.SelectedIndex = 0;
                    } else if (myArgs.ComboBox.Items.Count == 0) {
                        myArgs.SelectedIndex = -1;
                    }
                }
            }
        }
        
        private void OnXmlSchCommitted(Object sender, OracleUIVConCommitEventArgs args) {
            // Only do something when the text changed.
            if (! args.ValueChanged) return;

            // Reset the root element.
            args.Row["XmlRootElement"] = string.Empty;
        }
        
        private void OnXmlRootElmPopulating(Object sender, OracleUIVConComboBoxPopulatingEventArgs args) {
            // First, get the schema name.
            OracleUIVConComboBox con = args.OracleUIVConComboBox;
            con.ClearItems();
            con.AutoCompleteImpl.Items.Clear();
            string schema = (String) args.Row["XmlSchema"];
            // Root elements come from the selected schema, so without one the list stays empty.
            if (string.IsNullOrEmpty(schema)) return;
                            
            // Get the appropriate XML Schema
            string[] roots = null;
            Cursor oldCursor = Cursor.Current;
            try {
                // This might cause a connection-open prompt so make sure to set the
                // cursor to wait after that prompt appears.
                m_tdDocData.ConnCtx.UILConn.Open();
    
                Cursor.Current = Cursors.WaitCursor;
                Oracle.Management.Omo.XMLSchemaCollection xs = 
                    m_tdDocData.ConnCtx.GetXMLSchemas();
                string currentSchema = (String) args.Row["XmlSchema", DataRowVersion.Current];

                OracleSVCDbg.WriteLine("Populating xml schemas");
                foreach (Oracle.Management.Omo.XMLSchema x in xs) {
                    // When several schemas share the URL, the last match supplies the roots.
                    if (x.URL.Equals(currentSchema)) {
                        roots = x.XmlElements;
                    }
                }
            } catch (Exception e) {
                OracleSVCDbg.Assert(false, "Exception while fetching XML schemas.");
                OracleSVCDbg.WriteLine(e);
                return;
            } finally {
                Cursor.Current = oldCursor;
            }
                            
            // Then add those items to the combobox.
            if (roots != null) {
                foreach (string elm in roots) {
                    con.AddSortedItem(elm, elm, new object[] { elm });                    
                    con.AutoCompleteImpl.Items.Add(new OracleUIVAutoCompleteItem(elm, true, true));
                }
            }            
        }

        private void OnXmlRootElmRefreshing(Object sender, OracleUIVConRefreshEventArgs args) {
            DisableIfEqual(sender, args, "Create", false);
            OracleUIVConComboBoxRefreshEventArgs myArgs = 
                    (OracleUIVConComboBoxRefreshEventArgs) args;
            
            // If the item already selected, return.
            if (myArgs.SelectedIndex != -1) {
                return;
            }
            
            UpdateDatabaseVersion();
            // On Db90 the root element control is always disabled.
            if (m_databaseVersion == Oracle.Management.Omo.DatabaseVersion.Ora9iR1) {
                args.Enabled = false;
                return;
            }
            
            // Get the current row and simulate a selection if the value
            // is not empty.
            string xmlRootElement = (String) args.Value[0];
            if (!String.IsNullOrEmpty(xmlRootElement)) {
                myArgs.SelectedIndex = myArgs.ComboBox.Items.IndexOf(xmlRootElement);
            }
                
            // Otherwise select the first item in the list if amongst the items
            else {
                // An empty root element on a new column defaults to the first listed element and
                // is stored in the row.
                if (myArgs.ComboBox.Items.Count > 0 &&
                    ((Boolean) myArgs.Row["Create"])) {
                    
                    xmlRootElement = myArgs.ComboBox.Items[0] as string;
                    args.Row["XmlRootElement"] = xmlRootElement;
                    myArgs.SelectedIndex = 0;
                }
            }
        }

        private void OnXmlBinStorageNonSchemaRefreshing(Object sender, OracleUIVConRefreshEventArgs args) {
            DisableIfEqual(sender, args, "Create", false);
        }

        private void OnXmlBinStorageUseSchemaRefreshing(Object sender, OracleUIVConRefreshEventArgs args) {
            DisableIfEqual(sender, args, "Create", false);
        }
        
        private void OnColXmlSchemaOwnerPopulating(object sender, OracleUIVConComboBoxPopulatingEventArgs args) {
            Oracle.Management.Omo.DataBaseType dataType = (Oracle.Management.Omo.DataBaseType) args.Row["DataType"];
            bool xmlUseSchema = (bool) args.Row["XmlUseSchema"];
            
            // Don't do anything if the type is not XMLType or it is XMLType, but the schema-based setting is false
            if ((dataType != Oracle.Management.Omo.DataBaseType.XMLTYPE) ||
                ((dataType == Oracle.Management.Omo.DataBaseType.XMLTYPE) && 
                (xmlUseSchema == false))) {
                return;
            }
            
            OnTabSchNamePopulating(sender, args);
        }
                        
        private void OnColMoveDownRefreshing(Object sender, OracleUIVConRefreshEventArgs args) {
            try {                                                                        
                OnColMoveRefreshing(sender, args, true);
            }
            catch (Exception e) { OracleSVCDbg.WriteLine(e); }
        }
        
        private void OnColMoveUpRefreshing(Object sender, OracleUIVConRefreshEventArgs args) {
            try {                                                            
                OnColMoveRefreshing(sender, args, false);
            }
            catch (Exception e) { OracleSVCDbg.WriteLine(e); }
        }
        
        private void OnColMoveRefreshing(Object sender, OracleUIVConRefreshEventArgs args,
            bool isMoveDown) {
            // Initial, disable always.
            args.Enabled = false;
            
            // Enable only if both the current row and the target row are new.
            int pregoryId = m_cColMaster.CurrencyManager.Position;
            if (pregoryId < 0) return;
            // Move down targets the next row and move up the previous one; a target outside
            // 0..Count-1 leaves the button disabled, so the first row cannot move up and the last
            // row cannot move down.
            int postgoryId = (isMoveDown) ? (pregoryId + 1) : (pregoryId - 1);
            if ((postgoryId < 0) || (postgoryId >= m_dvCols.Count)) return;

            bool pregCreate = (Boolean) m_dvCols[pregoryId]["Create"];
            if (!pregCreate) return;
            
            bool postgCreate = (Boolean) m_dvCols[postgoryId]["Create"];
            if (!postgCreate) return;
            
            // Enable
            args.Enabled = true;
        }

        private void OnColMoveDownClick(Object sender, System.EventArgs args) {
            try {
                OnColMoveClick(sender, args, true);
            }
            catch (Exception ex) { OracleSVCDbg.WriteLine(ex); }
        }
        
        private void OnColMoveUpClick(Object sender, System.EventArgs args) {
            try {
                OnColMoveClick(sender, args, false);
            }
            catch (Exception ex) { OracleSVCDbg.WriteLine(ex); }
        }
        
        private void OnColMoveClick(Object sender, System.EventArgs args,
            bool isMoveDown) {
            try {
                // This relies on the refresh handler having enabled the button only when both
                // positions are valid; no bounds check is repeated here.
                int pregId = m_cColMaster.CurrencyManager.Position;
                int postgId = (isMoveDown) ? (pregId + 1) : (pregId - 1);
                DataRow pregRow = m_dvCols[pregId].Row;
                DataRow postgRow = m_dvCols[postgId].Row;
                int pregOrder = (int) pregRow["Order"];
                int postgOrder = (int) postgRow["Order"];

                // Switch the orders
                pregRow["Order"] = postgOrder;
                postgRow["Order"] = pregOrder;
                
                // Refresh the grid.
                m_cColMaster.RefreshView(true);
                
                // VSDev-863. The MCController for multi-row datagrid do not switch
                // selection to the moved row because it only monitors the selected row
                // index. We need to explicitly set the row index.
                m_cColMaster.EditRow(postgId);
            }
            catch (Exception ex) { OracleSVCDbg.WriteLine(ex); }
        }
        
        private void OnColAddClick(Object sender, System.EventArgs args) {
            AddANewColumn();
        }
        
        private void AddANewColumn() {
            try {
                // Add the column             
                DataRow row = m_cColMaster.AddNewRow(false);
                if (row == null) {
                    // A null row means the add was refused, so no initialisation or refresh
                    // follows.
                    return;
                }
                m_tdDocData.InitNewColumnsRow(row);

                // Refresh and select.
                m_cColMaster.RefreshView(true);
                m_cColMaster.RefreshDetails();
                m_cColMaster.EditRow(row);

                // Set focus on the column name text box
                m_tbColName.Focus();
            }
            catch (Exception ex)
            { OracleSVCDbg.WriteLine(ex); }
        }
        
        private void OnColRemRefreshing(Object sender, OracleUIVConRefreshEventArgs args) {
            args.Enabled = (m_cColMaster.DetailRow != null);
        }
        
        private void OnColRemClick(object sender, EventArgs e) {
            try {
                m_cColMaster.RemoveRow();

                // If the new current row index is invalid, set focus on the Add. Otherwise, set it on the Remove.
                if (m_dgCols.CurrentRowIndex < 0) {
                    m_bColAdd.Focus();
                } else {
                    m_bColRemove.Focus();
                }
            }
            catch (Exception ex)
            { OracleSVCDbg.WriteLine(ex); }
        }

        // hasEmptyValue = false, emptyValue irrelevant
        private void OnDecimalRefreshing(Object sender, OracleUIVConRefreshEventArgs args, bool hasEmptyValue, 
            decimal emptyValue) {
            
            // Translate the value, possibly to the empty string.
            string str;
            decimal val = (Decimal) args.Value[0];
            // A value equal to emptyValue is shown as blank only when hasEmptyValue is true;
            // otherwise every value is shown as a number.
            if (hasEmptyValue && val == emptyValue) {
                str = String.Empty;
            } else {
                str = val.ToString();
            }

            // Maybe the control is a combo box, a text box, or unsupported.
            if (args is OracleUIVConTextBoxRefreshEventArgs) {
                OracleUIVConTextBoxRefreshEventArgs myArgs = 
                    (OracleUIVConTextBoxRefreshEventArgs) args;
                myArgs.Text = str;
            } else if (args is OracleUIVConComboBoxRefreshEventArgs) {
                OracleUIVConComboBoxRefreshEventArgs myArgs = 
                    (OracleUIVConComboBoxRefreshEventArgs) args;
                myArgs.Text = str;
            } else {
                OracleSVCDbg.WriteLine("Unsupported args type: {0}", args.GetType().ToString());
                OracleSVCDbg.Assert(false);
            }
        }
        
        // hasEmptyValue = false, emptyValue irrelevant
        private void OnInt32Refreshing(Object sender, OracleUIVConRefreshEventArgs args, bool hasEmptyValue, 
            int emptyValue) {
            
            // Translate the value, possibly to the empty string.
            string str;
            int val = (int) args.Value[0];
            // Same blank-for-sentinel rule as the decimal version.
            if (hasEmptyValue && val == emptyValue) {
                str = String.Empty;
            } else {
                str = val.ToString();
            }
            
            // Maybe the control is a combo box, a text box, or unsupported.
            if (args is OracleUIVConTextBoxRefreshEventArgs) {
                OracleUIVConTextBoxRefreshEventArgs myArgs = 
                    (OracleUIVConTextBoxRefreshEventArgs) args;
                myArgs.Text = str;
            } else if (args is OracleUIVConComboBoxRefreshEventArgs) {
                OracleUIVConComboBoxRefreshEventArgs myArgs = 
                    (OracleUIVConComboBoxRefreshEventArgs) args;
                myArgs.Text = str;
            } else {
                OracleSVCDbg.WriteLine("Unsupported args type: {0}", args.GetType().ToString());
                OracleSVCDbg.Assert(false);
            }
        }
        
        private void OnInt32Committing(Object sender, OracleUIVConCommitEventArgs args,
            bool allowEmpty, int emptyValue, int minValue, int maxValue, int[] illegalValues,
            string errorMessage) {
            OracleUIVController con = (OracleUIVController) sender;
            
            // Check for empty val
            string str = con.Control.Text.Trim();
            // Blank input commits the sentinel emptyValue when empty is allowed; if it is not
            // allowed, blank input fails to parse and shows the error.
            if (allowEmpty && str == String.Empty) {
                args.Value[0] = emptyValue;
                args.CommitOk = true;
                return;
            }
            
            // Check for int range
            int val;
            try {
                // Int32.Parse throws on non-numeric text and on values beyond the Int32 range, and
                // both cases show the same error as a range failure.
                val = Int32.Parse(str);
            } catch (Exception) {
                ShowErrorDialog(errorMessage, con.Control.Text);
                args.CommitOk = false;
                return;
            }
            // Minimum bound
            if (val < minValue) {
                ShowErrorDialog(errorMessage, con.Control.Text);
                args.CommitOk = false;
                return;
            }
            // Maximum bound
            if (val > maxValue) {
                ShowErrorDialog(errorMessage, con.Control.Text);
                args.CommitOk = false;
                return;
            }
            // Illegal values
            if (illegalValues != null) {
                // Listed values are rejected even when they fall inside the range.
                foreach (int illegalVal in illegalValues) {
                    if (val == illegalVal) {
                        ShowErrorDialog(errorMessage, con.Control.Text);
                        args.CommitOk = false;
                        return;
                    }
                }
            }
            
            // Success
            args.Value[0] = val;
            args.CommitOk = true;
        }

        private void OnDecimalCommitting(Object sender, OracleUIVConCommitEventArgs args,
            bool allowEmpty, decimal emptyValue, decimal minValue, decimal maxValue,
            decimal[] illegalValues, string errorMessage) {            
            OracleUIVController con = (OracleUIVController) sender;
            
            // Check for empty val
            string str = con.Control.Text.Trim();
            if (allowEmpty && str == String.Empty) {
                args.Value[0] = emptyValue;
                args.CommitOk = true;
                return;
            }
            
            // Check for decimal range
            decimal val;
            try {
                // Decimal.Parse uses the current culture, so the decimal separator follows the
                // user's locale.
                val = Decimal.Parse(str);
            } catch (Exception) {
                ShowErrorDialog(errorMessage, con.Control.Text);
                args.CommitOk = false;
                return;
            }
            // Minimum bound
            if (val < minValue) {
                ShowErrorDialog(errorMessage, con.Control.Text);
                args.CommitOk = false;
                return;
            }
            // Maximum bound
            if (val > maxValue) {
                ShowErrorDialog(errorMessage, con.Control.Text);
                args.CommitOk = false;
                return;
            }
            
            // Illegal values
            if (illegalValues != null) {
                foreach (Decimal d in illegalValues) {
                    // Each illegal value is truncated to an int before the comparison, so a
                    // fractional entry such as 2.5 becomes 2 and matches only an input of exactly
                    // 2.
                    int illegalVal = (int)d;
                    if (val == illegalVal) {
                        ShowErrorDialog(errorMessage, con.Control.Text);
                        args.CommitOk = false;
                        return;
                    }
                }
            }
            
            // Success
            args.Value[0] = val;
            args.CommitOk = true;
        }

        private void DisableIfEqual(Object sender, OracleUIVConRefreshEventArgs args, string colName, Object  value) {
            Object curVal = args.Row[colName];
            // Reference equality is tested first, and Equals then compares boxed values such as
            // false against a stored Boolean. curVal must not be null, so a DBNull cell is not
            // equal to false and the control stays enabled.
            if (curVal == value || curVal.Equals(value)) {
                args.Enabled = false;
            }
        }
        
        private void OnConAddClick(Object sender, EventArgs args)
        {
            try
            {
                // This causes a preemptive "update" of the DataGridView columns.
                // For some reason, the column styles map to the wrong datasource
                // after the multiple AddNew() calls below.
                m_cConPkeyUniqCols.BeginNoNotify();
                m_cConFkeyAssoc.BeginNoNotify();
                
                m_cConMaster.BeginNoNotify();
                try {
                    // Add the constraint             
                    DataRow row = m_cConMaster.AddNewRow(false);
                    if (row == null) {
                        return;
                    }
                    m_tdDocData.InitNewConstraintsRow(row);
                    
                    // Refresh and select.
                    m_cConMaster.EditRow(row);
                } finally {
                    // Need to end no-notify above to get the ConPkeyUniqCol change notification.
                    m_cConMaster.EndNoNotify();
                    m_cConPkeyUniqCols.EndNoNotify();
                    m_cConFkeyAssoc.EndNoNotify();
                }

                m_cConMaster.RefreshDetails();
                // Require refresh on details
                RefreshConColsDataView(true, true);
                if (m_tdDocData.IsNew) {
                    // The OID-based check box is shown only for object tables, and only when the
                    // constraint type text is Primary Key.
                    if (m_tdDocData.TableTypeOfData.Equals(OracleUILTabDesDocData.OracleUILTableType.Object)) {
                        m_cConOIDPKBased.Visible = 
                            m_cbConType.Text.Equals(OracleSVCRes.GetString(OracleRESStr.ConstrTypePrimaryKey));
                    } else {
                        m_cConOIDPKBased.Visible = false;
                    }
                } else {
                    // OBJECT tables only
                    if (m_tdDocData.TableTypeOfData.Equals(OracleUILTabDesDocData.OracleUILTableType.Object)) {
                        m_cConOIDPKBased.Visible = 
                            m_cbConType.Text.Equals(OracleSVCRes.GetString(OracleRESStr.ConstrTypePrimaryKey));
                    }
                    // Always disable since cannot change on an existing constraint
                    m_cConOIDPKBased.Enabled = false;
                }

                // Set focus on the constraint name text box
                m_tbConName.Focus();
                // Force regeneration of pkeycols from constraints
                m_tdDocData.PrimaryKeyColumns = null;
            }
            catch (Exception ex)
            { OracleSVCDbg.WriteLine(ex); }
        }

        private void OnConRemRefreshing(Object sender, OracleUIVConRefreshEventArgs args) {
            args.Enabled = (m_cConMaster.DetailRow != null);
        }
        
        private void OnConRemClick(object sender, EventArgs e)
        {
            try
            {
                // Allow remove unless the row is a REF type and not created
                DataRowView con = m_cConMaster.GetRowViewAt(m_dgCons.CurrentRowIndex);
                if ((OracleUILTabDesDocData.OracleUILConstraintType) con.Row["Type"] == OracleUILTabDesDocData.OracleUILConstraintType.Ref) {
                    // A REF constraint that already exists cannot be deleted; new REF constraints
                    // can be removed.
                    if (! (Boolean) con.Row["Create"]) {
                        ShowErrorDialog(OracleSVCRes.GetString(OracleRESStr.MsgErrorRefConstraintDelete));
                        return;
                    }
                }
                
                m_cConMaster.RemoveRow();

                // If the new current row index is invalid, set focus on the Add. Otherwise, set it on the Remove.
                if (m_dgCons.CurrentRowIndex < 0) {
                    m_bConAdd.Focus();
                } else {
                    m_bConRem.Focus();
                }

                // Force regeneration of pkeycols from constraints
                m_tdDocData.PrimaryKeyColumns = null;
            }
            catch (Exception ex)
            { OracleSVCDbg.WriteLine(ex); }
        }
        
        private void OnConTypeFormatDisplay(Object sender, OracleUIVDataGridColumnStyleConvertEventArgs args) {
            try {
                DataRowView v = m_dvCons[args.RowNum];
                OracleUILTabDesDocData.OracleUILConstraintType type = (OracleUILTabDesDocData.OracleUILConstraintType) v["Type"];
                switch (type) {
                case OracleUILTabDesDocData.OracleUILConstraintType.PrimaryKey:
                    args.Value = OracleSVCRes.GetString(OracleRESStr.ConstrTypePrimaryKey);
                    break;
                case OracleUILTabDesDocData.OracleUILConstraintType.ForeignKey:
                    args.Value = OracleSVCRes.GetString(OracleRESStr.ConstrTypeForeignKey);
                    break;
                case OracleUILTabDesDocData.OracleUILConstraintType.Unique:
                    args.Value = OracleSVCRes.GetString(OracleRESStr.ConstrTypeUnique);
                    break;
                case OracleUILTabDesDocData.OracleUILConstraintType.Check:
                    args.Value = OracleSVCRes.GetString(OracleRESStr.ConstrTypeCheck);
                    break;
                case OracleUILTabDesDocData.OracleUILConstraintType.Ref:
                    args.Value = OracleSVCRes.GetString(OracleRESStr.ConstrTypeRef);
                    break;
                default:
                    args.Value = OracleSVCRes.GetString(OracleRESStr.CaptionUnsupported);
                    break;
                }
            } catch (Exception e) {
                OracleSVCDbg.WriteLine(e);
                // If the row or type cannot be read, the grid shows "not available" instead of
                // failing.
                args.Value = OracleSVCRes.GetString(OracleRESStr.CaptionNotAvailable);
            }
        }

        private void OnConPkeyUniqColAddRefreshing(Object sender, OracleUIVConRefreshEventArgs args) {
            DisableIfEqual(sender, args, "Create", false);
        }

        private void OnConPkeyUniqAddClick(object sender, EventArgs e) {
            try {
                // Get the current constraint row, which must be a primary or unique key constraint
                DataRow conRow = m_cConMaster.DetailRow;
                if (conRow == null) {
                    return;
                }
                
                // Add the key column
                DataRow row = m_cConPkeyUniqCols.AddNewRow(false);
                int conId = (int)conRow["Id"];
                m_tdDocData.InitNewConstraintColumnsRow(row, conId);
                
                // Refresh and select.
                m_cConPkeyUniqCols.RefreshView(true);
                m_cConPkeyUniqCols.RefreshDetails();
                
                // Edit the first column for the user.
                m_cConPkeyUniqCols.EditRow(row, "ColumnId");
            }
            catch (Exception ex)
            { OracleSVCDbg.WriteLine(ex); }
        }

        private void OnConPkeyUniqColRemRefreshing(Object sender, OracleUIVConRefreshEventArgs args) {
            if ((m_cConMaster.DetailRow != null) && (! (Boolean) m_cConMaster.DetailRow["Create"])) {
                args.Enabled = false;
            }
        }
        
        private void OnConPkeyUniqColRemClick(object sender, EventArgs e) {
            try {
                m_cConPkeyUniqCols.RemoveRow();
                m_cConPkeyUniqCols.Refresh();

                // If the new current row index is invalid, set focus on the Add. Otherwise, set it on the Remove.
                if (m_dgConPkeyUniqCols.CurrentRowIndex < 0) {
                    m_bConPkeyUniqAdd.Focus();
                } else {
                    m_bConPkeyUniqRem.Focus();
                }
            }
            catch (Exception ex)
            { OracleSVCDbg.WriteLine(ex); }
        }

        private void OnConPkeyUniqTextRefreshing(Object sender, OracleUIVConRefreshEventArgs args) {
            try {
                OracleUILTabDesDocData.OracleUILConstraintType type = (OracleUILTabDesDocData.OracleUILConstraintType) args.Value[0];
                string text;
                switch (type) {
                case OracleUILTabDesDocData.OracleUILConstraintType.PrimaryKey:
                    text = OracleSVCRes.GetString(OracleRESStr.CaptionPrimaryKeyColumns);
                    break;
                case OracleUILTabDesDocData.OracleUILConstraintType.Unique:
                    text = OracleSVCRes.GetString(OracleRESStr.CaptionUniqueKeyColumns);
                    break;
                // Other constraint types leave the label text unchanged.
                default:
                    return;
                }
                m_lConPkeyUniq.Text = text;
            } catch (Exception e) { OracleSVCDbg.WriteLine(e); }
        }
        
        private void OnIdxPositionChanged(Object sender, System.EventArgs e) {
            try {
                // Switching the current index rebuilds the key list for the newly selected index.
                RefreshIdxKeyDataView(false, true);
            }
            catch (Exception ex) { OracleSVCDbg.WriteLine(ex); }
        }

        private void OnIdxAddClick(Object sender, System.EventArgs args) {
            try {
                // Add the index             
                DataRow row = m_cIdxMaster.AddNewRow(false);
                if (row == null) {
                    return;
                }
                m_tdDocData.InitNewIndexesRow(row);

                // Refresh and select.
                m_cIdxMaster.EditRow(row);
                
                // Set focus on the index name text box
                m_tbIdxName.Focus();
            }
            catch (Exception ex)
            { OracleSVCDbg.WriteLine(ex); }
        }
       
        private void OnIdxRemRefreshing(Object sender, OracleUIVConRefreshEventArgs args) {
            args.Enabled = (m_cIdxMaster.DetailRow != null);
        }

        private void OnIdxRemClick(object sender, EventArgs e) {
            try {
                m_cIdxMaster.RemoveRow();

                // If the new current row index is invalid, set focus on the Add. Otherwise, set it on the Remove.
                if (m_dgIdxs.CurrentRowIndex < 0) {
                    m_bIdxAdd.Focus();
                } else {
                    m_bIdxRem.Focus();
                }
            }
            catch (Exception ex)
            { OracleSVCDbg.WriteLine(ex); }
        }

        private void OnStoTablespacesPopulating(object sender, OracleUIVConComboBoxPopulatingEventArgs args) {
            // Clear.
            OracleUIVConComboBox con = args.OracleUIVConComboBox;
            con.ClearItems();
            
            // Clear the auto-complete list as well.
            con.AutoCompleteImpl.Items.Clear();

            ArrayList lst;
            // Set to wait cursor.
            Cursor oldCursor = Cursor.Current;
            try {
                m_tdDocData.ConnCtx.UILConn.Open();
                
                Cursor.Current = Cursors.WaitCursor;
                OracleSVCDbg.WriteLine("Populating tablespaces");
                Oracle.Management.Omo.TableSpaceCollection tss = 
                    m_tdDocData.ConnCtx.GetTablespaces();
                
                // First adding TSs to a list. Have to do this because when inserting
                // items to the combo box, you can't do that in place.
                lst = new ArrayList(tss.Count);
                foreach (Oracle.Management.Omo.TableSpace tsSpace 
                    in tss) {
                    // Get the properties
                    tsSpace.Initialize();
                    
                    // Add only those that are not undo or default
                    if (tsSpace.Contents != Oracle.Management.Omo.TableSpaceContents.Undo 
                            && tsSpace.Contents != Oracle.Management.Omo.TableSpaceContents.Permanent)
                    {
                        lst.Add(tsSpace.Name);
                    }
                }
            } catch (Exception e) {
                OracleSVCDbg.WriteLine("Exception while fetching tablespaces.");
                OracleSVCDbg.WriteLine(e);
                return;
            } finally {
                Cursor.Current = oldCursor;
            }
            
            // Then add those items to the combobox.
            string formattedTblSpaceName;
            foreach (string tsName in lst) {
                formattedTblSpaceName = OracleUIVHelper.FormatIdentifier(tsName);
                // The formatted name is shown and auto-completed, and names that begin with a
                // quote are flagged for the completer, while the raw name is the value stored in
                // the row.
                con.AutoCompleteImpl.Items.Add(new OracleUIVAutoCompleteItem(formattedTblSpaceName, formattedTblSpaceName.StartsWith("\""), true));
                con.AddSortedItem(tsName, formattedTblSpaceName, new object[]{tsName});
            }
        }
                
        private void OnStoTablespacesRefreshing(object sender, OracleUIVConRefreshEventArgs args) {
            OracleUIVConComboBoxRefreshEventArgs cArgs = 
                    (OracleUIVConComboBoxRefreshEventArgs) args;
            if (!(Boolean) cArgs.Row["Create"]) {
                args.Enabled = false;
            }

			// A DBNull value is shown as blank text instead of being passed to identifier
			// formatting.
			if(cArgs.Value[0] == System.DBNull.Value) {
				cArgs.Text = String.Empty;
			}
			else {
                OnIdentifierRefreshing(sender, args);
            }
        }
    }
}
