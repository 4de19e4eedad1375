/*
 * Holds the state behind one schema compare results window: the two connections, the selected
 * filters, object types and schemas, the comparison options derived from them, and the difference
 * tree a comparison produces. StartProcessingInNewThread runs GetDifferenceModel on a worker
 * thread through the delegate's BeginInvoke. OnSCProcessCompletion then collects the tree, raises
 * ScProcessCompletion and sets State back to Ready, and every State assignment raises
 * StateChanged. Script text for a difference or an object is generated on demand by a lazily
 * created OracleScUpdateScriptGenerator and cached. A rerun, a new selection or a source/target
 * swap clears those caches and drops the generator so it is rebuilt for the new scope. Closing the
 * window cancels a running comparison, waits for it and closes both connections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Runtime.Remoting.Messaging;
using System.Data.Common;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio;
using EnvDTE;
using VSLangProj;
using VSLangProj80;
using Oracle.VsDevTools.SchemaCompare.UI;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;

namespace Oracle.VsDevTools.SchemaCompare.UserInterface
{
    /// <summary>
    /// Derived Class: Document Handler for Schema Compare
    /// </summary>
    /// <remarks>
    /// This class is a derived class of the OracleUILDocDataBase class and as the name suggests is used as a document for the Schema Compare methods
    /// </remarks>
    public class OracleUILScResultsDocData : OracleUILDocDataBase
    {
        #region Public interface

        /// <summary>
        /// Raised by the State setter with the value before and after each assignment, including an
        /// assignment of the same value again.
        /// </summary>
        public delegate void StateChangedEventHandler(OracleSchemaCompareState prevState, OracleSchemaCompareState newState);

        public event StateChangedEventHandler StateChanged;

        /// <summary>
        /// Raised once at the end of each background comparison with the resulting tree, which is
        /// null if the run ended in an error, a user cancellation or a missing connection.
        /// </summary>
        public delegate void ScProcessCompletionEventHandler(TreeNode root);

        public event ScProcessCompletionEventHandler ScProcessCompletion;

        /// <summary>
        /// Top-level difference from the last comparison or swap; its left and right operands are
        /// the compared object models, which the swap compares again in reverse.
        /// </summary>
        internal OracleScBaseDifference Diff { get; private set; }

        internal OracleUILConn SourceDataConnection { get; private set; }

        internal OracleUILConn TargetDataConnection { get; private set; }

        /// <summary>
        /// Assigned a tree only in OnSCProcessCompletion and in the swap. While it is null, for
        /// example during a run or after a failed or cancelled one, the script getters return an
        /// empty string.
        /// </summary>
        internal TreeNode HierarchyRoot { get; private set; }

        internal Hashtable Filters { get; private set; }

        /// <summary>
        /// Current state of the display
        /// </summary>
        internal OracleSchemaCompareState State
        {
            get
            {
                return m_state;
            }

            // Captures the old value before overwriting it so subscribers receive both; no
            // equality check is made.
            private set
            {
                OracleSchemaCompareState pv = m_state;
                m_state = value;
                if (StateChanged != null)
                {
                    StateChanged(pv, m_state);
                }
            }
        }

        /// <summary>
        /// Built on first access from the default schema names of the current source and target
        /// connections. It is reset to null whenever the connections or the comparison scope
        /// change, which forces a rebuild on the next access.
        /// </summary>
        internal OracleScUpdateScriptGenerator UpdateScriptGenerator
        {
            get
            {
                if (m_usg == null)
                { 
                    m_usg = new OracleScUpdateScriptGenerator(
                        OracleUIVSchemaCompare.GetDefaultSchemaName(SourceDataConnection),
                        OracleUIVSchemaCompare.GetDefaultSchemaName(TargetDataConnection));
                }
                return m_usg;
            }
        }

        #endregion

        #region Creation stuff

        /// <summary>
        /// Only stores the selections and prepares the options; no comparison runs until RefreshDoc
        /// starts one.
        /// </summary>
        internal OracleUILScResultsDocData(
            Hashtable filters, 
            Dictionary<SchemaCompareObjectTypes, String> objectTypes, 
            Hashtable schemas,
            OracleUILConn srcConn, 
            OracleUILConn tgtConn
        )
        {
            SourceDataConnection = srcConn;
            TargetDataConnection = tgtConn;
            // These names are recorded here and on the options path only; the source/target swap
            // does not update them.
            InitialSourceConnName = srcConn.Name;
            InitialTargetConnName = tgtConn.Name;
            // Must exist before ModifyComparisonOptionsToReflectSelObjectTypes runs, because that
            // method appends excluded object types to it.
            m_excludeObjects = new List<SchemaCompareObjectTypes>();
            Filters = filters;
            ObjectTypes = objectTypes;
            
            // Script caches keyed by difference or object. They are cleared whenever the
            // comparison result or its direction changes.
            m_ddlCache = new Dictionary<OracleScObjectDifference, string>();
            m_srcCreateCache = new Dictionary<IOracleScObject, string>();
            m_tgtCreateCache = new Dictionary<IOracleScObject, string>();

            // Create comparison options based on default options adjusted to reflect object selection

            m_comparisonOptions =
                (OracleScComparisonOptions)OracleScComparisonOptions.CurrentOptions.Clone();
            // Switches the cloned options' per-property Compare flags on or off to match the
            // object types chosen in ObjectTypes.
            ModifyComparisonOptionsToReflectSelObjectTypes(
                m_comparisonOptions.ObjectModelState);

            Schemas = schemas;
            // Generate new window caption & ID

            s_windowIndex++;
            // s_windowIndex is shared by all instances and only grows, so the third instance
            // created in the process gets the Id SchemaCompare3 and the resource caption followed
            // by 3.
            Id = "SchemaCompare" + s_windowIndex.ToString();
            Caption = OracleSVCRes.GetString(
                OracleRESStr.SchemaCompare) + s_windowIndex.ToString();

            // Hooked so that closing the window stops any running work and releases both
            // connections.
            VSGDocData.Closed += new EventHandler(VSGDocData_Closed);

            HelpKeywords = new string[] {
                "Oracle.ODT.VSDevTools.SchemaCompare.Results"
            };
        }

        #endregion

        #region Control stuff

        /// <summary>
        /// Reruns the whole comparison on a worker thread with the current connections and options.
        /// </summary>
        internal void RefreshDoc()
        {
            StartProcessingInNewThread();
        }

        /// <summary>
        /// Order matters here. Cancellation is requested first so the worker can stop early,
        /// EndInvoke then blocks until the worker returns, and only after that are the connections
        /// it uses closed.
        /// </summary>
        private void VSGDocData_Closed(object sender, EventArgs e)
        {
            if (State == OracleSchemaCompareState.Executing)
            {
                CancelOperation();
            }

            // This is skipped once the run has completed, because OnSCProcessCompletion calls
            // EndInvoke for a finished run.
            if (m_ar != null && m_d != null && !m_ar.IsCompleted)
            {
                m_d.EndInvoke(m_ar);
            }

            if (SourceDataConnection != null)
            {
                SourceDataConnection.Close(true, false, false);
            }

            if (TargetDataConnection != null)
            {
                TargetDataConnection.Close(true, false, false);
            }
        }

        /// <summary>
        /// Keeps the running call's handle and delegate so the Closed handler can wait on it.
        /// </summary>
        internal void SetAsyncResult(IAsyncResult ar, SchemaCompareProcessDelegate d)
        {
            m_d = d;
            m_ar = ar;
        }
       
        /// <summary>
        /// Set the flags to false for the objects which are unselected in "Filter by Object tyes" page.
        /// </summary>
        /// <param name="objEntityState"></param>
        private void ModifyComparisonOptionsToReflectSelObjectTypes(OracleScObjectEntityState objEntityState)
        {
             // flag becomes each property's Compare value. Every case assigns it, and any property
             // not named below is compared.
             bool flag = false;

            foreach (string typeName in objEntityState.Properties.Keys)
            {
                switch (typeName)
                {
                    case "Tables":
                        flag = ObjectTypes.ContainsKey(SchemaCompareObjectTypes.Tables);
                        break;
                    case "XML":
                    // XML and Relational stay compared when either tables or views are selected.
                    // With only Views selected flag is true, and with neither it is false.
                    case "Relational":
                        if (ObjectTypes.ContainsKey(SchemaCompareObjectTypes.Tables))
                        {
                            flag = true;
                        }
                        else
                        {
                            flag = ObjectTypes.ContainsKey(SchemaCompareObjectTypes.Views);
                        }
                        break;
                    case "Views":
                        flag = ObjectTypes.ContainsKey(SchemaCompareObjectTypes.Views);
                        break;
                    case "Procedures":
                        flag = ObjectTypes.ContainsKey(SchemaCompareObjectTypes.Procedures);
                        break;
                    case "Functions":
                        flag = ObjectTypes.ContainsKey(SchemaCompareObjectTypes.Functions);
                        break;
                    case "Packages":
                        flag = ObjectTypes.ContainsKey(SchemaCompareObjectTypes.Packages);
                        break;
                    case "Package Body":
                        flag = ObjectTypes.ContainsKey(SchemaCompareObjectTypes.Packages);
                        break;
                    case "Synonyms":
                        flag = ObjectTypes.ContainsKey(SchemaCompareObjectTypes.Synonyms);
                        break;
                    case "Sequences":
                        flag = ObjectTypes.ContainsKey(SchemaCompareObjectTypes.Sequences);
                        break;
                    // Users and roles are never compared, whatever the selection.
                    case "Users":
                    case "Roles":
                        flag = false;
                        break;
                    case "Database Links":
                        flag = ObjectTypes.ContainsKey(SchemaCompareObjectTypes.DatabaseLinks);
                        break;
                    case "Table Indexes":
                    case "Indexes":
                        flag = ObjectTypes.ContainsKey(SchemaCompareObjectTypes.TableIndexes);
                        break;
                    case "View Indexes":
                        flag = false;
                        break;
                    case "Cluster Indexes":
                        flag = false;
                        break;
                    case "Table Triggers":
                        flag = ObjectTypes.ContainsKey(SchemaCompareObjectTypes.TableTriggers);
                        break;
                    case "View Triggers":
                        flag = ObjectTypes.ContainsKey(SchemaCompareObjectTypes.ViewTriggers);
                        break;
                    case "Triggers":
                        // The generic Triggers property stays on if any of the four trigger kinds
                        // is selected; for example, selecting only Schema Triggers keeps it on.
                        flag = ObjectTypes.ContainsKey(SchemaCompareObjectTypes.ViewTriggers) ||
                                ObjectTypes.ContainsKey(SchemaCompareObjectTypes.TableTriggers) ||
                                ObjectTypes.ContainsKey(SchemaCompareObjectTypes.SchemaTriggers) ||
                                ObjectTypes.ContainsKey(SchemaCompareObjectTypes.DatabaseTriggers);
                        break;
                    case "Schema Triggers":
                        flag = ObjectTypes.ContainsKey(SchemaCompareObjectTypes.SchemaTriggers);
                        break;
                    case "Database Triggers":
                        flag = ObjectTypes.ContainsKey(SchemaCompareObjectTypes.DatabaseTriggers);
                        break;
                    case "Constraints":
                        flag = ObjectTypes.ContainsKey(SchemaCompareObjectTypes.TableConstraints);
                        // Compare follows the Table Constraints selection, while DynamicCompare
                        // follows the Tables selection on its own.
                        objEntityState.Properties[typeName].DynamicCompare = ObjectTypes.ContainsKey(SchemaCompareObjectTypes.Tables);

                        // Unselected constraints are also recorded in m_excludeObjects, which
                        // every script generation call in this class receives.
                        if (!flag)
                        {
                            m_excludeObjects.Add(SchemaCompareObjectTypes.TableConstraints);
                        }
                        break;
                    #region Set tablespace properties
                    case "Maximum Extents":
                    case "Maximum Transactions":
                    case "Minimum Extents":
                    case "Nested":
                    case "Next Extent":
                    case "Partitioned":
                    case "Percentage Free":
                    case "Percentage Increase":
                    case "Percentage Used":
                    case "Compress For":
                    case "Compression":
                    case "Freelists":
                    case "Freelist Groups":
                    case "Initial Extent":
                    case "Initial Transactions":
                    case "Logging":
                    case "Tablespace Name":
                        // These storage properties are always left out of the comparison, and the
                        // Storage category's Compare flag is switched off if it is on.
                        flag = false;
                        if (flag)
                        {
                            if (!objEntityState.Categories["Storage"].Compare)
                            {
                                objEntityState.Categories["Storage"].Compare = true;
                            }
                        }
                        else
                        {
                            if (objEntityState.Categories["Storage"].Compare)
                            {
                                objEntityState.Categories["Storage"].Compare = false;
                            }
                        }
                        break;
                    case "Read Only":
                        // Read Only is always compared, and it also switches on the Status
                        // category when the state has one.
                        flag = true;
                        if (flag && objEntityState.Categories.ContainsKey("Status"))
                        {
                            objEntityState.Categories["Status"].Compare = true;
                        }
                        break;
                    #endregion
                    #region Set compile flags properties
                    case "NLS Length Semantics":
                    case "Optimize Level":
                    case "Warnings":
                    case "CCFlags":
                    case "Code Type":
                    case "Debug":
                        // All six compiler settings follow the Compile Flags selection. When it is
                        // off, CompileFlags is added to m_excludeObjects only once: the Contains
                        // check prevents duplicates, since several keys and nested states reach
                        // this case.
                        flag = ObjectTypes.ContainsKey(SchemaCompareObjectTypes.CompileFlags);
                        if (!flag && !m_excludeObjects.Contains(SchemaCompareObjectTypes.CompileFlags))
                        {
                            m_excludeObjects.Add(SchemaCompareObjectTypes.CompileFlags);
                        }

                        // The Compiler category's Compare flag is set to match, so the whole
                        // category follows the selection.
                        if (flag)
                        {
                            if (!objEntityState.Categories["Compiler"].Compare)
                            {
                                objEntityState.Categories["Compiler"].Compare = true;
                            }
                        }
                        else
                        {
                            if (objEntityState.Categories["Compiler"].Compare)
                            {
                                objEntityState.Categories["Compiler"].Compare = false;
                            }
                        }
                        break;
                    case "PL/SQL Settings":
                        flag = ObjectTypes.ContainsKey(SchemaCompareObjectTypes.CompileFlags);
                        break;
                    #endregion
                    // Identity columns and the IOT, index and table storage property groups are
                    // never compared.
                    case "Identity Column":
                    case "Rel Table IOT Storage Properties":
                    case "XML Table IOT Storage Properties":
                    case "Rel Table IOT Ovf Storage Properties":
                    case "XML Table IOT Ovf Storage Properties":
                    case "Table Index Storage Properties":
                    case "XML Table Storage Properties":
                    case "Rel Table Storage Properties":
                        flag = false;
                        break;
                    default:
                        flag = true;
                        break;
                }
                 // Only the Compare flag of the current property is written. The Properties
                 // collection itself is not modified, so iterating its keys stays valid.
                 objEntityState.Properties[typeName].Compare = flag;
            }

            // Applies the same mapping to every nested object state and aggregate container state,
            // so the whole options tree follows the selection.
            foreach (OracleScObjectEntityState state in objEntityState.ObjectsComparisonState.Values)
            {
                ModifyComparisonOptionsToReflectSelObjectTypes(state);
            }

            foreach (OracleScObjectEntityState state in objEntityState.AggregateContainersComparisonState.Values)
            {
                ModifyComparisonOptionsToReflectSelObjectTypes(state);
            }
        }

        /// <summary>
        /// Applies a new selection from the options dialog. The old connections are closed and the
        /// caches emptied first; the dialog's connections, filters, object types and schemas then
        /// replace the current ones before a fresh comparison starts.
        /// </summary>
        internal void ProcessOptionsButtonClickEvent(OracleUIVSchemaCompare scDlg)
        {
            // Close connections and clean caches before re-processing

            SourceDataConnection.Close(true, false, false);
            TargetDataConnection.Close(true, false, false);
            m_ddlCache.Clear();
            m_srcCreateCache.Clear();
            m_tgtCreateCache.Clear();

            SourceDataConnection = scDlg.SelectedSrcUILConn;
            TargetDataConnection = scDlg.SelectedTgtUILConn;
            InitialSourceConnName = SourceDataConnection.Name;
            InitialTargetConnName = TargetDataConnection.Name;
            Filters = scDlg.GetSelectedFilters();
            ObjectTypes = scDlg.GetSelectedObjectTypes();

            // Create comparison options based on default options adjusted to reflect object selection

            m_comparisonOptions =
                   (OracleScComparisonOptions)OracleScComparisonOptions.CurrentOptions.Clone();
            // Exclusions from the previous selection must be cleared before the mapping runs
            // again, because it only adds entries.
            m_excludeObjects.Clear();
            ModifyComparisonOptionsToReflectSelObjectTypes(
                m_comparisonOptions.ObjectModelState);

            Schemas = scDlg.GetSelectedSchemas();
            
            StartProcessingInNewThread();
        }

        /// <summary>
        /// Swaps source and target. With no previous result a full background comparison starts.
        /// Otherwise the models held by Diff are compared again with their operands swapped, on
        /// this thread, and the tree is rebuilt; State is set to Ready in a finally block.
        /// </summary>
        internal void ProcessSourceToTargetButtonClickEvent()
        {
            // Reverse source/target connections.
            
            OracleUILConn tmpConn = SourceDataConnection;
            SourceDataConnection = TargetDataConnection;
            TargetDataConnection = tmpConn;

            if (Diff == null || HierarchyRoot == null)
            {
                StartProcessingInNewThread();
            }
            else
            {
                try
                {
                    Diff = m_modelProcessor.CompareModels(
                       Diff.RightOperand as OracleScObjectModel,
                       Diff.LeftOperand as OracleScObjectModel) as OracleScBaseDifference;

                    OracleScObjectDifferenceToTreeNodeTranslator translator =
                        new OracleScObjectDifferenceToTreeNodeTranslator(3u);
                    HierarchyRoot = translator.TranslateDifference(Diff);
                }
                finally
                {
                    State = OracleSchemaCompareState.Ready;
                }
            }

            // Clean update ddl generator

            m_usg = null;

            // The generator was built from the old direction's default schema names, and the
            // cached scripts were generated for the old direction, so both are discarded; the
            // generator is rebuilt on next use.
            m_srcCreateCache.Clear();
            m_tgtCreateCache.Clear();
            m_ddlCache.Clear();
        }

        /// <summary>
        /// Reverse left-right and missing objects
        /// </summary>
        /// <param name="diff"></param>
        private void RevereseDiffObject(IOracleScBaseDifference diff)
        {
            if (diff == null)
            {
                return;
            }

            IOracleScObject tmpObj = diff.LeftOperand;
            diff.LeftOperand = diff.RightOperand;
            diff.RightOperand = tmpObj;

            switch (diff.Type)
            {
                case OracleScDifferenceType.LeftOperandMissing:
                    diff.Type = OracleScDifferenceType.RightOperandMissing;
                    break;
                case OracleScDifferenceType.RightOperandMissing:
                    diff.Type = OracleScDifferenceType.LeftOperandMissing;
                    break;
            }

            if (diff.Children != null)
            {
                foreach (IOracleScBaseDifference child in diff.Children)
                {
                    RevereseDiffObject(child);
                }
            }
        }


        /// <summary>
        /// Drops the generator so the next script request uses the current connections. Then it
        /// runs GetDifferenceModel on a thread-pool thread through the delegate's BeginInvoke, with
        /// OnSCProcessCompletion as the callback.
        /// </summary>
        private void StartProcessingInNewThread()
        {
            // Clean UpdateScriptGenerator so we can recreate it with the latest scope

            m_usg = null;

            // Startthe process in a new thread

            SchemaCompareProcessDelegate d =
                new SchemaCompareProcessDelegate(this.GetDifferenceModel);
            IAsyncResult ar = d.BeginInvoke(
                SourceDataConnection, TargetDataConnection,
                new AsyncCallback(OnSCProcessCompletion),
                null);
            // The handle is stored so the Closed handler can wait for this run. State becomes
            // Executing only after BeginInvoke returns, and CancelOperation acts only in that
            // state.
            SetAsyncResult(ar, d);

            // Update display accordingly
            State = OracleSchemaCompareState.Executing;
        }

        /// <summary>
        /// Get sql script associated with the difference
        /// </summary>
        /// <param name="diffObj"></param>
        /// <returns></returns>
        internal string GetDifferenceDDL(OracleScObjectDifference diffObj, OracleScComparisonDirectionDisplay diffDirection)
        {
            // Returns an empty string while there is no tree. Otherwise the script for a
            // difference is generated on the first request and served from m_ddlCache after that.
            if (diffObj == null || HierarchyRoot == null)
            {
                return String.Empty;
            }

            String ret;
            // check cache first, if ddl not found for this difference object
            // call the ddl generation method and store the resulting ddl in the cache
            if (!m_ddlCache.ContainsKey(diffObj))
            {
                // Passes m_excludeObjects so that types deselected in the options are left out of
                // the script.
                ret = UpdateScriptGenerator.GenerateUpdateScript(diffObj, diffDirection, m_excludeObjects, false, false, false);
                m_ddlCache[diffObj] = ret;
            }
            else
            {
                ret = m_ddlCache[diffObj];
            }
            return ret;
        }


        /// <summary>
        /// Uses the same caching as GetDifferenceDDL, but isSrcObj picks a separate cache for
        /// source-side or target-side objects. Each side's create script is therefore generated at
        /// most once until the caches are cleared.
        /// </summary>
        internal string GetCreateDDL(IOracleScObject obj, Boolean isSrcObj)
        {
            if (obj == null || HierarchyRoot == null)
            {
                return String.Empty;
            }

            String ret;

            if (isSrcObj)
            {
                if (!m_srcCreateCache.ContainsKey(obj))
                {
                    m_srcCreateCache[obj] = UpdateScriptGenerator.GenerateCreateScript(obj, m_excludeObjects);
                }
                ret = m_srcCreateCache[obj];
            }
            else
            {
                if (!m_tgtCreateCache.ContainsKey(obj))
                {
                    m_tgtCreateCache[obj] = UpdateScriptGenerator.GenerateCreateScript(obj, m_excludeObjects);
                }
                ret = m_tgtCreateCache[obj];
            }

            return ret;
        }

       
        /// <summary>
        /// Generate a script that applies all modifications
        /// </summary>
        /// <param name="diffDirection"></param>
        /// <param name="sqls"></param>
        /// <returns></returns>
        internal string GenerateUpdateScript(OracleScComparisonDirectionDisplay diffDirection, List<KeyValuePair<IOracleScObject, string>> sqls)
        {
            // Builds one script for the whole Diff in the given direction, or returns an empty
            // string when there is no tree. The collections passed for unsupported, updated and
            // simple objects are created fresh for each call and not kept afterwards.
            if (HierarchyRoot == null)
            {
                return String.Empty;
            }

            try
            {
                Dictionary<String, SortedDictionary<String, OracleScNonSupportedGCSObjMsg>>
                    _hNonGseSupportedObjCaches
                        = new Dictionary<String, SortedDictionary<String, OracleScNonSupportedGCSObjMsg>>();
                Dictionary<String, SortedDictionary<String, OracleScNonSupportedGCSObjMsg>>
                    _hNonGseUpdatedObjCaches
                        = new Dictionary<String, SortedDictionary<String, OracleScNonSupportedGCSObjMsg>>();

                Dictionary<OracleScObjectType, List<String>> _simpleObjects = new Dictionary<OracleScObjectType, List<String>>();

                String res = UpdateScriptGenerator.GenerateComprehensiveUpdateScript(
                    Diff, diffDirection, SourceDataConnection, TargetDataConnection,
                    m_excludeObjects, sqls, String.Empty, String.Empty,
                    _hNonGseUpdatedObjCaches, _hNonGseSupportedObjCaches,
                    _simpleObjects, false);

                return res;
            }
            catch (UserCancelProcessingException)
            {
                // A user cancellation ends with an empty script after the generator's cancellation
                // request is reset, so the next generation does not stop straight away.
                UpdateScriptGenerator.ResetCancelComprehensivescriptGeneration();
                return String.Empty;
            }
        }

        /// <summary>
        /// Asks the generator, creating it first if needed, to stop a running comprehensive
        /// generation; GenerateUpdateScript returns an empty string if that run ends with
        /// UserCancelProcessingException.
        /// </summary>
        internal void CancelScriptGenerationForAddToDbProjectOperation()
        {
            UpdateScriptGenerator.CancelComprehensivescriptGeneration();
        }

        #endregion

        #region Processing/09i Schema Compare APIs

        /// <summary>
        /// Schema Compare process delegate.
        /// </summary>
        /// <param name="srcConn"></param>
        /// <param name="tgtConn"></param>
        /// <returns></returns>
        internal delegate TreeNode SchemaCompareProcessDelegate(
            OracleUILConn srcConn, OracleUILConn tgtConn);

        /// <summary>
        /// Invokes the Schema Compare server methods to get the difference model and displays in the 
        /// result browser
        /// </summary>
        /// <param name="srcConn"></param>
        /// <param name="tgtConn"></param>
        /// <returns></returns>
        private TreeNode GetDifferenceModel(OracleUILConn srcConn, OracleUILConn tgtConn)
        {
            // Runs on the worker thread started by StartProcessingInNewThread. The tree and caches
            // are emptied first so no script getter serves results from the previous run. The new
            // tree is returned rather than stored, and OnSCProcessCompletion assigns it to
            // HierarchyRoot.
            TreeNode root = null;
            DbConnection srcDotNetConn = srcConn.MeltalinConn;
            DbConnection tgtDotNetConn = tgtConn.MeltalinConn;

            HierarchyRoot = null;

            m_ddlCache.Clear();
            m_srcCreateCache.Clear();
            m_tgtCreateCache.Clear();
            
            // If either connection has no underlying DbConnection, nothing is compared and null is
            // returned.
            if (srcDotNetConn != null && tgtDotNetConn != null)
            {
                try
                {
                    // A new processor is created for each run and kept in m_modelProcessor, where
                    // CancelOperation and the source/target swap can reach it.
                    m_modelProcessor = new OracleScDbModelsProcessor(
                        srcDotNetConn, String.Empty,
                        tgtDotNetConn, String.Empty);
                    // Uses the options adjusted to the object type selection rather than the
                    // global defaults.
                    m_modelProcessor.ProcessingContext.ComparisonOptions =
                        m_comparisonOptions;

                    #region //Invoking Schema Compare server methods
                    Diff = m_modelProcessor.Process() as OracleScBaseDifference;
                    // The connections are stored again only after Process returns without
                    // throwing.
                    SourceDataConnection = srcConn;
                    TargetDataConnection = tgtConn;
                    #endregion

                    #region //Building the difference model and populating the tree-view
                    OracleScObjectDifferenceToTreeNodeTranslator translator =
                        new OracleScObjectDifferenceToTreeNodeTranslator(3u);

                    root = translator.TranslateDifference(Diff);


                    #endregion
                }
                catch (Exception e)
                {
                    // A user cancellation is swallowed and leaves root null. Any other error is
                    // shown in a message box and rethrown, so EndInvoke in OnSCProcessCompletion
                    // throws and the tree becomes null.
                    if (e is UserCancelProcessingException)
                    {
                        // deliberately empty: swallow user cancellations
                    }
                    else
                    {
                        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.OracleSchemaCompare), e.Message, MessageBoxIcon.Error, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
                        throw e;
                    }
                }
                finally
                {
                    // Clears the cancellation request whether the run succeeded or failed, so
                    // cancelling this run does not stop the next one.
                    m_modelProcessor.ClearCancellationRequest();
                }
            }

            return root;
        }

        /// <summary>
        /// Done method that is called on completion of the comparison process  
        /// </summary>
        /// <param name="ar"></param>
        private void OnSCProcessCompletion(IAsyncResult ar)
        {
            // Called on the worker thread when GetDifferenceModel ends. The AsyncResult cast
            // recovers the delegate so EndInvoke can collect the tree or the exception, and any
            // exception leaves HierarchyRoot null.
            using (new MethodTracer("OracleUIVScResultsDocView.OnSCProcessCompletion"))
            {
                AsyncResult asyncResult = (AsyncResult)ar;
                SchemaCompareProcessDelegate del = (SchemaCompareProcessDelegate)asyncResult.AsyncDelegate;
                try
                {
                    HierarchyRoot = del.EndInvoke(ar);
                }
                catch
                {
                    HierarchyRoot = null;
                }
                finally
                {
                    // Subscribers are notified before State changes, so they receive the tree
                    // while State is still Executing or Cancelling; Ready is set last.
                    if (ScProcessCompletion != null)
                    {
                        ScProcessCompletion(HierarchyRoot);
                    }
    
                    State = OracleSchemaCompareState.Ready;
                }
            }
        }

       /// <summary>
       /// Cancels the running operation if any
       /// </summary>
        internal void CancelOperation()
        {
            // Only a running comparison can be cancelled. State moves to Cancelling, the processor
            // is asked to stop if it exists yet, and the tree is cleared; the worker's completion
            // callback later sets State to Ready.
            if (State == OracleSchemaCompareState.Executing)
            {
                State = OracleSchemaCompareState.Cancelling;
                if (m_modelProcessor != null)
                {
                    m_modelProcessor.RequestCancellation();
                }
                HierarchyRoot = null;
            }
        }

         #endregion

        #region Instance methods

        /// <summary>
        /// Always false, and assignments are ignored, so the results window never counts as having
        /// unsaved changes.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                return false;
            }

            set
            {
                // Nothing doing
            }
        }

        #endregion

        #region Private/protected stuff

        /// <summary>
        /// Per-document copy of the options, adjusted to the object type selection and given to
        /// each new model processor.
        /// </summary>
        private OracleScComparisonOptions m_comparisonOptions;

        /// <summary>
        /// Backing field for State; only the State setter writes it, so each change raises
        /// StateChanged.
        /// </summary>
        private OracleSchemaCompareState m_state;

        /// <summary>
        /// Processor of the latest run; null until the first comparison creates one.
        /// </summary>
        private OracleScDbModelsProcessor m_modelProcessor;

        /// <summary>
        /// Update scripts by difference, filled by GetDifferenceDDL.
        /// </summary>
        private Dictionary<OracleScObjectDifference, String> m_ddlCache;

        /// <summary>
        /// Create scripts for source-side objects, filled by GetCreateDDL.
        /// </summary>
        private Dictionary<IOracleScObject, String> m_srcCreateCache;

        /// <summary>
        /// Create scripts for target-side objects, filled by GetCreateDDL.
        /// </summary>
        private Dictionary<IOracleScObject, String> m_tgtCreateCache;

        #endregion

        //variable to keep track of the number of the SchemaCompare windows created.
        private static int s_windowIndex = 0;

        /// <summary>
        /// Handle and delegate of the latest background run, which the Closed handler reads in
        /// order to wait for it.
        /// </summary>
        private IAsyncResult m_ar = null;

        private SchemaCompareProcessDelegate m_d = null;

        /// <summary>
        /// Backing field for UpdateScriptGenerator; null means the generator is rebuilt on next
        /// access.
        /// </summary>
        private OracleScUpdateScriptGenerator m_usg = null;

        // Objects types to exclude when comparing
        private List<SchemaCompareObjectTypes> m_excludeObjects = null;

        /// <summary>
        /// Selected object types, replaced from the dialog on the options path and read by the
        /// options mapping.
        /// </summary>
        internal Dictionary<SchemaCompareObjectTypes, String> ObjectTypes
        {
            get;
            private set;
        }

        internal Hashtable Schemas
        {
            get;
            private set;
        }

        /// <summary>
        /// Connection names as chosen when the selection was made.
        /// </summary>
        internal String InitialSourceConnName
        {
            get;
            private set;
        }

        internal String InitialTargetConnName
        {
            get;
            private set;
        }
    }
}
