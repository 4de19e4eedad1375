/*
 * Visual Studio package that hosts the Oracle developer tools: it connects the shell's services
 * and commands to the tools' own global objects and tears them down again when the package closes.
 * Shell calls arrive through explicit COM interface methods. Command routing goes first to
 * OracleUILGlobal.CmdTarget. QueryService hands out the package, its language services or the
 * provider factories, chosen by service GUID. IOleComponent.FDoIdle drives the private Idle event.
 * Work from other threads reaches the UI thread through InvokeInUIThread or InvokeIdle, which both
 * wrap a callback in OracleVSGAsyncCallback and signal completion through its wait handle. Project
 * helpers read the solution through IVsSolution and the DTE automation model, and the
 * IOracleInputOutput callbacks route SQL*Plus prompts and output to dialogs, the output pane or a
 * query window.
 */
namespace Oracle.VsDevTools
{
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Data;
    using Microsoft.VisualStudio.Data.Services;
    using Microsoft.VisualStudio.OLE.Interop;
    using Microsoft.VisualStudio.Project;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;
    using Oracle.Management.Omo;
    using Oracle.VsDevTools.DDEX;
    using Oracle.VsDevTools.DDEX2;
    using System;
    using System.Collections;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;
    using Oracle.VsDevTools.SchemaCompare.UI;
    using Oracle.VsDevTools.SchemaCompare.UserInterface;

    [ProvideOptionPage(typeof(OracleUIVOptionsPLSQLDebugPageProvider), "Oracle Developer Tools", "PL/SQL Debugging", 3001, 3003, true),
     ProvideOptionPage(typeof(OracleUIVOptionsExplainPlanPageProvider), "Oracle Developer Tools", "Query Window", 3001, 3004, true),
     Guid("D601BB95-E404-4a8e-9F24-5C1A462426CE"),
     ProvideOptionPage(typeof(Oracle.VsDevTools.DDEX_Interface.OracleProviderDDEXOptionsPageProvider), "Oracle Developer Tools", "Data Connections", 3001, 3005, true),
     ProvideOptionPage(typeof(OracleUIVOptionsDataWindowPageProvider), "Oracle Developer Tools", "General", 3001, 3002, true),
     ComVisible(true),
     ProvideOptionPage(typeof(OracleUIVOptionsEntityDesignerPageProvider), "Oracle Developer Tools", "Entity Designer", 3001, 3007, true),
     ProvideOptionPage(typeof(OracleUIVScFiltersOptionsPageProvider), "Schema Compare", "Filters", 3010, 3012, true),
     ProvideOptionPage(typeof(OracleUIVPLSQLParametersOptionsPageProvider), "Oracle Developer Tools", "PL/SQL Compiler Options", 3001, 3006, true),
     ProvideOptionPage(typeof(OracleUIVScObjectTypesOptionsPageProvider), "Schema Compare", "Object Types", 3010, 3011, true)]
    public partial class OracleVSGPkg : ProjectPackage, IOleCommandTarget, IVsInstalledProduct, Microsoft.VisualStudio.OLE.Interop.IServiceProvider, IOleComponent, IVsDebuggerEvents, IVsTaskProvider, IOracleInputOutput, IOracleMessageBox
    {
        /// <summary>
        /// Source of shell services for almost every method here; many entry points check it is
        /// non-null before doing work, and IVsPackageClose sets it to null as its last step, after
        /// which those checks fail.
        /// </summary>
        private OracleVSGServiceProvider m_serviceProvider;
        /// <summary>
        /// Cookies returned when services were proffered; IVsPackageClose revokes each one through
        /// IProfferService only when its value is non-zero, so zero means nothing was registered
        /// for that service.
        /// </summary>
        private uint m_odtSvcCookie;
        private uint m_plsqlLangSvcCookie;
        private uint m_sqlLangSvcCookie;
        /// <summary>
        /// Cookie from registering the SQL editor factory; IVsPackageClose unregisters it through
        /// IVsRegisterEditors when it is non-zero and then sets it back to 0.
        /// </summary>
        private uint m_sqlEdtrFactoryCookie;
        private uint m_clrSvcCookie;
        private uint m_dbProjectSvcCookie;
        /// <summary>
        /// Registration id with the OLE component manager; FRevokeComponent is called with it
        /// during close, and its result is only asserted when the id is above zero.
        /// </summary>
        private uint m_componentManagerConnectId;
        /// <summary>
        /// When true, QueryClose and IVsPackageClose skip document closing and every service
        /// teardown step, and close then runs only the statement-tracing and resource cleanup.
        /// </summary>
        private bool m_setupMode;
        /// <summary>
        /// Unregistered from the task list and set to null in IVsPackageClose; exposed read-only
        /// through TaskProvider.
        /// </summary>
        private OracleVSGTaskProvider m_taskProvider;
        /// <summary>
        /// Cookie from advising for debugger events; zero means no advise is active, and
        /// IVsPackageClose unadvises and clears it.
        /// </summary>
        private uint m_dbgEvtsCookie;
        /// <summary>
        /// Last debugger mode seen by OnModeChange; IsDebuggerRunning is true for every mode except
        /// DBGMODE_Design.
        /// </summary>
        private DBGMODE m_dbgMode;
        /// <summary>
        /// Created lazily by VSGDebugHost and disposed and nulled in IVsPackageClose, so a later
        /// read of VSGDebugHost creates a fresh host.
        /// </summary>
        private OracleVSGDebugHost m_dbgHost;
        /// <summary>
        /// Strong references added by KeepAlive so the garbage collector cannot reclaim those
        /// objects while they are listed; the list is created on first use.
        /// </summary>
        private ArrayList m_keepAliveObjects;
        /// <summary>
        /// Cached by VSRegistryRoot only after a successful shell read.
        /// </summary>
        private string m_vsRegistryRoot;
        /// <summary>
        /// Compared with the current thread in InvokeInUIThread; while it is null no thread
        /// matches, so every call goes through ThreadHelper.
        /// </summary>
        private Thread m_uiThread;
        /// <summary>
        /// Guards m_idleEventHandlers and m_idleEventHandlersChanged, which the Idle accessors
        /// change and FDoIdle reads, possibly from different threads.
        /// </summary>
        private object m_idleEventHandlersLock;
        /// <summary>
        /// Set by every add and remove on Idle; FDoIdle refreshes m_idleEventHandlersCopy from the
        /// live list while it is set.
        /// </summary>
        private bool m_idleEventHandlersChanged;
        private ArrayList m_idleEventHandlers;
        /// <summary>
        /// Snapshot that FDoIdle iterates outside the lock, so a handler can unsubscribe itself (as
        /// OnIdleForceGC and OracleVSGAsyncCallback.OnIdle do) without changing the list being
        /// enumerated.
        /// </summary>
        private ArrayList m_idleEventHandlersCopy;
        /// <summary>
        /// Periodic flag from the latest FDoIdle call, passed on to the language services by
        /// OnIdleDoLangSvc.
        /// </summary>
        private bool m_idleIsPeriodic;
        /// <summary>
        /// Keeps ForceGCOnNextIdle from subscribing OnIdleForceGC a second time before the first
        /// one has run.
        /// </summary>
        private bool m_gcOnNextIdle;
        private uint m_oraInOutSvcCookie;
        private uint m_messageBoxSvcCookie;
        private OracleUILDBProjectServices m_uilDBProjSvc;
        private string m_vsVersion;
        /// <summary>
        /// Maps a SQL*Plus context pointer to its OracleUILQueryCommand; WriteToOutput looks
        /// query-window output up here. Created lazily by ActiveQueryCommands.
        /// </summary>
        internal Hashtable m_activeQueryCommands;
        /// <summary>
        /// Disposed and nulled in IVsPackageClose; QueryService reports E_FAIL for this language
        /// service while it is null.
        /// </summary>
        protected OracleMLSPLSQLLanguageService m_plsqlLangSvc;
        protected OracleMLSSQLLanguageService m_sqlLangSvc;
        /// <summary>
        /// A non-zero level makes IVsPackageClose unregister the statement tracing event, even in
        /// setup mode.
        /// </summary>
        private uint m_traceLevel;
        /// <summary>
        /// Cookie of the proffered text marker type provider service, revoked first among the
        /// proffered services in IVsPackageClose.
        /// </summary>
        private uint m_vTextMarkerTypeSvcCookie;

        internal bool ShowSCObjectTypeSelRestrictionError = true;

        /// <summary>
        /// Raised by OnModeChange only when IsDebuggerRunning flips, not on every debugger mode
        /// change.
        /// </summary>
        internal event EventHandler IsDebuggerRunningChanged;

        /// <summary>
        /// Custom accessors keep subscribers in an ArrayList under m_idleEventHandlersLock instead
        /// of a delegate field. Adding the same handler twice stores it twice, and remove takes out
        /// one occurrence, matched by delegate equality (same target and method).
        /// </summary>
        internal event EventHandler Idle
        {
            add
            {
                lock (this.m_idleEventHandlersLock)
                {
                    this.m_idleEventHandlers.Add(value);
                    // Tells FDoIdle that its snapshot is out of date.
                    this.m_idleEventHandlersChanged = true;
                }
            }
            remove
            {
                lock (this.m_idleEventHandlersLock)
                {
                    this.m_idleEventHandlers.Remove(value);
                    this.m_idleEventHandlersChanged = true;
                }
            }
        }

        public override string ProductUserContext => string.Empty;

        /// <summary>
        /// The lock and both lists must exist before the first Idle subscription, because the
        /// accessors lock and add without null checks.
        /// </summary>
        public OracleVSGPkg()
        {
            OracleSVCDbg.WriteLine();
            // Writes a debug trace line when the package object is constructed.
            this.m_idleEventHandlersLock = new object();
            this.m_idleEventHandlers = new ArrayList();
            this.m_idleEventHandlersCopy = new ArrayList();
        }

        /// <summary>
        /// Runs after the base package initialization: drops the project-reference-update solution
        /// listener, sets the site for this package's own service setup, and hooks the toolbox
        /// events.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            // The loop stops right after removing a match, because changing SolutionListeners
            // while its enumerator is active would break the foreach; only the first
            // SolutionListenerForProjectReferenceUpdate is removed and disposed.
            foreach (SolutionListener listener in SolutionListeners)
            {
                if (listener is SolutionListenerForProjectReferenceUpdate)
                {
                    SolutionListeners.Remove(listener);
                    listener.Dispose();
                    break;
                }
            }
            // Fetches the shell's OLE service provider through the managed package and hands it to
            // IVsPackageSetSite.
            Microsoft.VisualStudio.OLE.Interop.IServiceProvider serviceProvider = base.GetService(typeof(Microsoft.VisualStudio.OLE.Interop.IServiceProvider)) as Microsoft.VisualStudio.OLE.Interop.IServiceProvider;
            this.IVsPackageSetSite(serviceProvider);
            // Both the first toolbox setup and a toolbox upgrade run IVsPackageResetDefaults,
            // which reinstalls toolbox items with force set.
            this.ToolboxInitialized += new EventHandler(this.IVsPackageResetDefaults);
            this.ToolboxUpgraded += new EventHandler(this.IVsPackageResetDefaults);
        }

        private void InstallToolboxItems()
        {
            this.InstallToolboxItems(false);
        }

        private void InstallToolboxItems(bool force)
        {
        }

