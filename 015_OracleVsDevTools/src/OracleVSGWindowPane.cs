using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using MSShell = Microsoft.VisualStudio.Shell.Interop;
using MSOLE = Microsoft.VisualStudio.OLE.Interop;

namespace Oracle.VsDevTools
{
// ****************************************************************
// Internal Class: OracleVSGWindowPane
// This class is intended to be never used by any end user.
// ****************************************************************
public sealed class OracleVSGWindowPane : UserControl, IVsWindowPane
{
	// Fields
	OracleVSGWindowBase m_window;
	OracleVSGServiceProvider m_serviceProvider;

	// Events
	public event EventHandler SiteChanged;

	// Constructor
	public OracleVSGWindowPane(OracleVSGWindowBase window)
		: base()
	{
		OracleSVCDbg.ThrowIf(window == null);

		m_window = window;
		m_window.Created += new EventHandler(OnWindowCreated);
		m_window.SizeChanged += new EventHandler(OnWindowSizeChanged);
		m_window.VisibleChanged += new EventHandler(OnWindowVisibleChanged);

		m_serviceProvider = null;
	}

	// Destructor
	~OracleVSGWindowPane()
	{
	}

	// Methods for disposing the object
	protected override void Dispose(bool disposing)
	{
		// Guards against a second Dispose, which would call into a window reference that has
		// already been cleared.
		if (IsDisposed)
			return;

		if (disposing)
		{
			if (m_window != null)
			{
				// A new delegate still unsubscribes, because delegates compare equal when target
				// and method match. Without this the window would keep the disposed pane alive and
				// keep calling it.
				m_window.Created -= new EventHandler(OnWindowCreated);
				m_window.SizeChanged -= new EventHandler(OnWindowSizeChanged);
				m_window.VisibleChanged -= new EventHandler(OnWindowVisibleChanged);
			}
		}

		SiteChanged = null;
		m_window = null;
		m_serviceProvider = null;

		base.Dispose(disposing);
	}

	// Properties
	public OracleVSGWindowBase Window
	{
		get
		{
			return m_window;
		}
	}

	private void OnWindowCreated(object sender, EventArgs e)
	{
		// Replays parent, size and visibility once the window exists, so the pane catches up on
		// state that changed before creation.
		OnParentChanged(new EventArgs());
		OnSizeChanged(new EventArgs());
		OnVisibleChanged(new EventArgs());
	}

	private void OnWindowSizeChanged(object sender, EventArgs e)
	{
		OnSizeChanged(new EventArgs());
	}

	private void OnWindowVisibleChanged(object sender, EventArgs e)
	{
		OnVisibleChanged(new EventArgs());
	}

	public OracleVSGServiceProvider ServiceProvider
	{
		get
		{
			return m_serviceProvider;
		}
	}

	// Implementation of IVsWindowPane
	public int SetSite(MSOLE.IServiceProvider psp)
	{
		try
		{
			// The provider wrapper is rebuilt, and SiteChanged raised, only when the site actually
			// changes. A null site after a non-null one still replaces the wrapper with one built
			// on null.
			if ((m_serviceProvider == null && psp != null) ||
				(m_serviceProvider != null && !ReferenceEquals(m_serviceProvider.IOleServiceProvider, psp)))
			{
				m_serviceProvider = new OracleVSGServiceProvider(psp);
				if (SiteChanged != null)
					SiteChanged(this, new EventArgs());
			}
			return VSConstants.S_OK;
		}
		catch (Exception e)
		{
			OracleSVCDbg.WriteLine(e);
			return VSConstants.E_FAIL;
		}
	}

	public int TranslateAccelerator(MSOLE.MSG[] lpmsg)
	{
		
		char charCode;
		// Alt+letter is tried as a mnemonic before normal preprocessing. S_FALSE hands the key
		// back to the shell when no control on the pane owns that mnemonic.
		if (IsMnemonicMessage(lpmsg[0], out charCode))
		{
			OracleSVCDbg.WriteLine("Processing Mnemonic Character: {0}", charCode);
			bool bMnemonicProcessed = ProcessMnemonic(charCode);
			if (bMnemonicProcessed == true) 
				return VSConstants.S_OK;
			else 
				return VSConstants.S_FALSE;
		}

		try
		{
			// The message may target a child window of a hosted control, so the owning control is
			// looked up through its child handles as a fallback. Windows not owned by Windows
			// Forms are left to the shell.
			Control ctl = Control.FromHandle(lpmsg[0].hwnd);
			if (ctl == null)
			{
				ctl = Control.FromChildHandle(lpmsg[0].hwnd);
				if (ctl == null)
					return VSConstants.S_FALSE;
			}

			Message msg = Message.Create(lpmsg[0].hwnd, (int)lpmsg[0].message, lpmsg[0].wParam, lpmsg[0].lParam);
			if (ctl.PreProcessMessage(ref msg)) 
			{
				OracleSVCDbg.WriteLine(ctl.Name);
				// PreProcessMessage takes the message by ref and may rewrite it, so the changes
				// are copied back for the shell to see.
				lpmsg[0].hwnd = msg.HWnd;
				lpmsg[0].message = (uint)msg.Msg;
				lpmsg[0].lParam = msg.LParam;
				lpmsg[0].wParam = msg.WParam;
				return VSConstants.S_OK; 
			}
		} 
		catch (Exception e)
		{
			OracleSVCDbg.WriteLine(e);
			return VSConstants.E_FAIL;
		}

		// The message was not handled by the control.
		return VSConstants.S_FALSE;
	}

