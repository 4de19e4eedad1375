namespace OracleInternal.Common
{
  /// <summary>The provider-wide settings of statement execution.</summary>
  internal static partial class ConfigBaseClass
  {
    /// <summary>
    /// The statement type, bind placeholders and RETURNING clause of a text command are found by
    /// the driver's own parser before the execution.
    /// </summary>
    internal static bool m_bUseLegacyLocalParser = true;

    /// <summary>Rows per fetch round trip set for every command (OracleConfiguration); unset: from the fetch size.</summary>
    internal static int m_rowsToFetchPerRoundTrip;
    internal static bool m_rowsToFetchPerRoundTrip_setByApp;
  }
}
