using System;
using System.Data;
using System.Data.Common;
using System.Security;
using Oracle.ManagedDataAccess.OpenTelemetry;
using OracleInternal.Common;
using OracleInternal.ConnectionPool;
using OracleInternal.Network;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>
  /// A connection to an Oracle database: the connection string names the user, password and data
  /// source; Open logs on, BeginTransaction starts a local transaction, Close logs off.
  /// </summary>
  public sealed partial class OracleConnection : DbConnection, ICloneable
  {
    internal ConnectionString m_cs;
    internal UrlProviderType m_connStrProviderType = UrlProviderType.Standard;
    internal OracleTransaction m_oraTransaction;
    internal ITokenAuthenticationProvider m_tokenProvider;
    internal TokenConfiguration m_tokenConfiguration;

    /// <summary>The DRCP purity a connection asks for: a pooled session, or a new one.</summary>
    internal enum OracleDRCPPurity { Pooled, New }

    /// <summary>
    /// Has Open get a database access token from a token provider (a plug-in), with that plug-in's
    /// settings, and log on with it.
    /// </summary>
    internal void SetTokenAuthenticationDependencies(ITokenAuthenticationProvider tokenProvider,
      AbstractTokenAuthentication tokenAuthentication)
    {
      if (State != ConnectionState.Closed)
        throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_ALREADY_OPEN));
      m_tokenProvider = tokenProvider;
      m_tokenConfiguration = new TokenConfiguration();
      m_tokenConfiguration.AbstractTokenAuthentication = tokenAuthentication;
    }

    /// <summary>Opens with a new client secret for the token provider (the old one has expired).</summary>
    public void OpenWithNewClientSecret(SecureString clientSecret)
    {
      if (clientSecret != null && !clientSecret.IsReadOnly())
        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.PASSW_READONLY), "clientSecret");
      if (m_tokenConfiguration == null)
        m_tokenConfiguration = new TokenConfiguration();
      m_tokenConfiguration.SetTokenParameterValue(TokenParam.ClientSecret, OracleOpaqueString.NewOracleOpaqueString(clientSecret, false));
      Open();
    }

    public new OracleTransaction BeginTransaction() { return BeginTransaction(IsolationLevel.ReadCommitted); }

    public new OracleTransaction BeginTransaction(IsolationLevel isolationLevel)
    {
      return (OracleTransaction)BeginDbTransaction(isolationLevel);
    }

    /// <summary>The session's globalization settings as the server has them.</summary>
    public OracleGlobalization GetSessionInfo()
    {
      CheckOpen();
      OracleGlobalization g = new OracleGlobalization();
      g.m_timeZone = SessionCommunication.GetSessionTimeZone();
      return g;
    }

    /// <summary>Sends the settings of oraGlob that differ from the session's to the server.</summary>
    public void SetSessionInfo(OracleGlobalization oraGlob)
    {
      CheckOpen();
      if (oraGlob == null)
        throw new ArgumentNullException("oraGlob");
      if (oraGlob.m_timeZone != null && oraGlob.m_timeZone != SessionCommunication.GetSessionTimeZone())
        SessionCommunication.SetSessionTimeZone(oraGlob.m_timeZone);
    }

    public new OracleCommand CreateCommand()
    {
      OracleCommand cmd = new OracleCommand();
      cmd.Connection = this;
      return cmd;
    }

    protected override DbCommand CreateDbCommand() { return CreateCommand(); }

    public override void ChangeDatabase(string databaseName)
    {
      throw new NotSupportedException();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
        Close();
      base.Dispose(disposing);
    }
  }
}