	protected override bool ProcessDialogChar(char charCode)
	{
		bool bProcessed = base.ProcessDialogChar(charCode);
		if (!bProcessed)
		{
			bProcessed = ProcessMnemonic(charCode);
		}
		return bProcessed;
	}
	
	protected override bool ProcessMnemonic(char charCode)
	{
		return OracleUIVControlBase.ProcessMnemonicImpl(this, charCode);
	}

	public int SaveViewState(MSOLE.IStream pStream)
	{
		return VSConstants.E_NOTIMPL;
	}

	public int LoadViewState(MSOLE.IStream pStream)
	{
		return VSConstants.E_NOTIMPL;
	}

	public int GetDefaultSize(MSOLE.SIZE[] pSize)
	{
		try
		{
			// Width in Pixel.
			pSize[0].cx = this.Width;
			// Height in Pixel.
			pSize[0].cy = this.Height;
			return VSConstants.S_OK;
		}
		catch (Exception e)
		{
			OracleSVCDbg.WriteLine(e);
			return VSConstants.E_FAIL;
		}
	}

	public int CreatePaneWindow(IntPtr hwndParent, int x, int y, int cx, int cy, out IntPtr hwnd)
	{
		try
		{
			this.Location = new Point(x, y);
			this.Size = new Size(cx, cy);

			// Reading Handle creates the control's window if needed; position and size are set
			// first so the window is created with the shell's layout before it is reparented.
			OracleEXTWin32.SetParent(Handle, hwndParent);
		
			// Return the window handle of this pane to the shell.
			hwnd = Handle;
			return VSConstants.S_OK;
		}
		catch (Exception e)
		{
			hwnd = IntPtr.Zero;
			OracleSVCDbg.WriteLine(e);
			return VSConstants.E_FAIL;
		}
	}

	public int ClosePane()
	{
		return VSConstants.S_OK;
	}

	internal static bool IsMnemonicMessage(MSOLE.MSG msg, out char charCode)
	{
		charCode = (char)(msg.wParam.ToInt32());
		// 0x0104: WM_SYSKEYDOWN
		return ((msg.message == 0x0104) &&
				(Control.ModifierKeys == Keys.Alt) &&
				((charCode >= 'A') && (charCode <= 'Z')));
	}
}

// ****************************************************************
// Orader Data Tools VSGrid Task List
//
// It is implemented here because of the limited resource.  Due to
// the dynamic nature of VSGrid which causes a lot of changes at
// runtime.  Cache this task item so that user can look at the
// tasklist at any time of programming process.  This class has
// the only "can be referenced by other class" null argument
// constructor.  The rest of the functions a really object associated
// functions.  Check the code for detail help.
// ****************************************************************
[ComVisible(true)]
public class OracleVSGTaskProvider : IVsTaskProvider2, IVsTaskProvider
{
	// Fields
	private OracleVSGPkg m_vsgPkg;										// main package.
	private uint m_pdwTaskProviderCookie;								// Task List cookie.
	private IVsTaskList m_iVsTaskList;									// Task List iv.
	private IVsErrorList m_iVsErrorList;								// Error list iv.
	private ArrayList m_taskItems;										// Task items stored here.
	private IVsUIShell m_vsUiShell;										// IV for IVsUIShell
	private IVsWindowFrame m_vsTaskListWindowFrame;						// iv for window frame
	private bool m_bUseTaskList = true;
	private IVsUserContext m_vsUserContext;
	// Constructor

	/// <summary>
	/// Class constructor.  Will work with Task List window.
	/// </summary>
	/// <param name="VSGPkg">VSG Pkg.</param>
	public OracleVSGTaskProvider(OracleVSGPkg VSGPkg)
	{
		// Initialize the IOAPackage member to the package
		m_vsgPkg = VSGPkg;

		m_iVsTaskList = (IVsTaskList)m_vsgPkg.ServiceProvider.GetService(
											typeof(SVsTaskList),
											typeof(IVsTaskList)
											);

		m_iVsErrorList = (IVsErrorList)m_vsgPkg.ServiceProvider.GetService(
											typeof(SVsErrorList),
											typeof(IVsErrorList)
											);

		// Currently just uses error list instead of task list.
		m_bUseTaskList =  false;

		if (m_iVsErrorList == null)
		{
			OracleSVCDbg.ThrowIf(true);
		}

		if (m_iVsTaskList == null)
		{
			OracleSVCDbg.ThrowIf(true);
		}
		
		// The cookie from registration is the registration state: zero means not registered, and
		// AddNewTasks, RemoveErrorTasks and OnTaskListFinalRelease all test it.
		int hr = m_iVsTaskList.RegisterTaskProvider(this,
			out m_pdwTaskProviderCookie);
		OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));

