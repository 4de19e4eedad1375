/*
 * Signature for reading one property value from an object proxy.
 */
namespace Oracle.VsDevTools.DDEX2
    {
    internal delegate object GetPropertyValueDelegate(IOracleProviderObjectProxy objectProxy);
    }
