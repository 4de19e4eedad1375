/*
 * Backs the deployment-method-mapping property page. OracleVsProjDMapGridObj wraps one
 * DeployMethodData from the project configuration's DeployMethodDataList and exposes its fields to
 * the property grid. Its setters parse and reformat identifiers, then flag both the page and the
 * configuration as changed. The constructor first syncs the list with the project's CLR methods
 * and removes duplicate method names, then picks the current entry; MethodChanged later retargets
 * it. OracleCLRWizardParamEditor opens the parameter-mapping wizard for one or several selected
 * rows. OracleVsProjectSchemaConverter offers the page's schema names as a dropdown that also
 * accepts typed names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// This class provides a customizable object that belongs to the
    /// Deployment Method Mapping tab
	/// </summary>
    public class OracleVsProjDMapGridObj
    {
        /// <summary>
        /// Holds data for the current method in the combo box
        /// </summary>
        private DeployMethodData m_methodData;

        /// <summary>
        /// Holds the current class object
        /// </summary>
        private OracleVsProjDMapPropPage m_dMapPropPage;

        /// <summary>
        /// Holds the handle for the project configuration data
        /// </summary>
        private OracleVsProjConfig m_projCfg;

        /// <summary>
        /// Construct the grid object.
        /// </summary>
        internal OracleVsProjDMapGridObj(OracleVsProjDMapPropPage dMapPropPage, OracleVsProjConfig projCfg, List<OracleUILCLRMethod> methodArray, int nCurrMethod)
        {
            // The page supplies the schema list and receives SetPageDirty. The configuration owns
            // DeployMethodDataList, into which edits to the selected method are written.
            m_dMapPropPage = dMapPropPage;
            m_projCfg = projCfg;

            // Sync data
            OracleVsProjUtils.SyncWithConfiguration(methodArray, m_projCfg.ConfigData);
            // Runs after the sync, so duplicate names are resolved on the synced list before an
            // entry is picked.
            SetDefaultMethodNames();

            // A negative or too-large index, such as 3 on a three-entry list, selects a fresh
            // DeployMethodData that is not in the configuration's list. Edits made to it then do
            // not reach that list.
            if (nCurrMethod >= 0 && m_projCfg.ConfigData.DeployMethodDataList.Count > nCurrMethod)
            {
                m_methodData = m_projCfg.ConfigData.DeployMethodDataList[nCurrMethod];
            }
            else
            {
                m_methodData = new DeployMethodData();
            }
        }

        /// <summary>
        /// Provide the display container with a list of schema names
        /// </summary>
        public List<string> GetSchemaArray()
        {
            return m_dMapPropPage.GetSchemas();
        }

        /// <summary>
        /// Changes the target method object for manipulation
        /// </summary>
        /// <param name="newIndex">New method index</param>
        public void MethodChanged(int newIndex)
        {
            // Same bounds rule as the constructor: an index outside the list falls back to a
            // detached DeployMethodData.
            if (newIndex >= 0 && newIndex < m_projCfg.ConfigData.DeployMethodDataList.Count)
            {
                m_methodData = m_projCfg.ConfigData.DeployMethodDataList[newIndex];
            }
            else
            {
                m_methodData = new DeployMethodData();
            }
        }

        /// <summary>
        /// Determines whether the method object is to be deployed to Oracle
        /// </summary>
        [OracleUILPropertyDescriptionAttribute(OracleRESStr.OraVsProjDeployMethodDesc)]
        [OracleUILPropertyNameAttribute(OracleRESStr.LblOraVsProjDeployMethod)]
        public bool DeployMethod
        {
            get
            {
                return m_methodData.DeployMethod;
            }
            set
            {
                // Writes straight into the shared DeployMethodData, then flags the page and the
                // configuration.
                m_methodData.DeployMethod = value;
                SetDirty();
            }
        }

        /// <summary>
        /// Serialize deployment boolean
        /// </summary>
        public bool ShouldSerializeDeployMethod()
        {
            // Returning false makes the property grid treat the value as a default, so it is not
            // shown in bold. Every ShouldSerialize method below returns false in the same way.
            return false;
        }

        /// <summary>
        /// Schema name to be deployed to
        /// </summary>
        [OracleUILPropertyDescriptionAttribute(OracleRESStr.OraVsProjSchemaDesc)]
        [TypeConverter(typeof(OracleVsProjectSchemaConverter))]
        [OracleUILPropertyNameAttribute(OracleRESStr.LblOraVsProjSchema)]
        public string Schema
        {
            get
            {
                return m_methodData.Schema;
            }
            set
            {
                string schemaName;

                try
                {
                    // If the text does not parse, the exception is written to the activity log and
                    // the setter returns. The old schema stays in place and nothing is marked
                    // dirty.
                    OracleUIVHelper.ParseIdentifier(value, out schemaName, true);
                }
                catch (Exception e)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVsProjDMapGridObj.Schema", string.Format("Exception when parsing Schema {0}", value), 0, e);
                    return;
                }
                // The stored value is the reformatted identifier, so it can differ from the text
                // the user typed.
                m_methodData.Schema = OracleUIVHelper.FormatIdentifier(schemaName);
                SetDirty();
            }
        }
        
        /// <summary>
        /// Serialize deployment schema name
        /// </summary>
        public bool ShouldSerializeSchema()
        {
            return false;
        }

        /// <summary>
        /// Method name in the Oracle database for the the method
        /// </summary>
        [OracleUILPropertyDescriptionAttribute(OracleRESStr.OraVsProjMethodNameDesc)]
        [OracleUILPropertyNameAttribute(OracleRESStr.LblOraVsProjMethodName)]
        public string MethodName
        {
            get
            {
                return m_methodData.MethodName;
            }
            set
            {
                string methodName;
                
                try
                {
                    // Same handling as Schema: on a parse failure the exception is logged and the
                    // old name is kept; on success the name is reformatted and the page is marked
                    // dirty.
                    OracleUIVHelper.ParseIdentifier(value, out methodName, true);
                }
                catch (Exception e)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVsProjDMapGridObj.MethodName", string.Format("Exception when parsing MethodName {0}", value), 0, e);
                    return;
                }
                m_methodData.MethodName = OracleUIVHelper.FormatIdentifier(methodName);
                SetDirty();
            }
        }

        /// <summary>
        /// Serialize deployment name
        /// </summary>
        public bool ShouldSerializeMethodName()
        {
            return false;
        }

        /// <summary>
        /// Oracle parameters to be deployed
        /// </summary>
        [OracleUILPropertyDescriptionAttribute(OracleRESStr.OraVsProjParametersDesc)]
        [OracleUILPropertyNameAttribute(OracleRESStr.LblOraVsProjParameters)]
        [ReadOnly(true)]
        [Editor(typeof(OracleCLRWizardParamEditor), typeof(UITypeEditor))] 
        public string Parameters
        {
            get
            {
                return m_methodData.ParametersForDisplay;
            }
            set
            {
                // The grid shows this property as read-only, so new values arrive only through
                // OracleCLRWizardParamEditor, which calls this setter.
                m_methodData.ParametersForDisplay = value;
                SetDirty();
            }
        }

        /// <summary>
        /// Serialize deployment parameters
        /// </summary>
        public bool ShouldSerializeParameters()
        {
            return false;
        }

        /// <summary>
        /// Sets the priviledges of the method to be deployed
        /// </summary>
        [OracleUILPropertyDescriptionAttribute(OracleRESStr.OraVsProjSecurityDesc)]
        [OracleUILPropertyNameAttribute(OracleRESStr.LblOraVsProjSecurity)]
        public DPYSEC Security
        {
            get
            {
                return m_methodData.Security;
            }
            set
            {
                m_methodData.Security = value;
                SetDirty();
            }
        }

        /// <summary>
        /// Serialize deployment security attribute
        /// </summary>
        public bool ShouldSerializeSecurity()
        {
            return false;
        }


        /// <summary>
        /// Method signature as it appears in the project object
        /// </summary>
        [OracleUILPropertyNameAttribute(OracleRESStr.LblOraVsProjSignature)]
        [ReadOnly(true)]
        [OracleUILPropertyDescriptionAttribute(OracleRESStr.OraVsProjSignatureDesc)]
        public string Signature
        {
            get
            {
                // Computed from the method data on each read. There is no setter, so the grid can
                // only display it.
                return m_methodData.GetDotNetSignature();
            }
        }

        /// <summary>
        /// Serialize method signature
        /// </summary>
        public bool ShouldSerializeSignature()
        {
            return false;
        }


        /// <summary>
        /// Lets the parameter editor hand the selected record to the wizard and copy it between
        /// rows.
        /// </summary>
        internal DeployMethodData MethodData
        {
            get
            {
                return m_methodData;
            }
        }

        /// <summary>
        /// Sets the method data to require saving
        /// </summary>
        private void SetDirty()
        {
            // If either the page or the configuration is missing, nothing is flagged. Otherwise
            // the page is marked dirty and the configuration's DeployMapOptionsChanged is set.
            if (m_dMapPropPage != null &&
                m_projCfg != null)
            {
                m_dMapPropPage.SetPageDirty();
                m_projCfg.ConfigData.DeployMapOptionsChanged = true;
            }
        }


        /// <summary>
        /// Makes sure method names do not conflict
        /// </summary>
        private void SetDefaultMethodNames()
        {
            // Walks the list in order. The first use of a name keeps it, and later duplicates get
            // _0, _1 and so on; for A, A, A the result is A, A_0, A_1. A second null name becomes
            // _0, because string.Format writes null as empty.
            List<DeployMethodData> methodDataList = m_projCfg.ConfigData.DeployMethodDataList;
            System.Collections.ArrayList methodNames = new System.Collections.ArrayList();

            foreach (DeployMethodData methodData in methodDataList)
            {
                string methodName = methodData.MethodName;
                int append = 0;

                while (methodNames.Contains(methodName))
                {
                    // Each retry formats from the original name, so suffixes do not stack: A_0 is
                    // followed by A_1, not A_0_0.
                    methodName = string.Format("{0}_{1}", methodData.MethodName, append++);
                }

                methodData.MethodName = methodName;
                methodNames.Add(methodName);
            }
        }
    }

    #region Property Editors and Converters
    /// <summary>
    /// Class for the parameters editor
    /// </summary>
    class OracleCLRWizardParamEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            // Modal makes the grid show an ellipsis button that calls EditValue.
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Runs the CLR wizard parameter mapper
        /// </summary>
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            // With one object selected, the wizard runs on its method data only when the incoming
            // value is a string. With several selected, context.Instance must be an array of grid
            // objects. The wizard then runs on the first one and, on success, that object's method
            // data is copied into each other non-null object.
            bool firstEdit = false;
            string paramString = null;
            OracleVsProjDMapGridObj gridObj = context.Instance as OracleVsProjDMapGridObj;
            DeployMethodData methodData = null;
            
            if (gridObj != null)
            {
                methodData = gridObj.MethodData;
                if (methodData != null)
                {
                    paramString = value as string;
                    if (paramString != null && OracleUILCLRWizardParamMap.RunCLRWizardParamMap(ref methodData) == true)
                    {
                        paramString = methodData.ParametersForDisplay;
                        firstEdit = true;
                    }
                }
            }
            else
            {
                // This cast throws InvalidCastException if Instance is neither a grid object nor
                // an array of them.
                OracleVsProjDMapGridObj[] multiSelObjArray = (OracleVsProjDMapGridObj[])context.Instance;

                if (multiSelObjArray != null)
                {
                    gridObj = multiSelObjArray[0];
                    if (gridObj != null)
                    {
                        methodData = gridObj.MethodData;
                        if (methodData != null)
                        {
                            if (OracleUILCLRWizardParamMap.RunCLRWizardParamMap(ref methodData) == true)
                            {
                                gridObj.Parameters = paramString = methodData.ParametersForDisplay;
                                firstEdit = true;
                            }
                        }
                    }
                    if (firstEdit == true)
                    {
                        for (int i = 1; i < multiSelObjArray.Length; i++)
                        {
                            gridObj = multiSelObjArray[i];
                            if (gridObj != null)
                            {
                                methodData = gridObj.MethodData;
                                if (methodData != null)
                                {
                                    multiSelObjArray[0].MethodData.CopyTo(ref methodData, true);
                                    multiSelObjArray[0].Parameters = paramString;
                                }
                            }
                        }
                    }
                }
            }

            // The result is written back through the Parameters setter, which marks the page
            // dirty, only after the wizard reports success. With several objects selected,
            // Instance is an array, so this write is skipped. If the wizard does not succeed, the
            // incoming string is returned for one object and null for several.
            if (firstEdit == true && paramString != null)
            {
                paramString = (string)paramString.Clone();
                if (context != null && context.Instance != null)
                {
                    OracleVsProjDMapGridObj editedObj = context.Instance as OracleVsProjDMapGridObj;
                    if (editedObj != null)
                    {
                        editedObj.Parameters = paramString;
                    }
                }
            }
            return paramString;
        }
    }


    /// <summary>
    ///  Class for the schema editor
    /// </summary>
    public class OracleVsProjectSchemaConverter : StringConverter
    {
      public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
      {
        // True makes the grid show the values from GetStandardValues as a dropdown.
        return true;
      }

      public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
      {
        // False lets the user type a schema that is not in the list. The Schema setter still
        // parses and reformats it.
        return false;
      }

      /// <summary>
      /// Returns null when there is no context or no instance. With several objects selected, the
      /// first object's schema list is used, and the same array cast can throw as in the parameter
      /// editor.
      /// </summary>
      public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
      {
        OracleVsProjDMapGridObj gridObj = null;
        StandardValuesCollection retValue = null;

        if (context != null)
        {
          if (context.Instance != null)
          {
            gridObj = context.Instance as OracleVsProjDMapGridObj;

            if (gridObj == null)
            {
              OracleVsProjDMapGridObj[] multiSelObjArray = (OracleVsProjDMapGridObj[])context.Instance;
              if (multiSelObjArray != null)
              {
                gridObj = multiSelObjArray[0];
              }
            }

            if (gridObj != null)
            {
              retValue = new StandardValuesCollection(gridObj.GetSchemaArray());
            }
          }
        }
        return retValue;
      }
    }
    #endregion

}
