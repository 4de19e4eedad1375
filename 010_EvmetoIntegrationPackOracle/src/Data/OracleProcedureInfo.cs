/*
 * Holds a stored procedure's parameter list, read from a data reader, and maps Oracle type names
 * to OracleDbType values. Load expects each record to carry the parameter name, type name and
 * direction in columns 0, 1 and 2. A type name that is missing from the lookup table aborts the
 * load with a not-supported error. IsSupported then checks the loaded types against the supported
 * set, so a caller can reject procedures whose parameters cannot be offered as inputs.
 */
using Evmeto.IntegrationPack.Oracle.Domain;
using Evmeto.IntegrationPack.Oracle.Extensions;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace Evmeto.IntegrationPack.Oracle.Data
{
    public class ParameterInfo
    {
        public string Name { get; set; }

        public OracleDbType ProviderType { get; set; }

        public System.Data.ParameterDirection Direction { get; set; }
    }

    public class ProcedureInfo
    {
        private const int ObjectName = 0;

        public ProcedureInfo(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        private readonly List<ParameterInfo> _parameters = new List<ParameterInfo>();

        public List<ParameterInfo> Parameters => _parameters;

        public bool IsSupported()
        {
            // Returns true for a procedure with no parameters, because All over an empty list
            // succeeds.
            return _parameters.All(x => x.ProviderType.IsSupported());
        }

        public void Load(DbDataReader reader)
        {
            // Parameters are appended, so calling Load twice on the same instance lists every
            // parameter twice.
            foreach (DbDataRecord record in reader)
            {
                OracleDbType result;
                // The type is checked before the entry is added. If the name is unknown, the
                // parameters already read stay in the list and the exception propagates.
                if (!TryParseProviderType(record.GetString(1), out result))
                {
                    throw ExceptionFactory.ProcedureNotSupportedException(Name);
                }
                _parameters.Add(
                    new ParameterInfo()
                    {
                        Name = record.GetString(0),
                        ProviderType = result,
                        Direction = record.GetString(2).ParseParameterDiretion()
                    });
            }
        }

        // Oracle.ManagedDataAccess.Client.OracleDbType
        private static readonly Dictionary<string, OracleDbType> ProviderTypeDictionary = new Dictionary<string, OracleDbType>(StringComparer.InvariantCultureIgnoreCase)
        {
            { "BILE", OracleDbType.BFile },
            { "BINARY_DOUBLE", OracleDbType.BinaryDouble },
            { "BINARY_FLOAT", OracleDbType.BinaryFloat },
            { "BINARY_INTEGER", OracleDbType.Int64 },
            { "BLOB", OracleDbType.Blob },
            { "CHAR", OracleDbType.Char },
            { "CLOB", OracleDbType.Clob },
            { "DATE", OracleDbType.Date },
            { "FLOAT", OracleDbType.Single },
            { "INTERVAL DAY TO SECOND", OracleDbType.IntervalDS },
            { "INTERVAL YEAR TO MONTH", OracleDbType.IntervalYM },
            { "LONG", OracleDbType.Long },
            { "LONG RAW", OracleDbType.LongRaw },
            { "NCHAR", OracleDbType.NChar },
            { "NCLOB", OracleDbType.NClob },
            { "NUMBER", OracleDbType.Decimal },
            { "NVARCHAR2", OracleDbType.NVarchar2 },
            { "PLS_INTEGER", OracleDbType.Decimal },
            { "RAW", OracleDbType.Raw },
            { "TIMESTAMP", OracleDbType.TimeStamp },
            { "TIMESTAMP WITH LOCAL TIME ZONE", OracleDbType.TimeStampLTZ },
            { "TIMESTAMP WITH TIME ZONE", OracleDbType.TimeStampTZ },
            { "VARCHAR2", OracleDbType.Varchar2 },
            { "XMLType", OracleDbType.XmlType }
        };

        /// <summary>
        /// The lookup ignores case, so 'varchar2' and 'VARCHAR2' both map to Varchar2. NUMBER and
        /// PLS_INTEGER both become Decimal, and BINARY_INTEGER becomes Int64.
        /// </summary>
        internal static bool TryParseProviderType(string value, out OracleDbType result)
        {
            return ProviderTypeDictionary.TryGetValue(value, out result);
        }
    }
}
