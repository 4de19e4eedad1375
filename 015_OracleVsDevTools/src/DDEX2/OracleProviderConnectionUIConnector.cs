/*
 * Uses the framework connection UI connector unchanged, only adding a base-chaining constructor.
 */
using Microsoft.VisualStudio.Data.Framework;

namespace Oracle.VsDevTools.DDEX2
{
  internal class OracleProviderConnectionUIConnector : DataConnectionUIConnector
  {
    public OracleProviderConnectionUIConnector() : base()
    {
    }
  }
}
