/*
 * Builds the Windows Forms dialog for defining an Oracle object type. It adds super type,
 * authentication identifier, instantiable, final and generate-body controls plus an editable
 * attributes grid on top of the shared user-defined-type dialog base. The constructor creates the
 * controls and applies resource captions. It then wraps each control in a controller bound to a
 * column of the single TYPEINFO row, and RefreshAll binds and refreshes those controllers once the
 * loader has prepared that row. Attribute rows are edited through the base class master
 * controller. The add, remove and move buttons act on its current row, and the move buttons
 * reorder attributes by swapping ORDER values. Super type text typed by the user is parsed into a
 * name and owner pair when it is committed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Globalization;
using Microsoft.VisualStudio.Data.Core;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.Providers;
using Microsoft.VisualStudio.Data.Interop;
using Microsoft.VisualStudio.Data.Framework.AdoDotNet;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Defines the visual component for the 'Object Type' dialog.
    /// </summary>
    internal class OracleUIVObjectTypeDialog : OracleUIVUDTDialogBase
    {
        /// <summary>
        /// Controls created by InitializeComponent; the base class supplies the schema, name,
        /// attribute grid and attribute detail controls they sit beside.
        /// </summary>
        private System.Windows.Forms.Label m_lSuperType;
        private System.Windows.Forms.Panel m_pObjectTypeProperties;
        private System.Windows.Forms.Label m_lAuthID;
        private System.Windows.Forms.CheckBox m_chkInstantiable;
        private System.Windows.Forms.CheckBox m_chkFinal;
        private System.Windows.Forms.ComboBox m_cbSuperType;
        private System.Windows.Forms.ComboBox m_cbTypeAuthID;
        private System.Windows.Forms.CheckBox m_chkGenTypeBody;
        private System.Windows.Forms.Button m_bAddAttribute;
        private System.Windows.Forms.Button m_bRemoveAttribute;
        private System.Windows.Forms.Button m_bAttributeMoveUp;
        private System.Windows.Forms.Button m_bAttributeMoveDown;
        private System.Windows.Forms.Label m_lAttributesDataGridTag;
        /// <summary>
        /// Dynamic panel holding the "Create as ref" checkbox; GetPanelForUserDefinedType returns
        /// it only when the chosen attribute type resolves to an existing object type.
        /// </summary>
        private OracleUIVDynamicPanel m_dpCreateAsRef;
        private System.Windows.Forms.CheckBox m_chkCreateAsRef;

        // Private members ...
        // controller for the controls
        private OracleUIVConComboBox m_cbcSuperType;
        /// <summary>
        /// Controllers that tie each control to a column: they are bound to the TYPEINFO row in
        /// RefreshAll, or registered as details of the attribute master in HookCustomControls.
        /// </summary>
        private OracleUIVConComboBox m_cbcTypeAuthID;
        private OracleUIVConCheckBox m_chkcInstantiable;
        private OracleUIVConCheckBox m_chkcFinal;
        private OracleUIVConCheckBox m_chkcGenTypeBody;
        /// <summary>
        /// Button controllers with no bound column; their Refreshing handlers only decide whether
        /// the button is enabled for the current attribute row.
        /// </summary>
        private OracleUIVController m_bcAttributeMoveDown;
        private OracleUIVController m_bcAttributeMoveUp;
        private OracleUIVController m_bcRemoveAttribute;
        /// <summary>
        /// Bound to the CREATEASREF column of the current attribute row and made dependent on the
        /// attribute type controller.
        /// </summary>
        private OracleUIVConCheckBox m_chkcCreateAsRef;

        /// <summary>
        /// Create a new instance of <see cref="OracleUIVObjectTypeDialog"/>.
        /// </summary>
        /// <param name="uilDialog">The underlying control loader instance.</param>
        internal OracleUIVObjectTypeDialog(OracleUILObjectTypeDialog uilDialog) :
 	        base(uilDialog)
        { 
            // Must run first, because every later step sets text on, or attaches controllers to,
            // the controls it creates.
            InitializeComponent();
            InitializeFromResourceFile();
            // Fills m_genControllers and attaches handlers; RefreshAll below iterates that list,
            // so this call must precede it.
            HookCustomControls();

            (m_uilDialog as OracleUILObjectTypeDialog).InitNewTypeRow();
            // Reads Rows[0] of the TYPEINFO table, so the loader must have initialized the type
            // row on the line above.
            RefreshAll();

            // Only the attribute grid goes into this list; it is passed to the helper together
            // with the whole control collection.
            ArrayList defaultTooltipControls = new ArrayList();

            defaultTooltipControls.Add(m_dgAttributeElement);

            OracleUIVHelper.RegisterControlsForTooTip(Controls, defaultTooltipControls);
        }

        /// <summary>
        /// This method is used by the base class to determine the help keyword when the user invokes 'help' from this dialog.
        /// </summary>
        /// <remarks>Every dialog support help should override this method and return its own keyword.</remarks>
        /// <returns>The help keyword associated with this dialog.</returns>
        protected override string GetHelpKeyWord()
        {
            // Keyword passed to the help system by the base class when help is invoked from this
            // dialog.
            return "Oracle.ODT.VSDevTools.Udt_Object_Type_Dialog";
        }

        /// <summary>
        /// Overrides the virtual <see cref="OracleUIVUDTDialogBase.GetPanelForUserDefinedType"/>.
        /// </summary>
        /// <param name="typeOwner">The schema name (type owner) of the data type selected by the user.</param>
        /// <param name="typeName">The name of the data type specified by the user.</param>
        /// <returns>The panel whether 'Create as ref' check box is hosted.</returns>
        protected override OracleUIVDynamicPanel GetPanelForUserDefinedType(string typeOwner, string typeName)
        {
            // Looks the chosen type up in the connection context; a null result means no such
            // object type exists for that owner and name.
            Oracle.Management.Omo.ObjectType existingType =
                m_uilDialog.ConnCtx.GetObjectType (typeName, typeOwner);

            if (existingType != null)
            {
                // Existing object type: show the panel with the "Create as ref" checkbox.
                return m_dpCreateAsRef;
            }

            // Any other type name shows the base class empty panel, so the checkbox is hidden.
            return m_dpEmptyPanel;
        }

        /// <summary>
        /// Refresh handler for the authentication identifier combobox; it sets only the Enabled
        /// flag and leaves the value alone.
        /// </summary>
        private void OnAuthIDRefreshing (object sender, OracleUIVConRefreshEventArgs args)
        {
            // Enabled only for database versions above Ora8i. Ora8i itself and earlier versions
            // disable the combobox.
            if (m_uilDialog.DBVersionEnum > DatabaseVersion.Ora8i)
            {
                args.Enabled = true;
            }
            else
            {
                args.Enabled = false;
            }
        }

        /// <summary>
        /// Rebuilds the super type drop-down from every object type in the connection context,
        /// skipping types flagged as final. Any autocomplete list attached to the combobox is
        /// rebuilt at the same time.
        /// </summary>
        private void OnSuperTypePopulating 
            (object sender, OracleUIVConComboBoxPopulatingEventArgs args)
        {
            // Shows a wait cursor while the type list is read; the saved cursor is put back at the
            // end of the method.
            Cursor savedCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            OracleUIVConComboBox controller = args.OracleUIVConComboBox;
            OracleUIVAutoCompleteImpl autocomp = args.OracleUIVConComboBox.AutoCompleteImpl;

            // Clears both lists first, so repeated population does not duplicate entries.
            controller.ClearItems ();

            if (autocomp != null)
            {
                autocomp.Items.Clear ();
            }

            string defaultOwner = m_uilDialog.GetDefaultOwnerSchemaName ();

            ObjectTypeCollection objectTypes = m_uilDialog.ConnCtx.GetObjectTypes ();
            IEnumerable<DataRowView> typeRowViews = objectTypes.GetDataRows ();

            int i = 0;
            string searchKey;
            object [] values = new object [objectTypes.Count];
            int order;

            foreach (DataRowView rowView in typeRowViews)
            {
                // The FINAL column may hold a Boolean or a string. A string counts as final only
                // when it equals "YES" ignoring case, so "yes" is skipped while "NO" or a null
                // value is listed.
                object finalValue = rowView [DataColumnMapping.ObjectTypeFINAL];

                if (finalValue is Boolean ? ! (Boolean) finalValue :
                    ! String.Equals (finalValue as string, "YES", StringComparison.OrdinalIgnoreCase))
                {
                    string typeName = rowView [DataColumnMapping.ObjectTypeNAME] as string;
                    string owner = rowView [DataColumnMapping.ObjectTypeOWNER] as string;

                    // Display text built by the helper from owner and name, with the default owner
                    // schema passed in so the helper can format types of that schema differently.
                    string displayName = OracleUIVHelper.FormatIdentifier
                        (owner, 
                         typeName,
                         null,
                         null,
                         defaultOwner);

                    // Types in the default owner schema get sort prefix 1 and all others get 2, so
                    // the current schema's types sort first.
                    if (owner == defaultOwner)
                    {
                        order = 1;
                    }
                    else
                    {
                        order = 2;
                    }

                    values [i] = displayName;

                    // Sort key "order owner name". For example, owner "MY SCHEMA" outside the
                    // default schema with type name "T1" gives "2 MY_SCHEMA T1"; replacing spaces
                    // keeps the owner a single token in the key.
                    searchKey = string.Format 
                        (CultureInfo.InvariantCulture, "{0} {1} {2}", order, 
                         owner.Replace (' ', '_'), typeName);

                    if (autocomp != null)
                    {
                        // True when either the owner or the type name needs quoting; the
                        // autocomplete item receives the negation of this flag.
                        bool needsQuote = OracleUIVHelper.IdentifierNeedsQuotes
                            (owner) ||
                            OracleUIVHelper.IdentifierNeedsQuotes (typeName);

                        autocomp.Items.Add (new OracleUIVAutoCompleteItem
                            (displayName, !needsQuote, true));
                    }

                    // Each item carries { typeName, owner }, in the same order as the
                    // SUPERTYPENAME and SUPERTYPEOWNER columns the controller is bound to.
                    controller.AddSortedItem (searchKey, displayName, 
                                              new object [] { typeName, owner});

                    ++i;
                }
            }

            Cursor.Current = savedCursor;
        }

        /// <summary>
        /// Shows the stored super type in the combobox text when the controller refreshes.
        /// </summary>
        private void OnSuperTypeRefreshing 
           (object sender, OracleUIVConRefreshEventArgs args)
        {
            OracleUIVConComboBoxRefreshEventArgs eventArgs = 
                (OracleUIVConComboBoxRefreshEventArgs) args;

            // The text already matches a selected list item, so the display is left as is.
            if (eventArgs.SelectedIndex != -1 &&
                eventArgs.Text == eventArgs.ComboBox.SelectedItem as string)
            {
                return;
            }

            // Drops any selection so the text set below is not tied to a stale list item.
            eventArgs.ComboBox.SelectedIndex = -1;

            // Value follows the controller's column order: index 0 is SUPERTYPENAME and index 1 is
            // SUPERTYPEOWNER.
            string typeName = (string) args.Value [0];
            string typeOwner = (string) args.Value [1];

            // Both parts empty means the type has no super type, and the text is not replaced.
            if (typeName.Length == 0 && typeOwner.Length == 0)
            {
                // Empty value, does nothing
                return;
            }

            // Shows the stored pair in the base class display format for user-defined types.
            eventArgs.Text = GetDisplayNameForType
                (DataBaseType.USERDEFINEDTYPE, typeName, typeOwner);
        }

        /// <summary>
        /// Converts the combobox text into the { name, owner } pair stored in the type row. It
        /// reports an error and refuses the commit when non-empty text cannot be parsed.
        /// </summary>
        private void OnSuperTypeCommitting 
           (object sender, OracleUIVConCommitEventArgs args)
        {
            OracleUIVConComboBoxCommitEventArgs eventArgs = 
                (OracleUIVConComboBoxCommitEventArgs) args;

            if (eventArgs.SelectedIndex != -1 &&
                eventArgs.Text == eventArgs.ComboBox.SelectedItem as string)
            {
                // Nothing to commit if the user picked an existing super
                // type from the pull down.
                return;
            }

            // Clears the selection because the value now comes from typed text rather than a list
            // item.
            eventArgs.ComboBox.SelectedIndex = -1;

            // Trimmed, so text made only of spaces counts as no super type.
            string value = eventArgs.Text.Trim ();

            object [] newVal = null;

            if (value != string.Empty)
            {
                string defaultOwner = m_uilDialog.GetDefaultOwnerSchemaName ();
                string name;
                string parsedValue = null;
                string owner = null;

                try
                {
                    // First attempt parses the text as a possibly owner-qualified identifier; any
                    // parse exception is treated as failure by nulling both outputs.
                    OracleUIVHelper.ParseIdentifier
                        (value, out owner, out parsedValue);
                }
                catch (Exception)
                {
                    parsedValue = null;
                    owner = null;
                }

                // Retry with the whole text wrapped in double quotes, so text rejected by the
                // plain parse is read as one quoted name.
                if (parsedValue == null)
                {
                    try
                    {
                        OracleUIVHelper.ParseIdentifier 
                            (string.Format ("\"{0}\"", value), 
                                              out owner, out parsedValue);
                    }
                    catch (Exception)
                    {
                        parsedValue = null;
                        owner = null;
                    }
                }

                if (parsedValue != null)
                {
                    // A null owner means the name was not qualified, so the type is taken to live
                    // in the default owner schema.
                    if (owner == null)
                    {
                        owner = defaultOwner;
                    }

                    name = parsedValue;

                    newVal = new object [] { name, owner };
                }
            }

            // newVal is still null either for empty text or when both parse attempts failed.
            if (newVal == null)
            {
                if (value != string.Empty)
                {
                    // Unparsable text is logged to the activity log and shown to the user with the
                    // offending text.
                    OracleUILGlobal.WriteToVsActivityLog (OracleVSTraceMsgType.ERROR,
                                                           "OracleUIVObjectTypeDialog.OnSuperTypeCommitting",
                                                           string.Format 
                                                             (CultureInfo.CurrentCulture,
                                                              "Error when parsing the super type name. \"{0}\" is not a valid super type",
                                                              value),
                                                           0, null);
                    ShowErrorDialog 
                        (OracleSVCRes.GetString (OracleRESStr.MsgInvalidSuperTypeUDTdes), 
                                                 new object [] { value });

                    // CommitOk false rejects the commit, so the row keeps its previous super type
                    // value.
                    args.CommitOk = false;
                    return;
                }
                else
                {
                    // no super type ...
                    args.Value = new string [] { string.Empty, string.Empty };
                    // An empty pair is stored for no super type, matching the empty check in
                    // OnSuperTypeRefreshing.
                    return;
                }
            }

            // Parsed pair in SUPERTYPENAME, SUPERTYPEOWNER order.
            args.Value = newVal;
        }

        /// <summary>
        /// The four wrappers below pass isMoveDown to the shared handlers and log any exception
        /// instead of letting it escape the UI event.
        /// </summary>
        private void OnElemAttribMoveDownRefreshing
            (object sender, OracleUIVConRefreshEventArgs args)
        {
            try
            {
                OnElemAttribMoveRefreshing (sender, args, true);
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine (e);
                OracleUILGlobal.WriteToVsActivityLog (OracleVSTraceMsgType.EXCEPTION,
                                                      "OracleUIVObjectTypeDialog.OnElemAttribMoveDownRefreshing",
                                                      "Exception when refreshing the move down button in the attributes data grid",
                                                      0, e);
            }
        }

        private void OnElemAttribMoveDownClick
            (object sender, System.EventArgs args)
        {
            try
            {
                OnElemAttribMoveClick (sender, args, true);
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine (e);
                OracleUILGlobal.WriteToVsActivityLog (OracleVSTraceMsgType.EXCEPTION,
                                                      "OracleUIVObjectTypeDialog.OnElemAttribMoveDownClick",
                                                      "Exception when user clicks the move down button in the attributes data grid",
                                                      0, e);
            }
        }

        private void OnElemAttribMoveUpRefreshing
            (object sender, OracleUIVConRefreshEventArgs args)
        {
            try
            {
                OnElemAttribMoveRefreshing (sender, args, false);
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine (e);
                OracleUILGlobal.WriteToVsActivityLog (OracleVSTraceMsgType.EXCEPTION,
                                                      "OracleUIVObjectTypeDialog.OnElemAttribMoveUpRefreshing",
                                                      "Exception when refreshing the move up button in the attributes data grid",
                                                      0, e);
            }
        }

        private void OnElemAttribMoveUpClick (object sender, System.EventArgs args)
        {
            try
            {
                OnElemAttribMoveClick (sender, args, false);
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine (e);
                OracleUILGlobal.WriteToVsActivityLog (OracleVSTraceMsgType.EXCEPTION,
                                                      "OracleUIVObjectTypeDialog.OnElemAttribMoveUpClick",
                                                      "Exception when user clicks the move up button in the attributes data grid",
                                                      0, e);
            }
        }

        /// <summary>
        /// Enables a move button only when the current attribute row and its neighbour in the move
        /// direction both exist and both have CREATE set. For example, position 0 moving up targets
        /// -1 and disables the button, and in a three-row view position 2 moving down targets 3,
        /// which is not below Count, so the button is also disabled.
        /// </summary>
        private void OnElemAttribMoveRefreshing 
            (object sender, OracleUIVConRefreshEventArgs args,
             bool isMoveDown)
        {
            // Disable the button initially until we discover we enable it

            args.Enabled = false;

            // A negative position means the grid has no current attribute row.
            int sourcePosition = m_cElemAttribMaster.CurrencyManager.Position;

            if (sourcePosition < 0)
            {
                return;
            }

            int destinationPosition = isMoveDown ? sourcePosition + 1 : sourcePosition - 1;

            if (destinationPosition < 0 || 
                destinationPosition >= m_elemAttribDataView.Count)
            {
                return;
            }

            // CREATE is cast to bool, so it must hold a non-null Boolean. A row with CREATE false
            // can neither move nor be swapped with.
            bool currentCreate = (bool) m_elemAttribDataView [sourcePosition] ["CREATE"];

            if (! currentCreate)
            {
                return;
            }

            bool destinationCreate = (bool) m_elemAttribDataView [destinationPosition] ["CREATE"];

            if (! destinationCreate)
            {
                return;
            }

            args.Enabled = true;
        }

        /// <summary>
        /// Swaps the current attribute with its neighbour. It does no bounds checks of its own and
        /// relies on the refresh handler having enabled the button only for valid positions; an
        /// out-of-range index throws and is logged.
        /// </summary>
        private void OnElemAttribMoveClick 
            (object sender, 
             System.EventArgs args,
             bool isMoveDown)
        {
            try
            {
                int sourcePosition = m_cElemAttribMaster.CurrencyManager.Position;
                int destinationPosition = isMoveDown ? sourcePosition + 1 : sourcePosition - 1;
                DataRow rowSource = m_elemAttribDataView [sourcePosition].Row;
                DataRow rowDestination = m_elemAttribDataView [destinationPosition].Row;

                // Get the order of the two rows we are going to switch ...
                int firstOrder = (int) rowSource ["ORDER"];
                // The rows themselves stay where they are in the table; only their ORDER values
                // are exchanged. For example, ORDER 3 and 4 become 4 and 3.
                int secondOrder = (int) rowDestination ["ORDER"];

                // ... then switching them

                rowSource ["ORDER"] = secondOrder;
                // The view is refreshed with the new ORDER values before the destination position
                // is selected.
                rowDestination ["ORDER"] = firstOrder;

                // Force a refresh
                m_cElemAttribMaster.RefreshView (true);

                // Select the destination row
                m_cElemAttribMaster.EditRow (destinationPosition);
                // Makes destinationPosition current in the master controller and in the grid, then
                // focuses the grid.
                m_dgAttributeElement.Select (destinationPosition);
                m_dgAttributeElement.Focus ();
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine (e);
                OracleUILGlobal.WriteToVsActivityLog (OracleVSTraceMsgType.EXCEPTION,
                                                      "OracleUIVObjectTypeDialog.OnElemAttribMoveClick",
                                                      "Exception when moving the current row selection in the attributes data grid",
                                                      0, e);
            }
        }

        /// <summary>
        /// Remove is enabled whenever the master controller has a current detail row.
        /// </summary>
        private void OnElemAttribRemRefreshing 
            (object sender, OracleUIVConRefreshEventArgs args)
        {
            args.Enabled = (m_cElemAttribMaster.DetailRow != null);
        }
        
        private void OnElemAttribRemClick (object sender, System.EventArgs e)
        {
            try
            {
                // Removes the current attribute row through the master controller.
                m_cElemAttribMaster.RemoveRow ();

                // No current grid row after removal, for example when the last attribute was
                // deleted, so focus moves to Add instead of an empty grid.
                if (m_dgAttributeElement.CurrentRowIndex < 0)
                {
                    m_bAddAttribute.Focus ();
                }
                else
                {
                    m_dgAttributeElement.Focus ();
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine (ex);
                OracleUILGlobal.WriteToVsActivityLog (OracleVSTraceMsgType.EXCEPTION,
                                                      "OracleUIVObjectTypeDialog.OnElemAttribRemClick",
                                                      "Exception when removing the selected attribute from the attributes data grid",
                                                      0, ex);
            }
        }

        /// <summary>
        /// Adds an attribute row, lets the loader fill in its starting values, and opens it for
        /// editing.
        /// </summary>
        private void OnElemAttribAddClick (object sender, System.EventArgs args)
        {
            try
            {
                // A null return is treated as a cancelled add, and nothing else is done.
                DataRow newRow = m_cElemAttribMaster.AddNewRow (false);

                if (newRow == null)
                {
                    // Cancelled ...
                   return;
                }

                (m_uilDialog as OracleUILObjectTypeDialog).InitNewAttributesRow (newRow);

                // Refresh the view before refreshing the details and selecting the new row.
                m_cElemAttribMaster.RefreshView (true);
                m_cElemAttribMaster.RefreshDetails ();
                m_cElemAttribMaster.EditRow (newRow);
                m_dgAttributeElement.Focus ();
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine (e);
                OracleUILGlobal.WriteToVsActivityLog (OracleVSTraceMsgType.EXCEPTION,
                                                      "OracleUIVObjectTypeDialog.OnElemAttribAddClick",
                                                      "Exception when adding a new attribute row to the attributes data grid",
                                                      0, e);
            }
        }

        /// <summary>
        /// Creates a controller for each type-level control and wires its populate, refresh and
        /// commit handlers. Type-level controllers go into m_genControllers, while
        /// attribute-related controllers are added to the attribute master with AddDetails.
        /// </summary>
        private void HookCustomControls ()
        {
            // Adding combobox controller
            m_cbSuperType.DropDownStyle = ComboBoxStyle.DropDown;

            // DropDown style, set just above, lets the user type a name that is not in the list,
            // which is why OnSuperTypeCommitting parses text. The two column names fix the order
            // of Value[0] and Value[1].
            m_cbcSuperType = new OracleUIVConComboBox (m_cbSuperType,
                                                        new string [] { 
                                                            "SUPERTYPENAME",
                                                            "SUPERTYPEOWNER"});
            
            // Since we can have null (or empty string) as a value of this field, we need to allow this.
            m_cbcSuperType.Options = OracleUIVConOptions.None |
                OracleUIVConOptions.None |
                OracleUIVConOptions.None |
                OracleUIVConOptions.None;

            // Populating fills the list, Refreshing shows the stored value, and Committing writes
            // parsed text back to the row.
            m_cbcSuperType.Populating += new OracleUIVConComboBoxPopulatingEventHandler (OnSuperTypePopulating);
            m_cbcSuperType.Refreshing += new OracleUIVConRefreshEventHandler (OnSuperTypeRefreshing);
            m_cbcSuperType.Committing += new OracleUIVConCommitEventHandler (OnSuperTypeCommitting);

            // Controllers in m_genControllers are bound to the TYPEINFO row and refreshed by
            // RefreshAll.
            m_genControllers.Add (m_cbcSuperType);

            // Authentication identifier combobox ...
            m_cbTypeAuthID.DropDownStyle = ComboBoxStyle.DropDownList;

            // DropDownList style, set just above, restricts the choice to the two items added
            // below.
            m_cbcTypeAuthID = new OracleUIVConComboBox (m_cbTypeAuthID,
                                                        new string [] { "AUTHID" });
            
            // Each item pairs the display text for an AuthID value with the enum value itself.
            m_cbcTypeAuthID.AddItem 
                (Oracle.Management.Omo.Utils.GetAuthenticationID 
                    (AuthID.Definer), AuthID.Definer);

            m_cbcTypeAuthID.AddItem 
               (Oracle.Management.Omo.Utils.GetAuthenticationID 
                   (AuthID.CurrentUser), AuthID.CurrentUser);

            // Enabled state depends on the database version, as decided in OnAuthIDRefreshing.
            m_cbcTypeAuthID.Refreshing += 
                new OracleUIVConRefreshEventHandler (OnAuthIDRefreshing);

            m_genControllers.Add (m_cbcTypeAuthID);

            // Instantiable checkbox ...
            m_chkcInstantiable = new OracleUIVConCheckBox (m_chkInstantiable,
                                                            new string [] { 
                                                                "INSTANTIABLE" });

            // INSTANTIABLE, FINAL and GENTYPEBODY checkboxes are plain column bindings on the type
            // row with no custom handlers.
            m_genControllers.Add (m_chkcInstantiable);

            // Final checkbox ...
            m_chkcFinal = new OracleUIVConCheckBox (m_chkFinal,
                                                     new string [] { 
                                                         "FINAL" });

            m_genControllers.Add (m_chkcFinal);

            // GenType body checkbox ...
            m_chkcGenTypeBody = new OracleUIVConCheckBox (m_chkGenTypeBody,
                                                          new string [] { 
                                                              "GENTYPEBODY" });

            m_genControllers.Add (m_chkcGenTypeBody);

            // Attributes data grid ...

            // Move down button controller
            m_bcAttributeMoveDown = new OracleUIVController 
                (m_bAttributeMoveDown);

            // DontCommit is set on each button controller, which has no column bound.
            m_bcAttributeMoveDown.Options = OracleUIVConOptions.DontCommit;

            m_bcAttributeMoveDown.Refreshing += 
                new OracleUIVConRefreshEventHandler (OnElemAttribMoveDownRefreshing);
            m_bAttributeMoveDown.Click += 
                new EventHandler (OnElemAttribMoveDownClick);
            // Registering the controller as a detail of the attribute master ties its refresh to
            // the current attribute row.
            m_cElemAttribMaster.AddDetails (new OracleUIVController [] { 
                m_bcAttributeMoveDown });
            
            // Move up button controller
            m_bcAttributeMoveUp = new OracleUIVController (m_bAttributeMoveUp);

            m_bcAttributeMoveUp.Options = OracleUIVConOptions.DontCommit;

            m_bcAttributeMoveUp.Refreshing += 
                new OracleUIVConRefreshEventHandler (OnElemAttribMoveUpRefreshing);
            m_bAttributeMoveUp.Click += new EventHandler (OnElemAttribMoveUpClick);
            m_cElemAttribMaster.AddDetails (new OracleUIVController [] { 
                m_bcAttributeMoveUp });

            // Remove Attribute (and Local Element Button) controller
            m_bcRemoveAttribute = new OracleUIVController (m_bRemoveAttribute);

            m_bcRemoveAttribute.Options = OracleUIVConOptions.DontCommit;

            m_bcRemoveAttribute.Refreshing += 
                new OracleUIVConRefreshEventHandler (OnElemAttribRemRefreshing);
            m_bRemoveAttribute.Click += new EventHandler (OnElemAttribRemClick);
            m_cElemAttribMaster.AddDetails (new OracleUIVController [] { 
                m_bcRemoveAttribute } );

            // Add Attribute (and Local Element Button) controller
            m_bAddAttribute.Click += new EventHandler (OnElemAttribAddClick);

            // "Create as ref" checkbox
            m_chkcCreateAsRef = new OracleUIVConCheckBox 
                (m_chkCreateAsRef,
                 new string [] { "CREATEASREF" });

            // The checkbox is made dependent on the base class attribute type controller and is
            // then registered as a detail of the attribute master.
            m_chkcCreateAsRef.DependsOn (m_cbcElemAttribType);
            m_cElemAttribMaster.AddDetails (new OracleUIVController [] 
                { m_chkcCreateAsRef });
        }

        /// <summary>
        /// Binds every general controller to the single TYPEINFO row, refreshes them, then
        /// refreshes the attribute details and re-lays out the form.
        /// </summary>
        private void RefreshAll ()
        {
            // Rows[0] throws if TYPEINFO has no rows, so the type row must be initialized before
            // this call.
            DataRow row = m_uilDialog.m_dataSetComplete.Tables ["TYPEINFO"].Rows [0];

            // All controllers are bound in one loop before any is refreshed in the next.
            foreach (OracleUIVController controler in m_genControllers)
            {
                controler.Row = row;
            }

            foreach (OracleUIVController controler in m_genControllers)
            {
                controler.Refresh ();
            }

            // Attribute-related controllers are not in m_genControllers, so they are refreshed
            // here through the master.
            m_cElemAttribMaster.RefreshDetails ();
            PerformLayout ();
        }

        #region Designer Generated Code
        
        /// <summary>
        /// This function initializes the following dialog controls: lSuperType,
        /// m_pObjectTypeProperties, m_lAuthID, m_chkInstantiable, m_chkFinal,
        /// m_cbSuperType, m_cbTypeAuthID, m_chkGenTypeBody, m_bAddAttribute,
        /// m_bRemoveAttribute, m_bAttributeMoveUp, and m_bAttributeMoveDown.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_lAttributesDataGridTag = new System.Windows.Forms.Label();
            this.m_lSuperType = new System.Windows.Forms.Label();
            this.m_pObjectTypeProperties = new System.Windows.Forms.Panel();
            this.m_chkGenTypeBody = new System.Windows.Forms.CheckBox();
            this.m_cbTypeAuthID = new System.Windows.Forms.ComboBox();
            this.m_cbSuperType = new System.Windows.Forms.ComboBox();
            this.m_chkFinal = new System.Windows.Forms.CheckBox();
            this.m_chkInstantiable = new System.Windows.Forms.CheckBox();
            this.m_lAuthID = new System.Windows.Forms.Label();
            this.m_bAddAttribute = new System.Windows.Forms.Button();
            this.m_bRemoveAttribute = new System.Windows.Forms.Button();
            this.m_bAttributeMoveUp = new System.Windows.Forms.Button();
            this.m_bAttributeMoveDown = new System.Windows.Forms.Button();
            this.m_dpCreateAsRef = new OracleUIVDynamicPanel();
            this.m_chkCreateAsRef = new System.Windows.Forms.CheckBox();

            this.m_pCommonUDT1.SuspendLayout();

            // 'Attributes' panel.
            this.m_pAttributeDataGrid.SuspendLayout();

            // Attributes data grid
            ((System.ComponentModel.ISupportInitialize)(this.m_dgAttributeElement)).BeginInit();
            this.m_gbElementAttribDetails.SuspendLayout();
            this.m_dpAttribElemDetaisl.SuspendLayout();
            this.m_dpDayPrecision.SuspendLayout();
            this.m_dpNumericPrecisionOnly.SuspendLayout();
            this.m_gbDayPrecision.SuspendLayout();
            this.m_dpSizeOnly.SuspendLayout();
            this.m_dpYearPrecision.SuspendLayout();
            this.m_dpnumericPrecisionScale.SuspendLayout();
            this.m_dpsizeAndLengthSem.SuspendLayout();
            this.m_dpscaleForTimeStampType.SuspendLayout();
            this.m_pObjectTypeProperties.SuspendLayout();
            this.m_dpCreateAsRef.SuspendLayout();
            this.SuspendLayout();
            // 
            // Base class controls
            // 
            this.m_schemaNameLabel.Name = "m_schemaNameLabel";
            this.m_cbSchemaName.Name = "m_cbSchemaName";
            this.m_typeNameLabel.Name = "m_typeNameLabel";
            this.m_tbTypeName.Name = "m_tbTypeName";
            this.m_pCommonUDT1.Name = "m_pCommonUDT1";
            this.m_helpButton.Name = "m_helpButton";
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_okButton.Name = "m_okButton";
            // 
            // m_pAttributeDataGrid
            // 
            this.m_pAttributeDataGrid.Controls.Add(this.m_bAttributeMoveDown);
            this.m_pAttributeDataGrid.Controls.Add(this.m_bAttributeMoveUp);
            this.m_pAttributeDataGrid.Controls.Add(this.m_bRemoveAttribute);
            this.m_pAttributeDataGrid.Controls.Add(this.m_lAttributesDataGridTag);
            this.m_pAttributeDataGrid.Controls.Add(this.m_bAddAttribute);
            this.m_pAttributeDataGrid.Name = "m_pAttributeDataGrid";
            this.m_pAttributeDataGrid.Controls.SetChildIndex(this.m_dgAttributeElement, 0);
            this.m_pAttributeDataGrid.Controls.SetChildIndex(this.m_bAddAttribute, 0);
            this.m_pAttributeDataGrid.Controls.SetChildIndex(this.m_lAttributesDataGridTag, 0);
            this.m_pAttributeDataGrid.Controls.SetChildIndex(this.m_bRemoveAttribute, 0);
            this.m_pAttributeDataGrid.Controls.SetChildIndex(this.m_bAttributeMoveUp, 0);
            this.m_pAttributeDataGrid.Controls.SetChildIndex(this.m_bAttributeMoveDown, 0);
            // 
            // m_dgAttributeElement
            // 
            this.m_dgAttributeElement.Name = "m_dgAttributeElement";
            // 
            // m_gbElementAttribDetails
            // 
            this.m_gbElementAttribDetails.Location = new System.Drawing.Point(288, 195);
            this.m_gbElementAttribDetails.Name = "m_gbElementAttribDetails";
            // 
            // m_dpAttribElemDetaisl
            // 
            this.m_dpAttribElemDetaisl.Controls.Add(this.m_dpCreateAsRef);
            this.m_dpAttribElemDetaisl.Name = "m_dpAttribElemDetaisl";
            this.m_dpAttribElemDetaisl.Controls.SetChildIndex(this.m_dpnumericPrecisionScale, 0);
            this.m_dpAttribElemDetaisl.Controls.SetChildIndex(this.m_dpYearPrecision, 0);
            this.m_dpAttribElemDetaisl.Controls.SetChildIndex(this.m_dpSizeOnly, 0);
            this.m_dpAttribElemDetaisl.Controls.SetChildIndex(this.m_dpNumericPrecisionOnly, 0);
            this.m_dpAttribElemDetaisl.Controls.SetChildIndex(this.m_dpsizeAndLengthSem, 0);
            this.m_dpAttribElemDetaisl.Controls.SetChildIndex(this.m_dpscaleForTimeStampType, 0);
            this.m_dpAttribElemDetaisl.Controls.SetChildIndex(this.m_dpCreateAsRef, 0);
            this.m_dpAttribElemDetaisl.Controls.SetChildIndex(this.m_dpEmptyPanel, 0);
            this.m_dpAttribElemDetaisl.Controls.SetChildIndex(this.m_dpDayPrecision, 0);
            // 
            // Attribute details controls
            // 
            this.m_dpDayPrecision.Name = "m_dpDayPrecision";
            this.m_dpNumericPrecisionOnly.Name = "m_dpNumericPrecisionOnly";
            this.m_gbDayPrecision.Name = "m_gbDayPrecision";
            this.m_lDayPrecision.Name = "m_lDayPrecision";
            this.m_lFractionalSecondPrecision.Name = "m_lFractionalSecondPrecision";
            this.m_dpSizeOnly.Name = "m_dpSizeOnly";
            this.m_dpYearPrecision.Name = "m_dpYearPrecision";
            this.m_dpnumericPrecisionScale.Name = "m_dpnumericPrecisionScale";
            this.m_dpsizeAndLengthSem.Name = "m_dpsizeAndLengthSem";
            this.m_bPreviewSql.Name = "m_bPreviewSql";
            this.m_txtSizeAndSemantic.Name = "m_txtSizeAndSemantic";
            this.m_lSizeAndSemantic.Name = "m_lSizeAndSemantic";
            this.m_lLengthSemantics.Name = "m_lLengthSemantics";
            this.m_txtFractionalSecondPrecision.Name = "m_txtFractionalSecondPrecision";
            this.m_txtDayPrecision.Name = "m_txtDayPrecision";
            this.m_txtNumPrecisionOnly.Name = "m_txtNumPrecisionOnly";
            this.m_lNumPrecisionOnly.Name = "m_lNumPrecisionOnly";
            this.m_txtSize.Name = "m_txtSize";
            this.m_lSize.Name = "m_lSize";
            this.m_txtYearPrecision.Name = "m_txtYearPrecision";
            this.m_lYearPrecision.Name = "m_lYearPrecision";
            this.m_txtNumericPrecision.Name = "m_txtNumericPrecision";
            this.m_lNumericPrecision.Name = "m_lNumericPrecision";
            this.m_txtNumericScale.Name = "m_txtNumericScale";
            this.m_lNumericScale.Name = "m_lNumericScale";
            this.m_lElemAttribName.Name = "m_lElemAttribName";
            this.m_lElemAttribType.Name = "m_lElemAttribType";
            this.m_txtElemAttribName.Name = "m_txtElemAttribName";
            this.m_cbElemAttribType.Name = "m_cbElemAttribType";
            this.m_cbLengthSemantics.Name = "m_cbLengthSemantics";
            this.m_dpEmptyPanel.Name = "m_dpEmptyPanel";
            this.m_dpscaleForTimeStampType.Name = "m_dpscaleForTimeStampType";
            this.m_txttimeStampScale.Name = "m_txttimeStampScale";
            this.m_ltimeStampScale.Name = "m_ltimeStampScale";
            // 
            // m_lAttributesDataGridTag
            // 
            this.m_lAttributesDataGridTag.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_lAttributesDataGridTag.Location = new System.Drawing.Point(0, 0);
            this.m_lAttributesDataGridTag.Name = "m_lAttributesDataGridTag";
            this.m_lAttributesDataGridTag.Size = new System.Drawing.Size(156, 25);
            this.m_lAttributesDataGridTag.TabIndex = 1;
            this.m_lAttributesDataGridTag.Text = "Attributes:";
            this.m_lAttributesDataGridTag.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // m_lSuperType
            // 
            this.m_lSuperType.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_lSuperType.Location = new System.Drawing.Point(12, 0);
            this.m_lSuperType.Name = "m_lSuperType";
            this.m_lSuperType.Size = new System.Drawing.Size(130, 17);
            this.m_lSuperType.TabIndex = 0;
            this.m_lSuperType.Text = "Super t&ype:";
            this.m_lSuperType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_pObjectTypeProperties
            //
            this.m_pObjectTypeProperties.Controls.Add(this.m_chkGenTypeBody);
            this.m_pObjectTypeProperties.Controls.Add(this.m_cbTypeAuthID);
            this.m_pObjectTypeProperties.Controls.Add(this.m_cbSuperType);
            this.m_pObjectTypeProperties.Controls.Add(this.m_chkFinal);
            this.m_pObjectTypeProperties.Controls.Add(this.m_chkInstantiable);
            this.m_pObjectTypeProperties.Controls.Add(this.m_lAuthID);
            this.m_pObjectTypeProperties.Controls.Add(this.m_lSuperType);
            this.m_pObjectTypeProperties.Location = new System.Drawing.Point(0, 65);
            this.m_pObjectTypeProperties.Name = "m_pObjectTypeProperties";
            this.m_pObjectTypeProperties.Size = new System.Drawing.Size(448, 119);
            this.m_pObjectTypeProperties.TabIndex = 0;
            // 
            // m_chkGenTypeBody
            // 
            this.m_chkGenTypeBody.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_chkGenTypeBody.Location = new System.Drawing.Point(15, 82);
            this.m_chkGenTypeBody.Name = "m_chkGenTypeBody";
            this.m_chkGenTypeBody.Size = new System.Drawing.Size(127, 17);
            this.m_chkGenTypeBody.TabIndex = 6;
            this.m_chkGenTypeBody.Text = "Generate &Type Body";
            // 
            // m_cbTypeAuthID
            // 
            this.m_cbTypeAuthID.Location = new System.Drawing.Point(209, 26);
            this.m_cbTypeAuthID.Name = "m_cbTypeAuthID";
            this.m_cbTypeAuthID.Size = new System.Drawing.Size(205, 21);
            this.m_cbTypeAuthID.TabIndex = 3;
            // 
            // m_cbSuperType
            // 
            this.m_cbSuperType.Location = new System.Drawing.Point(209, 0);
            this.m_cbSuperType.Name = "m_cbSuperType";
            this.m_cbSuperType.Size = new System.Drawing.Size(205, 21);
            this.m_cbSuperType.TabIndex = 1;
            // 
            // m_chkFinal
            // 
            this.m_chkFinal.Location = new System.Drawing.Point(209, 57);
            this.m_chkFinal.Name = "m_chkFinal";
            this.m_chkFinal.Size = new System.Drawing.Size(48, 17);
            this.m_chkFinal.TabIndex = 5;
            this.m_chkFinal.Text = "&Final";
            // 
            // m_chkInstantiable
            // 
            this.m_chkInstantiable.Location = new System.Drawing.Point(15, 57);
            this.m_chkInstantiable.Name = "m_chkInstantiable";
            this.m_chkInstantiable.Size = new System.Drawing.Size(83, 17);
            this.m_chkInstantiable.TabIndex = 4;
            this.m_chkInstantiable.Text = "Instantia&ble";
            // 
            // m_lAuthID
            // 
            this.m_lAuthID.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_lAuthID.Location = new System.Drawing.Point(12, 26);
            this.m_lAuthID.Name = "m_lAuthID";
            this.m_lAuthID.Size = new System.Drawing.Size(130, 17);
            this.m_lAuthID.TabIndex = 2;
            this.m_lAuthID.Text = "A&uthentication identifier:";
            this.m_lAuthID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_bAddAttribute
            // 
            this.m_bAddAttribute.Location = new System.Drawing.Point(57, 185);
            this.m_bAddAttribute.Name = "m_bAddAttribute";
            this.m_bAddAttribute.Size = new System.Drawing.Size(75, 25);
            this.m_bAddAttribute.TabIndex = 2;
            this.m_bAddAttribute.Text = "&Add";
            // 
            // m_bRemoveAttribute
            // 
            this.m_bRemoveAttribute.Location = new System.Drawing.Point(141, 185);
            this.m_bRemoveAttribute.Name = "m_bRemoveAttribute";
            this.m_bRemoveAttribute.Size = new System.Drawing.Size(75, 25);
            this.m_bRemoveAttribute.TabIndex = 3;
            this.m_bRemoveAttribute.Text = "&Remove";
            // 
            // m_bAttributeMoveUp
            // 
            this.m_bAttributeMoveUp.Location = new System.Drawing.Point(228, 71);
            this.m_bAttributeMoveUp.Name = "m_bAttributeMoveUp";
            this.m_bAttributeMoveUp.Size = new System.Drawing.Size(24, 25);
            this.m_bAttributeMoveUp.TabIndex = 4;
            this.m_bAttributeMoveUp.Text = "U";
            // 
            // m_bAttributeMoveDown
            // 
            this.m_bAttributeMoveDown.Location = new System.Drawing.Point(228, 110);
            this.m_bAttributeMoveDown.Name = "m_bAttributeMoveDown";
            this.m_bAttributeMoveDown.Size = new System.Drawing.Size(24, 25);
            this.m_bAttributeMoveDown.TabIndex = 5;
            this.m_bAttributeMoveDown.Text = "D";
            // 
            // m_dpCreateAsRef
            // 
            this.m_dpCreateAsRef.Controls.Add(this.m_chkCreateAsRef);
            this.m_dpCreateAsRef.Name = "m_dpCreateAsRef";
            this.m_dpCreateAsRef.Size = new System.Drawing.Size(312, 120);
            this.m_dpCreateAsRef.TabIndex = 1;
            // 
            // m_chkCreateAsRef
            // 
            this.m_chkCreateAsRef.Location = new System.Drawing.Point(7, 5);
            this.m_chkCreateAsRef.Name = "m_chkCreateAsRef";
            this.m_chkCreateAsRef.Size = new System.Drawing.Size(90, 17);
            this.m_chkCreateAsRef.TabIndex = 0;
            this.m_chkCreateAsRef.Text = "Cr&eate as ref";
            // 
            // OracleUIVObjectTypeDialog
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(622, 505);
            this.Controls.Add(this.m_pObjectTypeProperties);
            this.Name = "OracleUIVObjectTypeDialog";

            this.Controls.SetChildIndex (this.m_bPreviewSql, 0);
            this.Controls.SetChildIndex (this.m_gbElementAttribDetails, 0);
            this.Controls.SetChildIndex (this.m_pObjectTypeProperties, 0);
            this.Controls.SetChildIndex(this.m_helpButton, 0);
            this.Controls.SetChildIndex(this.m_okButton, 0);
            this.Controls.SetChildIndex(this.m_cancelButton, 0);
            this.Controls.SetChildIndex (this.m_pCommonUDT1, 0);
            this.Controls.SetChildIndex (this.m_pAttributeDataGrid, 0);
            this.m_pCommonUDT1.ResumeLayout (false);

            this.m_pAttributeDataGrid.ResumeLayout (false);
            ((System.ComponentModel.ISupportInitialize)(this.m_dgAttributeElement)).EndInit();
            this.m_gbElementAttribDetails.ResumeLayout(false);
            this.m_dpAttribElemDetaisl.ResumeLayout(false);
            this.m_dpDayPrecision.ResumeLayout (false);
            this.m_dpNumericPrecisionOnly.ResumeLayout (false);
            this.m_gbDayPrecision.ResumeLayout (false);
            this.m_dpSizeOnly.ResumeLayout (false);
            this.m_dpYearPrecision.ResumeLayout (false);
            this.m_dpnumericPrecisionScale.ResumeLayout (false);
            this.m_dpsizeAndLengthSem.ResumeLayout (false);
            this.m_dpscaleForTimeStampType.ResumeLayout (false);

            this.m_pObjectTypeProperties.ResumeLayout(false);
            this.m_dpCreateAsRef.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        
        #endregion

        /// <summary>
        /// Replaces designer captions with strings from the resource file, and the dialog caption
        /// with the loader's caption.
        /// </summary>
        private void InitializeFromResourceFile ()
        {
            // From the base classes ...
            this.Text = m_uilDialog.GetDialogCaption ();

            //
            // New and Overloads of Base Classes ..
            //
            m_lSuperType.Text = OracleSVCRes.GetString (OracleRESStr.LblCaptionSuperTypeInUDTDialog);
            // These captions replace the designer text for the labels, checkboxes and buttons
            // created in InitializeComponent.
            m_lAuthID.Text = OracleSVCRes.GetString (OracleRESStr.LblCaptionAuthenticationIdInUDTDialog);
            m_chkInstantiable.Text = OracleSVCRes.GetString (OracleRESStr.LblCaptionInstantiableInUDTDialog);
            m_chkFinal.Text = OracleSVCRes.GetString (OracleRESStr.LblCaptionFinalInUDTDialog);
            m_chkGenTypeBody.Text = OracleSVCRes.GetString (OracleRESStr.LblCaptionGenTypeBodyInUDTDialog);
            m_bAddAttribute.Text = OracleSVCRes.GetString (OracleRESStr.ButtonCaptionAdd);
            m_bRemoveAttribute.Text = OracleSVCRes.GetString (OracleRESStr.ButtonCaptionRemove);
            // The move buttons drop their "U" and "D" text and show arrow bitmaps centred in the
            // button instead.
            m_bAttributeMoveUp.Text = String.Empty;
            m_bAttributeMoveUp.Image = OracleSVCRes.GetBitmap(OracleRESBmp.UpArrow);
            m_gbElementAttribDetails.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionAttributePropertiesInUDTDialog);
            m_bAttributeMoveUp.ImageAlign = ContentAlignment.MiddleCenter;
            m_bAttributeMoveDown.Text = String.Empty;
            m_bAttributeMoveDown.Image = OracleSVCRes.GetBitmap(OracleRESBmp.DownArrow);
            m_bAttributeMoveDown.ImageAlign = ContentAlignment.MiddleCenter;
            m_lAttributesDataGridTag.Text
                = OracleSVCRes.GetString(OracleRESStr.LblCaptionAttributesInUDTDialog);
            // Caption for the checkbox hosted in m_dpCreateAsRef.
            m_chkCreateAsRef.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionCreateAsRefInUDTDialog);
        }
    }
}
