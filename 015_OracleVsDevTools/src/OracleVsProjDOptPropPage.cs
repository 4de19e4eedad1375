/*
 * Provides a Visual Studio property page that shows deployment options for the selected project
 * configurations in a grid control. SetObjects takes the configurations, and Activate refills the
 * connection list, builds the grid and creates one grid object per configuration, all sharing one
 * connection list. Each configuration's DeployDone event rebuilds those grid objects, and
 * Deactivate unsubscribes and disposes the grid. Dirty state is read from each configuration's
 * DeployOptionsChanged flag, while Apply does nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;

namespace Oracle.VsDevTools
{
    [Guid("70B50EB6-E3A0-4906-AB81-4EB6ABE52174")]
    public class OracleVsProjDOptPropPage : IPropertyPage2, IPropertyPage
    {
        /// <summary>
        /// Index 0 holds the new-connection caption and the rest are connection names. The same
        /// list instance is handed to every grid object, so an inserted name shows up in all of
        /// them.
        /// </summary>
        private List<string> m_connArray;
        private OracleVsProjDOptGridCtrl m_dOptGridCtrl;
        private OracleVsProjDOptGridObj[] m_gridObjects;
        private OracleVsProjConfig[] m_projConfig;
        private IPropertyPageSite m_propertyPageSite;
        /// <summary>
        /// Configuration count from SetObjects; it sizes m_projConfig and m_gridObjects and bounds
        /// the wizard counter.
        /// </summary>
        private UInt32 m_nObjects;
        private string m_strNewConnection;
        /// <summary>
        /// Cycles from 0 to m_nObjects-1 so that one wizard run serves a whole round of calls.
        /// </summary>
        private int m_nNoOfAddConns;

        #region ctor

        public OracleVsProjDOptPropPage()
        {
            m_dOptGridCtrl = new OracleVsProjDOptGridCtrl();
            m_nNoOfAddConns = 0;
            m_strNewConnection = string.Empty;
            m_connArray = new List<string>();
        }

        #endregion ctor

        #region internal properties

        internal List<string> ConnectionsList
        {
            get
            {
                return m_connArray;
            }
        }

        #endregion
        #region match internal calls

        public void SetPageDirty()
        {
            // Calls before SetPageSite do nothing. Otherwise the site is told the page is dirty
            // and needs validation.
            if (m_propertyPageSite != null)
            {
                // Set dirty
                m_propertyPageSite.OnStatusChange((uint)(PROPPAGESTATUS.PROPPAGESTATUS_DIRTY | PROPPAGESTATUS.PROPPAGESTATUS_VALIDATE));
            }
        }
        public string AddNewConnection()
        {
            // With 3 objects, the first call shows the wizard and moves the counter to 1. The
            // second call reuses the name and moves it to 2. The third call reuses it, reaches 3
            // and wraps to 0, so the fourth call shows the wizard again. With 1 object the counter
            // always wraps, so every call shows it.
            bool bshowConnectionWizard = (m_nNoOfAddConns == 0);
            m_nNoOfAddConns++;
            if (m_nNoOfAddConns >= m_nObjects)
            {
                m_nNoOfAddConns = 0;
            }
            string connAdded = string.Empty;
            if (bshowConnectionWizard)
            {
                m_strNewConnection = string.Empty;
                OracleUILCLRWizardParamMap.GetNewConnection(1, out m_strNewConnection);
                if (m_strNewConnection.Length > 0)
                {
                    bool alreadyFound = false;
                    // Starts at 1 to skip the caption. The name goes before the first entry that
                    // compares greater, so an ordered list stays ordered; an equal entry stops the
                    // loop without adding a duplicate.
                    for (int i = 1; i < m_connArray.Count && !alreadyFound; i++)
                    {
                        int compVal = m_connArray[i].CompareTo(m_strNewConnection);
                        if (compVal == 0)
                        {
                            alreadyFound = true;
                        }
                        else if (compVal > 0)
                        {
                            m_connArray.Insert(i, m_strNewConnection);
                            alreadyFound = true;
                        }
                    }
                    if (!alreadyFound)
                    {
                        // No entry compares greater or equal, so the name is appended at the end.
                        m_connArray.Add(m_strNewConnection);
                    }
                }
            }
            // Calls that skip the wizard return the name chosen on the last wizard run, or an
            // empty string if that run produced none.
            if (m_strNewConnection.Length > 0)
            {
                connAdded = m_strNewConnection;
            }
            return connAdded;
        }

        #endregion match internal calls

        #region private methods
        /// <summary>
        /// Each ppunk entry up to m_nObjects must be an IVsCfg, or the cast throws. Null entries
        /// leave null slots.
        /// </summary>
        private void SetConfigObjects(object[] ppunk)
        {
            m_projConfig = new OracleVsProjConfig[m_nObjects];
            for (int i = 0; i < m_nObjects; i++)
            {
                if (ppunk[i] != null)
                {
                    m_projConfig[i] = OracleVsProjConfig.GetSpecializedCfgFromIVsCfg((Microsoft.VisualStudio.Shell.Interop.IVsCfg)ppunk[i]);
                }
            }
        }

        private void UpdateObjects()
        {
            // The grid objects are rebuilt from scratch each time and pick up the current
            // configurations and connection list.
            m_gridObjects = new OracleVsProjDOptGridObj[m_nObjects];

            for (int i = 0; i < m_nObjects; i++)
            {
                m_gridObjects[i] = new OracleVsProjDOptGridObj(this, m_projConfig[i], m_connArray);
            }

            m_dOptGridCtrl.SetObjects(m_gridObjects);

            foreach (OracleVsProjConfig config in m_projConfig)
            {
                // Removing the handler before adding it keeps exactly one subscription per
                // configuration across repeated rebuilds.
                config.DeployDone -= new DeployDoneEventHandler(OnDeployDone);
                config.DeployDone += new DeployDoneEventHandler(OnDeployDone);
            }
        }
        private void FillConnections()
        {
            // The list is refilled in place rather than replaced, which keeps the reference held
            // by existing grid objects valid.
            m_connArray.Clear();
            string strNew = OracleSVCRes.GetString(OracleRESStr.CaptionOraVSProjNewConnection);
            m_connArray.Add(strNew);

            string[] ConnNames = null;
            OracleUILGlobal.GetConnectionNames(true, out ConnNames);

            // A null or empty name array leaves only the caption, and empty names are skipped.
            if (ConnNames != null && ConnNames.Length > 0)
            {
                foreach (string strConnName in ConnNames)
                {
                    if (strConnName.Length > 0)
                    {
                        m_connArray.Add(strConnName);
                    }
                }
            }
        }

        private void OnDeployDone()
        {
            //Sync Collections 
            //And Connections
            UpdateObjects();
        }

        #endregion private methods

        #region IPropertyPage2 Members

        public void Activate(IntPtr hWndParent, RECT[] pRect, int bModal)
        {
            // Connections are refreshed before UpdateObjects so the new grid objects see the
            // current list.
            FillConnections();

            // Deactivate and SetObjects(0) dispose the grid, so a new one is created here when
            // needed. Only pRect[0] is used.
            if (m_dOptGridCtrl == null)
            {
                m_dOptGridCtrl = new OracleVsProjDOptGridCtrl();
            }

            Control parentCtrl = Control.FromHandle(hWndParent);
            RECT rect = pRect[0];
            m_dOptGridCtrl.Initialize(parentCtrl, Rectangle.FromLTRB(rect.left, rect.top,
            rect.right, rect.bottom));
            UpdateObjects();
        }

        public void Apply()
        {
            //Apply Happens On Project Save.
            //We will do nothing
        }

        public void Deactivate()
        {
            // Unsubscribing here matters because UpdateObjects re-adds the handler on the next
            // activation.
            if (m_projConfig != null)
            {
                //Remove Callback here only. Will be added next time
                foreach (OracleVsProjConfig config in m_projConfig)
                {
                    config.DeployDone -= new DeployDoneEventHandler(OnDeployDone);
                }
            }

            if (m_dOptGridCtrl != null)
            {
                m_dOptGridCtrl.Dispose();
                m_dOptGridCtrl = null;
            }
        }

        public void EditProperty(int DISPID)
        {
        }

        public void GetPageInfo(PROPPAGEINFO[] pPageInfo)
        {
            PROPPAGEINFO propInfo = new PROPPAGEINFO();
            propInfo.cb = (UInt32)Marshal.SizeOf(typeof(PROPPAGEINFO));
            propInfo.dwHelpContext = 0;
            propInfo.pszDocString = null;
            propInfo.pszHelpFile = null;
            propInfo.pszTitle = OracleSVCRes.GetString(OracleRESStr.CaptionOraVsProjDeployPropPage);
            propInfo.SIZE.cx = m_dOptGridCtrl.Size.Width;
            propInfo.SIZE.cy = m_dOptGridCtrl.Size.Height;
            pPageInfo[0] = propInfo;
        }

        public void Help(string pszHelpDir)
        {
        }

        /// <summary>
        /// Returns S_OK as soon as any configuration reports changed deploy options. It returns
        /// S_FALSE when none do, including before SetObjects.
        /// </summary>
        public int IsPageDirty()
        {
            if (m_projConfig != null)
            {
                foreach (OracleVsProjConfig config in m_projConfig)
                {
                    if (config.ConfigData.DeployOptionsChanged)
                    {
                        return VSConstants.S_OK;
                    }
                }
            }

            return VSConstants.S_FALSE;
        }

        public void Move(RECT[] pRect)
        {
            m_dOptGridCtrl.MoveView(Rectangle.FromLTRB(pRect[0].left, pRect[0].top,
            pRect[0].right, pRect[0].bottom));
        }

        public void SetObjects(UInt32 cObjects, object[] ppunk)
        {
            // An empty selection disposes the grid but leaves the previous configuration array and
            // count as they were.
            if ((ppunk == null) || (cObjects == 0))
            {
                if (m_dOptGridCtrl != null)
                {
                    m_dOptGridCtrl.Dispose();
                    m_dOptGridCtrl = null;
                }
                return;
            }

            // The old configurations are unsubscribed before being replaced, so their deploys no
            // longer rebuild this page.
            if (m_projConfig != null)
            {
                foreach (OracleVsProjConfig config in m_projConfig)
                {
                    config.DeployDone -= new DeployDoneEventHandler(OnDeployDone);
                }
            }

            m_nObjects = cObjects;

            SetConfigObjects(ppunk);

            // The grid is only rebuilt when it already exists; otherwise Activate will build it.
            if (m_dOptGridCtrl != null)
            {
                UpdateObjects();
            }
        }

        public void SetPageSite(IPropertyPageSite pPageSite)
        {
            m_propertyPageSite = pPageSite;
        }

        public void Show(UInt32 nCmdShow)
        {
            // Any show command other than hide, show or show-normal is ignored.
            switch (nCmdShow)
            {
                case (uint)Microsoft.VisualStudio.Project.NativeMethods.SW_HIDE:
                    m_dOptGridCtrl.Hide();
                    break;

                case (uint)Microsoft.VisualStudio.Project.NativeMethods.SW_SHOW:
                case (uint)Microsoft.VisualStudio.Project.NativeMethods.SW_SHOWNORMAL:
                    m_dOptGridCtrl.Show();
                    break;
            }
        }

        public int TranslateAccelerator(MSG[] pMsg)
        {
            // Reports every message as handled without inspecting it.
            return VSConstants.S_OK;
        }

        #endregion

        #region IPropertyPage interface

        /// <summary>
        /// Explicit COM entry point that runs the empty Apply and always reports success.
        /// </summary>
        int IPropertyPage.Apply()
        {
            Apply();
            return VSConstants.S_OK;
        }

        #endregion
    }
}
