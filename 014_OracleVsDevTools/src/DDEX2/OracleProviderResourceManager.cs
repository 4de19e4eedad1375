using System;
using System.Resources;
using System.Text;
using System.Globalization;

using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Manages resource/language support for the Ovp package and App Domain.
  /// </summary>
  internal class OracleProviderResourceManager
  {
    // =========================================================================
    // Constants
    // =========================================================================
    private const string s_vBaseResourceName = "Oracle.VsDevTools.OraVsObjStr";

    // =========================================================================
    // Fields
    // =========================================================================
    private ResourceManager m_vResourceManager = null;
    private CultureInfo m_vCultureInfo = null;

    /// <summary>
    /// Provide access to global and constant objects from anywhere
    /// </summary>
    private static OracleProviderResourceManager s_vProviderResourceManager = null;

    // =========================================================================
    // Properties
    // =========================================================================

    /// <summary>
    /// Returns the single instance of the provider resource manager for this
    /// AppDomain.
    /// </summary>
    public static OracleProviderResourceManager ProviderResourceManager
    {
      // Created on first access and kept in the static field. Later calls return the same
      // instance.
      get
      {
        // Initialize the Global variable when the package is initialized
        if (s_vProviderResourceManager == null)
        {
          s_vProviderResourceManager = new OracleProviderResourceManager();
        }

        return s_vProviderResourceManager;
      }
    }

    /// <summary>
    /// Initializes the resource managager for the package, hooking up all the
    /// ResX resources in use.
    /// </summary>
    private OracleProviderResourceManager()
    {
      // setup for globalization support of resources
      m_vResourceManager =
        new ResourceManager(s_vBaseResourceName, typeof(OracleProviderResourceManager).Assembly);

      // Strings follow the IDE's UI locale, not the thread's current culture.
      IUIHostLocale2 locale = OracleProviderUtilities.VSGPkg.ServiceProvider.GetIUIHostLocale2();
      uint dwCurrentLocaleID;

      int hr = locale.GetUILocale(out dwCurrentLocaleID);
      
      // A failed locale query throws here, so the static field stays null and the next access
      // tries again.
      OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
      m_vCultureInfo = new CultureInfo((int)dwCurrentLocaleID);
    }

    /// <summary>
    /// Gets the ResourceString for specified Name
    /// </summary>
    /// <param name="name">Name of the Resource string</param>
    /// <returns>Resource string for specified name</returns>
    public string GetResourceString(string name)
    {
      string sValue = null;
      try
      {
        // Looks up the name in the IDE culture, falling back through parent cultures to the
        // neutral resources.
        sValue = m_vResourceManager.GetString(name, m_vCultureInfo);
      }
      finally
      {
        // A missing name returns the name itself: a missing "Connection Description" shows as that
        // text. If GetString throws, the exception still propagates after this block.
        if (sValue == null)
        {
          // Return the name if the string table is not found
          sValue = name;
        }
      }

      return sValue;
    }
  }
}
