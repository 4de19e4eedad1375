/*
 * Implements a COM property page that shows a deploy-mapping grid with one column object per
 * selected project configuration. SetObjects stores the configurations and takes the hierarchy
 * from the first IVsCfg. Activate places the grid in the parent window, and UpdateObjects fills it
 * with the hierarchy's methods and one grid object per configuration. Each configuration's
 * DeployDone event triggers UpdateObjects again until Deactivate unsubscribes and disposes the
 * grid. GetSchemas caches the schema list per shared connection string. Dirty state comes from the
 * configurations, and Apply does nothing because changes are saved per configuration.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools
{
  [Guid("BC05BA78-BBD1-4920-BDD5-E80201793367")]
  public class OracleVsProjDMapPropPage : IPropertyPage2, IPropertyPage
	{
    private OracleVsProjDMapGridCtrl m_dMapGridCtrl;
    private OracleVsProjDMapGridObj[] m_gridObjects;
    private OracleVsProjConfig[] m_projConfig;
    private List<OracleUILCLRMethod> m_methodArray;
    private OracleVsProjHierarchy m_pHier;
    private IPropertyPageSite m_propertyPageSite;
    /// <summary>
    /// Index into m_methodArray of the selected method; UpdateObjects resets it to 0 when it is out
    /// of range.
    /// </summary>
    private int m_nCurrMethod;
    /// <summary>
    /// Count passed to SetObjects; it bounds every loop over m_projConfig.
    /// </summary>
    private uint m_nObjects;
    /// <summary>
    /// Connection string that m_lstSchemas was loaded for; GetSchemas reloads only when the shared
    /// connection differs from it.
    /// </summary>
    private string m_strConnection = string.Empty;
    private List<string> m_lstSchemas = new List<string>();


    public OracleVsProjDMapPropPage()
    {
      m_dMapGridCtrl = new OracleVsProjDMapGridCtrl(this);
      m_methodArray = new List<OracleUILCLRMethod>();
      m_nCurrMethod = 0;
      m_pHier = null;
    }

    public void SetPageDirty()
    {
      // Reports dirty plus validate to the host site; does nothing before SetPageSite has been
      // called.
      if (m_propertyPageSite != null)
        m_propertyPageSite.OnStatusChange((uint)(PROPPAGESTATUS.PROPPAGESTATUS_DIRTY | PROPPAGESTATUS.PROPPAGESTATUS_VALIDATE));
    }

    private void GetMethods()
    {
      if (m_pHier == null)
        return;

      m_methodArray.Clear();
      m_pHier.GetMethods(ref m_methodArray);
    }
    /// <summary>
    /// Returns a list holding only "SYS" when a configuration is missing, configurations use
    /// different connections (for example "A" and "B"), or the schema lookup throws. When all
    /// configurations share a non-empty connection, it returns the cached m_lstSchemas and reloads
    /// it only when the connection string changes.
    /// </summary>
    internal List<string> GetSchemas()
    {
      List<string> lstSchemas = new List<string>();
      lstSchemas.Add("SYS");

      // See if all configurations are using the same connection
      DeployData dData;
      String strConnection = string.Empty;
      bool bSameConnection = true;
      for (int iObj = 0; iObj < m_nObjects && bSameConnection != false; iObj++)
      {
        if (m_projConfig == null || m_projConfig[iObj] == null)
          return lstSchemas;

        dData = m_projConfig[iObj].ConfigData.DeployData;
        if (iObj == 0)
          strConnection = dData.Connection;
        else if (strConnection.Equals(dData.Connection) == false)
          bSameConnection = false;
      }
      
      if (bSameConnection == false)
        return lstSchemas;
      
      if (string.IsNullOrEmpty(strConnection) == false)
      {
        if (m_strConnection.Equals(strConnection))
        {
          return m_lstSchemas;
        }
        else
        {
          string[] arrayStrSchemas;
          try
          {
            arrayStrSchemas = OracleUILCLRWizardParamMap.GetSchemas(strConnection);
          }
          catch (Exception)
          {
            return lstSchemas;
          }
          m_lstSchemas.Clear();
          // The connection is recorded only after the lookup succeeds, so a failed lookup is tried
          // again on the next call.
          m_strConnection = strConnection;

          foreach(string str in arrayStrSchemas)
          {
            m_lstSchemas.Add(OracleProviderInterfaceObjectIdentifierUtilities.GetQualifiedIdentifierPart(str));
          }
        }
      }
      return m_lstSchemas;
    }

    /// <summary>
    /// The order matters: methods are loaded first, the index is clamped against the new count, and
    /// only then are the list selection and the grid objects built from that index.
    /// </summary>
    public void UpdateObjects()
    {
      GetMethods();
      if (m_nCurrMethod < 0 || m_nCurrMethod >= m_methodArray.Count)
        m_nCurrMethod = 0;

      m_dMapGridCtrl.ClearDeployMethodList();
      foreach (OracleUILCLRMethod method in m_methodArray)
      {
        m_dMapGridCtrl.AddMethodToDeployMethodList(method.GetDisplayName());
      }

      if (m_methodArray.Count > 0)
      {
        m_dMapGridCtrl.SelectCurMethod(m_nCurrMethod);
      }

      // Create the grid cell objects
      m_gridObjects = new OracleVsProjDMapGridObj[m_nObjects];
      for (int iObj = 0; iObj < m_nObjects; iObj++)
      {
        m_gridObjects[iObj] = new OracleVsProjDMapGridObj(this, 
          m_projConfig[iObj],
          m_methodArray, m_nCurrMethod);
      }

      // Populate the grid with objects
      m_dMapGridCtrl.SetObjects(m_gridObjects);

      // listen for deploy done events
      foreach (var config in m_projConfig)
      {
        // Removing the handler before adding it keeps one subscription per configuration, although
        // this method runs repeatedly, including from OnDeployDone.
        config.DeployDone -= OnDeployDone;
        config.DeployDone += OnDeployDone;
      }
    }

    /// <summary>
    /// Uses only the first IVsCfg entry; if it can't be converted, m_pHier keeps its previous value
    /// and that value is returned.
    /// </summary>
    private OracleVsProjHierarchy GetHierarchy(object[] dataObjects)
    {
      OracleVsProjConfig pCfg = null;
      foreach (object pUnk in dataObjects)
      {
        if (pUnk is IVsCfg)
        {
          // get the pHier of the first object
          pCfg = OracleVsProjConfig.GetSpecializedCfgFromIVsCfg((IVsCfg)pUnk);
          if (pCfg == null)
            break;
          m_pHier = pCfg.ProjectHierarchy;
          break;
        }
      }

      return m_pHier;
    }

    private void SetConfigObjects(object[] ppunk)
    {
      // Entries stay null for null items in ppunk.
      m_projConfig = new OracleVsProjConfig[m_nObjects];
      for (int i = 0; i < m_nObjects; i++)
      {
        if (ppunk[i] != null)
        {
          m_projConfig[i] = OracleVsProjConfig.GetSpecializedCfgFromIVsCfg((IVsCfg)ppunk[i]);
        }
      }
    }

    // Called when the configuration succeeded deployment
    private void OnDeployDone()
    {
      UpdateObjects();
    }

    #region IPoropertyPage2 Member

    public new void Activate(IntPtr hWndParent, RECT[] pRect, int bModal)
    {
      Control c = Control.FromHandle(hWndParent);
      RECT rect = pRect[0];
      m_dMapGridCtrl.Initialize(c, Rectangle.FromLTRB(rect.left, rect.top, rect.right, rect.bottom));

      UpdateObjects();
    }

    public new void Apply()
    {
      // Nothing to do here, we want to apply the changes per configuration
      return;
    }

    public new void Deactivate()
    {
      if (m_projConfig != null)
      {
        foreach (var config in m_projConfig)
        {
          config.DeployDone -= OnDeployDone;
        }
      }

      if (m_dMapGridCtrl != null)
      {
        m_dMapGridCtrl.Dispose();
        m_dMapGridCtrl = null;
      }
    }

    public new void EditProperty(int DISPID)
    {
    }

    public new void GetPageInfo(PROPPAGEINFO[] pPageInfo)
    {
      PROPPAGEINFO pageInfo = new PROPPAGEINFO();
      // cb is set to the marshaled size of the struct, and the page size comes from the grid
      // control's current size.
      pageInfo.cb = (uint)Marshal.SizeOf(typeof(PROPPAGEINFO));
      pageInfo.dwHelpContext = 0;
      pageInfo.pszDocString = null;
      pageInfo.pszHelpFile = null;
      pageInfo.pszTitle = OracleSVCRes.GetString(OracleRESStr.CaptionOraVsProjDeployMapPropPage);
      pageInfo.SIZE.cx = m_dMapGridCtrl.Size.Width;
      pageInfo.SIZE.cy = m_dMapGridCtrl.Size.Height;
      pPageInfo[0] = pageInfo;
    }

    public new void Help(string pszHelpDir)
    {
    }

    /// <summary>
    /// Returns 0 (S_OK) as soon as any configuration has changed deploy-map options, otherwise 1
    /// (S_FALSE).
    /// </summary>
    public new int IsPageDirty()
    {
      // check if any configuration is dirty

      if (m_projConfig != null) 
      {
        foreach (var config in m_projConfig)
        {
          if (config.ConfigData.DeployMapOptionsChanged)
          {
            return 0; // we've got it...
          }
        }
      }
      
      return 1; // again, none of the configurations were 'dirty'
    }

    public new void Move(RECT[] pRect)
    {
      m_dMapGridCtrl.MoveView(Rectangle.FromLTRB(pRect[0].left, pRect[0].top, pRect[0].right, pRect[0].bottom));
    }

    public new void SetObjects(uint cObjects, object[] ppunk)
    {
      // A null array or a zero count releases the grid and leaves the stored configurations
      // unchanged.
      if (ppunk == null || cObjects == 0)
      {
        if (m_dMapGridCtrl != null)
        {
          m_dMapGridCtrl.Dispose();
          m_dMapGridCtrl = null;
        }

        return;
      }

      m_nObjects = cObjects;

      // Get the IVsHierarchy
      m_pHier = GetHierarchy(ppunk);

      SetConfigObjects(ppunk);

      // If we are active then update
      if (m_dMapGridCtrl != null)
      {
        UpdateObjects();
      }
    }

    public new void SetPageSite(IPropertyPageSite pPageSite)
    {
      m_propertyPageSite = pPageSite;
    }

    public new void Show(uint nCmdShow)
    {
      // Values 0, 1 and 5 are the Win32 hide, show-normal and show codes; any other value is
      // ignored.
      switch (nCmdShow)
      {
        case 0: /* Hide*/
          m_dMapGridCtrl.Hide();
          break;

        // don't want Activate
        case 1: /*normal*/
        case 5: /*show*/
          m_dMapGridCtrl.Show();
          break;
      }
    }

    public new int TranslateAccelerator(MSG[] pMsg)
    {
      return 0;
    }

    #endregion

    #region IPropertyPage Explicit Member Implementation

    /// <summary>
    /// The explicit interface form calls the no-op Apply and always returns S_OK.
    /// </summary>
    int IPropertyPage.Apply()
    {
      Apply();
      return VSConstants.S_OK;
    }

    #endregion
  }
}
