/*
 * Supplies a fixed two-item list of privilege choices, "Default" and "SYSDBA", to a TypeDescriptor
 * consumer such as a property grid. Both flags return true, so the list is offered and marked
 * exclusive.
 */
using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX
{
    class NorvaTorPrivilegeConverter : StringConverter
    {

        #region Data Members

        /// <summary>
        /// Static, so every instance shares this one array, and it is never changed after
        /// initialization.
        /// </summary>
        private static string[] s_vStandardValues = { "Default", "SYSDBA" };

        #endregion

        #region Constructors

        public NorvaTorPrivilegeConverter()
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
            // A new collection wraps the shared array on each call; nothing is cached here.
            return new StandardValuesCollection(s_vStandardValues);
        }
        #endregion
    }

}
