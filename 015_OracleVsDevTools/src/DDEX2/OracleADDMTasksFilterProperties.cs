/*
 * Holds one shared set of filter values for ADDM tasks. The base class's
 * CategoryFilterPropertyDescriptors uses TypeDescriptor to read the attributes on these properties
 * and decide which ones it returns. Each property pairs a display-name resource key with an
 * internal name. The property values are plain stored fields, and the setters do no checking.
 */
namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleADDMTasksFilterProperties : OracleCategoryFilterProperties
    {
        /// <summary>
        /// Built once during type initialization. The constructor is protected, so no other code
        /// can make a separate instance, and a value written to a property is seen by every caller
        /// of this field.
        /// </summary>
        public static OracleADDMTasksFilterProperties s_vADDMTasksFilterProperties = new OracleADDMTasksFilterProperties();

        protected string m_vOwner = string.Empty;
        protected string m_vName = string.Empty;
        /// <summary>
        /// Starts at zero, the value a new decimal has.
        /// </summary>
        protected decimal m_vTaskID = new decimal();
        protected string m_vAnalysisStatus = string.Empty;

        #region Properties

        /// <summary>
        /// Owner is the only property here whose filter attribute sets Context to 1. It maps to the
        /// internal name Schema, while the other three properties keep the attribute's default
        /// context.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_Owner_DisplayName")]
        [OracleFilterPropertyAttribute(Context = 1u)]
        [OracleFilterPropertyInternalNameAttribute("Schema")]        
        public string Owner
        {
            get
            {
                return m_vOwner;
            }
            set
            {
                m_vOwner = value;
            }
        }

        [OracleDisplayNameAttribute("StrProperty_Name_DisplayName")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("Name")]        
        public string Name
        {
            get
            {
                return m_vName;
            }
            set
            {
                m_vName = value;
            }
        }

        [OracleDisplayNameAttribute("StrProperty_ADDMTaskTaskID_DisplayName")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("TaskID")]        
        public decimal TaskID
        {
            get
            {
                return m_vTaskID;
            }
            set
            {
                m_vTaskID = value;
            }
        }

        [OracleDisplayNameAttribute("StrProperty_ADDMTaskAnalysisStatus_DisplayName")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("AnalysisStatus")]        
        public string AnalysisStatus
        {
            get
            {
                return m_vAnalysisStatus;
            }
            set
            {
                m_vAnalysisStatus = value;
            }
        }

        #endregion

        protected OracleADDMTasksFilterProperties()
        {
        }
    }

}
