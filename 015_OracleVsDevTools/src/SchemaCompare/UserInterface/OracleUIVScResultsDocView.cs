using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.OLE.Interop;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using Oracle.VsDevTools.SchemaCompare.UI;

namespace Oracle.VsDevTools.SchemaCompare.UserInterface
{
    public class OracleUIVScResultsDocView : OracleUIVDocViewBase, IOleCommandTarget
    {
        #region declarations
        internal const string c_strDoubleQuotes = "\"";
        internal OracleUIVScResultsPageTopPanel m_resultsTopPanel;
        private OracleUIVScResultsTabControl m_tabControl;

        private OracleUILScResultsDocData m_docData = null;

        private OracleUIVScFormatOutputTree m_formatOutputTree = null;

        private ImageList m_imageList;

        private IContainer components;
        private Panel m_panelBottem;
        private Splitter m_splitter;
        private Panel m_panelTop;

        internal delegate void SchemaCompareUpdateToolbarDelegate(OracleSchemaCompareState oldState, OracleSchemaCompareState newState);
        internal delegate void SchemaCompareUpdateFiltersDelegate();
        internal delegate void SchemaCompareUpdateNodesDelegate(TreeNode hierarchyRoot);

        #endregion
        #region properties
        internal string SourceConnName
        {
            get 
            {
                return m_docData.SourceDataConnection.Name;
            }
        }

        internal string TargetConnName
        {
            get 
            {
                return m_docData.TargetDataConnection.Name;
            }
        }

        internal Hashtable CurrentFilterValues
        {
            get;
            private set;
        }

        internal OracleSchemaCompareState State
        {
            get { return m_docData.State; }
        }

        #endregion
        #region ctor
        // constructors
        internal OracleUIVScResultsDocView(OracleUILScResultsDocData doc)
            : base(doc)
        {
            m_docData = doc;

            // The order of events is very important to ensure that the variables are initalized as needed.
            // We need to initialize filter values before creation of every control
            CurrentFilterValues = doc.Filters.Clone() as Hashtable;

            InitializeComponent();

            // All the custom initialization code should be within this method.
            CustomInitialize();

            // add event handler after the customization is done.
            doc.ScProcessCompletion += new OracleUILScResultsDocData.ScProcessCompletionEventHandler(OnScProcessCompletion);
            doc.StateChanged += new OracleUILScResultsDocData.StateChangedEventHandler(OnStateChanged);

            // Builds the shared lookup table of localized strings used when formatting the output
            // tree.
            OracleUIVScFormatOutputTree.CreateHTForLocalizedStrings();
        }

        #endregion
        #region overrides
        /// <summary>
        /// This method is called via FireViewEvent after the view window frame has been created.
        /// Doc cmd target's init method calls it's child doc views, ie Code Window's init method.
        /// Editor window pane view operates on this event to set its VC cmd target before 
        /// Doc cmd target is initialized.
        /// </summary>
        protected override void OnInitCmdTarget()
        {
            // The VS standard command IDs 331 and 226 are disabled and hidden here, before the
            // base class sets up the target.
            OracleVSGCmd cmd;
            // remove add task cmd
            cmd = m_cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97, 331u);
            cmd.Enabled = false;
            cmd.Hidden = true;

            // remove deleteall cmd
            cmd = m_cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97, 226u);
            cmd.Enabled = false;
            cmd.Hidden = true;

