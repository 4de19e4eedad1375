/*
 * Sites the package in a fixed order: the service provider wrapper, UI thread, resources, settings
 * version and UI globals come first, because everything after them uses them. Outside setup mode
 * it then builds the language services and proffers its services through ProfferService, registers
 * the editor and project factories and the idle component, and stores each cookie or connect id in
 * a field. A failure in those steps ends in the outer catch, and SetSite returns E_FAIL. The task
 * provider, debugger events and DDEX providers each have their own catch, so a failure there is
 * only logged.
 */
namespace Oracle.VsDevTools
{
    using Microsoft.VisualStudio.OLE.Interop;
    using Microsoft.VisualStudio.Shell.Interop;
    using System;
    using System.Threading;

    public partial class OracleVSGPkg
    {
        /// <summary>
        /// Sites the package on the shell's service provider (also the activity log's) and
        /// registers what IVsPackageClose releases: the global UI objects and command target, the proffered services (the
        /// package service, the SQL and PL/SQL language services, the CLR, database project,
        /// input/output, message box and text marker type services), the SQL editor factory (the
        /// project factories the base package releases), the idle component, the task
        /// provider, the debugger events and the data designer providers. Each step that can fail
        /// on its own is wrapped, as in close, so that one failure does not skip the rest.
        /// </summary>
        private int IVsPackageSetSite(Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp)
        {
            // hr takes the editor registration and debugger advise results along the way, but only
            // the assignments after the try or in its catch decide what is returned.
            int hr;
            string functionName = "OracleVSGPkg.SetSite";
            try
            {
                // The provider is checked first because every later step reaches the shell through
                // the wrapper built from it.
                OracleSVCDbg.ThrowIf(psp == null);
                this.m_serviceProvider = new OracleVSGServiceProvider(psp);
                // The activity log shares this same wrapper, so it must be set before the first
                // WriteToVsActivityLog call further down.
                OracleVSGActivityLog.ServiceProvider = this.m_serviceProvider;
                // The thread SetSite runs on is recorded as the package's UI thread.
                this.m_uiThread = Thread.CurrentThread;
                // String resources are loaded for the LCID of the current UI culture.
                OracleSVCRes.Initialize(Thread.CurrentThread.CurrentUICulture.LCID);
                // The settings store builds every key under the running Visual Studio version.
                OracleSVCCfg.SetVisualStudioVersion(this.VisualStudioVersion);
                OracleUILGlobal.Initialize(this);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, functionName, "Begin Oracle Developer Tools VS Package SetSite");
                // In setup mode only the steps above run, so no service, editor, factory,
                // component or event sink is registered.
                if (!this.m_setupMode)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, functionName, "Add the Oracle Developer Tools as an IOleCommand Target");
                    OracleUILGlobal.CmdTarget.Changed += new EventHandler(this.OnCmdTargetChanged);

                    // Both language services are created and sited on the package before their
                    // GUIDs are proffered below.
                    this.m_plsqlLangSvc = new OracleMLSPLSQLLanguageService();
                    this.m_plsqlLangSvc.SetSite(this);
                    this.m_sqlLangSvc = new OracleMLSSQLLanguageService();
                    this.m_sqlLangSvc.SetSite(this);
                    this.m_uilDBProjSvc = new OracleUILDBProjectServices();

                    // The package hands out every proffered service itself, through QueryService.
                    IProfferService proffer = (IProfferService)this.m_serviceProvider.GetService(typeof(SProfferService), typeof(IProfferService));
                    OracleSVCDbg.ThrowIf(proffer == null);
                    // The calls run in order. If one fails, ProfferService raises the error, the
                    // later services are not proffered, and the cookies already returned stay in
                    // their fields.
                    this.m_odtSvcCookie = this.ProfferService(proffer, OracleRESSat.guidOracleDevToolsSvc, "Package Service");
                    this.m_plsqlLangSvcCookie = this.ProfferService(proffer, OracleRESSat.guidPLSQLLanguageService, "PL/SQL Language Service");
                    this.m_sqlLangSvcCookie = this.ProfferService(proffer, OracleRESSat.guidSqlLangService, "SQL Language Service");
                    this.m_clrSvcCookie = this.ProfferService(proffer, OracleRESSat.guidCLRService, "Common Language Runtime Service");
                    this.m_dbProjectSvcCookie = this.ProfferService(proffer, OracleRESSat.guidDBProjectService, "Oracle Database Project Service");
                    this.m_messageBoxSvcCookie = this.ProfferService(proffer, OracleRESSat.guidMessageBoxService, "Oracle Message Box Service");
                    this.m_oraInOutSvcCookie = this.ProfferService(proffer, OracleRESSat.guidOracleInputOutputSvc, "Oracle Input Output Service");
                    this.m_vTextMarkerTypeSvcCookie = this.ProfferService(proffer, new Guid(Oracle.VsDevTools.SchemaCompare.UI.OracleScTextMarkerTypeProvider.s_cTypeGuidString), "Oracle Text Marker Type Provider Service");

