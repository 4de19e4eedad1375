namespace AlnoDex
{
  /// <summary>
  /// The callback delegate definition.
  /// </summary>
  /// <param name="intOciExtProcContext">The External Procedure Context.</param>
  /// <param name="assemblyFileName">The file name of the dotnet assembly.</param>
  /// <param name="assemblyIdentityOrNull">An identity of the assembly/source code of the assembly. Null if not specified.</param>
  /// <param name="className">The class fully qualified name.</param>
  /// <param name="methodName">The method.</param>
  /// <param name="oracleHome">Oracle Home.</param>
  /// <param name="parameters">An array of pointers to OCIExtProc arguments.</param>
  /// <param name="returnValue">A pointer that corresponds to the return value.</param>
  /// <param name="exceptionMsg">A handle to a VARCHAR2 to save the exception string</param>
  public delegate void OracleAppDomainCallBack(long intOciExtProcContext, string assemblyFileName, string assemblyIdentityOrNull,
    string className, string methodName, string oracleHome,
    long[] parameters, long returnValue, long exceptionMsg);

}
