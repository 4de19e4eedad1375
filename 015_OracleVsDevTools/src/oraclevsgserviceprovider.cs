using System;
using System.Runtime.InteropServices;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Package;
using Microsoft.VisualStudio.VSHelp;
using Microsoft.VisualStudio.Data;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Wrapper for the service provider implemented by VS.
  /// </summary>
  public class OracleVSGServiceProvider
  {
    #region Fields

    /// <summary>
    /// COM IUnknown interface of the managed service provider passed to constructor.
    /// </summary>
    private Microsoft.VisualStudio.OLE.Interop.IServiceProvider m_oleServiceProvider;
    #endregion

    #region Constructors

    /// <summary>
    /// Constructor of the OracleVSGServiceProvider object.
    /// </summary>
    /// <params name="oleServiceProvider">The service provider.</params>
    public OracleVSGServiceProvider(Microsoft.VisualStudio.OLE.Interop.IServiceProvider oleServiceProvider)
    {
      m_oleServiceProvider = oleServiceProvider;
    }
    #endregion

    /// <summary>
    /// The wrapper method for accessing the service interface.
    /// </summary>
    /// <param name="svcType">antecedent service GUID</param>
    /// <param name="intType">type of service interface</param>
    /// <returns>service interface</returns>
    public object GetService(Type svcType, Type intType)
    {
      return OracleVSGHelper.GetService(m_oleServiceProvider, svcType, intType);
    }

    #region Properties
    /// <summary>
    /// OLE service provider.
    /// </summary>
    public Microsoft.VisualStudio.OLE.Interop.IServiceProvider IOleServiceProvider
    {
      // The debugger steps over this getter.
      [System.Diagnostics.DebuggerStepThrough]
      get
      {
        return m_oleServiceProvider;
      }
    }
    #endregion


    #region IServiceProvider Members

    /// <summary>
    /// The wrapper method for accessing the service object.
    /// </summary>
    /// <params name="serviceType">antecedent service GUID</params>
    /// <returns>service object</returns>
    public object GetService(Type serviceType)
    {
      // The cast only succeeds if the object given to the constructor also implements
      // System.IServiceProvider. Otherwise it throws InvalidCastException.
      return ((System.IServiceProvider)m_oleServiceProvider).GetService(serviceType);
    }

    /// <summary>
    /// Gets the described service interface object.
    /// </summary>
    /// <returns>the service interface object</returns>
    public IVsTrackSelectionEx GetIVsTrackSelectionEx()
    {
      return (IVsTrackSelectionEx)GetService(typeof(SVsTrackSelectionEx), typeof(IVsTrackSelectionEx));
    }

    /// <summary>
    /// Gets the described service interface object.
    /// </summary>
    /// <returns>the service interface object</returns>
    public IVsUIShell GetIVsUIShell()
    {
      return (IVsUIShell)GetService(typeof(SVsUIShell), typeof(IVsUIShell));
    }

    /// <summary>
    /// Gets the described service interface object.
    /// </summary>
    /// <returns>the service interface object</returns>
    public IVsUIShellOpenDocument GetIVsUIShellOpenDocument()
    {
      return (IVsUIShellOpenDocument)GetService(typeof(SVsUIShellOpenDocument), typeof(IVsUIShellOpenDocument));
    }

    /// <summary>
    /// Gets the described service interface object.
    /// </summary>
    /// <returns>the service interface object</returns>
    public Microsoft.VisualStudio.Shell.Interop.IOleInPlaceComponentUIManager GetIOleInPlaceComponentUIManager()
    {
      return (Microsoft.VisualStudio.Shell.Interop.IOleInPlaceComponentUIManager)GetService(typeof(SOleComponentUIManager), typeof(Microsoft.VisualStudio.Shell.Interop.IOleInPlaceComponentUIManager));
    }

    /// <summary>
    /// Gets the described service interface object.
    /// </summary>
    /// <returns>the service interface object</returns>
    public IVsOutputWindow GetIVsOutputWindow()
    {
      return (IVsOutputWindow)GetService(typeof(SVsOutputWindow), typeof(IVsOutputWindow));
    }

    /// <summary>
    /// Gets the described service interface object.
    /// </summary>
    /// <returns>the service interface object</returns>
    public IVsRunningDocumentTable GetIVsRunningDocumentTable()
    {
      return (IVsRunningDocumentTable)GetService(
        typeof(SVsRunningDocumentTable), typeof(IVsRunningDocumentTable));
    }

    /// <summary>
    /// Gets the described service interface object.
    /// </summary>
    /// <returns>the service interface object</returns>
    public IVsSolution GetIVsSolution()
    {
      return (IVsSolution)GetService(typeof(SVsSolution), typeof(IVsSolution));
    }

    /// <summary>
    /// Gets the solution build manager, requested as IVsSolutionBuildManager2.
    /// </summary>
    public IVsSolutionBuildManager2 GetIVsSolutionBuildManager()
    {
      return (IVsSolutionBuildManager2)GetService(typeof(SVsSolutionBuildManager), typeof(IVsSolutionBuildManager2));
    }

    /// <summary>
    /// Gets the described service interface object.
    /// </summary>
    /// <returns>the service interface object</returns>
    public DTE GetDTE()
    {
      return (DTE)GetService(typeof(DTE), typeof(DTE));
    }

    /// <summary>
    /// Gets the described service interface object.
    /// </summary>
    /// <returns>the service interface object</returns>
    public Help GetHelp()
    {
      // Goes through the DTE automation model, not GetService. A null DTE throws
      // NullReferenceException here.
      Help help = (Help)GetDTE().GetObject("Help");
      return help;
    }

    /// <summary>
    /// Gets the described service interface object.
    /// </summary>
    /// <returns>the service interface object</returns>
    public IVsMonitorUserContext GetIVsMonitorUserContext()
    {
      return (IVsMonitorUserContext)GetService(typeof(SVsMonitorUserContext), typeof(IVsMonitorUserContext));
    }

    /// <summary>
    /// An important service method for shell to find other registered services.
    /// This method returns an empty user context object.
    /// Other services can register themselves by setting various context flags and keywords.
    /// This function is particularly useful for registering additional command groups for custom
    /// context menus that are shell-supported.
    /// </summary>
    /// <returns>An empty user context object</returns>
    public IVsUserContext CreateEmptyUserContext()
    {
      IVsUserContext ppUserCtx = null;
      IVsMonitorUserContext svcUserCtx = GetIVsMonitorUserContext();
      // A null monitor service throws NullReferenceException here, not a null return.
      svcUserCtx.CreateEmptyContext(out ppUserCtx);
      return ppUserCtx;
    }

    /// <summary>
    /// Get output window frame
    /// </summary>
    /// <returns>Output window frame</returns>
    public IVsWindowFrame GetOutputWindowFrame()
    {
      IVsWindowFrame vsFrame = null;

      Guid classId = OracleEXTVs.GUID_VsOutputWindow;
      IVsUIShell uiShell = this.GetIVsUIShell();
      if (uiShell != null)
      {
        // vsFrame stays null when the shell service is unavailable or no output window frame is
        // found, so callers must check for null.
        uiShell.FindToolWindow((uint)__VSFINDTOOLWIN.FTW_fFindFirst, ref classId, out vsFrame);
      }
      return vsFrame;
    }

    /// <summary>
    /// Gets the described service interface object.
    /// </summary>
    /// <returns>the service interface object</returns>
    public IUIHostLocale2 GetIUIHostLocale2()
    {
      return (IUIHostLocale2)GetService(typeof(SUIHostLocale), typeof(IUIHostLocale2));
    }
    /// <summary>
    /// Gets the described service interface object.
    /// </summary>
    /// <returns>the service interface object</returns>
    public IVsDebugger GetIVsDebugger()
    {
      return (IVsDebugger)GetService(typeof(SVsShellDebugger), typeof(IVsDebugger));
    }

    /// <summary>
    /// Gets the described service interface object.
    /// </summary>
    /// <returns>the service interface object</returns>
    public IVsAppCommandLine GetIVsAppCommandLine()
    {
      return (IVsAppCommandLine)GetService(typeof(SVsAppCommandLine), typeof(IVsAppCommandLine));
    }

    /// <summary>
    /// Gets the described service interface object.
    /// </summary>
    /// <returns>the service interface object</returns>
    public IVsMonitorSelection GetIVsMonitorSelection()
    {
      return (IVsMonitorSelection)GetService(typeof(SVsShellMonitorSelection), typeof(IVsMonitorSelection));
    }

    /// <summary>
    /// Gets the described service interface object.
    /// </summary>
    /// <returns>the service interface object</returns>
    internal IVsShell GetIVsShell()
    {
      return (IVsShell)GetService(typeof(SVsShell), typeof(IVsShell));
    }

    /// <summary>
    /// Gets the described service interface object.
    /// </summary>
    /// <returns>the service interface object</returns>
    internal IVsQueryEditQuerySave2 GetIVsQueryEditQuerySave()
    {
      return (IVsQueryEditQuerySave2)GetService(typeof(SVsQueryEditQuerySave), typeof(IVsQueryEditQuerySave2));
    }
    #endregion
  }

  /// <summary>
  /// Holds the items of one drag source and starts the drag through a COM data wrapper. m_oldPUnks
  /// makes sure that no two drags from the same container ever use a wrapper at the same IUnknown
  /// address.
  /// </summary>
  internal sealed class OracleVSGDragDropContainer
  {
    #region Internal Readonly Fields
    internal readonly OracleUILDragDropContainer UILDragDropContainer;
    #endregion // Internal Readonly Fields

    #region Private Fields
    /// <summary>
    /// Holds, in ascending order, the IUnknown address (as a long) of every wrapper already used
    /// for a drag. Entries are only added and never removed. Every element must be a boxed long so
    /// that BinarySearch can compare them.
    /// </summary>
    private System.Collections.ArrayList m_oldPUnks;
    #endregion // Private Fields

    #region Internal Constructors
    internal OracleVSGDragDropContainer(OracleUILDragDropContainer uil)
    {
      this.UILDragDropContainer = uil;
      this.m_oldPUnks = new System.Collections.ArrayList();
    }
    #endregion // Internal Constructors

    #region Internal Methods

    /// <summary>
    /// Initiates a drag-and-drop operation.
    /// </summary>
    /// <param name="control">Initiates the drag operation.</param>
    internal void DoDragDrop(System.Windows.Forms.Control control)
    {
      System.Windows.Forms.DataObject sysDataObj = new System.Windows.Forms.DataObject();
      foreach (OracleUILDragDropObjectBase uilDragDropObject in this.UILDragDropContainer.UILDragDropObjects)
      {
        uilDragDropObject.VSGDragDropObject.AddToDataObject(sysDataObj);
      }

      IOracleVSGComWrapper iVSGComWrapper;
      OracleVSGPkg vsgPkg = OracleUILGlobal.VSGPkg;

      // Keeps every wrapper created in the loop referenced until this method returns. A rejected
      // wrapper therefore keeps its address taken, and the next CreateInstance cannot get that
      // same address back.
      System.Collections.ArrayList retainingList = new System.Collections.ArrayList();
      System.IntPtr hIWrapped;
      int idx;
      while (true)
      {
        Guid clsid = OracleVSCommon.CLSID_COracleVSGDataObjectWrapper;
        iVSGComWrapper = (IOracleVSGComWrapper)vsgPkg.CreateInstance(ref clsid, typeof(IOracleVSGComWrapper));
        retainingList.Add(iVSGComWrapper);
        // Adds a COM reference to the wrapper. Every path below balances it with exactly one
        // Marshal.Release.
        hIWrapped = Marshal.GetIUnknownForObject(iVSGComWrapper);

        // When the value is missing, BinarySearch returns the bitwise complement of the insertion
        // index. For example, searching [100, 300] for 200 returns ~1 = -2.
        idx = m_oldPUnks.BinarySearch(hIWrapped.ToInt64());
        if (idx < 0)
        {
          break;
        }
        // This address was used by an earlier drag, so release the extra reference and create
        // another wrapper.
        Marshal.Release(hIWrapped);
      }
      // idx is negative here, so ~idx is the index that keeps the list sorted. In the example
      // above, ~(-2) = 1 gives [100, 200, 300].
      m_oldPUnks.Insert(~idx, hIWrapped.ToInt64());

      // The wrapper only serves the data object built above while it is inner.
      iVSGComWrapper.SetInner(sysDataObj);
      try
      {
        // This call blocks until the user drops or cancels.
        control.DoDragDrop(iVSGComWrapper, System.Windows.Forms.DragDropEffects.All);
      }
      finally
      {
        // Balances GetIUnknownForObject even if the drag throws.
        Marshal.Release(hIWrapped);
      }
      // Detaches the data object once the drag has returned.
      iVSGComWrapper.SetInner(null);
    }

    #endregion // Internal Methods
  }
}