		m_vsUiShell = (IVsUIShell)
			OracleVSGHelper.GetService(m_vsgPkg.ServiceProvider.IOleServiceProvider,
			typeof(SVsUIShell),
			typeof(IVsUIShell));
	}

	// Methods for Implementing IVsTaskProvider

	/// <summary>
	/// UnRegister Task List
	/// </summary>
	/// <returns>OLE return value.</returns>
	internal int UnregisterTaskProvider()
	{
		int iVresult = 0;

		m_vsTaskListWindowFrame = null;
		m_vsUiShell = null;
		iVresult = m_iVsTaskList.UnregisterTaskProvider(
			m_pdwTaskProviderCookie
			);
		// The cookie is only cleared when unregistering succeeds, so a failed attempt can be
		// retried from OnTaskListFinalRelease.
		if (OracleEXTCom.SUCCEEDED(iVresult))
		{
			// Reset this value to zero to indicate a
			// successful unregistration of task list.
			m_pdwTaskProviderCookie = 0;
		}

		if (m_vsUserContext != null)
		{ 
			//This removes all added attributes
			m_vsUserContext.RemoveAttribute(null, null);
		}

		return iVresult;
	}

	/// <summary>
	/// Enumeration of Task Items.  Returns the enumeration of tasks objects.
	/// </summary>
	/// <param name="ppenum">The enumerator object to be returned.</param>
	/// <returns>OLE return value.</returns>
	public int EnumTaskItems(out IVsEnumTaskItems ppenum)
	{
		// The enumerator wraps the same list object rather than a copy. A null list gives an
		// enumerator that reports no items.
		ppenum = new OracleVSGEnumTaskItems(m_taskItems);
		OracleSVCDbg.ThrowIf(ppenum == null);
		return VSConstants.S_OK;

	}

	/// <summary>
	/// Not Implemented.
	/// </summary>
	/// <param name="phImageList">A handle to an image list (HIMAGELIST) of images that represent the built-in categories and the category shading of the items in the Task List.</param>
	/// <returns>OLE return value.</returns>
	public int ImageList(out IntPtr phImageList)
	{
		phImageList = IntPtr.Zero;
		return VSConstants.S_OK;
	}

	/// <summary>
	/// Subcategory list.  None.
	/// </summary>
	/// <param name="cbstr">The number of strings in rgbstr.</param>
	/// <param name="rgbstr">A pointer to an array of strings that contain the centralized descriptions for the task provider.</param>
	/// <param name="pcActual">On output, if cbstr has value 0 and rgbstr is NULL, *pcActual contains the number of task subcategories.</param>
	/// <returns>OLE return value.</returns>
	public int SubcategoryList(uint cbstr, string[] rgbstr, out uint pcActual)
	{
		// Only the count query is supported; it reports one subcategory, and any request for the
		// strings is refused.
		if (cbstr == 0 && rgbstr == null)
		{
			pcActual = 1;
		}
		else
		{
			pcActual = 0;
			return VSConstants.E_INVALIDARG;
		}
		return VSConstants.S_OK;
	}

	/// <summary>
	/// Invoked after the Task List releases its last reference to the task provider.
	/// </summary>
	/// <param name="pTaskList">The interface for the Task List window.</param>
	/// <returns>OLE return value.</returns>
	public int OnTaskListFinalRelease(IVsTaskList pTaskList)
	{
		int hr = VSConstants.S_OK;

		// A cookie of zero means the provider is no longer registered.
		if (m_pdwTaskProviderCookie > 0)
		{
			hr = UnregisterTaskProvider();
		}
		return hr;
	}

	/// <summary>
	/// Retrieves task registration key for saving task items to the .suo file.
	/// </summary>
	/// <param name="pbStrKey">A pointer to the string containing the settings registry key for the task list.</param>
	/// <returns>OLE return value.</returns>
	public int ReRegistrationKey(out string pbStrKey)
	{
		pbStrKey = String.Empty;
		return VSConstants.E_NOTIMPL;
	}

	/// <summary>
	/// Indicates whether tasks keep the order in which tasks were added to the task list.
	/// </summary>
	/// <param name="bMaintainOrder">A BOOL value indicating whether to keep the initial order.</param>
	/// <returns>OLE return value.</returns>
	public int MaintainInitialTaskOrder(out int bMaintainOrder)
	{
		bMaintainOrder = 1;
		return VSConstants.S_OK;
	}

	// *****************************************************************
	// Task List work items.  SVP Interfaces.
	// *****************************************************************

	/// <summary>
	/// Adding new tasks in the task list.  Will refresh VSGrid update
	/// from MELTALIN.NET TDA.
	/// </summary>
	/// <param name="provider">Service Provider.</param>
	/// <param name="fileName">Caption of the target file.  Should use caption to identify file, not the moniker.</param>
	/// <param name="textLines">Text line interface.</param>
	/// <param name="errorInfos">Error infos containing error info</param>
	/// <returns>OLE return value.</returns>
	public int AddNewTasks(MSOLE.IServiceProvider provider, string fileName, IVsTextLines textLines, ArrayList errorInfos)
	{
		// Possible HR value.
		int hr = VSConstants.S_OK;

		if (m_pdwTaskProviderCookie == 0)
		{
			return VSConstants.E_UNEXPECTED;
		}

		if (fileName == null)
		{
			// A failed caption lookup is reported as out of memory; the caption is used as the
			// task's document name.
			hr = GetCaption(provider, textLines, out fileName);
			if (OracleEXTCom.FAILED(hr) || fileName == null)
				return VSConstants.E_OUTOFMEMORY;
		}

		// Nothing to attach to the errorlist.
		if (errorInfos == null || errorInfos.Count == 0)
		{
			fileName = null;
			return VSConstants.S_OK;
		}

		if (m_taskItems == null)
		{
			m_taskItems = new ArrayList();
			// Fail to create new array list for storinb all task items.
			//
			if (m_taskItems == null)
			{
				fileName = null;
				return VSConstants.E_OUTOFMEMORY;
			}
		}

		// Retrieve errorlist window here.
		Guid guidList = m_bUseTaskList ? OracleEXTVs.GUID_VsTaskListWindow :
			OracleEXTVs.GUID_VsErrorListWindow;
		uint flags = 0x00080000;
		hr = m_vsUiShell.FindToolWindow(
			flags,
			ref guidList,
			out m_vsTaskListWindowFrame
			);
		OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));

		// The context is reused across batches. Clearing it here drops keywords left over from the
		// previous errors; it is only created once, and stays null if the monitor service is
		// unavailable.
		if (m_vsUserContext != null)
		{
			m_vsUserContext.RemoveAttribute(null, null);
		}
		else
		{
			IVsMonitorUserContext vsMon = (IVsMonitorUserContext)
				OracleVSGHelper.GetService(m_vsgPkg.ServiceProvider.IOleServiceProvider,
				typeof(SVsMonitorUserContext),
				typeof(IVsMonitorUserContext));
			if (vsMon != null) 
			{
				vsMon.CreateEmptyContext(out m_vsUserContext);
			}
		}

		IVsTaskItem[] taskItems = new IVsTaskItem[errorInfos.Count];
		IVsTaskItem taskItem;
		foreach (OracleVSGErrorInfo errorInfo in errorInfos)
		{
			//Create task items now
			hr = errorInfo.CreateTask(provider, fileName, textLines,
				m_vsUserContext,
				out taskItem, m_vsgPkg);

			if (OracleEXTCom.FAILED(hr) || taskItem == null)
			{
				break;
			}

			// Since get connect error 101 start index from 1, 
			// MELTALIN.NET should always return continuous 1 to count 
			// number of error sequence.
			// Therefore will be cautions not to have a sequence
			// that is greater than the list count.
			taskItems[errorInfo.Sequence - 1] = taskItem;
		}

		// The whole batch is appended before the result is checked. On failure the next step drops
		// the entire list, including items from earlier calls, so a partial batch is never shown.
		m_taskItems.AddRange(taskItems);
		fileName = null;

		if (!OracleEXTCom.SUCCEEDED(hr))
		{
			m_taskItems = null;
		}

		// Enumeration of Task Items will happen at refresh.
		hr = m_iVsTaskList.RefreshTasks(m_pdwTaskProviderCookie);
		OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));

		// Switch to the Task List if visible,
		// otherwise, show the error list window.
		if (m_bUseTaskList && (m_vsTaskListWindowFrame != null))
		{
			int visible = m_vsTaskListWindowFrame.IsVisible();
			if (visible == VSConstants.S_OK)
			{
				m_vsTaskListWindowFrame.Show();
			}
			else // not visible.
			{
				int ret;
				hr = m_vsTaskListWindowFrame.IsOnScreen(out ret);
				if (hr == VSConstants.S_OK)
				{
					if (ret == 0)
					{
							m_vsTaskListWindowFrame.Show();
					}
				}
				// Service can fail silently..
				hr = VSConstants.S_OK;
			}
		}

		if (!m_bUseTaskList)
		{
			// The result of bringing the error list to front becomes the method's result.
			hr = m_iVsErrorList.BringToFront();
		}

		return hr;
	}

	/// <summary>
	/// Remove Error Tasks.  Need to find some way to override existing
	/// errors instead of calling this method to remove error completely,
	/// because it does not account for the case that the document view
	/// is closed without closing the document.
	/// </summary>
	/// <returns>OLE return value.</returns>
	public int RemoveErrorTasks()
	{
		// HR return values.
		int hr = VSConstants.S_OK;

		if (m_iVsTaskList == null || m_pdwTaskProviderCookie == 0 ||
			m_taskItems == null)
		{
			// Nothing registered yet.
			return VSConstants.S_OK;
		}

		// Remove.
		m_taskItems = null;

		hr = m_iVsTaskList.RefreshTasks(m_pdwTaskProviderCookie);

		return hr;
	}

	/// <summary>
	/// Get caption for an IVsTextLine.
	/// </summary>
	/// <param name="provider">Service Provider.</param>
	/// <param name="textLines">Text line information.</param>
	/// <param name="caption">Returned caption.</param>
	/// <returns>OLE return value.</returns>
	private int GetCaption(MSOLE.IServiceProvider provider,
		IVsTextLines textLines, out String caption)
	{
		// Initialize to null.
		caption = null;

		// Check input;
		if (provider == null || textLines == null)
		{
			return VSConstants.S_FALSE;
		}

		// Windows and caption are generic items, in this case,
		// windows frame will be the one here.
		IVsWindowFrame windowFrame = null;
		int hr = OracleVSGHelper.GetWindowFrameForTextLines(
			provider,
			textLines,
			out windowFrame);

		if (OracleEXTCom.SUCCEEDED(hr))
		{
			object oCaption = null;
			hr = windowFrame.GetProperty((int)__VSFPROPID.VSFPROPID_Caption, out oCaption);
			if (OracleEXTCom.SUCCEEDED(hr))
			{
				caption = (string)oCaption;
				// A trailing "*" marks an unsaved document in the caption. Remove(Length-2, 1)
				// deletes only the "*" and keeps the terminating "\0", so "a.sql*\0" becomes
				// "a.sql\0" and the name is the same whether or not the document is saved.
				if (caption.EndsWith("*\0")) 
				{
					caption = caption.Remove(caption.Length-2, 1);
				}
			}
			windowFrame = null;
		}
		return hr;
	}

	internal bool UseTaskListWindow
	{
		get
		{
			return this.m_bUseTaskList;
		}
		set
		{
			this.m_bUseTaskList = value;
		}
	}

}

