using Oracle.ManagedDataAccess.Client;

namespace Oracle.ManagedDataAccess.Oci
{
  public static class OracleConnectionExtension
  {
    //---------------------------------------------------------------
    // UseOciTokenAuthentication
    // This method sets up the connection to use OCI token
    // authentication with the supplied settings.
    //---------------------------------------------------------------
    public static void UseOciTokenAuthentication(this OracleConnection @this, OciTokenAuthentication ociTokenAuthentication = null) 
    {
      var provider = OciTokenAuthenticationProvider.GetInstanceSingleton();
      @this.SetTokenAuthenticationDependencies(provider, ociTokenAuthentication);
    }
  } //OracleConnectionExtension
} //Oracle.ManagedDataAccess.Oci
