/*
 * Exposes one deployment method's settings as properties for a property grid. Each edit is written
 * into the project configuration's method list, and the page and configuration are marked changed.
 * The constructor syncs the configuration with the given methods, makes the method names unique
 * and then selects the entry at nCurrMethod. MethodChanged switches to another index. Schema and
 * MethodName parse and reformat the typed identifier; a value that fails to parse is logged and
 * ignored. Every ShouldSerialize method returns false, so the grid treats no value as changed from
 * a default.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security.Permissions;
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.VisualStudio.Shell.Design;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Represents the grid object which holds method data.
    /// </summary>
    public class OracleVsProjDMapGridObj
    {
        /// <summary>
        /// The entry currently shown. Every property reads and writes it directly, so edits land in
        /// the configuration's list itself.
        /// </summary>
        private DeployMethodData m_methodData;
        /// <summary>
        /// Receives SetPageDirty on every edit and supplies the schema choices.
        /// </summary>
        private OracleVsProjDMapPropPage m_dMapPropPage;
        private OracleVsProjConfig m_projCfg;

        #region initialization
        internal OracleVsProjDMapGridObj(OracleVsProjDMapPropPage dMapPropPage,
                                         OracleVsProjConfig projCfg,
                                         List<OracleUILCLRMethod> methodArray,
                                         int nCurrMethod)
        {
            m_dMapPropPage = dMapPropPage;
            m_projCfg = projCfg;
            // The configuration is synced first, so synced entries also take part in the renaming
            // before the current entry is picked.
            OracleVsProjUtils.SyncWithConfiguration(methodArray, m_projCfg.ConfigData);
            this.SetDefaultMethodNames();
            // nCurrMethod must be a valid index into the synced list, or the indexer throws.
            m_methodData = m_projCfg.ConfigData.DeployMethodDataList[nCurrMethod];
        }
        #endregion

        /// <summary>
        /// Get the list of schemas to use.
        /// </summary>
        /// <returns></returns>
        public List<string> GetSchemaArray()
        {
            // The list comes from the property page on each call and is not cached here.
            return m_dMapPropPage.GetSchemas();
        }

        public void MethodChanged(int newIndex)
        {
            // newIndex must be a valid index into the configuration's list, or the indexer throws.
            m_methodData = m_projCfg.ConfigData.DeployMethodDataList[newIndex];
        }

        #region helper methods

        /// <summary>
        /// Makes sure that each m_methodArray entry has a unique method name.
        /// Typically, this is already true as the user had to select unique methods
        /// from their assembly.  However, setting this to a managed DB connection
        /// should also work and this is not implied by the use of unique methods.
        /// </summary>
        private void SetDefaultMethodNames()
        {
            // Names are handled in list order. A repeated name gets the suffix _0, _1 and so on
            // until the result is unused, so A, A, A becomes A, A_0, A_1. The comparison is
            // case-sensitive.
            List <DeployMethodData> methodArray = m_projCfg.ConfigData.DeployMethodDataList;
            ArrayList usedNames = new ArrayList();
            string baseName;
            int tryIndex;

            foreach (DeployMethodData method in methodArray)
            {
                baseName = method.MethodName;
                tryIndex = 0;
                while (usedNames.Contains(baseName))
                {
                    baseName = string.Format("{0}_{1}", method.MethodName, tryIndex++);
                }
                method.MethodName = baseName;
                usedNames.Add(baseName);
            }
        }

        private void SetDirty()
        {
            // Does nothing when either the page or the configuration is missing.
            if ((m_dMapPropPage != null) && (m_projCfg != null))
            {
                m_dMapPropPage.SetPageDirty();
                m_projCfg.ConfigData.DeployMapOptionsChanged = true;
            }
        }

        #endregion

        #region properties

        // DeployMethod //

        /// <summary>
        /// Retrieve the deploy method data.
        /// </summary>
        [OracleUILPropertyName(OracleRESStr.LblOraVsProjDeployMethod)]
        [OracleUILPropertyDescription(OracleRESStr.OraVsProjDeployMethodDesc)]
        public bool DeployMethod
        {
            get { return m_methodData.DeployMethod; }
            set 
            {
                m_methodData.DeployMethod = value; 
                SetDirty(); 
            }
        }

        public bool ShouldSerializeDeployMethod()
        {
            return false;
        }

        // Schema //

        [TypeConverter(typeof(OracleVsProjectSchemaConverter))]
        [OracleUILPropertyDescription(OracleRESStr.OraVsProjSchemaDesc)]
        [OracleUILPropertyName(OracleRESStr.LblOraVsProjSchema)]
        public string Schema
        {
            get { return m_methodData.Schema; }
            set 
            {
                string fmtdName;
                try
                {
                    // ParseIdentifier throws on input it rejects. The catch logs the error and
                    // returns, leaving the stored schema and the dirty state unchanged.
                    OracleUIVHelper.ParseIdentifier(value, out fmtdName, true);
                }
                catch (Exception e)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
                        "OracleVsProjDMapGridObj.Schema", 
                        String.Format("Exception when parsing Schema {0}", value), 
                        0, e);
                    return;
                }
                // Only the parsed form is reformatted and stored, not the raw text the user typed.
                m_methodData.Schema = OracleUIVHelper.FormatIdentifier(fmtdName); 
                SetDirty(); 
            }
        }

        public bool ShouldSerializeSchema()
        {
            return false;
        }

        // MethodName //

        [OracleUILPropertyDescription(OracleRESStr.OraVsProjMethodNameDesc)]
        [OracleUILPropertyName(OracleRESStr.LblOraVsProjMethodName)]
        public string MethodName
        {
            get { return m_methodData.MethodName; }
            set 
            {
                // Validate unquoted method name also truncates to maxlength.
                string fmtdName;
                try
                {
                    // Handled the same way as Schema: a rejected name is logged and the old name
                    // is kept.
                    OracleUIVHelper.ParseIdentifier(value, out fmtdName, true);
                }
                catch (Exception e)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        "OracleVsProjDMapGridObj.MethodName",
                        String.Format("Exception when parsing MethodName {0}", value),
                        0, e);
                    return;
                }
                m_methodData.MethodName = OracleUIVHelper.FormatIdentifier(fmtdName); 
                SetDirty(); 
            }
        }

        public bool ShouldSerializeMethodName()
        {
            return false;
        }

        // Parameters //
        [ReadOnly(true)]
        [OracleUILPropertyName(OracleRESStr.LblOraVsProjParameters)]
        [OracleUILPropertyDescription(OracleRESStr.OraVsProjParametersDesc)]
        [Editor(typeof(OracleCLRWizardParamEditor),typeof (System.Drawing.Design.UITypeEditor))]
        public string Parameters
        {
            // Marked read-only for direct typing in the grid. The setter still stores the value
            // and marks the page dirty.
            get { return m_methodData.ParametersForDisplay; }
            set { m_methodData.ParametersForDisplay = value; SetDirty(); }
        }

        public bool ShouldSerializeParameters()
        {
            return false;
        }

        // Security //

        [OracleUILPropertyName(OracleRESStr.LblOraVsProjSecurity)]
        [OracleUILPropertyDescription(OracleRESStr.OraVsProjSecurityDesc)]
        public DPYSEC Security
        {
            get { return m_methodData.Security; }
            set { m_methodData.Security = value; SetDirty(); }
        }

        public bool ShouldSerializeSecurity()
        {
            return false;
        }

        // Signature //

        [OracleUILPropertyDescription(OracleRESStr.OraVsProjSignatureDesc)]
        [ReadOnly(true)]
        [OracleUILPropertyName(OracleRESStr.LblOraVsProjSignature)]
        public string Signature
        {
            // Recomputed from the method data on each read. There is no setter, so the grid cannot
            // change it.
            get { return m_methodData.GetDotNetSignature(); }
        }

        public bool ShouldSerializeSignature()
        {
            return false;
        }

        /// <summary>
        /// Gives internal callers the same object the grid edits, which is not a copy.
        /// </summary>
        internal DeployMethodData MethodData
        {
            get { return m_methodData; }
        }

        #endregion
    }
}
