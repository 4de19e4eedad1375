/*
 * Implements the Visual Studio package behind the Oracle developer tools. The shell drives it
 * through Initialize, QueryClose and Dispose, and it answers the shell's COM calls for commands,
 * services, product information, idle time, debugger mode changes and SQL*Plus input and output.
 * Close tears everything down in a fixed order and finally drops m_serviceProvider, which most
 * other members check first. Idle work flows through a lock-protected handler list that is
 * snapshotted for each FDoIdle pass, and that list also backs InvokeIdle, InvokeInUIThread and the
 * forced garbage collection.
 */
using Microsoft.VisualStudio.Shell;
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;
using IOLEComponent = Microsoft.VisualStudio.OLE.Interop.IOleComponent;
using Microsoft.VisualStudio.OLE.Interop;
using Oracle.VsDevTools;
using System.Runtime.InteropServices;
using System.Drawing;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Data.Core;
using EnvDTE;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{    
    [ProvideOptionPage(typeof(Oracle.VsDevTools.DDEX_Interface.OracleProviderDDEXOptionsPageProvider),
        "Oracle Developer Tools", "Data Connections", 3001, 3005, true)]
    [ProvideOptionPage(typeof(OracleUIVPLSQLParametersOptionsPageProvider),
        "Oracle Developer Tools", "PL/SQL Compiler Options", 3001, 3006, true)]
    [Guid("D601BB95-E404-4a8e-9F24-5C1A462426CE")]
    [ComVisible(true)]
    [ProvideOptionPage(typeof(OracleUIVOptionsDataWindowPageProvider),
        "Oracle Developer Tools", "General", 3001, 3002, true)]
    [ProvideOptionPage(typeof(OracleUIVOptionsPLSQLDebugPageProvider),
        "Oracle Developer Tools", "PL/SQL Debugging", 3001, 3003, true)]
    [ProvideOptionPage(typeof(OracleUIVOptionsExplainPlanPageProvider),
        "Oracle Developer Tools", "Query Window", 3001, 3004, true)]
    public partial class OracleVSGPkg : ProjectPackage, IOleCommandTarget,
        IVsInstalledProduct, IOleServiceProvider, IOLEComponent,
        IVsTaskProvider, IVsDebuggerEvents, IOracleInputOutput, IOracleMessageBox
    {
        #region Private data members
        /// <summary>
        /// Raised from OnModeChange only when IsDebuggerRunning flips between true and false, not
        /// on every debugger mode change.
        /// </summary>
        internal event EventHandler IsDebuggerRunningChanged;

        // Registered Services
        private OracleVSGServiceProvider m_serviceProvider;
        /// <summary>
        /// Each proffered-service cookie is revoked in Close only when it is greater than zero, so
        /// zero marks a service that was never proffered.
        /// </summary>
        private uint m_odtSvcCookie;// Oracle Developer Tools VS Package Service
        private uint m_plsqlLangSvcCookie;// Oracle Developer Tools PL/SQL Language Service
        private uint m_sqlLangSvcCookie; // Oracle Developer Tools SQL Language Service
        private uint m_sqlEdtrFactoryCookie; // Oracle Developer Tools SQL Editor Factory Service
        private uint m_clrSvcCookie;// Oracle Developer Tools CLR Service
        private uint m_dbProjectSvcCookie;// Oracle Database Project Service
        /// <summary>
        /// Connection id with the OLE component manager; Close revokes it and resets it to zero
        /// once it is positive.
        /// </summary>
        private uint m_componentManagerConnectId = 0;

        private bool m_setupMode = false;//when user runs setup from the project projerty ui hierarchy node

        // The Task List
        private OracleVSGTaskProvider m_taskProvider = null;

        /// <summary>
        /// Cookie from advising debugger events; Close unadvises only when it is non-zero and
        /// clears it once the debugger service is found.
        /// </summary>
        private uint m_dbgEvtsCookie = 0;
        /// <summary>
        /// Current debugger mode, starting in design mode; OnModeChange updates it and
        /// IsDebuggerRunning is derived from it.
        /// </summary>
        private DBGMODE m_dbgMode = DBGMODE.DBGMODE_Design;
        /// <summary>
        /// Created lazily by the VSGDebugHost property, then disposed and cleared in Close.
        /// </summary>
        private OracleVSGDebugHost m_dbgHost = null;
        /// <summary>
        /// Strong references added by KeepAlive so the listed objects stay reachable; the list is
        /// created on first use.
        /// </summary>
        private ArrayList m_keepAliveObjects = null;
        /// <summary>
        /// Cache for ApplicationRegistryRoot; stays null until the shell returns a string.
        /// </summary>
        private string m_vsRegistryRoot = null;
        private bool m_bOraProjInitialized = false;
        private bool m_bDorneNorProjInitialized = false;
        /// <summary>
        /// Thread that InvokeInUIThread compares against to choose between running a callback at
        /// once and deferring it to idle time.
        /// </summary>
        private System.Threading.Thread m_uiThread;
        /// <summary>
        /// Guards m_idleEventHandlers and m_idleEventHandlersChanged; both the Idle accessors and
        /// FDoIdle take it.
        /// </summary>
        private object m_idleEventHandlersLock;
        /// <summary>
        /// Set by the Idle add and remove accessors so FDoIdle knows its snapshot must be rebuilt.
        /// </summary>
        private bool m_idleEventHandlersChanged;
        /// <summary>
        /// Live list of idle handlers, edited only through the Idle event accessors.
        /// </summary>
        private ArrayList m_idleEventHandlers;
        /// <summary>
        /// Snapshot that FDoIdle iterates outside the lock, so a handler that unsubscribes itself
        /// during a pass changes only the live list.
        /// </summary>
        private ArrayList m_idleEventHandlersCopy;
        /// <summary>
        /// Whether the current FDoIdle call is a periodic idle pass; OnIdleDoLangSvc passes it to
        /// the language services.
        /// </summary>
        private bool m_idleIsPeriodic;
        /// <summary>
        /// Prevents ForceGCOnNextIdle from subscribing OnIdleForceGC a second time before it has
        /// run.
        /// </summary>
        private bool m_gcOnNextIdle;
        /// <summary>
        /// Cookies for the proffered input/output and message box services; Close revokes each one
        /// when it is positive.
        /// </summary>
        private uint m_oraInOutSvcCookie;
        private uint m_messageBoxSvcCookie;
        /// <summary>
        /// Returned by DBProjectServices; GetInputValue uses it to answer parameter prompts.
        /// </summary>
        private OracleUILDBProjectServices m_uilDBProjSvc;
        #endregion

        /// <summary>
        /// Overrides the base property to report an empty user context.
        /// </summary>
        public override string ProductUserContext
        {
            get { return string.Empty; }
        }

        #region Constructor and Initialization
        public OracleVSGPkg()
            : base()
        {
            OracleSVCDbg.WriteLine();
            // The lock and both handler lists are created here, before anything can subscribe to
            // Idle, because the Idle accessors and FDoIdle use them without null checks.
            m_idleEventHandlersLock = new object();
            m_idleEventHandlers = new ArrayList();
            m_idleEventHandlersCopy = new ArrayList();
        }

        /// <summary>
        /// This function is called by the VS shell to perform any package initialization.
        /// </summary>
        protected override void Initialize()
        {
            // The base ProjectPackage set-up runs first, because the loop below edits the solution
            // listeners it registers.
            base.Initialize();

            // Removes and disposes the base class's SolutionListenerForProjectReferenceUpdate, if
            // present, so that listener no longer receives solution events for this package.
            foreach (Microsoft.VisualStudio.Project.SolutionListener sol in SolutionListeners)
            {
                if (sol is SolutionListenerForProjectReferenceUpdate)
                {
                    SolutionListeners.Remove(sol);
                    sol.Dispose();
                    // Breaking out right after Remove means the enumeration never continues over
                    // the collection it has just modified.
                    break;
                }
            }

            // Initialize members
            IOleServiceProvider sp = GetService(typeof(IOleServiceProvider)) as IOleServiceProvider;
            // Passes the shell's OLE service provider to IVsPackageSetSite for the rest of the
            // package set-up.
            IVsPackageSetSite(sp);

            // Register pkg with environment
            this.ToolboxInitialized += new EventHandler(IVsPackageResetDefaults);
            // Both a toolbox initialization and a toolbox upgrade route to
            // IVsPackageResetDefaults, which reinstalls the provider items with force set.
            this.ToolboxUpgraded += new EventHandler(IVsPackageResetDefaults);

        }//Initialize()

        /// <summary>
        /// Non-forcing overload: items are added only when the stored configuration does not yet
        /// report them as installed.
        /// </summary>
        private void InstallToolboxItems()
        {
            InstallToolboxItems(false);
        }
        /// <summary>
        /// Installs all Oracle Data Provider toolbox items.
        /// </summary>
        /// <remarks>
        /// Toolbox items are added only if they haven't benn added before or
        /// forced to do so.
        /// </remarks>
        /// <param name="force">true, if the caller wishes to install the toolbox items.</param>
        private void InstallToolboxItems(bool force)
        {
            // Reads the installed flag and returns early unless forced or not yet installed;
            // otherwise removes any matching items from the toolbox, adds the four provider types
            // fresh and records the installed flag. Every exception is logged and swallowed, so
            // callers never see a failure.
            string vstrMethodName = "OracleVSGPkg.InstallToolboxItems";

            try
            {
                // The wait cursor is put back in the inner finally, which also runs on the early
                // returns.
                Cursor.Current = Cursors.WaitCursor;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                    vstrMethodName, "Begin installing Oracle Data Provider Components in Toolbox under Data tab",
                    0, null);

                try
                {
                    //
                    // Read the configuration to determine if it is necessary to add items.
                    //
                    bool bblnInstalled = false;
                    OracleSVCCfg.ReadGeneralCfg(out bblnInstalled);

                    // Example: with force false and the flag already set nothing is touched; with
                    // force true, as from a toolbox reset, the items are rebuilt anyway.
                    if (!force && bblnInstalled)
                        return;//Nothing to do

                    System.Drawing.Design.IToolboxService oTBService =
                        (System.Drawing.Design.IToolboxService)
                        ServiceProvider.GetService(typeof(System.Drawing.Design.IToolboxService),
                        typeof(System.Drawing.Design.IToolboxService));

                    // Without the toolbox service the method returns before writing the installed
                    // flag, so a later non-forced call tries again.
                    if (oTBService == null)
                        return;//tool box service being not available is not exactly an error

                    //
                    // The Oracle Data Provider component types.
                    //
                    Type[] otypTBItems =
                    {
                        typeof(Oracle.DataAccess.Client.OracleDataAdapter),
                        typeof(Oracle.DataAccess.Client.OracleCommand),
                        typeof(Oracle.DataAccess.Client.OracleCommandBuilder),
                        typeof(Oracle.DataAccess.Client.OracleConnection),
                    };

                    //
                    // Now remove existing installed toolbox items
                    //
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, vstrMethodName,
                        "Removing all Oracle Data Provider Components from Toolbox",
                        0, null);

                    // Existing items are read from the data tab so that matching ones can be
                    // removed before re-adding.
                    string strTabData =
                        OracleSVCRes.GetString(OracleRESStr.ToolboxTabData);

                    System.Drawing.Design.ToolboxItemCollection aItems =
                        oTBService.GetToolboxItems(strTabData);

                    // Each existing item is compared by full type name against all four provider
                    // types; removing the matches first keeps re-installation from producing
                    // duplicate entries.
                    foreach (System.Drawing.Design.ToolboxItem item in aItems)
                    {
                        foreach (Type type in otypTBItems)
                        {
                            if (item.TypeName == type.FullName)
                            {
                                oTBService.RemoveToolboxItem(item,
                                    OracleSVCRes.GetString(OracleRESStr.CaptionData));
                            }
                        }
                    }

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, vstrMethodName,
                        "Adding all Oracle Data Provider Components to Toolbox under Data Tab",
                        0, null);

                    // One ToolboxItem per type is added under the data caption, in array order.
                    foreach (Type type in otypTBItems)
                    {
                        oTBService.AddToolboxItem(new System.Drawing.Design.ToolboxItem(type),
                            OracleSVCRes.GetString(OracleRESStr.CaptionData));
                    }

                    // The flag is written only after every add has returned, so a failure part-way
                    // leaves it unset for the next attempt.
                    OracleSVCCfg.WriteGeneralCfg(true);

                }
                finally
                {
                    Cursor.Current = Cursors.Default;

                }
            }
            catch (Exception e)
            {
                // Errors go to the debug output and the activity log and are not rethrown.
                OracleSVCDbg.WriteLine(e);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, vstrMethodName,
                    "Exception when installing Oracle Data Provider Components in Toolbox under Data tab",
                    0, e);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                    vstrMethodName, "Done installing Oracle Data Provider Components in Toolbox under Data tab",
                    0, null);

            }
        }

        protected override int QueryClose(out bool pfCanClose)
        {
            // Closes every open document window unless in setup mode, then tells the shell whether
            // it may close. A user cancel during a document's QueryClose or save answers false;
            // any other failure is logged and the answer is true.
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                    "OracleVSGPkg.QueryClose", "Begin Oracle Developer Tools VS Package Query Close",
                    0, null);

                OracleSVCDbg.ThrowIf(m_serviceProvider == null);

                if (!m_setupMode) //not from setup - so just close docs
                {
                    // When UILOE is null there are no documents to close and the method simply
                    // agrees to close.
                    if (OracleUILGlobal.UILOE != null)
                    {
                        // Each open document gets a chance to veto, is saved, and then has all of
                        // its views closed.
                        ArrayList docs = OracleUILGlobal.GetAllDocs();
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                              "OracleVSGPkg.QueryClose",
                              "Begin Closing any open Oracle Developer Tools Designer, Data, PL/SQL, SQL, Oracle Query Windows",
                              0, null);

                        foreach (OracleUILDocDataBase doc in docs)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                                "OracleVSGPkg.QueryClose",
                                "Closing Oracle Developer Tools window: " + doc.Caption,
                                0, null);

                            try
                            {
                                doc.QueryClose();
                                // Saving happens only after the document's QueryClose has returned
                                // without a user cancel, and before any of its views is closed.
                                doc.VSGDocData.Save((__VSRDTSAVEOPTIONS)0x10001);
                            }
                            catch (OracleIntEx oie)
                            {
                                // A user cancel stops the whole shutdown at once: remaining
                                // documents stay open and the shell is told it may not close.
                                if (oie.ExType == OracleIntExType.UserCancel)
                                {
                                    pfCanClose = false;
                                    return VSConstants.S_OK;
                                }
                                else
                                {
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                        "OracleVSGPkg.QueryClose",
                                        "Exception when saving Oracle Developer Tools window: " + doc.Caption,
                                        0, oie);

                                    // The rethrown exception reaches the outer catch, which logs
                                    // again and still answers that the shell can close.
                                    throw oie;
                                }
                            }

                            // Iterating a copy keeps the loop independent of any change that
                            // closing a view makes to doc.UIVDocViews.
                            ArrayList vaViews =
                                new ArrayList(doc.UIVDocViews);

                            foreach (OracleUIVDocViewBase view in vaViews)
                            {
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                                    "OracleVSGPkg.QueryClose",
                                    "Closing the view for Oracle Developer Tools window: " + doc.Caption,
                                    0, null);

                                try
                                {
                                    // A failing view close is logged and the loop goes on with the
                                    // next view of the same document.
                                    view.VSGDocView.Close(false);
                                }
                                catch (Exception ex)
                                {
                                    OracleSVCDbg.WriteLine(ex);

                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                        "OracleVSGPkg.QueryClose",
                                        "Exception when Closing the View for Oracle Developer Tools window: " + doc.Caption,
                                        0, ex);
                                }
                            }
                        }//foreach OracleUILDocBase

                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                              "OracleVSGPkg.QueryClose",
                              "End Closing any open Oracle Developer Tools Designer, Data, PL/SQL, SQL, Oracle Query Windows",
                              0, null);
                    }
                }

                pfCanClose = true;
                return VSConstants.S_OK;

            }
            catch (Exception e)
            {
                // Any unexpected failure still lets the shell close, so an error here never blocks
                // shutdown.
                pfCanClose = true;
                OracleSVCDbg.WriteLine(e);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleVSGPkg.QueryClose", "Exception in Oracle Developer Tools VS Package Query Close",
                    0, e);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                    "OracleVSGPkg.QueryClose", "End Oracle Developer Tools VS Package Query Close",
                    0, null);
            }
            return VSConstants.S_OK;
        }//QueryClose

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The package's own teardown runs only for an explicit dispose, before the base
                // class releases its state.
                IVsPackageClose();// Must Close
            }

            base.Dispose(disposing);

        }//Dispose

        /// <summary>
        /// This function is called when the environment wishes to shut down the package.
        /// </summary>
        /// <returns>S_OK</returns>
        private int IVsPackageClose()
        {
            // Tears the package down in stages, most in their own try block so a failure in one
            // stage is logged and the next still runs. Returns 0 on success, or E_FAIL when
            // something outside those inner blocks throws, such as the service-provider check or
            // the component-manager revoke.
            string vstrMethodName = "OracleVSGPkg.Close";

            try
            {
                OracleSVCDbg.ThrowIf(m_serviceProvider == null);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                   vstrMethodName, "Begin Oracle Developer Tools VS Package Close",
                   0, null);

                if (!m_setupMode) //not from setup - so just close docs
                {
                    try
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                                vstrMethodName, "UnInitializing Oracle Developer Tools DDEX Provider",
                                0, null);

                        // Both DDEX provider generations are uninitialized; an exception in the
                        // first one skips the second, since they share one try block.
                        Oracle.VsDevTools.DDEX2.OracleProviderUtilities.UninitializeProvider();

                        Oracle.VsDevTools.DDEX.OracleProviderUtilities.UninitializeProvider();

                    }
                    catch (Exception e)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                vstrMethodName, "Exception when UnInitializing Oracle Developer Tools DDEX Provider",
                                0, e);
                    }

                    //
                    // Dispose the package debug host.
                    //
                    try
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                            vstrMethodName, "Disposing Oracle Developer Tools Debugger Host",
                            0, null);

                        // The host may never have been created, because VSGDebugHost builds it
                        // lazily.
                        if (m_dbgHost != null)
                        {
                            m_dbgHost.Dispose();
                            m_dbgHost = null;
                        }
                    }
                    catch (Exception e)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                            vstrMethodName, "Exception when disposing Oracle Developer Tools Debugger Host",
                            0, e);
                    }

                    //
                    // Stop the debugger events.
                    //
                    try
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                            vstrMethodName, "Unregistering Oracle Developer Tools for Debugger Events",
                            0, null);

                        // A zero cookie means debugger events were never advised, so there is
                        // nothing to unadvise.
                        if (m_dbgEvtsCookie != 0)
                        {
                            IVsDebugger oDebugger = ServiceProvider.GetService(
                                typeof(SVsShellDebugger), typeof(IVsDebugger))
                                as IVsDebugger;

                            if (oDebugger == null)
                            {
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                    vstrMethodName, "Error when Unregistering Oracle Developer Tools for Debugger Events. Could not get VS Debugger Service",
                                    0, null);

                                OracleSVCDbg.Assert(false, "Could not get SVsShellDebugger");

                            }
                            else
                            {
                                int rc = oDebugger.UnadviseDebuggerEvents(m_dbgEvtsCookie);

                                if (OracleEXTCom.FAILED(rc))
                                {
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                        vstrMethodName, "Error when unregistering Oracle Developer Tools for Debugger Events. Unadvise for Debugger Events failed",
                                        rc, null);
                                }

                                OracleSVCDbg.Assert(OracleEXTCom.SUCCEEDED(rc),
                                    "UnadviseDebuggerEvents failed hr was {0}", rc);
                                // The cookie is cleared even when the unadvise call reported
                                // failure, so a later Close does not try again.
                                m_dbgEvtsCookie = 0;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                            vstrMethodName, "Exception when unregistering Oracle Developer Tools for Debugger Events",
                            0, e);
                    }

                    //
                    // Remove our task list provider
                    //
                    try
                    {
                        if (m_taskProvider != null)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                                vstrMethodName, "UnRegistering Oracle Developer Tools from Task List Provider List",
                                0, null);

                            // Unregisters the task list provider and then clears the reference, so
                            // TaskProvider returns null from then on.
                            int rc = m_taskProvider.UnregisterTaskProvider();
                            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(rc));
                            m_taskProvider = null;
                        }
                    }
                    catch (Exception e)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                            vstrMethodName, "Exception when unregistering Oracle Developer Tools from Task List Provider List",
                            0, e);
                    }

                    //
                    // Remove from OleComponentManager
                    //
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                                vstrMethodName, "Revoking Oracle Developer Tools from IOleComponentManager",
                                0, null);

                    // This stage has no try block of its own: an exception from the lookup or the
                    // revoke lands in the outer catch and skips every later stage, including
                    // service revocation.
                    IOleComponentManager manager = (IOleComponentManager)
                        m_serviceProvider.GetService(typeof(SOleComponentManager),
                        typeof(IOleComponentManager));

                    OracleSVCDbg.ThrowIf(manager == null);
                    int hr;

                    if (manager != null)
                    {
                        hr = manager.FRevokeComponent(m_componentManagerConnectId);

                        if (m_componentManagerConnectId > 0)
                        {
                            OracleSVCDbg.Assert(hr == OracleRESCst.VSTRUE);
                            m_componentManagerConnectId = 0;
                        }
                    }

                    //
                    // sqlplus terminate - this collects resources held
                    //
                    try
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                                vstrMethodName, "Terminating Oracle Developer Tools SQL*Plus Service",
                                0, null);

                        // SQL*Plus is terminated before the language services and the proffered
                        // services are released.
                        int rc = OracleSVCSqlplus.Terminate();
                        if (OracleEXTCom.FAILED(rc))
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                vstrMethodName, "Error when terminating Oracle Developer Tools SQL*Plus Service",
                                rc, null);
                        }
                        OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(rc));

                    }
                    catch (Exception e)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                vstrMethodName, "Exception when terminating Oracle Developer Tools SQL*Plus Service",
                                0, e);
                    }
                    //
                    // Terminate the language service
                    //
                    if (m_plsqlLangSvc != null)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                                vstrMethodName, "Terminating Oracle Developer Tools PL/SQL Language Service",
                                0, null);

                        // Language services are disposed and cleared before their cookies are
                        // revoked, so QueryService reports them as not initialized from here on.
                        m_plsqlLangSvc.Dispose();
                        m_plsqlLangSvc = null;
                    }
                    if (m_sqlLangSvc != null)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                                vstrMethodName, "Terminating Oracle Developer Tools SQL Language Service",
                                0, null);

                        m_sqlLangSvc.Dispose();
                        m_sqlLangSvc = null;
                    }

                    //
                    // Revoke our services
                    //
                    IProfferService proffer =
                        (IProfferService)m_serviceProvider.GetService(
                        typeof(SProfferService), typeof(IProfferService));


                    // Each proffered service is revoked only if its cookie is positive; a failing
                    // revoke is logged and then checked with ThrowIf.
                    if (proffer != null)
                    {
                        if (m_oraInOutSvcCookie > 0)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                                vstrMethodName, "Revoking Oracle Developer Tools Oracle Input Output Service",
                                0, null);

                            hr = proffer.RevokeService(m_oraInOutSvcCookie);

                            if (OracleEXTCom.FAILED(hr))
                            {
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                    vstrMethodName, "Error when revoking Oracle Developer Tools Oracle Input Output Service",
                                    hr, null);
                            }

                            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
                        }

                        if (m_dbProjectSvcCookie > 0)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                                vstrMethodName, "Revoking Oracle Developer Tools Oracle Database Project Service",
                                0, null);

                            hr = proffer.RevokeService(m_dbProjectSvcCookie);

                            if (OracleEXTCom.FAILED(hr))
                            {
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                    vstrMethodName, "Error when revoking Oracle Developer Tools Oracle Database Project Service",
                                    hr, null);
                            }

                            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
                        }

                        if (m_messageBoxSvcCookie > 0)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                                vstrMethodName, "Revoking Oracle Developer Tools Oracle Message Box Service",
                                0, null);

                            hr = proffer.RevokeService(m_messageBoxSvcCookie);

                            if (OracleEXTCom.FAILED(hr))
                            {
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                    vstrMethodName, "Error when revoking Oracle Developer Tools Oracle Message Box Service",
                                    hr, null);
                            }

                            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
                        }

                        if (m_clrSvcCookie > 0)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                                vstrMethodName, "Revoking Oracle Developer Tools Common Language Runtime Service",
                                0, null);

                            hr = proffer.RevokeService(m_clrSvcCookie);

                            if (OracleEXTCom.FAILED(hr))
                            {
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                    vstrMethodName, "Error when revoking Oracle Developer Tools Common Language Runtime Service",
                                    hr, null);
                            }

                            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
                        }

                        if (m_plsqlLangSvcCookie > 0)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                                vstrMethodName, "Revoking Oracle Developer Tools PL/SQL Language Service",
                                0, null);

                            hr = proffer.RevokeService(m_plsqlLangSvcCookie);

                            if (OracleEXTCom.FAILED(hr))
                            {
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                    vstrMethodName, "Error when revoking Oracle Developer Tools PL/SQL Language Service",
                                    hr, null);
                            }

                            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
                        }

                        if (m_sqlLangSvcCookie > 0)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                                vstrMethodName, "Revoking Oracle Developer Tools SQL Language Service",
                                0, null);

                            hr = proffer.RevokeService(m_sqlLangSvcCookie);

                            if (OracleEXTCom.FAILED(hr))
                            {
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                    vstrMethodName, "Error when revoking Oracle Developer Tools SQL Language Service",
                                    hr, null);
                            }
                            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
                        }

                        if (m_odtSvcCookie > 0)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                                vstrMethodName, "Revoking Oracle Developer Tools Package Service",
                                0, null);

                            hr = proffer.RevokeService(m_odtSvcCookie);
                            if (OracleEXTCom.FAILED(hr))
                            {
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                    vstrMethodName, "Error when revoking Oracle Developer Tools Package Service",
                                    hr, null);
                            }

                            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
                        }

                    }//if (proffer != null)

                    // Uninstall our command target
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                        vstrMethodName, "Remove the Oracle Developer Tools as an IOleCommand Target",
                        0, null);

                    // Unhooks the change handler added for the shared command target, so its
                    // changes no longer trigger UpdateCommands on this package.
                    OracleUILGlobal.CmdTarget.Changed -= new EventHandler(OnCmdTargetChanged);

                }

                // Turn off statement tracing
                if (m_traceLevel > 0)
                {
                    // This check sits outside the setup-mode branch, so statement tracing is
                    // unregistered in setup mode too.
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                        vstrMethodName, "Unregistering for statement tracing event",
                        0, null);

                    Oracle.Management.Omo.Utils.UnregisterStatementTracingEvent();
                }

                //
                // Free our resources.
                //
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                    vstrMethodName, "Cleanup the Oracle Developer Tools Global resources",
                    0, null);

                // Clearing m_serviceProvider last makes the members that begin with the
                // service-provider check refuse to work after Close.
                OracleSVCRes.Cleanup();
                m_serviceProvider = null;

                return 0;
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                   vstrMethodName, "Exception when processing Oracle Developer Tools VS Package Close",
                   VSConstants.E_FAIL, e);

                return VSConstants.E_FAIL;
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                    vstrMethodName, "End Oracle Developer Tools VS Package Close",
                    0, null);
            }
        }//IVsPackage.Close

        private void IVsPackageResetDefaults(object sender, EventArgs args)
        {
            // Toolbox event handler that forces reinstallation of the provider items; exceptions
            // are logged here as well.
            try
            {
                InstallToolboxItems(true);

            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleVSGPkg.ResetDefaults", "Exception when resetting Toolbox defaults",
                    0, e);
            }
        }

        #endregion

        #region IOleCommandTarget Member

        int IOleCommandTarget.Exec(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            // Sends a command first to the shared OracleUILGlobal.CmdTarget; only when that
            // answers OLECMDERR_E_NOTSUPPORTED for this package's own command group is the command
            // forwarded to the selected data view hierarchy item. Any exception is logged and
            // returned as E_FAIL.
            try
            {
                OracleSVCDbg.ThrowIf(m_serviceProvider == null);

                // First, try the cmd target we probably own
                int rc = OracleUILGlobal.CmdTarget.Exec(ref pguidCmdGroup, nCmdID,
                    nCmdexecopt, pvaIn, pvaOut);

                // If we did not handle a command of our command set, then try the
                // data view hierarchy that has the focus
                if ((rc == (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED) &&
                    pguidCmdGroup == OracleRESSat.guidCmdSet)
                {
                    // Get the uihierarchy whom has focus and gave
                    // us the command to Exec
                    IVsUIHierarchy uiHierarchy = null;
                    uint vItemId;
                    IntPtr ppIntPtrSelectionContainer;
                    IVsMultiItemSelect ppIVsMultiItemSelect;

                    // odtPkg implements our own UIHierarchyWindow service to track
                    // which IVsUIHierarchy has focus
                    rc = Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceUtilities.UIHierarchyWindow.GetCurrentSelection(
                        out ppIntPtrSelectionContainer, out vItemId, out ppIVsMultiItemSelect);
                    // A non-zero result from GetCurrentSelection is passed to ThrowIf before the
                    // selection container is used.
                    OracleSVCDbg.ThrowIf(rc != 0);

                    // Get the IVsUIHierarchy for that selection container
                    uiHierarchy = Marshal.GetObjectForIUnknown(ppIntPtrSelectionContainer)
                        as IVsUIHierarchy;

                    if (uiHierarchy != null)
                    {
                        Microsoft.VisualStudio.Data.DataViewHierarchyAccessor hierAccessor = uiHierarchy
                            as Microsoft.VisualStudio.Data.DataViewHierarchyAccessor;

                        // A hierarchy that is not already an accessor is wrapped so that its
                        // connection's provider can be read.
                        if (hierAccessor == null)
                        {
                            hierAccessor = new Microsoft.VisualStudio.Data.DataViewHierarchyAccessor(uiHierarchy);
                        }

                        // Forwards only when CompareTo reports the connection's provider equal to
                        // s_vFilterProvider; any other provider, or a null hierarchy, goes to
                        // ThrowIf(true) instead.
                        if (hierAccessor.Connection.Provider.CompareTo(
                            Oracle.VsDevTools.DDEX.OracleProviderUtilities.s_vFilterProvider) == 0)
                        {
                            // Make sure that it is one of IVsDocOutlineProvider or
                            // our UIHierarchy (meaning the command originated from
                            // our applications implmentation of IDesignerSupportProvider
                            // via IVsDesignerSupport2 with the client hierarchy window
                            // establishing the context (via GetCurrentSelection.
                            rc = uiHierarchy.ExecCommand(vItemId, ref pguidCmdGroup,
                                nCmdID, nCmdexecopt, pvaIn, pvaOut);
                        }
                        else
                        {
                            OracleSVCDbg.ThrowIf(true);
                        }
                    }
                    else
                    {
                        OracleSVCDbg.ThrowIf(true);
                    }
                }

                // Returns the result from whichever target handled the command last.
                return rc;
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleVSGPkg.Exec", string.Format("Exception in IOleCommandTarget Exec method with Cmd Group guid: {0} and nCmdId: {1}",
                    pguidCmdGroup.ToString(), nCmdID),
                    0, e);

                return VSConstants.E_FAIL;
            }
        }//IOleCommandTarget.Exec

        int IOleCommandTarget.QueryStatus(ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
        {
            try
            {
                OracleSVCDbg.ThrowIf(m_serviceProvider == null);

                // Lets the shared command target fill in the status of every requested command
                // first.
                int rc = OracleUILGlobal.CmdTarget.QueryStatus(ref pguidCmdGroup, cCmds,
                    prgCmds, pCmdText);

                for (uint i = 0; i < cCmds; ++i)
                {
                    // Any command the shared target did not mark as supported is reported as
                    // supported but invisible, which hides it. Example: cmdf 0 becomes
                    // OLECMDF_SUPPORTED | OLECMDF_INVISIBLE, while a supported, enabled command
                    // keeps its flags.
                    if ((prgCmds[i].cmdf & (uint)OLECMDF.OLECMDF_SUPPORTED) == 0)
                    {
                        prgCmds[i].cmdf = (uint)(OLECMDF.OLECMDF_SUPPORTED |
                            OLECMDF.OLECMDF_INVISIBLE);
                    }
                }

                // The return code from the shared target is passed back unchanged, even when flags
                // were rewritten above.
                return rc;
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleVSGPkg.QueryStatus", string.Format("Exception in IOleCommandTarget QueryStatus method with Cmd Group guid: {0}",
                    pguidCmdGroup.ToString()), 0, e);

                return VSConstants.E_FAIL;
            }
        }//IOleCommandTarget.QueryStatus

        #endregion

        #region IVsPackageInstalledProduct Member

        /// <summary>
        /// Uses type.GUID as the requested interface id.
        /// </summary>
        public object CreateInstance(ref Guid clsid, Type type)
        {
            Guid iid = type.GUID;
            return CreateInstance(ref clsid, ref iid, type);
        }

        /// <summary>
        /// Asks the local registry for a COM instance; when it yields a pointer the object is
        /// wrapped as the requested type, or as a plain object for typeof(object), otherwise the
        /// managed type is constructed directly.
        /// </summary>
        public object CreateInstance(ref Guid clsid, ref Guid iid, Type type)
        {
            object obj = null;
            IntPtr out_punk = CreateInstance(ref clsid, ref iid);

            if (out_punk != IntPtr.Zero)
            {
                try
                {
                    if (type == typeof(object))
                    {
                        obj = Marshal.GetObjectForIUnknown(out_punk);
                    }
                    else
                    {
                        obj = Marshal.GetTypedObjectForIUnknown(out_punk, type);
                    }
                }
                finally
                {
                    // The wrapper keeps its own reference, so the reference on the raw pointer
                    // returned by CreateInstance is released here whether or not wrapping
                    // succeeded.
                    Marshal.Release(out_punk);
                }
            }
            else
            {
                // Reached when the registry call returned no pointer without throwing; Activator
                // then builds the type through its public parameterless constructor.
                obj = Activator.CreateInstance(type);
            }

            return obj;
        }

        private IntPtr CreateInstance(ref Guid clsid, ref Guid iid)
        {
            try
            {
                // Requests an in-process server instance through the shell's ILocalRegistry2
                // service.
                ILocalRegistry2 regsrv = ServiceProvider.GetService(typeof(SLocalRegistry),
                    typeof(ILocalRegistry2)) as ILocalRegistry2;

                IntPtr rpunkIUnknown = IntPtr.Zero;

                int rc = regsrv.CreateInstance(clsid, null, ref iid,
                    (uint)Microsoft.VisualStudio.OLE.Interop.CLSCTX.CLSCTX_INPROC_SERVER, out rpunkIUnknown);

                // Results other than S_OK go to ThrowExceptionForHR, which throws for failure
                // codes; the catch logs the CLSID and rethrows to the caller.
                if (rc != OracleRESCst.S_OK)
                {
                    Marshal.ThrowExceptionForHR(rc, IntPtr.Zero);
                }

                regsrv = null;

                return rpunkIUnknown;
            }
            catch (Exception e)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleVSGPkg.CreateInstance", string.Format("Exception when instantiating a COM object with CLSID {0} and returning the IUnknown interface on it",
                    clsid.ToString()), 0, e);

                throw e;
            }
        }//CreateInstance

        /// <summary>
        /// Returns a fixed splash bitmap resource id. Like the other IVsInstalledProduct members,
        /// it first checks the service provider and returns E_FAIL with a zero or null output when
        /// anything throws.
        /// </summary>
        int IVsInstalledProduct.IdBmpSplash(out uint pIdBmp)
        {
            try
            {
                OracleSVCDbg.ThrowIf(m_serviceProvider == null);

                pIdBmp = 403;
                return OracleRESCst.S_OK;
            }
            catch (Exception e)
            {
                pIdBmp = 0;
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleVSGPkg.IdBmpSplash", "Exception when returning Oracle Developer Tools Bitmap for the Visual Studio Splash screen",
                    0, e);

                return VSConstants.E_FAIL;
            }
        }//IdBmpSplash

        int IVsInstalledProduct.ProductDetails(out string pbstrProductDetails)
        {
            try
            {
                OracleSVCDbg.ThrowIf(m_serviceProvider == null);

                // The product details text comes from the string resources.
                pbstrProductDetails = OracleSVCRes.GetString(OracleRESStr.ProductDetails);

                return OracleRESCst.S_OK;
            }
            catch (Exception e)
            {
                pbstrProductDetails = null;
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleVSGPkg.ProductDetails", "Exception when returning Oracle Developer Tools Product Details",
                    0, e);

                return VSConstants.E_FAIL;
            }
        }//ProductDetailst

        int IVsInstalledProduct.IdIcoLogoForAboutbox(out uint pIdIco)
        {
            try
            {
                OracleSVCDbg.ThrowIf(m_serviceProvider == null);

                pIdIco = 501;
                return OracleRESCst.S_OK;
            }
            catch (Exception e)
            {
                pIdIco = 0;
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleVSGPkg.IdIcoLogoForAboutbox",
                    "Exception when returning the Oracle Developer Tools Product Icon for the Visual Studio About Box",
                    0, e);

                return VSConstants.E_FAIL;
            }
        }//IdIcoLogoForAboutbox

        int IVsInstalledProduct.ProductID(out string pbstrPID)
        {
            try
            {
                OracleSVCDbg.ThrowIf(m_serviceProvider == null);

                // The product id is a fixed string rather than a resource lookup.
                pbstrPID = "11.2.0.3.0";
                return OracleRESCst.S_OK;
            }
            catch (Exception e)
            {
                pbstrPID = null;
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleVSGPkg.ProductID", "Exception when returning Oracle Developer Tools Product Version",
                    0, e);

                return VSConstants.E_FAIL;
            }
        }//ProductID

        int IVsInstalledProduct.OfficialName(out string pbstrName)
        {
            try
            {
                OracleSVCDbg.ThrowIf(m_serviceProvider == null);

                // The official name comes from the string resources.
                pbstrName = OracleSVCRes.GetString(OracleRESStr.OfficialName);
                return OracleRESCst.S_OK;
            }
            catch (Exception e)
            {
                pbstrName = null;
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleVSGPkg.OfficialName", "Exception when returning Oracle Developer Tools Product Official Name",
                    0, e);

                return VSConstants.E_FAIL;
            }
        }//OfficialName

        #endregion

        #region Public Methods

        /// <summary>
        /// Shows the specified context menu and routes its command targeting messages to the specified command target.
        /// </summary>
        /// <param name="menuGuid"></param>
        /// <param name="menuId"></param>
        /// <param name="pos"></param>
        public void ShowContextMenu(Guid menuGuid, int menuId, System.Drawing.Point pos)
        {
            // Convenience overload that passes null as the command target.
            ShowContextMenu(menuGuid, menuId, pos, null);
        }

        /// <summary>
        /// Shows the specified context menu and routes its command targeting messages to the specified command target.
        /// </summary>
        /// <param name="menuGuid"></param>
        /// <param name="menuId"></param>
        /// <param name="pos"></param>
        /// <param name="cmdTarget"></param>
        public void ShowContextMenu(Guid menuGuid, int menuId, System.Drawing.Point pos,
            OracleVSGCmdTarget cmdTarget)
        {
            // Needs the package to still hold its service provider, that is, Close has not run
            // yet.
            OracleSVCDbg.ThrowIf(m_serviceProvider == null);

            IVsUIShell oUIShell = ServiceProvider.GetIVsUIShell();
            OracleSVCDbg.ThrowIf(oUIShell == null);

            Int32 x = pos.X;
            Int32 y = pos.Y;
            // POINTS holds 16-bit coordinates, so positions outside the Int16 range fail this
            // check instead of being truncated; for example x = 40000 fails, x = -200 passes.
            OracleSVCDbg.ThrowIf(x > Int16.MaxValue || x < Int16.MinValue ||
                y > Int16.MaxValue || y < Int16.MinValue);

            POINTS[] pts = new POINTS[1];
            pts[0].x = (short)x;
            pts[0].y = (short)y;

            // Shows the menu at the screen point and requires S_OK from the shell.
            int rc = oUIShell.ShowContextMenu(0, ref  menuGuid, menuId, pts, cmdTarget);
            OracleSVCDbg.ThrowIf(rc != OracleRESCst.S_OK);
        }

        public OracleVSGMsgBoxBtn ShowMessageBox(string title, string text, uint helpCtxId,
            OracleVSGMsgBoxBtns btns, OracleVSGMsgBoxBtn defBtn, OracleVSGMsgBoxIcon icon)
        {
            // All reference arguments must be non-null, and the package must still hold its
            // service provider.
            OracleSVCDbg.ThrowIf(m_serviceProvider == null || title == null || text == null ||
                btns == null || defBtn == null || icon == null);

            Guid vguidOwner = Guid.Empty;
            OLEMSGDEFBUTTON defButton;

            // Find index of default button
            int idx;
            // Finds the position of defBtn in the button set using ==; if it is missing, idx ends
            // equal to the length and the check below fails.
            for (idx = 0; idx < btns.Buttons.Length; ++idx)
                if (defBtn == btns.Buttons[idx])
                    break;

            OracleSVCDbg.ThrowIf(idx == btns.Buttons.Length);

            // Maps that position to the OLE default-button constant: position 1 gives
            // OLEMSGDEFBUTTON_SECOND, and any position from 3 upward gives OLEMSGDEFBUTTON_FOURTH.
            switch (idx)
            {// CONVERT: OLEMSGDEFBUTTON (VS)
                case 0: defButton = OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST; break;
                case 1: defButton = OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_SECOND; break;
                case 2: defButton = OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_THIRD; break;
                case 3: default: defButton = OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FOURTH; break;
            }

            IVsUIShell oUIShell = ServiceProvider.GetIVsUIShell();
            OracleSVCDbg.ThrowIf(oUIShell == null);

            int vintRetVal;
            // An empty owner GUID and a null help file are passed; the box's result arrives in
            // vintRetVal.
            int rc = oUIShell.ShowMessageBox(0, ref  vguidOwner, title, text, null,
                helpCtxId, btns.OleMsgButton, defButton, icon.OleMsgIcon,
                0, out vintRetVal);

            OracleSVCDbg.ThrowIf(rc != VSConstants.S_OK);

            // Translates the dialog's ID result back to the matching button object; an unknown
            // result goes to ThrowIf(true) and returns null.
            switch (vintRetVal)
            {// OLEMSGBUTTON(IDBUTTON)
                case VSConstants.IDABORT: return OracleVSGMsgBoxBtn.Abort;
                case VSConstants.IDCANCEL: return OracleVSGMsgBoxBtn.Cancel;
                case VSConstants.IDIGNORE: return OracleVSGMsgBoxBtn.Ignore;
                case VSConstants.IDNO: return OracleVSGMsgBoxBtn.No;
                case VSConstants.IDRETRY: return OracleVSGMsgBoxBtn.Retry;
                case VSConstants.IDOK: return OracleVSGMsgBoxBtn.Ok;
                case VSConstants.IDYES: return OracleVSGMsgBoxBtn.Yes;
                default: OracleSVCDbg.ThrowIf(true); return null;
            }
        }

        public System.Windows.Forms.DialogResult ShowMessageBox(string msgTitle, string msgText,
            System.Windows.Forms.MessageBoxIcon msgIcon, System.Windows.Forms.MessageBoxButtons
            msgBtns, System.Windows.Forms.MessageBoxDefaultButton msgDefBtn)
        {
            // Shows the box with the apply-to-all check box hidden and discards its state.
            bool applyToAll = false;
            return ShowMessageBox(msgTitle, msgText, msgIcon, msgBtns, msgDefBtn, false, out applyToAll);
        }

        public System.Windows.Forms.DialogResult ShowMessageBox(string msgTitle, string msgText,
            System.Windows.Forms.MessageBoxIcon msgIcon, System.Windows.Forms.MessageBoxButtons
            msgBtns, System.Windows.Forms.MessageBoxDefaultButton msgDefBtn, string applyToAllText, out bool applyToAll)
        {
            // Sets the check box caption and always shows it; the user's choice is read back after
            // the dialog closes.
            OracleUILMsgBox msgBox = new OracleUILMsgBox(this);
            msgBox.ApplyToAllText = applyToAllText;
            System.Windows.Forms.DialogResult dr = msgBox.ShowMessageBox(msgTitle, msgText, msgIcon, msgBtns, msgDefBtn, true);
            applyToAll = msgBox.ApplyToAll;
            return dr;
        }

        public System.Windows.Forms.DialogResult ShowMessageBox(string msgTitle, string msgText,
            System.Windows.Forms.MessageBoxIcon msgIcon, System.Windows.Forms.MessageBoxButtons
            msgBtns, System.Windows.Forms.MessageBoxDefaultButton msgDefBtn, bool applyToAllVisible, out bool applyToAll)
        {
            // Keeps the default check box caption and leaves its visibility to the caller.
            OracleUILMsgBox msgBox = new OracleUILMsgBox(this);
            System.Windows.Forms.DialogResult dr = msgBox.ShowMessageBox(msgTitle, msgText, msgIcon, msgBtns, msgDefBtn, applyToAllVisible);
            applyToAll = msgBox.ApplyToAll;
            return dr;
        }

        /// <summary>
        /// Displays the message box for the specified title, text, icon, buttons and default.
        /// </summary>
        /// <param name="msgTitle"></param>
        /// <param name="msgText"></param>
        /// <param name="msgIcon"></param>
        /// <param name="msgBtns"></param>
        /// <param name="msgDefBtn"></param>
        public void ShowMessageBox(string msgTitle, string msgText, int msgIcon,
            int msgBtns, int msgDefBtn, bool applyToAllVisible, out int dialogResult, out bool applyToAll)
        {
            // Integer codes are scaled to the WinForms enum values: msgIcon times 16, msgDefBtn
            // times 256, msgBtns unchanged. Example: msgIcon 2 gives 32 (MessageBoxIcon.Question),
            // msgDefBtn 1 gives 256 (Button2), and a Yes answer comes back as dialogResult 6.
            System.Windows.Forms.DialogResult retVal = ShowMessageBox(msgTitle, msgText,
                (System.Windows.Forms.MessageBoxIcon)(16 * msgIcon),
                (System.Windows.Forms.MessageBoxButtons)msgBtns, (System.Windows.Forms.MessageBoxDefaultButton)
                (256 * msgDefBtn), applyToAllVisible, out applyToAll);

            dialogResult = (int)retVal;
        }

        public System.Windows.Forms.DialogResult ShowLargeMessageBox(string msgTitle, string msgText,
            System.Windows.Forms.MessageBoxIcon msgIcon, System.Windows.Forms.MessageBoxButtons
            msgBtns, System.Windows.Forms.MessageBoxDefaultButton msgDefBtn, string applyToAllText, int lines, out bool applyToAll)
        {
            // Same as the apply-to-all overload, but calls ShowLargeMessageBox and passes the line
            // count along.
            OracleUILMsgBox msgBox = new OracleUILMsgBox(this);
            msgBox.ApplyToAllText = applyToAllText;
            System.Windows.Forms.DialogResult dr = msgBox.ShowLargeMessageBox(msgTitle, msgText, msgIcon, msgBtns, msgDefBtn, true, lines);
            applyToAll = msgBox.ApplyToAll;
            return dr;
        }

        public string GetOpenFileNameViaDlg(IntPtr hwndOwner, string caption, string filter, uint filterIndex)
        {
            // Overload without an initial folder, so the dialog starts in the user's Personal
            // folder.
            return GetOpenFileNameViaDlg(hwndOwner, caption, filter, filterIndex, null);
        }
        public string GetOpenFileNameViaDlg(IntPtr hwndOwner, string caption, string filter, uint filterIndex, string initialDir)
        {
            IVsUIShell vsUIShell = ServiceProvider.GetIVsUIShell();
            OracleSVCDbg.ThrowIf(vsUIShell == null);

            VSOPENFILENAMEW[] dataArray=new VSOPENFILENAMEW[1];
            // lStructSize must hold the marshalled size of the structure for the shell call.
            dataArray[0].lStructSize = (uint)Marshal.SizeOf(dataArray[0]);
            dataArray[0].hwndOwner = hwndOwner;
            // The file name buffer is unmanaged memory for 1024 UTF-16 characters, matching
            // nMaxFileName; it is freed once the dialog call has returned.
            dataArray[0].pwzFileName = Marshal.AllocCoTaskMem(1024 * sizeof(char));
            dataArray[0].nMaxFileName = 1024;
            if (dataArray[0].pwzFileName != IntPtr.Zero)
            {
                for (int i = 0; i < 1024; ++i)
                {
                    Marshal.WriteByte(dataArray[0].pwzFileName, i, 0); // zero the buffer
                }
            }

            //
            // Initial dir is always set
            //
            if ((initialDir != null) && (initialDir.Length > 0))
                dataArray[0].pwzInitialDir = initialDir;
            else
                dataArray[0].pwzInitialDir = Environment.GetFolderPath(
                    Environment.SpecialFolder.Personal);

            // The title is set only for a non-empty caption, so the dialog otherwise keeps its
            // default title.
            if ((caption != null) && (caption.Length > 0))
                dataArray[0].pwzDlgTitle = caption;

            //grFilter is in the following format:
            // <0>Display Text<0>Filter Text<0>...<0>...
            if ((filter != null) && (filter.Length > 0))
            {
                // The filter index is set only together with a non-empty filter.
                dataArray[0].pwzFilter = filter;
                dataArray[0].nFilterIndex = filterIndex;
            }

            // Call the VS UI shell method to Bring up the Open File dialog box
            string retFileName = null;
            int hr = vsUIShell.GetOpenFileNameViaDlg(dataArray);

            // Any result other than S_OK yields null; otherwise the chosen path is read back from
            // the buffer.
            if (hr == OracleRESCst.S_OK)
                retFileName = Marshal.PtrToStringAuto(dataArray[0].pwzFileName);

            Marshal.FreeCoTaskMem(dataArray[0].pwzFileName);

            return retFileName;
        }

        public string[] EnumProjects()
        {
            // Collects the names of all projects loaded in the solution, skipping any whose name
            // cannot be read.
            ArrayList projs = new ArrayList();

            foreach (IVsHierarchy hier in GetProjects())
            {
                string name = GetProjectName(hier);
                if (name != null)
                    projs.Add(name);
            }

            // An empty solution gives an empty array, not null.
            return (string[])projs.ToArray(typeof(string));
        }

        internal string GetProjectName(IVsHierarchy hier)
        {
            // Reads VSHPROPID_Name on the hierarchy root; returns null when the call fails or the
            // value is not a string.
            object pval;
            int hr = hier.GetProperty(VSConstants.VSITEMID_ROOT,
                (int)__VSHPROPID.VSHPROPID_Name, out pval);

            if (OracleEXTCom.FAILED(hr))
                return null;

            string val = pval as string;

            return val;
        }

        private ArrayList GetProjects()
        {
            // Enumerates only projects loaded in the solution; the empty GUID means no
            // project-type filter.
            IVsSolution sol = m_serviceProvider.GetIVsSolution();
            OracleSVCDbg.ThrowIf(sol == null);

            Guid guidEmpty = Guid.Empty;
            IEnumHierarchies enumHier;

            int hr = sol.GetProjectEnum((uint)__VSENUMPROJFLAGS.EPF_LOADEDINSOLUTION,
                ref guidEmpty, out enumHier);

            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));

            ArrayList aHierarchies = new ArrayList();

            IVsHierarchy[] rgHierarchies = new IVsHierarchy[1];

            // Fetches one hierarchy per Next call until a call returns none.
            for (; ; )
            {
                uint uiFetched;

                hr = enumHier.Next(1, rgHierarchies, out uiFetched);

                OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));

                if (uiFetched < 1)
                    break;

                IVsHierarchy hierarchy = rgHierarchies[0];

                // A fetched slot that is null is treated as an error rather than skipped.
                OracleSVCDbg.ThrowIf(hierarchy == null);

                aHierarchies.Add(hierarchy);
            }

            return aHierarchies;
        }

        public string[] GetIncludePathsOfProject(string projectName)
        {
            // Only a C# or Visual Basic project with exactly this name is matched; other project
            // kinds never are.
            DTE dte = m_serviceProvider.GetDTE() as DTE;
            EnvDTE.Solution sol = dte.Solution;
            EnvDTE.Projects projs = sol.Projects;
            EnvDTE.Project project = null;
            foreach (EnvDTE.Project proj in projs)
            {
                if ((proj.Kind == VSLangProj.PrjKind.prjKindCSharpProject) ||
                    (proj.Kind == VSLangProj.PrjKind.prjKindVBProject))
                {
                    if (proj.Name == projectName)
                    {
                        project = proj;
                        break;
                    }
                }
            }

            //
            // The specified project was not found or cannot be found (perhaps because it is not
            // loaded right now)
            //
            if (project == null)
                return new string[0];

            ArrayList includePathList = new ArrayList();
            // The project's Object gives the VSLangProj view of the project, from which its
            // ReferencePath property is read.
            VSLangProj.VSProject vsprj = project.Object as VSLangProj.VSProject;
            // ReferencePath is a semicolon-separated list; entries are trimmed and empty ones
            // dropped. Example: 'lib1; ;lib2;' yields { 'lib1', 'lib2' }.
            string refPath = vsprj.Project.Properties.Item("ReferencePath").Value as string;

            if (refPath != null)
            {
                string[] vaPaths = refPath.Split(';');
                int i = 0;
                int iLen = vaPaths.Length;
                string s;
                for (; i < iLen; ++i)
                {
                    s = vaPaths[i].Trim();
                    if (s != string.Empty)
                    {
                        includePathList.Add(s);
                    }
                }
            }

            return (string[])(includePathList.ToArray(typeof(string)));
        }

        public void GetReferencesOfProject(string projectName, out string[] refNames, out string[] refPaths)
        {
            // Both outputs start as empty arrays, so callers get empty rather than null results
            // when the project is missing or is not C# or Visual Basic.
            refNames = new string[0];
            refPaths = new string[0];

            DTE dte = m_serviceProvider.GetDTE() as DTE;
            EnvDTE.Solution sol = dte.Solution;
            EnvDTE.Projects projs = sol.Projects;
            EnvDTE.Project project = null;

            // A project whose Name cannot be read is logged and skipped, and the search goes on.
            foreach (EnvDTE.Project proj in projs)
            {
                try
                {
                    if (proj.Name == projectName)
                    {
                        project = proj;
                        break;

                    }
                }
                catch (Exception e)
                {
                    OracleSVCDbg.WriteLine(e);

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        "OracleVSGPkg.GetReferencesOfProject",
                        string.Format("Exception when getting references for the project {0}", projectName), 0, e);
                }
            }

            //
            // The specified project was not found or cannot be found (perhaps because it is not
            // loaded right now)
            //
            if (project == null)
                return;

            string[] vaRefNames = new string[0];
            string[] vaRefPaths = new string[0];

            // The kind check comes after the name match here, so a same-named project of another
            // kind ends the search with empty outputs.
            if ((project.Kind == VSLangProj.PrjKind.prjKindCSharpProject) ||
                (project.Kind == VSLangProj.PrjKind.prjKindVBProject))
            {
                VSLangProj.VSProject vsprj = project.Object as VSLangProj.VSProject;
                VSLangProj.References vsprjrefs = vsprj.References;
                vaRefNames = new string[vsprjrefs.Count];
                vaRefPaths = new string[vsprjrefs.Count];

                // The References collection is 1-based, so item i lands at index i - 1; with Count
                // 3, items 1 to 3 fill slots 0 to 2.
                for (int i = 1; i <= vsprjrefs.Count; i++)
                {
                    VSLangProj.Reference reference =
                        vsprjrefs.Item(i) as VSLangProj.Reference;

                    vaRefNames[i - 1] = reference.Name;
                    vaRefPaths[i - 1] = reference.Path;
                }
            }
            else
            {
                return;
            }

            // assign out values
            refNames = vaRefNames;
            // Outputs are assigned only after every reference was read, so a failure part-way
            // leaves the empty arrays.
            refPaths = vaRefPaths;
        }

        internal IVsHierarchy GetProject(string projectName)
        {
            // Returns the first loaded project whose name equals projectName by case-sensitive
            // comparison, or null.
            foreach (IVsHierarchy hier in GetProjects())
            {
                string foundName = GetProjectName(hier);

                if (foundName == projectName)
                    return hier;
            }

            return null;
        }

        public string GetAssemblyPathOfProject(string projectName)
        {
            // Finds the project's active configuration, walks its outputs and returns the first
            // canonical name ending in .dll or .exe, compared case-insensitively by upper-casing;
            // returns null when the project or such an output is missing.
            IVsHierarchy hier = GetProject(projectName);

            if (hier == null)
                return null;

            IVsSolutionBuildManager2 buildMgr = m_serviceProvider.GetIVsSolutionBuildManager();
            OracleSVCDbg.ThrowIf(buildMgr == null);

            IVsProjectCfg[] projCfg = new IVsProjectCfg[1];
            int rc = buildMgr.FindActiveProjectCfg(IntPtr.Zero,
                IntPtr.Zero, hier, projCfg);
            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(rc));

            IVsProjectCfg hierProjectCfg = projCfg[0];
            OracleSVCDbg.ThrowIf(hierProjectCfg == null);

            IVsEnumOutputs enumOutputs;
            rc = hierProjectCfg.EnumOutputs(out enumOutputs);
            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(rc));
            OracleSVCDbg.ThrowIf(enumOutputs == null);

            IVsOutput[] vsOutput = new IVsOutput[1];
            uint[] fetched = new uint[1];

            while (true)
            {
                // The slot is cleared before each Next so an output from the previous round is
                // never looked at again.
                vsOutput[0] = null;
                rc = enumOutputs.Next(1, vsOutput, fetched);
                OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(rc));

                uint i = fetched[0];

                // Zero fetched ends the loop; the braces that follow only scope the per-output
                // work.
                if (i < 1)
                    break;
                {
                    IVsOutput pOutput = vsOutput[0];
                    if (pOutput != null)
                    {
                        String szTemp;
                        rc = pOutput.get_CanonicalName(out szTemp);
                        OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(rc));
                        // Outputs of any other extension, such as symbol files, are passed over.
                        if (szTemp != null &&
                            (szTemp.ToUpper().EndsWith(".DLL") ||
                             szTemp.ToUpper().EndsWith(".EXE")))
                        {
                            return szTemp;
                        }
                    }
                }
            }

            return null;
        }


        #endregion

        #region Public Properties

        public OracleVSGServiceProvider ServiceProvider
        {
            get { return m_serviceProvider; }
        }

        public OracleVSGTaskProvider TaskProvider
        {
            get { return m_taskProvider; }
        }

        public IWin32Window DialogParent
        {
            get
            {
                // Wraps the shell's current dialog owner window handle, so WinForms dialogs shown
                // with it are owned by the IDE window.
                IVsUIShell vsUIShell = ServiceProvider.GetIVsUIShell();
                OracleSVCDbg.ThrowIf(vsUIShell == null);
                IntPtr hwndDialogOwnerHandle;
                vsUIShell.GetDialogOwnerHwnd(out hwndDialogOwnerHandle);
                return new OracleWinWrapper(hwndDialogOwnerHandle);
            }
        }

        public void UpdateCommands()
        {
            try
            {
                // Asks the in-place component UI manager to refresh command UI; a failure is only
                // logged.
                IOleInPlaceComponentUIManager serviceIOIPCompMgr = ServiceProvider.GetIOleInPlaceComponentUIManager();
                int val = serviceIOIPCompMgr.UpdateUI(0, 0, 0);
                OracleSVCDbg.Assert(val == OracleRESCst.S_OK);
            }
            catch(Exception e)
            {
                OracleSVCDbg.WriteLine(e);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleVSGPkg.UpdateCommands", "Exception when informing Visual Studio the Oracle Developer Tools visible ui has changed",
                    0, e);
            }            
        }

        #endregion

        #region Event Handlers

        private void OnCmdTargetChanged(object sender, EventArgs e)
        {
            // Runs on every change of the shared command target, so the shell re-queries command
            // status after each change.
            UpdateCommands();
        }//OnCmdTargetChanged

        #endregion

        #region IOleServiceProvider Implementation

        int IOleServiceProvider.QueryService(ref Guid sid, ref Guid iid, out IntPtr ppvObj)
        {
            // Output starts as null and hr as S_OK; each branch picks an object for the service id
            // and fills ppvObj, and an unknown service id gives E_NOINTERFACE.
            ppvObj = IntPtr.Zero;
            int hr = 0;

            if (sid.Equals(OracleRESSat.guidOracleDevToolsSvc))
            {
                // GetIUnknownForObject adds a reference and QueryInterface adds another for the
                // caller, so the temporary IUnknown is released here to keep the count balanced;
                // the same pattern recurs in the branches below.
                IntPtr pUnknown = Marshal.GetIUnknownForObject(this);
                hr = Marshal.QueryInterface(pUnknown, ref iid, out ppvObj);
                Marshal.Release(pUnknown);
            }
            else if (sid.Equals(OracleRESSat.guidPLSQLLanguageService))
            {
                // For the language service, IUnknown requests get the service object's own
                // IUnknown, IOleComponent requests get the package's IUnknown, and any other
                // interface is queried on the service object; a null service yields E_FAIL with a
                // null output.
                if (iid.Equals(OracleEXTCom.IID_IUnknown))
                {
                    try
                    {
                        if (m_plsqlLangSvc == null)
                        {
                            hr = VSConstants.E_FAIL;

                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                "OracleVSGPkg.QueryService",
                                "Error when trying to get IUnknown interface on PL/SQL Langugage Service. PL/SQL Language Service Context not initialized",
                                hr, null);
                        }
                        else
                        {
                            // The reference added by GetIUnknownForObject goes to the caller
                            // as-is.
                            ppvObj = Marshal.GetIUnknownForObject(m_plsqlLangSvc);
                        }

                    }
                    catch (Exception e)
                    {
                        hr = VSConstants.E_FAIL;

                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                            "OracleVSGPkg.QueryService", "Exception when trying to get IUnknown interface on PL/SQL Langugage Service.",
                            0, e);
                    }

                }
                else if (iid.Equals(OracleEXTCom.IID_IOleComponent))
                {
                    try
                    {
                        if (m_plsqlLangSvc == null)
                        {
                            hr = VSConstants.E_FAIL;

                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                "OracleVSGPkg.QueryService",
                                "Error when trying to get IOleComponent interface on PL/SQL Langugage Service. PL/SQL Language Service Context not initialized",
                                hr, null);
                        }
                        else
                        {
                            // Returns the package's IUnknown, since the package itself implements
                            // IOleComponent, rather than a queried interface pointer.
                            ppvObj = Marshal.GetIUnknownForObject(this);
                        }

                    }
                    catch (Exception e)
                    {
                        hr = VSConstants.E_FAIL;

                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                            "OracleVSGPkg.QueryService", "Exception when trying to get IOleComponent interface on PL/SQL Langugage Service.",
                            0, e);
                    }
                }
                else
                {
                    try
                    {
                        if (m_plsqlLangSvc == null)
                        {
                            hr = VSConstants.E_FAIL;

                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                "OracleVSGPkg.QueryService", string.Format("Error when trying to get interface {0} on PL/SQL Langugage Service. PL/SQL Language Service Context not initialized",
                                iid.ToString()),
                                hr, null);
                        }
                        else
                        {
                            IntPtr pUnknown = Marshal.GetIUnknownForObject(m_plsqlLangSvc);
                            hr = Marshal.QueryInterface(pUnknown, ref iid, out ppvObj);
                            Marshal.Release(pUnknown);
                        }
                    }
                    catch (Exception e)
                    {
                        hr = VSConstants.E_FAIL;

                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                            "OracleVSGPkg.QueryService", string.Format("Exception when trying to get interface {0} on PL/SQL Langugage Service.",
                            iid.ToString()),
                            hr, e);
                    }
                }
            }
            else if (sid.Equals(OracleRESSat.guidSqlLangService))
            {
                // Same three-way handling as the PL/SQL branch, against the SQL language service.
                if (iid.Equals(OracleEXTCom.IID_IUnknown))
                {
                    try
                    {
                        if (m_sqlLangSvc == null)
                        {
                            hr = VSConstants.E_FAIL;

                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                "OracleVSGPkg.QueryService",
                                "Error when trying to get IUnknown interface on SQL Langugage Service. SQL Language Service Context not initialized",
                                hr, null);
                        }
                        else
                        {
                            ppvObj = Marshal.GetIUnknownForObject(m_sqlLangSvc);
                        }

                    }
                    catch (Exception e)
                    {
                        hr = VSConstants.E_FAIL;

                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                            "OracleVSGPkg.QueryService", "Exception when trying to get IUnknown interface on SQL Langugage Service.",
                            hr, e);
                    }

                }
                else if (iid.Equals(OracleEXTCom.IID_IOleComponent))
                {
                    try
                    {
                        if (m_sqlLangSvc == null)
                        {
                            hr = VSConstants.E_FAIL;

                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                "OracleVSGPkg.QueryService",
                                "Error when trying to get IOleComponent interface on SQL Langugage Service. SQL Language Service Context not initialized",
                                hr, null);
                        }
                        else
                        {
                            ppvObj = Marshal.GetIUnknownForObject(this);
                        }

                    }
                    catch (Exception e)
                    {
                        hr = VSConstants.E_FAIL;

                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                            "OracleVSGPkg.QueryService", "Exception when trying to get IOleComponent interface on SQL Langugage Service.",
                            hr, e);
                    }
                }
                else
                {
                    try
                    {
                        if (m_sqlLangSvc == null)
                        {
                            hr = VSConstants.E_FAIL;

                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                "OracleVSGPkg.QueryService", string.Format("Error when trying to get interface {0} on SQL Langugage Service. SQL Language Service Context not initialized",
                                iid.ToString()),
                                hr, null);
                        }
                        else
                        {
                            IntPtr pUnknown = Marshal.GetIUnknownForObject(m_sqlLangSvc);
                            hr = Marshal.QueryInterface(pUnknown, ref iid, out ppvObj);
                            Marshal.Release(pUnknown);
                        }
                    }
                    catch (Exception e)
                    {
                        hr = VSConstants.E_FAIL;

                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                            "OracleVSGPkg.QueryService", string.Format("Exception when trying to get interface {0} on SQL Langugage Service.",
                            iid.ToString()),
                            hr, e);
                    }
                }
            }
            else if (sid.Equals(OracleRESSat.guidCLRService))
            {
                // The CLR service answers only its own interface id, queried on the package
                // itself; any other id yields E_NOINTERFACE.
                if (iid.Equals(OracleRESSat.guidCLRInterface))
                {
                    IntPtr pUnknown = Marshal.GetIUnknownForObject(this); // This is our dispatch interface
                    hr = Marshal.QueryInterface(pUnknown, ref iid, out ppvObj);
                    Marshal.Release(pUnknown);
                    if (!OracleEXTCom.SUCCEEDED(hr))
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                            "OracleVSGPkg.QueryService", "Error when trying to get CLR interface on Oracle CLR Service.",
                            hr, null);
                    }
                }
                else
                    hr = VSConstants.E_NOINTERFACE;
            }

            else if (sid.Equals(typeof(Oracle.VsDevTools.DDEX.OracleProviderObjectFactory).GUID))
            {
                // Both DDEX generations are keyed by the GUID of their factory type and hand out
                // their shared ProviderObjectFactory.
                IntPtr pUnknown = Marshal.GetIUnknownForObject(Oracle.VsDevTools.DDEX.OracleProviderUtilities.ProviderObjectFactory);
                hr = Marshal.QueryInterface(pUnknown, ref iid, out ppvObj);
                Marshal.Release(pUnknown);
            }
            else if (sid.Equals(typeof(Oracle.VsDevTools.DDEX2.OracleProviderObjectFactory).GUID))
            {
                IntPtr pUnknown = Marshal.GetIUnknownForObject(Oracle.VsDevTools.DDEX2.OracleProviderUtilities.ProviderObjectFactory);
                hr = Marshal.QueryInterface(pUnknown, ref iid, out ppvObj);
                Marshal.Release(pUnknown);
            }
            else if (sid.Equals(OracleRESSat.guidOracleInputOutputSvc))
            {
                // The input/output and message box services follow the CLR pattern: one accepted
                // interface id, queried on the package.
                if (iid.Equals(OracleRESSat.guidOracleInputOutputInterface))
                {
                    IntPtr pUnknown = Marshal.GetIUnknownForObject(this); // This is our dispatch interface
                    hr = Marshal.QueryInterface(pUnknown, ref iid, out ppvObj);
                    Marshal.Release(pUnknown);
                    if (!OracleEXTCom.SUCCEEDED(hr))
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                            "OracleVSGPkg.QueryService", "Error when trying to get OracleInputOutput interface on Oracle Input Output Service.",
                            hr, null);
                    }
                }
                else
                    hr = VSConstants.E_NOINTERFACE;
            }
            else if (sid.Equals(OracleRESSat.guidMessageBoxService))
            {
                if (iid.Equals(OracleRESSat.guidMessageBoxInterface))
                {
                    IntPtr pUnknown = Marshal.GetIUnknownForObject(this); // This is our dispatch interface
                    hr = Marshal.QueryInterface(pUnknown, ref iid, out ppvObj);
                    Marshal.Release(pUnknown);
                    if (!OracleEXTCom.SUCCEEDED(hr))
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                            "OracleVSGPkg.QueryService", "Error when trying to get MessageBox interface on Message Box Service",
                            hr, null);
                    }
                }
                else
                    hr = VSConstants.E_NOINTERFACE;
            }
            else
                hr = VSConstants.E_NOINTERFACE;

            return hr;
        }//QueryService

        #endregion

        #region IOLEComponent Implementation

        /// <summary>
        /// No component-level cleanup; package teardown happens in Close.
        /// </summary>
        void IOLEComponent.Terminate()
        {
        }

        int IOLEComponent.FDoIdle(uint grfidlef)
        {
            try
            {
                // The lowest bit of grfidlef marks a periodic idle pass (OLEIDLEF_PERIODIC).
                m_idleIsPeriodic = (grfidlef & 1) != 0;

                lock (m_idleEventHandlersLock)
                {
                    // The snapshot is rebuilt under the lock only while the changed flag is set,
                    // so the handlers run below from a list no other thread is editing.
                    if (m_idleEventHandlersChanged)
                    {
                        m_idleEventHandlersCopy.Clear();
                        m_idleEventHandlersCopy.AddRange(m_idleEventHandlers);
                        m_idleEventHandlersChanged = true;
                    }
                }

                // Handlers run outside the lock on the snapshot, so a handler that adds or removes
                // Idle handlers changes only the live list; a throwing handler ends the pass for
                // the rest of the snapshot, after logging.
                foreach (EventHandler eh in m_idleEventHandlersCopy)
                    eh(this, new EventArgs());
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleVSGPkg.FDoIdle", "Exception when doing idle time processing",
                    0, e);
            }

            // FALSE tells the component manager that no more idle time is needed for now.
            return (int)OracleRESCst.FALSE;
        }

        int IOLEComponent.FContinueMessageLoop(uint uReason, IntPtr pvLoopData,
            Microsoft.VisualStudio.OLE.Interop.MSG[] pMsgPeeked)
        {
            // TRUE lets the message loop keep running.
            return (int)OracleRESCst.TRUE;
        }

        int IOLEComponent.FPreTranslateMessage(
            Microsoft.VisualStudio.OLE.Interop.MSG[] pMsg)
        {
            // FALSE means the message is not consumed and goes on to normal translation.
            return (int)OracleRESCst.FALSE;
        }

        int IOLEComponent.FQueryTerminate(int fPromptUser)
        {
            return (int)OracleRESCst.TRUE;  // ok to terminate
        }

        int IOLEComponent.FReserved1(uint dwReserved, uint message,
            IntPtr wParam, IntPtr lParam)
        {
            return (int)OracleRESCst.TRUE;
        }

        IntPtr IOLEComponent.HwndGetWindow(uint dwWhich, uint dwReserved)
        {
            // No window is associated with this component.
            return IntPtr.Zero;
        }

        void IOLEComponent.OnActivationChange(IOLEComponent pic,
            int fSameComponent,
            Microsoft.VisualStudio.OLE.Interop.OLECRINFO[] pcrinfo,
            int fHostIsActivating, Microsoft.VisualStudio.OLE.Interop.OLECHOSTINFO[] pchostinfo,
            uint dwReserved)
        {

        }

        void IOLEComponent.OnAppActivate(int fActive, uint dwOtherThreadID)
        {
        }

        void IOLEComponent.OnEnterState(uint uStateID, int fEnter)
        {
        }

        void IOLEComponent.OnLoseActivation()
        {
        }
        #endregion

        #region Private Idle Processing

        /// <summary>
        /// Custom accessors keep handlers in m_idleEventHandlers under m_idleEventHandlersLock and
        /// set the changed flag, so subscribers on any thread go through the same lock and FDoIdle
        /// sees the change on its next pass.
        /// </summary>
        internal event EventHandler Idle
        {
            add
            {
                lock (m_idleEventHandlersLock)
                {
                    m_idleEventHandlers.Add(value);
                    m_idleEventHandlersChanged = true;
                }
            }
            remove
            {
                lock (m_idleEventHandlersLock)
                {
                    // ArrayList.Remove drops only the first matching handler and does nothing when
                    // it is absent.
                    m_idleEventHandlers.Remove(value);
                    m_idleEventHandlersChanged = true;
                }
            }
        }

        private void OnIdleDoLangSvc(object sender, EventArgs args)
        {
            try
            {
                // Each language service that exists gets its idle slice, with the periodic flag
                // from the current FDoIdle pass.
                if (m_plsqlLangSvc != null)
                    m_plsqlLangSvc.OnIdle(m_idleIsPeriodic);

                if (m_sqlLangSvc != null)
                    m_sqlLangSvc.OnIdle(m_idleIsPeriodic);

            }
            catch (Exception e)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleVSGPkg.OnIdleDoLangSvc", "Exception when doing idle time processing for PL/SQL or SQL language service",
                    0, e);
            }
        }

        #endregion

        #region IVsTaskProvider Member

        /// <summary>
        /// All IVsTaskProvider members return S_OK with empty or null outputs: no enumerator, no
        /// image list, zero subcategories and an empty re-registration key.
        /// </summary>
        int IVsTaskProvider.EnumTaskItems(out IVsEnumTaskItems ppenum)
        {
            // Not Implemented
            ppenum = null;
            return OracleRESCst.S_OK;
        }

        int IVsTaskProvider.ImageList(out IntPtr phImageList)
        {
            // Not Implemented
            phImageList = IntPtr.Zero;
            return OracleRESCst.S_OK;
        }

        int IVsTaskProvider.SubcategoryList(uint cbstr, string[] rgbstr, out uint pcActual)
        {
            // Not Implemented
            pcActual = 0;
            return OracleRESCst.S_OK;
        }

        int IVsTaskProvider.OnTaskListFinalRelease(IVsTaskList pTaskList)
        {
            // Not Implemented
            return OracleRESCst.S_OK;
        }

        int IVsTaskProvider.ReRegistrationKey(out string pbStrKey)
        {
            // Not Implemented
            pbStrKey = string.Empty;
            return OracleRESCst.S_OK;
        }

        #endregion

        internal static OracleVSGPkg LoadPackage(IVsShell vsShell)
        {
            Guid g;

            // Uses the loaded instance when IsPackageLoaded succeeds with a package; otherwise the
            // shell is asked to load it.
            g = OracleRESSat.guidPkg;
            IVsPackage pkg;
            int hr = vsShell.IsPackageLoaded(ref g, out pkg);
            if (pkg == null || hr != OracleRESCst.S_OK)
            {
                // g is reset because it was passed by ref to IsPackageLoaded and is passed by ref
                // again.
                g = OracleRESSat.guidPkg;
                hr = vsShell.LoadPackage(ref g, out pkg);
                OracleSVCDbg.ThrowIf(hr != OracleRESCst.S_OK);
                OracleSVCDbg.Assert(pkg != null);
            }

            OracleSVCDbg.Assert(pkg is OracleVSGPkg);

            // The as-cast means a package of another type comes back as null.
            return pkg as OracleVSGPkg;
        }//LoadPackage

        internal void ForceGCOnNextIdle()
        {
            // Repeated requests before the next idle pass share one subscription; OnIdleForceGC
            // clears the flag.
            if (m_gcOnNextIdle)
                return;

            m_gcOnNextIdle = true;
            Idle += OnIdleForceGC;
        }

        private void OnIdleForceGC(object sender, EventArgs args)
        {
            // Collects once, then clears the flag and unsubscribes; removing itself during FDoIdle
            // works because FDoIdle iterates a snapshot.
            GC.Collect();
            m_gcOnNextIdle = false;
            Idle -= OnIdleForceGC;
        }

        internal bool IsDebuggerRunning
        {
            // True in run and break mode, false only in design mode.
            get { return m_dbgMode != DBGMODE.DBGMODE_Design; }
        }


        public int OnModeChange(DBGMODE dbgmodeNew)
        {
            // Going from Design to Run with the debug host allowing application debugging posts
            // command 90 of the package command set; reading VSGDebugHost here creates the host if
            // needed. If posting fails, the shell's error text is logged and shown in a critical
            // message box.
            if (m_dbgMode == DBGMODE.DBGMODE_Design && dbgmodeNew == DBGMODE.DBGMODE_Run &&
                VSGDebugHost.CanStartAppDbg())
            {
                //this is called when the user hits F5
                Guid guidCmd = OracleRESSat.guidCmdSet;

                object oblnCustomizedCmd = null;

                // PostExecCommand queues the command instead of running it inside this debugger
                // callback.
                int hr = ServiceProvider.GetIVsUIShell().PostExecCommand(
                    ref guidCmd, 90, 0, ref oblnCustomizedCmd);

                if (hr != 0)
                {
                    string strErrMsg;
                    ServiceProvider.GetIVsUIShell().GetErrorInfo(out strErrMsg);

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                        "OracleVSGPkg.OnModeChange", "Error when starting PL/SQL Debugging.Could not begin PL/SQL debugging. " + strErrMsg,
                            hr, null);

                    ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
                        string.Format(OracleSVCRes.GetString(OracleRESStr.MsgPLSQLDebugStartDebugFailed) + " {0}", strErrMsg),
                         0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
                }
            }

            try
            {
                // Records the new mode and raises IsDebuggerRunningChanged only when the running
                // state flips. Example: Design to Run raises it, Run to Break does not, Break to
                // Design does.
                if (m_dbgMode != dbgmodeNew)
                {
                    bool fWasBreak = IsDebuggerRunning;
                    m_dbgMode = dbgmodeNew;

                    if ((IsDebuggerRunning != fWasBreak) && IsDebuggerRunningChanged != null)
                    {
                        // Subscriber exceptions are caught here, logged and kept from reaching the
                        // debugger.
                        try
                        {
                            IsDebuggerRunningChanged(this, new EventArgs());
                        }
                        catch (Exception e)
                        {
                            OracleSVCDbg.WriteLine(e);
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                "OracleVSGPkg.OnModeChanged", "Exception when trying to check if Visual Studio debugging mode has changed",
                                0, e);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleVSGPkg.OnModeChanged", "Exception when processing OnModeChanged event",
                    0, e);
            }

            // S_OK is returned whether or not starting PL/SQL debugging worked.
            return VSConstants.S_OK;
        }//OnModeChange

        internal OracleVSGDebugHost VSGDebugHost
        {
            get
            {
                // Created on first access and kept until Close disposes it.
                if (m_dbgHost == null)
                    m_dbgHost = new OracleVSGDebugHost(this);

                return m_dbgHost;
            }
        }
        public OracleUILDBProjectServices DBProjectServices
        {
            get { return m_uilDBProjSvc; }
        }

        #region Private data
        /// <summary>
        /// Cache for VisualStudioVersion.
        /// </summary>
        private string m_vsVersion = null;
        /// <summary>
        /// Backs ActiveQueryCommands; created on first access.
        /// </summary>
        internal Hashtable m_activeQueryCommands = null;
        protected OracleMLSPLSQLLanguageService m_plsqlLangSvc;
        protected OracleMLSSQLLanguageService m_sqlLangSvc;
        /// <summary>
        /// Close unregisters statement tracing only when this is above zero.
        /// </summary>
        private uint m_traceLevel;
        #endregion

        #region Private call back

        /// <summary>
        /// IAsyncResult that runs one callback either at once or on the next idle pass of the
        /// package, then marks itself completed and signals its wait handle. Callback exceptions
        /// are logged and never reach the caller; completion is still signalled.
        /// </summary>
        private class OracleVSGAsyncCallback : IAsyncResult
        {
            private AsyncCallback m_callback;
            private bool m_isCompleted;
            private System.Threading.ManualResetEvent m_asyncWaitHandle;
            private object m_asyncState;
            private object m_lock;
            private bool m_completedSynchronously;
            private OracleVSGPkg m_vsgPkg;
            // The idle event handler is used by this, hence, this must be marked private in
            // this package and is not available outside for general use.
            private EventHandler m_idleEventHandler;

            /// <summary>
            /// Starts incomplete with an unsignalled manual-reset handle; once set, the handle
            /// stays signalled.
            /// </summary>
            public OracleVSGAsyncCallback(
                AsyncCallback callback, object asyncState)
            {
                m_callback = callback;
                m_isCompleted = false;
                m_asyncWaitHandle = new System.Threading.ManualResetEvent(false);
                m_asyncState = asyncState;
                m_lock = new object();
            }

            public object AsyncState
            {
                get { return m_asyncState; }
            }

            public System.Threading.WaitHandle AsyncWaitHandle
            {
                get { return m_asyncWaitHandle; }
            }

            public bool IsCompleted
            {
                get
                {
                    // Reads of the completion fields take the same lock that Execute uses when
                    // writing them.
                    lock (m_lock) { return m_isCompleted; }
                }
            }

            public bool CompletedSynchronously
            {
                get
                {
                    lock (m_lock) { return m_completedSynchronously; }
                }
            }

            public void ExecuteSynchronously()
            {
                // Runs on the calling thread and records CompletedSynchronously as true.
                Execute(true);
            }

            public void ExecuteOnIdle(OracleVSGPkg vsgPkg)
            {
                // A second call while still waiting for idle is ignored, so the callback is
                // subscribed at most once at a time.
                if (m_vsgPkg != null)
                    return;

                m_vsgPkg = vsgPkg;
                // The delegate is kept in a field so that the same instance can be removed from
                // Idle later.
                m_idleEventHandler = new EventHandler(OnIdle);
                m_vsgPkg.Idle += m_idleEventHandler;
            }

            private void OnIdle(object sender, EventArgs args)
            {
                // Guards against a late idle call after the handler has already run and detached.
                if (m_vsgPkg == null)
                    return;

                // Runs the callback, then unsubscribes; since FDoIdle iterates a snapshot,
                // removing itself here does not disturb the current pass.
                Execute(false);
                m_vsgPkg.Idle -= m_idleEventHandler;
                m_vsgPkg = null;
            }

            private void Execute(bool synchronous)
            {
                try
                {
                    // The callback receives this object as its IAsyncResult, which carries the
                    // caller's state.
                    m_callback.Invoke(this);
                }
                catch (Exception e)
                {
                    OracleSVCDbg.WriteLine(e);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        "OracleVSGPkg.OracleVSGAsyncCallback.Execute", "Exception when executing callback",
                        0, e);
                }

                // Completion is recorded and signalled even when the callback threw.
                lock (m_lock)
                {
                    m_isCompleted = true;
                    m_asyncWaitHandle.Set();
                    m_completedSynchronously = synchronous;
                }
            }
        }
        #endregion Private call back

        internal IAsyncResult InvokeIdle(AsyncCallback callback, object state)
        {
            // Defers the callback to the next idle pass and returns at once; callers can wait on
            // AsyncWaitHandle or poll IsCompleted.
            OracleVSGAsyncCallback asyncCallback = new OracleVSGAsyncCallback(
                callback, state);

            asyncCallback.ExecuteOnIdle(this);

            return asyncCallback;
        }

        internal IAsyncResult InvokeInUIThread(AsyncCallback callback, object state)
        {
            // On the UI thread the callback runs before this returns, with CompletedSynchronously
            // true; from any other thread it is queued for idle time like InvokeIdle.
            if (System.Threading.Thread.CurrentThread == m_uiThread)
            {
                OracleVSGAsyncCallback asyncCallback = new OracleVSGAsyncCallback(
                    callback, state);

                asyncCallback.ExecuteSynchronously();

                return asyncCallback;
            }
            else
            {
                return InvokeIdle(callback, state);
            }
        }

        public System.Threading.Thread UIThread
        {
            get { return m_uiThread; }
        }

        public Hashtable ActiveQueryCommands
        {
            get
            {
                // Created on first access; WriteToOutput looks commands up by their SQL*Plus
                // context pointer.
                if (m_activeQueryCommands == null)
                {
                    m_activeQueryCommands = new Hashtable();
                }
                return m_activeQueryCommands;
            }
        }

        internal void KeepAlive(object obj)
        {
            // Holding the object in this list keeps it reachable until StopKeepAlive removes it;
            // adding the same object twice needs two removals, since ArrayList.Remove drops one
            // occurrence.
            if (m_keepAliveObjects == null)
                m_keepAliveObjects = new ArrayList(3);

            m_keepAliveObjects.Add(obj);
        }

        internal void StopKeepAlive(object obj)
        {
            try
            {
                // Does nothing before the first KeepAlive or when the list is empty; removing an
                // absent object is a no-op.
                if ((m_keepAliveObjects != null) && (m_keepAliveObjects.Count > 0))
                {
                    m_keepAliveObjects.Remove(obj);
                }
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleVSGPkg.OracleVSGAsyncCallback.StopKeepAlive", "Exception when removing keep alive objects",
                    0, e);
            }
        }

        internal string ApplicationRegistryRoot
        {
            get
            {
                // Reads the shell's virtual registry root once and caches it; on a failed call or
                // a non-string value it returns an empty string without caching, so the next
                // access asks again.
                if (m_vsRegistryRoot == null)
                {
                    IVsShell vsshell = m_serviceProvider.GetIVsShell();

                    object param;
                    int val = vsshell.GetProperty((int)__VSSPROPID.VSSPROPID_VirtualRegistryRoot, out param);
                    if (val != 0)
                    {
                        return string.Empty;
                    }
                    if (param != null && param is string)
                        m_vsRegistryRoot = param as string;
                    else
                    {
                        // No shell available - Setup
                        return string.Empty;
                    }
                }

                return m_vsRegistryRoot;
            }
        }//ApplicationRegistryRoot

        #region IOracleInputOutput Member
        /// <summary>
        /// GetInputValue
        /// </summary>
        /// <param name="inputPromptMsgPtr"></param>
        /// <param name="inputSource"></param>
        /// <param name="newValuePtr"></param>
        /// <returns></returns>
        int IOracleInputOutput.GetInputValue(IntPtr inputPromptMsgPtr, int inputSource,
            out IntPtr newValuePtr)
        {
            // Reads the prompt as a Unicode string and fetches a value from the source that
            // inputSource names; the undefined source returns E_FAIL, and any other unknown source
            // returns S_OK with a zero pointer.
            string vstrPrompt = null;
            int ret = OracleRESCst.S_OK;
            newValuePtr = IntPtr.Zero;
            string vstrVal = string.Empty;

            try
            {
                vstrPrompt = Marshal.PtrToStringUni(inputPromptMsgPtr);

                switch ((OracleVsInputSource)inputSource)
                {
                    case OracleVsInputSource.INPUTSOURCE_UNDEFINED:
                        ret = VSConstants.E_FAIL;
                        break;

                    case OracleVsInputSource.RunSQLPlus_Dialog:
                        vstrVal = OracleUILGlobal.UILRunSqlplusDialog.GetInputValue(vstrPrompt);
                        // The answer is copied to CoTaskMem as UTF-16 and the native caller takes
                        // ownership of that memory.
                        newValuePtr = Marshal.StringToCoTaskMemUni(vstrVal);
                        //the unmanged memory will be free later
                        vstrVal = null;
                        break;

                    case OracleVsInputSource.Parameterprompt_Dialog:
                        // Parameter prompts are answered by the database project services, which
                        // return the pointer themselves; if those services are not set, the
                        // resulting exception becomes E_FAIL.
                        newValuePtr = DBProjectServices.GetSQLInputParamValue(vstrPrompt);
                        break;

                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                ret = VSConstants.E_FAIL;

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleVSGPkg.GetInputValue", string.Format("Exception when processing get input value for input source {0}",
                    inputSource), 0, e);
            }

            return ret;
        }//GetInputValue

        /// <summary>
        /// WriteToOutput
        /// </summary>
        /// <param name="sqlPlusCtx"></param>
        /// <param name="outputMsgPtr"></param>
        /// <param name="outputMsgLen"></param>
        /// <param name="outputTarget"></param>
        /// <returns></returns>
        int IOracleInputOutput.WriteToOutput(System.IntPtr sqlPlusCtx, System.IntPtr outputMsgPtr,
            int outputMsgLen, int outputTarget)
        {
            int ret = OracleRESCst.S_OK;
            string strOutputMsg = null;
            try
            {
                // The message is read as a null-terminated Unicode string; outputMsgLen is used
                // only in the error log.
                strOutputMsg = Marshal.PtrToStringUni(outputMsgPtr);
                switch ((OracleVsOutputTarget)outputTarget)
                {
                    case OracleVsOutputTarget.OracleOutputPane_OutputWindow:
                        OracleUILGlobal.VSGOutputWindowPane.DisplayOutputString(strOutputMsg);
                        break;

                    case OracleVsOutputTarget.OracleOutputPane_QueryWindow:
                        // Query-window output goes to the command registered under this SQL*Plus
                        // context; output for an unknown context is dropped.
                        OracleUILQueryCommand command =
                            (OracleUILQueryCommand)(ActiveQueryCommands[sqlPlusCtx]);
                        if (command != null)
                            command.ProcessResult(strOutputMsg);
                        break;

                    case OracleVsOutputTarget.OUTPUTTARGET_UNDEFINED:
                        break;
                }
            }
            catch (Exception e)
            {
                ret = VSConstants.E_FAIL;

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                   "OracleVSGPkg.WriteToOutput", string.Format("Exception when writing message of length {0} to output target {1}",
                   outputMsgLen, outputTarget), ret, e);
            }

            return ret;
        }//WriteToOutput

        /// <summary>
        /// UpdateStatusMessage
        /// </summary>
        /// <param name="msgPtr"></param>
        /// <returns></returns>
        int IOracleInputOutput.UpdateStatusMessage(IntPtr msgPtr)
        {
            int ret = OracleRESCst.S_OK;
            string strMsgToDisplay = null;
            try
            {
                // Unlike the other callbacks, this one reads its argument as a BSTR.
                strMsgToDisplay = Marshal.PtrToStringBSTR(msgPtr);
                OracleUILGlobal.UILRunSqlplusDialog.UpdateStatusMessage(strMsgToDisplay);
            }
            catch (Exception e)
            {
                ret = VSConstants.E_FAIL;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleVSGPkg.UpdateStatusMessage", "Exception when updating status message in the Run SLQ*Plus dialog status bar",
                    ret, e);
            }
            return ret;
        }//UpdateStatusMessage

        /// <summary>
        /// ClearOutput
        /// </summary>
        /// <param name="outputTarget"></param>
        /// <returns></returns>
        int IOracleInputOutput.ClearOutput(int outputTarget)
        {
            int ret = OracleRESCst.S_OK;
            try
            {
                // Only the output window pane can be cleared; every other target is accepted and
                // ignored.
                switch ((OracleVsOutputTarget)outputTarget)
                {
                    case OracleVsOutputTarget.OracleOutputPane_OutputWindow:
                        OracleUILGlobal.VSGOutputWindowPane.Clear();
                        break;

                    case OracleVsOutputTarget.OUTPUTTARGET_UNDEFINED:
                        break;

                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                ret = VSConstants.E_FAIL;

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleVSGPkg.ClearOutput", string.Format("Exception when clearing all messages from the output target {0}",
                    outputTarget), ret, e);
            }
            return ret;
        }//ClearOutput

        /// <summary>
        /// PrintStartedMsg
        /// </summary>
        /// <param name="fileNamePtr"></param>
        /// <param name="connInfoPtr"></param>
        /// <returns></returns>
        int IOracleInputOutput.PrintStartedMsg(IntPtr fileNamePtr, IntPtr connInfoPtr)
        {
            int ret = OracleRESCst.S_OK;
            string strFrName = null;
            string strConnInfo = null;
            try
            {
                strFrName = Marshal.PtrToStringUni(fileNamePtr);
                strConnInfo = Marshal.PtrToStringUni(connInfoPtr);

                // An empty file name stands for running a selection, and a leading '@' is
                // stripped. Example: '@setup.sql' is shown as 'setup.sql', while the connection
                // info always gets an '@' prefix.
                if (strFrName == string.Empty)
                {
                    strFrName = OracleSVCRes.GetString(OracleRESStr.MsgSelectedStatements);
                }
                else if (strFrName.StartsWith("@"))
                {
                    strFrName = strFrName.Remove(0, 1);
                }

                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
                    OracleSVCRes.GetString(OracleRESStr.MsgExecuting), strFrName, "@" + strConnInfo));
            }
            catch (Exception e)
            {
                ret = VSConstants.E_FAIL;

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleVSGPkg.PrintStartedMsg", string.Format("Exception when printing started message to the Oracle Output Window Pane"),
                    ret, e);
            }
            return ret;
        }

        /// <summary>
        /// PrintDoneMsg
        /// </summary>
        /// <returns></returns>
        int IOracleInputOutput.PrintDoneMsg()
        {
            // Unlike the other callbacks, this one has no try block, so an exception from the pane
            // is not caught here.
            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
            return OracleRESCst.S_OK;
        }//PrintDoneMsg

        /// <summary>
        /// PrintCancelledMsg
        /// </summary>
        /// <returns></returns>
        int IOracleInputOutput.PrintCancelledMsg()
        {
            // The cancel text comes from the string resources and is written to the output window
            // pane.
            OracleUILGlobal.VSGOutputWindowPane.DisplayOutputString(
                OracleSVCRes.GetString(OracleRESStr.MsgCancelledByUser));
            return OracleRESCst.S_OK;
        }//PrintCancelledMsg

        #endregion IOracleInputOutput Member

        internal string VisualStudioVersion
        {
            get
            {
                if (m_vsVersion == null)
                {
                    // Takes the text after the last backslash of the registry root. Example: root
                    // 'A\B\10.0' gives '10.0'; with no backslash, or one only at position 0, the
                    // value stays null and is computed again on the next access.
                    string root = ApplicationRegistryRoot;
                    int idx = root.LastIndexOf('\\');

                    if (idx > 0)
                    {
                        idx++;
                        m_vsVersion = root.Substring(idx).Trim();
                    }
                }
                return m_vsVersion;
            }
        }

        internal uint TraceLevel
        {
            get { return m_traceLevel; }
        }

        internal OracleMLSPLSQLLanguageService PLSQLLanguageService
        {
            get
            {
                return m_plsqlLangSvc;
            }
        }
    }//OracleVSGPkg
}
