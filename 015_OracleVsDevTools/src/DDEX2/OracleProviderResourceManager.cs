/*
 * A lazily created single instance that looks up localized strings in the OraVsObjStr resources of
 * its own assembly, using the Visual Studio UI locale read once at construction. A name with no
 * resource string comes back as the name itself.
 */
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Oracle.VsDevTools.DDEX_Interface;
using System.Resources;
using System.Globalization;

namespace Oracle.VsDevTools.DDEX2
{
  internal class OracleProviderResourceManager
  {
    private const string s_vBaseResourceName = "Oracle.VsDevTools.OraVsObjStr";

    private ResourceManager m_vResourceManager;

    private CultureInfo m_vCultureInfo;

    private static OracleProviderResourceManager s_vProviderResourceManager;

    public static OracleProviderResourceManager ProviderResourceManager
    {
      get
      {
        if (s_vProviderResourceManager == null)
        {
          s_vProviderResourceManager = new OracleProviderResourceManager();
        }
        return s_vProviderResourceManager;
      }
    }

    private OracleProviderResourceManager()
    {
      m_vResourceManager = new ResourceManager(s_vBaseResourceName, typeof(OracleProviderResourceManager).Assembly);
      IUIHostLocale2 uiHostLocale2 = OracleProviderUtilities.VSGPkg.ServiceProvider.GetIUIHostLocale2();
      uint uiCurrentLocale;
      int hr = uiHostLocale2.GetUILocale(out uiCurrentLocale);
      // If reading the UI locale fails the constructor throws, the instance field stays null, and
      // the next access to ProviderResourceManager tries again.
      OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
      // The host returns the locale as an LCID, which is turned into a CultureInfo for every
      // lookup.
      m_vCultureInfo = new CultureInfo((int)uiCurrentLocale);
    }

    public string GetResourceString(string name)
    {
      string resourceStr = null;
      try
      {
        resourceStr = m_vResourceManager.GetString(name, m_vCultureInfo);
      }
      finally
      {
        // The name fallback covers only a null result; if GetString throws, the exception still
        // propagates after this block.
        if (resourceStr == null)
        {
          resourceStr = name;
        }
      }
      return resourceStr;
    }
  }
}
