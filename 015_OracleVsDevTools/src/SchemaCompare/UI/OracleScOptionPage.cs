/*
 * Shows the comparison options as a checkable tree and moves check states to and from a working
 * copy of the current comparison options. The constructor builds the whole tree once from the
 * static object-model structure, recursing from the Model type through categories and properties
 * into nested object and aggregate types. InitializeObjectComparisonOptions must run before
 * SaveObjectComparisonOptions, which writes the checks back and publishes a clone, and
 * DoDataTransfer walks the tree in exactly the shape PopulateNodeHierarchy builds. The control
 * also handles property-sheet notifications to swap window procedures and report validation, and
 * sends help requests to the Visual Studio help service.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using DevPart = Microsoft.VisualStudio.Data.Services.SupportEntities;
using VsdataCore = Microsoft.VisualStudio.Data.Core;

namespace Oracle.VsDevTools.SchemaCompare.UI
{
    [Guid("4816FB33-F2A2-4848-A30C-8C8BA4D0C4EC")]
    public partial class OracleScOptionPage : UserControl
    {
        /// <summary>
        /// These are standard Win32 message, system-command, control-id and window-long values. The
        /// PSN_ codes are property-sheet notification codes that arrive in NMHDR.code of a
        /// WM_NOTIFY message.
        /// </summary>
        private const int WM_NOTIFY = 0x004E;
        private const int WM_COMMAND = 0x0111;
        private const int WM_SYSCOMMAND = 0x0112;
        private const int SC_CONTEXTHELP = 0xF180;
        private const int IDHELP = 9;
        private const int GWL_WNDPROC = -4;
        private const int PSN_SETACTIVE = -200;
        private const int PSN_KILLACTIVE = -201;
        private const int PSN_APPLY = -202;
        private const int PSN_RESET = -203;

        /// <summary>
        /// Installed as the window procedure on PSN_SETACTIVE; it must stay referenced by this
        /// field while it is installed, because the native side holds no managed reference to the
        /// delegate.
        /// </summary>
        private OracleEXTWin32.WndProc m_OptionsDlgWndProc = null;
        /// <summary>
        /// The procedure that was in place before PSN_SETACTIVE swapped it. IntPtr.Zero means
        /// nothing is swapped, which the kill-active and reset paths check before restoring.
        /// </summary>
        private IntPtr m_vOldWndProc = IntPtr.Zero;
        /// <summary>
        /// Italic font for category nodes and bold for object-type nodes; both derive from the
        /// tree's font, so they are created only after InitializeComponent.
        /// </summary>
        Font m_vCatFont;
        Font m_vNodeFont;

        /// <summary>
        /// Working copy, null until InitializeObjectComparisonOptions runs.
        /// </summary>
        OracleScComparisonOptions m_vComparisonOptions = null;

        /// <summary>
        /// InitializeComponent must come first, because the hierarchy builder reads
        /// m_vObjectsHierarchy.Font and adds to its Nodes.
        /// </summary>
        public OracleScOptionPage()
        {
            InitializeComponent();

            InitializeFromResourceFile();

            CreateComparisonOptionsHierarchy();
        }

        void ProcessLoad(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Setting Checked from code, as DoDataTransfer does, also raises AfterCheck, so this
        /// handler runs for every transferred value.
        /// </summary>
        void ProcessAfterCheck(object sender, TreeViewEventArgs e)
        {
        }

        /// <summary>
        /// The single root added here is the one that Initialize and Save reach as Nodes[0]; its
        /// text is just "Model" because the prefix is empty.
        /// </summary>
        protected void CreateComparisonOptionsHierarchy()
        {
            m_vCatFont = new Font(m_vObjectsHierarchy.Font, FontStyle.Italic);
            m_vNodeFont = new Font(m_vObjectsHierarchy.Font, FontStyle.Bold);

            TreeNode modelTreeNode = CreateNodeHierarchy(string.Empty, OracleScObjectType.Model);

            //Check the top-level node
            modelTreeNode.Checked = true;

            m_vObjectsHierarchy.Nodes.Add(modelTreeNode);
        }

        /// <summary>
        /// Initializes the page hosting of dialog environment
        /// </summary>
        public void InitializeObjectComparisonOptions()
        {
            // Edits go to the object returned by Clone, so CurrentOptions changes only when
            // SaveObjectComparisonOptions assigns back to it.
            m_vComparisonOptions = (OracleScComparisonOptions)OracleScComparisonOptions.CurrentOptions.Clone();

            DoDataTransfer(
                           m_vObjectsHierarchy.Nodes[0], 
                           m_vComparisonOptions.ObjectModelState, 
                           OracleScDataTransferDirection.In
                          );
        }

        public void SaveObjectComparisonOptions()
        {
            // Reads the checks into m_vComparisonOptions, which is still null if
            // InitializeObjectComparisonOptions has not run. It then publishes a further clone
            // rather than the working object itself.
            DoDataTransfer(
                           m_vObjectsHierarchy.Nodes[0],
                           m_vComparisonOptions.ObjectModelState,
                           OracleScDataTransferDirection.Out
                          );

            OracleScComparisonOptions.CurrentOptions = (OracleScComparisonOptions)m_vComparisonOptions.Clone();
        }

        /// <summary>
        /// Expects node to be an object-type node as CreateNodeHierarchy builds it: children are
        /// category nodes tagged with categories, and their children are property nodes tagged with
        /// descriptors. For each category and property it copies the Compare flag between oes and
        /// the checkbox, looking both up by name. For collection, field and aggregate properties it
        /// first recurses into the nested node with the state kept for that element, field or
        /// aggregate type.
        /// </summary>
        internal void DoDataTransfer(
                                     TreeNode node, 
                                     OracleScObjectEntityState oes, 
                                     OracleScDataTransferDirection dir
                                    )
        {
            TreeNode catNode = null;
            TreeNode propertyNode = null;
            IOracleScPropertyDescriptorCategory cat = null;
            IOracleScPropertyDescriptor property = null;
            OracleScObjectType objectType;
            OracleScAggregateType aggregateType;

            for (int catInx = 0; catInx < node.Nodes.Count; ++catInx)
            {
                catNode = node.Nodes[catInx];

                // The cast relies on PopulateNodeHierarchy having tagged every direct child with a
                // category.
                cat = (IOracleScPropertyDescriptorCategory)catNode.Tag;

                if (dir == OracleScDataTransferDirection.In)
                {
                    catNode.Checked = oes.Categories[cat.Name].Compare;
                }
                else
                {
                    oes.Categories[cat.Name].Compare = catNode.Checked;
                }

                for(int propInx = 0; propInx < catNode.Nodes.Count; ++propInx)
                {
                    propertyNode = catNode.Nodes[propInx];

                    property = (IOracleScPropertyDescriptor)propertyNode.Tag;

                    // Value properties have no child nodes. The other three kinds recurse, so the
                    // nested type's own categories and properties are transferred before this
                    // node's checkbox.
                    switch (property.Type)
                    {
                        case OracleScPropertyDescriptorType.Collection:

                            objectType = ((OracleScCollectionPropertyDescriptor)property).ElementObjectType;

                            DoDataTransfer(propertyNode, oes.ObjectsComparisonState[objectType], dir);

                            break;

                        case OracleScPropertyDescriptorType.Field:

                            objectType = ((OracleScFieldPropertyDescriptor)property).FieldObjectType;

                            DoDataTransfer(propertyNode, oes.ObjectsComparisonState[objectType], dir);

                            break;

                        case OracleScPropertyDescriptorType.Aggregate:

                            aggregateType = ((OracleScAggregateContainerPropertyDescriptor)property).AggregateContainerType;

                            // Aggregate containers use a separate state, indexed by
                            // OracleScAggregateType instead of OracleScObjectType.
                            DoDataTransfer(propertyNode, oes.AggregateContainersComparisonState[aggregateType], dir);

                            break;

                        case OracleScPropertyDescriptorType.Value:

                            //noop
                            break;
                    }

                    // In both directions, the property's own Compare flag is transferred after any
                    // recursion into its subtree.
                    if (dir == OracleScDataTransferDirection.In)
                    {
                        propertyNode.Checked = oes.Properties[property.Name].Compare;
                    }
                    else
                    {
                        oes.Properties[property.Name].Compare = propertyNode.Checked;
                    }
                }
            }
        }

        /// <summary>
        /// Adds one child per category first, then places each property's node under the category
        /// node whose Tag is the same object as the property's Category. A property whose category
        /// has no node is not added anywhere.
        /// </summary>
        private void PopulateNodeHierarchy(TreeNode node, OracleScObjectEntityStructure es)
        {
            TreeNode catNode = null;
            TreeNode propertyNode = null;
            
            IOracleScPropertyDescriptorCategory cat = null;
            IOracleScPropertyDescriptor property = null;

            //we add categories
            foreach (KeyValuePair<string, IOracleScPropertyDescriptorCategory> catEntry in es.Categories)
            {
                cat = catEntry.Value;

                // Category text is "[] - " plus the name; the "Basic" category, for example, shows
                // as "[] - Basic".
                catNode = new TreeNode("[] - " + cat.Name);

                catNode.Tag = cat;

                catNode.ForeColor = System.Drawing.Color.DarkRed;

                catNode.NodeFont = m_vCatFont;

                node.Nodes.Add(catNode);
            }

            //we add properties to the categories

            OracleScObjectType objectType;

            foreach (KeyValuePair<string, IOracleScPropertyDescriptor> propEntry in es.Properties)
            {
                property = propEntry.Value;
                
                // Collection, field and aggregate properties become full subtrees for the
                // referenced type, with text such as "Arguments - PackageMethodArgument". Value
                // properties and any other kind become leaf nodes that show just the name.
                switch (property.Type)
                {
                    case OracleScPropertyDescriptorType.Collection:
                        
                        objectType = ((OracleScCollectionPropertyDescriptor)property).ElementObjectType;
                        
                        // The recursion through PopulateNodeHierarchy stops only at types with no
                        // collection, field or aggregate properties, so it ends only if no type
                        // reaches itself this way.
                        propertyNode = CreateNodeHierarchy(property.Name + " - ", objectType);
                        
                        break;

                    case OracleScPropertyDescriptorType.Field:
                        
                        propertyNode = CreateNodeHierarchy(property.Name + " - ", ((OracleScFieldPropertyDescriptor)property).FieldObjectType);
                        
                        break;

                    case OracleScPropertyDescriptorType.Aggregate:
                        
                        propertyNode = CreateNodeHierarchy(property.Name + " - ", ((OracleScAggregateContainerPropertyDescriptor)property).AggregateContainerType);
                        
                        break;

                    case OracleScPropertyDescriptorType.Value:
                    default:
                        
                        propertyNode = new TreeNode(property.Name);
                        
                        break;
                }

                propertyNode.Tag = property;

                //search for the category

                foreach (TreeNode catNodeEntry in node.Nodes)
                {
                    // Tag is typed object, so == compares references; an equal but distinct
                    // category object does not match.
                    if (catNodeEntry.Tag == property.Category)
                    {
                        catNodeEntry.Nodes.Add(propertyNode);

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The node text comes from the enum's name, so prefix "" with OracleScObjectType.Model
        /// gives "Model"; the node is then filled from the shared structure for that type.
        /// </summary>
        private TreeNode CreateNodeHierarchy(string nodeNamePrefix, OracleScObjectType nodeType)
        {
            TreeNode node = new TreeNode(nodeNamePrefix + nodeType);

            node.NodeFont = m_vNodeFont;

            OracleScObjectEntityStructure es = OracleScObjectModelStructure.s_vInstance.ObjectsStructure[nodeType];

            PopulateNodeHierarchy(node, es);
            
            return node;
        }

        /// <summary>
        /// Same as the object-type overload but reads AggregateContainersStructure; C# picks this
        /// overload when the second argument is an OracleScAggregateType.
        /// </summary>
        private TreeNode CreateNodeHierarchy(string nodeNamePrefix, OracleScAggregateType aggregateType)
        {
            TreeNode node = new TreeNode(nodeNamePrefix + aggregateType);

            node.NodeFont = m_vNodeFont;

            OracleScObjectEntityStructure es = OracleScObjectModelStructure.s_vInstance.AggregateContainersStructure[aggregateType];

            PopulateNodeHierarchy(node, es);

            return node;
        }
        
        private void InitializeFromResourceFile()
        {
        }

        /// <summary>
        /// Shaped as a window procedure. The title-bar help command and the Help button command
        /// raise OnHelpRequested with a fixed point (100, 200) and return 1 when handled or 0
        /// otherwise. Every other message goes to m_vOldWndProc through CallWindowProc, so that
        /// field must be set before any message reaches those branches.
        /// </summary>
        protected IntPtr WndProcHandler1(IntPtr hwnd, int m,
        IntPtr wParam, IntPtr lParam)
        {
            switch (m)
            {
                case WM_SYSCOMMAND:
                    if (wParam.ToInt32() == SC_CONTEXTHELP)
                    {
                        HelpEventArgs helpEvArg = new HelpEventArgs(new Point(100, 200));
                        OnHelpRequested(this, helpEvArg);
                        if (helpEvArg.Handled) //helped dialog set this
                        {
                            return s_EventHandledResult;
                        }
                        else
                        {
                            return IntPtr.Zero;
                        }
                    }
                    else
                    {
                        return (OracleEXTWin32.CallWindowProc(m_vOldWndProc,hwnd, m, wParam, lParam));
                    }
                case WM_COMMAND:
                
                    if (wParam.ToInt32() == IDHELP)
                    {
                        HelpEventArgs vS_HelpEvArg = new HelpEventArgs(new Point(100, 200));
                        OnHelpRequested(this, vS_HelpEvArg);
                        if (vS_HelpEvArg.Handled) //helped dialog set this
                        {
                            return s_EventHandledResult;
                        }
                        else
                        {
                            return IntPtr.Zero;
                        }
                    }
                    else
                    {
                        return (OracleEXTWin32.CallWindowProc(m_vOldWndProc, hwnd, m, wParam, lParam));
                    }
                default:
                    return (OracleEXTWin32.CallWindowProc(m_vOldWndProc, hwnd, m, wParam, lParam));
            }
        }

        /// <summary>
        /// Reads the NMHDR header that WM_NOTIFY's lParam points to and acts on its code; hwndFrom
        /// is the sending window, whose procedure and window-long value are changed below.
        /// </summary>
        protected void ProcessNotifyMessage(ref Message m)
        {
            OracleEXTWin32.NMHDR nmhdr = (OracleEXTWin32.NMHDR)Marshal.PtrToStructure(m.LParam, typeof(OracleEXTWin32.NMHDR));

            IntPtr hwnd = nmhdr.hwndFrom;

            switch (nmhdr.code)
            {
                // Writes 0 at window-long offset 0, the dialog message-result slot, and then ends
                // keep-alive for this page.
                case PSN_APPLY:
                    {
                        //This message is received for every tab's separately
                        OracleEXTWin32.SetWindowLong(hwnd, 0, 0);
                        OracleUILGlobal.VSGPkg.StopKeepAlive(this);
                        break;
                    }
                // Saves the current procedure before installing the replacement so that
                // kill-active or reset can restore it; GetWindowLong returns an int, which is
                // widened back to an IntPtr.
                case PSN_SETACTIVE:
                    {
                        if (hwnd != IntPtr.Zero)
                        {
                            m_vOldWndProc = new IntPtr(OracleEXTWin32.GetWindowLong(hwnd, GWL_WNDPROC));
                            OracleEXTWin32.SetWindowLong(hwnd, GWL_WNDPROC, m_OptionsDlgWndProc);
                        }
                        break;
                    }
                // When the children are valid, it restores the saved procedure and reports 0,
                // letting the page lose activation. When they are not, it reports 1 in both the
                // dialog result slot and m.Result, which keeps the page active.
                case PSN_KILLACTIVE:
                    {
                        if (ValidateChildren())
                        {
                            if (m_vOldWndProc != IntPtr.Zero)
                            {
                                OracleEXTWin32.SetWindowLong(hwnd, GWL_WNDPROC, m_vOldWndProc);
                                m_vOldWndProc = IntPtr.Zero;
                            }
                            OracleEXTWin32.SetWindowLong(hwnd, 0, 0);
                        }
                        else
                        {
                            OracleEXTWin32.SetWindowLong(hwnd, 0, 1);
                            m.Result = (IntPtr)1;
                        }
                        break;
                    }
                // On cancel, it restores the saved procedure if one was swapped and ends
                // keep-alive, as apply does.
                case PSN_RESET:
                    {
                        if (m_vOldWndProc != IntPtr.Zero)
                        {
                            OracleEXTWin32.SetWindowLong(hwnd, GWL_WNDPROC, m_vOldWndProc);
                            m_vOldWndProc = IntPtr.Zero;
                        }
                        OracleUILGlobal.VSGPkg.StopKeepAlive(this);
                        break;
                    }
                default:
                    //All other messages go to the base handling, which reflects child notifications
                    base.WndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// Any exception from message handling is written to the debug log and swallowed, so it
        /// never propagates into the native message loop; m.Result then keeps whatever was set
        /// before the throw.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            try
            {
                if (m.Msg == WM_NOTIFY)
                {
                    ProcessNotifyMessage(ref m);
                }
                else
                {
                    base.WndProc(ref m);
                }
            }
            catch (Exception vGeneralEx)
            {
                OracleSVCDbg.WriteLine(vGeneralEx);
            }
        }

        /// <summary>
        /// Handled becomes true only after a help topic is requested. It stays false when no help
        /// service is returned and is forced to false when the lookup or display throws.
        /// </summary>
        private void OnHelpRequested(Object sender, HelpEventArgs helpevent)
        {
            try
            {
                Microsoft.VisualStudio.VSHelp.Help vsHelper = OracleUILGlobal.VSGPkg.ServiceProvider.GetHelp();
                if (vsHelper != null)
                {
                    vsHelper.DisplayTopicFromF1Keyword("Add something here");
                    helpevent.Handled = true;
                }
            }
            catch (Exception loadHelpEx)
            {
                OracleSVCDbg.WriteLine(loadHelpEx);
                helpevent.Handled = false;
            }
        }

        /// <summary>
        /// The nonzero result that WndProcHandler1 returns to report a handled help request.
        /// </summary>
        static IntPtr s_EventHandledResult = new IntPtr(1);
    }
}