// ****************************************************************
// Enumeration of Task Items (task items in the Task List
// window owned by this task provider):
// ****************************************************************
public class OracleVSGEnumTaskItems : IVsEnumTaskItems
{
	// Fields
	private ArrayList m_taskItems;
	private int m_curIndex;
	private bool m_reset;

	// constructor (only ctor available)
	public OracleVSGEnumTaskItems(ArrayList taskItems) : base()
	{
		// Initialize all members.
		m_taskItems = null;
		m_curIndex = -1;
		m_reset = true;

		// assign task items for internal use.
		if (m_taskItems == null)
			m_taskItems = taskItems;
		else
			// append to the existing.
			m_taskItems.AddRange(taskItems);

		// Call reset 
		Reset();
	}

	// private methods supporting the interface
	private int Reset()
	{
		m_curIndex = 0;
		m_reset = true;
		return VSConstants.S_OK;
	}

	// Interface methods:
	int IVsEnumTaskItems.Skip(uint celt)
	{
		if (m_taskItems == null)
		{
			return VSConstants.S_FALSE;
		}

		for (uint i = 0; i < celt; i++)
		{
			IVsTaskItem taskItem = null;
			if (m_reset)
			{
				// Skip moves at most one position after a reset; without a reset it only checks
				// that item 0 exists and does not advance.
				if (m_curIndex < m_taskItems.Count - 1)
				{
					taskItem = (IVsTaskItem)m_taskItems[m_curIndex + 1];
					m_curIndex++;
				}
				else
					taskItem = null;
				m_reset = false;
			}
			else
			{
				taskItem = (IVsTaskItem)m_taskItems[0];
			}
			if (taskItem == null)
			{
				return VSConstants.S_FALSE;
			}
		}
		return VSConstants.S_OK;
	}

