/*
 * Holds name, container ID, open mode and restricted flag as filter values for pluggable database
 * nodes. Each is exposed as a property whose attributes give its internal filter name and a
 * resource key for its display name. The protected constructor leaves the shared static instance
 * as the way outside code gets one, so its mutable values are common to all users.
 */
using System;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OraclePluggableDBsFilterProperties : OracleCategoryFilterProperties
    {
        #region Construction

        protected OraclePluggableDBsFilterProperties() { }

        public static OraclePluggableDBsFilterProperties s_vPluggableDBsFilterProperties = new OraclePluggableDBsFilterProperties();

        #endregion

        #region Private Attributives

        protected string        m_vName = String.Empty;
        protected decimal       m_vContainerID = 0;
        protected string        m_vOpenMode = String.Empty;
        protected bool          m_vRestricted = false;
        #endregion

        #region Properties
        /// <summary>
        /// Uses the same display-name resource key as the Name property of the task filter; the
        /// other three keys are specific to this category.
        /// </summary>
        [OracleFilterPropertyInternalName("Name")]
        [OracleFilterProperty]
        [OracleDisplayNameAttribute("StrProperty_Name_DisplayName")]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }
        [OracleFilterPropertyInternalName("ContainerID")]
        [OracleFilterProperty]
        [OracleDisplayNameAttribute("StrProperty_PluggableDBContainerID_DisplayName")]
        public decimal ContainerID
        {
            get { return m_vContainerID; }
            set { m_vContainerID = value; }
        }
        [OracleFilterPropertyInternalName("OpenMode")]
        [OracleFilterProperty]
        [OracleDisplayNameAttribute("StrProperty_PluggableDBOpenMode_DisplayName")]
        public string OpenMode
        {
            get { return m_vOpenMode; }
            set { m_vOpenMode = value; }
        }
        [OracleFilterPropertyInternalName("Restricted")]
        [OracleFilterProperty]
        [OracleDisplayNameAttribute("StrProperty_PluggableDBRestricted_DisplayName")]
        public bool Restricted
        {
            get { return m_vRestricted; }
            set { m_vRestricted = value; }
        }

        #endregion
    }
}
