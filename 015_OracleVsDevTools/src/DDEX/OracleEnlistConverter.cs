/*
 * Supplies a fixed, exclusive list of three lowercase enlist choices, "true", "false" and
 * "dynamic", to a TypeDescriptor consumer such as a property grid.
 */
using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX
{
    class OracleEnlistConverter : StringConverter
    {

        #region Data Members

        /// <summary>
        /// Static and shared by all instances; the strings are offered exactly as written, in
        /// lowercase.
        /// </summary>
        private static string[] s_vStandardValues = { "true", "false", "dynamic" };

        #endregion

        #region Constructors

        public OracleEnlistConverter()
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
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // A new collection wraps the shared array on each call; nothing is cached.
            return new StandardValuesCollection(s_vStandardValues);
        }
        #endregion
    }
}
