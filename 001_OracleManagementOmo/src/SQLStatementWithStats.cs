/*
 * Extends SQLStatement with per-statement statistics: elapsed and CPU time, buffer gets, disk
 * reads, executions and plan hash value, plus the parsing schema name and module. The constructor
 * rejects a null owner, which the base constructor has already received by then.
 */
using System;
using System.Data.Common;

namespace Oracle.Management.Omo
{
    public class SQLStatementWithStats : SQLStatement
    {
        internal SQLStatementWithStats(OmoObject obj)
            : base(obj)
        {
            if (obj == null) throw new ArgumentNullException();
        }

        public string ParsingSchemaName
        {
            get { return null; }
        }

        public string Module
        {
            get { return null; }
        }

        public decimal ElapsedTime
        {
            get { return 0; }
        }

        public decimal CpuTime
        {
            get { return 0; }
        }

        public decimal BufferGets
        {
            get { return 0; }
        }

        public decimal DiskReads
        {
            get { return 0; }
        }

        public decimal Executions
        {
            get { return 0; }
        }

        public decimal PlanHashValue
        {
            get { return 0; }
        }
    }
}