	int IVsEnumTaskItems.Clone(out IVsEnumTaskItems ppenum)
	{
		ppenum = null;
		OracleVSGEnumTaskItems taskItemEnum =
			new OracleVSGEnumTaskItems(m_taskItems);

		if (taskItemEnum == null)
		{
			return VSConstants.E_OUTOFMEMORY;
		}

		// Map stuff...
		taskItemEnum.m_curIndex = m_curIndex;
		taskItemEnum.m_reset = m_reset;
		ppenum = taskItemEnum;

		return VSConstants.S_OK;
	}

	int IVsEnumTaskItems.Reset()
	{
		return Reset();
	}

	int IVsEnumTaskItems.Next(uint celt, IVsTaskItem[] rgelt,
		uint[] pceltFetched)
	{
		// Initially, need to check stuff here.
		if (rgelt == null || rgelt.Length == 0)
		{
			return VSConstants.E_INVALIDARG;
		}

		if (m_taskItems == null)
		{
			return VSConstants.S_FALSE;
		}

		for (uint i = 0; i < celt; i++)
		{
			IVsTaskItem taskItem;
			// After a reset the first call returns item 0 and leaves the index at 1, so later
			// calls continue from the second item.
			if (m_reset)
			{
				taskItem = (IVsTaskItem)m_taskItems[0];
				// Start from the second one.
				m_curIndex++;
				m_reset = false;
			}
			else if (m_curIndex < m_taskItems.Count)
			{
				taskItem = (IVsTaskItem)m_taskItems[m_curIndex];
				// increment cur index
				m_curIndex++;
			}
			else
				taskItem = null;

			if (taskItem == null)
			{
				return VSConstants.S_FALSE;
			}

			// rgelt needs room for celt items. The loop stops with S_FALSE at the first missing
			// item, so fewer than celt may be filled.
			rgelt[i] = taskItem;

			if (pceltFetched != null)
				pceltFetched[0] = i + 1;
		}
		return VSConstants.S_OK;
	}
}

// ****************************************************************
// Orader Data Tools VSGrid Task Item
//
// It is implemented here because of the limited resource.
// The actual task item class is inside this container, and can be
// called using static method.  The OracleVSGTaskItem is an actual
// implemenation for the task item in VSG.
//
// Definition for the task item.  All methods are implemented.
// ****************************************************************
public class OracleVSGTaskItem : IVsTaskItem, IVsProvideUserContext
{
	// storing some instance variables.
	private MSOLE.IServiceProvider m_provider;		// Service provider.
	private IVsTextLineMarker m_textLineMarker;		// m_textLineMarker stores the current location and acts as an interface for textlinemarker stuffs.
	private String m_tipText;						// tip Text.  Error Message.
	private String m_f1Keyword;						// keyword for F1 key help.
	private String m_fileName;						// task's target file name.
	private VSTASKPRIORITY m_priority;				// Priority for tasks.
	private int m_bitmap;							// Bitmap Index.
	private VSTASKCATEGORY m_category;				// VSTASKCATEGORY.  unused
	private bool m_checked;							// checked starts at none.
	private bool m_readOnly;						// default to read only.
	private OracleVSGPkg m_oracleVSGPkg;            // Oracle VSG package
	private IVsUserContext m_vsUserContext;			// User context

