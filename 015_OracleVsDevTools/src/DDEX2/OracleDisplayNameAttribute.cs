/*
 * Supplies a display name that is treated as a resource key and replaced by the provider's
 * resource string on first read. A missing resource leaves the key text as the shown name.
 */
using System;
using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX2
{
  [AttributeUsage(AttributeTargets.All)]
  internal sealed class OracleDisplayNameAttribute : DisplayNameAttribute
  {
    private bool m_vIsLocalized = false;

    public override string DisplayName
    {
      get
      {
        if (!m_vIsLocalized)
        {
          string valStr = GetLocalizedString(DisplayNameValue);
          if (valStr != null)
            DisplayNameValue = valStr;
          // Set regardless of the lookup result, so the resource lookup happens once per attribute
          // instance.
          m_vIsLocalized = true;
        }
        return DisplayNameValue;
      }
    }

    public OracleDisplayNameAttribute()
    {
    }

    public OracleDisplayNameAttribute(string displayName)
      : base(displayName)
    {
    }

    static private string GetLocalizedString(string resourceName)
    {
      return OracleProviderResourceManager.ProviderResourceManager.GetResourceString(resourceName);
    }
  }
}
