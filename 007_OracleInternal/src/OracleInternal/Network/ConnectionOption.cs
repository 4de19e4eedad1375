using System.Security.Cryptography.X509Certificates;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;

namespace OracleInternal.Network
{
  /// <summary>
  /// One resolved address of a data source: the host and port the listener is on and the service
  /// the session is for.
  /// </summary>
  internal class ConnectionOption
  {
    internal string Host;
    internal int Port = 1521;
    internal string ServiceName;
    internal string ConnectData;

    // The security settings of the address (its descriptor's SECURITY section and sqlnet.ora).
    internal string Protocol = "tcp";
    internal bool DNMatchingIsOn;
    internal string SEPS_WALLET_LOCATION;
    internal OracleOpaqueString SEPS_WALLET_PASSWORD;
    internal X509Certificate2Collection CollectiontoCache_TCPS;
    internal X509Certificate2Collection CollectiontoCache_WSS;
    internal string TokenAuth;
    internal string TokenLocation;
    internal string PasswAuth;
    internal string OCIIAMURL;
    internal string OCITenancy;
    internal string OCICompartment;
    internal string OCIDatabase;
    internal string OciConfigFile;
    internal string OciProfile;
    internal SqlNetOraConfig SNOConfig = new SqlNetOraConfig(null);

    internal ConnectionOption(string host, int port, string serviceName)
    {
      Host = host;
      Port = port;
      ServiceName = serviceName;
      ConnectData = "(DESCRIPTION=(ADDRESS=(PROTOCOL=tcp)(HOST=" + host + ")(PORT=" + port +
        "))(CONNECT_DATA=(SERVICE_NAME=" + serviceName + ")))";
    }
  }
}
