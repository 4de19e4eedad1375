/*
 * Marks members with a property-grid category whose name is looked up in the provider's resources.
 * When no provider resource exists, it falls back to the framework's built-in category strings.
 */
using System;
using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX2
{
  [AttributeUsage(AttributeTargets.All)]
  internal sealed class OracleCategoryAttribute : CategoryAttribute
  {
        public OracleCategoryAttribute()
        {}

        public OracleCategoryAttribute(string category)
            : base(category)
        {}

        protected override string GetLocalizedString(string resourceName)
        {
            string valStr = OracleProviderResourceManager.ProviderResourceManager.GetResourceString(resourceName);
            if (valStr != null)
                return valStr;
            return base.GetLocalizedString(resourceName);
        }
  }
}
