using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using sys = System;
using CR = Oracle.VsDevTools.OracleSVCRes;
using RESStr = Oracle.VsDevTools.OracleRESStr;
using Utils = Oracle.VsDevTools.OracleVsProjUtils;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Wraps a project configuration so the flavor can add its own persisted deploy choices and a
  /// deploy step. Calls it does not handle are forwarded to the inner configuration.
  /// </summary>
  internal class OracleVsProjConfig : IVsProjectFlavorCfg, IPersistXMLFragment, IVsDeployableProjectCfg
  {
    // ==========================================================================
    //  Static Members
    // ==========================================================================
    #region Static Members

    private static Hashtable s_mapIVsCfgToSpecializedCfg = new Hashtable();

    #endregion Static Members

    // ==========================================================================
    //  Instance Member Variables
    // ==========================================================================
    #region Instance Member Variables

    OracleVsProjConfigData m_configData;
    IVsCfg m_baseCfg;
    OracleVsProjHierarchy m_projHier;
    IVsProjectFlavorCfg m_innerCfg;

    /// <summary>
    /// To implement the multi-cast event for the Deploy button
    /// </summary>
    private DeployDoneEventHandler m_deployDone;

    IVsOutputWindowPane outputWindow;
    EventSinkCollection m_adviseSink = new EventSinkCollection();

    #endregion

    // ==========================================================================
    //  Constructors
    // ==========================================================================
    #region Constructors

    public OracleVsProjConfig(OracleVsProjHierarchy project, IVsCfg baseConfiguration, IVsProjectFlavorCfg innerConfiguration)
    {
      m_configData = new OracleVsProjConfigData();
      m_projHier = project;
      m_baseCfg = baseConfiguration;
      m_innerCfg = innerConfiguration;
      // Hashtable.Add throws if the same base configuration is wrapped twice before Close removes
      // it. So each IVsCfg maps to at most one live wrapper.
      s_mapIVsCfgToSpecializedCfg.Add(m_baseCfg, this);
    }

    #endregion Constructors

    // ==========================================================================
    //  Supplementary properties of Config
    // ==========================================================================
    #region Members for Extra Properties

    public OracleVsProjConfigData ConfigData
    {
      get
      {
        return m_configData;
      }
      set
      {
        m_configData = value;
      }
    }

    public bool IsDirty
    {
      get
      {
        // Either flag being set makes the configuration dirty. The setter writes both at once, so
        // clearing dirty after a save resets both.
        return m_configData.DeployOptionsChanged ||
               m_configData.DeployMapOptionsChanged;
      }
      set
      {
        m_configData.DeployOptionsChanged =
        m_configData.DeployMapOptionsChanged = value;
      }
    }

    public OracleVsProjHierarchy ProjectHierarchy
    {
      get
      {
        return m_projHier;
      }
    }
    #endregion


    // ==========================================================================
    //  Deploy Event handler
    // ==========================================================================
    #region onDeployDone to dispatch events

    /// <summary>
    /// IMPLEMENTATION of EVENT to enable multicast of DeployDone event
    /// </summary>
    public event DeployDoneEventHandler DeployDone
    {
      // Lock-free subscribe. If another thread swaps the delegate between the read and
      // CompareExchange, the loop retries with the newer value so no handler is lost.
      add { DeployDoneEventHandler dployev = m_deployDone;   // IMPLEMENTATION
            DeployDoneEventHandler previous;
            do
            {
               previous = dployev;
               DeployDoneEventHandler newevent = (DeployDoneEventHandler)Delegate.Combine(previous, value);
               dployev = System.Threading.Interlocked.CompareExchange(ref m_deployDone, newevent, previous);
            } while (!ReferenceEquals(dployev, previous));
      }
      // Same retry loop as add. Removing a handler that was never added leaves the delegate
      // unchanged, and the loop then exits on the first pass.
      remove { DeployDoneEventHandler dployev = m_deployDone;   // IMPLEMENTATION
            DeployDoneEventHandler previous;
            do
            {
               previous = dployev;
               DeployDoneEventHandler newevent = (DeployDoneEventHandler)Delegate.Remove(previous, value);
               dployev = System.Threading.Interlocked.CompareExchange(ref m_deployDone, newevent, previous);
            } while (!ReferenceEquals(dployev, previous));
      }
    }
    #endregion

    // ==========================================================================
    //  Static Methods
    // ==========================================================================
    #region Methods
    internal static OracleVsProjConfig GetSpecializedCfgFromIVsCfg(IVsCfg configuration)
    {
      // Returns null for a configuration that was never wrapped or has already been closed,
      // because Hashtable indexers return null on a missing key.
      return (OracleVsProjConfig)s_mapIVsCfgToSpecializedCfg[configuration];
    }

    private bool IsOracleProjectGuid(Guid guid)
    {
      return (guid == typeof(OracleVsProjFactory).GUID);
    }
    #endregion Methods

    // ==========================================================================
    //  IPersistXMLFragment Implementation
    // ==========================================================================
    #region IPersistXMLFragment Members

    /// <summary>
    /// Called by the project to give the IPersistXmlFragment implementaion a chance
    /// to initialize any variables. This is only called when the project is first
    /// loaded, and it is only called once.
    /// </summary>
    /// <param name="guidFlavor"></param>
    /// <param name="storage"></param>
    /// <returns></returns>
    int IPersistXMLFragment.InitNew(ref Guid guidFlavor, uint storage)
    {
      //Check the guid to see if this call is intended for us?
      if (IsOracleProjectGuid(guidFlavor))
      {
        // Nothing needs initializing for this flavor, so the call is not forwarded to the inner
        // object.
        return VSConstants.S_OK;
      } // End of if (IsOracleProjectGuid(guidFlavor))

      // Forward this call to the inner object if needed, then return
      if ((m_innerCfg != null) && (m_innerCfg is IPersistXMLFragment))
      {
        return ((IPersistXMLFragment)m_innerCfg).InitNew(ref guidFlavor, storage);
      }

      return VSConstants.S_OK;
    } // End of InitNew

    /// <summary>
    /// The project tests whether the persistable object has been marked as
    /// 'dirty' by calling this method.
    /// </summary>
    /// <param name="storage"></param>
    /// <param name="pfDirty"></param>
    /// <returns></returns>
    int IPersistXMLFragment.IsFragmentDirty(uint storage, out int pfDirty)
    {
      pfDirty = 0;

      // Only the project file carries this flavor's data, so a user-file query can never report
      // dirty from here.
      switch (storage)
      {
        case (uint)_PersistStorageType.PST_PROJECT_FILE:
          if (IsDirty)
          {
            pfDirty |= 1;
          }
          break;
        case (uint)_PersistStorageType.PST_USER_FILE:
          //We dont save to the user file
          break;

      } // End of switch (storage)

      //Check with the inner object if we have not detected a reason to dirty the project
      if ((pfDirty == 0) && (m_innerCfg != null) && (m_innerCfg is IPersistXMLFragment))
      {
        // Asked only when this flavor is clean. The inner object then overwrites pfDirty, so a
        // dirty flavor is never masked by a clean inner object.
        return ((IPersistXMLFragment)m_innerCfg).IsFragmentDirty(storage, out pfDirty);
      }

      return VSConstants.S_OK;
    } // End of IsFragmentDirty

    /// <summary>
    /// Given a XML string, load the configuration. Typically, a flavoring object
    /// will be given a chance to load its own special configurations, then it can
    /// give the flavor object to the project to load the project configurations.
    /// </summary>
    /// <param name="guidFlavor"></param>
    /// <param name="storage"></param>
    /// <param name="pszXMLFragment"></param>
    /// <returns></returns>
    int IPersistXMLFragment.Load(ref Guid guidFlavor, uint storage, String pszXMLFragment)
    {
      //Check the guid to see if this call is intended for us?
      if (IsOracleProjectGuid(guidFlavor))
      {
        switch (storage)
        {
          case (uint)_PersistStorageType.PST_USER_FILE:
            break;
          case (uint)_PersistStorageType.PST_PROJECT_FILE:
            try
            {
              // A malformed fragment is logged and reported to the user, but loading continues.
              // The configuration keeps whatever data LoadConfigFromXml left in place.
              m_configData.LoadConfigFromXml( pszXMLFragment );
            }
            catch (Exception ex)
            {
              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                "OracleVsProjConfig.Load",
                "Exception when loading project configuration",
                0,
                ex);
              OracleUILGlobal.VSGPkg.ShowMessageBox(CR.GetString(RESStr.ExplorerWindow),
                string.Format(CR.GetString(RESStr.OraProjMsgParseError), m_projHier.GetProjectName()),
                MessageBoxIcon.Exclamation, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
            } // End of catch
            break;
          default:
            break;
        } // End of switch (storage)
      } // End of if (IsOracleProjectGuid(guidFlavor))

      //Forward this call to the inner object if needed then return
      if ((m_innerCfg != null) && (m_innerCfg is IPersistXMLFragment))
      {
        // Forwarded even after this flavor has handled the guid, so the inner object sees every
        // load call.
        return ((IPersistXMLFragment)m_innerCfg).Load(ref guidFlavor, storage, pszXMLFragment);
      }
      return VSConstants.S_OK;
    } // End of Load

    /// <summary>
    /// Generate the XML to save to the project file based on the type of storage,
    /// then either project or the flavor can call the Save method to save this
    /// generated XML string.
    /// </summary>
    /// <param name="guidFlavor"></param>
    /// <param name="storage"></param>
    /// <param name="pbstrXMLFragment"></param>
    /// <param name="fClearDirty"></param>
    /// <returns></returns>
    int IPersistXMLFragment.Save(ref Guid guidFlavor, uint storage, out string pbstrXMLFragment, int fClearDirty)
    {
      pbstrXMLFragment = null;
      //Check the guid to see if this call is intended for us?
      if (IsOracleProjectGuid(guidFlavor))
      {
        switch (storage)
        {
          case (uint)_PersistStorageType.PST_USER_FILE:
            //We dont save to the user file
            break;
          case (uint)_PersistStorageType.PST_PROJECT_FILE:
            pbstrXMLFragment = m_configData.GetConfigXml();
            // Dirty is cleared only when the caller asks. A save meant just to read the XML keeps
            // the project dirty.
            if (fClearDirty != 0) IsDirty = false;
            break;
        } // End of switch (storage)
        return VSConstants.S_OK;
      } // End of if (IsOracleProjectGuid(guidFlavor))

      // Forward this call to the inner object if needed, then return
      if ((m_innerCfg != null) && (m_innerCfg is IPersistXMLFragment))
      {
        // The inner Save writes to the same out parameter, so it is called only for guids this
        // flavor does not handle.
        return ((IPersistXMLFragment)m_innerCfg).Save(ref guidFlavor, storage, out pbstrXMLFragment, fClearDirty);
      }
      return VSConstants.S_OK;
    } // End of Save

    #endregion IPersistXMLFragment Members

    // ==========================================================================
    //  IVsProjectCfg2 Implementation
    // ==========================================================================
    #region IVsProjectCfg2 helpers
    public int Close()
    {
      int hr = VSConstants.S_OK;
      // Removed from the static map first so the map stops holding this wrapper even if the inner
      // Close fails.
      s_mapIVsCfgToSpecializedCfg.Remove(m_baseCfg);

      //Now call close on the inner object if needed
      hr = m_innerCfg.Close();

      //Whether or not the inner object failed or succeeded, we still need to release the references
      if (m_baseCfg != null)
      {
        if (Marshal.IsComObject(m_baseCfg))
        {
          Marshal.ReleaseComObject(m_baseCfg);
        } // End of if (Marshal.IsComObject(m_baseCfg))
        m_baseCfg = null;
      } // End of if (m_baseCfg != null)

      if (m_innerCfg != null)
      {
        if (Marshal.IsComObject(m_innerCfg))
        {
          Marshal.ReleaseComObject(m_innerCfg);
        } // End of if (Marshal.IsComObject(m_innerCfg))
        m_innerCfg = null;
      } // End of if (m_innerCfg != null)

      return hr;
    } // End of Close

    public int get_CfgType(ref Guid iidCfg, out IntPtr ppCfg)
    {
      ppCfg = IntPtr.Zero;
      if (iidCfg == typeof(IVsDeployableProjectCfg).GUID)
      {
        // Only IVsDeployableProjectCfg is answered here. Every other interface id falls through to
        // the inner configuration.
        ppCfg = Marshal.GetComInterfaceForObject(this, typeof(IVsDeployableProjectCfg));
      }
      //delegate to inner cfg object
      if (ppCfg == IntPtr.Zero)
      {
        if (m_innerCfg != null)
        {
          return m_innerCfg.get_CfgType(ref iidCfg, out ppCfg);
        }
        // With no inner configuration, any other interface is reported as unsupported.
        return VSConstants.E_NOINTERFACE;
      }
      return VSConstants.S_OK;
    }
    #endregion

    #region IVsDeployableProjectCfg helpers
    private bool NotifyStart()
    {
      // COM BOOL. A subscriber can veto the deploy by setting this to 0 in OnStartDeploy.
      int doContinue = 1; // 0 = abort, 1=continue

      foreach (IVsDeployStatusCallback cb in m_adviseSink)
      {
        try
        {
          ErrorHandler.ThrowOnFailure(cb.OnStartDeploy(ref doContinue));
        }
        catch (Exception ex)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
            "OracleVsProjConfig.NotifyStart",
            "Exception on notifying start of deploy to subscribers", 0, ex);
          // A failing subscriber is logged and reported, but it does not stop the loop. Only an
          // explicit veto does.
          outputWindow.OutputStringThreadSafe(CR.GetString(RESStr.OraProjMsgDeployCanNotStart));
        }
        // The first veto stops the loop, so later subscribers are not told a deploy was about to
        // start.
        if (doContinue == 0) return false;
      }

      return (doContinue != 0);
    }

    private void NotifyEnd(bool succeeded)
    {
      foreach (IVsDeployStatusCallback cb in m_adviseSink)
      {
        try
        {
          ErrorHandler.ThrowOnFailure(cb.OnEndDeploy(succeeded ? 1 : 0)); // BOOL fSuccess
        }
        catch (Exception ex)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
            "OracleVsProjConfig.NotifyEnd",
            "Exception on notifying end of deploy to subscribers", 0, ex);
        }
      }
    }
    #endregion IVsDeployableProjectCfg helpers

    // ==========================================================================
    //  IVsDeployableProjectCfg Implementation
    // ==========================================================================
    #region IVsDeployableProjectCfg Members
    int IVsDeployableProjectCfg.AdviseDeployStatusCallback(IVsDeployStatusCallback pIVsDeployStatusCallback, out uint pdwCookie)
    {
      if (pIVsDeployStatusCallback == null) throw new ArgumentNullException();

      // The cookie returned is the index from the sink collection. UnadviseDeployStatusCallback
      // uses it to remove the same entry.
      pdwCookie = (uint)m_adviseSink.Add(pIVsDeployStatusCallback);
      return VSConstants.S_OK;
    }

    int IVsDeployableProjectCfg.Commit(uint dwReserved)
    {
      return VSConstants.S_OK;
      // Commit is the last stage of the transaction
      // Sinec we don't have any transacted data, we do nothing
      // We can also leave this function blank and return S_OK
    }

    int IVsDeployableProjectCfg.QueryStartDeploy(uint dwOptions, int[] pfSupported, int[] pfReady)
    {
      // We can always do one-click deploy, regardless of whether we've done deploy before
      if (pfSupported != null && pfSupported.Length > 0)
        pfSupported[0] = 1;
      if (pfReady != null && pfReady.Length > 0)
        pfReady[0] = 1;
      return VSConstants.S_OK;
    }

    int IVsDeployableProjectCfg.QueryStatusDeploy(out int pfDeployDone)
    {
      // Deploy runs synchronously inside StartDeploy, so by the time this is asked it has always
      // finished.
      pfDeployDone = 1;
      return VSConstants.S_OK;
      // We are done deploying->return TRUE
    }

    int IVsDeployableProjectCfg.Rollback(uint dwReserved)
    {
      // Delete whatever we've deployed since the transaction is failed.
      // Rollback is called only when the deployment data is committed

      // Nothing is deployed in Start deploy, but we do Rollback anyway
      // according to Microsoft's buggy default implementation
      return VSConstants.S_OK;
    }

    int IVsDeployableProjectCfg.StartDeploy(IVsOutputWindowPane pIVsOutputWindowPane, uint dwOptions)
    {
      const int hrFail = VSConstants.E_FAIL;

      if (pIVsOutputWindowPane == null) throw new ArgumentNullException();

      // Save the output window we can write debug information to that
      outputWindow = pIVsOutputWindowPane;

      // If the project is being built by VS under command line mode, that is run by external builders such as nmake.exe, devenv.exe or msbuild.exe
      // only write diagnostic output to output window, but not pop up the deploy dialog; in this case the user is not expecting the deploy
      // dialog.
      IVsShell vsShell = OracleUILGlobal.VSGPkg.ServiceProvider.GetIVsShell();
      object isCommandLineMode = null;
      // A command-line build cannot show the wizard, so the deploy is reported as failed after a
      // message is written to the output pane.
      if (vsShell.GetProperty((int)__VSSPROPID.VSSPROPID_IsInCommandLineMode, out isCommandLineMode) == VSConstants.S_OK &&
          (bool)isCommandLineMode)
      {
        outputWindow.OutputStringThreadSafe(CR.GetString(RESStr.OraProjMsgCommandlineDeploy));
        return hrFail;
      }

      // Notify all the callback sinks that we are about to start the deploy
      if (!NotifyStart())
        return VSConstants.E_ABORT;

      try
      {
        outputWindow.OutputStringThreadSafe(CR.GetString(RESStr.OraProjMsgDeployInfo));
        // ealier we retrieve folder name through GetFolderForDeployment; now we change to retrieve from IVsBuildPropertyStorage
        string assemblyHome = m_projHier.GetAssemblyName();
        string projectName = m_projHier.GetProjectName();

        // Obtain runtime parameters from the flavored Hierarchy, such as Connection String, connection type
        List<OracleUILCLRMethod> methodList = new List<OracleUILCLRMethod>();
        // The method list is refreshed from the hierarchy on every deploy and then synced with the
        // stored configuration before the wizard sees it.
        m_projHier.GetMethods(ref methodList);

        // Sync the startup information based on configurations
        Utils.SyncWithConfiguration(methodList, m_configData);

        // Retrieve a copy of the config data
        OracleVsProjConfigData argConfigData = m_configData.Clone();

        // Assign default namespace to each method
        string defaultNamespace = string.Empty;
        // Only VB projects prefix the project's default namespace. For example, default "App" and
        // stored "Data" become "App.Data", and an empty stored value becomes "App".
        if (m_projHier.ProjectType == OracleVsProjType.VBPROJECT)
        {
          // Retrieve Default Namespace for this project (VB only)
          defaultNamespace = m_projHier.GetDefaultNamespace();
          if (!string.IsNullOrEmpty(defaultNamespace))
          {
            // Retrieve defaultnamespace for all method names with prefix
            foreach (DeployMethodData deployMethodData in argConfigData.DeployMethodDataList)
            {
              if (string.IsNullOrEmpty(deployMethodData.DotNetNamespaceName))
              {
                deployMethodData.DotNetNamespaceName = defaultNamespace;
              }
              else
              {
                deployMethodData.DotNetNamespaceName = string.Format("{0}.{1}",
                                                                     defaultNamespace,
                                                                     deployMethodData.DotNetNamespaceName);
              }
            } // End of foreach method info
          }
        } // End of if (m_projHier.ProjectType == OracleVsProjType.VBPROJECT)

        // The wizard edits a clone, so cancelling leaves the saved configuration untouched.
        bool runWizResult = OracleUILCLRWizard.RunCLRWizard(true, projectName, assemblyHome, ref argConfigData);

        if (runWizResult)
        {
          // Filter out previously retrieving defaultnamespace from each method name
          if (!string.IsNullOrEmpty(defaultNamespace))
          {
            foreach (DeployMethodData deployMethodData in argConfigData.DeployMethodDataList)
            {
              // Undoes the VB prefix before saving. "App.Data" loses "App" and then the leading
              // dot, giving "Data", and plain "App" becomes empty. This assumes the wizard kept
              // the prefix in place.
              deployMethodData.DotNetNamespaceName =
                deployMethodData.DotNetNamespaceName
                .Remove(0, defaultNamespace.Length)
                .TrimStart(new char[] { '.' });
            }
          } // End of if (!string.IsNullOrEmpty(defaultNamespace))

          // Copy and save those parameters for reload next time
          argConfigData.CopyTo(ref m_configData);

          // Notify all the callback sinks that we are just done with the deploy
          // This call will force design-time binary building before deploy
          if (m_deployDone != null)
          {
            // Handlers run on this thread before the config is marked dirty. An exception from a
            // handler skips the dirty flag, but NotifyEnd still runs.
            m_deployDone();

            // Mark project as dirty: DomainAssembly could have changed, so persist to .ORAPRJ file
            IsDirty = true;
          }

        } // End of if (runWizResult = "ok" pressed)
      }
      finally
      {
        // Subscribers always get an end notification reporting success, even when the wizard was
        // cancelled or an exception is propagating.
        NotifyEnd(true);
      }

      return VSConstants.S_OK;
    }

    int IVsDeployableProjectCfg.StopDeploy(int fSync)
    {
      // Nothing to do since we are not done in StartDeploy
      return VSConstants.S_OK;
    }

    int IVsDeployableProjectCfg.UnadviseDeployStatusCallback(uint dwCookie)
    {
      // The cookie must be one returned by AdviseDeployStatusCallback.
      m_adviseSink.RemoveAt(dwCookie);
      return VSConstants.S_OK;
    }

    int IVsDeployableProjectCfg.WaitDeploy(uint dwMilliseconds, int fTickWhenMessageQNotEmpty)
    {
      // WaitDeploy is deprecated and should not be called
      return VSConstants.S_OK;
    }

    #endregion IVsDeployableProjectCfg Members
  } // End of class
} // End of namespace