	// constructor
	public OracleVSGTaskItem(MSOLE.IServiceProvider provider,
		IVsTextLineMarker textLineMarker,
		string tipText,
		string fileName,
		bool readOnly,
		VSTASKPRIORITY priority,
		int bitmap,
		VSTASKCATEGORY category,
		IVsUserContext vsUserContext,
		OracleVSGPkg vsPkg)
	{
		// storing values given by user.
		m_provider = provider;
		m_textLineMarker = textLineMarker;
		m_tipText = tipText;
		m_fileName = fileName;
		m_priority = priority;
		m_bitmap = bitmap;
		m_category = category;
		m_readOnly = readOnly;

		// default checked value to zero.
		m_checked = false;
		// take the second algorithm here.
		m_f1Keyword = null;
		m_oracleVSGPkg = vsPkg;
		m_vsUserContext = vsUserContext;

		// c# string handling:
		int nColon = m_tipText.IndexOf(":", 0); // will return -1 if not found.
		string erSeq = nColon > 0 ? m_tipText.Substring(0, nColon) : String.Empty;
		int nMinus = -1;
		int nSeqNodash = erSeq.IndexOf("-", 0);
		if (nSeqNodash == -1)  // No minus sign.
		{
			nMinus = m_tipText.IndexOf(":", nColon+1);
		}
		string message = String.Empty;

		// So that no exception occurs when it indeed has some keyword
		if (nColon > 0 || nMinus > 0)
		{
			// if found, extract from between.
			if (nMinus > 0)
			{
				message = m_tipText.Substring(nColon + 1, nMinus - nColon - 1);
			}
			else
			{
				message = m_tipText.Substring(0, nColon);
			}
			// remove whitespaces.
			char[] spaceChar = { ' ' };
			message = message.TrimStart(spaceChar);
			message = message.TrimEnd(spaceChar);
			m_f1Keyword = 
				"Oracle.ODT.Errors." + message;
		}
	}

	/// <summary>
	/// Factory method for creating a task item.
	/// </summary>
	/// <param name="provider">Service provider.</param>
	/// <param name="textLines">Text lines.</param>
	/// <param name="markerType">Type of marker used, generally copied from the error stack.</param>
	/// <param name="tipText">Tip text, the error description.</param>
	/// <param name="fileName">File name, on which task should be performed.</param>
	/// <param name="readOnly">The source control flag.</param>
	/// <param name="span">Span for the tasklist spot.</param>
	/// <param name="priority">Priority in the tasklist.</param>
	/// <param name="bitmap">Bitmap in the task list.  For error as we are handling..</param>
	/// <param name="category">Category that groups tasks.</param>
	/// <param name="taskItem">The task item to return.</param>
	/// <returns>OLE HR value.</returns>
	public static int CreateTask(MSOLE.IServiceProvider provider,
		IVsTextLines textLines, MARKERTYPE markerType,
		string tipText, string fileName, bool readOnly,
		TextSpan span,
		VSTASKPRIORITY priority, int bitmap,
		VSTASKCATEGORY category, IVsUserContext vsUserContext,
		out IVsTaskItem taskItem,
		OracleVSGPkg vsPkg)
	{
		// preset return value.
		taskItem = null;

		// Check that the components work first.
		if (provider == null || textLines == null)
		{
			return VSConstants.E_INVALIDARG;
		}

		// check for returned value.
		IVsTextLineMarker textLineMarker;
		// The marker is created first; if that fails its result is returned and no task is
		// created.
		int hr = OracleVSGTextMarkerClient.CreateMarker(markerType, span, tipText,
			textLines, out textLineMarker);

		if (OracleEXTCom.FAILED(hr))
		{
			return hr;
		}

		// create taskitem.
		taskItem = new OracleVSGTaskItem(provider, textLineMarker,
			tipText, fileName, readOnly, priority, bitmap,
			category, vsUserContext, vsPkg);

		// No longer need this member
		// Just released even if this object gets AddRefed by
		// other.
		textLineMarker = null;

		if (taskItem == null)
		{
			return VSConstants.E_OUTOFMEMORY;
		}

		return VSConstants.S_OK;
	}

	// ************************************************************
	// IVsTaskItem Implementation.
	// ************************************************************

	/// <summary>
	/// Call this method to see whether Add, Edit and Delete commands should be enabled (task item can be edited) or disabled (task item cannot be edited).
	/// </summary>
	/// <param name="field">The field to be edited in Task List.</param>
	/// <param name="pfReadOnly">check box for each</param>
	/// <returns>OLE Return Value.</returns>
	int IVsTaskItem.IsReadOnly(VSTASKFIELD field, out int pfReadOnly)
	{
		pfReadOnly = 0;
		switch (field)
		{
			// Only file and line follow the read-only flag; every other field is always read-only.
			case VSTASKFIELD.FLD_FILE:
			case VSTASKFIELD.FLD_LINE:
				pfReadOnly = Convert.ToInt32(m_readOnly);
				break;
			default:
				pfReadOnly = Convert.ToInt32(true);
				break;
		}
		return VSConstants.S_OK;
	}

