/*
 * Holds owner, name, task ID and analysis status as filter values for one category of nodes. Each
 * property carries attributes that tie it to an internal filter name and to a resource key for its
 * display name. The constructor is protected, so code outside this type and its subclasses reaches
 * it only through the shared static instance. Because that instance's fields are mutable, a value
 * set through it is seen by everyone who holds it.
 */
using System;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleADDMTasksFilterProperties : OracleCategoryFilterProperties
    {
        #region Construction

        protected OracleADDMTasksFilterProperties() { }

        public static OracleADDMTasksFilterProperties s_vADDMTasksFilterProperties = new OracleADDMTasksFilterProperties();

        #endregion

        #region Private Attributives

        protected string        m_vOwner = String.Empty;
        protected string        m_vName = String.Empty;
        protected decimal       m_vTaskID = 0;
        protected string        m_vAnalysisStatus = String.Empty;

        #endregion

        #region Properties
        /// <summary>
        /// Owner alone among these properties is marked with the schema-filter context, and its
        /// internal name is Schema rather than Owner.
        /// </summary>
        [OracleFilterProperty(Context = OracleFilterPropertyContext.SchemaFilter)]
        [OracleFilterPropertyInternalName("Schema")]
        [OracleDisplayNameAttribute("StrProperty_Owner_DisplayName")]
        public string Owner
        {
            get { return m_vOwner; }
            set { m_vOwner = value; }
        }
        [OracleFilterPropertyInternalName("Name")]
        [OracleFilterProperty]
        [OracleDisplayNameAttribute("StrProperty_Name_DisplayName")]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }
        [OracleFilterProperty]
        [OracleDisplayNameAttribute("StrProperty_ADDMTaskTaskID_DisplayName")]
        [OracleFilterPropertyInternalName("TaskID")]
        public decimal TaskID
        {
            get { return m_vTaskID; }
            set { m_vTaskID = value; }
        }
        [OracleFilterPropertyInternalName("AnalysisStatus")]
        [OracleFilterProperty]
        [OracleDisplayNameAttribute("StrProperty_ADDMTaskAnalysisStatus_DisplayName")]
        public string AnalysisStatus
        {
            get { return m_vAnalysisStatus; }
            set { m_vAnalysisStatus = value; }
        }

        #endregion
    }
}
