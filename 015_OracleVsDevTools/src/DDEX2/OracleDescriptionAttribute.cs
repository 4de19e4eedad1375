/*
 * Supplies a description that is treated as a resource key and translated through the provider's
 * resource manager on first read. When no resource is found, the key text itself is kept.
 */
using System;
using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX2
{
  [AttributeUsage(AttributeTargets.All)]
  internal sealed class OracleDescriptionAttribute : DescriptionAttribute
  {
    private bool m_vIsLocalized = false;

    public override string Description
    {
      get
      {
        // The flag is set even when the lookup fails, so each instance queries the resources at
        // most once.
        if (!m_vIsLocalized)
        {
          string valStr = GetLocalizedString(DescriptionValue);
          if (valStr != null)
            DescriptionValue = valStr;
          m_vIsLocalized = true;
        }
        return DescriptionValue;
      }
    }

    public OracleDescriptionAttribute()
    {
    }

    public OracleDescriptionAttribute(string description)
        : base(description)
    {
    }

    static private string GetLocalizedString(string resourceName)
    {
        return OracleProviderResourceManager.ProviderResourceManager.GetResourceString(resourceName);
    }
  }
}
