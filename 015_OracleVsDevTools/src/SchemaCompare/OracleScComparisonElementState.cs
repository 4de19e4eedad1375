/*
 * Keeps two per-element comparison switches: Compare starts true and DynamicCompare starts false.
 * Neither setter checks the value or notifies anyone.
 */
using System;

namespace Oracle.VsDevTools.SchemaCompare
{
    class OracleScComparisonElementState
    {
        public OracleScComparisonElementState()
        {
        }

        public Boolean Compare
        {
            get
            {
                return m_vCompare;
            }
            set
            {
                m_vCompare = value;
            }
        }

        public Boolean DynamicCompare
        {
            get
            {
                return m_vDynamicCompare;
            }
            set
            {
                m_vDynamicCompare = value;
            }
        }

        /// <summary>
        /// Initialised to true, so a new element takes part in comparison until this is cleared.
        /// </summary>
        protected Boolean m_vCompare = true;
        protected Boolean m_vDynamicCompare;
    }
}