        /// <summary>
        /// Called when the shell asks whether it may close. Each open tools document gets its own
        /// QueryClose, is saved with a prompt and then has its views closed. The return value is 0
        /// on every path; pfCanClose is false only when the user cancels a save.
        /// </summary>
        protected override int QueryClose(out bool pfCanClose)
        {
            int num = 0;
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleVSGPkg.QueryClose", "Begin Oracle Developer Tools VS Package Query Close");
                OracleSVCDbg.ThrowIf(this.m_serviceProvider == null);
                // In setup mode, or when OracleUILGlobal.UILOE is null, no document is touched and
                // closing is simply allowed.
                if (!this.m_setupMode && (OracleUILGlobal.UILOE != null))
                {
                    // Snapshot of all open tools documents from the global registry; each is
                    // processed in list order.
                    ArrayList allDocs = OracleUILGlobal.GetAllDocs();
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, "OracleVSGPkg.QueryClose", "Begin Closing any open Oracle Developer Tools Designer, Data, PL/SQL, SQL, Oracle Query Windows");
                    foreach (OracleUILDocDataBase base2 in allDocs)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, "OracleVSGPkg.QueryClose", "Closing Oracle Developer Tools window: " + base2.Caption);
                        try
                        {
                            base2.QueryClose();
                            // Saving comes after the document's own QueryClose; an OracleIntEx of
                            // type UserCancel from either call vetoes the whole close.
                            base2.VSGDocData.Save(__VSRDTSAVEOPTIONS.RDTSAVEOPT_PromptSave | __VSRDTSAVEOPTIONS.RDTSAVEOPT_ActivateDocOnErr);
                        }
                        catch (OracleIntEx ex)
                        {
                            // A user cancel returns at once with pfCanClose false and 0, leaving
                            // this and any later documents open; the finally block still logs the
                            // exit.
                            if (ex.ExType == OracleIntExType.UserCancel)
                            {
                                pfCanClose = false;
                                return 0;
                            }
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGPkg.QueryClose", "Exception when saving Oracle Developer Tools window: " + base2.Caption, 0, ex);
                            // Any other OracleIntEx is logged here and rethrown to the outer
                            // catch, which sets pfCanClose to true, so the shell still closes.
                            throw ex;
                        }
                        // The views are copied first so closing one can change base2.UIVDocViews
                        // without breaking the loop; a failing view is logged and the next one is
                        // tried.
                        ArrayList a = new ArrayList(base2.UIVDocViews);
                        foreach (OracleUIVDocViewBase view in a)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, "OracleVSGPkg.QueryClose", "Closing the view for Oracle Developer Tools window: " + base2.Caption);
                            try
                            {
                                view.VSGDocView.Close(false);
                            }
                            catch (Exception exception2)
                            {
                                OracleSVCDbg.WriteLine(exception2);
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGPkg.QueryClose", "Exception when Closing the View for Oracle Developer Tools window: " + base2.Caption, 0, exception2);
                            }
                        }
                    }
                    // Reached only after every document has been saved and its views closed.
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, "OracleVSGPkg.QueryClose", "End Closing any open Oracle Developer Tools Designer, Data, PL/SQL, SQL, Oracle Query Windows");
                }
                pfCanClose = true;
                num = 0;
            }
            catch (Exception exception3)
            {
                // Unexpected failures still let the shell close, and num stays 0.
                pfCanClose = true;
                OracleSVCDbg.WriteLine(exception3);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGPkg.QueryClose", "Exception in Oracle Developer Tools VS Package Query Close", 0, exception3);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleVSGPkg.QueryClose", "End Oracle Developer Tools VS Package Query Close");
            }
            return num;
        }

        /// <summary>
        /// Teardown runs only for an explicit dispose, not from a finalizer, and it completes
        /// before the base package disposes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.IVsPackageClose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Releases what the package registered, in a fixed order: DDEX providers, debugger host,
        /// debugger events, task provider, component manager, SQL*Plus service, language services,
        /// editor factory, proffered services, the command target hook, statement tracing and
        /// shared resources. Returns 0, or E_FAIL (-2147467259) when an exception reaches the outer
        /// catch.
        /// </summary>
        private int IVsPackageClose()
        {
            int hr;
            // Used as the source name for every activity log entry in this method.
            string functionName = "OracleVSGPkg.Close";
            try
            {
                OracleSVCDbg.ThrowIf(this.m_serviceProvider == null);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, functionName, "Begin Oracle Developer Tools VS Package Close");
                if (!this.m_setupMode)
                {
                    // The first four steps each have their own try, so one failing is logged and
                    // the following steps still run.
                    try
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, functionName, "UnInitializing Oracle Developer Tools DDEX Provider");
                        // Both DDEX provider generations are uninitialized, the DDEX2 one first.
                        Oracle.VsDevTools.DDEX2.OracleProviderUtilities.UninitializeProvider();
                        Oracle.VsDevTools.DDEX.OracleProviderUtilities.UninitializeProvider();
                    }
                    catch (Exception exception)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, functionName, "Exception when UnInitializing Oracle Developer Tools DDEX Provider", 0, exception);
                    }
                    try
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, functionName, "Disposing Oracle Developer Tools Debugger Host");
                        // The host only exists if VSGDebugHost was read; nulling it lets a later
                        // read create a new one.
                        if (this.m_dbgHost != null)
                        {
                            this.m_dbgHost.Dispose();
                            this.m_dbgHost = null;
                        }
                    }
                    catch (Exception exception2)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, functionName, "Exception when disposing Oracle Developer Tools Debugger Host", 0, exception2);
                    }
                    try
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, functionName, "Unregistering Oracle Developer Tools for Debugger Events");
                        // A zero cookie means the package never advised for debugger events, so
                        // there is nothing to unadvise.
                        if (this.m_dbgEvtsCookie != 0)
                        {
                            // A missing debugger service is logged and asserted, and the cookie is
                            // then left as it is.
                            IVsDebugger service = this.ServiceProvider.GetService(typeof(SVsShellDebugger), typeof(IVsDebugger)) as IVsDebugger;
                            if (service == null)
                            {
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, functionName, "Error when Unregistering Oracle Developer Tools for Debugger Events. Could not get VS Debugger Service");
                                OracleSVCDbg.Assert(false, "Could not get SVsShellDebugger", new object[0]);
                            }
                            else
                            {
                                hr = service.UnadviseDebuggerEvents(this.m_dbgEvtsCookie);
                                if (OracleEXTCom.FAILED(hr))
                                {
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, functionName, "Error when unregistering Oracle Developer Tools for Debugger Events. Unadvise for Debugger Events failed", hr);
                                }
                                OracleSVCDbg.Assert(OracleEXTCom.SUCCEEDED(hr), "UnadviseDebuggerEvents failed hr was {0}", new object[] { hr });
                                // The cookie is cleared even when unadvise failed, so a second
                                // close does not try again.
                                this.m_dbgEvtsCookie = 0;
                            }
                        }
                    }
                    catch (Exception exception3)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, functionName, "Exception when unregistering Oracle Developer Tools for Debugger Events", 0, exception3);
                    }
                    try
                    {
                        // The task provider is unregistered only once; after success the field is
                        // null and the block is skipped.
                        if (this.m_taskProvider != null)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, functionName, "UnRegistering Oracle Developer Tools from Task List Provider List");
                            hr = this.m_taskProvider.UnregisterTaskProvider();
                            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
                            this.m_taskProvider = null;
                        }
                    }
                    catch (Exception exception4)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, functionName, "Exception when unregistering Oracle Developer Tools from Task List Provider List", 0, exception4);
                    }
                    // The component manager, language service, editor factory and proffered
                    // service steps below have no try of their own, apart from the SQL*Plus step;
                    // an exception from any of them, including a failed HRESULT given to ThrowIf,
                    // goes to the outer catch and skips every later step, including
                    // OracleSVCRes.Cleanup and clearing m_serviceProvider.
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, functionName, "Revoking Oracle Developer Tools from IOleComponentManager");
                    Microsoft.VisualStudio.OLE.Interop.IOleComponentManager manager = (Microsoft.VisualStudio.OLE.Interop.IOleComponentManager)this.m_serviceProvider.GetService(typeof(Microsoft.VisualStudio.OLE.Interop.SOleComponentManager), typeof(Microsoft.VisualStudio.OLE.Interop.IOleComponentManager));
                    OracleSVCDbg.ThrowIf(manager == null);
                    if (manager != null)
                    {
                        // FRevokeComponent is called even when the id is 0; only a non-zero id has
                        // its result asserted as 1 and is then cleared.
                        int num2 = manager.FRevokeComponent(this.m_componentManagerConnectId);
                        if (this.m_componentManagerConnectId > 0)
                        {
                            OracleSVCDbg.Assert(num2 == 1);
                            this.m_componentManagerConnectId = 0;
                        }
                    }
                    try
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, functionName, "Terminating Oracle Developer Tools SQL*Plus Service");
                        // The SQL*Plus service is terminated before the language services are
                        // disposed; a failure here is logged and the close continues.
                        hr = OracleSVCSqlplus.Terminate();
                        if (OracleEXTCom.FAILED(hr))
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, functionName, "Error when terminating Oracle Developer Tools SQL*Plus Service", hr);
                        }
                        OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
                    }
                    catch (Exception exception5)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, functionName, "Exception when terminating Oracle Developer Tools SQL*Plus Service", 0, exception5);
                    }
                    // Language services are disposed before their proffered services are revoked
                    // further down, and the fields are nulled so QueryService reports E_FAIL for
                    // them afterwards.
                    if (this.m_plsqlLangSvc != null)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, functionName, "Terminating Oracle Developer Tools PL/SQL Language Service");
                        this.m_plsqlLangSvc.Dispose();
                        this.m_plsqlLangSvc = null;
                    }
                    if (this.m_sqlLangSvc != null)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, functionName, "Terminating Oracle Developer Tools SQL Language Service");
                        this.m_sqlLangSvc.Dispose();
                        this.m_sqlLangSvc = null;
                    }
                    // The editor factory is unregistered only when a cookie is held; a failed
                    // HRESULT is passed to ThrowIf before the cookie is cleared.
                    if (this.m_sqlEdtrFactoryCookie > 0)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, functionName, "Unregistering Oracle Developer Tools SQL Editor Factory");
                        hr = ((IVsRegisterEditors)this.m_serviceProvider.GetService(typeof(SVsRegisterEditors), typeof(IVsRegisterEditors))).UnregisterEditor(this.m_sqlEdtrFactoryCookie);
                        OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
                        this.m_sqlEdtrFactoryCookie = 0;
                    }
                    // Services registered through IProfferService are revoked one at a time, each
                    // only when its cookie is non-zero; a failed revoke is logged and then passed
                    // to ThrowIf.
                    IProfferService service2 = (IProfferService)this.m_serviceProvider.GetService(typeof(SProfferService), typeof(IProfferService));
                    if (service2 != null)
                    {
                        if (this.m_vTextMarkerTypeSvcCookie > 0)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, functionName, "Revoking Oracle Developer Tools Oracle Text Marker Type Provider Service");
                            hr = service2.RevokeService(this.m_vTextMarkerTypeSvcCookie);
                            if (OracleEXTCom.FAILED(hr))
                            {
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, functionName, "Error when revoking Oracle Developer Tools Oracle Text Marker Type Provider Service", hr);
                            }
                            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
                        }
                        if (this.m_oraInOutSvcCookie > 0)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, functionName, "Revoking Oracle Developer Tools Oracle Input Output Service");
                            hr = service2.RevokeService(this.m_oraInOutSvcCookie);
                            if (OracleEXTCom.FAILED(hr))
                            {
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, functionName, "Error when revoking Oracle Developer Tools Oracle Input Output Service", hr);
                            }
                            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
                        }
                        if (this.m_dbProjectSvcCookie > 0)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, functionName, "Revoking Oracle Developer Tools Oracle Database Project Service");
                            hr = service2.RevokeService(this.m_dbProjectSvcCookie);
                            if (OracleEXTCom.FAILED(hr))
                            {
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, functionName, "Error when revoking Oracle Developer Tools Oracle Database Project Service", hr);
                            }
                            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
                        }
                        if (this.m_messageBoxSvcCookie > 0)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, functionName, "Revoking Oracle Developer Tools Oracle Message Box Service");
                            hr = service2.RevokeService(this.m_messageBoxSvcCookie);
                            if (OracleEXTCom.FAILED(hr))
                            {
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, functionName, "Error when revoking Oracle Developer Tools Oracle Message Box Service", hr);
                            }
                            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
                        }
                        if (this.m_clrSvcCookie > 0)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, functionName, "Revoking Oracle Developer Tools Common Language Runtime Service");
                            hr = service2.RevokeService(this.m_clrSvcCookie);
                            if (OracleEXTCom.FAILED(hr))
                            {
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, functionName, "Error when revoking Oracle Developer Tools Common Language Runtime Service", hr);
                            }
                            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
                        }
                        if (this.m_plsqlLangSvcCookie > 0)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, functionName, "Revoking Oracle Developer Tools PL/SQL Language Service");
                            hr = service2.RevokeService(this.m_plsqlLangSvcCookie);
                            if (OracleEXTCom.FAILED(hr))
                            {
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, functionName, "Error when revoking Oracle Developer Tools PL/SQL Language Service", hr);
                            }
                            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
                        }
                        if (this.m_sqlLangSvcCookie > 0)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, functionName, "Revoking Oracle Developer Tools SQL Language Service");
                            hr = service2.RevokeService(this.m_sqlLangSvcCookie);
                            if (OracleEXTCom.FAILED(hr))
                            {
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, functionName, "Error when revoking Oracle Developer Tools SQL Language Service", hr);
                            }
                            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
                        }
                        // The package service itself is revoked last among the proffered services.
                        if (this.m_odtSvcCookie > 0)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, functionName, "Revoking Oracle Developer Tools Package Service");
                            hr = service2.RevokeService(this.m_odtSvcCookie);
                            if (OracleEXTCom.FAILED(hr))
                            {
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, functionName, "Error when revoking Oracle Developer Tools Package Service", hr);
                            }
                            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
                        }
                    }
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, functionName, "Remove the Oracle Developer Tools as an IOleCommand Target");
                    // Removes the handler that calls UpdateCommands whenever the global command
                    // target changes.
                    OracleUILGlobal.CmdTarget.Changed -= new EventHandler(this.OnCmdTargetChanged);
                }
                // Runs even in setup mode, like the resource cleanup and the clearing of the
                // service provider below.
                if (this.m_traceLevel > 0)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, functionName, "Unregistering for statement tracing event");
                    Utils.UnregisterStatementTracingEvent();
                }
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, functionName, "Cleanup the Oracle Developer Tools Global resources");
                OracleSVCRes.Cleanup();
                // After this, methods that check m_serviceProvider for null treat the package as
                // closed.
                this.m_serviceProvider = null;
                hr = 0;
            }
            catch (Exception exception6)
            {
                OracleSVCDbg.WriteLine(exception6);
                // E_FAIL is both logged and returned to the caller.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, functionName, "Exception when processing Oracle Developer Tools VS Package Close", -2147467259, exception6);
                hr = -2147467259;
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, functionName, "End Oracle Developer Tools VS Package Close");
            }
            return hr;
        }

        /// <summary>
        /// Handler for ToolboxInitialized and ToolboxUpgraded; exceptions are logged rather than
        /// passed back to the event source.
        /// </summary>
        private void IVsPackageResetDefaults(object sender, EventArgs args)
        {
            try
            {
                this.InstallToolboxItems(true);
            }
            catch (Exception exception)
            {
                OracleSVCDbg.WriteLine(exception);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGPkg.ResetDefaults", "Exception when resetting Toolbox defaults", 0, exception);
            }
        }

        /// <summary>
        /// Routes a command first to the shared OracleUILGlobal.CmdTarget. Only when that reports
        /// OLECMDERR_E_NOTSUPPORTED for the tools' own command group is the command passed to the
        /// node selected in the hierarchy window, and only if that node's connection uses the
        /// provider in OracleProviderUtilities.s_vFilterProvider. Any exception is logged and
        /// becomes E_FAIL.
        /// </summary>
        int IOleCommandTarget.Exec(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            int iresult;
            try
            {
                // A closed package (null provider) fails here and ends in the catch with E_FAIL.
                OracleSVCDbg.ThrowIf(this.m_serviceProvider == null);
                iresult = OracleUILGlobal.CmdTarget.Exec(ref pguidCmdGroup, nCmdID, nCmdexecopt, pvaIn, pvaOut);
                // Commands of other groups, and commands the global target handled, return its
                // result unchanged.
                if (iresult == OracleEXTCom.OLECMDERR_E_NOTSUPPORTED && pguidCmdGroup == OracleRESSat.guidCmdSet)
                {
                    IVsUIHierarchy rIVsUIHierarchy = null;
                    IntPtr pPunkHierarchy = IntPtr.Zero;
                    uint pItemId = 0;
                    IVsMultiItemSelect ppMIS;
                    // The selection comes back as a raw IUnknown pointer plus an item id; a result
                    // other than S_OK is passed to ThrowIf.
                    iresult = Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceUtilities.UIHierarchyWindow.GetCurrentSelection(out pPunkHierarchy, out pItemId, out ppMIS);
                    OracleSVCDbg.ThrowIf(iresult != OracleEXTCom.S_OK);
                    // If the selection is not an IVsUIHierarchy, or its connection uses another
                    // provider, ThrowIf(true) reports the failure to the catch below.
                    rIVsUIHierarchy = Marshal.GetObjectForIUnknown(pPunkHierarchy) as IVsUIHierarchy;
                    if (rIVsUIHierarchy != null)
                    {
                        // A DataViewHierarchyAccessor is built around the hierarchy when it is not
                        // one already, so the connection's provider can be read.
                        DataViewHierarchyAccessor accessor = rIVsUIHierarchy as DataViewHierarchyAccessor;
                        if (accessor == null)
                        {
                            accessor = new DataViewHierarchyAccessor(rIVsUIHierarchy);
                        }
                        if (accessor.Connection.Provider.CompareTo(Oracle.VsDevTools.DDEX.OracleProviderUtilities.s_vFilterProvider) == 0)
                        {
                            // ExecCommand sends the original command group, id and arguments to
                            // the selected item, so the node's own handler runs.
                            iresult = rIVsUIHierarchy.ExecCommand(pItemId, ref pguidCmdGroup, nCmdID, nCmdexecopt, pvaIn, pvaOut);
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
            }
            catch (Exception exception)
            {
                OracleSVCDbg.WriteLine(exception);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGPkg.Exec", string.Format("Exception in IOleCommandTarget Exec method with Cmd Group guid: {0} and nCmdId: {1}", pguidCmdGroup.ToString(), nCmdID), 0, exception);
                iresult = -2147467259;
            }
            return iresult;
        }

        /// <summary>
        /// Lets OracleUILGlobal.CmdTarget fill prgCmds, then marks every command it left without
        /// bit 1 (OLECMDF_SUPPORTED) as 0x11, which adds 0x10 (OLECMDF_INVISIBLE): commands nothing
        /// here handles are reported supported but hidden. For example cmdf 0 becomes 0x11, while
        /// cmdf 3 is left as it is. The HRESULT from CmdTarget is returned unchanged.
        /// </summary>
        int IOleCommandTarget.QueryStatus(ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
        {
            try
            {
                OracleSVCDbg.ThrowIf(this.m_serviceProvider == null);
                int num = OracleUILGlobal.CmdTarget.QueryStatus(ref pguidCmdGroup, cCmds, prgCmds, pCmdText);
                // Walks exactly cCmds entries, so prgCmds must hold at least that many.
                for (uint i = 0; i < cCmds; i++)
                {
                    if ((prgCmds[i].cmdf & 1) == 0)
                    {
                        prgCmds[i].cmdf = 0x11;
                    }
                }
                return num;
            }
            catch (Exception exception)
            {
                OracleSVCDbg.WriteLine(exception);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGPkg.QueryStatus", string.Format("Exception in IOleCommandTarget QueryStatus method with Cmd Group guid: {0}", pguidCmdGroup.ToString()), 0, exception);
                return -2147467259;
            }
        }

        /// <summary>
        /// Uses the requested type's GUID as the interface id, so the base call asks for that
        /// interface on the object created for clsid.
        /// </summary>
        public object CreateInstance(ref Guid clsid, System.Type type)
        {
            Guid guidType = type.GUID;
            return base.CreateInstance(ref clsid, ref guidType, type);
        }

        /// <summary>
        /// The IVsInstalledProduct members give the shell the splash bitmap, icon, name, details
        /// and product id; each returns E_FAIL with a zero or null out value once the package has
        /// no service provider.
        /// </summary>
        int IVsInstalledProduct.IdBmpSplash(out uint pIdBmp)
        {
            try
            {
                OracleSVCDbg.ThrowIf(this.m_serviceProvider == null);
                pIdBmp = 0x193;
                return 0;
            }
            catch (Exception exception)
            {
                pIdBmp = 0;
                OracleSVCDbg.WriteLine(exception);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGPkg.IdBmpSplash", "Exception when returning Oracle Developer Tools Bitmap for the Visual Studio Splash screen", 0, exception);
                return -2147467259;
            }
        }

        int IVsInstalledProduct.ProductDetails(out string pbstrProductDetails)
        {
            try
            {
                // The details text comes from the tools' resource strings.
                OracleSVCDbg.ThrowIf(this.m_serviceProvider == null);
                pbstrProductDetails = OracleSVCRes.GetString(OracleRESStr.ProductDetails);
                return 0;
            }
            catch (Exception exception)
            {
                pbstrProductDetails = null;
                OracleSVCDbg.WriteLine(exception);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGPkg.ProductDetails", "Exception when returning Oracle Developer Tools Product Details", 0, exception);
                return -2147467259;
            }
        }

        int IVsInstalledProduct.IdIcoLogoForAboutbox(out uint pIdIco)
        {
            try
            {
                OracleSVCDbg.ThrowIf(this.m_serviceProvider == null);
                pIdIco = 0x1f5;
                return 0;
            }
            catch (Exception exception)
            {
                pIdIco = 0;
                OracleSVCDbg.WriteLine(exception);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGPkg.IdIcoLogoForAboutbox", "Exception when returning the Oracle Developer Tools Product Icon for the Visual Studio About Box", 0, exception);
                return -2147467259;
            }
        }

        int IVsInstalledProduct.ProductID(out string pbstrPID)
        {
            try
            {
                OracleSVCDbg.ThrowIf(this.m_serviceProvider == null);
                pbstrPID = "12.1.0.2.0";
                return 0;
            }
            catch (Exception exception)
            {
                pbstrPID = null;
                OracleSVCDbg.WriteLine(exception);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGPkg.ProductID", "Exception when returning Oracle Developer Tools Product Version", 0, exception);
                return -2147467259;
            }
        }

        int IVsInstalledProduct.OfficialName(out string pbstrName)
        {
            try
            {
                OracleSVCDbg.ThrowIf(this.m_serviceProvider == null);
                pbstrName = OracleSVCRes.GetString(OracleRESStr.OfficialName);
                return 0;
            }
            catch (Exception exception)
            {
                pbstrName = null;
                OracleSVCDbg.WriteLine(exception);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGPkg.OfficialName", "Exception when returning Oracle Developer Tools Product Official Name", 0, exception);
                return -2147467259;
            }
        }

        /// <summary>
        /// Same as the four-argument overload with no command target.
        /// </summary>
        public void ShowContextMenu(Guid menuGuid, int menuId, Point pos)
        {
            this.ShowContextMenu(menuGuid, menuId, pos, null);
        }

        /// <summary>
        /// Shows a shell context menu at pos. The shell takes the position as 16-bit POINTS, so
        /// each coordinate is checked to fit in -32768..32767 before the narrowing cast; x = 40000
        /// fails the check, whereas the cast alone would wrap it to -25536. cmdTarget may be null.
        /// </summary>
        public void ShowContextMenu(Guid menuGuid, int menuId, Point pos, OracleVSGCmdTarget cmdTarget)
        {
            OracleSVCDbg.ThrowIf(this.m_serviceProvider == null);
            IVsUIShell ivsUIShell = ServiceProvider.GetIVsUIShell();
            OracleSVCDbg.ThrowIf(ivsUIShell == null);
            int x = pos.X;
            int y = pos.Y;
            OracleSVCDbg.ThrowIf(((x > 0x7fff) || (x < -32768)) || ((y > 0x7fff) || (y < -32768)));
            Microsoft.VisualStudio.Shell.Interop.POINTS[] lpPoints = new Microsoft.VisualStudio.Shell.Interop.POINTS[1];
            lpPoints[0].x = (short)x;
            lpPoints[0].y = (short)y;
            // A result other than S_OK is passed to ThrowIf.
            int hr = ivsUIShell.ShowContextMenu(0, ref menuGuid, menuId, lpPoints, cmdTarget);
            OracleSVCDbg.ThrowIf(hr != OracleEXTCom.S_OK);
        }

        /// <summary>
        /// Blocks the caller until the message box on the UI thread is closed. The result comes
        /// back through a one-element array that ShowMessageBoxHelper fills; if the helper fails,
        /// the slot keeps its null default and null is returned.
        /// </summary>
        public OracleVSGMsgBoxBtn ShowMessageBox(string title, string text, uint helpCtxId, OracleVSGMsgBoxBtns btns, OracleVSGMsgBoxBtn defBtn, OracleVSGMsgBoxIcon icon)
        {
            OracleVSGMsgBoxBtn[] result = new OracleVSGMsgBoxBtn[1];
            IAsyncResult asyncResult = this.InvokeInUIThread(new AsyncCallback(this.ShowMessageBoxHelper), new object[] { result, title, text, helpCtxId, btns, defBtn, icon });
            // Infinite wait (-1). Both InvokeInUIThread paths finish the callback before
            // returning, and the handle is set only after the helper has run, so result[0] is
            // final here.
            asyncResult.AsyncWaitHandle.WaitOne(-1, true);
            return result[0];
        }

        /// <summary>
        /// Unpacks the arguments in the order ShowMessageBox packed them, finds defBtn's position
        /// among btns.Buttons to choose the shell default-button value, shows the shell message box
        /// and maps the returned button code to an OracleVSGMsgBoxBtn.
        /// </summary>
        private void ShowMessageBoxHelper(IAsyncResult asyncResult)
        {
            int btnResult;
            int hr;
            // The state array holds, in order: result slot, title, text, help context, button set,
            // default button and icon.
            object[] args = asyncResult.AsyncState as object[];
            OracleVSGMsgBoxBtn[] buttonResult = args[0] as OracleVSGMsgBoxBtn[];
            string title = args[1] as string;
            string text = args[2] as string;
            uint helpCtxId = (uint)args[3];
            OracleVSGMsgBoxBtns btns = args[4] as OracleVSGMsgBoxBtns;
            OracleVSGMsgBoxBtn defBtn = args[5] as OracleVSGMsgBoxBtn;
            OracleVSGMsgBoxIcon icon = args[6] as OracleVSGMsgBoxIcon;
            // Every argument except the help context must be non-null, and the package must still
            // have its service provider.
            OracleSVCDbg.ThrowIf((((this.m_serviceProvider == null) || (title == null)) || ((text == null) || (btns == null))) || ((defBtn == null) || (icon == null)));
            Guid empty = Guid.Empty;
            // Linear search; if defBtn is not among the buttons, index equals the length and the
            // ThrowIf below is hit.
            int index = 0;
            while (index < btns.Buttons.Length)
            {
                if (defBtn == btns.Buttons[index])
                {
                    break;
                }
                index++;
            }
            OracleSVCDbg.ThrowIf(index == btns.Buttons.Length);
            Microsoft.VisualStudio.Shell.Interop.OLEMSGDEFBUTTON defaultButton;
            // Positions 0, 1 and 2 map to the first, second and third default button, and any
            // later position to the fourth. For buttons Yes, No, Cancel with default No, index is
            // 1 and OLEMSGDEFBUTTON_SECOND is used.
            switch (index)
            {
                case 0:
                    defaultButton = Microsoft.VisualStudio.Shell.Interop.OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST;
                    break;

                case 1:
                    defaultButton = Microsoft.VisualStudio.Shell.Interop.OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_SECOND;
                    break;

                case 2:
                    defaultButton = Microsoft.VisualStudio.Shell.Interop.OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_THIRD;
                    break;

                default:
                    defaultButton = Microsoft.VisualStudio.Shell.Interop.OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FOURTH;
                    break;
            }
            IVsUIShell ivsUIShell = ServiceProvider.GetIVsUIShell();
            OracleSVCDbg.ThrowIf(ivsUIShell == null);
            // An empty GUID and a null help file are passed; the help context, button set and icon
            // come from the Oracle wrapper types.
            hr = ivsUIShell.ShowMessageBox(0, ref empty, title, text, null, helpCtxId, btns.OleMsgButton, defaultButton, icon.OleMsgIcon, 0, out btnResult);
            OracleSVCDbg.ThrowIf(hr != OracleEXTCom.S_OK);
            // The shell returns a Win32 dialog result code; codes 1 to 7 map to the seven button
            // values below.
            switch (btnResult)
            {
                case 3:
                    buttonResult[0] = OracleVSGMsgBoxBtn.Abort;
                    return;

                case 2:
                    buttonResult[0] = OracleVSGMsgBoxBtn.Cancel;
                    return;

                case 5:
                    buttonResult[0] = OracleVSGMsgBoxBtn.Ignore;
                    return;

                case 7:
                    buttonResult[0] = OracleVSGMsgBoxBtn.No;
                    return;

                case 4:
                    buttonResult[0] = OracleVSGMsgBoxBtn.Retry;
                    return;

                case 1:
                    buttonResult[0] = OracleVSGMsgBoxBtn.Ok;
                    return;

                case 6:
                    buttonResult[0] = OracleVSGMsgBoxBtn.Yes;
                    return;
            }
            // Any other code is treated as an error through ThrowIf(true), and the slot is set to
            // null if execution continues.
            OracleSVCDbg.ThrowIf(true);
            buttonResult[0] = null;
        }

        /// <summary>
        /// Plain variant: the apply-to-all option is hidden and its value is discarded.
        /// </summary>
        public DialogResult ShowMessageBox(string msgTitle, string msgText, MessageBoxIcon msgIcon, MessageBoxButtons msgBtns, MessageBoxDefaultButton msgDefBtn)
        {
            bool applyToAll;
            return this.ShowMessageBox(msgTitle, msgText, msgIcon, msgBtns, msgDefBtn, false, out applyToAll);
        }

        /// <summary>
        /// Shows the OracleUILMsgBox dialog with the apply-to-all option visible and labelled with
        /// applyToAllText; applyToAll reports the state the user left it in.
        /// </summary>
        public DialogResult ShowMessageBox(string msgTitle, string msgText, MessageBoxIcon msgIcon, MessageBoxButtons msgBtns, MessageBoxDefaultButton msgDefBtn, string applyToAllText, out bool applyToAll)
        {
            OracleUILMsgBox box = new OracleUILMsgBox(this);
            box.ApplyToAllText = applyToAllText;
            DialogResult dialogResult = box.ShowMessageBox(msgTitle, msgText, msgIcon, msgBtns, msgDefBtn, true);
            applyToAll = box.ApplyToAll;
            return dialogResult;
        }

        /// <summary>
        /// Same as the previous overload but with the option's visibility chosen by the caller and
        /// its default label.
        /// </summary>
        public DialogResult ShowMessageBox(string msgTitle, string msgText, MessageBoxIcon msgIcon, MessageBoxButtons msgBtns, MessageBoxDefaultButton msgDefBtn, bool applyToAllVisible, out bool applyToAll)
        {
            OracleUILMsgBox box = new OracleUILMsgBox(this);
            DialogResult dialogResult = box.ShowMessageBox(msgTitle, msgText, msgIcon, msgBtns, msgDefBtn, applyToAllVisible);
            applyToAll = box.ApplyToAll;
            return dialogResult;
        }

        /// <summary>
        /// Takes plain integers and scales them to the WinForms enum values: the icon is multiplied
        /// by 16 and the default button by 0x100. For example msgIcon 2 gives 32
        /// (MessageBoxIcon.Question) and msgDefBtn 1 gives 256 (MessageBoxDefaultButton.Button2);
        /// msgBtns is cast unchanged and the DialogResult comes back as its int value.
        /// </summary>
        public void ShowMessageBox(string msgTitle, string msgText, int msgIcon, int msgBtns, int msgDefBtn, bool applyToAllVisible, out int dialogResult, out bool applyToAll)
        {
            DialogResult result = this.ShowMessageBox(msgTitle, msgText, (MessageBoxIcon)(msgIcon * 16), (MessageBoxButtons)msgBtns, (MessageBoxDefaultButton)(msgDefBtn * 0x100), applyToAllVisible, out applyToAll);
            dialogResult = (int)result;
        }

        /// <summary>
        /// Like the applyToAllText variant, but through the large dialog form, with lines passed on
        /// to it.
        /// </summary>
        public DialogResult ShowLargeMessageBox(string msgTitle, string msgText, MessageBoxIcon msgIcon, MessageBoxButtons msgBtns, MessageBoxDefaultButton msgDefBtn, string applyToAllText, int lines, out bool applyToAll)
        {
            OracleUILMsgBox box = new OracleUILMsgBox(this);
            box.ApplyToAllText = applyToAllText;
            DialogResult dialogResult = box.ShowLargeMessageBox(msgTitle, msgText, msgIcon, msgBtns, msgDefBtn, true, lines);
            applyToAll = box.ApplyToAll;
            return dialogResult;
        }

        /// <summary>
        /// Delegates to OracleUILMsgBox's variant without a scroll bar; there is no apply-to-all
        /// option here.
        /// </summary>
        public DialogResult ShowMessageBoxWithoutScrollbar(string msgTitle, string msgText, MessageBoxIcon msgIcon, MessageBoxButtons msgBtns, MessageBoxDefaultButton msgDefBtn)
        {
            OracleUILMsgBox box = new OracleUILMsgBox(this);
            return box.ShowMessageBoxWithoutScrollbar(msgTitle, msgText, msgIcon, msgBtns, msgDefBtn);            
        }

        /// <summary>
        /// Without an initial directory the dialog opens in the user's Personal folder.
        /// </summary>
        public string GetOpenFileNameViaDlg(IntPtr hwndOwner, string caption, string filter, uint filterIndex)
        {
            return this.GetOpenFileNameViaDlg(hwndOwner, caption, filter, filterIndex, null);
        }

        /// <summary>
        /// Opens the shell's file-open dialog and returns the chosen path, or null when the dialog
        /// does not return S_OK. The file name buffer is unmanaged memory freed before returning.
        /// </summary>
        public string GetOpenFileNameViaDlg(IntPtr hwndOwner, string caption, string filter, uint filterIndex, string initialDir)
        {
            IVsUIShell ivsUIShell = ServiceProvider.GetIVsUIShell();
            OracleSVCDbg.ThrowIf(ivsUIShell == null);
            VSOPENFILENAMEW[] lpOpenFileName = new VSOPENFILENAMEW[1];
            // lStructSize is set to the marshalled size of VSOPENFILENAMEW, which the structure
            // carries for the callee.
            lpOpenFileName[0].lStructSize = (uint)Marshal.SizeOf(lpOpenFileName[0]);
            lpOpenFileName[0].hwndOwner = hwndOwner;
            // The buffer holds 0x400 (1024) wide characters, the number given as nMaxFileName. Both
            // must stay in step if the size changes.
            lpOpenFileName[0].pwzFileName = Marshal.AllocCoTaskMem(0x400 * sizeof(char));
            lpOpenFileName[0].nMaxFileName = 0x400;

            int index;
            if (lpOpenFileName[0].pwzFileName != IntPtr.Zero)
            {
                // Writes zero into the first 0x400 bytes of the buffer, which makes the initial
                // file name an empty string.
                for (index = 0; index < 0x400; index++)
                {
                    Marshal.WriteByte(lpOpenFileName[0].pwzFileName, index, (byte)0);
                }
            }

            // An empty or null initialDir counts as none.
            if ((initialDir != null) && (initialDir.Length > 0))
            {
                lpOpenFileName[0].pwzInitialDir = initialDir;
            }
            else
            {
                // Without an initial directory the dialog starts in the user's Personal folder.
                lpOpenFileName[0].pwzInitialDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            // With no caption the dialog title is left to the shell.
            if ((caption != null) && (caption.Length > 0))
            {
                lpOpenFileName[0].pwzDlgTitle = caption;
            }

            // The filter index is set only together with a filter; otherwise both keep their
            // default values.
            if ((filter != null) && (filter.Length > 0))
            {
                lpOpenFileName[0].pwzFilter = filter;
                lpOpenFileName[0].nFilterIndex = filterIndex;
            }

            string str = null;
            // The dialog writes the chosen path into pwzFileName.
            int hr = ivsUIShell.GetOpenFileNameViaDlg(lpOpenFileName);
            if (hr == OracleEXTCom.S_OK)
            {
                // PtrToStringAuto reads the buffer up to its first null character.
                str = Marshal.PtrToStringAuto(lpOpenFileName[0].pwzFileName);
            }
            Marshal.FreeCoTaskMem(lpOpenFileName[0].pwzFileName);
            return str;
        }

        /// <summary>
        /// Names of all projects returned by GetProjects, skipping any whose name property cannot
        /// be read; an empty solution gives an empty array.
        /// </summary>
        public string[] EnumProjects()
        {
            ArrayList list = new ArrayList();
            foreach (IVsHierarchy hierarchy in this.GetProjects())
            {
                string projectName = this.GetProjectName(hierarchy);
                if (projectName != null)
                {
                    list.Add(projectName);
                }
            }
            return (string[])list.ToArray(typeof(string));
        }

        /// <summary>
        /// Reads hierarchy property -2012 of item 0xfffffffe as the name; a failed HRESULT or a
        /// non-string value gives null.
        /// </summary>
        internal string GetProjectName(IVsHierarchy hier)
        {
            object pvar;
            int hr = hier.GetProperty(0xfffffffe, -2012, out pvar);
            if (OracleEXTCom.FAILED(hr))
            {
                return null;
            }
            string str = pvar as string;
            return str;
        }

        /// <summary>
        /// Enumerates the solution's project hierarchies one at a time, with enum flag 1 and an
        /// empty type GUID, until Next returns fewer than one item.
        /// </summary>
        private ArrayList GetProjects()
        {
            IVsSolution ivsSolution = this.m_serviceProvider.GetIVsSolution();
            OracleSVCDbg.ThrowIf(ivsSolution == null);
            Guid rguidEnumOnlyThisType = Guid.Empty;
            IEnumHierarchies projectEnum;
            // A failed enumeration or fetch is passed to ThrowIf, and a null hierarchy in the
            // result likewise.
            int hr = ivsSolution.GetProjectEnum(1, ref rguidEnumOnlyThisType, out projectEnum);
            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
            ArrayList list = new ArrayList();
            IVsHierarchy[] rgelt = new IVsHierarchy[1];
            while (true)
            {
                uint num2;
                hr = projectEnum.Next(1, rgelt, out num2);
                OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
                if (num2 < 1)
                {
                    break;
                }
                IVsHierarchy hierarchy = rgelt[0];
                OracleSVCDbg.ThrowIf(hierarchy == null);
                list.Add(hierarchy);
            }
            return list;
        }

        /// <summary>
        /// Finds the project named projectName among the dte.Solution.Projects entries of the two
        /// Kind GUIDs listed, and splits its ReferencePath property on ';' into trimmed, non-empty
        /// entries. For ' a ; ;b' the result is ['a', 'b']. An unmatched name or a missing value
        /// gives an empty array.
        /// </summary>
        public string[] GetIncludePathsOfProject(string projectName)
        {
            EnvDTE.Project project = null;
            EnvDTE.DTE dte = this.m_serviceProvider.GetDTE();
            EnvDTE.Projects projects = dte.Solution.Projects;
            foreach (EnvDTE.Project project2 in projects)
            {
                // Projects of any other kind are skipped before their name is compared, so a
                // same-named project of another kind is never chosen.
                if (project2.Kind != "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}" && project2.Kind != "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}")
                {
                    continue;
                }
                if (project2.Name == projectName)
                {
                    project = project2;
                    break;
                }
            }
            ArrayList list = new ArrayList();
            if (project == null)
            {
                return new string[0];
            }
            VSLangProj.VSProject project3 = project.Object as VSLangProj.VSProject;
            // A value that is not a string is treated like a missing one.
            string str = project3.Project.Properties.Item("ReferencePath").Value as string;
            if (str != null)
            {
                // Empty segments, such as those from ';;' or a trailing ';', are dropped after
                // trimming.
                string[] strArray = str.Split(new char[] { ';' });
                int index = 0;
                int length = strArray.Length;
                while (index < length)
                {
                    string str2 = strArray[index].Trim();
                    if (!(str2 == string.Empty))
                    {
                        list.Add(str2);
                    }
                    index++;
                }
            }
            return (string[])list.ToArray(typeof(string));
        }

        /// <summary>
        /// Returns parallel arrays of reference names and paths for the named project; both stay
        /// empty when the name is not found or the project is not of the two Kind values.
        /// </summary>
        public void GetReferencesOfProject(string projectName, out string[] refNames, out string[] refPaths)
        {
            // Both outputs start empty so every early exit hands back empty arrays, never null.
            refNames = new string[0];
            refPaths = new string[0];
            EnvDTE.Project project = null;
            EnvDTE.DTE dte = this.m_serviceProvider.GetDTE();
            EnvDTE.Projects projects = dte.Solution.Projects;
            foreach (EnvDTE.Project project2 in projects)
            {
                // An exception reading one project's name is logged, and the search moves on to
                // the next project.
                try
                {
                    if (project2.Name == projectName)
                    {
                        project = project2;
                        break;
                    }
                }
                catch (Exception exception)
                {
                    OracleSVCDbg.WriteLine(exception);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGPkg.GetReferencesOfProject", string.Format("Exception when getting references for the project {0}", projectName), 0, exception);
                }
            }
            if (project != null)
            {
                string[] strArray = new string[0];
                string[] strArray2 = new string[0];
                if ((project.Kind == "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}") || (project.Kind == "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}"))
                {
                    VSLangProj.VSProject project2 = project.Object as VSLangProj.VSProject;
                    VSLangProj.References references = project2.References;
                    strArray = new string[references.Count];
                    strArray2 = new string[references.Count];
                    // The references collection is 1-based, so item i fills slot i - 1: with 3
                    // references, items 1 to 3 land in slots 0 to 2.
                    for (int i = 1; i <= references.Count; i++)
                    {
                        VSLangProj.Reference reference = references.Item(i);
                        strArray[i - 1] = reference.Name;
                        strArray2[i - 1] = reference.Path;
                    }
                    // The arrays are assigned only after all references are read, so a failure
                    // part way leaves the empty outputs.
                    refNames = strArray;
                    refPaths = strArray2;
                }
            }
        }

        /// <summary>
        /// First hierarchy whose name equals projectName by exact, case-sensitive string
        /// comparison, or null.
        /// </summary>
        internal IVsHierarchy GetProject(string projectName)
        {
            foreach (IVsHierarchy hierarchy in this.GetProjects())
            {
                string strB = this.GetProjectName(hierarchy);
                if (strB == projectName)
                {
                    return hierarchy;
                }
            }
            return null;
        }

        /// <summary>
        /// Looks up the project's active configuration, opens its "Built" output group and returns
        /// the first output whose canonical name ends in .DLL or .EXE in any case; returns null if
        /// the project is unknown or no output matches.
        /// </summary>
        public string GetAssemblyPathOfProject(string projectName)
        {
            int hr;
            IVsHierarchy pHierarchy = this.GetProject(projectName);
            if (pHierarchy == null)
            {
                return null;
            }
            IVsSolutionBuildManager2 ivsSolutionBuildManager = this.m_serviceProvider.GetIVsSolutionBuildManager();
            OracleSVCDbg.ThrowIf(ivsSolutionBuildManager == null);
            IVsProjectCfg[] ppCfg = new IVsProjectCfg2[1];
            // The first two arguments are zero pointers, so the active configuration of the
            // solution is used.
            hr = ivsSolutionBuildManager.FindActiveProjectCfg(IntPtr.Zero, IntPtr.Zero, pHierarchy, ppCfg);
            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
            IVsProjectCfg2 cfg = ppCfg[0] as IVsProjectCfg2;
            OracleSVCDbg.ThrowIf(cfg == null);
            if (cfg == null)
            {
                return null;
            }
            IVsOutputGroup ppIVsOutputGroup = null;
            hr = cfg.OpenOutputGroup("Built", out ppIVsOutputGroup);
            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
            uint pCount = 0;
            uint[] pcActual = new uint[1];
            IVsOutput2[] ppIVsOutput = null;
            // The first call, with a count of 0 and no array, only asks how many outputs there
            // are; the second call fills an array of that size.
            hr = ppIVsOutputGroup.get_Outputs(pCount, ppIVsOutput, pcActual);
            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
            OracleSVCDbg.ThrowIf(pcActual[0] == 0);
            if (pcActual[0] == 0)
            {
                return null;
            }
            pCount = pcActual[0];
            ppIVsOutput = new IVsOutput2[pcActual[0]];
            hr = ppIVsOutputGroup.get_Outputs(pCount, ppIVsOutput, pcActual);
            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
            OracleSVCDbg.ThrowIf(pcActual[0] == 0);
            if (pcActual[0] == 0)
            {
                return null;
            }
            IVsOutput2 ppIVsOutput2 = null;
            // Null entries and outputs without a canonical name are skipped.
            for (uint i = 0; i < pcActual[0]; i++)
            {
                ppIVsOutput2 = ppIVsOutput[i];
                if (ppIVsOutput2 != null)
                {
                    string str;
                    hr = ppIVsOutput2.get_CanonicalName(out str);
                    OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
                    if (str != null)
                    {
                        // ToUpper makes the suffix test case-insensitive: 'bin\\App.dll' becomes
                        // 'BIN\\APP.DLL' and matches.
                        if (str.ToUpper().EndsWith(".DLL") || str.ToUpper().EndsWith(".EXE"))
                        {
                            return str;
                        }
                    }
                }
            }
            return null;
        }

        public OracleVSGServiceProvider ServiceProvider => this.m_serviceProvider;

        public OracleVSGTaskProvider TaskProvider => this.m_taskProvider;

        /// <summary>
        /// Wraps the shell's current dialog owner window in an IWin32Window so WinForms dialogs can
        /// be parented to it.
        /// </summary>
        public IWin32Window DialogParent
        {
            get
            {
                IVsUIShell ivsUIShell = this.ServiceProvider.GetIVsUIShell();
                OracleSVCDbg.ThrowIf(ivsUIShell == null);
                IntPtr phwnd;
                ivsUIShell.GetDialogOwnerHwnd(out phwnd);
                return new OracleWinWrapper(phwnd);
            }
        }

        /// <summary>
        /// Asks the shell to refresh its command UI through UpdateUI with all-zero arguments; any
        /// failure is only logged.
        /// </summary>
        public void UpdateCommands()
        {
            try
            {
                Microsoft.VisualStudio.Shell.Interop.IOleInPlaceComponentUIManager inPlaceComponentUIManager = this.ServiceProvider.GetIOleInPlaceComponentUIManager();
                int num = inPlaceComponentUIManager.UpdateUI(0U, 0, 0U);
                OracleSVCDbg.Assert(num == OracleEXTCom.S_OK);
            }
            catch (Exception exception)
            {
                OracleSVCDbg.WriteLine(exception);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGPkg.UpdateCommands", "Exception when informing Visual Studio the Oracle Developer Tools visible ui has changed", 0, exception);
            }
        }

        /// <summary>
        /// Subscribed to OracleUILGlobal.CmdTarget.Changed; the subscription is removed in
        /// IVsPackageClose.
        /// </summary>
        private void OnCmdTargetChanged(object sender, EventArgs e)
        {
            this.UpdateCommands();
        }

        /// <summary>
        /// Answers the shell's service requests by service GUID. Package-backed services return an
        /// interface from the package itself, language services come from their OracleMLS objects,
        /// and provider and marker services come from their static singletons. Unknown services
        /// give E_NOINTERFACE (-2147467262); a missing language service or an exception gives
        /// E_FAIL.
        /// </summary>
        int Microsoft.VisualStudio.OLE.Interop.IServiceProvider.QueryService(ref Guid sid, ref Guid iid, out IntPtr ppvObj)
        {
            // ppvObj is cleared first so every failing path hands back a zero pointer unless a
            // QueryInterface wrote one.
            ppvObj = (IntPtr)0;
            int num = OracleEXTCom.S_OK;
            if (sid.Equals(OracleRESSat.guidOracleDevToolsSvc))
            {
                // GetIUnknownForObject adds a reference; it is released after QueryInterface,
                // which takes its own reference for the caller.
                IntPtr pUnkOuter = Marshal.GetIUnknownForObject(this);
                num = Marshal.QueryInterface(pUnkOuter, ref iid, out ppvObj);
                Marshal.Release(pUnkOuter);
            }
            else if (sid.Equals(OracleRESSat.guidPLSQLLanguageService))
            {
                // For IUnknown the language service's IUnknown is returned directly, and the
                // reference GetIUnknownForObject added passes to the caller.
                if (iid.Equals(OracleEXTCom.IID_IUnknown))
                {
                    try
                    {
                        if (this.m_plsqlLangSvc == null)
                        {
                            num = -2147467259;
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleVSGPkg.QueryService", "Error when trying to get IUnknown interface on PL/SQL Langugage Service. PL/SQL Language Service Context not initialized", num);
                        }
                        else
                        {
                            ppvObj = Marshal.GetIUnknownForObject(this.m_plsqlLangSvc);
                        }
                    }
                    catch (Exception exception)
                    {
                        num = -2147467259;
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGPkg.QueryService", "Exception when trying to get IUnknown interface on PL/SQL Langugage Service.", 0, exception);
                    }
                }
                else if (iid.Equals(OracleEXTCom.IID_IOleComponent))
                {
                    try
                    {
                        if (this.m_plsqlLangSvc == null)
                        {
                            num = -2147467259;
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleVSGPkg.QueryService", "Error when trying to get IOleComponent interface on PL/SQL Langugage Service. PL/SQL Language Service Context not initialized", num);
                        }
                        else
                        {
                            // For IOleComponent the package's own IUnknown is returned rather than
                            // the language service's; the package implements IOleComponent above.
                            ppvObj = Marshal.GetIUnknownForObject(this);
                        }
                    }
                    catch (Exception exception2)
                    {
                        num = -2147467259;
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGPkg.QueryService", "Exception when trying to get IOleComponent interface on PL/SQL Langugage Service.", 0, exception2);
                    }
                }
                else
                {
                    try
                    {
                        if (this.m_plsqlLangSvc == null)
                        {
                            num = -2147467259;
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleVSGPkg.QueryService", string.Format("Error when trying to get interface {0} on PL/SQL Langugage Service. PL/SQL Language Service Context not initialized", iid.ToString()), num);
                        }
                        else
                        {
                            // Any other interface is asked of the language service itself, and the
                            // temporary IUnknown is released afterwards.
                            IntPtr ptr4 = Marshal.GetIUnknownForObject(this.m_plsqlLangSvc);
                            num = Marshal.QueryInterface(ptr4, ref iid, out ppvObj);
                            Marshal.Release(ptr4);
                        }
                    }
                    catch (Exception exception3)
                    {
                        num = -2147467259;
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGPkg.QueryService", string.Format("Exception when trying to get interface {0} on PL/SQL Langugage Service.", iid.ToString()), num, exception3);
                    }
                }
            }
            else if (sid.Equals(OracleRESSat.guidSqlLangService))
            {
                // Same three-way dispatch as the PL/SQL branch, on the SQL language service.
                if (iid.Equals(OracleEXTCom.IID_IUnknown))
                {
                    try
                    {
                        if (this.m_sqlLangSvc == null)
                        {
                            num = -2147467259;
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleVSGPkg.QueryService", "Error when trying to get IUnknown interface on SQL Langugage Service. SQL Language Service Context not initialized", num);
                        }
                        else
                        {
                            ppvObj = Marshal.GetIUnknownForObject(this.m_sqlLangSvc);
                        }
                    }
                    catch (Exception exception4)
                    {
                        num = -2147467259;
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGPkg.QueryService", "Exception when trying to get IUnknown interface on SQL Langugage Service.", num, exception4);
                    }
                }
                else if (iid.Equals(OracleEXTCom.IID_IOleComponent))
                {
                    try
                    {
                        if (this.m_sqlLangSvc == null)
                        {
                            num = -2147467259;
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleVSGPkg.QueryService", "Error when trying to get IOleComponent interface on SQL Langugage Service. SQL Language Service Context not initialized", num);
                        }
                        else
                        {
                            ppvObj = Marshal.GetIUnknownForObject(this);
                        }
                    }
                    catch (Exception exception5)
                    {
                        num = -2147467259;
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGPkg.QueryService", "Exception when trying to get IOleComponent interface on SQL Langugage Service.", num, exception5);
                    }
                }
                else
                {
                    try
                    {
                        if (this.m_sqlLangSvc == null)
                        {
                            num = -2147467259;
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleVSGPkg.QueryService", string.Format("Error when trying to get interface {0} on SQL Langugage Service. SQL Language Service Context not initialized", iid.ToString()), num);
                        }
                        else
                        {
                            IntPtr ptr = Marshal.GetIUnknownForObject(this.m_sqlLangSvc);
                            num = Marshal.QueryInterface(ptr, ref iid, out ppvObj);
                            Marshal.Release(ptr);
                        }
                    }
                    catch (Exception exception6)
                    {
                        num = -2147467259;
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGPkg.QueryService", string.Format("Exception when trying to get interface {0} on SQL Langugage Service.", iid.ToString()), num, exception6);
                    }
                }
            }
            else if (sid.Equals(OracleRESSat.guidCLRService))
            {
                // Only guidCLRInterface is answered on the CLR service, by asking the package for
                // it; any other interface gets E_NOINTERFACE.
                if (iid.Equals(OracleRESSat.guidCLRInterface))
                {
                    IntPtr ptr5 = Marshal.GetIUnknownForObject(this);
                    int num2 = Marshal.QueryInterface(ptr5, ref iid, out ppvObj);
                    Marshal.Release(ptr5);
                    if (!OracleEXTCom.SUCCEEDED(num2))
                    {
                        num = num2;
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleVSGPkg.QueryService", "Error when trying to get CLR interface on Oracle CLR Service.", num);
                    }
                }
                else
                {
                    num = -2147467262;
                }
            }
            else if (sid.Equals(typeof(Oracle.VsDevTools.DDEX2.OracleProviderObjectFactory).GUID))
            {
                // Provider factory services are answered by the static factory singletons of
                // OracleProviderUtilities, whatever interface QueryInterface finds on them.
                IntPtr ptr6 = Marshal.GetIUnknownForObject(Oracle.VsDevTools.DDEX2.OracleProviderUtilities.ProviderObjectFactory);
                num = Marshal.QueryInterface(ptr6, ref iid, out ppvObj);
                Marshal.Release(ptr6);
            }
            else if (sid.Equals(typeof(Oracle.VsDevTools.DDEX.OracleProviderObjectFactory).GUID))
            {
                IntPtr ptr7 = Marshal.GetIUnknownForObject(Oracle.VsDevTools.DDEX.OracleProviderUtilities.ProviderObjectFactory);
                num = Marshal.QueryInterface(ptr7, ref iid, out ppvObj);
                Marshal.Release(ptr7);
            }
            else if (sid.Equals(typeof(Oracle.VsDevTools.DDEX2.OracleProviderThinObjectFactory).GUID))
            {
                IntPtr ptr7 = Marshal.GetIUnknownForObject(Oracle.VsDevTools.DDEX2.OracleProviderUtilities.ProviderThinObjectFactory);
                num = Marshal.QueryInterface(ptr7, ref iid, out ppvObj);
                Marshal.Release(ptr7);
            }
            else if (sid.Equals(OracleScTextMarkerTypeProvider.s_vTypeGuid))
            {
                // The text marker type service is answered by the static
                // OracleScTextMarkerTypeProvider instance.
                IntPtr ptr6 = Marshal.GetIUnknownForObject(OracleScTextMarkerTypeProvider.s_vInstance);
                num = Marshal.QueryInterface(ptr6, ref iid, out ppvObj);
                Marshal.Release(ptr6);
            }
            else if (sid.Equals(OracleRESSat.guidOracleInputOutputSvc))
            {
                // Only the IOracleInputOutput interface GUID is answered, by the package itself,
                // which implements it.
                if (iid.Equals(OracleRESSat.guidOracleInputOutputInterface))
                {
                    IntPtr ptr8 = Marshal.GetIUnknownForObject(this);
                    int num3 = Marshal.QueryInterface(ptr8, ref iid, out ppvObj);
                    Marshal.Release(ptr8);
                    if (!OracleEXTCom.SUCCEEDED(num3))
                    {
                        num = num3;
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleVSGPkg.QueryService", "Error when trying to get OracleInputOutput interface on Oracle Input Output Service.", num);
                    }
                }
                else
                {
                    num = -2147467262;
                }
            }
            else if (sid.Equals(OracleRESSat.guidMessageBoxService))
            {
                // Only the message box interface GUID is answered, again by the package itself.
                if (iid.Equals(OracleRESSat.guidMessageBoxInterface))
                {
                    IntPtr ptr9 = Marshal.GetIUnknownForObject(this);
                    int num3 = Marshal.QueryInterface(ptr9, ref iid, out ppvObj);
                    Marshal.Release(ptr9);
                    if (!OracleEXTCom.SUCCEEDED(num3))
                    {
                        num = num3;
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleVSGPkg.QueryService", "Error when trying to get MessageBox interface on Message Box Service", num);
                    }
                }
                else
                {
                    num = -2147467262;
                }
            }
            else
            {
                num = -2147467262;
            }
            return num;
        }

        void IOleComponent.Terminate()
        {
        }

        /// <summary>
        /// Idle callback from the component manager: records whether the idle is periodic,
        /// refreshes the handler snapshot under the lock if needed and calls each Idle handler
        /// outside the lock. A handler exception stops the rest of that round and is logged.
        /// Returns S_OK, which as a BOOL is FALSE, so no further idle time is requested.
        /// </summary>
        int IOleComponent.FDoIdle(uint grfidlef)
        {
            try
            {
                bool lockTaken = false;
                // Bit 1 of grfidlef is the periodic flag; OnIdleDoLangSvc reads the stored value.
                this.m_idleIsPeriodic = (grfidlef & 1) != 0;
                try
                {
                    // Monitor.Enter with lockTaken lets the finally release the lock only if it
                    // was actually taken.
                    Monitor.Enter(this.m_idleEventHandlersLock, ref lockTaken);
                    if (this.m_idleEventHandlersChanged)
                    {
                        this.m_idleEventHandlersCopy.Clear();
                        this.m_idleEventHandlersCopy.AddRange(this.m_idleEventHandlers);
                        this.m_idleEventHandlersChanged = true;
                    }
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this.m_idleEventHandlersLock);
                    }
                }
                // Handlers run from the snapshot, so subscriptions made or removed during this
                // loop take effect in a later round.
                foreach (EventHandler handler2 in this.m_idleEventHandlersCopy)
                {
                    handler2(this, new EventArgs());
                }
            }
            catch (Exception exception)
            {
                OracleSVCDbg.WriteLine(exception);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGPkg.FDoIdle", "Exception when doing idle time processing", 0, exception);
            }
            return OracleEXTCom.S_OK;
        }

        /// <summary>
        /// Returns 1 (TRUE), so modal loops keep running.
        /// </summary>
        int IOleComponent.FContinueMessageLoop(uint uReason, IntPtr pvLoopData, MSG[] pMsgPeeked)
        {
            return 1;
        }

        /// <summary>
        /// S_OK is 0, FALSE as a BOOL: no message is consumed here.
        /// </summary>
        int IOleComponent.FPreTranslateMessage(MSG[] pMsg)
        {
            return OracleEXTCom.S_OK;
        }

        /// <summary>
        /// Returns 1 (TRUE): shutdown is not blocked by the package.
        /// </summary>
        int IOleComponent.FQueryTerminate(int fPromptUser)
        {
            return 1;
        }

        int IOleComponent.FReserved1(uint dwReserved, uint message, IntPtr wParam, IntPtr lParam)
        {
            return 1;
        }

        /// <summary>
        /// No window belongs to this component, so a zero handle is returned.
        /// </summary>
        IntPtr IOleComponent.HwndGetWindow(uint dwWhich, uint dwReserved)
        {
            return IntPtr.Zero;
        }

        void IOleComponent.OnActivationChange(IOleComponent pic, int fSameComponent, OLECRINFO[] pcrinfo, int fHostIsActivating, OLECHOSTINFO[] pchostinfo, uint dwReserved)
        {
        }

        void IOleComponent.OnAppActivate(int fActive, uint dwOtherThreadID)
        {
        }

        void IOleComponent.OnEnterState(uint uStateID, int fEnter)
        {
        }

        void IOleComponent.OnLoseActivation()
        {
        }
        
        /// <summary>
        /// Idle handler for the PL/SQL and SQL language services, passing the periodic flag saved
        /// by FDoIdle; either service may be null. An exception from the first stops the second for
        /// that round.
        /// </summary>
        private void OnIdleDoLangSvc(object sender, EventArgs args)
        {
            try
            {
                if (this.m_plsqlLangSvc != null)
                {
                    this.m_plsqlLangSvc.OnIdle(this.m_idleIsPeriodic);
                }
                if (this.m_sqlLangSvc != null)
                {
                    this.m_sqlLangSvc.OnIdle(this.m_idleIsPeriodic);
                }
            }
            catch (Exception exception)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGPkg.OnIdleDoLangSvc", "Exception when doing idle time processing for PL/SQL or SQL language service", 0, exception);
            }
        }

        /// <summary>
        /// The task provider members are stubs: no items, no image list, no subcategories and an
        /// empty re-registration key.
        /// </summary>
        int IVsTaskProvider.EnumTaskItems(out IVsEnumTaskItems ppenum)
        {
            ppenum = null;
            return OracleEXTCom.S_OK;
        }

        int IVsTaskProvider.ImageList(out IntPtr phImageList)
        {
            phImageList = IntPtr.Zero;
            return OracleEXTCom.S_OK;
        }

        int IVsTaskProvider.SubcategoryList(uint cbstr, string[] rgbstr, out uint pcActual)
        {
            pcActual = 0;
            return OracleEXTCom.S_OK;
        }

        int IVsTaskProvider.OnTaskListFinalRelease(IVsTaskList pTaskList)
        {
            return OracleEXTCom.S_OK;
        }

        int IVsTaskProvider.ReRegistrationKey(out string pbStrKey)
        {
            pbStrKey = string.Empty;
            return OracleEXTCom.S_OK;
        }

        /// <summary>
        /// Returns the loaded package instance, loading it through the shell if IsPackageLoaded
        /// fails or finds nothing. The final cast throws InvalidCastException if the shell returns
        /// some other package object.
        /// </summary>
        internal static OracleVSGPkg LoadPackage(IVsShell vsShell)
        {
            Guid rguidPackage = OracleRESSat.guidPkg;
            IVsPackage obj2;
            int num = vsShell.IsPackageLoaded(ref rguidPackage, out obj2);
            if ((obj2 == null) || (num != OracleEXTCom.S_OK))
            {
                rguidPackage = OracleRESSat.guidPkg;
                // The GUID is reloaded because the first call took it by reference.
                num = vsShell.LoadPackage(ref rguidPackage, out obj2);
                OracleSVCDbg.ThrowIf(num != OracleEXTCom.S_OK);
                OracleSVCDbg.Assert(obj2 != null);
            }
            OracleSVCDbg.Assert(obj2 is OracleVSGPkg);
            return (OracleVSGPkg)obj2;
        }

        /// <summary>
        /// Requests one full garbage collection at the next idle round; repeated calls before then
        /// add no second handler.
        /// </summary>
        internal void ForceGCOnNextIdle()
        {
            if (!this.m_gcOnNextIdle)
            {
                this.m_gcOnNextIdle = true;
                this.Idle += new EventHandler(this.OnIdleForceGC);
            }
        }

        /// <summary>
        /// One-shot handler: it unsubscribes itself, which is safe during FDoIdle because FDoIdle
        /// iterates a snapshot. A new delegate with the same target and method compares equal, so
        /// it removes the subscribed one.
        /// </summary>
        private void OnIdleForceGC(object sender, EventArgs args)
        {
            GC.Collect();
            this.m_gcOnNextIdle = false;
            this.Idle -= new EventHandler(this.OnIdleForceGC);
        }

        /// <summary>
        /// Break mode counts as running too; only design mode does not.
        /// </summary>
        internal bool IsDebuggerRunning => (this.m_dbgMode != DBGMODE.DBGMODE_Design);

        /// <summary>
        /// Debugger event callback. On a design-to-run switch, when the debug host allows
        /// application debugging, it posts command 90 of the tools' command group and shows an
        /// error box if posting fails. Then it stores the new mode and raises
        /// IsDebuggerRunningChanged when IsDebuggerRunning changes: run to break raises nothing,
        /// break to design raises it. Returns S_OK unless the first block throws.
        /// </summary>
        public int OnModeChange(DBGMODE dbgmodeNew)
        {
            // This block sits outside the try below, so an exception from it leaves OnModeChange
            // with m_dbgMode unchanged. Reading VSGDebugHost here creates the host if needed.
            if (this.m_dbgMode == DBGMODE.DBGMODE_Design && dbgmodeNew == DBGMODE.DBGMODE_Run && this.VSGDebugHost.CanStartAppDbg())
            {
                Guid pguidCmdGroup = OracleRESSat.guidCmdSet;
                object pvaIn = null;
                // PostExecCommand queues the command instead of running it now, so it runs after
                // this callback returns.
                int hr = this.ServiceProvider.GetIVsUIShell().PostExecCommand(ref pguidCmdGroup, 90, 0, ref pvaIn);
                if (hr != 0)
                {
                    string bstrErrorText;
                    this.ServiceProvider.GetIVsUIShell().GetErrorInfo(out bstrErrorText);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleVSGPkg.OnModeChange", "Error when starting PL/SQL Debugging." + "Could not begin PL/SQL debugging. " + bstrErrorText, hr);
                    this.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools), string.Format(OracleSVCRes.GetString(OracleRESStr.MsgPLSQLDebugStartDebugFailed) + " {0}", bstrErrorText), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
                }
            }
            try
            {
                // A repeat of the current mode changes nothing and raises no event.
                if (this.m_dbgMode != dbgmodeNew)
                {
                    // The old running state is taken before the mode is stored, so the comparison
                    // below sees before and after.
                    bool isDebuggerRunning = this.IsDebuggerRunning;
                    this.m_dbgMode = dbgmodeNew;
                    if ((this.IsDebuggerRunning != isDebuggerRunning) && (this.IsDebuggerRunningChanged != null))
                    {
                        try
                        {
                            this.IsDebuggerRunningChanged(this, new EventArgs());
                        }
                        catch (Exception exception)
                        {
                            OracleSVCDbg.WriteLine(exception);
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGPkg.OnModeChanged", "Exception when trying to check if Visual Studio debugging mode has changed", 0, exception);
                        }
                    }
                }
            }
            catch (Exception exception2)
            {
                OracleSVCDbg.WriteLine(exception2);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGPkg.OnModeChanged", "Exception when processing OnModeChanged event", 0, exception2);
            }
            return OracleEXTCom.S_OK;
        }

        /// <summary>
        /// Created on first read and recreated after IVsPackageClose has disposed it.
        /// </summary>
        internal OracleVSGDebugHost VSGDebugHost
        {
            get
            {
                if (this.m_dbgHost == null)
                {
                    this.m_dbgHost = new OracleVSGDebugHost(this);
                }
                return this.m_dbgHost;
            }
        }

        public OracleUILDBProjectServices DBProjectServices => this.m_uilDBProjSvc;

        /// <summary>
        /// Queues callback to run during the next FDoIdle round; the returned IAsyncResult's wait
        /// handle is set once it has run, with CompletedSynchronously false.
        /// </summary>
        internal IAsyncResult InvokeIdle(AsyncCallback callback, object state)
        {
            OracleVSGAsyncCallback prntResult = new OracleVSGAsyncCallback(callback, state);
            prntResult.ExecuteOnIdle(this);
            return prntResult;
        }

        /// <summary>
        /// Runs callback on the UI thread and returns after it has finished: directly when already
        /// on m_uiThread, otherwise through ThreadHelper.Generic.Invoke, which blocks until the UI
        /// thread has run ExecuteSynchronously2. Either way CompletedSynchronously ends up true.
        /// </summary>
        internal IAsyncResult InvokeInUIThread(AsyncCallback callback, object state)
        {
            OracleVSGAsyncCallback prntResult = new OracleVSGAsyncCallback(callback, state);
            if (Thread.CurrentThread == this.m_uiThread)
            {
                prntResult.ExecuteSynchronously();
                return prntResult;
            }
            // The returned IAsyncResult is prntResult itself, handed back by
            // ExecuteSynchronously2.
            IAsyncResult asyncResult = ThreadHelper.Generic.Invoke<IAsyncResult>(prntResult.ExecuteSynchronously2);
            return asyncResult;
        }

        public Thread UIThread => this.m_uiThread;

        /// <summary>
        /// Created on first read so callers never see null.
        /// </summary>
        public Hashtable ActiveQueryCommands
        {
            get
            {
                if (this.m_activeQueryCommands == null)
                {
                    this.m_activeQueryCommands = new Hashtable();
                }
                return this.m_activeQueryCommands;
            }
        }

        /// <summary>
        /// Adds a strong reference so obj is not collected until StopKeepAlive; an object added
        /// twice needs two removals.
        /// </summary>
        internal void KeepAlive(object obj)
        {
            if (this.m_keepAliveObjects == null)
            {
                this.m_keepAliveObjects = new ArrayList(3);
            }
            this.m_keepAliveObjects.Add(obj);
        }

        /// <summary>
        /// Removes one occurrence of obj; an empty or never-created list, or an object that is not
        /// listed, changes nothing.
        /// </summary>
        internal void StopKeepAlive(object obj)
        {
            try 
            {
                if (this.m_keepAliveObjects == null || this.m_keepAliveObjects.Count == 0)
                {
                    //Nothing to stop keeping alive
                    return;
                }
                this.m_keepAliveObjects.Remove(obj);
            }
            catch (Exception exception)
            {
                OracleSVCDbg.WriteLine(exception);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGPkg.OracleVSGAsyncCallback.StopKeepAlive", "Exception when removing keep alive objects", 0, exception);
            }
        }

        /// <summary>
        /// Reads shell property -9002 once and caches it; a failed read or a non-string value
        /// returns an empty string without caching, so the next access tries again.
        /// </summary>
        internal string VSRegistryRoot
        {
            get
            {
                if (this.m_vsRegistryRoot == null)
                {
                    IVsShell ivsShell = this.m_serviceProvider.GetIVsShell();
                    object pvar;
                    int num = ivsShell.GetProperty(-9002, out pvar);
                    if (num != 0)
                    {
                        return string.Empty;
                    }
                    if ((pvar == null) || !(pvar is string))
                    {
                        return string.Empty;
                    }
                    this.m_vsRegistryRoot = pvar as string;
                }
                return this.m_vsRegistryRoot;
            }
        }

        /// <summary>
        /// Native callback asking for an input value: reads the Unicode prompt and gets the answer
        /// from the source given by inputSource. For the SQL*Plus dialog the answer is copied into
        /// COM task memory that the caller then owns; for the parameter prompt the pointer from
        /// DBProjectServices is passed through. An undefined source gives E_FAIL, and an unlisted
        /// value returns S_OK with a zero pointer.
        /// </summary>
        int IOracleInputOutput.GetInputValue(IntPtr inputPromptMsgPtr, int inputSource, out IntPtr newValuePtr)
        {
            string inputPromptMsg = null;
            int hr = OracleEXTCom.S_OK;
            newValuePtr = IntPtr.Zero;
            string newValue = string.Empty;
            try
            {
                // A zero prompt pointer gives a null prompt, which is passed on as it is.
                inputPromptMsg = Marshal.PtrToStringUni(inputPromptMsgPtr);
                switch (((OracleVsInputSource)inputSource))
                {
                    case (OracleVsInputSource.INPUTSOURCE_UNDEFINED):
                        hr = -2147467259;
                        break;
                    case OracleVsInputSource.RunSQLPlus_Dialog:
                        newValue = OracleUILGlobal.UILRunSqlplusDialog.GetInputValue(inputPromptMsg);
                        // StringToCoTaskMemUni allocates memory that this method does not free;
                        // releasing it falls to the native caller.
                        newValuePtr = Marshal.StringToCoTaskMemUni(newValue);
                        newValue = null;
                        break;
                    case OracleVsInputSource.Parameterprompt_Dialog:
                        newValuePtr = this.DBProjectServices.GetSQLInputParamValue(inputPromptMsg);
                        break;
                }
            }
            catch (Exception exception)
            {
                hr = -2147467259;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGPkg.GetInputValue", string.Format("Exception when processing get input value for input source {0}", inputSource), 0, exception);
            }
            return hr;
        }

        /// <summary>
        /// Sends a Unicode message either to the tools' output pane or to the query command
        /// registered in ActiveQueryCommands under sqlPlusCtx; output for an unregistered context,
        /// or for an unlisted target, is dropped. outputMsgLen appears only in the error log,
        /// because the text is read up to its null terminator.
        /// </summary>
        int IOracleInputOutput.WriteToOutput(IntPtr sqlPlusCtx, IntPtr outputMsgPtr, int outputMsgLen, int outputTarget)
        {
            int hr = OracleEXTCom.S_OK;
            string outputMsg = null;
            try
            {
                outputMsg = Marshal.PtrToStringUni(outputMsgPtr);
                switch (((OracleVsOutputTarget)outputTarget))
                {
                    case OracleVsOutputTarget.OracleOutputPane_OutputWindow:
                        OracleUILGlobal.VSGOutputWindowPane.DisplayOutputString(outputMsg);
                        break;
                    case OracleVsOutputTarget.OracleOutputPane_QueryWindow:
                        // The Hashtable indexer gives null for a missing key; IntPtr keys compare
                        // by value, so the same native pointer finds the same command.
                        OracleUILQueryCommand cmd = (OracleUILQueryCommand)this.ActiveQueryCommands[sqlPlusCtx];
                        if (cmd != null)
                        {
                            cmd.ProcessResult(outputMsg);
                        }
                        break;
                    case (OracleVsOutputTarget.OUTPUTTARGET_UNDEFINED):
                        break;
                }
            }
            catch (Exception exception)
            {
                hr = -2147467259;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGPkg.WriteToOutput", string.Format("Exception when writing message of length {0} to output target {1}", outputMsgLen, outputTarget), hr, exception);
            }
            return hr;
        }

        /// <summary>
        /// Unlike the other callbacks, the message is read as a BSTR, so the pointer must come from
        /// a BSTR allocation with its length prefix.
        /// </summary>
        int IOracleInputOutput.UpdateStatusMessage(IntPtr msgPtr)
        {
            int num = OracleEXTCom.S_OK;
            string msg = null;
            try
            {
                msg = Marshal.PtrToStringBSTR(msgPtr);
                OracleUILGlobal.UILRunSqlplusDialog.UpdateStatusMessage(msg);
            }
            catch (Exception exception)
            {
                num = -2147467259;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGPkg.UpdateStatusMessage", "Exception when updating status message in the Run SLQ*Plus dialog status bar", num, exception);
            }
            return num;
        }

        /// <summary>
        /// Only the output window target is cleared; a query window target falls through and
        /// returns S_OK.
        /// </summary>
        int IOracleInputOutput.ClearOutput(int outputTarget)
        {
            int hr = OracleEXTCom.S_OK;
            try
            {
                switch (((OracleVsOutputTarget)outputTarget))
                {
                    case OracleVsOutputTarget.OracleOutputPane_OutputWindow:
                        OracleUILGlobal.VSGOutputWindowPane.Clear();
                        break;
                    case (OracleVsOutputTarget.OUTPUTTARGET_UNDEFINED):
                        break;
                }
            }
            catch (Exception exception)
            {
                hr = -2147467259;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGPkg.ClearOutput", string.Format("Exception when clearing all messages from the output target {0}", outputTarget), hr, exception);
            }
            return hr;
        }

        int IOracleInputOutput.PrintStartedMsg(IntPtr fileNamePtr, IntPtr connInfoPtr)
        {
            int hr = OracleEXTCom.S_OK;
            string fileName = null;
            string connInfo = null;
            try
            {
                fileName = Marshal.PtrToStringUni(fileNamePtr);
                connInfo = Marshal.PtrToStringUni(connInfoPtr);
                if (fileName == string.Empty)
                {
                    fileName = OracleSVCRes.GetString(OracleRESStr.MsgSelectedStatements);
                }
                else if (fileName.StartsWith("@"))
                {
                    // Only the first character is removed, so '@@x.sql' becomes '@x.sql'.
                    fileName = fileName.Remove(0, 1);
                }
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgExecuting), fileName, "@" + connInfo));
            }
            catch (Exception exception)
            {
                hr = -2147467259;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGPkg.PrintStartedMsg", string.Format("Exception when printing started message to the Oracle Output Window Pane"), hr, exception);
            }
            return hr;
        }

        /// <summary>
        /// Not wrapped in a try; an exception goes back to the native caller through interop
        /// instead of being logged here.
        /// </summary>
        int IOracleInputOutput.PrintDoneMsg()
        {
            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
            return OracleEXTCom.S_OK;
        }

        /// <summary>
        /// Same as PrintDoneMsg: no try, and the cancelled text comes from the resource strings.
        /// </summary>
        int IOracleInputOutput.PrintCancelledMsg()
        {
            OracleUILGlobal.VSGOutputWindowPane.DisplayOutputStringWithNewline(OracleSVCRes.GetString(OracleRESStr.MsgCancelledByUser));
            return OracleEXTCom.S_OK;
        }

        /// <summary>
        /// Text after the last backslash of VSRegistryRoot, trimmed and cached; for 'A\\B\\C' it is
        /// 'C'. When there is no backslash past the first character, including an empty root,
        /// nothing is cached and null is returned, so the next access recomputes.
        /// </summary>
        internal string VisualStudioVersion
        {
            get
            {
                if (this.m_vsVersion == null)
                {
                    string vSRegistryRoot = this.VSRegistryRoot;
                    int index = vSRegistryRoot.LastIndexOf('\\');
                    if (index > 0)
                    {
                        index++;
                        this.m_vsVersion = vSRegistryRoot.Substring(index).Trim();
                    }
                }
                return this.m_vsVersion;
            }
        }

        internal uint TraceLevel
        {
            get
            {
                return this.m_traceLevel;
            }
        }

        internal OracleMLSPLSQLLanguageService PLSQLLanguageService
        {
            get
            {
                return this.m_plsqlLangSvc;
            }
        }

        /// <summary>
        /// Assembly resolve handler: any request for the simple name Oracle.VsDevTools, whatever
        /// its version, culture or key, is answered with the executing assembly; other names return
        /// null so resolution goes on elsewhere.
        /// </summary>
        public System.Reflection.Assembly OnAssemblyResolve(object sender, ResolveEventArgs e)
        {
            AssemblyName loadAssembly = new AssemblyName(e.Name);
            System.Reflection.Assembly runningAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            if (loadAssembly.Name == "Oracle.VsDevTools")
            {
                return runningAssembly;
            }
            else
                return null;
        }
        /// <summary>
        /// Shows a plain WinForms message box owned by owner; msg is the body text and caption the
        /// title, in MessageBox.Show's argument order.
        /// </summary>
        public DialogResult ShowMessageBox(IWin32Window owner, String caption, String msg, MessageBoxIcon messageBoxIcon, MessageBoxButtons messageBoxButtons, MessageBoxDefaultButton messageBoxDefaultButton)
        {
            DialogResult r = System.Windows.Forms.MessageBox.Show(owner,msg, caption, messageBoxButtons, messageBoxIcon, messageBoxDefaultButton);
            return r;
        }
        /// <summary>
        /// Struct fields use sequential layout by default, so this declaration order is the
        /// marshalled memory order: the header fields first, then the fields of a single item.
        /// </summary>
        internal struct DlgTemplate
        {
            public int style;
            public int extendedStyle;
            public short numItems;
            public short x;
            public short y;
            public short cx;
            public short cy;
            public short reservedMenu;
            public short reservedClass;
            public short reservedTitle;
            public int itemStyle;
            public int itemExtendedStyle;
            public short itemX;
            public short itemY;
            public short itemCx;
            public short itemCy;
            public short itemId;
            public ushort itemClassHdr;
            public short itemClass;
            public short itemText;
            public short itemData;
        }

        /// <summary>
        /// IAsyncResult for a callback run later, either once on idle or synchronously on the UI
        /// thread. The callback receives this object and reads its arguments from AsyncState; the
        /// completion flags are guarded by m_lock, and the manual-reset wait handle stays set once
        /// signalled.
        /// </summary>
        private class OracleVSGAsyncCallback : IAsyncResult
        {
            private AsyncCallback m_callback;
            private bool m_isCompleted;
            private ManualResetEvent m_asyncWaitHandle;
            private object m_asyncState;
            private object m_lock;
            private bool m_completedSynchronously;
            private OracleVSGPkg m_vsgPkg;
            private EventHandler m_idleEventHandler;

            public OracleVSGAsyncCallback(AsyncCallback callback, object asyncState)
            {
                this.m_callback = callback;
                this.m_isCompleted = false;
                // Manual reset: once set, every present and later waiter passes without it being
                // reset.
                this.m_asyncWaitHandle = new ManualResetEvent(false);
                this.m_asyncState = asyncState;
                this.m_lock = new object();
            }
            
            public object AsyncState => this.m_asyncState;

            public WaitHandle AsyncWaitHandle => this.m_asyncWaitHandle;

            /// <summary>
            /// Read under m_lock so a reader on another thread sees the value Execute wrote.
            /// </summary>
            public bool IsCompleted
            {
                get
                {
                    bool lockTaken = false;
                    bool isCompleted;
                    try
                    {
                        Monitor.Enter(this.m_lock, ref lockTaken);
                        isCompleted = this.m_isCompleted;
                    }
                    finally
                    {
                        if (lockTaken)
                        {
                            Monitor.Exit(this.m_lock);
                        }
                    }
                    return isCompleted;
                }
            }

            public bool CompletedSynchronously
            {
                get
                {
                    bool lockTaken = false;
                    bool completedSynchronously;
                    try
                    {
                        Monitor.Enter(this.m_lock, ref lockTaken);
                        completedSynchronously = this.m_completedSynchronously;
                    }
                    finally
                    {
                        if (lockTaken)
                        {
                            Monitor.Exit(this.m_lock);
                        }
                    }
                    return completedSynchronously;
                }
            }

            public void ExecuteSynchronously()
            {
                this.Execute(true);
            }

            /// <summary>
            /// Same as ExecuteSynchronously but returns this, matching the Func&lt;IAsyncResult&gt;
            /// shape that ThreadHelper.Generic.Invoke needs.
            /// </summary>
            public IAsyncResult ExecuteSynchronously2()
            {
                this.Execute(true);
                return this;
            }

            /// <summary>
            /// Subscribes to the package's Idle event once; a second call while it is still waiting
            /// is ignored.
            /// </summary>
            public void ExecuteOnIdle(OracleVSGPkg vsgPkg)
            {
                if (this.m_vsgPkg != null)
                {
                    return;
                }
                this.m_vsgPkg = vsgPkg;
                this.m_idleEventHandler = new EventHandler(this.OnIdle);
                this.m_vsgPkg.Idle += this.m_idleEventHandler;
            }

            /// <summary>
            /// Runs the callback on the first idle round, then unsubscribes and drops the package
            /// reference so it cannot run twice.
            /// </summary>
            private void OnIdle(object sender, EventArgs args)
            {
                if (this.m_vsgPkg != null)
                {
                    this.Execute(false);
                    // The same stored delegate is removed, so exactly the subscription made in
                    // ExecuteOnIdle goes.
                    this.m_vsgPkg.Idle -= this.m_idleEventHandler;
                    this.m_vsgPkg = null;
                }
            }

            /// <summary>
            /// Runs the callback, logging and swallowing any exception, then marks completion and
            /// sets the wait handle in every case, so a waiter does not hang on a failed callback.
            /// The callback finishes before the handle is set, so anything it wrote is in place
            /// when a waiter wakes.
            /// </summary>
            private void Execute(bool synchronous)
            {
                try
                {
                    this.m_callback(this);
                }
                catch (Exception exception)
                {
                    OracleSVCDbg.WriteLine(exception);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGPkg.OracleVSGAsyncCallback.Execute", "Exception when executing callback", 0, exception);
                }
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this.m_lock, ref lockTaken);
                    // Completion and the synchronous flag are set together under the lock, so
                    // IsCompleted and CompletedSynchronously are read consistently.
                    this.m_isCompleted = true;
                    this.m_asyncWaitHandle.Set();
                    this.m_completedSynchronously = synchronous;
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this.m_lock);
                    }
                }
            }
        }
    }
}
