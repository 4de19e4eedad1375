/*
 * Lists open and close tracing levels from None (0) through AllOpenClose (2).
 */
namespace Oracle.ManagedDataAccess.OpenTelemetry
{
  public enum EnableOpenCloseTracing
  {
    None = 0,
    HardOpenCloseOnly = 1,
    AllOpenClose = 2,
                    }
}
