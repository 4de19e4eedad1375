using System;
using System.Security.Policy;

namespace AlnoDex
{
  /// <summary>
  /// An internal interface specification for creating a new sandboxed AppDomain.
  /// </summary>
  public interface IOracleAppDomainFactory
  {
    /// <summary>
    /// Obtains a delegate for the ExecuteMethod routine in a new appdomain.
    /// </summary>
    /// <param name="delegExecute">Delegate to the ExecuteMethod routine.</param>
    void GetDelegates(out Delegate delegExecute);

    /// <summary>
    /// Setup/obtain a new/existing AppDomain depending on the security level specified.
    /// </summary>
    /// <param name="securityLevel">The security level for the AppDomain that is needed.</param>
    /// <param name="vsver">Specify the Oracle Version Hex version Byte[0].Byte[1].Byte2[Second Half]</param>
    /// <param name="appdomain">Returns an appdomain with the security set.</param>
    /// <param name="exceptionText">Returns an exception or null if everything is fine.</param>
    void GetSecureAppDomain(int securityLevel, int vsver, out AppDomain appdomain, out string exceptionText);
  }

}
