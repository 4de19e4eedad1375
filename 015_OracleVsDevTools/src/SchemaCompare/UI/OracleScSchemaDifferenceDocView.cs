/*
 * Shows one schema comparison as a document window. The upper tree grid lists the compared
 * objects, and the lower tab control has DDL, Details and Code Details tabs. Selecting a tree
 * node, switching tabs or flipping the comparison direction all call TreeViewAfterSelect, which
 * fills only the active tab from the document data. Filter commands keep a bitmask in
 * m_vDisplayFilter and set the checked state of each filter command from it. The view puts a
 * property descriptor into the IDE selection, and it passes shell commands it receives to the
 * editor on the active tab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

using Oracle.VsDevTools.DDEX2;
using Oracle.VsDevTools.SchemaCompare;
using Oracle.VsDevTools.SchemaCompare.UI;

namespace Oracle.VsDevTools.SchemaCompare.UI
{
    /// <summary>
    /// The Oracle DbSchemaCompare Schema Difference document view.
    /// This class contains the user interface controls that are used in the 
    /// Schema Difference Document.  
    /// </summary>
    internal class OracleScSchemaDifferenceDocView : OracleUIVDocViewBase,
        Microsoft.VisualStudio.OLE.Interop.IOleCommandTarget
    {
        #region Properties
        #region Display Object Properties
        /// <summary>
        /// This class is used by the property grid for displaying the 
        /// properties of the Schema Difference DocView
        /// </summary>
        public class OracleScDisplayProperties : CustomTypeDescriptor
        {
            /// <summary>
            /// Document data whose Caption becomes the class name the property grid shows for this
            /// object.
            /// </summary>
            protected OracleScSchemaDifferenceDocData m_vDocumentData;
            protected OracleConditionValueViewKind m_vKind;

            //need to set the defaults here or the Owner will always be null.
            protected string m_vOwner = "Scott";
            /// <summary>
            /// Initial values shown in the grid until a caller assigns Owner or Name; both
            /// properties carry ReadOnly(true), so the grid does not let the user edit them.
            /// </summary>
            protected string m_vName = "Nothing";

            /// <summary>
            /// Only the document data is captured here; Kind keeps its enum default until it is
            /// set.
            /// </summary>
            public OracleScDisplayProperties(OracleScSchemaDifferenceDocData dd)
            {
                this.m_vDocumentData = dd;
            }
            #region Display Property Descriptors
            /// <summary>
            /// Gets or sets the Schema name of the current document 
            /// </summary>
            [OracleDisplayName("StrProperty_Owner_DisplayName")]
            [OracleFilterProperty(Context = (uint)OracleIdeNode.Tables)]
            [OracleFilterPropertyInternalName("OWNER")]
            [ReadOnly(true)]
            public string Owner
            {
                get { return m_vOwner; }
                set { m_vOwner = value; }
            }

            /// <summary>
            /// Gets or sets the name of the current document
            /// </summary>
            [OracleDisplayName("StrProperty_Name_DisplayName")]
            [OracleFilterPropertyInternalName("VIEW_NAME")]
            [OracleFilterProperty]
            [ReadOnly(true)]
            public string Name
            {
                get { return m_vName; }
                set { m_vName = value; }
            }

            /// <summary>
            /// Gets or sets this Views kind ie synonym, table view, etc
            /// for the current document
            /// </summary>
            [OracleDisplayName("StrProperty_ViewKind_DisplayName")]
            [OracleFilterPropertyInternalName("VIEW_KIND")]
            [OracleFilterProperty]
            [ReadOnly(true)]
            public OracleConditionValueViewKind Kind
            {
                get { return m_vKind; }
                set { m_vKind = value; }
            }
            #endregion Display Property Descriptors
            #region Base Overrides
            /// <summary>
            /// Returning the document caption makes the property grid head this object with the
            /// document's title instead of the type name.
            /// </summary>
            public override string GetClassName()
            {
                return m_vDocumentData.Caption;
            }
            public override string GetComponentName()
            {
                // Each override passes true as noCustomTypeDesc, so TypeDescriptor reflects over
                // this class's declared members and attributes instead of calling back into these
                // overrides, which would recurse.
                return TypeDescriptor.GetComponentName(this, true);
            }
            public override AttributeCollection GetAttributes()
            {
                return TypeDescriptor.GetAttributes(this, true);
            }
            public override TypeConverter GetConverter()
            {
                return TypeDescriptor.GetConverter(this, true);
            }
            public override EventDescriptor GetDefaultEvent()
            {
                return TypeDescriptor.GetDefaultEvent(this, true);
            }
            public override PropertyDescriptor GetDefaultProperty()
            {
                return TypeDescriptor.GetDefaultProperty(this, true);
            }
            public override object GetEditor(Type editorBaseType)
            {
                return TypeDescriptor.GetEditor(this, editorBaseType, true);
            }
            public override EventDescriptorCollection GetEvents()
            {
                return TypeDescriptor.GetEvents(this, true);
            }
            public override EventDescriptorCollection GetEvents(Attribute[] attributes)
            {
                return TypeDescriptor.GetEvents(this, attributes, true);
            }
            public override PropertyDescriptorCollection GetProperties()
            {
                // Yields the three public properties with their display-name, filter and ReadOnly
                // attributes as declared above.
                return TypeDescriptor.GetProperties(this, true);
            }
            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                return TypeDescriptor.GetProperties(this, attributes, true);
            }
            /// <summary>
            /// Every property descriptor resolves to this same object as its owner, so grid edits
            /// and resets act on this instance.
            /// </summary>
            public override object GetPropertyOwner(System.ComponentModel.PropertyDescriptor pd)
            {
                /* for the moment we return ourselves in order to support revert to inherited 
                 * mechanisms provided by the filter design controls 
                 * */
                return this;
            }
            #endregion Base Overrides
        }
        #endregion Display Object Properties
        /// <summary>
        /// Lazily obtains the IDE selection tracker the first time it is read and caches it in
        /// m_vTrackSel. The constructor reaches this through SelectList and UpdateSelection, so
        /// VSGDocView.VsWinFrame must already exist by then.
        /// </summary>
        private Microsoft.VisualStudio.Shell.Interop.IVsTrackSelectionEx TrackSelection
        {
            get
            {
                if (m_vTrackSel == null)
                {
                    IVsWindowFrame pFrm = this.VSGDocView.VsWinFrame;
                    object oSP;

                    // The frame's own service provider is used so that the tracker obtained
                    // belongs to this window frame.
                    pFrm.GetProperty((int)__VSFPROPID.VSFPROPID_SPFrame, out oSP);
                    ServiceProvider sp = new ServiceProvider((Microsoft.
                        VisualStudio.OLE.Interop.IServiceProvider)oSP);
                    m_vTrackSel = sp.
                        GetService(typeof(SVsTrackSelectionEx)) as IVsTrackSelectionEx;

                    Guid guidComponentId = OracleScConstants.guidOracleDbSchemaCompare;
                    // Setting the frame's command UI GUID to the schema compare GUID ties this
                    // window to that command UI context while it is active.
                    pFrm.SetGuidProperty((int)__VSFPROPID.VSFPROPID_CmdUIGuid, ref guidComponentId);

                    pFrm.GetGuidProperty((int)__VSFPROPID.VSFPROPID_CmdUIGuid, out guidComponentId);

                    // Announces this frame as the current document frame element to the selection
                    // tracker, once, right after the tracker is obtained.
                    m_vTrackSel.OnElementValueChange((uint)VSConstants.VSSELELEMID.SEID_DocumentFrame, 0, pFrm);
                }
                // After the first read, later calls skip the setup above and return the cached
                // tracker.
                return m_vTrackSel;
            }
        }

        /// <summary>
        /// Current direction of the displayed differences; ProcessDiffGenerationDirection toggles
        /// it and the DDL tab passes it to GetDifferenceDDL.
        /// </summary>
        private OracleScComparisonDirectionDisplay m_vComparisonDirection;

        /// <summary>
        /// All bits set means every compare status is shown and Show All is checked. Any other
        /// value is a set of TreeNodeFlag bits, one for each status filter the user has turned on.
        /// </summary>
        protected uint m_vDisplayFilter = 0xFFFFffff;

        #endregion Properties

        #region Fields

        /// <summary>
        /// The display properties shown in the property grid for this doc view
        /// </summary>
        private OracleScDisplayProperties m_vDisplayProperties;

        #region Schema Difference Filters
        /// <summary>
        /// The command that shows all the objects in the schemas (identical & different)
        /// during schema difference generation
        /// </summary>
        protected OracleVSGCmd m_vCmdShowAll;

        /// <summary>
        /// The command that shows only the object differences meeting the "Identical"
        /// compare status during schema difference generation
        /// </summary>
        protected OracleVSGCmd m_vCmdShowIdentical;

        /// <summary>
        /// The command that shows only the object differences meeting the "Different"
        /// compare status during schema difference generation
        /// </summary>
        protected OracleVSGCmd m_vCmdShowDifferent;

        /// <summary>
        /// The command that shows only the objects that exist only in the source schema 
        /// that was not found in the target schema during schema difference generation
        /// </summary>
        protected OracleVSGCmd m_vCmdShowSourceOnly;

        /// <summary>
        /// The command that shows only the objects that exist only in the target schema 
        /// that was not found in the source schema during schema difference generation
        /// </summary>
        protected OracleVSGCmd m_vCmdShowTargetOnly;

        /// <summary>
        /// The command that shows only the object differences meeting the "Not Compared"
        /// compare status during schema difference generation
        /// </summary>
        protected OracleVSGCmd m_vCmdShowNotCompared;
        #endregion

        /// <summary>
        /// Track the selection in the IDE
        /// </summary>
        private IVsTrackSelectionEx m_vTrackSel;

        /// <summary>
        /// Track the selection in the IDE
        /// </summary>
        private SelectionContainer m_vSelContainer;

        #endregion Fields

        /// <summary>
        /// OracleScSchemaDifferenceDocView class constructor.
        /// Create a OracleScSchemaDifferenceDocView from an OracleScSchemaDifferenceDocData.
        /// </summary>
        /// <param name="docData">DocData to construct from</param>
        public OracleScSchemaDifferenceDocView(OracleScSchemaDifferenceDocData docData)
            : base(docData)
        {
            // Must run first, because every statement below uses controls that InitializeComponent
            // creates.
            InitializeComponent();
            

            #region Schema Difference Tree Grid Init
            
            // Node selection in the upper grid drives the refresh of the details tabs.
            this.m_vSchemaDiffTreeGrid.m_vTreeView.AfterSelect += new TreeViewEventHandler(this.TreeViewAfterSelect);
            OracleScTreeGridControl.OracleScTreeGridControlColumn col;

            List<OracleScTreeGridControl.OracleScTreeGridControlColumn> columns =
                this.m_vSchemaDiffTreeGrid.Columns;
            // Existing columns are cleared first, so the object grid ends with exactly two
            // columns: object name and compare status.
            columns.Clear();
            col = new OracleScTreeGridControl.OracleScTreeGridControlColumn();
            col.Width = 250;
            col.Text = "Object";
            columns.Add(col);
            col = new OracleScTreeGridControl.OracleScTreeGridControlColumn();
            col.Width = 150;
            col.Text = "Compare status";
            columns.Add(col);
            #endregion

            #region Common Difference Tree Grid Init

            // The details grid gets the same two columns plus left and right values, four in
            // total.
            columns = this.m_vDiffDetailsTreeGrid.Columns;
            columns.Clear();
            col = new OracleScTreeGridControl.OracleScTreeGridControlColumn();
            col.Width = 250;
            col.Text = "Object";
            columns.Add(col);
            col = new OracleScTreeGridControl.OracleScTreeGridControlColumn();
            col.Width = 150;
            col.Text = "Compare status";
            columns.Add(col);
            col = new OracleScTreeGridControl.OracleScTreeGridControlColumn();
            col.Width = 120;
            col.Text = "Left value";
            columns.Add(col);
            col = new OracleScTreeGridControl.OracleScTreeGridControlColumn();
            col.Width = 120;
            col.Text = "Right value";
            columns.Add(col);

            #endregion

            ArrayList l = new ArrayList();
            // The property descriptor wraps this view's document data, so its class name in the
            // grid is the document caption.
            this.m_vDisplayProperties = new OracleScSchemaDifferenceDocView.OracleScDisplayProperties(this.UILDocData as OracleScSchemaDifferenceDocData);
            l.Add(this.m_vDisplayProperties);

            // A one-element list makes the descriptor both selectable and selected, which pushes
            // it to the Properties window through UpdateSelection.
            SelectList(l);

            OracleScEditorControl.InheritKeyBindings(this.VSGDocView.VsWinFrame);

            OracleVSGCmdTarget outerTarget = this.VSGDocView.UIVDocView.CmdTarget;
            // Chains this view behind the outer command target, so commands it does not handle
            // reach Exec and QueryStatus below and are routed to the active tab's editor.
            outerTarget.NextCmdTarget = this;

            string oId = this.UILDocData.Id;
            // All three editors share the document's Id as their DocumentID.
            this.m_vCodeDifference.m_vSourceCodeEditorControl.m_vCodeEditor.DocumentID = oId;
            this.m_vCodeDifference.m_vTargetCodeEditorControl.m_vCodeEditor.DocumentID = oId;
            this.m_vObjectDiffDDLEditor.DocumentID = oId;

            // These ReadOnly settings come after InitializeComponent, which sets the DDL editor to
            // ReadOnly = false; they must stay after it or the DDL text would become editable.
            this.m_vCodeDifference.m_vSourceCodeEditorControl.m_vCodeEditor.ReadOnly = true;
            this.m_vCodeDifference.m_vTargetCodeEditorControl.m_vCodeEditor.ReadOnly = true;
            this.m_vObjectDiffDDLEditor.ReadOnly = true;
        }

        /// <summary>
        /// Registers this view's commands on CmdTarget and wires each one's Execed event to a
        /// handler in this class.
        /// </summary>
        protected override void OnInitCmdTarget()
        {
            OracleVSGCmd vCmd = this.CmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSatCommands.cmdidShowSQL);
            vCmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdDefault);
            vCmd = this.CmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSatCommands.cmdidShowSQL);
            vCmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdDefault);
            vCmd = this.CmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSatCommands.cmdidRefresh);
            vCmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdDefault);
            // Compare Options opens the schema compare page of the Tools Options dialog through
            // OnCmdComparePreferences.
            vCmd = this.CmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSatCommands.cmdidCompareOptions);
            vCmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdComparePreferences);

            // Create the schema difference filter commands
            this.m_vCmdShowAll = this.CmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSatCommands.cmdidShowAll);
            // Show All starts checked to match the initial all-bits value of m_vDisplayFilter.
            this.m_vCmdShowAll.On = true;
            // All six filter commands share OnCmdFilter, which tells them apart by CmdId.
            this.m_vCmdShowAll.Execed += new OracleVSGCmdExecHandler(this.OnCmdFilter);
            this.m_vCmdShowIdentical = this.CmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSatCommands.cmdidShowIdentical);
            this.m_vCmdShowIdentical.Execed += new OracleVSGCmdExecHandler(this.OnCmdFilter);
            this.m_vCmdShowDifferent = this.CmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSatCommands.cmdidShowDifferent);
            this.m_vCmdShowDifferent.Execed += new OracleVSGCmdExecHandler(this.OnCmdFilter);
            this.m_vCmdShowSourceOnly = this.CmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSatCommands.cmdidShowSourceOnly);
            this.m_vCmdShowSourceOnly.Execed += new OracleVSGCmdExecHandler(this.OnCmdFilter);
            this.m_vCmdShowTargetOnly = this.CmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSatCommands.cmdidShowTargetOnly);
            this.m_vCmdShowTargetOnly.Execed += new OracleVSGCmdExecHandler(this.OnCmdFilter);
            this.m_vCmdShowNotCompared = this.CmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSatCommands.cmdidShowNotCompared);
            this.m_vCmdShowNotCompared.Execed += new OracleVSGCmdExecHandler(this.OnCmdFilter);
        }

        protected virtual void OnCmdDefault(object source, OracleVSGCmdExecArgs args)
        {
            OracleVSGCmd vCmd = args.Cmd;

        }

        /// <summary>
        /// Opens Tools Options at the OracleScOptionPage page by running the shell's ToolsOptions
        /// command with that page's type GUID as a string argument.
        /// </summary>
        protected virtual void OnCmdComparePreferences(object source, OracleVSGCmdExecArgs args)
        {
            object oSrv = OracleProviderUtilities.VSGPkg.ServiceProvider.GetService(typeof(SUIHostCommandDispatcher), typeof(Microsoft.VisualStudio.OLE.Interop.IOleCommandTarget));
            Microsoft.VisualStudio.OLE.Interop.IOleCommandTarget oct = oSrv as Microsoft.VisualStudio.OLE.Interop.IOleCommandTarget;
            // If the host command dispatcher is not available as an IOleCommandTarget, nothing
            // happens.
            if (oct != null)
            {
                Guid VSStandardCommandSet97 = VSConstants.GUID_VSStandardCommandSet97;
                string guid = typeof(OracleScOptionPage).GUID.ToString();
                IntPtr pvar = Marshal.AllocCoTaskMem(guid.Length);
                // The GUID string is packed into a native VARIANT in the unmanaged buffer, because
                // Exec takes its input argument as a VARIANT pointer.
                Marshal.GetNativeVariantForObject(guid, pvar);
                oct.Exec(ref VSStandardCommandSet97, (uint)VSConstants.VSStd97CmdID.ToolsOptions,
                    0, pvar, IntPtr.Zero);
                // The buffer is released once Exec has returned.
                Marshal.FreeCoTaskMem(pvar);
            }
        }

        /// <summary>
        /// Updates the filter bitmask for the executed command, then sets the checked state of all
        /// six filter commands from the result.
        /// </summary>
        protected virtual void OnCmdFilter(object source, OracleVSGCmdExecArgs args)
        {
            OracleVSGCmd vSrcCmd = args.Cmd;

            switch (vSrcCmd.CmdId)
            {
                case OracleRESSatCommands.cmdidShowAll:
                    // Show All, and any command id not listed below, resets the mask to all bits
                    // set.
                    this.m_vDisplayFilter = 0xFFFFffff;
                    break;
                case OracleRESSatCommands.cmdidShowIdentical:
                    // Leaving the all-bits state starts from an empty mask, so the first status
                    // filter chosen after Show All selects only that one status.
                    if (this.m_vDisplayFilter == 0xFFFFffff)
                        this.m_vDisplayFilter = 0;
                    // XOR toggles the Identical bit. Example: from all bits, Show Identical gives
                    // a mask holding only Identical; pressing it again clears the bit and leaves
                    // 0.
                    this.m_vDisplayFilter ^= (uint)OracleScTreeGridControl.TreeNodeFlag.Identical;
                    break;
                case OracleRESSatCommands.cmdidShowDifferent:
                    if (this.m_vDisplayFilter == 0xFFFFffff)
                        this.m_vDisplayFilter = 0;
                    this.m_vDisplayFilter ^= (uint)OracleScTreeGridControl.TreeNodeFlag.Different;
                    break;
                case OracleRESSatCommands.cmdidShowNotCompared:
                    if (this.m_vDisplayFilter == 0xFFFFffff)
                        this.m_vDisplayFilter = 0;
                    this.m_vDisplayFilter ^= (uint)OracleScTreeGridControl.TreeNodeFlag.NotCompared;
                    break;
                case OracleRESSatCommands.cmdidShowSourceOnly:
                    if (this.m_vDisplayFilter == 0xFFFFffff)
                        this.m_vDisplayFilter = 0;
                    this.m_vDisplayFilter ^= (uint)OracleScTreeGridControl.TreeNodeFlag.SourceOnly;
                    break;
                case OracleRESSatCommands.cmdidShowTargetOnly:
                    if (this.m_vDisplayFilter == 0xFFFFffff)
                        this.m_vDisplayFilter = 0;
                    this.m_vDisplayFilter ^= (uint)OracleScTreeGridControl.TreeNodeFlag.TargetOnly;
                    break;
                default:
                    this.m_vDisplayFilter = 0xFFFFffff;
                    break;
            }

            // Only the exact all-bits value counts as show all; a mask of 0 goes to the else
            // branch, where every command, Show All included, reads Off.
            if (this.m_vDisplayFilter == 0xFFFFffff)
            {
                this.m_vCmdShowAll.On = true;
                this.m_vCmdShowIdentical.On = false;
                this.m_vCmdShowDifferent.On = false;
                this.m_vCmdShowSourceOnly.On = false;
                this.m_vCmdShowTargetOnly.On = false;
                this.m_vCmdShowNotCompared.On = false;
            }
            else
            {
                // Each status command is checked exactly when its flag bit is set in the mask.
                this.m_vCmdShowAll.On = false;
                this.m_vCmdShowIdentical.On = ((this.m_vDisplayFilter &
                    (uint)OracleScTreeGridControl.TreeNodeFlag.Identical) != 0);
                this.m_vCmdShowDifferent.On = ((this.m_vDisplayFilter &
                    (uint)OracleScTreeGridControl.TreeNodeFlag.Different) != 0);
                this.m_vCmdShowSourceOnly.On = ((this.m_vDisplayFilter &
                    (uint)OracleScTreeGridControl.TreeNodeFlag.SourceOnly) != 0);
                this.m_vCmdShowTargetOnly.On = ((this.m_vDisplayFilter &
                    (uint)OracleScTreeGridControl.TreeNodeFlag.TargetOnly) != 0);
                this.m_vCmdShowNotCompared.On = ((this.m_vDisplayFilter &
                    (uint)OracleScTreeGridControl.TreeNodeFlag.NotCompared) != 0);
            }
        }

        #region Event Handlers
        /// <summary>
        /// Event handler when the difference generation selection in the 
        /// schema difference tree are changed.
        /// </summary>
        /// <param name="sender">object sender - source of the event</param>
        /// <param name="e">TreeViewEventArgs - arguments</param>
        private void TreeViewAfterSelect(object sender, TreeViewEventArgs e)
        {
            // Callers that pass the tree's SelectedNode can hand in null when nothing is selected;
            // the handler then does nothing.
            if (e.Node == null)
                return;

            object tag = e.Node.Tag;
            // Only nodes whose Tag is object-difference node data are handled; any other tag
            // leaves the details tabs unchanged.
            OracleScObjectDifferenceTreeGridControlNodeData diffData = tag as OracleScObjectDifferenceTreeGridControlNodeData;
            if (diffData != null)
            {
                // The ObjectName column of the node data holds the OracleScObjectDifference for
                // that row.
                OracleScObjectDifference od = diffData.GetColumnNodeData((int)OracleScObjectDifferenceTreeGridControlNodeData.ColumnKind.ObjectName) as OracleScObjectDifference;
                if (od != null)
                {
                    // The previous cursor is saved so that it can be restored after the tab has
                    // been filled.
                    Cursor pCur = this.Cursor;
                    this.Cursor = Cursors.WaitCursor;
                    // Only the active tab is filled, so switching tabs needs a fresh call, which
                    // ProcessSelectedDiffDetailsTabPage makes.
                    if (this.m_vSchemaDiffDetails.SelectedTab == this.m_vObjectDiffDDL)
                    {
                        OracleScSchemaDifferenceDocData diffDocData = this.m_uilDocData as OracleScSchemaDifferenceDocData;
                        // The DDL depends on m_vComparisonDirection, so flipping the direction
                        // changes the script shown here.
                        this.m_vObjectDiffDDLEditor.BufferTextString = diffDocData.GetDifferenceDDL(od, this.m_vComparisonDirection).ToString();
                    }
                    else if (this.m_vSchemaDiffDetails.SelectedTab == this.m_vCodeDiffDetails)
                    {
                        OracleScSchemaDifferenceDocData diffDocData = this.m_uilDocData as OracleScSchemaDifferenceDocData;
                        string sCode = string.Empty;
                        // An object that exists on one side only has a null operand there, and its
                        // text is compared against an empty string.
                        if (od.LeftOperand != null)
                            sCode = diffDocData.GetCreateDDL(od.LeftOperand);
                        string tCode = string.Empty;
                        if (od.RightOperand != null)
                            tCode = diffDocData.GetCreateDDL(od.RightOperand);

                        OracleScTextDifference d = new OracleScTextDifference();
                        // Source and target DDL are diffed line by line as text, and the result
                        // goes to the side-by-side code control.
                        this.m_vCodeDifference.SetCodeDifferences(d.DiffCompareText(sCode, tCode));
                    }
                    else
                    {
                        // The details tree is built once for each node and cached on its node
                        // data, so reselecting the node or switching tabs reuses it.
                        if (diffData.DetailsTreeNode == null)
                        {
                            // uint.MaxValue, with every bit set, is passed to the translator.
                            OracleScObjectDifferenceToTreeNodeTranslator tr =
                                new OracleScObjectDifferenceToTreeNodeTranslator(uint.MaxValue);
                            diffData.DetailsTreeNode = tr.TranslateDifference(od);
                        }
                        if (this.m_vComparisonDirection == OracleScComparisonDirectionDisplay.SourceToTarget)
                            this.m_vDiffDetailsTreeGrid.UpdateNodes(diffData.DetailsTreeNode);
                        else
                            this.m_vDiffDetailsTreeGrid.UpdateNodes(diffData.DetailsTreeNode);
                    }
                    // Restores the cursor saved before the wait cursor was shown.
                    this.Cursor = pCur;
                }
            }
        }
        /// <summary>
        /// Event handler called when the Compare button is clicked.
        /// </summary>
        /// <param name="sender">object sender - source of event</param>
        /// <param name="e">EventArgs - Input arguments</param>
        private void CompareSchemas(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Event handler to process when the schema difference generation direction
        /// changes.  The Details tab is displays the differences in the Source to Target
        /// direction or the Target to Source.
        /// </summary>
        /// <param name="sender">object sender - source of the event</param>
        /// <param name="e">EventArgs - arguments to the event</param>
        private void ProcessDiffGenerationDirection(object sender, EventArgs e)
        {
            // Flips between the two directions on each click of the direction button.
            if (this.m_vComparisonDirection == OracleScComparisonDirectionDisplay.SourceToTarget)
                this.m_vComparisonDirection = OracleScComparisonDirectionDisplay.TargetToSource;
            else
                this.m_vComparisonDirection = OracleScComparisonDirectionDisplay.SourceToTarget;

            //change and re-show the direction text
            string[] t = this.m_vDetailsDirectionButton.Text.Split(new string[] { " -> " }, StringSplitOptions.None);
            // The button text must contain " -> "; its two halves are swapped, so "A -> B" becomes
            // "B -> A". Without the separator, t has one element and t[1] throws.
            this.m_vDetailsDirectionButton.Text =
                string.Format("{0} -> {1}", t[1], t[0]);

            // Reruns the selection handler on the current node so the active tab shows the new
            // direction.
            TreeViewAfterSelect(this.m_vSchemaDiffTreeGrid.m_vTreeView,
                new TreeViewEventArgs(this.m_vSchemaDiffTreeGrid.m_vTreeView.SelectedNode,
                TreeViewAction.Unknown));
        }

        /// <summary>
        /// Event handler to process when the Schema Difference Details tabs change selection.
        /// Each tab is one of three possible views; DDL, Details, or Code. The display is
        /// refresed for the new tab.
        /// </summary>
        /// <param name="sender">object sender - source of the event</param>
        /// <param name="e">EventArgs - arguments to the event</param>
        private void ProcessSelectedDiffDetailsTabPage(object sender, TabControlEventArgs e)
        {
             // Called from the tab control's Selected event, after the new tab is already
             // selected, so TreeViewAfterSelect fills the tab just chosen.
             TreeViewAfterSelect(this.m_vSchemaDiffTreeGrid.m_vTreeView,
                new TreeViewEventArgs(this.m_vSchemaDiffTreeGrid.m_vTreeView.SelectedNode,
                TreeViewAction.Unknown));
        }
        #endregion

        #region Instance Methods
        /// <summary>
        /// Cause an update in the selection that will update
        /// the properties window to display the currently selected
        /// object properties.  
        /// </summary>
        public void UpdateSelection()
        {
            // Reading TrackSelection can trigger its one-time setup on the window frame.
            IVsTrackSelectionEx ts = TrackSelection;
            // Giving the tracker the container makes the Properties window show that container's
            // selected objects.
            if (ts != null)
                ts.OnSelectChange(m_vSelContainer);
        }

        /// <summary>
        /// Set the list of items to be selectable by this doc view.
        /// </summary>
        /// <param name="list">ArrayList list[0] is set as the current selection</param>
        public void SelectList(ArrayList list)
        {
            // Each call replaces the previous container, so only the latest list is offered to the
            // Properties window.
            m_vSelContainer = new SelectionContainer(true, true);
            m_vSelContainer.SelectableObjects = list;
            // The same list is both the selectable and the selected set, so every item passed in
            // is shown at once.
            m_vSelContainer.SelectedObjects = list;
            m_vSelContainer.SelectedObjectsChanged += new EventHandler(this.SelContainerSelectedObjectsChanged);
            UpdateSelection();
        }

        private void SelContainerSelectedObjectsChanged(object sender, EventArgs e)
        {

        }

        #region IOleCommandTarget Members 
        /// <summary>
        /// Routes shell commands to the DDL editor or the code difference control, depending on the
        /// active tab. The Details tab has no editor, so commands sent while it is active return
        /// OLECMDERR_E_NOTSUPPORTED.
        /// </summary>
        public int Exec(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            TabPage t = this.m_vSchemaDiffDetails.SelectedTab;
            if (t == this.m_vObjectDiffDDL)
                return this.m_vObjectDiffDDLEditor.Exec(ref pguidCmdGroup, nCmdID,
                    nCmdexecopt, pvaIn, pvaOut);
            else if (t == this.m_vCodeDiffDetails)
                return this.m_vCodeDifference.Exec(ref pguidCmdGroup, nCmdID,
                    nCmdexecopt, pvaIn, pvaOut);
            else return (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;
        }

        /// <summary>
        /// Mirrors Exec's routing, so command enablement always matches the control that would run
        /// the command.
        /// </summary>
        public int QueryStatus(ref Guid pguidCmdGroup, uint cCmds, Microsoft.VisualStudio.OLE.Interop.OLECMD[] prgCmds, IntPtr pCmdText)
        {
            TabPage t = this.m_vSchemaDiffDetails.SelectedTab;
            if (t == this.m_vObjectDiffDDL)
                return this.m_vObjectDiffDDLEditor.QueryStatus(ref pguidCmdGroup, cCmds,
                    prgCmds, pCmdText);
            else if (t == this.m_vCodeDiffDetails)
                return this.m_vCodeDifference.QueryStatus(ref pguidCmdGroup, cCmds,
                    prgCmds, pCmdText);
            else return (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;
        }
        #endregion
        #endregion Methods

        #region Windows Designer Cruft
        /// <summary>
        /// The tree grid listing the compared schema objects.
        /// </summary>
        internal OracleScTreeGridControl m_vSchemaDiffTreeGrid;

        //Windows Form Designer

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ToolStrip m_vToolStrip;

        /// <summary>
        /// Its text holds the two sides of the comparison joined by " -&gt; ";
        /// ProcessDiffGenerationDirection relies on that form.
        /// </summary>
        internal ToolStripButton m_vDetailsDirectionButton;
        private ToolStripButton m_vCompareButton;
        private ToolStripProgressBar m_vCompareProgressBar;
        private ToolStripLabel m_vCompareStatusLabel;
        #region Schema Diff Details TreeGrid
        private SplitContainer m_vSchemaDiffSplitContainer;
        /// <summary>
        /// Its SelectedTab decides which view TreeViewAfterSelect fills and where Exec and
        /// QueryStatus send commands.
        /// </summary>
        private TabControl m_vSchemaDiffDetails;
        private TabPage m_vObjectDiffDDL;
        /// <summary>
        /// Shows the difference DDL for the selected object; the constructor makes it read-only.
        /// </summary>
        private OracleScEditorControl m_vObjectDiffDDLEditor;
        private TabPage m_vObjectDiffGrid;
        /// <summary>
        /// Shows the cached details tree of the selected object difference.
        /// </summary>
        internal OracleScTreeGridControl m_vDiffDetailsTreeGrid;
        private TabPage m_vCodeDiffDetails;
        /// <summary>
        /// Side-by-side source and target DDL for the selected object, filled from a text diff.
        /// </summary>
        private OracleScCodeDifferenceControl m_vCodeDifference;

        
        #endregion

        /// <summary>
        /// Disposes the designer's component container, when there is one, before the base class
        /// releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(
                typeof(OracleScSchemaDifferenceDocView));
            this.m_vToolStrip = new System.Windows.Forms.ToolStrip();
            this.m_vDetailsDirectionButton = new System.Windows.Forms.ToolStripButton();
            this.m_vCompareButton = new System.Windows.Forms.ToolStripButton();
            this.m_vCompareProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.m_vCompareStatusLabel = new System.Windows.Forms.ToolStripLabel();

            #region Schema Diff Details Tab Control
            this.m_vSchemaDiffSplitContainer = new System.Windows.Forms.SplitContainer();
            this.m_vSchemaDiffTreeGrid = new OracleScTreeGridControl();
            this.m_vSchemaDiffDetails = new System.Windows.Forms.TabControl();
            this.m_vObjectDiffDDL = new System.Windows.Forms.TabPage();
            this.m_vObjectDiffDDLEditor = new OracleScEditorControl();
            this.m_vObjectDiffGrid = new System.Windows.Forms.TabPage();
            this.m_vDiffDetailsTreeGrid = new OracleScTreeGridControl();
            this.m_vCodeDiffDetails = new System.Windows.Forms.TabPage();
            this.m_vCodeDifference = new OracleScCodeDifferenceControl();
            #endregion

            ToolStripSeparator t1spacer = new ToolStripSeparator();
            t1spacer.Name = "toolStripSeparator3";
            t1spacer.Size = new System.Drawing.Size(6, 25);
            ToolStripSeparator t2spacer = new ToolStripSeparator();
            t2spacer.Name = "toolStripSeparator4";
            t2spacer.Size = new System.Drawing.Size(6, 25);

            ToolStripSeparator o1spacer = new ToolStripSeparator();
            o1spacer.Name = "toolStripSeparator1";
            o1spacer.Size = new System.Drawing.Size(6, 25);
            ToolStripSeparator o2spacer = new ToolStripSeparator();
            o2spacer.Name = "toolStripSeparator2";
            o2spacer.Alignment = ToolStripItemAlignment.Right;
            o2spacer.RightToLeft = RightToLeft.No;
            o2spacer.Size = new System.Drawing.Size(6, 25);

            this.m_pContent.SuspendLayout();
            this.m_pSave.SuspendLayout();
            this.m_vSchemaDiffSplitContainer.Panel1.SuspendLayout();
            this.m_vSchemaDiffSplitContainer.Panel2.SuspendLayout();
            this.m_vSchemaDiffSplitContainer.SuspendLayout();
            this.m_vSchemaDiffDetails.SuspendLayout();
            this.m_vObjectDiffDDL.SuspendLayout();
            this.m_vObjectDiffGrid.SuspendLayout();
            this.m_vCodeDiffDetails.SuspendLayout();
            this.m_vToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_bSave
            // 
            this.m_bSave.Location = new System.Drawing.Point(-108, 16);
            // 
            // m_bPreviewSql
            // 
            this.m_bPreviewSql.Location = new System.Drawing.Point(-286, 16);
            // 
            // m_pContent
            // 
            this.m_pContent.AutoScrollMargin = new System.Drawing.Size(20, 20);
            this.m_pContent.AutoScrollMinSize = new System.Drawing.Size(400, 300);
            this.m_pContent.Controls.Add(this.m_vSchemaDiffSplitContainer);
            this.m_pContent.Controls.Add(this.m_vToolStrip);

            // 
            // m_pSave
            // 
            this.m_pSave.Enabled = false;
            this.m_pSave.Location = new System.Drawing.Point(0, -10);
            this.m_pSave.Size = new System.Drawing.Size(0, 10);
            this.m_pSave.Visible = false;

            // 
            // OracleScSchemaDifferenceDocView
            // 
            this.AutoScroll = true;
            HasPreviewSqlButton = false;
            HasSavePanel = false;
            this.Name = "OracleScSchemaDifferenceDocView";
            this.Size = new System.Drawing.Size(1147, 508);

            this.m_pContent.Size = new System.Drawing.Size(1143, 504);

            #region Add Source Grid Control
            // 
            // m_vSchemaDiffSplitContainer
            // 
            this.m_vSchemaDiffSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_vSchemaDiffSplitContainer.Location = new System.Drawing.Point(0, 25);
            this.m_vSchemaDiffSplitContainer.Name = "m_vSchemaDiffSplitContainer";
            this.m_vSchemaDiffSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // m_vSchemaDiffTreeGrid
            // 
            this.m_vSchemaDiffTreeGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_vSchemaDiffTreeGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_vSchemaDiffTreeGrid.Location = new System.Drawing.Point(0, 0);
            this.m_vSchemaDiffTreeGrid.Margin = new System.Windows.Forms.Padding(0);
            this.m_vSchemaDiffTreeGrid.Name = "m_vSchemaDiffTreeGrid";
            this.m_vSchemaDiffTreeGrid.Size = new System.Drawing.Size(1143, 237);
            this.m_vSchemaDiffTreeGrid.TabIndex = 0;

            // 
            // m_vSchemaDiffSplitContainer.Panel1
            // 
            this.m_vSchemaDiffSplitContainer.Panel1.Controls.Add(this.m_vSchemaDiffTreeGrid);
            this.m_vSchemaDiffSplitContainer.Panel1MinSize = 50;

            #endregion

            #region Tab Page Controls

            #region Schema Diff Details Tab control
            this.m_vSchemaDiffDetails.Controls.Add(this.m_vObjectDiffDDL);
            this.m_vSchemaDiffDetails.Controls.Add(this.m_vObjectDiffGrid);
            this.m_vSchemaDiffDetails.Controls.Add(this.m_vCodeDiffDetails);

            this.m_vSchemaDiffDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_vSchemaDiffDetails.Location = new System.Drawing.Point(0, 0);
            this.m_vSchemaDiffDetails.Name = "m_vSchemaDiffDetails";
            this.m_vSchemaDiffDetails.SelectedIndex = 0;
            this.m_vSchemaDiffDetails.Size = new System.Drawing.Size(1143, 238);
            this.m_vSchemaDiffDetails.TabIndex = 0;
            this.m_vSchemaDiffDetails.Selected += new System.Windows.Forms.TabControlEventHandler(this.ProcessSelectedDiffDetailsTabPage);
            // 
            // m_vSchemaDiffSplitContainer.Panel2
            // 
            this.m_vSchemaDiffSplitContainer.Panel2.Controls.Add(this.m_vSchemaDiffDetails);
            this.m_vSchemaDiffSplitContainer.Panel2MinSize = 50;
            this.m_vSchemaDiffSplitContainer.Size = new System.Drawing.Size(1143, 479);
            this.m_vSchemaDiffSplitContainer.SplitterDistance = 237;
            this.m_vSchemaDiffSplitContainer.TabIndex = 3;
            #endregion
            #region Object Diff DDL
            // 
            // m_vObjectDiffDDL
            // 
            this.m_vObjectDiffDDL.Controls.Add(this.m_vObjectDiffDDLEditor);
            this.m_vObjectDiffDDL.Location = new System.Drawing.Point(4, 22);
            this.m_vObjectDiffDDL.Name = "m_vObjectDiffDDL";
            this.m_vObjectDiffDDL.Padding = new System.Windows.Forms.Padding(3);
            this.m_vObjectDiffDDL.Size = new System.Drawing.Size(1135, 212);
            this.m_vObjectDiffDDL.TabIndex = 0;
            this.m_vObjectDiffDDL.Text = "DDL";
            this.m_vObjectDiffDDL.UseVisualStyleBackColor = true;
            // 
            // m_vObjectDiffDDLEditor
            //
            this.m_vObjectDiffDDLEditor.ActiveLanguageService = new System.Guid("3ba15c97-1752-43c5-a78a-b56473514dcd");
            this.m_vObjectDiffDDLEditor.BackColor = System.Drawing.SystemColors.Window;
            this.m_vObjectDiffDDLEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_vObjectDiffDDLEditor.DocumentID = "";
            this.m_vObjectDiffDDLEditor.Location = new System.Drawing.Point(3, 3);
            this.m_vObjectDiffDDLEditor.Name = "m_vObjectDiffDDLEditor";
            this.m_vObjectDiffDDLEditor.ReadOnly = false;
            this.m_vObjectDiffDDLEditor.Size = new System.Drawing.Size(699, 270);
            this.m_vObjectDiffDDLEditor.TabIndex = 0;
            #endregion
            #region Object Diff Details

            this.m_vObjectDiffGrid.Controls.Add(this.m_vDiffDetailsTreeGrid);

            this.m_vObjectDiffGrid.Location = new System.Drawing.Point(4, 22);
            this.m_vObjectDiffGrid.Name = "m_vObjectDiffGrid";
            this.m_vObjectDiffGrid.Padding = new System.Windows.Forms.Padding(3);
            this.m_vObjectDiffGrid.Size = new System.Drawing.Size(1135, 212);
            this.m_vObjectDiffGrid.TabIndex = 1;
            this.m_vObjectDiffGrid.Text = "Details";
            this.m_vObjectDiffGrid.UseVisualStyleBackColor = true;
            // 
            // m_vDiffDetailsTreeGrid
            //            
            this.m_vDiffDetailsTreeGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_vDiffDetailsTreeGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_vDiffDetailsTreeGrid.Location = new System.Drawing.Point(3, 3);
            this.m_vDiffDetailsTreeGrid.Margin = new System.Windows.Forms.Padding(0);
            this.m_vDiffDetailsTreeGrid.Name = "m_vDiffDetailsTreeGrid";
            this.m_vDiffDetailsTreeGrid.Size = new System.Drawing.Size(1129, 206);
            this.m_vDiffDetailsTreeGrid.TabIndex = 0;
            #endregion
            #region Object Diff Code
            this.m_vCodeDiffDetails.Controls.Add(this.m_vCodeDifference);
            this.m_vCodeDiffDetails.Location = new System.Drawing.Point(4, 22);
            this.m_vCodeDiffDetails.Name = "m_vCodeDiffDetails";
            this.m_vCodeDiffDetails.Size = new System.Drawing.Size(1135, 212);
            this.m_vCodeDiffDetails.TabIndex = 2;
            this.m_vCodeDiffDetails.Text = "Code Details";
            this.m_vCodeDiffDetails.UseVisualStyleBackColor = true;
            // 
            // m_vCodeDifference
            // 
            this.m_vCodeDifference.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_vCodeDifference.Location = new System.Drawing.Point(0, 0);
            this.m_vCodeDifference.Name = "m_vCodeDifference";
            this.m_vCodeDifference.Size = new System.Drawing.Size(671, 254);
            this.m_vCodeDifference.TabIndex = 0;
            #endregion
            #endregion

            #region Tool Strip Controls
            this.m_vToolStrip.BackColor = System.Drawing.SystemColors.ControlLight;
            this.m_vToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                t1spacer, this.m_vDetailsDirectionButton, t2spacer, this.m_vCompareButton, 
                this.m_vCompareProgressBar, o1spacer, o2spacer, this.m_vCompareStatusLabel});
            this.m_vToolStrip.Location = new System.Drawing.Point(0, 0);
            this.m_vToolStrip.MinimumSize = new System.Drawing.Size(400, 0);
            this.m_vToolStrip.Name = "m_vToolStrip";
            this.m_vToolStrip.Size = new System.Drawing.Size(1143, 25);
            this.m_vToolStrip.TabIndex = 2;
            this.m_vToolStrip.Text = "toolStrip1";
            // 
            // m_vDetailsDirectionButton
            // 
            this.m_vDetailsDirectionButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.m_vDetailsDirectionButton.Image = ((System.Drawing.Image)(resources.GetObject("m_vDetailsDirectionButton.Image")));
            this.m_vDetailsDirectionButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_vDetailsDirectionButton.Name = "m_vDetailsDirectionButton";
            this.m_vDetailsDirectionButton.Size = new System.Drawing.Size(207, 22);
            this.m_vDetailsDirectionButton.Text = "SCOTT.(Local Database) -> HR.INST1";
            this.m_vDetailsDirectionButton.Click += new System.EventHandler(this.ProcessDiffGenerationDirection);

            // 
            // m_vCompareButton
            // 
            this.m_vCompareButton.Image = ((System.Drawing.Image)(resources.GetObject("m_vCompareButton.Image")));
            this.m_vCompareButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_vCompareButton.Name = "m_vCompareButton";
            this.m_vCompareButton.Size = new System.Drawing.Size(76, 22);
            this.m_vCompareButton.Text = "Compare";
            this.m_vCompareButton.Click += new System.EventHandler(this.CompareSchemas);
            // 
            // m_vCompareProgressBar
            // 
            this.m_vCompareProgressBar.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.m_vCompareProgressBar.BackColor = System.Drawing.Color.White;
            this.m_vCompareProgressBar.ForeColor = System.Drawing.Color.DarkSalmon;
            this.m_vCompareProgressBar.Margin = new System.Windows.Forms.Padding(2);
            this.m_vCompareProgressBar.Name = "m_vCompareProgressBar";
            this.m_vCompareProgressBar.Padding = new System.Windows.Forms.Padding(2);
            this.m_vCompareProgressBar.Size = new System.Drawing.Size(88, 21);
            this.m_vCompareProgressBar.Value = 35;
            // 
            // m_vCompareStatusLabel
            // 
            this.m_vCompareStatusLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.m_vCompareStatusLabel.BackgroundImageLayout = ImageLayout.None;
            this.m_vCompareStatusLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.m_vCompareStatusLabel.ForeColor = System.Drawing.Color.IndianRed;
            this.m_vCompareStatusLabel.Name = "m_vCompareStatusLabel";
            this.m_vCompareStatusLabel.Size = new System.Drawing.Size(148, 22);
            this.m_vCompareStatusLabel.Text = "Comparing table TABLE1...";
            #endregion

            this.m_pContent.ResumeLayout(false);
            this.m_pContent.PerformLayout();
            this.m_pSave.ResumeLayout(false);
            this.m_vSchemaDiffSplitContainer.Panel1.ResumeLayout(false);
            this.m_vSchemaDiffSplitContainer.Panel2.ResumeLayout(false);
            this.m_vSchemaDiffSplitContainer.ResumeLayout(false);
            this.m_vSchemaDiffDetails.ResumeLayout(false);
            this.m_vObjectDiffDDL.ResumeLayout(false);
            this.m_vObjectDiffGrid.ResumeLayout(false);
            this.m_vCodeDiffDetails.ResumeLayout(false);
            this.m_vToolStrip.ResumeLayout(false);
            this.m_vToolStrip.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
        #endregion
    }
}
