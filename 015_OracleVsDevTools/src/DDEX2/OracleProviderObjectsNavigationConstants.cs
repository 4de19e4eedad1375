/*
 * Holds the navigation page size, which is the number of objects to show per page. It is kept as
 * one process-wide instance whose value persists under the provider's key in HKEY_CURRENT_USER.
 * The first read of Instance builds the object and calls Load, so callers see either the stored
 * value or the default of 5000. A changed value is written back only when Save is called.
 */
namespace Oracle.VsDevTools.DDEX2
{
    using System.Linq;
    using Microsoft.Win32;
    using Oracle.VsDevTools.DDEX_Interface;

    /// <summary>
    /// OracleProviderObjectsNavigationConstants class.  Contains info read from registry
    /// </summary>
    internal class OracleProviderObjectsNavigationConstants
    {
        #region Static Fields and Properties

        /// <summary>
        /// OracleProviderObjectsNavigationConstants instance
        /// </summary>
        protected static OracleProviderObjectsNavigationConstants m_vObjectsNavigationConstants = null;

        /// <summary>
        /// OracleProviderObjectsNavigationConstants instance
        /// </summary>
        public static OracleProviderObjectsNavigationConstants Instance
        {
            get
            {
                // The object is created and loaded together on first access; later reads return
                // the same object without touching the registry again.
                if (m_vObjectsNavigationConstants == null)
                {
                    m_vObjectsNavigationConstants = new OracleProviderObjectsNavigationConstants();
                    m_vObjectsNavigationConstants.Load();
                }
                return m_vObjectsNavigationConstants;
            }
        }
        #endregion Static Fields and Properties

        #region Instance Fields and Properties

        /// <summary>
        /// Number of objects to display per navigation page
        /// </summary>
        public uint NavigationPageSize
        {
            get { return m_vNavigationPageSize; }
            set { m_vNavigationPageSize = value; }
        }
        /// <summary>
        /// variable to store the navigation page size
        /// </summary>
        protected uint m_vNavigationPageSize = 5000;

        #endregion Instance Fields and Properties

        #region Constructors

        /// <summary>
        /// Default Ctor
        /// </summary>
        protected OracleProviderObjectsNavigationConstants()
        {
        }

        #endregion Constructors

        #region Registry Access Methods

        /// <summary>
        /// Load the application values
        /// </summary>
        public void Load()
        {
            // OpenSubKey returns null when the key does not exist, and in that case the default
            // page size is kept.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(OracleProviderInterfaceUtilities.DDEXProviderRegistryKeyName))
            {
                if (key != null)
                {
                    try
                    {
                        // If the value is missing, GetValue returns the supplied default true,
                        // whose text "True" makes uint.Parse throw. That case, and any non-numeric
                        // or negative text, is caught and leaves the current page size unchanged.
                        NavigationPageSize = uint.Parse(key.GetValue("MaxNumberOfObjectsToDisplay", true).ToString());
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Save the application values to the registry.
        /// </summary>
        public void Save()
        {
            // CreateSubKey opens the key or creates it if absent, so the value can be written even
            // on the first save; Load later reads it back through ToString and uint.Parse.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(OracleProviderInterfaceUtilities.DDEXProviderRegistryKeyName))
            {
                if (key != null)
                {
                    key.SetValue("MaxNumberOfObjectsToDisplay", NavigationPageSize);
                }
            }
        }

        #endregion Registry Access Methods

    }
}
