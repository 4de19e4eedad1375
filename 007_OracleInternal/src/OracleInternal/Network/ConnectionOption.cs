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
