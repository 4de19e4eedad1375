/*
 * Logging severity with only WARNING, which is 0 and the default.
 */
namespace OracleInternal.SqlAndPlsqlParser
{
  internal enum LoggerLevel
  {
    WARNING,
  }
}