                    // The SQL script editor and the project factories (database project, project flavor).
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, functionName, "Registering Oracle Developer Tools SQL Editor and Project Factories");
                    Guid sqlEdtrFactory = OracleRESSat.guidSqlEdtrFactory;
                    // The cookie from RegisterEditor is kept in m_sqlEdtrFactoryCookie, and a
                    // failed HRESULT is checked on the next line.
                    hr = ((IVsRegisterEditors)this.m_serviceProvider.GetService(typeof(SVsRegisterEditors), typeof(IVsRegisterEditors))).RegisterEditor(ref sqlEdtrFactory, new OracleVSGSQLEdtrFactory(this), out this.m_sqlEdtrFactoryCookie);
                    OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
                    this.RegisterProjectFactory(new OracleVsDBProjFactory(this));
                    this.RegisterProjectFactory(new OracleVsProjFactory(this));

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, functionName, "Registering Oracle Developer Tools with IOleComponentManager");
                    IOleComponentManager manager = (IOleComponentManager)this.m_serviceProvider.GetService(typeof(SOleComponentManager), typeof(IOleComponentManager));
                    OracleSVCDbg.ThrowIf(manager == null);
                    // OLECRINFO takes its own size in cbSize. The flags ask for idle and periodic
                    // idle time, with a 1000 ms interval, and for modal-state advice.
                    OLECRINFO[] crinfo = new OLECRINFO[1];
                    crinfo[0].cbSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(OLECRINFO));
                    crinfo[0].grfcrf = (uint)(_OLECRF.olecrfNeedIdleTime | _OLECRF.olecrfNeedPeriodicIdleTime);
                    crinfo[0].grfcadvf = (uint)_OLECADVF.olecadvfModal;
                    crinfo[0].uIdleTimeInterval = 1000;
                    // FRegisterComponent returns a BOOL, so any result other than 1 counts as
                    // failure. The connect id is kept in m_componentManagerConnectId.
                    OracleSVCDbg.ThrowIf(manager.FRegisterComponent(this, crinfo, out this.m_componentManagerConnectId) != 1);

                    // From here each registration has its own catch. A failure is logged and not
                    // rethrown, so the later steps still run and hr still ends as S_OK.
                    try
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, functionName, "Registering Oracle Developer Tools in Task List Provider List");
                        this.m_taskProvider = new OracleVSGTaskProvider(this);
                    }
                    catch (Exception exception)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, functionName, "Exception when registering Oracle Developer Tools in Task List Provider List", 0, exception);
                    }
                    try
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, functionName, "Registering Oracle Developer Tools for Debugger Events");
                        IVsDebugger debugger = this.ServiceProvider.GetService(typeof(SVsShellDebugger), typeof(IVsDebugger)) as IVsDebugger;
                        // A missing debugger service is logged as an error without throwing, and
                        // m_dbgEvtsCookie is not set.
                        if (debugger == null)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, functionName, "Error when registering Oracle Developer Tools for Debugger Events. Could not get VS Debugger Service");
                        }
                        else
                        {
                            // A failed advise is logged with its HRESULT but does not change the
                            // result of SetSite.
                            hr = debugger.AdviseDebuggerEvents(this, out this.m_dbgEvtsCookie);
                            if (OracleEXTCom.FAILED(hr))
                            {
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, functionName, "Error when registering Oracle Developer Tools for Debugger Events. Advise for Debugger Events failed", hr);
                            }
                        }
                    }
                    catch (Exception exception2)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, functionName, "Exception when registering Oracle Developer Tools for Debugger Events", 0, exception2);
                    }
                    try
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, functionName, "Initializing Oracle Developer Tools DDEX Provider");
                        // Both DDEX providers share one try, so if the first throws the second is
                        // not initialized.
                        Oracle.VsDevTools.DDEX.OracleProviderUtilities.InitializeProvider(this);
                        Oracle.VsDevTools.DDEX2.OracleProviderUtilities.InitializeProvider(this);
                    }
                    catch (Exception exception3)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, functionName, "Exception when Initializing Oracle Developer Tools DDEX Provider", 0, exception3);
                    }
                }
                // S_OK is returned whenever the outer try completes, even if a step inside an
                // inner catch failed.
                hr = OracleEXTCom.S_OK;
            }
            catch (Exception exception4)
            {
                // Any exception that reaches this catch is written to the debug output and the
                // activity log, and SetSite returns E_FAIL.
                OracleSVCDbg.WriteLine(exception4);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, functionName, "Exception when processing Oracle Developer Tools VS Package SetSite", OracleEXTCom.E_FAIL, exception4);
                hr = OracleEXTCom.E_FAIL;
            }
            finally
            {
                // The exit entry is logged on every path, including the failing one.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, functionName, "End Oracle Developer Tools VS Package SetSite");
            }
            return hr;
        }

        /// <summary>
        /// Proffers one service of the package to the shell and returns its cookie; a failure is
        /// logged and thrown, as close treats a failed revoke.
        /// </summary>
        private uint ProfferService(IProfferService proffer, Guid serviceGuid, string serviceName)
        {
            uint cookie;
            // Log entries carry the fixed name OracleVSGPkg.SetSite, so they appear under SetSite
            // in the activity log.
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, "OracleVSGPkg.SetSite", "Proffering Oracle Developer Tools " + serviceName);
            int hr = proffer.ProfferService(ref serviceGuid, this, out cookie);
            if (OracleEXTCom.FAILED(hr))
            {
                // The failure is logged with its HRESULT first, so the service name is recorded
                // before the check below ends SetSite.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleVSGPkg.SetSite", "Error when proffering Oracle Developer Tools " + serviceName, hr);
            }
            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
            // The cookie is returned only when ProfferService succeeds.
            return cookie;
        }
    }
}
