using System;
using System.Collections;

namespace OracleInternal.Common
{
  /// <summary>
  /// Provider-wide configuration read from the application and OracleConfiguration: the values
  /// every connection starts from.
  /// </summary>
  internal static partial class ConfigBaseClass
  {
    /// <summary>Pool names by password-less connection string (OracleConfiguration.OraclePoolNameCollection).</summary>
    internal static Hashtable m_connectionPoolNameMapping = new Hashtable(StringComparer.OrdinalIgnoreCase);
  }
}
