using Microsoft.VisualStudio.Data.Framework;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Connects the standard connection UI control to the package.
  /// </summary>
  internal class OracleProviderConnectionUIConnector: DataConnectionUIConnector
  {
    /// <summary>
    /// All behaviour comes from the framework base class. Nothing is overridden.
    /// </summary>
    public OracleProviderConnectionUIConnector()
    {
    }
  }
}
