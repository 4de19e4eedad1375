namespace Oracle.VsDevTools.DDEX2
{
    using Microsoft.VisualStudio.Data.Framework;

    /// <summary>
    /// Data connection UI connector for the provider
    /// </summary>
    internal class OracleProviderConnectionUIConnector : DataConnectionUIConnector
    {        
    }
}
