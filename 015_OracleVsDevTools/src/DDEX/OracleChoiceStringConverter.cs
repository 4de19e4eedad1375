/*
 * Provides a drop-down whose choices and exclusivity are set by the caller through properties
 * rather than fixed in the class. GetStandardValues builds a StandardValuesCollection from the
 * current array on first use and caches it. Assigning StandardValues drops that cache, so the next
 * call rebuilds from the new array.
 */
using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX
{
    class OracleChoiceStringConverter : StringConverter
    {

        #region Data Members

        /// <summary>
        /// Defaults to false, so a typed value outside the list is allowed until a caller sets
        /// StandardValuesExclusive.
        /// </summary>
        private bool m_vStandardValuesExclusive = false;

        /// <summary>
        /// Null until a caller assigns StandardValues, so assign it before the list is first
        /// requested.
        /// </summary>
        private string[] m_vStandardValues = null;

        private StandardValuesCollection m_vStandardValuesCollection = null;

        #endregion

        #region Properties

        public bool StandardValuesExclusive
        {
            get { return m_vStandardValuesExclusive; }
            set { m_vStandardValuesExclusive = value; }
        }

        public string[] StandardValues
        {
            get { return m_vStandardValues; }
            // Clearing the cached collection here keeps GetStandardValues from returning the list
            // built from the previous array.
            set { m_vStandardValues = value; m_vStandardValuesCollection = null; }
        }

        #endregion

        #region Constructors

        public OracleChoiceStringConverter()
        {
        }

        #endregion

        #region Methods

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Read on every call, so changing the flag needs no cache reset.
            return m_vStandardValuesExclusive;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Lazy build: the first call after construction or after StandardValues is assigned
            // creates the collection, and later calls return that same instance.
            if (m_vStandardValuesCollection == null)
            {
                m_vStandardValuesCollection = new StandardValuesCollection(m_vStandardValues);
            }
            return m_vStandardValuesCollection;
        }
        #endregion
    }
}
