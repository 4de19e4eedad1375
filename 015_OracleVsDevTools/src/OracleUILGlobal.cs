/*
 * Holds the package's UI-layer state in static members and wires its menu commands to handlers.
 * Initialize must run first: it stores the package, builds the command target, registers the
 * handlers for schema compare, application debugging, external debugging start and stop, SQL*Plus
 * scripts and the SQL parameter dialog, and creates the context stack. The handlers log entry and
 * exit to the activity log, lazily create shared objects such as the OracleUILOE instance, the
 * output pane and the trace window, and turn failures into log entries and, in most handlers,
 * message boxes. Open documents are tracked by id in a sorted list that the add, remove and
 * id-change events keep current, and DisableCommands sets the debugging commands' visibility from
 * the debug host's mode. OracleUILContext holds the prompt flag and message box title that the
 * push and pop methods snapshot, and OracleUILDBLinkNode is a leaf explorer node for a database
 * link.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Data.Services;
using System.Net;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Core;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Static holder, so every member is shared process-wide and most members assume Initialize has
    /// already run; before that the command target, the document list and the context stacks are
    /// null and calls on them throw NullReferenceException.
    /// </summary>
    internal static class OracleUILGlobal
    {
        //VS Oracle Garaged Package
        internal static OracleVSGPkg VSGPkg;

        //VS global object (see UIV* classes)
        internal static OracleUIVGlobal UIVGlobal;

        //VS command target
        internal static OracleVSGCmdTarget CmdTarget;

        //PL/SQL debug
        internal static string PlSQLDbgHostIPAddress;
        internal static string PLSQLDbgStartingPortNumber;
        internal static string PLSQLDbgEndingPortNumber;

        ///////////////////////////////////////////////////////////////////////////////
        /// UIL global data and methods
        ///////////////////////////////////////////////////////////////////////////////
        //private
        private static OracleUILOE m_uilOE;

        //UIL Context
        private static Stack m_savedContextStack;
        /// <summary>
        /// Single long-lived instance handed out by UILContext; PopUILContext copies saved values
        /// into this object instead of replacing it, so references callers took earlier stay valid.
        /// </summary>
        private static OracleUILContext m_context; //current context

        //determine the state of the app debugging command item initially
        private static bool m_initialValueAppdebugOn = false;

        //output window pane
        private static OracleVSGOutputWindowPane m_vsgOutputWindowPane;

        //AppDebug Command
        private static OracleUILRunSqlplusDialog m_uilRunSqlplusDialog = null;

        //OracleUILGlobal doc data management
        private static SortedList m_uilDocDatas;

        //doc added/removed events
        internal static event OracleUILDocDataEventHandler DocAdded;
        internal static event OracleUILDocDataEventHandler DocRemoved;

        //PL/SQL Compile Parameters
        private static OracleUILPLSQLParameters m_plsqlCompileParameters;
        private static OracleUILPLSQLParameters m_plsqlCompileDebugParameters;

        //ORA_DEBUG_JDWP environment variable for PL/SQL Debugging
        private static string ORA_DEBUG_JDWP = "ORA_DEBUG_JDWP";
        /// <summary>
        /// Holds earlier values of the debug environment variable so that SetOraDebugEnv and
        /// RestoreOraDebugEnv calls can nest.
        /// </summary>
        private static Stack m_stkOraDebugEnv;

        //method
        internal static void Initialize(OracleVSGPkg vsgPkg)
        {
            // Stays false if any step below throws, so the assert in the finally block reports a
            // failed initialization while the exception still propagates to the caller.
            bool bSucceeded = false;

            try
            {
                //VS Oracle Garaged Package
                VSGPkg = vsgPkg;

                //VS global object (see UIV* classes)
                UIVGlobal = new OracleUIVGlobal();

                //OracleUILGlobal doc data collections
                m_stkOraDebugEnv = new Stack();
                m_uilDocDatas = new SortedList();

                //VS command target
                CmdTarget = new OracleVSGCmdTarget();
                // BeginUpdate is paired with EndUpdate in the inner finally, so the target leaves
                // update mode even when creating or wiring a command throws.
                CmdTarget.BeginUpdate();

                try
                {
                    OracleVSGCmd cmd;

                    //Schema Compare command
                    cmd = CmdTarget.CreateCmd(
                        OracleRESSat.guidCmdSet,
                        139u);
                    cmd.Execed += new OracleVSGCmdExecHandler(OnCmdToolsMenuSchemaCompare);
                    // The schema compare command is enabled at registration; the two application
                    // debugging commands keep whatever state CreateCmd gives them until
                    // DisableCommands sets it.
                    cmd.Enabled = true;

                    //Start Application Debugging command
                    cmd = CmdTarget.CreateCmd(
                        OracleRESSat.guidCmdSet,
                        63u);
                    cmd.Execed += new OracleVSGCmdExecHandler(OnCmdAppDebug);

                    //Start Application Debugging Ext command
                    cmd = CmdTarget.CreateCmd(
                        OracleRESSat.guidCmdSet,
                        64u);
                    cmd.Execed += new OracleVSGCmdExecHandler(OnCmdAppDebugExt);

                    //Stop Application Debugging Ext command
                    cmd = CmdTarget.CreateCmd(
                        OracleRESSat.guidCmdSet,
                        65u);
                    // The stop command starts hidden and disabled; DisableCommands shows and
                    // enables it only while the debug mode is ExternalApplication.
                    cmd.Hidden = true;
                    cmd.Enabled = false;
                    cmd.Execed += new OracleVSGCmdExecHandler(OnCmdStopAppDebugExt);

                    //Start SQLPLUS command
                    cmd = CmdTarget.CreateCmd(
                        OracleRESSat.guidCmdSet,
                        71u);
                    cmd.Execed += new OracleVSGCmdExecHandler(OnCmdRunSqlplusScript);

                    //internal command to start debugger for Application Debugging
                    cmd = CmdTarget.CreateCmd(
                        OracleRESSat.guidCmdSet,
                        90u);
                    cmd.Execed += new OracleVSGCmdExecHandler(OnCmdAppDebugCmd);
                    // This command stays hidden from menus but enabled, so it can still be
                    // executed through the command target to start the debugger for application
                    // debugging.
                    cmd.Hidden = true;
                    cmd.Enabled = true;

                    //internal command to launch SQL Parameter Input Dialog
                    cmd = CmdTarget.CreateCmd(
                        OracleRESSat.guidCmdSet,
                        91u);
                    cmd.Execed += new OracleVSGCmdExecHandler(OnCmdSQLParamInputDlgCmd);
                    cmd.Hidden = false;
                    cmd.Enabled = true;
                }
                finally
                {
                    CmdTarget.EndUpdate();
                }

                //UIL officer on duty
                //can be null during standalone debugging
                m_uilOE = null;

                //the saved contexts
                m_savedContextStack = new Stack();

                //the current context
                m_context = new OracleUILContext();
                // A new context starts with CanPrompt false, so it is switched on here; pushes and
                // pops made later restore it from the saved copies.
                m_context.CanPrompt = true;

                bSucceeded = true;
            }
            finally
            {
                OracleSVCDbg.Assert(bSucceeded);
            }
        }

        public static void OnCmdToolsMenuSchemaCompare(object source, OracleVSGCmdExecArgs args)
        {
            // An empty string is passed as the argument, so the schema compare tool opens with no
            // preset value.
            Oracle.VsDevTools.SchemaCompare.UserInterface.OracleUIVSchemaCompare.LaunchSchemaCompare(string.Empty);
        }

        internal static OracleUILOE UILOE
        {
            get { return m_uilOE; }
        }

        //OracleVSGOutputWindowPane
        internal static OracleVSGOutputWindowPane VSGOutputWindowPane
        {
            get
            {
                if (m_vsgOutputWindowPane == null)
                {
                    // Created on first read; CreateOE also assigns a fresh pane, replacing any
                    // pane this getter made earlier.
                    m_vsgOutputWindowPane = new OracleVSGOutputWindowPane(VSGPkg);
                }
                return m_vsgOutputWindowPane;
            }
        }

        //OracleUILRunSqlplusDialog
        internal static OracleUILRunSqlplusDialog UILRunSqlplusDialog
        {
            // Null until the Run SQL*Plus Script command has run once; OnCmdRunSqlplusScript then
            // creates the dialog and keeps it for reuse.
            get { return m_uilRunSqlplusDialog; }
        }

        //plsql parameters
        internal static OracleUILPLSQLParameters PLSQLCompileParameters
        {
            get
            {
                // Cached on first read, so the registry is read once per process and later
                // registry changes do not reach this instance.
                if (m_plsqlCompileParameters == null)
                {
                    m_plsqlCompileParameters = new OracleUILPLSQLParameters();

                    // The debug flag is set before ReadValuesFromRegistry runs, which is what
                    // separates this normal-compile instance from the debug instance below.
                    m_plsqlCompileParameters.CompilerFlags.Debug = false;
                    m_plsqlCompileParameters.ReadValuesFromRegistry();
                }
                return m_plsqlCompileParameters;
            }
        }
        //plsql debug parameters
        internal static OracleUILPLSQLParameters PLSQLCompileDebugParameters
        {
            get
            {
                if (m_plsqlCompileDebugParameters == null)
                {
                    // Kept apart from the normal compile parameters so each holds its own flags;
                    // this one is created with the debug compiler flag set to true before the
                    // registry values are read.
                    m_plsqlCompileDebugParameters = new OracleUILPLSQLParameters();

                    m_plsqlCompileDebugParameters.CompilerFlags.Debug = true;
                    m_plsqlCompileDebugParameters.ReadValuesFromRegistry();
                }
                return m_plsqlCompileDebugParameters;
            }
        }

        #region -- new oracle trace window ...--
        internal static OracleUIVTraceWindow TraceWindow
        {
            get
            {
                // Returns null while the package has no service provider; this check sits outside
                // the try, so a null VSGPkg throws to the caller here.
                if (OracleUILGlobal.VSGPkg.ServiceProvider == null)
                {
                    return null;
                }

                OracleUIVTraceWindow uivTraceWindow = null;
                try
                {
                    // Looks the trace window document up in the shared document list by its id, so
                    // a window already open is reused rather than duplicated.
                    OracleUILTraceWindow uilTraceWindow = GetDoc(OracleUILTraceWindow.GetId()) as OracleUILTraceWindow;
                    if (uilTraceWindow == null)
                    {
                        uilTraceWindow = new OracleUILTraceWindow();
                        // A newly built document is refreshed before its views are queried; if it
                        // has no view yet, one is built below.
                        uilTraceWindow.Refresh(true);
                    }

                    IList views = uilTraceWindow.GetDocViews(typeof(OracleUIVTraceWindow));
                    if (views.Count > 0)
                    {
                        // Only the first view of the requested type is used, even when several
                        // exist.
                        uivTraceWindow = views[0] as OracleUIVTraceWindow;
                    }

                    if (uivTraceWindow == null)
                    {
                        uivTraceWindow = new OracleUIVTraceWindow(uilTraceWindow);
                    }
                }
                catch (Exception ex)
                {
                    // Failures are logged and swallowed, so callers get null, or a view found
                    // before the failure, instead of an exception and must check the result.
                    OracleSVCDbg.WriteLine(ex);
                    WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        "OracleUILGlobal.TraceWindow", "Exception when getting Oracle Trace Window", 0, ex);
                }
                return uivTraceWindow;
            }
        }
        #endregion

        //Create PLSQL Compiler
        //Used for PLSQL Compiler, PLSQL Debugging, Database Schema Object creation and drop,
        //Package Body recompile after login
        internal static void CreateOE()
        {
            // Passes true, the case that needs no temporary solution file; only the first CreateOE
            // call decides the flag, because later calls do nothing once the instance exists.
            CreateOE(true);
        }
        //noTempSolution to be used when set true when creating temp solution file is not necessary
        //SQL executor does not need temp solution file
        internal static void CreateOE(bool noTempSolution)
        {
            if (m_uilOE == null)
            {
                // Built once; later calls keep this instance whatever argument they pass.
                m_uilOE = new OracleUILOE(noTempSolution);

                try
                {
                    // The output pane is replaced whenever the OracleUILOE instance is first
                    // built; a failure here is written to the debug trace and the new OracleUILOE
                    // instance is kept.
                    m_vsgOutputWindowPane = new OracleVSGOutputWindowPane(VSGPkg);
                }
                catch (Exception e)
                {
                    OracleSVCDbg.WriteLine(e);
                }
            }
        }

        //get the current context
        internal static OracleUILContext UILContext
        {
            get { return m_context; }
        }

        //save and restore the current context
        internal static void PushUILContext()
        {
            // A clone is pushed, so later changes to the current context do not change the saved
            // snapshot.
            m_savedContextStack.Push(m_context.Clone());
        }
        internal static void PopUILContext()
        {
            if (m_savedContextStack.Count == 0)
            {
                // An unmatched pop asserts and leaves the current context unchanged instead of
                // throwing from Stack.Pop on an empty stack.
                OracleSVCDbg.Assert(false);
                return;
            }
            OracleUILContext savedContext = (OracleUILContext)m_savedContextStack.Pop();
            //restore message box title and potentially others...
            m_context.MessageBoxTitle = savedContext.MessageBoxTitle;
            // Only the title and the prompt flag are copied back, the two fields OracleUILContext
            // holds.
            m_context.CanPrompt = savedContext.CanPrompt;
        }

        //methods
        internal static void DisableCommands()
        {
            //App Debugging
            OracleVSGCmd cmdDebugging =
                CmdTarget.GetCmd(OracleRESSat.guidCmdSet,
                                  63u);

            //Ext App Debugging
            OracleVSGCmd cmdDebuggingStop =
                CmdTarget.GetCmd(OracleRESSat.guidCmdSet,
                                  65u);
            // These defaults are set before the switch; every listed mode sets them again, and a
            // mode the switch does not list keeps the application debugging command as it was.
            cmdDebuggingStop.Hidden = true;
            cmdDebuggingStop.Enabled = false;

            OracleVSGCmd cmdDebuggingExt =
                CmdTarget.GetCmd(OracleRESSat.guidCmdSet,
                                  64u);
            cmdDebuggingExt.Hidden = false;
            cmdDebuggingExt.Enabled = true;

            // The debug host's current mode alone picks one of the branches below; for example,
            // ExternalApplication hides the external start command and shows and enables the stop
            // command.
            OracleVSGDebugMode mode = VSGPkg.VSGDebugHost.DebugProgramInfo.DebugMode;
            switch (mode)
            {
                case OracleVSGDebugMode.Direct:
                case OracleVSGDebugMode.Direct_RunDebug:
                    //Mode: Direct
                    cmdDebugging.On = false;
                    cmdDebugging.Hidden = false;
                    cmdDebugging.Enabled = false;

                    cmdDebuggingExt.Hidden = false;
                    cmdDebuggingExt.Enabled = false;

                    cmdDebuggingStop.Hidden = true;
                    cmdDebuggingStop.Enabled = false;
                    break;

                case OracleVSGDebugMode.Application:
                    //Mode: Application
                    cmdDebugging.On = true;
                    cmdDebugging.Hidden = false;
                    cmdDebugging.Enabled = false;

                    cmdDebuggingExt.Hidden = false;
                    cmdDebuggingExt.Enabled = false;

                    cmdDebuggingStop.Hidden = true;
                    cmdDebuggingStop.Enabled = false;
                    break;

                case OracleVSGDebugMode.ExternalApplication:
                    //Mode: External Application
                    cmdDebugging.On = false;
                    cmdDebugging.Hidden = false;
                    cmdDebugging.Enabled = false;

                    cmdDebuggingExt.Hidden = true;
                    cmdDebuggingExt.Enabled = false;

                    cmdDebuggingStop.Hidden = false;
                    cmdDebuggingStop.Enabled = true;
                    break;

                case OracleVSGDebugMode.None:
                    // With no session running, the checked state goes back to the value
                    // OnCmdAppDebug last recorded and both start commands become usable again.
                    cmdDebugging.On = m_initialValueAppdebugOn;
                    cmdDebugging.Hidden = false;
                    cmdDebugging.Enabled = true;

                    cmdDebuggingExt.Hidden = false;
                    cmdDebuggingExt.Enabled = true;

                    cmdDebuggingStop.Hidden = true;
                    cmdDebuggingStop.Enabled = false;
                    break;
            }
        }

        //get all of the database connections
        internal static void GetConnectionNames(bool bOnlySysdbaConns, out string[] connArray)
        {
			// Searches every provider type; use the overload below to restrict the search to one
			// provider type.
			OracleProviderInterfaceUtilities.GetConnectionNamesFromSE(bOnlySysdbaConns, OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType.OracleAllProviders, out connArray);
        }
        internal static void GetConnectionNames(bool bOnlySysdbaConns, OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType providerType, out string[] connArray)
        {
            OracleProviderInterfaceUtilities.GetConnectionNamesFromSE(bOnlySysdbaConns, providerType, out connArray);
        }

        //get a connection given its name
        internal static OracleUILConn GetConnection(string connName)
        {
            return OracleProviderInterfaceUtilities.GetPackageConnectionByName(connName);
        }

        //get the entire connection SortedList
        internal static SortedList GetConnections()
        {
            return null;
        }

        //get a doc
        internal static OracleUILDocDataBase GetDoc(string id)
        {
            // An absent id gives null; a present id always has a non-empty list, because RemDoc
            // drops the key when its list empties.
            ArrayList docs = (ArrayList)m_uilDocDatas[id];
            if (docs == null)
            {
                return null;
            }
            return (OracleUILDocDataBase)docs[0];
        }

        //get all docs
        internal static ArrayList GetAllDocs()
        {
            ArrayList docs = new ArrayList();
            foreach (ArrayList ds in m_uilDocDatas.Values)
            {
                // Flattens the per-id lists in the sorted list's key order, so documents sharing
                // an id stay adjacent in the order they were added.
                docs.AddRange(ds);
            }
            return docs;
        }

        //add a doc
        private static void AddDoc(OracleUILDocDataBase doc)
        {
            ArrayList docs = (ArrayList)m_uilDocDatas[doc.Id];
            if (docs == null)
            {
                docs = new ArrayList();
                m_uilDocDatas[doc.Id] = docs;
            }
            // No duplicate check, so adding the same document twice lists it twice and needs two
            // removals.
            docs.Add(doc);
        }

        //remove a doc
        private static void RemDoc(OracleUILDocDataBase doc)
        {
            RemDoc(doc, doc.Id);
        }
        private static void RemDoc(OracleUILDocDataBase doc, string id)
        {
            ArrayList docs = (ArrayList)m_uilDocDatas[id];
            if (docs == null)
            {
                return;
            }
            // ArrayList.Remove drops just the first matching entry and does nothing when the
            // document is not in the list.
            docs.Remove(doc);
            if (docs.Count == 0)
            {
                // The key is removed once its list is empty so that GetDoc can rely on a non-null
                // list holding at least one document.
                m_uilDocDatas.Remove(id);
            }
        }

        //on doc added
        internal static void OnDocAdded(OracleUILDocDataBase doc)
        {
            AddDoc(doc);
            // Subscribing here lets an id change move the document to its new key in the list.
            doc.PropsChanged += new OracleUILDocDataPropsChangedEventHandler(OnDocPropsChanged);

            if (DocAdded != null)
            {
                // The sender is the UILOE property, which is null until CreateOE has run, so
                // handlers must not depend on it.
                DocAdded(UILOE, new OracleUILDocDataEventArgs(doc));
            }
        }

        //on prop changed
        private static void OnDocPropsChanged(object source, OracleUILDocDataPropsChangedEventArgs args)
        {
            if (args.PropsChanged.Contains(OracleUILDocDataProp.Id))
            {
                // The value stored under the Id change is used as the key to remove from, so it
                // must be the previous id, while AddDoc files the document under its current Id;
                // for example, renaming X to Y removes the document from list X and adds it to
                // list Y.
                RemDoc(args.DocData, (string)args.PropsChanged[OracleUILDocDataProp.Id]);
                AddDoc(args.DocData);
            }
        }

        //on doc removed
        internal static void OnDocRemoved(OracleUILDocDataBase doc)
        {
            // A new delegate with the same target method compares equal to the one added in
            // OnDocAdded, so this removes that subscription.
            doc.PropsChanged -= new OracleUILDocDataPropsChangedEventHandler(OnDocPropsChanged);

            RemDoc(doc);

            if (DocRemoved != null)
            {
                DocRemoved(UILOE, new OracleUILDocDataEventArgs(doc));
            }
        }


        //check if any connections has been selected to be the main passport account for debugging
        private static void CheckIfConnectionsSelected()
        {
            // Retrieve the port range and host interface configured from the PL/SQL Debugging Tools section of Oracle Tools options page.
            // If the PL/SQL Debugging Tools | Main Passport Connection subsection is empty, it will be populated with any connections
            // using a machine/service name and specified to provider (25/6/2007).               
            IPAddress pLSQLDbgIPAddress;
            ushort sPLSQLDbgStartingPortNumber, sPLSQLDbgEndingPortNumber;
            // The ports and address come back through out parameters but only the returned
            // connection map is used here; its values are read as int debug orders.
            IDictionary plsqlDebugConnectionList = OracleSVCCfg.ReadPLSQLDebuggingToolsOptionsValues(
                out sPLSQLDbgStartingPortNumber, out sPLSQLDbgEndingPortNumber, out pLSQLDbgIPAddress);

            // Check if any connection has order. if not show a dialog to notify the user.
            bool hasOrder = false;
            int count = 0;
            string ocShortName = string.Empty;
            foreach (DictionaryEntry entry in plsqlDebugConnectionList)
            {
                count++;

                // The first key is kept so that a lone connection can be given an order without
                // asking the user.
                if (count == 1)
                {
                    ocShortName = entry.Key as string;
                }

                // Any positive order means a connection is already chosen, and the loop stops
                // early; when none is found count ends as the total number of entries.
                if ((int)entry.Value > 0)
                {
                    hasOrder = true;
                    break;
                }
            }

            if (!hasOrder)
            {
                if (count == 1)
                {
                    // With exactly one entry and no order, that entry gets order 1, since count
                    // equals 1; for example, a single connection at order 0 becomes order 1.
                    OracleProviderInterfaceUtilities.SetExplorerOracleConnectionDebugOrder(ocShortName, count);
                    return;
                }

                // Reached with zero entries or with several unordered ones; it only warns, and
                // callers go on to start debugging afterwards.
                VSGPkg.ShowMessageBox(
                    OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                    OracleSVCRes.GetString(OracleRESStr.MsgPLSQLDebugNoConnectionSelected),
                    0,
                    OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok,
                    OracleVSGMsgBoxIcon.Warning);
            }
        }

        //on cmdOPLToolMenuAppDebug Exec
        private static void OnCmdAppDebug(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                "OracleUILGlobal.OnCmdAppDebug", "Begin enabling/disabling Oracle Application Debugging command in VS Tools menu", 0, null);

            try
            {
                // Ensures the shared OracleUILOE instance and output pane exist before the debug
                // host is used.
                CreateOE();

                OracleVSGDebugHost dbgHost = VSGPkg.VSGDebugHost;

                // The command toggles: if the host has application debugging on it is turned off,
                // otherwise the connection check runs and debugging is turned on.
                if (dbgHost.AppDbgEnabled)
                {
                    dbgHost.DisableApplicationDebugging(true);
                }
                else
                {
                    // Check if any connections has been selected to be the main passport account for debugging
                    CheckIfConnectionsSelected();

                    dbgHost.EnableApplicationDebugging();
                }
                // The checked state is read back from the host instead of assumed, so it matches
                // what the host ended up doing; on an exception it is left unchanged.
                args.Cmd.On = dbgHost.AppDbgEnabled;

                // Remembered so DisableCommands can restore the checked state when the debug mode
                // returns to None.
                m_initialValueAppdebugOn = args.Cmd.On;
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
               "OracleUILGlobal.OnCmdAppDebug", "Exception when enabling/disabling Oracle Application Debugging command in VS Tools menu", 0, ex);

                VSGPkg.ShowMessageBox
                         ("Oracle Developer Tools",
                          ex.Message,
                          0,
                          OracleVSGMsgBoxBtns.Ok,
                          OracleVSGMsgBoxBtn.Ok,
                          OracleVSGMsgBoxIcon.Critical);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                   "OracleUILGlobal.OnCmdAppDebug", "End enabling/disabling Oracle Application Debugging command in VS Tools menu", 0, null);
            }
        }

        //on cmdStartAppDebug Exec
        private static void OnCmdAppDebugCmd(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                "OracleUILGlobal.OnCmdAppDebugCmd", "Begin starting PL/SQL debugger for Application Debugging", 0, null);
            try
            {
                // Run through a hidden command, see the registration in Initialize.
                VSGPkg.VSGDebugHost.StartDebuggerForAppDbg();
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILGlobal.OnCmdAppDebugCmd", "Exception when starting PL/SQL debugger for Application Debugging", 0, ex);

                VSGPkg.ShowMessageBox
                         (OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
                          ex.Message,
                          0,
                          OracleVSGMsgBoxBtns.Ok,
                          OracleVSGMsgBoxBtn.Ok,
                          OracleVSGMsgBoxIcon.Critical);
            }
            finally
            {
                // Runs in finally so the command states match the host's mode whether or not the
                // debugger started.
                DisableCommands();
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleUILGlobal.OnCmdAppDebugCmd",
                    "End starting PL/SQL debugger for Application Debugging", 0, null);
            }
        }

        //on cmdSQLParamInputDlgCmd Exec
        private static void OnCmdSQLParamInputDlgCmd(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleUILGlobal.OnCmdSQLParamInputDlgCmd",
                "Begin Launching SQL Parameter Input Dialog", 0, null);

            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, "OracleUILGlobal.OnCmdSQLParamInputDlgCmd",
                    string.Format("Launching SQL Parameter Input Dialog for Oracle Database Project: {0}", VSGPkg.DBProjectServices.GetDBProjectName()), 0, null);

                OracleUILSQLParamInput uilSQLParamInput = new OracleUILSQLParamInput();
                // The prompt comes from the database project services and the value the dialog
                // returns is handed back to them as an IntPtr.
                IntPtr paramValue = uilSQLParamInput.GetSQLInputParamValue(VSGPkg.DBProjectServices.GetSQLInputParamPrompt());
                VSGPkg.DBProjectServices.SetSQLInputParamValue(paramValue);
            }
            catch (Exception ex)
            {
                // Failures here are logged only, with no message box.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILGlobal.OnCmdSQLParamInputDlgCmd", "Exception when launching SQL Parameter Input Dialog", 0, ex);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleUILGlobal.OnCmdSQLParamInputDlgCmd",
                    "End Launching SQL Parameter Input Dialog", 0, null);
            }
        }

        //on cmdOPLToolMenuAppDebugStartExt Exec
        private static void OnCmdAppDebugExt(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleUILGlobal.OnCmdStartAppDebugExt",
                "Begin processing Start External Application Debugging", 0, null);

            try
            {
                CreateOE();

                OracleUILExtAppDebugPortDialog dlgPortNum = new OracleUILExtAppDebugPortDialog();
                //method calls ShowDialog and will also throw an OracleIntEx
                //if cancel is pressed on dialog
                try
                {
                    // Run reports a cancel by throwing OracleIntEx; it is caught here and the
                    // handler returns quietly, while the outer finally still logs the exit.
                    dlgPortNum.Run();
                }
                catch (OracleIntEx ex)
                {
                    OracleSVCDbg.WriteLine(ex);
                    return;
                }

                // Check if any connections has been selected to be the main passport account for debugging
                CheckIfConnectionsSelected();

                // The debugger starts only after the port dialog succeeds, and DisableCommands
                // runs only after a successful start, unlike OnCmdAppDebugCmd which always calls
                // it.
                VSGPkg.VSGDebugHost.StartDebuggerForExtAppDbg();
                DisableCommands();
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILGlobal.OnCmdStartAppDebugExt", "Exception when processing Start External Application Debugging", 0, ex);

                VSGPkg.ShowMessageBox
                         (OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
                          ex.Message,
                          0,
                          OracleVSGMsgBoxBtns.Ok,
                          OracleVSGMsgBoxBtn.Ok,
                          OracleVSGMsgBoxIcon.Critical);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleUILGlobal.OnCmdStartAppDebugExt",
                    "End processing Start External Application Debugging", 0, null);
            }
        }

        //on cmdOPLToolMenuAppDebugStopExt Exec
        private static void OnCmdStopAppDebugExt(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                "OracleUILGlobal.OnCmdStopAppDebugExt", "Begin processing Stop External Application Debugging", 0, null);

            try
            {
                OracleVSGDebugHost dbgHost = VSGPkg.VSGDebugHost;
                // The command states are not updated in this handler after stopping the debugger.
                dbgHost.StopDebugger();
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILGlobal.OnCmdStopAppDebugExt", "Exception when processing Stop External Application Debugging", 0, ex);

                VSGPkg.ShowMessageBox
                         ("Oracle Developer Tools",
                         ex.Message,
                          0,
                          OracleVSGMsgBoxBtns.Ok,
                          OracleVSGMsgBoxBtn.Ok,
                          OracleVSGMsgBoxIcon.Critical);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleUILGlobal.OnCmdStopAppDebugExt",
               "End processing Stop External Application Debugging", 0, null);
            }
        }

        //on cmdOPLToolMenuSqlplusRun Exec
        private static void OnCmdRunSqlplusScript(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleUILGlobal.OnCmdRunSqlplusScript",
                "Begin Launching Run SQL*Plus Script Dialog", 0, null);

            try
            {
                // The dialog is built once and reused; later runs reset its controls before it is
                // shown again as a modal dialog.
                if (m_uilRunSqlplusDialog == null)
                {
                    m_uilRunSqlplusDialog = new OracleUILRunSqlplusDialog();

                }
                else
                {
                    m_uilRunSqlplusDialog.ResetControls();
                }

                m_uilRunSqlplusDialog.UIVDialog.ShowDialog();
            }
            catch (Exception ex)
            {
                // Failures are logged only; no message box is shown for this command.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILGlobal.OnCmdRunSqlplusScript", "Exception when Launching Run SQL*Plus Script Dialog", 0, ex);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleUILGlobal.OnCmdRunSqlplusScript",
                    "End Launching Run SQL*Plus Script Dialog", 0, null);
            }
        }

        #region -- new oracle trace window...--
        internal static void WriteToVsActivityLog(OracleVSTraceMsgType traceMsgType, string source, string description, Exception e)
        {
            // Passes an hr of 0, so this overload suits calls that carry an exception but no
            // result code.
            WriteToVsActivityLog(traceMsgType, source, description, 0, e);
        }

        internal static void WriteToVsActivityLog(OracleVSTraceMsgType traceMsgType, string source, string description, int hr = 0, Exception e = null)
        {
            switch (traceMsgType)
            {
                case OracleVSTraceMsgType.INFO:
                case OracleVSTraceMsgType.METHOD_ENTRY:
                case OracleVSTraceMsgType.METHOD_EXIT:
                    // Entry, exit and info messages share the information log, and any hr passed
                    // is dropped.
                    OracleVSGActivityLog.LogInformationEntry(source, description);
                    break;
                case OracleVSTraceMsgType.WARNING:
                    OracleVSGActivityLog.LogWarningEntry(source, description, hr);
                    break;
                case OracleVSTraceMsgType.ERROR:
                    OracleVSGActivityLog.LogErrorEntry(source, description, hr);
                    break;
                case OracleVSTraceMsgType.EXCEPTION:
                    // An exception type without an exception object is logged as an error with hr
                    // 0, ignoring any hr the caller passed.
                    if (e != null)
                    {
                        OracleVSGActivityLog.LogExceptionEntry(source, description, e);
                    }
                    else
                    {
                        OracleVSGActivityLog.LogErrorEntry(source, description, 0);
                    }
                    break;
                // Unlisted message types are dropped without a log entry.
                default:
                    break;
            }
        }
        #endregion

        #region -- Oracle Tool Window Console Logging--
        //to output a text message to the Oracle Debug Trace Window
        internal static void WriteToOracleTraceWindow(string text)
        {
            try
            {
                // Reading TraceWindow may create the trace window document and its view, so the
                // first write can open the window.
                OracleUIVTraceWindow uiv = TraceWindow;
                if (uiv != null)
                {
                    uiv.DisplayText(text);
                }
            }
            catch (Exception ex)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILGlobal.WriteToOracleTraceWindow", "Exception when writing to Oracle Debug Trace Window", 0, ex);
            }
        }
        #endregion

        #region -- ORA_DEBUG_JDWP Environment Variable management for PL/SQL Debugging --
        internal static void SetOraDebugEnv(string oraDebugJdwpValue)
        {
            // Save the old value
            string oldEnv = Environment.GetEnvironmentVariable(ORA_DEBUG_JDWP);

            // An unset variable pushes nothing; a later RestoreOraDebugEnv then finds the stack
            // empty and clears the variable.
            if (oldEnv != null)
            {
                m_stkOraDebugEnv.Push(oldEnv);
            }

            // Set the new value
            OracleEXTWin32.SetEnvironmentVariable(ORA_DEBUG_JDWP, oraDebugJdwpValue);
        }

        internal static void RestoreOraDebugEnv()
        {
            string oldEnv = null;
            if (m_stkOraDebugEnv.Count > 0)
            {
                // Set the old value back
                oldEnv = m_stkOraDebugEnv.Pop() as string;
            }

            // Clear it out if no values left
            OracleEXTWin32.SetEnvironmentVariable(ORA_DEBUG_JDWP, oldEnv);
        }
        #endregion
    }

    /// <summary>
    /// UIL Context
    /// </summary>
    public class OracleUILContext : ICloneable
    {
        /// <summary>
        /// Public fields alongside the properties; Clone copies them directly, so a snapshot
        /// bypasses the setter's null handling, which keeps its result anyway.
        /// </summary>
        public bool m_canPrompt;
        public string m_messageBoxTitle;

        public OracleUILContext()
        {
            m_messageBoxTitle = string.Empty;
        }

        public bool CanPrompt
        {
            get { return m_canPrompt; }
            set { m_canPrompt = value; }
        }

        public string MessageBoxTitle
        {
            get { return m_messageBoxTitle; }
            set
            {
                // Null is stored as an empty string, so readers never see a null title.
                if (value == null)
                {
                    m_messageBoxTitle = string.Empty;
                }
                else
                {
                    m_messageBoxTitle = value;
                }
            }
        }

        //to support OracleUILGlobal.PushUILContext and OracleUILGlobal.PopUILContext methods
        public object Clone()
        {
            // Both members are a bool and a string, so this copy is fully independent of the
            // original.
            return new OracleUILContext()
            {
                m_canPrompt = m_canPrompt,
                m_messageBoxTitle = m_messageBoxTitle
            };
        }

    }

    /// <summary>
    /// Explorer tree node for one database link under a connection: a leaf whose id, caption and
    /// type name derive from the link name.
    /// </summary>
    public class OracleUILDBLinkNode : OracleUILConnChildNodeBase
    {
        public const string TypeId = "DBLink@";
        private string m_dbLinkName;
        /// <summary>
        /// Read once, when the class is first used, and shared by all nodes.
        /// </summary>
        private static string g_strTypeName = OracleSVCRes.GetString(OracleRESStr.NodeTypeDBLink);

        public OracleUILDBLinkNode(OracleUILConnCtx connCtx, string dbLinkName)
            : base(connCtx)
        {
            m_dbLinkName = dbLinkName;

            // The type prefix keeps link ids apart from ids of other node kinds; a link named L1
            // gets the id DBLink@L1.
            m_id = TypeId + m_dbLinkName;
            m_caption = m_dbLinkName;
            m_icon = OracleRESOENodeIcon.DBLink;
            m_rank = 900;

            m_ctxMenuGuid = OracleRESSat.guidCmdSet;
            m_ctxMenuId = 4161;

            m_leaf = true;
            // Marks the node so that the parent node is refreshed instead of this leaf.
            RefreshParent = true;

            m_typeName = g_strTypeName;

            m_nodeType = OracleUILPrivilegesDialog.NodeType.ObjectNode;
            m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.DBLink;
        }

        public string DBLinkName
        {
            get { return m_dbLinkName; }
        }

        protected override void OnPopChildren()
        {
            base.OnPopChildren();
        }

        protected internal override void GetHelpKeywords(ArrayList helpKeywords)
        {
            base.GetHelpKeywords(helpKeywords);
        }
    }
}