            base.OnInitCmdTarget();
        }

        #endregion
        #region event handlers and delegates 
        #region OracleSchemaCompare according to state

        /// <summary>
        /// Event handler for State Changed event 
        /// </summary>
        /// <param name="prevState"></param>
        /// <param name="newState"></param>
        private void OnStateChanged(OracleSchemaCompareState prevState, OracleSchemaCompareState newState)
        {
            // State changes may arrive from a worker thread; BeginInvoke posts the toolbar update
            // to the UI thread without blocking the sender.
            if (InvokeRequired)
            {
                SchemaCompareUpdateToolbarDelegate dlg = new SchemaCompareUpdateToolbarDelegate(UpdateToolBar);
                BeginInvoke(dlg, new object[] { prevState, newState });
            }
            else
                UpdateToolBar(prevState, newState);

            // Entering Executing clears the tree so stale results are not shown while the
            // comparison runs.
            if (newState == OracleSchemaCompareState.Executing)
            {
                if (InvokeRequired)
                {
                    SchemaCompareUpdateNodesDelegate dlg = new SchemaCompareUpdateNodesDelegate(UpdateNodes);
                    BeginInvoke(dlg, (TreeNode)null);
                }
                else
                    UpdateNodes(null);
            }

        }

        /// <summary>
        /// Event handler for sccomparison completion.
        /// </summary>
        /// <param name="diff"></param>
        private void OnScProcessCompletion(TreeNode root)
        {
            // Cloning is only allowed based on criteria, otherwise, clone will
            // result in an exception
            if (CurrentFilterValues == null)
                CurrentFilterValues = m_docData.Filters.Clone() as Hashtable;

            // clear tree view
            if (InvokeRequired)
            {
                SchemaCompareUpdateNodesDelegate dlg = new SchemaCompareUpdateNodesDelegate(UpdateNodes);
                BeginInvoke(dlg, new object[] { root });
            }
            else
                UpdateNodes(root);

            // The filter menu lives on the top panel, so it checks and marshals to that panel's
            // own thread.
            if (m_resultsTopPanel.InvokeRequired)
            {
                SchemaCompareUpdateFiltersDelegate dlgf = new SchemaCompareUpdateFiltersDelegate(m_resultsTopPanel.SetFiltersMenuValues);
                m_resultsTopPanel.BeginInvoke(dlgf);
            }
            else
                m_resultsTopPanel.SetFiltersMenuValues();
        }

        #endregion        

        #region UI operations

        #region UpdateToolBar for Src->Target, SC Options and Refresh
        internal void UpdateToolBar(OracleSchemaCompareState oldState, OracleSchemaCompareState newState)
        {
            if (m_resultsTopPanel != null)
            {
                m_resultsTopPanel.UpdateToolbar(oldState, newState);
            }
        }

        /// <summary>  
        /// This method is used to refresh the data that shows up in the schema compare results page. 
        /// It just resets the state and makes the process of resetting right to indicate that 
        /// the refresh is about to start. 
        /// Then it starts comparing object defintion from the search config  
        /// This completes the refreshing of results window.
        /// </summary>
        internal void RefreshWindow()
        {// clear tabs
            m_tabControl.ClearAllTabs();
            m_docData.RefreshDoc();
        }

        /// <summary>
        /// This usually happens with a dialog box to ask for user confirmation
        /// For the time being a mini dialog is used here.
        /// It opens up the schemaCompareUI with the right data.
        /// Then it takes the values from the dialog and
        /// creates a new search config.
        /// It alls resets state to right one for executing the SC query.
        /// </summary>
        internal void OptionsButtonClicked()
        {
            // The dialog always shows the original source as the first connection. If the
            // comparison is currently reversed, the two connections are swapped back here before
            // filling the dialog.
            OracleUIVSchemaCompare dlg = new OracleUIVSchemaCompare(string.Empty, new OracleUILSchemaCompare());

            // Note that the connection names in the doc data object always stand for the src/target
            // as they appear in the comparison operation.  So if you changed the src/target direction, the
            // existing results page will look like this:
            // Src: <Target original connection>
            // Target: <Source original connection>
            // Really the src/target concept is a result-tree specific thing, so now that we are trying
            // to open a dialog box that has src/target options, we need to translate the docdata's 
            // src/target names into TC1/TC2 as they appear in the dialog box (src/target will always be TC1/TC2 respectively).
            OracleUILConn srcConn, tgtConn;
            if (m_docData.InitialSourceConnName.Equals(m_docData.SourceDataConnection.Name))
            {
                srcConn = m_docData.SourceDataConnection;
                tgtConn = m_docData.TargetDataConnection;
            }
            else
            {
                tgtConn = m_docData.SourceDataConnection;
                srcConn = m_docData.TargetDataConnection;
            }

            dlg.SetConnectionAndSchemaValues(srcConn, tgtConn, m_docData.Schemas);
            dlg.SetFilterValues(m_docData.Filters);
            dlg.SetTreeviewNodeValues(m_docData.ObjectTypes);

            dlg.ShowDialog();

            // Results and tabs are cleared and CurrentFilterValues is nulled before processing, so
            // the next completion reloads filters from the new options.
            if (dlg.DialogResult == DialogResult.OK)
            {
                // Clear the schema compare data grid view tabs
                UpdateNodes(null);
                m_tabControl.ClearAllTabs();
                // reinitialize candidate filter values
                CurrentFilterValues = null;
                m_docData.ProcessOptionsButtonClickEvent(dlg);
            }
        }

        /// <summary>
        /// If currently the src/target connections are in "Reverse" order, run the comparison again forward;
        /// otherwise  run the comparison again in the reverse order. This indicates the Src-> Tgt comparison 
        /// will now be shown for Tgt->src.
        /// 
        internal void SrcToTgtButtonClicked()
        {
            // clear tabs
            m_tabControl.ClearAllTabs();
            // The direction is flipped in the doc data first; the tree is then rebuilt from its
            // HierarchyRoot.
            m_docData.ProcessSourceToTargetButtonClickEvent();
            UpdateNodes(m_docData.HierarchyRoot);
        }

        internal void ExportToEditor()
        {

            // With no results there is nothing to script, so the export does nothing.
            if (m_docData.HierarchyRoot == null)
            {
                return;
            }

            OracleUILScUpdateScriptEditor editor = new OracleUILScUpdateScriptEditor();
            OracleUIVScUpdateScriptEditor codeWindow = new OracleUIVScUpdateScriptEditor(editor, m_docData.GenerateUpdateScript(OracleScComparisonDirectionDisplay.SourceToTarget, null));
            editor.Caption = editor.Id;
            codeWindow.VSGDocView.SetVisible(true, true);
        }


        #endregion

        #region Add to Db project by reusing SQLGenerator

        /// <summary>        
        /// Generate properly formatted SQL codes using the Database Design SQLGenerator
        /// and add it to Database Design Project in form of an SQL files for each object                    
        /// </summary>                       
        internal void AddToDBProject()
        {           
            if (m_docData.HierarchyRoot == null)
            {
                return;
            }

            try
            {     
                // Failures while adding to the project are only written to the debug log, and no
                // report window is shown.
                OracleGenerateUpdateScriptUsingSC sc = new OracleGenerateUpdateScriptUsingSC(OracleSVCRes.GetString(OracleRESStr.MsgSCAddToDBProjTitle), string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSCAddToDBProjAddingFiles), m_docData.SourceDataConnection.Name, m_docData.TargetDataConnection.Name), m_docData);

                string reportContent = sc.GenerateScriptToProjectUsingSC();

                if (!string.IsNullOrWhiteSpace(reportContent))
                {
                    // s_reportIndex is static, so report ids and captions keep counting across all
                    // result windows, for example "<id>_Summary_3".
                    string id = string.Format("{0}_{1}_{2}", m_docData.Id, "Summary", ++s_reportIndex);
                    string caption = string.Format("{0} {1}[{2}]", m_docData.Caption, OracleSVCRes.GetString(OracleRESStr.MsgSCAddToDBProjReportTitle), s_reportIndex);

                    OracleUILReportDoc.LaunchDocWindow(reportContent, id, caption, string.Empty, string.Empty, false);
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
            }
        }

        #endregion        
        #region UpdateNodes

        /// <summary>
        /// if null, clear the result data;
        /// otherwise, update with format filter, 
        /// which will create a new diff recursively.
        /// </summary>
        /// <param name="diff"></param>
        internal void UpdateNodes(TreeNode rootNode)
        {
            // A null root clears the tree and drops the formatter, which makes
            // ApplyCategoryFilters a no-op until new results arrive.
            if (rootNode == null)
            {
                m_formatOutputTree = null;

                // clear the result data
                m_resultsTopPanel.m_treeGrid.UpdateNodes(null);

                // just to ensure that user controls have focus
                m_resultsTopPanel.Focus();
                return;
            }

            // Suspend the layout for the GridTreeView
            m_resultsTopPanel.m_treeGrid.SuspendLayout();

            // pass it to FormatOutputTree to format object difference
            m_formatOutputTree = new OracleUIVScFormatOutputTree(ref rootNode, this);

            // hide the info bar
            m_resultsTopPanel.ClearInfoLabel();

            // refresh tree
            m_resultsTopPanel.m_treeGrid.UpdateNodes(m_formatOutputTree.ApplyCategoryFilters());
            FillOtherColumnsInTreeGridView(m_resultsTopPanel.m_treeGrid);

            // restore the layout of the GridTreeView
            m_resultsTopPanel.m_treeGrid.ResumeLayout();

            // just to ensure that user controls have focus after execution of comparison.
            m_resultsTopPanel.Focus();
        }



        /// <summary>
        /// Apply filters to already filled differences
        /// </summary>        
        internal void ApplyCategoryFilters()
        {

            if (m_formatOutputTree == null)
            {
                return;
            }
            m_resultsTopPanel.m_treeGrid.UpdateNodes(m_formatOutputTree.ApplyCategoryFilters());
            FillOtherColumnsInTreeGridView(m_resultsTopPanel.m_treeGrid);

        }

        private void FillOtherColumnsInTreeGridView(OracleUIVGridTreeView gtv)
        {
            foreach (DataGridViewRow curRow in gtv.Rows)
            {
                FillOtherColumnsForATreeNode(curRow, gtv);
            }
        }

        private void FillOtherColumnsForATreeNode(DataGridViewRow curRow, OracleUIVGridTreeView gtv)
        {
            if (curRow == null || gtv == null)
            {
                return;
            }
            OracleUIVGridTreeNode node = curRow as OracleUIVGridTreeNode;
            if (node != null)
            {
                /// The convention used here is that other DataGridViewRow show up in the respective 
                /// DataGridViewColumn in Column1. So Value1 is the text that was used in filling the
                /// Column1's value. Value2 is used for filling in the Column2's value respectively.
                /// Hence if column numbers start from 0, we start with value 1.
                TreeNode curTreeNode = node.Tag as TreeNode;
                // Assumes every grid row is tagged with a TreeNode; the node data is optional, and
                // a row without it is left unfilled.
                IOracleScTreeGridControlNodeData nodeData = curTreeNode.Tag as IOracleScTreeGridControlNodeData;

                if (nodeData != null)
                {
                    int colindex = 0;
                    string rightOpInfo;
                    foreach (DataGridViewColumn curCol in gtv.Columns)
                    {
                        /// the first column(0) is used for the tree and hence we will not fill that column, so we continue
                        if (colindex > 0)
                        {
                            rightOpInfo = nodeData.GetColumnNodeDataDisplayName(colindex);
                            if (colindex == 1)
                            {
                                // Column 1 is rewritten into the text used for filtering: a
                                // missing source becomes "target only", a missing target becomes
                                // "source only", and any other value besides identical is shown as
                                // the localized "different".
                                if (rightOpInfo.Equals(OracleUIVScHelper.s_sourceObjectMissing, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    rightOpInfo = OracleUIVScHelper.s_targetOnly;
                                }
                                else if (rightOpInfo.Equals(OracleUIVScHelper.s_targetObjectMissing, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    rightOpInfo = OracleUIVScHelper.s_sourceOnly;
                                }
                                // when userfriendly is on, "Identical" is displayed for Alt text of some icons, can't filter by that, change it here
                                else if (rightOpInfo.Equals(OracleUIVScHelper.s_IdenticalString, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    rightOpInfo = OracleUIVScHelper.s_identicalLocalized;
                                }
                                // when userfriendly is on, "Different" is displayed for Alt text of some icons, can't filter by that, change it here
                                else
                                {
                                    rightOpInfo = OracleUIVScHelper.s_differentLocalized;
                                }
                            }
                            curRow.Cells[colindex].ToolTipText = rightOpInfo;
                            curRow.Cells[colindex].Value = rightOpInfo;
                        }
                        colindex++;
                    }
                }
            }
        }

        #endregion

        #region init functions
        private void CreateImageList()
        {
            ImageList images = new ImageList();
            // Model
            images.Images.Add("Model", new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Connection.ico"));

            // Schema
            images.Images.Add("Schema", new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Schema.ico"));

            // Schemas
            images.Images.Add("Schemas", new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Schemas.ico"));

            // RelationalTables, Tables.
            images.Images.Add("Tables", new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Tables.ico"));

            // Views, Views
            images.Images.Add("Views", new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Views.ico"));
            images.Images.Add(OracleScObjectsCollectionType.RelationalTables.ToString(), new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Tables.ico"));
            images.Images.Add(OracleScObjectsCollectionType.RelationalViews.ToString(), new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Views.ico"));

            images.Images.Add(OracleScObjectsCollectionType.Procedures.ToString(), new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Procedures.ico"));
            images.Images.Add(OracleScObjectsCollectionType.Functions.ToString(), new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Functions.ico"));
            images.Images.Add(OracleScObjectsCollectionType.Packages.ToString(), new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Packages.ico"));

            // columns, table columns, view columns
            Icon tableColumn = new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.ObjectTable.ico");
            images.Images.Add("Columns", tableColumn);
            images.Images.Add(OracleScObjectsCollectionType.TableColumns.ToString(), tableColumn);
            images.Images.Add(OracleScObjectsCollectionType.ViewColumns.ToString(), tableColumn);

            // Table constraints, view constraints
            Icon tableConstraint = new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Constraints.ico");
            images.Images.Add(OracleScObjectsCollectionType.TableConstraints.ToString(), tableConstraint);
            images.Images.Add(OracleScObjectsCollectionType.ViewConstraints.ToString(), tableConstraint);
            images.Images.Add(OracleScObjectsCollectionType.Constraints.ToString(), tableConstraint);

            // Table and view triggers
            Icon triggerValid = new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Triggers.ico");
            images.Images.Add(OracleScObjectsCollectionType.TableTriggers.ToString(), triggerValid);
            images.Images.Add(OracleScObjectsCollectionType.ViewTriggers.ToString(), triggerValid);
            images.Images.Add(OracleScObjectsCollectionType.Triggers.ToString(), triggerValid);

            // Table and view indexes
            Icon tableIndex = new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Indexes.ico");
            images.Images.Add(OracleScObjectsCollectionType.TableIndexes.ToString(), tableIndex);
            images.Images.Add(OracleScObjectsCollectionType.ViewIndexes.ToString(), tableIndex);
            images.Images.Add(OracleScObjectsCollectionType.Indexes.ToString(), tableIndex);

            // extent out params, oraclefunctionarguments, oracleprocedurearguments, oraclepackagemethodarguments
            Icon inParam = new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.InParam.ico");
            images.Images.Add(OracleScObjectsCollectionType.ProcedureArguments.ToString(), inParam);
            images.Images.Add(OracleScObjectsCollectionType.FunctionArguments.ToString(), inParam);
            images.Images.Add(OracleScObjectsCollectionType.PackageMethodArguments.ToString(), inParam);
            images.Images.Add(OracleScObjectsCollectionType.ObjectMethodArguments.ToString(), inParam);

            images.Images.Add(OracleScObjectsCollectionType.Sequences.ToString(), new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Sequences.ico"));
            images.Images.Add(OracleScObjectsCollectionType.Synonyms.ToString(), new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Synonyms.ico"));
            images.Images.Add(OracleScObjectsCollectionType.JavaClasses.ToString(), new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.JavaClasses.ico"));
            images.Images.Add(OracleScObjectsCollectionType.XMLSchemas.ToString(), new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.XMLSchemas.ico"));

            images.Images.Add(OracleScObjectsCollectionType.Roles.ToString(), new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Roles.ico"));
            images.Images.Add(OracleScObjectsCollectionType.Users.ToString(), new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Schemas.ico"));
            images.Images.Add(OracleScObjectsCollectionType.DbLinks.ToString(), new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.DBLink.ico"));
            images.Images.Add(OracleScObjectsCollectionType.Queues.ToString(), new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Synonyms.ico"));
            Icon collectiontype = new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.CollectionType.ico");
            images.Images.Add(OracleScObjectsCollectionType.NestedTables.ToString(), collectiontype);
            images.Images.Add(OracleScObjectsCollectionType.Varrays.ToString(), collectiontype);

            images.Images.Add(OracleScObjectType.RelationalTable.ToString(), new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.RelationalTable.ico"));
            images.Images.Add(OracleScObjectType.RelationalView.ToString(), new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.RelationalView.ico"));

            images.Images.Add(OracleScObjectType.Procedure.ToString(), new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Procedure.ico"));
            images.Images.Add(OracleScObjectType.Function.ToString(), new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Function.ico"));
            images.Images.Add(OracleScObjectType.Package.ToString(), new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Package.ico"));

            // table and view column
            Icon column = new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Column.ico");
            images.Images.Add(OracleScObjectType.TableColumn.ToString(), column);
            images.Images.Add(OracleScObjectType.ViewColumn.ToString(), column);

            // table and view constraints
            Icon constraint = new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Constraint.ico");
            images.Images.Add(OracleScObjectType.TableConstraint.ToString(), constraint);
            images.Images.Add(OracleScObjectType.ViewConstraint.ToString(), constraint);
            images.Images.Add(OracleScObjectType.Constraint.ToString(), constraint);

            // table and view triggers
            Icon trigger = new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.TriggerValid.ico");
            images.Images.Add(OracleScObjectType.TableTrigger.ToString(), trigger);
            images.Images.Add(OracleScObjectType.ViewTrigger.ToString(), trigger);
            images.Images.Add(OracleScObjectType.Trigger.ToString(), trigger);

            // table and view index
            Icon index = new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Index.ico");
            images.Images.Add(OracleScObjectType.TableIndex.ToString(), index);
            images.Images.Add(OracleScObjectType.ViewIndex.ToString(), index);
            images.Images.Add(OracleScObjectType.Index.ToString(), index);

            // arguments extend out param
            Icon argument = new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.InParam.ico");
            images.Images.Add(OracleScObjectType.FunctionArgument.ToString(), argument);
            images.Images.Add(OracleScObjectType.ProcedureArgument.ToString(), argument);
            images.Images.Add(OracleScObjectType.PackageMethodArgument.ToString(), argument);

            // others            
            images.Images.Add(OracleScObjectType.Sequence.ToString(), new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Sequence.ico"));
            images.Images.Add(OracleScObjectType.Synonym.ToString(), new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.OwnedSynonym.ico"));
            images.Images.Add(OracleScObjectType.Role.ToString(), new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Role.ico"));
            images.Images.Add(OracleScObjectType.User.ToString(), new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Schema.ico"));
            images.Images.Add(OracleScObjectType.DbLink.ToString(), new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.DBLink.ico"));

            // Misc
            images.Images.Add("Property", new Icon(typeof(Oracle.VsDevTools.OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.UserDataTypeAttribute.ico"));
            m_imageList = images;
        }

        private void CustomInitialize()
        {
            // Layout stays suspended until all panels are built and the command target is chained.
            this.SuspendLayout();
            // Set the default font
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // hide the saveButton
            this.HasSavePanel = false;

            CreateImageList();
            m_resultsTopPanel = new OracleUIVScResultsPageTopPanel(this);
            m_resultsTopPanel.Dock = DockStyle.Fill;            
            m_resultsTopPanel.m_treeGrid.AfterSelect += new OracleUIVGridTreeView.AfterSelectDelegate(CustomeTreeView_AfterSelect);
            m_resultsTopPanel.m_treeGrid.AfterExpand += new OracleUIVGridTreeView.AfterExpandEventHandlerDelegate(OnTreeGrid_AfterExpand);
            
            // assign imagelist
            m_resultsTopPanel.m_treeGrid.m_imageList = m_imageList;            

            m_tabControl = new OracleUIVScResultsTabControl(this);
            m_tabControl.Dock = DockStyle.Fill;
            m_tabControl.Left = m_resultsTopPanel.Left;
            m_tabControl.Top = m_resultsTopPanel.Top + m_resultsTopPanel.Height;

            // assign imagelist to gridview within tabcontrol
            m_tabControl.SchemaCompareDataGridView.m_imageList = m_imageList;             
            // Divide the height between the two panels
            int panelHeight = (int)(m_pContent.ClientSize.Height * 0.5);
            m_panelTop.Height = panelHeight;
            m_panelBottem.Height = panelHeight;
            m_panelTop.Controls.Add(m_resultsTopPanel);
            m_panelBottem.Controls.Add(m_tabControl);

            m_pContent.Left = 0;
            m_pContent.Top = 0;
            m_pContent.Visible = true;

            // HACK - this is the kind of code you have to add if this DocView is intended
            // to be the exclusive owner of its VsWindowFrame, but cannot be the editor for the
            // document because of interop with knowledge of a custom IVsEditorFactory.  The
            // TextEditor interop path (used by ViewBase and its derivatives) has the ability
            // to inherit key bindings (from which ViewBase subclasses inherit their key binding
            // commands.  This code provides a way for the DocView to call the key binding inheritance
            // code without being an actual editor.
            OracleUIVScCodeWindowEditor.InheritKeyBindings(VSGDocView.VsWinFrame);

            // Set the custom VSG Cmd Target's next cmd target given to us by the shell.
            // In VSG, docdata's cmdtarget's next cmdtarget is also
            // VSGDocView.vswinframe, which was already assigned by the shell.
            // Thus, this cmdtarget need only to be the one Qi'ed (QueryInterface)
            // in the custom cmd handler.
            OracleVSGCmdTarget vcct = VSGDocView.UIVDocView.CmdTarget;
            // Chains this view after the doc view's command target, so commands it does not handle
            // reach Exec and QueryStatus here.
            vcct.NextCmdTarget = this;

            // now that we have hooked up everything
            this.ResumeLayout(false);

            // hookup size changed event
            m_pContent.SizeChanged += new EventHandler(OnContentPanel_SizeChanged);
        }

        /// <summary>
        /// Process _Shortcut Keys_
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool result = false;
            if (msg.Msg == (int)OracleEXTWin32.Messages.WM_KEYDOWN)
            {
                // Shortcuts only work once the comparison has finished, except Ctrl+Q, which
                // cancels while it is still running.
                if (State == OracleSchemaCompareState.Ready)
                {
                    switch (keyData)
                    {
                        // Refresh
                        case (Keys.R | Keys.Control):
                            RefreshWindow();
                            result = true;
                            break;
                        case (Keys.T | Keys.Control):
                            SrcToTgtButtonClicked();
                            result = true;
                            break;
                        case (Keys.O | Keys.Control):
                            OptionsButtonClicked();
                            result = true;
                            break;
                        case (Keys.M | Keys.Control):                            
                            m_resultsTopPanel.SelectFilter(SchemaCompareFilters.OnlyInSource);
                            result = true;
                            break;
                        case (Keys.N | Keys.Control):
                            m_resultsTopPanel.SelectFilter(SchemaCompareFilters.OnlyInTarget);
                            result = true;
                            break;
                        // Ctrl+E selects the identical filter, while Ctrl+Shift+E is a separate
                        // key value used to export.
                        case (Keys.E| Keys.Control):
                            m_resultsTopPanel.SelectFilter(SchemaCompareFilters.IdenticalObject);
                            result = true;
                            break;
                        case (Keys.D| Keys.Control):
                            m_resultsTopPanel.SelectFilter(SchemaCompareFilters.DifferentObject);
                            result = true;
                            break;
                        // Export / Preview Command
                        case (Keys.E | Keys.Control | Keys.Shift):
                            m_resultsTopPanel.SetExportButtonState(true);                            
                            result = true;
                            break;
                        case (Keys.P | Keys.Control | Keys.Shift):
                            m_resultsTopPanel.SetExportButtonState(false);                            
                            result = true;
                            break;
                    }
                }
                else if (State == OracleSchemaCompareState.Executing)
                {
                    if (keyData == (Keys.Q | Keys.Control))
                    {
                        CancelOperation();
                        result = true;
                    }
                }
            }

            // Keys not handled here go to the base class so the usual processing still applies.
            if (result)
            {
                return result;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Updates the rows based on changed DB information in expanded nodes
        /// </summary>
        /// <param name="node"></param>
        private void OnTreeGrid_AfterExpand(OracleUIVGridTreeNode node)
        {

            // Suspend the layout for the GridTreeView
            m_resultsTopPanel.m_treeGrid.SuspendLayout();

            // Only nodes that gained children while expanding need their text reformatted and
            // their columns filled.
            if (node.m_AddedChildrenWhileExpanding)
            {
                TreeNode curTNode = node.Tag as TreeNode;
                m_formatOutputTree.ModifyTextInTreeNodes(ref curTNode);

                foreach (DataGridViewRow item in node.Nodes)
                {
                    FillOtherColumnsForATreeNode(item, m_resultsTopPanel.m_treeGrid);
                }
            }

            // restore the layout of the GridTreeView
            m_resultsTopPanel.m_treeGrid.ResumeLayout();
        }

        /// <summary>
        /// Event handler for setting the size of the content.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnContentPanel_SizeChanged(object sender, EventArgs e)
        {
            // Divide the height between the two panels
            int panelHeight = (int)(m_pContent.ClientSize.Height * 0.5);
            m_panelTop.Height = panelHeight;
            m_panelBottem.Height = panelHeight;
        }

        private string GetFirstConstraintColumnName(OracleScConstraint cnst)
        {
            // Returns the first column only, wrapped in double quotes; a constraint with no
            // columns gives an empty string.
            foreach (OracleScConstraintColumn curConsVal in cnst.Columns.TypedCollectionData)
            {
                return c_strDoubleQuotes + curConsVal.ColumnName + c_strDoubleQuotes;
            }
            return string.Empty;
        }

        /// <summary>
        /// Implement AfterSelect() methods of the unused TreeViewSelect as Event Handlers
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CustomeTreeView_AfterSelect(OracleUIVGridTreeNode gtn)
        {
            // The previous cursor is saved so the finally block restores it even after an early
            // return or an exception.
            Cursor cursor = this.Cursor;
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            // retrieve DDLs from DB and pass it to code window
            try
            {
                // A null selection or a row with no TreeNode tag clears all tabs; the finally
                // block still restores the cursor.
                if (gtn == null || gtn.Tag == null)
                {
                    // In single select any selection other than one node will clear the windows
                    m_tabControl.ClearAllTabs();
                    return;
                }

                // if the pos is null, it indicated that sources are identical.
                TreeNode curTreeNode = gtn.Tag as TreeNode;
                object CurNodeData = curTreeNode.Tag;
                string curTreeNodeName = OracleUIVHelper.IdentifierNeedsQuotes(gtn.Text) ? c_strDoubleQuotes + gtn.Text + c_strDoubleQuotes : gtn.Text;

                bool isDataObject = ((CurNodeData as OracleScObjectDifferenceTreeGridControlNodeData) != null);

                // Parent treenode if there is one of the current node.
                bool curTreeNodeHasParent = m_resultsTopPanel.m_treeGrid.ChildParentRelation.ContainsKey(curTreeNode);
                OracleScObjectDifferenceTreeGridControlNodeData parTreeNodeData = null;
                OracleScObjectDifference curParDiffObj = null;
                IOracleScObject src = null, tgt = null, parObj = null;
                bool srcIsNull = true,tgtIsNull = true;
                OracleScObjectType parType = OracleScObjectType.None;
                string srcSelectName = string.Empty;
                string tgtSelectName = string.Empty;
                     

                // Find the parent node tree node if there is one and also get the parent type.
                if (curTreeNodeHasParent)
                {
                    parTreeNodeData = m_resultsTopPanel.m_treeGrid.ChildParentRelation[curTreeNode].Tag as
                                        OracleScObjectDifferenceTreeGridControlNodeData;
                    
                    if (parTreeNodeData != null)
                    {
                        curParDiffObj = parTreeNodeData.GetColumnNodeData(0) as OracleScObjectDifference;
                        src = OracleScSqlGeneratorUtils.GetSource(curParDiffObj, OracleScComparisonDirectionDisplay.SourceToTarget);
                        tgt = OracleScSqlGeneratorUtils.GetTarget(curParDiffObj, OracleScComparisonDirectionDisplay.SourceToTarget);
                        srcIsNull = (src == null);
                        tgtIsNull = (tgt == null);
                        // This assumes at least one side of the parent difference exists; if both
                        // were null, reading ObjectType would throw.
                        parObj = srcIsNull ? tgt : src;
                        parType = parObj.ObjectType;
                    }
                }
                
                // if it is a tree node with underlying data then the data is an object difference.
                if (isDataObject)
                {
                    // if the node is an object difference, then get the left operand and right operand to do stacked sell diffs.
                    OracleScObjectDifference curDiffObj = (CurNodeData as OracleScObjectDifferenceTreeGridControlNodeData).GetColumnNodeData(0) as OracleScObjectDifference;

                    IOracleScObject CurSrc = OracleScSqlGeneratorUtils.GetSource(curDiffObj, OracleScComparisonDirectionDisplay.SourceToTarget);
                    IOracleScObject CurTgt = OracleScSqlGeneratorUtils.GetTarget(curDiffObj, OracleScComparisonDirectionDisplay.SourceToTarget);


                    bool CurSrcIsNull = (CurSrc == null);
                    bool CurTgtIsNull = (CurTgt == null);
                    IOracleScObject curObj = CurSrcIsNull ? CurTgt : CurSrc;

                    OracleScObjectType curObjType = curObj.ObjectType;
                    bool goodTableDiffData = false;
                    Dictionary<SourceTargetStringName, OracleScDifferenceType> dictTableDData = null;
                    
                    // The model root has no DDL of its own, so every tab is emptied.
                    if (curObjType == OracleScObjectType.Model)
                    {
                        m_tabControl.ShowDDLForNode(string.Empty);
                        m_tabControl.SetSourceTargetCWStrings(string.Empty, string.Empty);

                        m_tabControl.SchemaCompareDataGridView.UpdateGrid(null);
                        return;
                    }

                    bool isConstraint = false;
                    switch (curObjType)
                    {
                        //For constraints the code highlighting, source and target doesnot contain object names.
                        // but different constraint name. hence we use folling isConstraint criteria
                        case OracleScObjectType.UniqueKeyConstraint:
                        case OracleScObjectType.CheckConstraint:
                        case OracleScObjectType.ForeignKeyConstraint:
                        case OracleScObjectType.RefColumnConstraint:
                            isConstraint = true;                            
                            GetStringToSelectNonPKConstraints(curObj as OracleScConstraint, curObj.ObjectType, out curTreeNodeName);
                            
                            break;
                    }

                    if (isConstraint)
                    {
                        // Changes for FB 8161 (Identify constraints using the column names 
                        // instead of the constraint names)
                        // The left expanded node for the table column changes for FB 8161
                        GetStringToSelectNonPKConstraints(CurSrc as OracleScConstraint, curObj.ObjectType, out srcSelectName);
                        // The right expanded node for the table column changes for FB 8161
                        GetStringToSelectNonPKConstraints(CurTgt as OracleScConstraint, curObj.ObjectType, out tgtSelectName);
                    }
                    //bug no 9798252 (Schema Compare: Function Left or Top does not select the corresponding function name)
                    //Code fixed for function argument or procedure argument
                    else
                    {
                        switch (curObjType)
                        {
                            //bug no 10610921 (SC UI: Difference in Package Argument not showing in expected Order)
                            //In package Mehtod argument Argument start with '='
                            // else case for package argument
                            case OracleScObjectType.PackageMethodArgument:
                                // Quotes are trimmed before comparing, because curTreeNodeName may
                                // have been quoted when the identifier needed it.
                                bool CurTreeNodeNameEqualsReturnValueInPkgMethodArg = curTreeNodeName.Trim(OracleUIVScCodeWindowEditor.s_strDoubleQuotesCharArray).Equals(m_strReturnValue, StringComparison.InvariantCultureIgnoreCase);
                                //IF Return Value is present
                                if (CurTreeNodeNameEqualsReturnValueInPkgMethodArg)
                                {
                                    //changes for 2/3 node objects 14470396
                                    //Left Node DDL (The text after "=" is removed as it is programatically added)
                                    srcSelectName = CurSrcIsNull ? string.Empty : (((IOracleScChildEntity)CurSrc.Parent).Parent as OracleScCodeObject).Name + m_strEqualReturn;
                                }
                                // if Return Value is not present
                                else
                                {
                                    //Left Node DDL (The text after "=" is removed as it is programatically added)
                                    srcSelectName = CurSrcIsNull ? string.Empty : (((IOracleScChildEntity)CurSrc.Parent).Parent as OracleScCodeObject).Name + m_strEqual + curTreeNodeName;
                                }

                                //Changes for 2/3 node objects 14470396
                                //IF Return Value is present
                                if (CurTreeNodeNameEqualsReturnValueInPkgMethodArg)
                                {
                                    //Right Node DDL (The text after "=" is removed as it is programatically added).
                                    tgtSelectName = CurTgtIsNull ? string.Empty : (((IOracleScChildEntity)CurTgt.Parent).Parent as OracleScCodeObject).Name + m_strEqualReturn;
                                }
                                // if Return Value is not present
                                else
                                {
                                    //Right Node DDL (The text after "=" is removed as it is programatically added).
                                    tgtSelectName = CurTgtIsNull ? string.Empty : (((IOracleScChildEntity)CurTgt.Parent).Parent as OracleScCodeObject).Name + m_strEqual + curTreeNodeName;
                                }
                            break;
                            // else case for function argument
                            case OracleScObjectType.FunctionArgument:
                                bool CurTreeNodeNameEqualsReturnValueInFuncArg = curTreeNodeName.Trim(OracleUIVScCodeWindowEditor.s_strDoubleQuotesCharArray).Equals(m_strReturnValue, StringComparison.InvariantCultureIgnoreCase);
                                //IF Return Value is present
                                if (CurTreeNodeNameEqualsReturnValueInFuncArg)
                                {
                                    //Left Node DDL (The text after "=" is removed as it is programatically added)
                                    srcSelectName = CurSrcIsNull ? string.Empty : m_strReturn;
                                }
                                // IF Return Value is not present
                                else
                                {
                                    //Left Node DDL (The text after "=" is removed as it is programatically added)
                                    srcSelectName = CurSrcIsNull ? string.Empty : curTreeNodeName;
                                }

                                //Changes for 2/3 node objects 14470396
                                //IF Return Value is present
                                if (CurTreeNodeNameEqualsReturnValueInFuncArg)
                                {
                                    //Right Node DDL (The text after "=" is removed as it is programatically added).
                                    tgtSelectName = CurTgtIsNull ? string.Empty : m_strReturn;
                                }
                                // if return value is not present.
                                else
                                {
                                    //Right Node DDL (The text after "=" is removed as it is programatically added).
                                    tgtSelectName = CurTgtIsNull ? string.Empty : curTreeNodeName;
                                }
                                break;
                            case OracleScObjectType.RelationalTable:
                            case OracleScObjectType.XMLTable:
                                // Column and constraint markers are only computed for tables that
                                // differ; identical or one-sided tables pass a null dictionary and
                                // later skip markers.
                                if (curDiffObj.Type == OracleScDifferenceType.Different)
                                {
                                    dictTableDData = GetColumnConstraintInfoForMarking(curDiffObj);
                                }
                                goodTableDiffData = true;
                                srcSelectName = CurSrcIsNull ? string.Empty : curTreeNodeName;
                                tgtSelectName = CurTgtIsNull ? string.Empty : curTreeNodeName;
                                break;
                            //else case for other object types.
                            default:
                                srcSelectName = CurSrcIsNull ? string.Empty : curTreeNodeName;
                                tgtSelectName = CurTgtIsNull ? string.Empty : curTreeNodeName;
                                break;
                        }
                    }

                    // Identical and one-sided tables are shown without per-column markers;
                    // one-sided ones instead get whole-text markers for the side that exists.
                    if (goodTableDiffData)
                    {
                        switch (curDiffObj.Type)
                        {
                            case OracleScDifferenceType.LeftOperandMissing:
                            case OracleScDifferenceType.RightOperandMissing:
                                DisplayCodeDetailsForTable(CurSrc, CurTgt, dictTableDData, true);
                                m_tabControl.ApplyMarkersInCodeDetailsTabForSrcOnlyOrTgtOnlyText(curDiffObj.Type);
                                break;
                            case OracleScDifferenceType.Identical:
                                DisplayCodeDetailsForTable(CurSrc, CurTgt, dictTableDData, true);
                                break;
                            default:
                                DisplayCodeDetailsForTable(CurSrc, CurTgt, dictTableDData, false);
                                break;
                        }
                    }
                    else  if (!curTreeNodeHasParent)
                    {
                        DisplayCodeDetailsForObjectType(CurSrc, CurTgt, curTreeNodeHasParent, srcSelectName, tgtSelectName, curObjType, curDiffObj.Type);
                    }
                    else
                    {
                        DisplayCodeDetailsForObjectType(src, tgt, curTreeNodeHasParent, srcSelectName, tgtSelectName, curObjType, curDiffObj.Type);
                    }
                    
                    if (curTreeNodeHasParent)
                    {
                        // A child node shows the DDL of its parent difference, and the select name
                        // comes from whichever side exists.
                        DisplayDDLforObjectType(curParDiffObj, srcIsNull ? tgtSelectName : srcSelectName, curObjType);
                    }
                    else
                    {
                        DisplayDDLforObjectType(curDiffObj, CurSrcIsNull ? tgtSelectName : srcSelectName, curObjType);
                    }

                    DisplayAttributesForObjectType(CurNodeData as OracleScObjectDifferenceTreeGridControlNodeData);
                }
                // else it the tree node has no underlying data, then it is a column difference.
                else
                {
                    OracleScObjectFieldDifferenceTreeGridControlNodeData curColDiffObj = CurNodeData as OracleScObjectFieldDifferenceTreeGridControlNodeData;

                    // if we are dealing with a constraint either (1) we are on a column underneath the constraint or (2) the parent 
                    // node is also an expanded filed difference and hence we can get to its object difference.
                    if (curColDiffObj != null && curTreeNodeHasParent != false)
                    {
                        OracleScObjectFieldDifference curColDiffData = curColDiffObj.GetColumnNodeData(0) as OracleScObjectFieldDifference;
                        //Bug fix for 14117244
                        OracleScObjectType realType = curColDiffData.LeftOperand == null ? curColDiffData.RightOperand.ObjectType : curColDiffData.LeftOperand.ObjectType;
                        bool parentIsPk = false;
                        // if the parent is a table expanded node being the child then this is a pk constraint
                        if (parType == OracleScObjectType.RelationalTable)
                        {
                            parentIsPk = true;
                            realType = OracleScObjectType.PrimaryKeyConstraint;
                            GetStringToSelectPrimaryKey(parObj as OracleScRelationalTable, curColDiffData, out curTreeNodeName);
                        }                       

                        // For FB 8161 we want to create implicit names for Primary Key. For all other cases we will
                        // inherit the stuff from the good old codes.
                        if (parentIsPk)
                        {
                            // Changes for FB 8161
                            if (!srcIsNull)
                            {
                                GetStringToSelectPrimaryKey(src as OracleScRelationalTable, curColDiffData, out srcSelectName);
                            }
                            else
                            {
                                srcSelectName = string.Empty;
                            }

                            if (!tgtIsNull)
                            {
                                GetStringToSelectPrimaryKey(tgt as OracleScRelationalTable, curColDiffData, out tgtSelectName);
                            }
                            else
                            {
                                tgtSelectName = string.Empty;
                            }
                        }
                       // For a package, the package body should be opened in the operand display not the package itself.
                        else if (parType == OracleScObjectType.Package)
                        {
                            realType = OracleScObjectType.PackageBody;
                            srcSelectName = srcIsNull ? string.Empty : curTreeNodeName;
                            tgtSelectName = tgtIsNull ? string.Empty : curTreeNodeName;
                        }
                            // For all other expanded filed differences get the 
                            // corresponding PL/SQL objects and display that for comparison
                        else
                        {
                            srcSelectName = srcIsNull ? string.Empty : curTreeNodeName;
                            tgtSelectName = tgtIsNull ? string.Empty : curTreeNodeName;
                        }

                        DisplayCodeDetailsForObjectType(src, tgt, curTreeNodeHasParent, srcSelectName, tgtSelectName, realType, curColDiffData.Type);

                        if (!srcIsNull)
                        { DisplayDDLforObjectType(curParDiffObj, srcSelectName, realType); }
                        else
                        { DisplayDDLforObjectType(curParDiffObj, tgtSelectName, realType); }

                        // uint.MaxValue is passed as the depth limit, the same value used in
                        // DisplayAttributesForObjectType.
                        OracleScObjectDifferenceToTreeNodeTranslator curTranslator = new OracleScObjectDifferenceToTreeNodeTranslator(uint.MaxValue);
                        m_tabControl.SuspendLayout();
                        m_tabControl.SchemaCompareDataGridView.UpdateGrid(curTranslator.TranslateDifference(curColDiffData));
                        m_tabControl.ResumeLayout();
                    }
                    else
                    {
                        // Whole objects like tables and package have the following object displays.
                        bool isWholeObj = false;
                        if (curTreeNodeHasParent)
                        {   // Set DDL
                            string parD = m_docData.GetDifferenceDDL(curParDiffObj, OracleScComparisonDirectionDisplay.SourceToTarget);

                            parD = parD == null ? string.Empty : parD.Trim();

                            m_tabControl.ShowDDLForNode(parD);

                            // Constraint-container nodes under a table highlight every line
                            // containing a constraint keyword from s_strArrConstraints, then mark
                            // only constraints, since columns are skipped.
                            if ((string.IsNullOrEmpty(parD) == false) && true == curTreeNodeHasParent && (curTreeNode.Tag != null) && (curTreeNode.Tag is OracleScObjectAggregateContainerDifferenceTreeGridControlNodeData) && ((parObj as IOracleScObject).ObjectType == OracleScObjectType.RelationalTable))
                            {
                                m_tabControl.SelectAllLinesContainingGivenWordsInDDLTab(s_strArrConstraints);
                                isWholeObj = true;
                            }

                            string ssql = string.Empty;
                            string stsql = string.Empty;

                            if (src != null)
                            { ssql = m_docData.GetCreateDDL(src, true); }
                            if (tgt != null)
                            { stsql = m_docData.GetCreateDDL(tgt, false); }

                            ssql = ssql == null ? string.Empty : ssql.Trim();
                            stsql = stsql == null ? string.Empty : stsql.Trim();

                            m_tabControl.SetSourceTargetCWStrings(ssql, stsql);
                            if (isWholeObj)                        
                            {
                                DisplayCodeDetailsForTable(src, tgt, GetColumnConstraintInfoForMarking(curParDiffObj, true),false,true);
                            }

                            DisplayAttributesForObjectType(parTreeNodeData as OracleScObjectDifferenceTreeGridControlNodeData);
                        }
                        else
                        {                            
                            m_tabControl.ShowDDLForNode(string.Empty);
                            m_tabControl.SchemaCompareDataGridView.UpdateGrid(null);
                            m_tabControl.SetSourceTargetCWStrings(string.Empty, string.Empty);
                        }
                    }
                }
                // just to ensure that user controls have focus, once the node selection is happened.
                m_resultsTopPanel.Focus();
            }
            finally
            {
                this.Cursor = cursor;
            }
        }

        /// <summary>
        /// Gets the field differnces expanded in terms of the columns and constraints.
        /// </summary>
        /// <param name="diffObj">Object difference</param>
        /// <returns></returns>
        private Dictionary<SourceTargetStringName,OracleScDifferenceType> GetColumnConstraintInfoForMarking(OracleScBaseDifference diffObj, bool skipColumns = false)
        {
            Dictionary<SourceTargetStringName, OracleScDifferenceType> retVal = new Dictionary<SourceTargetStringName, OracleScDifferenceType>();
            // The dictionary is built before this check, so null input returns null and the empty
            // instance is discarded.
            if (diffObj == null)
            {
                return null;
            }

            // A missing left operand means the object exists only on the right, so the right
            // operand describes it. Both operands are not expected to be null.
            IOracleScObject parObj = diffObj.LeftOperand == null ? diffObj.RightOperand : diffObj.LeftOperand as IOracleScObject;
            // Only tables, views and XML tables get column and constraint markers; for every other
            // object type the caller gets null rather than an empty dictionary.
            if (parObj.ObjectType != OracleScObjectType.RelationalTable && parObj.ObjectType != OracleScObjectType.RelationalView && parObj.ObjectType != OracleScObjectType.XMLTable)
            {
                return null;
            }

            // Collection children supply columns, keyed by quoted source and target name, with an
            // empty string for the side where the column is missing. Aggregate children supply
            // constraints.
            foreach (OracleScBaseDifference curDObj in diffObj.Children)
            {
                OracleScObjectCollectionDifference curDObjAsCol = curDObj as OracleScObjectCollectionDifference;
                if (curDObjAsCol != null)
                {
                    if (!skipColumns)
                    {
                        foreach (OracleScBaseDifference curDiffOpr in curDObjAsCol.Children)
                        {
                            // Create a name out of left and right operands.
                            SourceTargetStringName curName = new SourceTargetStringName();
                            if (curDiffOpr.LeftOperand == null)
                            {
                                curName.SourceName = string.Empty;
                            }
                            else
                            {
                                curName.SourceName = c_strDoubleQuotes + curDiffOpr.LeftOperand.Name + c_strDoubleQuotes;
                            }

                            if (curDiffOpr.RightOperand == null)
                            {
                                curName.TargetName = string.Empty;
                            }
                            else
                            {
                                curName.TargetName = c_strDoubleQuotes + curDiffOpr.RightOperand.Name + c_strDoubleQuotes;
                            }

                            // add it to the return set.
                            retVal[curName] = curDiffOpr.Type;
                        }
                    }
                }
                else
                {
                    OracleScObjectAggregateContainerDifference curDObjAsAgg = curDObj as OracleScObjectAggregateContainerDifference;
                    if (curDObjAsAgg != null)
                    {
                        foreach (OracleScBaseDifference curAggDiff in curDObjAsAgg.Children)
                        {
                            // if not a pk constraint
                            OracleScObjectFieldDifference curFieldDiff = curAggDiff as OracleScObjectFieldDifference;
                            // A non-field child is a constraint collection whose entries are keyed
                            // by their select strings. A field difference stands for the table's
                            // primary key.
                            if (curFieldDiff == null)
                            {
                                foreach (OracleScBaseDifference curConst in curAggDiff.Children)
                                {
                                    IOracleScObject curObj = curConst.LeftOperand == null ? curConst.RightOperand : curConst.LeftOperand as IOracleScObject;
                                    SourceTargetStringName curTarget = new SourceTargetStringName();
                                    OracleScConstraint constraint = curConst.LeftOperand as OracleScConstraint;
                                    string stringToUse;
                                    GetStringToSelectNonPKConstraints(constraint, curObj.ObjectType, out stringToUse);
                                    // Generated NOT NULL checks are given an empty name when
                                    // columns are marked too, so the constraint does not produce a
                                    // second key that selects the column line again.
                                    if (!skipColumns && constraint != null && constraint.ObjectType == OracleScObjectType.CheckConstraint && stringToUse.StartsWith(m_strNotNullEqualSign, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        curTarget.SourceName = string.Empty;
                                    }
                                    else
                                    {
                                        curTarget.SourceName = stringToUse;                                        
                                    }
                                    constraint = curConst.RightOperand as OracleScConstraint;
                                    GetStringToSelectNonPKConstraints(constraint, curObj.ObjectType, out stringToUse);
                                    if (!skipColumns && constraint != null && constraint.ObjectType == OracleScObjectType.CheckConstraint && stringToUse.StartsWith(m_strNotNullEqualSign, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        curTarget.TargetName = string.Empty;
                                    }
                                    else
                                    {
                                        curTarget.TargetName = stringToUse;                                      
                                    }
                                    retVal[curTarget] = curConst.Type;
                                }
                            }
                                // for pk constraints.
                            else
                            {
                                // find out the corresponding parent table.
                                IOracleScObject curObj = curFieldDiff.LeftOperand == null ? curFieldDiff.RightOperand : curFieldDiff.LeftOperand as IOracleScObject;
                                SourceTargetStringName curName = new SourceTargetStringName();

                                // create the pk constraint name
                                string pkName;
                                GetStringToSelectPrimaryKey(curFieldDiff.LeftOperand as OracleScTable, curFieldDiff, out pkName);
                                curName.SourceName = pkName;
                                GetStringToSelectPrimaryKey(curFieldDiff.RightOperand as OracleScTable, curFieldDiff, out pkName);
                                curName.TargetName = pkName;

                                // add it to the return set.
                                if (!string.IsNullOrEmpty(curName.SourceName) || !string.IsNullOrEmpty(curName.TargetName))
                                {
                                    // Unlike the indexer used above, Add throws on a duplicate
                                    // key.
                                    retVal.Add(curName, curFieldDiff.Type);
                                }
                            }
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Depending upon the information from the node type and the passed input name. We should have enough 
        /// information to create a name that exactly match the possible DDLs
        /// </summary>
        /// <param name="curConsVal"></param>
        /// <param name="curTreeNodeName"></param>
        private void GetStringToSelectNonPKConstraints(OracleScConstraint cnst, OracleScObjectType cnstType, out string nameToSelectInSQL)
        {
            if (cnst == null)
            {
                nameToSelectInSQL = string.Empty;
                return;
            }
            
            // if it is a system generated constraint
            if (cnst.Generated.Equals(s_strGeneratedName, StringComparison.InvariantCultureIgnoreCase))
            {
                switch (cnstType)
                {
                    // constraint name is If reference e.g. NOT NULL, 
                    // so need to use the first column name
                    case OracleScObjectType.CheckConstraint:
                        // if it is a NOT NULL constraint then select the NOT NULL specifically other wise 
                        // goto everything else in the code formatting
                        if (cnst.SearchCondition.ToUpper().Contains(m_strSpaceIsSpace) &&
                            cnst.SearchCondition.ToUpper().Contains(m_strSpaceNOTSpace) &&
                            cnst.SearchCondition.ToUpper().Contains(m_strSpaceNULL))
                        {
                            // For example, a generated NOT NULL check on column ID gives "NOT
                            // NULL=\"ID\"". GetColumnConstraintInfoForMarking tests this prefix to
                            // blank such entries out.
                            nameToSelectInSQL = m_strNotNullEqualSign + GetFirstConstraintColumnName(cnst);
                        }
                        else
                        {
                            nameToSelectInSQL = cnst.SearchCondition;
                        }
                        break;
                    case OracleScObjectType.UniqueKeyConstraint:
                        nameToSelectInSQL = m_strUniqueEqualSign + GetFirstConstraintColumnName(cnst);
                        break;
                    case OracleScObjectType.ForeignKeyConstraint:
                        nameToSelectInSQL = m_strReferencesEqualSign + GetFirstConstraintColumnName(cnst);
                        break;
                    default:
                        nameToSelectInSQL = GetFirstConstraintColumnName(cnst);
                        break;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(cnst.ConstraintName))
                {
                    nameToSelectInSQL = c_strDoubleQuotes + cnst.ConstraintName + c_strDoubleQuotes;
                }
                else
                {
                    nameToSelectInSQL = string.Empty;
                }
            }
        }
        
        /// <summary>
        /// Creates  a name for primary key constraint.
        /// </summary>
        /// <param name="curParTable"></param>
        /// <param name="curNodeFieldDiff"></param>
        /// <param name="curTreeNodeName"></param>
        private void GetStringToSelectPrimaryKey(OracleScTable curParTable, OracleScObjectFieldDifference curNodeFieldDiff, out string nameToSelectInSQL)
        {
            if (curParTable != null && curParTable.Constraints != null &&
                curParTable.Constraints.PrimaryKey != null &&
                curParTable.Constraints.PrimaryKey.TypedData != null)
            {
                // Create a text that mateches the generated DDL which has the form PRIMARY KEY="<columnname>"
                // where columnname is only the first column.
                if (curParTable.Constraints.PrimaryKey.TypedData.Generated.Equals(s_strGeneratedName, StringComparison.InvariantCultureIgnoreCase))
                {
                    nameToSelectInSQL = m_strPrimaryKeyEqualsSign + GetFirstConstraintColumnName(curParTable.Constraints.PrimaryKey.TypedData);
                }
                else if (!string.IsNullOrEmpty(curParTable.Constraints.PrimaryKey.TypedData.ConstraintName))
                {
                    nameToSelectInSQL = c_strDoubleQuotes + curParTable.Constraints.PrimaryKey.TypedData.ConstraintName + c_strDoubleQuotes;
                }
                else
                {
                    nameToSelectInSQL = string.Empty;
                }
            }
            else
            {
                nameToSelectInSQL = string.Empty;
            }
        }

        /// <summary>
        /// Displays a comparison of DDLs for the underlying source and target databases
        /// </summary>
        /// <param name="objectName"></param>
        internal void DisplayAttributesForObjectType(OracleScObjectDifferenceTreeGridControlNodeData objData)
        {
            // since we are loading on demand the difference in the scObjects. we need to parse form object difference in formatoutput tree.
            // so that as and when we open the new node we get the correct compared object difference.
            if (objData.DetailsTreeNode == null)
            {
                // convert it to tree node and cache it into the node data it so that we can reuse the same tree node the
                // next time the node is selected will a \ while we make changes to the difference we need to occassionaly
                // refresh the tree node as well
                OracleScObjectDifferenceToTreeNodeTranslator curTranslator = new OracleScObjectDifferenceToTreeNodeTranslator(uint.MaxValue);
                objData.DetailsTreeNode = curTranslator.TranslateDifference(objData.GetColumnNodeData(0) as IOracleScBaseDifference);
            }
            m_tabControl.SuspendLayout();
            m_tabControl.SchemaCompareDataGridView.UpdateGrid(objData.DetailsTreeNode);
            m_tabControl.ResumeLayout();
        }

        internal void DisplayDDLforObjectType(OracleScObjectDifference curDiffObj, string objectName, OracleScObjectType objType)
        {
            string curDDL = string.Empty;

            curDDL = m_docData.GetDifferenceDDL(curDiffObj, OracleScComparisonDirectionDisplay.SourceToTarget);

            curDDL = curDDL == null ? string.Empty : curDDL.Trim();

            m_tabControl.ShowDDLForNode(curDDL);

            if (!string.IsNullOrEmpty(curDDL))
            {
                // The select name is split on '=' so that a prefix such as "NOT NULL=" and the
                // column part are matched as separate words; for example "NOT NULL=\"ID\"" gives
                // the tokens NOT NULL and "ID". Empty entries are dropped, so an empty name gives
                // no tokens.
                string[] strSubTokens = objectName.Split(m_charArrEqualsSign, StringSplitOptions.RemoveEmptyEntries);
                
                m_tabControl.SelectFirstLineFromMarginContainingWordsInDDLTab(strSubTokens, objType);
            }
        }

        internal void DisplayCodeDetailsForObjectType(IOracleScObject src, IOracleScObject tgt, bool isChild, string srcSelectName, string tgtSelectName, OracleScObjectType objtype, OracleScDifferenceType diffType)
        {
            string ssql = string.Empty;
            string stsql = string.Empty;

            if (src != null)
            { ssql = m_docData.GetCreateDDL(src, true); }
            if (tgt != null)
            { stsql = m_docData.GetCreateDDL(tgt, false); }

            if (!string.IsNullOrEmpty(ssql))
            {
                ssql = ssql.Trim();
            }
            if (!string.IsNullOrEmpty(stsql))
            {
                stsql = stsql.Trim();
            }
            m_tabControl.SetSourceTargetCWStrings(ssql, stsql);

            // A top-level object is marked as a whole; a child object has its select names split
            // into tokens, and only the matching lines are marked.
            if (isChild == false)
            {                
                switch (diffType)
                {
                    case OracleScDifferenceType.Different:
                        // Select/apply markers to all items of file comparison.
                        m_tabControl.SelectLineContainingWordsAndApplyMarkersInCodeDetailsTab(new string[] { string.Empty }, new string[] { string.Empty }, objtype, diffType);
                        break;
                    case OracleScDifferenceType.Identical:
                        // Select first line in both source and target option
                        m_tabControl.SelectFirstLineInSourceAndTargetDDL();                        
                        break;
                    case OracleScDifferenceType.LeftOperandMissing:
                    case OracleScDifferenceType.RightOperandMissing:
                        m_tabControl.ApplyMarkersInCodeDetailsTabForSrcOnlyOrTgtOnlyText(diffType);
                        break;
                }
            }
            else
            {
                // break down select name into tokens
                string[] strSSubTokens = srcSelectName.Split(m_charArrEqualsSign, StringSplitOptions.RemoveEmptyEntries);
                string[] strTSubTokens = tgtSelectName.Split(m_charArrEqualsSign, StringSplitOptions.RemoveEmptyEntries);

                m_tabControl.SelectLineContainingWordsAndApplyMarkersInCodeDetailsTab(strSSubTokens, strTSubTokens, objtype, diffType);
            }
        }

        internal void DisplayCodeDetailsForTable(IOracleScObject src, IOracleScObject tgt, Dictionary<SourceTargetStringName, OracleScDifferenceType> tabData, bool skipMarkers, bool onlyConstraints = false)
        {
            string ssql = string.Empty;
            string stsql = string.Empty;

            if (src != null)
            { ssql = m_docData.GetCreateDDL(src, true); }
            if (tgt != null)
            { stsql = m_docData.GetCreateDDL(tgt, false); }
            if (!string.IsNullOrEmpty(ssql))
            {
                ssql = ssql.Trim();
            }
            if (!string.IsNullOrEmpty(stsql))
            {
                stsql = stsql.Trim();
            }
            m_tabControl.SetSourceTargetCWStrings(ssql, stsql);

            // skipMarkers leaves the text unmarked; onlyConstraints limits markers to constraint
            // entries.
            if (!skipMarkers)
            {
                // we need to change this for table since markers need to be contextual to the selected node.
                m_tabControl.ApplyMarkersInCodeDetailsTabForTab(tabData,onlyConstraints);
            }
        }

        /// <summary>        
        /// Cancels schema compare operation
        /// </summary>
        internal void CancelOperation()
        {
            // Cancellation is delegated to the doc data; the view is updated later through the
            // StateChanged event.
            m_docData.CancelOperation();
        }

        /// <summary>
        /// Command routing: forwards only when the DDL tab, or the code-details tab with an active
        /// code window, is selected and that window has had mouse or key input; otherwise reports
        /// the command as unsupported so the shell can offer it to the next target.
        /// </summary>
        public int Exec(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            if ((m_tabControl.IsDDLTabSelected && m_tabControl.DDLCodeWindow.HasMouseOrKeyDownOccurred))
            {
                return m_tabControl.DDLCodeWindow.Exec(ref pguidCmdGroup, nCmdID, nCmdexecopt, pvaIn, pvaOut);
            }
            else if (m_tabControl.IsCodeDetailsTabSelected && m_tabControl.ActiveCodeWindowInCodeDetailsTab != null && m_tabControl.ActiveCodeWindowInCodeDetailsTab.HasMouseOrKeyDownOccurred)
            {
                return m_tabControl.ActiveCodeWindowInCodeDetailsTab.Exec(ref pguidCmdGroup, nCmdID, nCmdexecopt, pvaIn, pvaOut);
            }

            return (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;
        }

        /// <summary>
        /// Must use the same routing rule as Exec so a command's status and its execution go to the
        /// same code window.
        /// </summary>
        public int QueryStatus(ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
        {
            if ((m_tabControl.IsDDLTabSelected && m_tabControl.DDLCodeWindow.HasMouseOrKeyDownOccurred))
            {
                return m_tabControl.DDLCodeWindow.QueryStatus(ref pguidCmdGroup, cCmds, prgCmds, pCmdText);
            }
            else if (m_tabControl.IsCodeDetailsTabSelected && m_tabControl.ActiveCodeWindowInCodeDetailsTab != null && m_tabControl.ActiveCodeWindowInCodeDetailsTab.HasMouseOrKeyDownOccurred)
            {
                return m_tabControl.ActiveCodeWindowInCodeDetailsTab.QueryStatus(ref pguidCmdGroup, cCmds, prgCmds, pCmdText);
            }

            return (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;
        }

        #endregion   
        #endregion
        #endregion

        /// <summary>
        /// Clean up any resources being used.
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
            this.m_panelTop = new System.Windows.Forms.Panel();
            this.m_splitter = new System.Windows.Forms.Splitter();
            this.m_panelBottem = new System.Windows.Forms.Panel();
            this.m_pContent.SuspendLayout();
            this.m_pSave.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_bSave
            // 
            this.m_bSave.Location = new System.Drawing.Point(6832, 1);
            // 
            // m_bPreviewSql
            // 
            this.m_bPreviewSql.Location = new System.Drawing.Point(6654, 1);
            // 
            // m_pContent
            // 
            this.m_pContent.Controls.Add(this.m_panelBottem);
            this.m_pContent.Controls.Add(this.m_splitter);
            this.m_pContent.Controls.Add(this.m_panelTop);
            this.m_pContent.Size = new System.Drawing.Size(878, 775);
            this.m_pContent.Visible = false;
            // 
            // m_pSave
            // 
            this.m_pSave.Location = new System.Drawing.Point(0, 779);
            this.m_pSave.Size = new System.Drawing.Size(882, 43);
            this.m_pSave.Visible = false;
            // 
            // m_panelTop
            // 
            this.m_panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_panelTop.Location = new System.Drawing.Point(0, 0);
            this.m_panelTop.Name = "m_panelTop";
            this.m_panelTop.Size = new System.Drawing.Size(878, 100);
            this.m_panelTop.TabIndex = 0;
            // 
            // m_splitter
            // 
            this.m_splitter.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_splitter.Location = new System.Drawing.Point(0, 100);
            this.m_splitter.Name = "m_splitter";
            this.m_splitter.Size = new System.Drawing.Size(878, 3);
            this.m_splitter.TabIndex = 1;
            this.m_splitter.TabStop = false;
            // 
            // m_panelBottem
            // 
            this.m_panelBottem.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_panelBottem.Location = new System.Drawing.Point(0, 103);
            this.m_panelBottem.Name = "m_panelBottem";
            this.m_panelBottem.Size = new System.Drawing.Size(878, 672);
            this.m_panelBottem.TabIndex = 2;
            // 
            // OracleUIVScResultsDocView
            // 
            this.Name = "OracleUIVScResultsDocView";
            this.Size = new System.Drawing.Size(882, 822);
            this.m_pContent.ResumeLayout(false);
            this.m_pSave.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        static string s_strGeneratedName = "GENERATED NAME";
        static int s_reportIndex = 0;
        static char[] s_splitChar = new char[5] { ' ', '\t', '\n', '\r', '\"' };
        /// <summary>
        /// Keywords used to find constraint lines in a table's DDL. " CHECK " and "CHECK(" both
        /// appear so a check is found whether a space or a parenthesis follows the keyword.
        /// </summary>
        static string[] s_strArrConstraints = new string[]{"CONSTRAINT", "PRIMARY KEY", "FOREIGN KEY", " CHECK ", "CHECK(",
            "NOT NULL", "UNIQUE KEY"};
        internal static char[] m_charArrEqualsSign = new char[1] { '=' };

        #endregion

        #region Private members
        static string m_strPrimaryKeyEqualsSign = "PRIMARY KEY=";
        /// <summary>
        /// Spaces around the keywords keep the NOT NULL test from matching these words inside other
        /// identifiers.
        /// </summary>
        static string m_strSpaceIsSpace = " " + "IS" + " ";
        static string m_strSpaceNOTSpace = " " + "NOT" + " ";
        static string m_strSpaceNULL = " " + "NULL";
        static string m_strNotNullEqualSign = "NOT NULL=";
        static string m_strUniqueEqualSign = "UNIQUE=";
        static string m_strReferencesEqualSign = "REFERENCES=";
        static string m_strReturn = "RETURN";
        static string m_strReturnValue = "RETURN VALUE";
        //Bug No 14470396 (Schema Compare: Excess DDL added in source for 2/3 node objects)
        static string m_strEqual = "=";
        static string m_strEqualReturn = "=RETURN";
        #endregion

    }

}
