/*
 * Configures Orchestrator activity filters from an Oracle column type. GetRelations sorts types
 * into three groups, and WithTypeRelations hands the chosen Relation to the filter's
 * WithRelations. WithTypeBrowser separately attaches a date-time or boolean browser. The two
 * extension calls do not depend on each other, so a caller may apply either or both in any order.
 */
using System;
using Evmeto.IntegrationPack.Oracle.Data;
using Microsoft.SystemCenter.Orchestrator.Integration;
using Oracle.ManagedDataAccess.Client;

namespace Evmeto.IntegrationPack.Oracle.Extensions
{
    /// <summary>
    /// Defines methods to extend <see cref="IActivityFilter"/> behaviour.
    /// </summary>
    public static class ActivityFilterExtensions
    {
        /// <summary>
        /// Chooses the relation type based on the data type.
        /// </summary>
        public static IActivityFilter WithTypeRelations(this IActivityFilter filter, OracleDbType type)
        {
            Relation relation = GetRelations(type);
            return filter.WithRelations(relation);
        }

        /// <summary>
        /// The types given Any or Update here are exactly the 21 that
        /// OracleDbTypeExtensions.IsSupported accepts, so every supported type gets one of those
        /// two relations and every other type gets NotSupported.
        /// </summary>
        public static Relation GetRelations(OracleDbType type)
        {
            switch (type)
            {
                case OracleDbType.Char:
                case OracleDbType.Long:
                case OracleDbType.NChar:
                case OracleDbType.NVarchar2:
                case OracleDbType.Varchar2:
                case OracleDbType.XmlType:
                    return Relation.Any;

                case OracleDbType.Byte:
                case OracleDbType.Date:
                case OracleDbType.Decimal:
                case OracleDbType.Double:
                case OracleDbType.Int16:
                case OracleDbType.Int32:
                case OracleDbType.Int64:
                case OracleDbType.IntervalDS:
                case OracleDbType.IntervalYM:
                case OracleDbType.Single:
                case OracleDbType.TimeStamp:
                case OracleDbType.TimeStampLTZ:
                case OracleDbType.TimeStampTZ:
                case OracleDbType.BinaryDouble:
                case OracleDbType.BinaryFloat:
                    // Numeric, date, timestamp and interval types share this group; Boolean is not
                    // listed, so it falls to NotSupported even though WithTypeBrowser gives it a
                    // browser.
                    return Relation.Update;

                default:
                    return Relation.NotSupported;
            }
        }

        /// <summary>
        /// Adds checkbox or datetime browser based on the data type.
        /// </summary>
        public static IActivityFilter WithTypeBrowser(this IActivityFilter filter, OracleDbType type)
        {
            switch (type)
            {
                case OracleDbType.Date:
                case OracleDbType.TimeStamp:
                case OracleDbType.TimeStampLTZ:
                case OracleDbType.TimeStampTZ:
                    return filter.WithDateTimeBrowser();
                case OracleDbType.Boolean:
                    return filter.WithBooleanBrowser();
            }

            // Any other type, the character types included, leaves the filter unchanged and
            // returns it as passed in.
            return filter;
        }

    }
}
