/*
 * A text query result variant whose ProcessResult hands each result string to
 * FireQueryResultEvent. Each fire override here (status, error and both result overloads) only
 * opens and disposes a MethodTracer named after itself and does not call the base implementation,
 * so no event is raised from this class.
 */
using System.Data;

using Oracle.Management.Omo;


namespace Oracle.VsDevTools
{
    internal class OracleUILFileQueryResult : OracleUILTextQueryResult
    {
        public OracleUILFileQueryResult(DbProvider dbprovider) : base(dbprovider)
        {
        }

        protected override void FireQueryStatusEvent(string s)
        {
            using (new MethodTracer("OracleUILFileQueryResult.FireQueryStatusEvent"))
            {
            }
        }

        public override void ProcessResult(string s)
        {
            FireQueryResultEvent(s);
        }

        protected override void FireQueryErrorEvent(string s)
        {
            using (new MethodTracer("OracleUILFileQueryResult.FireQueryErrorEvent"))
            {
            }
        }

        protected override void FireQueryResultEvent(string s)
        {
            using (new MethodTracer("OracleUILFileQueryResult.FireQueryResultEvent"))
            {
            }
        }

        protected override void FireQueryResultEvent(DataSet ds)
        {
            using (new MethodTracer("OracleUILFileQueryResult.FireQueryResultEvent"))
            {
            }
        }
    }
}
