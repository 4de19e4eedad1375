using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Helpers of the CLR project's deployment settings.
    /// </summary>
    internal static class OracleVsProjUtils
    {
        /// <summary>
        /// Makes the configuration's method list follow the methods the project holds now, in their
        /// order: a method already in the configuration keeps its stored deployment settings, a new
        /// one is added with its own, and a method that is gone is dropped.
        /// </summary>
        internal static void SyncWithConfiguration(List<OracleUILCLRMethod> methods, OracleVsProjConfigData configData)
        {
            List<DeployMethodData> synced = new List<DeployMethodData>(methods.Count);
            foreach (OracleUILCLRMethod method in methods)
            {
                DeployMethodData stored = configData.DeployMethodDataList.Find(
                    delegate(DeployMethodData data) { return data.IsSameMethod(method.m_methodData); });
                synced.Add(stored != null ? stored : method.m_methodData.Clone());
            }
            configData.DeployMethodDataList = synced;
        }
    }

    /// <summary>
    /// The deployment options of one project configuration as the Deployment property page shows
    /// them; a change marks the page and the configuration dirty.
    /// </summary>
    public class OracleVsProjDOptGridObj
    {
        private OracleVsProjDOptPropPage m_dOptPropPage;
        private OracleVsProjConfig m_projCfg;
        private List<string> m_connArray;

        internal OracleVsProjDOptGridObj(OracleVsProjDOptPropPage dOptPropPage, OracleVsProjConfig projCfg, List<string> connArray)
        {
            m_dOptPropPage = dOptPropPage;
            m_projCfg = projCfg;
            m_connArray = connArray;
        }

        private DeployData Data
        {
            get { return m_projCfg.ConfigData.DeployData; }
        }

        [OracleUILPropertyDescriptionAttribute(OracleRESStr.OraVsProjConnectionDesc)]
        [OracleUILPropertyNameAttribute(OracleRESStr.LblVsProjConnection)]
        public string Connection
        {
            get { return Data.Connection; }
            set { Data.Connection = value; SetDirty(); }
        }

        [OracleUILPropertyDescriptionAttribute(OracleRESStr.OraVsProjDestinationDesc)]
        [OracleUILPropertyNameAttribute(OracleRESStr.LblOraVsProjDestination)]
        public string Destination
        {
            get { return Data.Destination; }
            set { Data.Destination = value; SetDirty(); }
        }

        [OracleUILPropertyDescriptionAttribute(OracleRESStr.OraVsProjLibraryNameDesc)]
        [OracleUILPropertyNameAttribute(OracleRESStr.LblOraVsProjLibraryName)]
        public string LibraryName
        {
            get { return Data.LibraryName; }
            set { Data.LibraryName = value; SetDirty(); }
        }

        [OracleUILPropertyDescriptionAttribute(OracleRESStr.OraVsProjRefAssembliesDesc)]
        [OracleUILPropertyNameAttribute(OracleRESStr.LblOraVsProjRefAssemblies)]
        public string RefAssemblies
        {
            get { return Data.RefAssemblies; }
            set { Data.RefAssemblies = value; SetDirty(); }
        }

        [OracleUILPropertyDescriptionAttribute(OracleRESStr.OraVsProjActionDesc)]
        [OracleUILPropertyNameAttribute(OracleRESStr.LblOraVsProjAction)]
        public DPYACT Action
        {
            get { return Data.Action; }
            set { Data.Action = value; SetDirty(); }
        }

        [OracleUILPropertyDescriptionAttribute(OracleRESStr.OraVsProjOverwriteDesc)]
        [OracleUILPropertyNameAttribute(OracleRESStr.LblOraVsProjOverwrite)]
        public bool Overwrite
        {
            get { return Data.Overwrite; }
            set { Data.Overwrite = value; SetDirty(); }
        }

        private void SetDirty()
        {
            if (m_dOptPropPage != null && m_projCfg != null)
            {
                m_dOptPropPage.SetPageDirty();
                m_projCfg.ConfigData.DeployOptionsChanged = true;
            }
        }
    }

    /// <summary>
    /// The control of the Deployment property page: a property grid over the selected
    /// configurations' deployment options.
    /// </summary>
    public class OracleVsProjDOptGridCtrl : UserControl
    {
        protected PropertyGrid m_propertyGrid;

        public OracleVsProjDOptGridCtrl()
        {
            m_propertyGrid = new PropertyGrid();
            m_propertyGrid.Dock = DockStyle.Fill;
            m_propertyGrid.ToolbarVisible = false;
            this.Controls.Add(m_propertyGrid);
            this.Size = new Size(400, 300);
        }

        public void SetObjects(object[] objects)
        {
            m_propertyGrid.SelectedObjects = objects;
        }

        /// <summary>
        /// Places the control on the shell's page window in the given rectangle.
        /// </summary>
        public void Initialize(Control parent, Rectangle rect)
        {
            this.Parent = parent;
            MoveView(rect);
        }

        public void MoveView(Rectangle rect)
        {
            this.Bounds = rect;
        }
    }

    /// <summary>
    /// The control of the Deployment Mapping property page: the project's methods to pick from and
    /// a property grid over the picked method's deployment settings.
    /// </summary>
    public class OracleVsProjDMapGridCtrl : OracleVsProjDOptGridCtrl
    {
        private ComboBox m_cbMethods;
        private object[] m_objects;
        private OracleVsProjDMapPropPage m_dMapPropPage;

        /// <summary>
        /// The control of the given page: an edit in the grid marks that page dirty.
        /// </summary>
        public OracleVsProjDMapGridCtrl(OracleVsProjDMapPropPage dMapPropPage)
            : this()
        {
            m_dMapPropPage = dMapPropPage;
            m_propertyGrid.PropertyValueChanged += delegate(object sender, PropertyValueChangedEventArgs e) { m_dMapPropPage.SetPageDirty(); };
        }

        public OracleVsProjDMapGridCtrl()
        {
            m_cbMethods = new ComboBox();
            m_cbMethods.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cbMethods.Dock = DockStyle.Top;
            m_cbMethods.SelectedIndexChanged += new EventHandler(OnMethodSelected);
            this.Controls.Add(m_cbMethods);
        }

        public void ClearDeployMethodList()
        {
            m_cbMethods.Items.Clear();
        }

        public void AddMethodToDeployMethodList(string methodName)
        {
            m_cbMethods.Items.Add(methodName);
        }

        public void SelectCurMethod(int index)
        {
            if (index >= 0 && index < m_cbMethods.Items.Count)
            {
                m_cbMethods.SelectedIndex = index;
            }
        }

        public new void SetObjects(object[] objects)
        {
            m_objects = objects;
            base.SetObjects(objects);
        }

        /// <summary>
        /// Shows the picked method's settings in every selected configuration.
        /// </summary>
        private void OnMethodSelected(object sender, EventArgs e)
        {
            if (m_objects == null || m_cbMethods.SelectedIndex < 0)
            {
                return;
            }
            foreach (object obj in m_objects)
            {
                OracleVsProjDMapGridObj gridObj = obj as OracleVsProjDMapGridObj;
                if (gridObj != null)
                {
                    gridObj.MethodChanged(m_cbMethods.SelectedIndex);
                }
            }
            m_propertyGrid.Refresh();
        }
    }
}