	/// <summary>
	/// Set the task priority.
	/// </summary>
	/// <param name="tpPriority">Priority of the current task.</param>
	/// <returns>OLE Return Value.</returns>
	int IVsTaskItem.put_Priority(VSTASKPRIORITY tpPriority)
	{
		m_priority = tpPriority;
		return VSConstants.S_OK;
	}

	/// <summary>
	/// Called when the user deletes a task; ot is then incumbent that everything be cleaned up as much as possible.
	/// </summary>
	/// <returns>OLE Return Value.</returns>
	int IVsTaskItem.OnDeleteTask()
	{
		int hevResult = VSConstants.S_OK;
		// text line marker relinquish  control,
		// no need to emtpy out fields.  The task item
		// should disappear soon.
		m_textLineMarker = null;
		return hevResult;
	}

	/// <summary>
	/// Call this command to navigate to the help topic documenting Task List tasks.
	/// </summary>
	/// <returns>OLE Return Value.</returns>
	int IVsTaskItem.NavigateToHelp()
	{
		Microsoft.VisualStudio.VSHelp.Help vsHelp = m_oracleVSGPkg.ServiceProvider.GetHelp();
		if (vsHelp != null && m_f1Keyword != null)
		{
			vsHelp.DisplayTopicFromF1Keyword(m_f1Keyword);
		}
		else
		{
			return VSConstants.S_FALSE;
		}
		return VSConstants.S_OK;
	}

	/// <summary>
	/// Constant item to task list.
	/// </summary>
	/// <param name="pfHasHelp">Whether it has help.</param>
	/// <returns>OLE Return Value.</returns>
	int IVsTaskItem.HasHelp(out int pfHasHelp)
	{
		// Help is always advertised, even with no keyword; NavigateToHelp then returns S_FALSE.
		pfHasHelp = Convert.ToInt32(true);
		return VSConstants.S_OK;
	}

	/// <summary>
	/// Column that the error is located at.
	/// </summary>
	/// <param name="piCol">Target place column.</param>
	/// <returns>OLE Return Value.</returns>
	int IVsTaskItem.Column(out int piCol)
	{
		piCol = 0;

		// Check extra condition.
		if (m_textLineMarker == null)
		{
			return VSConstants.E_UNEXPECTED;
		}

		int hr = 0;
		TextSpan[] span = new TextSpan[1];
		// The marker's current span follows edits to the buffer, so the column tracks the text
		// rather than the original error position.
		hr = m_textLineMarker.GetCurrentSpan(span);
		if (OracleEXTCom.FAILED(hr))
		{
			return hr;
		}
		
		piCol = span[0].iStartIndex;
		return VSConstants.S_OK;
	}

	/// <summary>
	/// Returns the subcategory index for the task.
	/// </summary>
	/// <param name="pIndex">Pointer to the index for the subcategory to which the task is assigned.</param>
	/// <returns>OLE Return Value.</returns>
	int IVsTaskItem.SubcategoryIndex(out int pIndex)
	{
		pIndex = 0;
		return VSConstants.E_NOTIMPL;
	}

	/// <summary>
	/// Called when the user modies a task item text in the Task List.
	/// </summary>
	/// <param name="bstrName">The description to set to the task.</param>
	/// <returns></returns>
	int IVsTaskItem.put_Text(string bstrName)
	{
		// Should never be true(since readonly), but check.
		if (m_readOnly)
		{
			return VSConstants.E_NOTIMPL;
		}
        
		// nuke the existing string and replace with input.
		m_tipText = null;
		m_tipText = bstrName;
		return VSConstants.S_OK;
	}

		/// <summary>
		/// Whether the task item can be removed.
		/// </summary>
		/// <param name="pfCanDelete">Whether the taskitem can be deleted.</param>
		/// <returns>OLE return value.</returns>
	public int CanDelete(out int pfCanDelete)
	{
		// right now, always true.
		pfCanDelete = Convert.ToInt32(true);
		return VSConstants.S_OK;
	}

		/// <summary>
		/// Called when the user tells VS to jump to the specified taask in the Task List (for example, by double-clicking the task or clicking the F4 key).
		/// </summary>
		/// <returns>OLE return value.</returns>
	public int NavigateTo()
	{
		int hr = 0;

		// Check extra condition.
		if (m_textLineMarker == null)
		{
			return VSConstants.E_UNEXPECTED;
		}

		TextSpan[] span = new TextSpan[1];

		// Marker span.
		hr = m_textLineMarker.GetCurrentSpan(span);
		if (OracleEXTCom.FAILED(hr))
		{
			return hr;
		}
            
		// Copy and release
		TextSpan textSpan = span[0];

		// Get the line buffer and target text view.
		IVsWindowFrame windowFrame = null;
		IVsTextView textView = null;
		IVsTextLines textLines = null;

		// Get buffer and try to find it.
		hr = m_textLineMarker.GetLineBuffer(out textLines);
		if (OracleEXTCom.SUCCEEDED(hr))
		{
			hr = OracleVSGHelper.GetWindowFrameForTextLines(m_provider,
				textLines, out windowFrame);
			textLines = null;

			if (OracleEXTCom.FAILED(hr))
			{
				return hr;
			}
			// case where document is not opened yet.
			if (windowFrame == null) 
			{
				OracleUILGlobal.UILOE.VSGOE.OpenItemFromMoniker(m_fileName, out windowFrame);
			}

			hr = OracleVSGHelper.WindowFrameGetTextView(ref windowFrame, out textView);
			
			if (OracleEXTCom.FAILED(hr))
			{
				windowFrame = null;
				textView = null;
				return hr;
			}
		}
			
		hr = windowFrame.Show();
		windowFrame = null;
		if (OracleEXTCom.FAILED(hr))
		{
			textView = null;
			return hr;
		}

        // The caret is placed before the selection is set, and the span is scrolled into view
        // last, so the view ends at the error position.
        textView.SetCaretPos(textSpan.iStartLine, textSpan.iStartIndex);
		textView.SetSelection(textSpan.iStartLine, textSpan.iStartIndex,
			textSpan.iEndLine, textSpan.iEndIndex);
		hr = textView.EnsureSpanVisible(textSpan);
		textView = null;
		return hr;
	}

