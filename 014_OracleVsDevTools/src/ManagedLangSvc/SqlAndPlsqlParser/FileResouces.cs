/*
 * Names two serialized resources: SerializedPlsqlBNF (0) and SerializedSqlBNF (1).
 */
using Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser.Logging;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
    public enum FileResouces
        {
        SerializedPlsqlBNF,
        SerializedSqlBNF
        };
}
