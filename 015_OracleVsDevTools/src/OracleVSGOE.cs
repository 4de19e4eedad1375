using System;
using System.ComponentModel.Design;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using IServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;
using System.Text;
using System.IO;
using System.Reflection;
using Microsoft.VisualStudio.Data;
using Microsoft.Data.ConnectionUI;
using Oracle.VsDevTools;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// ComVisible exposes the class and its interface implementations to COM callers. One instance
    /// serves as pane, command target, selection container, hierarchy, project and solution-event
    /// sink at the same time.
    /// </summary>
    [
    ComVisible(true)
    ]
	public class OracleVSGOE : OracleVSGWindowBase, ISelectionContainer, IOleCommandTarget,
	                               IVsUIHierarchy, IVsPersistHierarchyItem2, IVsProject3, IVsSolutionEvents3, IVsWindowPane
    {
        /// <summary>
        /// UI-layer object behind this window. Its VSGCmdTarget receives every forwarded command,
        /// and its UIVOE supplies the selected node that GetObjects and OnSelectedUILNodeChanged
        /// read.
        /// </summary>
        public readonly OracleUILOE UILOE;
        /// <summary>
        /// Pane helper that does the real window work. Every IVsWindowPane method here forwards to
        /// it, and SetSite checks whether it already has a service provider to decide where an
        /// incoming site goes.
        /// </summary>
        public readonly OracleVSGWindowPane VSGWindowPane;

        /// <summary>
        /// Order matters here. The three collections and the first item id are set before the
        /// global document events are subscribed, so a removal callback finds m_vsgDocDatas ready.
        /// The COM wrapper is created last and receives this object through SetInner. After that,
        /// m_comOuter is the identity the rest of the class gives to the shell.
        /// </summary>
        public OracleVSGOE(OracleUILOE uilOE)
		{
             UILOE = uilOE;
             VSGWindowPane = new OracleVSGWindowPane(this);
		     Created += new EventHandler(OnCreated);

		     m_eventSinks = new SortedList();
            // Doc datas are keyed by their Id and ordered by OracleVSGDocDataBase.IdComparer.
            // FirstChild, NextSibling and GetDocDataSibling all walk documents in this key order.
            m_vsgDocDatas = new SortedList(OracleVSGDocDataBase.IdComparer);
            m_ghostItemsByItemId = new SortedList();
            // Ids start at 1 and come from ReserveItemId, which returns this value and then
            // increments it. Documents and ghost items share the sequence, so the first one
            // reserved gets 1, the next 2, and so on.
            m_nextItemId = 1;

            // OnUILDocDataAdded does nothing. Documents enter the hierarchy through
            // ReserveItemId(vsgDocData), while the removal handler takes them out of m_vsgDocDatas
            // and notifies the hierarchy sinks.
            OracleUILGlobal.DocAdded += new OracleUILDocDataEventHandler(OnUILDocDataAdded);
            OracleUILGlobal.DocRemoved += new OracleUILDocDataEventHandler(OnUILDocDataRemoved);

		    // Whenever the command target raises Changed, OnVSGCmdTargetChanged asks the package
		    // to update its commands.
		    UILOE.VSGCmdTarget.Changed += new EventHandler(OnVSGCmdTargetChanged);

            OracleVSGPkg pkg = OracleUILGlobal.VSGPkg;
            // Each window gets a fresh project instance guid, which AddVirtualProjectEx receives
            // by reference when the virtual project is added.
            m_projectInstanceGuid = Guid.NewGuid();
            Guid clsidWrapper = OracleVSCommon.CLSID_COracleVSGOEWrapper;
            // The package creates the wrapper object, and this instance is handed to it through
            // SetInner. The wrapper, not this, is what OnCreateWindow, AddVirtualProject,
            // RemoveVirtualProject, RegisterForSolutionEvents and the AltHierarchy property pass
            // on.
            m_comOuter = pkg.CreateInstance(ref clsidWrapper, typeof(IOracleVSGComWrapper));
		    IOracleVSGComWrapper wrapper = m_comOuter as IOracleVSGComWrapper;
		    wrapper.SetInner(this);
		}

        /// <summary>
        /// Exposes the wrapper, so other code can give the shell the same COM identity this class
        /// uses.
        /// </summary>
        public object ComOuter
        {
            get { return m_comOuter; }
        }
        
		/// <summary>
		/// Convenience overload that passes false for bNoTempSolution.
		/// </summary>
		public override IVsWindowFrame OnCreateWindow()
		{
			return OnCreateWindow(false);
		}

		/// <summary>
		/// Creates the tool window around m_comOuter, adds its toolbar, then forces the Server
		/// Explorer window to exist. The first two steps throw through OracleSVCDbg.ThrowIf on any
		/// HRESULT other than S_OK. The last step only asserts and traces, so a failure there still
		/// returns the frame.
		/// </summary>
		public override IVsWindowFrame OnCreateWindow(bool bNoTempSolution)
		{
		    OracleVSGServiceProvider vsgSP = OracleUILGlobal.VSGPkg.ServiceProvider;
            IVsUIShell vsUiShell = vsgSP.GetIVsUIShell();
		    OracleSVCDbg.ThrowIf(vsUiShell == null);

		    // Show the window frame to hold the tool window
		    IVsWindowFrame vsWinFrame;
		    // CTW_fToolbarHost is what lets the frame answer VSFPROPID_ToolbarHost below; without
		    // it, the toolbar step has no host to add to.
		    uint grfCreateFlags = (uint) (__VSCREATETOOLWIN.CTW_fToolbarHost | __VSCREATETOOLWIN.CTW_fInitNew);
            Guid clsidTool = Guid.Empty;
            // The persistence slot guid identifies this tool window to the shell's window layout,
            // so the window is found and placed under OracleRESSat.guidOraExp.
            Guid guidPersistenceSlot = OracleRESSat.guidOraExp;
            Guid guidAutoActivate = Guid.Empty;

		    // m_comOuter is passed as the pane object, so the shell calls the wrapper rather than
		    // this instance directly. The caption comes from the resource strings.
		    int hr = vsUiShell.CreateToolWindow(grfCreateFlags, 0, this.m_comOuter, ref clsidTool, ref guidPersistenceSlot, 
                                                         ref guidAutoActivate, null, OracleSVCRes.GetString(OracleRESStr.OracleExplorer), null, out vsWinFrame);
            OracleSVCDbg.ThrowIf(hr != OracleEXTCom.S_OK);

            // Add the toolbar to the toolwindow for toolwindows
            object oVsWinFrame;
            // The frame's toolbar host is fetched as a plain object and cast on the next line, so
            // a returned object that does not implement IVsToolWindowToolbarHost throws
            // InvalidCastException.
            hr = vsWinFrame.GetProperty((int)__VSFPROPID.VSFPROPID_ToolbarHost, out oVsWinFrame);
            OracleSVCDbg.ThrowIf(hr != OracleEXTCom.S_OK);

		    IVsToolWindowToolbarHost vsToolBarHost = (IVsToolWindowToolbarHost) oVsWinFrame;
            Guid guidCmdSet = OracleRESSat.guidCmdSet;
            // Adds toolbar 0x1001 from the package's command set at the top of the window. The id
            // has to match a toolbar defined in that command set for the call to succeed.
            hr = vsToolBarHost.AddToolbar(VSTWT_LOCATION.VSTWT_TOP, ref guidCmdSet, 0x1001); 
            OracleSVCDbg.ThrowIf(hr != OracleEXTCom.S_OK);

            // Activate the UserContext
		    try
		    {
		        // FTW_fForceCreate makes the shell create the Server Explorer window if it does
		        // not exist yet. The returned frame is not kept.
		        IVsWindowFrame vsWinFrame2 = null;
                Guid guidServerExplorer = OracleEXTVs.guidServerExplorerToolWin;
                hr = vsUiShell.FindToolWindow((uint)(__VSFINDTOOLWIN.FTW_fFindFirst | __VSFINDTOOLWIN.FTW_fForceCreate), ref guidServerExplorer, out vsWinFrame2);
                OracleSVCDbg.ThrowIf(hr != OracleEXTCom.S_OK);
		    }
            catch (Exception e)
            {
                // A failure here is asserted and traced in debug builds only; the tool window
                // created above is still returned.
                OracleSVCDbg.Assert(false);
                OracleSVCDbg.WriteLine(e);
            }
            
		    return vsWinFrame;
		}

        /// <summary>
        /// Forwards straight to UILOE.VSGCmdTarget. Any thrown exception becomes E_FAIL, so no
        /// managed exception crosses the COM boundary.
        /// </summary>
        public int Exec(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            try
            {
                return this.UILOE.VSGCmdTarget.Exec(ref pguidCmdGroup, nCmdID, nCmdexecopt, pvaIn, pvaOut);
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                return OracleEXTCom.E_FAIL;
            }
        }

        /// <summary>
        /// Mirrors Exec: status queries go to the same command target, and exceptions become
        /// E_FAIL.
        /// </summary>
        public int QueryStatus(ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
        {
            try
            {
                return this.UILOE.VSGCmdTarget.QueryStatus(ref pguidCmdGroup, cCmds, prgCmds, pCmdText);
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                return OracleEXTCom.E_FAIL;
            }
        }

		#region IVsHierarchy implementation

		/// <summary>
		/// The first site arrives while VSGWindowPane has no service provider, so it goes to the
		/// pane. Any later site is kept as the hierarchy's own in m_hierSP, replacing the previous
		/// one. For example, a pane SetSite followed by the hierarchy SetSite leaves the pane with
		/// the first provider and GetSite returning the second.
		/// </summary>
		public int SetSite(IServiceProvider psp)
		{
		    try
		    {
                if (this.VSGWindowPane.ServiceProvider == null)
                    this.VSGWindowPane.SetSite(psp);
                else
                    m_hierSP = psp;

                return OracleEXTCom.S_OK;
		    }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.SetSite", "Exception when processing hierarchy SetSite", OracleEXTCom.E_FAIL, e);
                return OracleEXTCom.E_FAIL;
            }
		}

		/// <summary>
		/// Returns whatever SetSite stored in m_hierSP, which stays null until a second site has
		/// been given.
		/// </summary>
		public int GetSite(out IServiceProvider ppSP)
		{
		    try
		    {
                ppSP = m_hierSP;
                return OracleEXTCom.S_OK;
		    }
		    catch (Exception e)
		    {
		        ppSP = null;
		        OracleSVCDbg.WriteLine(e);
		        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.GetSite", "Exception when returning Service Provider from which to access services", OracleEXTCom.E_FAIL, e);
		        return OracleEXTCom.E_FAIL;
		    }
		}

		/// <summary>
		/// The sink is stored under m_nextEventSinkCookie while the caller receives that value plus
		/// one, so the first cookie handed out is 1 rather than 0. UnadviseHierarchyEvents
		/// subtracts one to find the key. Example: the first sink is stored under 0 and gets cookie
		/// 1; the second is stored under 1 and gets cookie 2.
		/// </summary>
		public int AdviseHierarchyEvents(IVsHierarchyEvents pEventSink, out uint pdwCookie)
		{
		    try
		    {
		        pdwCookie = m_nextEventSinkCookie + 1;
		        // Keys are boxed uints. The SortedList's default comparer can only compare keys of
		        // the same type, so every key added or removed here has to stay a uint.
		        m_eventSinks[m_nextEventSinkCookie] = pEventSink;
                ++m_nextEventSinkCookie;

		        return OracleEXTCom.S_OK;
		    }
		    catch (Exception e)
		    {
		        pdwCookie = 0;
		        OracleSVCDbg.WriteLine(e);
		        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.AdviseHierarchyEvents", "Exception when establishing notification of hierarchy events", OracleEXTCom.E_FAIL, e);
		        return OracleEXTCom.E_FAIL;
		    }
		}

		public int UnadviseHierarchyEvents(uint dwCookie)
		{
		    try
		    {
		        // SortedList.Remove ignores a missing key, so a stale or repeated cookie still
		        // returns S_OK. Cookie 0 wraps to uint.MaxValue, which is not present, so nothing
		        // is removed.
		        m_eventSinks.Remove(dwCookie - 1);
		        return OracleEXTCom.S_OK;
		    }
		    catch (Exception e)
		    {
		        OracleSVCDbg.WriteLine(e);
		        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.UnadviseHierarchyEvents", "Exception when processing disabling notification of hierarchy events", OracleEXTCom.E_FAIL, e);
		        return OracleEXTCom.E_FAIL;
		    }
		}

		/// <summary>
		/// Answers the shell's hierarchy property queries from m_vsgDocDatas. Unhandled properties
		/// fall through to DISP_E_MEMBERNOTFOUND, the code the shell treats as "not supported".
		/// Every query except ParentHierarchy is traced with its item id.
		/// </summary>
		public int GetProperty(uint itemid, int propid, out object pvar)
		{
		    try
		    {
		        __VSHPROPID prop = (__VSHPROPID) propid;
		        if (__VSHPROPID.VSHPROPID_ParentHierarchy != prop)
		            OracleSVCDbg.WriteLine("{0} {1}", prop, itemid);

		        switch (prop)
		        {
		            // Returning true marks enumeration of this hierarchy's children as having side
		            // effects.
		            case __VSHPROPID.VSHPROPID_HasEnumerationSideEffects:
		                pvar = true;
		                return OracleEXTCom.S_OK;

                    // A non-zero value asks that only the item caption be shown.
                    case __VSHPROPID.VSHPROPID_ShowOnlyItemCaption:
                        pvar = -1;
                        return OracleEXTCom.S_OK;

                    case __VSHPROPID.VSHPROPID_Caption:
                        // For the root, pvar is still filled in, even though the returned code
                        // leads the shell to use its own caption.
                        if (itemid == VSConstants.VSITEMID_ROOT)
                        {
                            pvar = OracleSVCRes.GetString(OracleRESStr.OracleExplorer);
                            return OracleEXTCom.DISP_E_MEMBERNOTFOUND; // this makes it display default caption
                        }

                        // Any other id is looked up as a document. An id with no doc data,
                        // including a ghost id that lives only in m_ghostItemsByItemId, asserts in
                        // debug builds and still returns an empty caption with S_OK.
                        OracleVSGDocDataBase docData = GetDocData(itemid);
                        if (null == docData)
                        {
                            OracleSVCDbg.Assert(false);
                            pvar = string.Empty;
                        }
                        else
                        {
                            pvar = docData.UILDocData.Caption;
		                }
		                return OracleEXTCom.S_OK;

                    // The document cookie comes from the doc data itself. Ids without doc data,
                    // ghost items included, report DISP_E_MEMBERNOTFOUND.
                    case __VSHPROPID.VSHPROPID_ItemDocCookie:
		                OracleVSGDocDataBase vsgDocData = GetDocData(itemid);
		                if (null == vsgDocData)
		                {
		                    pvar = null;
		                    return OracleEXTCom.DISP_E_MEMBERNOTFOUND;
		                }
				        pvar = vsgDocData.DocCookie;
		                return OracleEXTCom.S_OK;

                    // The hierarchy is one level deep. The root's parent is VSITEMID_NIL, and
                    // every other id, known or not, reports the root as its parent. Ids travel as
                    // IntPtr, so the uint constants are reinterpreted as int without an overflow
                    // check.
                    case __VSHPROPID.VSHPROPID_Parent:
                        if (VSConstants.VSITEMID_ROOT == itemid)
                            pvar = new IntPtr(unchecked((int) VSConstants.VSITEMID_NIL));
                        else
                            pvar = new IntPtr(unchecked((int) VSConstants.VSITEMID_ROOT));
                        return OracleEXTCom.S_OK;

                    // The root's first child is the first key in the sorted list, or VSITEMID_NIL
                    // when there are no documents; documents have no children. Example: with keys
                    // 3 then 5, the root's first child is 3.
                    case __VSHPROPID.VSHPROPID_FirstChild:
                        if (VSConstants.VSITEMID_ROOT == itemid)
                        {
                            if (0 == m_vsgDocDatas.Count)
                                pvar = new IntPtr(unchecked((int) VSConstants.VSITEMID_NIL));
                            else
                                pvar = new IntPtr((int) (UInt32) m_vsgDocDatas.GetKeyList()[0]);
                        }
                        else
                            pvar = new IntPtr(unchecked((int) VSConstants.VSITEMID_NIL));
                        return OracleEXTCom.S_OK;

                    // Only the root can be expanded, which matches FirstChild returning NIL for
                    // every other id.
                    case __VSHPROPID.VSHPROPID_Expandable:
                        if (VSConstants.VSITEMID_ROOT == itemid)
                            pvar = 1;
                        else
                            pvar = 0;
                        return OracleEXTCom.S_OK;

                    case __VSHPROPID.VSHPROPID_NextSibling:
                        if (VSConstants.VSITEMID_ROOT == itemid)
		                {
		                    pvar = new IntPtr(unchecked((int) VSConstants.VSITEMID_NIL));
		                }
		                else
		                {
		                    // The next sibling is the following key in the list. An id not in the
		                    // list (IndexOfKey gives -1) and the last document both end the chain
		                    // with NIL. The pre-increment moves iIndex to the sibling's position
		                    // before the bounds check. With keys 3 then 5, the next sibling of 3
		                    // is 5, and the next sibling of 5 is NIL.
		                    int iIndex = m_vsgDocDatas.IndexOfKey(itemid);
		                    if (iIndex < 0 || ++iIndex >= m_vsgDocDatas.Count)
		                        pvar = new IntPtr(unchecked((int) VSConstants.VSITEMID_NIL));
		                    else
		                        pvar = new IntPtr((int) (uint) m_vsgDocDatas.GetKeyList()[iIndex]);
		                }
		                return OracleEXTCom.S_OK;

		            // The save name is the root's resource caption for the root and the caption
		            // for a known document. Ghost and unknown ids return S_OK with pvar left null.
		            case __VSHPROPID.VSHPROPID_SaveName:
		                pvar = null;
		                if (VSConstants.VSITEMID_ROOT == itemid)
		                {
		                    pvar = OracleSVCRes.GetString(OracleRESStr.OracleExplorer);
		                }
		                else
		                {
		                    int iIndex = m_vsgDocDatas.IndexOfKey(itemid);
		                    if (iIndex >= 0 && iIndex < m_vsgDocDatas.Count)
		                    {
		                        vsgDocData = GetDocData(itemid);
		                        if (null != vsgDocData)
		                            pvar = vsgDocData.UILDocData.Caption;
		                    }
		                }
		                return OracleEXTCom.S_OK;

                    // Each item is its own alternate id, returned as an int.
                    case __VSHPROPID.VSHPROPID_AltItemid:
                        pvar = (int) itemid;
                        return OracleEXTCom.S_OK;

                    case __VSHPROPID.VSHPROPID_AltHierarchy:
                        // The alternate hierarchy is the COM wrapper. UnknownWrapper makes it
                        // marshal as an IUnknown in the VARIANT.
                        pvar = new UnknownWrapper(m_comOuter);
                        return OracleEXTCom.S_OK;

                    // These properties are declared unsupported here instead of falling to the
                    // default branch, which keeps them out of the "Unhandled" trace.
                    case __VSHPROPID.VSHPROPID_ParentHierarchy:
		            case __VSHPROPID.VSHPROPID_TypeName:
                    case __VSHPROPID.VSHPROPID_ProjectDir:
                        pvar = null;
                        return OracleEXTCom.DISP_E_MEMBERNOTFOUND;

                    case __VSHPROPID.VSHPROPID_ParentHierarchyItemid:
                        pvar = null;
                        return OracleEXTCom.DISP_E_MEMBERNOTFOUND;

		            default:
		                OracleSVCDbg.WriteLine("Unhandled {0}", prop);
		                break;
		        }

                // Reached only through the default branch, after its trace.
                pvar = null;
		        return OracleEXTCom.DISP_E_MEMBERNOTFOUND;
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                pvar = null;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.GetProperty",
                                                     string.Format("Exception when getting property {0} for itemid {1}", propid, itemid),
                                                     OracleEXTCom.E_FAIL, e);
                return OracleEXTCom.E_FAIL;
            }
		}

		/// <summary>
		/// No property can be set: every request is traced and answered with DISP_E_MEMBERNOTFOUND.
		/// </summary>
		public int SetProperty(uint itemid, int propid, object var)
		{
		    try
		    {
		        __VSHPROPID prop = (__VSHPROPID) propid;
		        OracleSVCDbg.WriteLine("Unhandled {0}", prop);
                return OracleEXTCom.DISP_E_MEMBERNOTFOUND;
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
		        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.SetProperty",
                                                     string.Format("Exception when setting property {0} for itemid {1}", propid, itemid),
                                                     OracleEXTCom.E_FAIL, e);
                return OracleEXTCom.E_FAIL;
            }
		}

		/// <summary>
		/// Only VSHPROPID_CmdUIGuid is answered, with the same command set guid used for the
		/// toolbar in OnCreateWindow. Every other guid property is traced and returns Guid.Empty
		/// with DISP_E_MEMBERNOTFOUND.
		/// </summary>
		public int GetGuidProperty(uint itemid, int propid, out Guid pguid)
		{
		    try
		    {
		        __VSHPROPID prop = (__VSHPROPID) propid;
		        switch (prop)
		        {
                    case __VSHPROPID.VSHPROPID_CmdUIGuid:
                        pguid = OracleRESSat.guidCmdSet;
                        return OracleEXTCom.S_OK;

		            default:
		                OracleSVCDbg.WriteLine("Unhandled {0}", prop);
		                break;
		        }

                pguid = Guid.Empty;
                return OracleEXTCom.DISP_E_MEMBERNOTFOUND;
            }
		    catch (Exception e)
		    {
		        OracleSVCDbg.WriteLine(e);
                pguid = Guid.Empty;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.GetGuidProperty",
                                                     string.Format("Exception when getting guid for property {0} for itemid {1}", propid, itemid),
                                                     OracleEXTCom.E_FAIL, e);
		        return OracleEXTCom.E_FAIL;
		    }
		}

		/// <summary>
		/// As with SetProperty, no guid property can be set; every request is traced and rejected.
		/// </summary>
		public int SetGuidProperty(uint itemid, int propid, ref Guid rguid)
		{
		    try
		    {
		        __VSHPROPID prop = (__VSHPROPID) propid;
		        OracleSVCDbg.WriteLine("Unhandled {0}", prop);
                return OracleEXTCom.DISP_E_MEMBERNOTFOUND;
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.SetGuidProperty",
                                                     string.Format("Exception when setting guid for property {0} of itemid {1}", propid, itemid),
                                                     OracleEXTCom.E_FAIL, e);
                return OracleEXTCom.E_FAIL;
            }
		}

		/// <summary>
		/// Resolves a name in three steps: a fixed name for the root, the doc data's Path for an
		/// open document, and the stored moniker for a ghost item. Any other id gives E_INVALIDARG
		/// with a null name. GetMkDocument returns exactly this result, so an item's moniker and
		/// canonical name are the same string.
		/// </summary>
		public int GetCanonicalName(uint itemid, out string pbstrName)
		{
		    try
		    {
		        if (VSConstants.VSITEMID_ROOT == itemid)
		        {
		            pbstrName = "OracleExplorer";
		            return OracleEXTCom.S_OK;
		        }

		        // The SortedList indexer returns null for a missing key, so both as-casts fall
		        // through to the next lookup instead of throwing.
		        OracleVSGDocDataBase vsgDocData = m_vsgDocDatas[itemid] as OracleVSGDocDataBase;
		        if (null != vsgDocData)
		        {
		            pbstrName = vsgDocData.Path;
		            return OracleEXTCom.S_OK;
		        }

		        string pszMkDocument = m_ghostItemsByItemId[itemid] as string;
		        if (null != pszMkDocument)
		        {
		            pbstrName = pszMkDocument;
		            return OracleEXTCom.S_OK;
		        }

		        pbstrName = null;
		        return OracleEXTCom.E_INVALIDARG;
		    }
		    catch (Exception e)
		    {
                OracleSVCDbg.WriteLine(e);
                pbstrName = string.Empty;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.GetCanonicalName",
                                                     string.Format("Exception when getting canonical name for itemid {0}", itemid),
                                                     OracleEXTCom.E_FAIL, e);
                return OracleEXTCom.E_FAIL;
		    }
		}

		/// <summary>
		/// Treats the name as a decimal item id, so "12" gives item 12. Anything else, including
		/// null, makes uint.Parse throw; that is logged and returned as E_INVALIDARG with pitemid
		/// 0.
		/// </summary>
		public int ParseCanonicalName(string pszName, out uint pitemid)
		{
		    try
		    {
		        pitemid = uint.Parse(pszName);
		        return OracleEXTCom.S_OK;
		    }
		    catch (Exception e)
		    {
		        OracleSVCDbg.WriteLine(e);
		        pitemid = 0;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.ParseCanonicalName",
                                                     string.Format("Exception when parsing canonical name {0}", pszName),
                                                     OracleEXTCom.E_FAIL, e);
		        return OracleEXTCom.E_INVALIDARG;
		    }
		}

		/// <summary>
		/// Items have no nested hierarchies, so this always fails with zeroed outputs.
		/// </summary>
		public int GetNestedHierarchy(uint itemid, ref Guid iidHierarchyNested, out IntPtr ppHierarchyNested, out uint pitemidNested)
		{
            ppHierarchyNested = IntPtr.Zero;
            pitemidNested     = 0;
            return OracleEXTCom.E_FAIL;
		}

		/// <summary>
		/// Always allows closing; the catch only guards the assignment.
		/// </summary>
		public int QueryClose(out int pfCanClose)
		{
		    try
		    {
		        pfCanClose = 1;
		        return OracleEXTCom.S_OK;
		    }
		    catch (Exception e)
		    {
		        pfCanClose = 0;
		        OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.QueryClose",
                                                     "Exception when determining if hierarchy can be closed",
                                                     OracleEXTCom.E_FAIL, e);
                return OracleEXTCom.E_FAIL;
		    }
		}

		/// <summary>
		/// Returns S_OK without releasing anything. The virtual project leaves the solution through
		/// OnBeforeCloseSolution.
		/// </summary>
		public int Close()
		{
		    try
		    {
                return OracleEXTCom.S_OK;
		    }
		    catch (Exception e)
		    {
		        OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.Close",
                                                     "Exception when closing and cleaning up hierarchy",
                                                     OracleEXTCom.E_FAIL, e);
		        return OracleEXTCom.E_FAIL;
		    }
		}

        /// <summary>
        /// IVsHierarchy's reserved slots: each one asserts in debug builds and returns E_NOTIMPL.
        /// </summary>
        public int Unused0()
        {
            OracleSVCDbg.Assert(false);
            return OracleEXTCom.E_NOTIMPL;
        }

        public int Unused1()
        {
            OracleSVCDbg.Assert(false);
            return OracleEXTCom.E_NOTIMPL;
        }

        public int Unused2()
        {
            OracleSVCDbg.Assert(false);
            return OracleEXTCom.E_NOTIMPL;
        }

        public int Unused3()
        {
            OracleSVCDbg.Assert(false);
            return OracleEXTCom.E_NOTIMPL;
        }

        public int Unused4()
        {
            OracleSVCDbg.Assert(false);
            return OracleEXTCom.E_NOTIMPL;
        }

		/// <summary>
		/// The item id is only traced. The command goes to the same target as Exec, so the result
		/// does not depend on which item was chosen.
		/// </summary>
		public int ExecCommand(uint itemid, ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
		{
		    try
		    {
		        OracleSVCDbg.WriteLine("{0}", itemid);

		        return this.UILOE.VSGCmdTarget.Exec(ref pguidCmdGroup, nCmdID, nCmdexecopt, pvaIn, pvaOut);
		    }
		    catch (Exception e)
		    {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.ExecCommand",
                        string.Format("Exception when executing command {0} from guidcmdgroup {1} for itemid {2}", nCmdID, pguidCmdGroup, itemid),
			            OracleEXTCom.E_FAIL, e);
			    return OracleEXTCom.E_FAIL;
			}
		}

		/// <summary>
		/// Like ExecCommand, the status query ignores the item beyond tracing it and asks the
		/// shared command target.
		/// </summary>
		public int QueryStatusCommand(uint itemid, ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
		{
		    try
		    {
		        OracleSVCDbg.WriteLine("{0}", itemid);

		        return this.UILOE.VSGCmdTarget.QueryStatus(ref pguidCmdGroup, cCmds, prgCmds, pCmdText);
		    }
		    catch (Exception e)
		    {
		        OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.QueryStatusCommand",
                        string.Format("Exception when querying status for command '{0}' from guidcmdgroup {1} for itemid {2}", pCmdText, pguidCmdGroup, itemid),
			            OracleEXTCom.E_FAIL, e);
			    return OracleEXTCom.E_FAIL;
			}
		}

        /// <summary>
        /// ReloadItem, SaveItem, IsItemReloadable and IsItemDirty share one pattern. GetDocData
        /// runs in its own try, so a lookup exception is only logged with S_OK and then handled
        /// like a missing document, returning E_INVALIDARG. Only exceptions from the doc data call
        /// itself reach the outer catch and become E_FAIL.
        /// </summary>
        public int ReloadItem(uint itemid, uint dwReserved)
        {
            try
            {
                OracleSVCDbg.WriteLine();

                bool hasDocData = false;
                OracleVSGDocDataBase vsgDocData = null;
                try
                {
                    vsgDocData = GetDocData(itemid);
                    hasDocData = null != vsgDocData;
                }
                catch (Exception e)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.ReloadItem",
                                                         string.Format("Exception from GetDocData for itemid {0}", itemid),
                                                         OracleEXTCom.S_OK, e);
                }
                if (false == hasDocData)
                {
                    OracleSVCDbg.Assert(false);
		            return OracleEXTCom.E_INVALIDARG;
                }

                // The reload is delegated to the doc data with 0 as its argument.
                return vsgDocData.ReloadDocData(0);
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.ReloadItem",
                                                     string.Format("Exception from reloading document data for itemid {0}", itemid),
                                                     OracleEXTCom.E_FAIL, e);
                return OracleEXTCom.E_FAIL;
            }
        }

        /// <summary>
        /// pfCanceled is set to 0 before anything else, so every early return, including
        /// E_INVALIDARG and E_FAIL, leaves it defined. SaveDocData decides from dwSave how to save
        /// and may set pfCanceled itself.
        /// </summary>
        public int SaveItem(VSSAVEFLAGS dwSave, string pszSilentSaveAsName, uint itemid, IntPtr punkDocData, out int pfCanceled)
        {
            pfCanceled = 0;

            try
            {
                OracleSVCDbg.WriteLine();

                bool hasDocData = false;
                OracleVSGDocDataBase vsgDocData = null;
                try
                {
                    vsgDocData = GetDocData(itemid);
                    hasDocData = null != vsgDocData;
                }
                catch (Exception e)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.SaveItem",
                                                         string.Format("Exception from GetDocData for itemid {0}", itemid),
                                                         OracleEXTCom.S_OK, e);
                }
                if (false == hasDocData)
                {
                    OracleSVCDbg.Assert(false);
		            return OracleEXTCom.E_INVALIDARG;
                }

                string pbstrMkDocumentNew;
                return vsgDocData.SaveDocData(dwSave, out pbstrMkDocumentNew, out pfCanceled);
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.SaveItem",
                                                     string.Format("Exception from saving changes from document for itemid {0}", itemid),
                                                     OracleEXTCom.E_FAIL, e);
                return OracleEXTCom.E_FAIL;
            }
        }

        /// <summary>
        /// Asserts in debug builds but still returns S_OK, so callers see success.
        /// </summary>
        public int IgnoreItemFileChanges(uint itemid, int fIgnore)
        {
            OracleSVCDbg.WriteLine();
            OracleSVCDbg.Assert(false);
            return OracleEXTCom.S_OK;
        }

        /// <summary>
        /// Reloadability is answered by the doc data. An id without doc data gets pfReloadable 0
        /// and E_INVALIDARG.
        /// </summary>
        public int IsItemReloadable(uint itemid, out int pfReloadable)
        {
            try
            {
                OracleSVCDbg.WriteLine();

                bool hasDocData = false;
                OracleVSGDocDataBase vsgDocData = null;
                try
                {
                    vsgDocData = GetDocData(itemid);
                    hasDocData = null != vsgDocData;
                }
                catch (Exception e)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.IsItemReloadable",
                                                         string.Format("Exception from GetDocData for itemid {0}", itemid),
                                                         OracleEXTCom.S_OK, e);
                }
                if (false == hasDocData)
                {
                    OracleSVCDbg.Assert(false);
                    pfReloadable = 0;
		            return OracleEXTCom.E_INVALIDARG;
                }

                return vsgDocData.IsDocDataReloadable(out pfReloadable);
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                pfReloadable = 0;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.IsItemReloadable",
                                                     string.Format("Exception when checking if itemid {0} can be reloaded", itemid),
                                                     OracleEXTCom.E_FAIL, e);
                return OracleEXTCom.E_FAIL;
            }
        }

        /// <summary>
        /// Unlike the three methods above, a missing doc data is only traced here, not asserted,
        /// before returning E_INVALIDARG with pfDirty 0. The dirty flag itself comes from
        /// IsDocDataDirty.
        /// </summary>
        public int IsItemDirty(uint itemid, IntPtr punkDocData, out int pfDirty)
        {
            try
            {
                bool hasDocData = false;
                OracleVSGDocDataBase vsgDocData = null;
                try
                {
                    vsgDocData = GetDocData(itemid);
                    hasDocData = null != vsgDocData;
                }
                catch (Exception e)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.IsItemDirty",
                                                         string.Format("Exception from GetDocData for itemid {0}", itemid),
                                                         OracleEXTCom.S_OK, e);
                }
                if (false == hasDocData)
                {
                    OracleSVCDbg.WriteLine("Invalid punkDocData");
                    pfDirty = 0;
		            return OracleEXTCom.E_INVALIDARG;
		        }

                return vsgDocData.IsDocDataDirty(out pfDirty);
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                pfDirty = 0;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.IsItemDirty",
                                                     string.Format("Exception when checking if the document window for itemid {0} is dirty", itemid),
                                                     OracleEXTCom.E_FAIL, e);
                return OracleEXTCom.E_FAIL;
            }
        }

        private void OnUILDocDataAdded(object source, OracleUILDocDataEventArgs args)
        {
        }

        /// <summary>
        /// Takes the removed document out of the hierarchy and tells every sink, using the VSG doc
        /// data that was stored under its Id.
        /// </summary>
        private void OnUILDocDataRemoved(object source, OracleUILDocDataEventArgs args)
        {
            RemoveDocData(args.DocData.VSGDocData);
        }

        #endregion

        #region ISelectionContainer implementation
        
        /// <summary>
        /// Always reports one object, matching GetObjects, which fills at most the first slot.
        /// </summary>
        public int CountObjects(uint dwFlags, out uint pc)
        {
            try
            {
                pc = (uint) 1;
                return OracleEXTCom.S_OK;
            }
            catch (Exception e)
            {
                pc = (uint)0;
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.CountObjects",
                                                     "Exception when returning a count of the objects in the current selection",
                                                     OracleEXTCom.E_FAIL, e);
                return OracleEXTCom.E_FAIL;
            }
        }

        /// <summary>
        /// Clears every requested slot, then puts the selected node's property container into slot
        /// 0; with no selected node the caller gets only nulls and S_OK. When the selected node's
        /// properties object changes, the Changed subscription moves from the old object to the new
        /// one, so only the container being shown can trigger OnSelectedUILNodePropertiesChanged.
        /// </summary>
        public int GetObjects(uint dwFlags, uint cObjects, object[] apUnkObjects)
        {
            try
            {
                if (cObjects == 0)
                    return OracleEXTCom.S_OK;
                else if (apUnkObjects.Length < cObjects)
                {
                    OracleSVCDbg.WriteLine("apUnkObjects.Length < cObjects");
                    return OracleEXTCom.E_FAIL;
                }

                // Slots are cleared before any early return, so the caller never keeps stale
                // objects from a previous call.
                for (uint i = 0; i < cObjects; ++i)
                    apUnkObjects[i] = null;

                if (UILOE.UIVOE.SelectedUILNode == null)
                    return OracleEXTCom.S_OK;

                OracleUILPropertyContainer properties = UILOE.UIVOE.SelectedUILNode.Properties;

                if (!object.ReferenceEquals(m_displayedProperties, properties))
                {
                    if (null != m_displayedProperties)
                        m_displayedProperties.Changed -= OnSelectedUILNodePropertiesChanged;
                    if (null != properties)
                        properties.Changed += OnSelectedUILNodePropertiesChanged;
                    m_displayedProperties = properties;
                }
                apUnkObjects[0] = m_displayedProperties.VSGPropertyContainer;
                return OracleEXTCom.S_OK;
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.GetObjects",
                                                     "Exception when returning objects from the current selection",
                                                     OracleEXTCom.E_FAIL, e);
                return OracleEXTCom.E_FAIL;
            }
        }

        public int SelectObjects(uint cSelect, object[] apUnkSelect, uint dwFlags)
        {
            try
            {
                return OracleEXTCom.E_NOTIMPL;
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.SelectObjects",
                                                     string.Format("Exception when returning object at index {0} from the selected group of objects", cSelect),
                                                     OracleEXTCom.E_FAIL, e);
                return OracleEXTCom.E_FAIL;
            }
        }

		/// <summary>
		/// Tells the shell's selection tracking that the selection container changed, passing the
		/// COM wrapper as the container, so consumers can read the new property values through
		/// CountObjects and GetObjects. Nothing happens until the pane has a service provider; any
		/// failure is only traced.
		/// </summary>
		private void OnSelectedUILNodePropertiesChanged(object sender, EventArgs args)
		{
		    try
		    {
                if (null == VSGWindowPane.ServiceProvider)
                    return;

                IVsTrackSelectionEx vsTrackSelEx = VSGWindowPane.ServiceProvider.GetIVsTrackSelectionEx();
                OracleSVCDbg.ThrowIf(vsTrackSelEx == null);
                vsTrackSelEx.OnSelectChange(m_comOuter as ISelectionContainer);
            }
            catch (Exception e)
		    {
                OracleSVCDbg.WriteLine(e);
            }
        }

        /// <summary>
        /// Refreshes the selection like the method above, then resets this window's help context.
        /// Existing subcontexts are removed first. Then either the selected node's own user context
        /// is added as a subcontext, with its cookie stored on the node, or, when there is no node
        /// context, a fixed F1 keyword attribute is added instead.
        /// </summary>
        private void OnSelectedUILNodeChanged(object sender, EventArgs e)
        {
            try
            {
                if (null == VSGWindowPane.ServiceProvider)
                    return;

                IVsTrackSelectionEx vsTrackSelEx = VSGWindowPane.ServiceProvider.GetIVsTrackSelectionEx();
                OracleSVCDbg.ThrowIf(vsTrackSelEx == null);
                vsTrackSelEx.OnSelectChange(m_comOuter as ISelectionContainer);

                if (null != this.VsUserContext)
                {
                    int result;

                    int cSubcontexts = 0;
                    result = this.VsUserContext.CountSubcontexts(out cSubcontexts);
                    OracleSVCDbg.Assert(OracleEXTCom.S_OK == result);
                    if (cSubcontexts > 0)
                    {
                        result = this.VsUserContext.RemoveAllSubcontext();
                        OracleSVCDbg.Assert(OracleEXTCom.S_OK == result);
                    }

                    if (null != UILOE.UIVOE.SelectedUILNode && null != UILOE.UIVOE.SelectedUILNode.VsUserContext)
                    {
                        uint cookie;
                        // The second argument is the subcontext priority. The returned cookie is
                        // stored on the node that owns the subcontext.
                        result = this.VsUserContext.AddSubcontext(UILOE.UIVOE.SelectedUILNode.VsUserContext, 600, out cookie);
                        OracleSVCDbg.Assert(OracleEXTCom.S_OK == result);
                        UILOE.UIVOE.SelectedUILNode.VsUserContextCookie = cookie;
                    }
                    else
                    {
                        result = this.VsUserContext.AddAttribute(VSUSERCONTEXTATTRIBUTEUSAGE.VSUC_Usage_LookupF1_CaseSensitive,
                                                                 "keyword", "Oracle.ODT.VSDevTools.OracleExplorer.About_Oracle_Explorer");
                    }
                }
            }
            catch (Exception f)
            {
                OracleSVCDbg.WriteLine(f);
            }
        }

        #endregion

		/// <summary>
		/// Sets BitmapResource and BitmapIndex once the Created event fires.
		/// </summary>
		private void OnCreated(object sender, EventArgs e)
		{
		    BitmapResource = 401;
		    BitmapIndex = 0;
		}

		/// <summary>
		/// The id is boxed as object to use the non-generic indexer; a missing id returns null
		/// rather than throwing.
		/// </summary>
		private OracleVSGDocDataBase GetDocData(uint itemid)
		{
            return (OracleVSGDocDataBase) m_vsgDocDatas[(object) itemid];
		}

        /// <summary>
        /// Stores the document under its Id, replacing any entry with the same id. It then tells
        /// every advised sink that the item was added under the root, after its preceding sibling
        /// in key order. With no preceding sibling, the previous-item argument is (uint)-1, the
        /// value of VSITEMID_NIL. Example: with keys 1 and 4 present, adding 3 reports previous
        /// item 1.
        /// </summary>
        private void AddDocData(OracleVSGDocDataBase vsgDocData)
        {
            m_vsgDocDatas[vsgDocData.Id] = vsgDocData;

            // The sibling is looked up after the insert, so offset -1 finds the entry just before
            // the new one.
            OracleVSGDocDataBase vsgDocDataAniecent = GetDocDataSibling(vsgDocData, -1);
            uint itemIdAniecent = (null == vsgDocDataAniecent) ? unchecked ((uint) -1) : vsgDocDataAniecent.Id;
            foreach (IVsHierarchyEvents events in m_eventSinks.Values)
            {
                events.OnItemAdded(VSConstants.VSITEMID_ROOT, itemIdAniecent, vsgDocData.Id);
            }
        }

        /// <summary>
        /// Removes by Id and notifies each sink, even when the id was not in the list.
        /// </summary>
        private void RemoveDocData(OracleVSGDocDataBase vsgDocData)
        {
            m_vsgDocDatas.Remove(vsgDocData.Id);
            foreach (IVsHierarchyEvents events in m_eventSinks.Values)
            {
                events.OnItemDeleted(vsgDocData.Id);
            }
        }

        /// <summary>
        /// Returns the entry offset positions away in key order, or null when that falls outside
        /// the list. If item.Id is absent, IndexOfKey gives -1, so offset -1 yields -2 and returns
        /// null.
        /// </summary>
        private OracleVSGDocDataBase GetDocDataSibling(OracleVSGDocDataBase item, int offset)
        {
            int index = m_vsgDocDatas.IndexOfKey(item.Id) + offset;
            if (index < 0 || index >= m_vsgDocDatas.Count)
                return null;
            else
                return (OracleVSGDocDataBase) m_vsgDocDatas.GetByIndex(index);
        }

        /// <summary>
        /// The IVsWindowPane methods from here on forward to VSGWindowPane and turn any exception
        /// into E_FAIL after tracing it.
        /// </summary>
        public int TranslateAccelerator(MSG[] lpmsg)
        {
            try
            {
                return this.VSGWindowPane.TranslateAccelerator(lpmsg);
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                return OracleEXTCom.E_FAIL;
            }
        }
        
        /// <summary>
        /// View state is written to and read back from the shell's stream by the pane helper.
        /// </summary>
        public int SaveViewState(IStream pStream)
        {
            try
            {
                return this.VSGWindowPane.SaveViewState(pStream);
		    }
		    catch (Exception e)
		    {
                OracleSVCDbg.WriteLine(e);
                return OracleEXTCom.E_FAIL;
		    }
		}

        public int LoadViewState(IStream pStream)
        {
            try
            {
                return this.VSGWindowPane.LoadViewState(pStream);
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                return OracleEXTCom.E_FAIL;
            }
        }

        /// <summary>
        /// The default size comes from the pane helper, which fills pSize.
        /// </summary>
        public int GetDefaultSize(SIZE[] pSize)
		{
            try
            {
                return this.VSGWindowPane.GetDefaultSize(pSize);
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                return OracleEXTCom.E_FAIL;
		    }
		}

        /// <summary>
        /// If the pane helper throws, the out handle is set to IntPtr.Zero, so the caller gets a
        /// zero window handle along with E_FAIL.
        /// </summary>
        public int CreatePaneWindow(IntPtr hwndParent, int x, int y, int cx, int cy, out IntPtr hwnd)
		{
            try
            {
                return this.VSGWindowPane.CreatePaneWindow(hwndParent, x, y, cx, cy, out hwnd);
            }
            catch (Exception e)
            {
                hwnd = IntPtr.Zero;
                OracleSVCDbg.WriteLine(e);
                return OracleEXTCom.E_FAIL;
		    }
		}

		/// <summary>
		/// Closing is left entirely to the pane helper.
		/// </summary>
		public int ClosePane()
		{
            try
            {
                return this.VSGWindowPane.ClosePane();
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                return OracleEXTCom.E_FAIL;
            }
		}

        /// <summary>
        /// Any change in the command target makes the package re-query command status; failures are
        /// only traced.
        /// </summary>
        private void OnVSGCmdTargetChanged(object sender, EventArgs e)
        {
            try
            {
                OracleUILGlobal.VSGPkg.UpdateCommands();
		    }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
		    }
		}

		/// <summary>
		/// Fetches the frame's view helper as the help user context and caches it after the first
		/// success. Until the lookup succeeds, each read asserts, returns null and tries again next
		/// time.
		/// </summary>
		public IVsUserContext VsUserContext
		{
		    get 
		    {
                if (m_userContext != null)
                    return m_userContext;

                object obj = null;
                int result = this.VsWinFrame.GetProperty((int) __VSFPROPID.VSFPROPID_ViewHelper, out obj);
                if (OracleEXTCom.S_OK == result)
                {
                    m_userContext = (IVsUserContext) obj;
                    return m_userContext;
                }

                OracleSVCDbg.Assert(false);
                return null;
            }
        }

        #region IVsProject3 implementation

        /// <summary>
        /// Adding items is not supported; documents join only through ReserveItemId(vsgDocData).
        /// </summary>
        public int AddItem(uint itemidLoc, VSADDITEMOPERATION dwAddItemOperation, string pszItemName, uint cFilesToOpen, string[] rgpszFilesToOpen, IntPtr hwndDlgOwner, VSADDRESULT[] pResult)
        {
            return OracleEXTCom.E_NOTIMPL;
        }

        public int AddItemWithSpecific(uint itemidLoc, VSADDITEMOPERATION dwAddItemOperation, string pszItemName, uint cFilesToOpen, string[] rgpszFilesToOpen,
                                       IntPtr hwndDlgOwner, uint grfEditorFlags, ref Guid rguidEditorType, string pszPhysicalView, ref Guid rguidLogicalView, VSADDRESULT[] pResult)
        {
            return OracleEXTCom.E_NOTIMPL;
        }

        /// <summary>
        /// For an open document, returns the window frame of the first OracleUIVDocViewBase view of
        /// its UI doc data, without creating a new view. For a ghost id, it opens the stored
        /// moniker through OpenItemFromMoniker. Any other id gives E_INVALIDARG with a null frame.
        /// </summary>
        public int OpenItem(uint itemid, ref Guid rguidLogicalView, IntPtr punkDocDataExisting, out IVsWindowFrame ppWindowFrame)
        {
            try
            {
                OracleVSGDocDataBase vsgDocData = m_vsgDocDatas[itemid] as OracleVSGDocDataBase;
                if (vsgDocData == null)
                {
                    string pszMkDocumentNew = m_ghostItemsByItemId[itemid] as string;
                    if (null == pszMkDocumentNew)
                    {
                        ppWindowFrame = null;
                        return OracleEXTCom.E_INVALIDARG;
                    }

                    return OpenItemFromMoniker(pszMkDocumentNew, out ppWindowFrame);
                }

                // If no matching view exists, indexing [0] throws, and the catch returns E_FAIL
                // with a null frame.
                OracleUIVDocViewBase uilDocView = vsgDocData.UILDocData.GetDocViews(typeof(OracleUIVDocViewBase))[0] as OracleUIVDocViewBase;
		        ppWindowFrame = uilDocView.VSGDocView.VsWinFrame;
                return OracleEXTCom.S_OK;
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                ppWindowFrame = null;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.OpenItem",
                                                     string.Format("Exception when opening document window for itemid {0}", itemid),
                                                     OracleEXTCom.E_FAIL, e);
                return OracleEXTCom.E_FAIL;
            }
        }

        /// <summary>
        /// Strips the "oracle:" prefix and splits the rest through OracleUILMethodDoc.ParseId. It
        /// then launches an anonymous-block window when the property part is "Block", or a method
        /// window otherwise, and returns the frame of the first view as OpenItem does. The prefix
        /// is cut by its length without a check; the ghost monikers stored by IsDocumentInProject
        /// all start with it. Any failure is traced and returned as E_FAIL with a null frame.
        /// </summary>
        public int OpenItemFromMoniker(string mkDocument, out IVsWindowFrame ppWindowFrame)
        {
		    try
		    {
		        OracleVSGDocDataBase vsgDocData = null;

                string id = mkDocument.Substring("oracle:".Length);
                string objDesc;
                string objProp;
                string objName;
                string objOwner;
                OracleUILMethodDoc.ParseId(id, out objDesc, out objProp, out objName, out objOwner);
                OracleUILCodeDocData uilDocData = null;
                if ("Block" == objProp)
                    uilDocData = OracleUILAnonymousMethodDoc.LaunchDocWindow(UILOE, id, objName, objOwner, true);
                else
                    uilDocData = OracleUILMethodDoc.LaunchDocWindow(id, true);
		        vsgDocData = uilDocData.VSGDocData;
                OracleSVCDbg.ThrowIf(vsgDocData == null);

		        OracleUIVDocViewBase uilDocView = vsgDocData.UILDocData.GetDocViews(typeof(OracleUIVDocViewBase))[0] as OracleUIVDocViewBase;
                ppWindowFrame = uilDocView.VSGDocView.VsWinFrame;
                return OracleEXTCom.S_OK;
		    }
		    catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                ppWindowFrame = null;
                return OracleEXTCom.E_FAIL;
            }
        }

        public int OpenItemWithSpecific(uint itemid, uint grfEditorFlags, ref Guid rguidEditorType, string pszPhysicalView,
                                        ref Guid rguidLogicalView, IntPtr punkDocDataExisting, out IVsWindowFrame ppWindowFrame)
        {
            ppWindowFrame = null;
            return OracleEXTCom.E_NOTIMPL;
        }

        public int ReopenItem(uint itemid, ref Guid rguidEditorType, string pszPhysicalView, ref Guid rguidLogicalView, IntPtr punkDocDataExisting, out IVsWindowFrame ppWindowFrame)
        {
            ppWindowFrame = null;
            return OracleEXTCom.E_NOTIMPL;
        }

        public int RemoveItem(uint dwReserved, uint itemid, out int pfResult)
        {
            pfResult = 0;
            return OracleEXTCom.E_NOTIMPL;
        }

        public int TransferItem(string pszMkDocumentOld, string pszMkDocumentNew, IVsWindowFrame punkWindowFrame)
        {
            return OracleEXTCom.E_NOTIMPL;
        }

        /// <summary>
        /// Claims every "oracle:" moniker. An open document with the same Path gives its own id;
        /// otherwise the moniker gets a ghost id, reusing one already reserved, so repeated queries
        /// return the same id. Claimed monikers get DP_Standard. Other monikers report not found
        /// with DP_Unsupported and S_OK, and null is logged and answered with E_INVALIDARG.
        /// </summary>
        public int IsDocumentInProject(string pszMkDocument, out int pfFound, VSDOCUMENTPRIORITY[] pdwPriority, out uint pitemid)
        {
            try
            {
                if (null == pszMkDocument)
                {
                    if (null != pdwPriority && pdwPriority.Length > 0)
                        pdwPriority[0] = VSDOCUMENTPRIORITY.DP_Unsupported;
                    pfFound = 0;
                    pitemid = 0;
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleVSGOE.IsDocumentInProject",
                            string.Format("Error when checking if document {0} is available in project", pszMkDocument), OracleEXTCom.E_INVALIDARG, null);
                    return OracleEXTCom.E_INVALIDARG;
                }

                bool bStartsWithOracle = pszMkDocument.StartsWith("oracle:");
                if (bStartsWithOracle == false)
                {
		            if (null != pdwPriority && pdwPriority.Length > 0)
                        pdwPriority[0] = VSDOCUMENTPRIORITY.DP_Unsupported;
		            pfFound = 0;
                    pitemid = 0;
                    return OracleEXTCom.S_OK;
                }

		        OracleVSGDocDataBase vsgDocData = null;
		        // Linear scan over the open documents. String == compares Path ordinally and
		        // case-sensitively.
		        foreach (OracleVSGDocDataBase i_vsgDocData in m_vsgDocDatas.Values)
		        {
		            if (i_vsgDocData.Path == pszMkDocument)
		            {
		                vsgDocData = i_vsgDocData;
                        break;
		            }
		        }

		        if (vsgDocData != null)
		        {
		            pitemid = vsgDocData.Id;
		        }
		        else
		        {
		            // IndexOfValue matches by string equality, so a moniker queried twice finds
		            // the ghost id reserved the first time.
		            int iIndex = m_ghostItemsByItemId.IndexOfValue(pszMkDocument);
		            uint itemid;
		            if (iIndex < 0)
		            {
		                // A new ghost id comes from the same counter as document ids. Example:
		                // after documents 1 and 2, the first ghost moniker gets 3.
		                itemid = ReserveItemId();
                        m_ghostItemsByItemId[itemid] = pszMkDocument;
		            }
		            else
                        itemid = (uint) m_ghostItemsByItemId.GetKeyList()[iIndex];
		            pitemid = itemid;
		        }

                pfFound = 1;
                if (null != pdwPriority && pdwPriority.Length > 0)
                    pdwPriority[0] = VSDOCUMENTPRIORITY.DP_Standard;
                return OracleEXTCom.S_OK;
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.IsDocumentInProject",
                                                     string.Format("Exception when checking if document {0} is available in project", pszMkDocument), OracleEXTCom.E_FAIL, e);
                if (null != pdwPriority && pdwPriority.Length > 0)
                    pdwPriority[0] = VSDOCUMENTPRIORITY.DP_Unsupported;
                pfFound = 0;
                pitemid = 0;
                return OracleEXTCom.E_FAIL;
            }
        }

        /// <summary>
        /// Returns the same name and HRESULT as GetCanonicalName for every id.
        /// </summary>
        public int GetMkDocument(uint itemid, out string pbstrMkDocument)
        {
            try
            {
                int result = GetCanonicalName(itemid, out pbstrMkDocument);
                return result;
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                pbstrMkDocument = null;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.GetMkDocument",
                                                     string.Format("Exception when getting the document window for itemid {0}", itemid),
                                                     OracleEXTCom.E_FAIL, e);
                return OracleEXTCom.E_FAIL;
            }
        }

        /// <summary>
        /// No per-item service provider is offered; the output is null with E_NOTIMPL.
        /// </summary>
        public int GetItemContext(uint itemid, out IServiceProvider ppSP)
        {
            ppSP = null;
            return OracleEXTCom.E_NOTIMPL;
        }

        public int GenerateUniqueItemName(uint itemidLoc, string pszExt, string pszSuggestedRoot, out string pbstrItemName)
        {
            pbstrItemName = null;
            return OracleEXTCom.E_NOTIMPL;
        }

        /// <summary>
        /// With no open solution, it only creates the temporary solution and returns; the project
        /// is then added by OnAfterOpenSolution, once solution events are advised. With a solution
        /// already open, it adds the project directly, and AddVirtualProject ignores repeat calls.
        /// </summary>
        public void EnsureIsVirtualProject()
        {
		    IVsSolution vsSln = OracleUILGlobal.VSGPkg.ServiceProvider.GetIVsSolution();
		    OracleSVCDbg.ThrowIf(vsSln == null);

		    if (IsSolutionOpen(vsSln) == false)
            {
		        CreateTempSolution(vsSln);
		        return;
		    }

		    AddVirtualProject(vsSln);
		}

        // Returns true if solution is open (false otherwise)
        internal bool IsSolutionOpen()
        {
            return IsSolutionOpen(null);
        }

        /// <summary>
        /// Reads VSPROPID_IsSolutionOpen and throws through ThrowIf on a failed call, a null value
        /// or a non-bool value. A null argument is replaced by the package's solution service.
        /// </summary>
        internal bool IsSolutionOpen(IVsSolution vsSln)
        {
            if (null == vsSln)
            {
                vsSln = OracleUILGlobal.VSGPkg.ServiceProvider.GetIVsSolution();
                OracleSVCDbg.ThrowIf(vsSln == null);
            }

            Object oIsOpen = null;
            int result = vsSln.GetProperty((int) __VSPROPID.VSPROPID_IsSolutionOpen, out oIsOpen);
            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(result));
            OracleSVCDbg.ThrowIf(oIsOpen == null);
            OracleSVCDbg.ThrowIf((oIsOpen is Boolean) == false);
            bool bIsOpen = (bool)oIsOpen;

            return bIsOpen;
        }

        // Returns true if we actually created the temp solution (false otherwise)
        internal bool CreateTempSolution()
        {
            return CreateTempSolution(null);
        }

        internal bool CreateTempSolution(IVsSolution vsSln)
        {
            bool bIsSlnOpen;
            return CreateTempSolution(vsSln, out bIsSlnOpen);
        }

        /// <summary>
        /// Returns false only when a solution is already open. Otherwise it asks the shell to
        /// create a solution with no directory. The one failure code checked below is reported as
        /// true with isSlnOpening set, and any other failure throws.
        /// </summary>
        internal bool CreateTempSolution(IVsSolution vsSln, out bool isSlnOpening)
        {
            isSlnOpening = false;

            if (null == vsSln)
            {
                vsSln = OracleUILGlobal.VSGPkg.ServiceProvider.GetIVsSolution();
                OracleSVCDbg.ThrowIf(vsSln == null);
            }

            bool bIsSlnOpen = IsSolutionOpen(vsSln);
            if (bIsSlnOpen)
                return false;

            // The flags request silent creation with delayed notification of the new solution.
            int result = vsSln.CreateSolution(null, "Solution1", (uint) (__VSCREATESOLUTIONFLAGS.CSF_SILENT | __VSCREATESOLUTIONFLAGS.CSF_DELAYNOTIFY));
            if (unchecked ((int) 0x80041FE4) == result)
            {
                // Check if this is because the solution is already in the process of closing/opening.
                // This can happen if the app always starts with a solution (i.e. even though we're not going
                // to show our window nor even add our virtual project, the receipt of that back to the event
                // sink will have already opened a solution). If this is the case, we need to subsequently retry.
                isSlnOpening = true;
                return true;
            }

            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(result));

            return true;
        }

        internal bool AddVirtualProject()
        {
            return AddVirtualProject(null);
        }

        /// <summary>
        /// Adds the COM wrapper as a virtual project at most once while m_addedVirtualProject is
        /// set, and adds nothing while no solution is open. The flags keep it out of build, deploy,
        /// source control, output enumeration and configuration UI. Every exception, including one
        /// thrown for a failed HRESULT, is logged and becomes false, the same value returned for a
        /// skipped call.
        /// </summary>
        internal bool AddVirtualProject(IVsSolution vsSln)
        {
            try
            {
                if (true == m_addedVirtualProject)
                    return false;

                if (null == vsSln)
                {
                    vsSln = OracleUILGlobal.VSGPkg.ServiceProvider.GetIVsSolution();
                    OracleSVCDbg.ThrowIf(vsSln == null);
                }

                bool bIsSlnOpen = IsSolutionOpen(vsSln);
                if (bIsSlnOpen == false)
                    return false;

                int result = vsSln.AddVirtualProjectEx(m_comOuter as IVsHierarchy,
                                                       (uint)(__VSADDVPFLAGS.ADDVP_ExcludeFromBuild | __VSADDVPFLAGS.ADDVP_ExcludeFromDeploy | __VSADDVPFLAGS.ADDVP_ExcludeFromSCC |
                                                              __VSADDVPFLAGS.ADDVP_ExcludeFromEnumOutputs | __VSADDVPFLAGS.ADDVP_ExcludeFromCfgUI),
                                                       ref m_projectInstanceGuid);
                OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(result));
                // The flag is set only after the add succeeds, so a failed add can be tried again
                // by the next OnAfterOpenSolution or EnsureIsVirtualProject.
                m_addedVirtualProject = true;
                return true;
            }
            catch (Exception e)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.AddVirtualProject",
                                                     string.Format("Exception when adding virtual project"), 0, e);
                return false;
            }
        }

		private bool RemoveVirtualProject()
		{
		    return RemoveVirtualProject(null);
        }

		/// <summary>
		/// Mirrors AddVirtualProject: returns false without doing anything unless the project was
		/// added. A failed HRESULT from the shell is only asserted, and the flag is still cleared,
		/// so the next opened solution gets the project again.
		/// </summary>
		private bool RemoveVirtualProject(IVsSolution vsSln)
		{
            try
            {
                if (false == m_addedVirtualProject)
                    return false;

                if (null == vsSln)
                {
                    vsSln = OracleUILGlobal.VSGPkg.ServiceProvider.GetIVsSolution();
                    OracleSVCDbg.ThrowIf(vsSln == null);
                }

                int result = vsSln.RemoveVirtualProject(m_comOuter as IVsHierarchy, 3);
                OracleSVCDbg.Assert(OracleEXTCom.SUCCEEDED(result) , "RemoveVirtualProject failed with hr {0}", result);

                m_addedVirtualProject = false;
                return true;
            }
            catch (Exception e)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.RemoveVirtualProject",
                                                     string.Format("Exception when removing virtual project"), 0, e);
                return false;
            }
        }

		/// <summary>
		/// Gives a newly opened document its item id. If IsDocumentInProject already reserved a
		/// ghost id for the same Path, the document takes that id, so the id the shell already
		/// holds now leads to the real doc data. Otherwise a fresh id is drawn. The ghost entry
		/// stays in place, but GetCanonicalName and OpenItem check m_vsgDocDatas first. Example: a
		/// ghost "oracle:A" holding id 2 becomes doc data 2 when that document opens.
		/// </summary>
		public void ReserveItemId(OracleVSGDocDataBase vsgDocData)
		{
            int iIndex = m_ghostItemsByItemId.IndexOfValue(vsgDocData.Path);
		    uint itemid;
		    if (iIndex >= 0)
		        itemid = (uint) m_ghostItemsByItemId.GetKey(iIndex);
            else
                itemid = ReserveItemId();

		    vsgDocData.Id = itemid;
            OracleSVCDbg.WriteLine("{0} {1}", vsgDocData.Id, vsgDocData.Path);
            // The id has to be on the doc data before AddDocData, which stores it under that key
            // and announces it to the sinks.
            AddDocData(vsgDocData);
		}

		/// <summary>
		/// Post-increment: returns the current counter, starting from 1, and advances it.
		/// </summary>
		public uint ReserveItemId()
		{
		    return m_nextItemId++;
		}

        #endregion
    
        #region IVsSolutionEvents3 implementation

        /// <summary>
        /// Solution events other than OnAfterOpenSolution and OnBeforeCloseSolution are
        /// acknowledged with S_OK and otherwise ignored.
        /// </summary>
        public int OnAfterLoadProject(IVsHierarchy pStubHierarchy, IVsHierarchy pRealHierarchy)
	    {
	        return OracleEXTCom.S_OK;
	    }

        public int OnBeforeCloseProject(IVsHierarchy pHierarchy, int fRemoved)
        {
            return OracleEXTCom.S_OK;
        }

        public int OnAfterClosingChildren(IVsHierarchy pHierarchy)
        {
            return OracleEXTCom.S_OK;
        }

        /// <summary>
        /// Takes the virtual project out before the solution goes away. Exceptions are logged, and
        /// S_OK is still returned, so the close continues.
        /// </summary>
        public int OnBeforeCloseSolution(object pUnkReserved)
        {
            try
            {
                RemoveVirtualProject();
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.OnBeforeCloseSolution",
                                                     string.Format("Exception when removing virtual project"), 0, e);
            }
            return OracleEXTCom.S_OK;
        }

        public int OnAfterMergeSolution(object pUnkReserved)
	    {
	        return OracleEXTCom.S_OK;
	    }

        public int OnQueryUnloadProject(IVsHierarchy pRealHierarchy, ref int pfCancel)
        {
            return OracleEXTCom.S_OK;
        }

        public int OnQueryCloseSolution(object pUnkReserved, ref int pfCancel)
        {
            return OracleEXTCom.S_OK;
        }

        public int OnAfterOpenProject(IVsHierarchy pHierarchy, int fAdded)
        {
            return OracleEXTCom.S_OK;
        }

        public int OnAfterCloseSolution(object pUnkReserved)
	    {
	        return OracleEXTCom.S_OK;
	    }

        public int OnBeforeOpeningChildren(IVsHierarchy pHierarchy)
        {
            return OracleEXTCom.S_OK;
        }

        public int OnBeforeUnloadProject(IVsHierarchy pRealHierarchy, IVsHierarchy pStubHierarchy)
        {
            return OracleEXTCom.S_OK;
        }

        public int OnAfterOpeningChildren(IVsHierarchy pHierarchy)
        {
            return OracleEXTCom.S_OK;
        }

        public int OnBeforeClosingChildren(IVsHierarchy pHierarchy)
        {
            return OracleEXTCom.S_OK;
        }

        /// <summary>
        /// Adds the virtual project to each solution that opens, including the temporary one
        /// CreateTempSolution requested; repeats are ignored by AddVirtualProject.
        /// </summary>
        public int OnAfterOpenSolution(object pUnkReserved, int fNewSolution)
        {
            try
            {
                AddVirtualProject();
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGOE.OnAfterOpenSolution",
                                                     string.Format("Exception when adding virtual project"), 0, e);
            }
            return OracleEXTCom.S_OK;
        }

        public int OnQueryCloseProject(IVsHierarchy pHierarchy, int fRemoving, ref int pfCancel)
        {
            return OracleEXTCom.S_OK;
        }

        /// <summary>
        /// Unless bNoTempSolution is set, it first makes sure a solution exists and adds the
        /// project right away. When creation hit the opening-in-progress code, the add is left to
        /// OnAfterOpenSolution once events are advised. It then advises m_comOuter for solution
        /// events and returns that HRESULT. With no solution service, it returns 0 without
        /// advising.
        /// </summary>
        internal int RegisterForSolutionEvents(bool bNoTempSolution)
        {
            int hr = 0;
            IVsSolution vsSln = OracleUILGlobal.VSGPkg.ServiceProvider.GetIVsSolution();

            if (vsSln == null)
                return hr;
            
            if (bNoTempSolution == false)
            {
                bool bIsSlnOpening = false;
                        CreateTempSolution(vsSln, out bIsSlnOpening);
                if (bIsSlnOpening == false)
                    AddVirtualProject(vsSln);
            }
            
            // The cookie is kept in m_slnEventsCookie, identifying this advise to the solution
            // service.
            hr = vsSln.AdviseSolutionEvents(m_comOuter as IVsSolutionEvents, out m_slnEventsCookie);
            return hr;
        }
        #endregion

        #region Member Variables

        /// <summary>
        /// Next id to reserve, shared by documents and ghost items.
        /// </summary>
        uint m_nextItemId;
        /// <summary>
        /// Hierarchy site from the second and later SetSite calls; GetSite returns it.
        /// </summary>
        IServiceProvider m_hierSP;
        /// <summary>
        /// Hierarchy event sinks keyed by their cookie minus one.
        /// </summary>
        SortedList m_eventSinks;
        uint m_nextEventSinkCookie;
        /// <summary>
        /// Ghost items: reserved item id mapped to an "oracle:" moniker claimed by
        /// IsDocumentInProject.
        /// </summary>
        SortedList m_ghostItemsByItemId;
        /// <summary>
        /// Open document data keyed by Id; the only children the hierarchy enumerates.
        /// </summary>
        SortedList m_vsgDocDatas;
        /// <summary>
        /// Help user context cached by VsUserContext after the first successful lookup.
        /// </summary>
        IVsUserContext m_userContext;
        /// <summary>
        /// Properties object whose Changed event is currently subscribed; GetObjects swaps it when
        /// the selection moves.
        /// </summary>
        OracleUILPropertyContainer m_displayedProperties;
        /// <summary>
        /// True between a successful AddVirtualProject and the next RemoveVirtualProject.
        /// </summary>
        bool m_addedVirtualProject;
        /// <summary>
        /// COM wrapper created in the constructor; the identity handed to the shell.
        /// </summary>
        object m_comOuter;
        uint m_slnEventsCookie;
        /// <summary>
        /// Instance guid passed to AddVirtualProjectEx for this window's virtual project.
        /// </summary>
        Guid m_projectInstanceGuid;

        #endregion
    }
}