		/// <summary>
		/// Get check value.  Current no check mark.
		/// </summary>
		/// <param name="pfChecked">Whether the task is checked.</param>
		/// <returns>OLE return value.</returns>
	public int get_Checked(out int pfChecked)
	{
		// value stored earlier.
		pfChecked = Convert.ToInt32(m_checked);
		return VSConstants.S_OK;
	}

		/// <summary>
		/// Line number that the error should be located at.
		/// </summary>
		/// <param name="piLine">Line number</param>
		/// <returns>OLE return value.</returns>
	public int Line(out int piLine)
	{
		piLine = 0;

		// Check extra condition.
		if (m_textLineMarker == null)
		{
			return VSConstants.E_UNEXPECTED;
		}

		int hr = 0;
		TextSpan[] span = new TextSpan[1];
		hr = m_textLineMarker.GetCurrentSpan(span);
		if (OracleEXTCom.FAILED(hr))
		{
			return hr;
		}
		
		piLine = span[0].iStartLine;
		return VSConstants.S_OK;
	}

		/// <summary>
		/// File that the error is located at.
		/// </summary>
		/// <param name="pbstrMkDocument">Document moniker</param>
		/// <returns>OLE return value.</returns>
	public int Document(out String pbstrMkDocument)
	{
		// earlier found file, hope it won't become deprecated.
		pbstrMkDocument = m_fileName;
		return VSConstants.S_OK;
	}

		/// <summary>
		/// Check if the task is checked.
		/// </summary>
		/// <param name="fChecked">1 if checked on the list.</param>
		/// <returns>OLE return value.</returns>
	public int put_Checked(int fChecked)
	{
		// A read-only task refuses changes with E_NOTIMPL, as put_Text does.
		if (m_readOnly)
			return VSConstants.E_NOTIMPL;

		m_checked = (!(fChecked == Convert.ToInt32(false)));

		return VSConstants.S_OK;
	}

		/// <summary>
		/// Use to determine the image to be display on the Task List.
		/// </summary>
		/// <param name="pIndex">Index of the image.</param>
		/// <returns>OLE return value.</returns>
	public int ImageListIndex(out int pIndex)
	{
		pIndex = m_bitmap;
		return VSConstants.S_OK;
	}

		/// <summary>
		/// Support Filter Task.  Not yet.
		/// </summary>
		/// <param name="fVisible">Whether the task item is visible.</param>
		/// <returns>OLE return value.</returns>
	public int OnFilterTask(int fVisible)
	{
		return VSConstants.S_OK;
	}

		/// <summary>
		/// Get text of the task item.  Error status as we expect.
		/// </summary>
		/// <param name="pbstrName">Return task item's text.</param>
		/// <returns>OLE return value.</returns>
	public int get_Text(out String pbstrName)
	{
		pbstrName = m_tipText;
		return VSConstants.S_OK;
	}

		/// <summary>
		/// Returns the TASKCATEGORY for the task item.
		/// </summary>
		/// <param name="pCat">Category.  Never used.</param>
		/// <returns>OLE return value.</returns>
	public int Category(VSTASKCATEGORY[] pCat)
	{
		pCat[0] = m_category;
		return VSConstants.S_OK;
	}

		/// <summary>
		/// Returns the priority of the task item.
		/// </summary>
		/// <param name="ptpPriority">Returned TASKPRIORITY.</param>
		/// <returns>OLE return value.</returns>
	public int get_Priority(VSTASKPRIORITY[] ptpPriority)
	{
		ptpPriority[0] = m_priority;
		return VSConstants.S_OK;
	}

	public int GetUserContext(out IVsUserContext ppctx)
	{
		// HR return value.
		int hr = VSConstants.S_OK;

		ppctx = null;

		// The user context is shared by every task of a batch (AddNewTasks passes one context to
		// all). It is cleared and refilled on each call, so it always holds the keyword of the
		// item asked most recently.
		if (m_vsUserContext != null)
		{
			//Use the existing user context
			ppctx = m_vsUserContext;
			//remove all existing attributes
			ppctx.RemoveAttribute(null, null);
			//add keyword if present
			if (m_f1Keyword != null)
			{
				hr = ppctx.AddAttribute(
					VSUSERCONTEXTATTRIBUTEUSAGE.VSUC_Usage_LookupF1_CaseSensitive, "keyword",
					m_f1Keyword);
				OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
			}
		}

		return hr;
	}	
}

}
