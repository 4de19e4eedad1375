/*
 * Carries the outcome of a stored procedure call: its integer return value, the parameters as they
 * stand after the call, and a collection of data record strings. The return value is fixed at
 * construction.
 */
using System.Collections.Generic;
using System.Data.Common;

namespace Evmeto.IntegrationPack.Oracle.Domain
{
    public class ProcedureResult
    {
        public ProcedureResult(int returnValue, IEnumerable<DbParameter> parameters, ICollection<string> records)
        {
            ReturnValue = returnValue;
            Parameters = parameters;
            DataRecords = records;
        }

        public IEnumerable<DbParameter> Parameters { get; set; }

        public ICollection<string> DataRecords { get; set; }

        public int ReturnValue { get; private set; }
    }
}
