// Stand-in for Evmeto.Management.LicenseValidator, the licence server's client. No licence server can be had here,
// so the check always refuses: no key passes it.
using System;

namespace Evmeto.Management
{
    public class LicenseException : Exception
    {
        public LicenseException(string message)
            : base(message)
        {
        }
    }

    public class LicenseValidator
    {
        public void Validate(string productKey, DateTime buildDate)
        {
            throw new LicenseException(string.Format(
                "The licence for product key '{0}' (build {1:yyyy-MM-dd}) could not be validated: no licence server is available.",
                productKey, buildDate));
        }
    }
}
