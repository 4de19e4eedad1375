/*
 * Declares parser rule ids with explicit values and an interface for writing to and reading from
 * streams, each returning int.
 */
using Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser.Logging;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
    {
    public enum PLSQLRuleIds
        {
        BeginEndRule = 1217,
        SelectRule = -1,
        CreateRule = -1
        } ;
    public interface Streamable
        {

        int WriteToStream(OutputStream ostrm);

        int ReadFromStream(InputStream istrm);
        }
    }
