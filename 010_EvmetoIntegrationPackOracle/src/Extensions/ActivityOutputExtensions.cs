/*
 * Chooses how an activity output's runtime value is typed, based on its Oracle column type. Date
 * and timestamp types become date-time, the listed numeric types become number, and every other
 * type, including Boolean, the interval types and the character types, becomes string.
 */
using System;
using Microsoft.SystemCenter.Orchestrator.Integration;
using Oracle.ManagedDataAccess.Client;

namespace Evmeto.IntegrationPack.Oracle.Extensions
{
    /// <summary>
    /// Defines methods to extend <see cref="IActivityOutput"/> behaviour.
    /// </summary>
    public static class ActivityOutputExtensions
    {
        /// <summary>
        /// Sets the cast method for output runtime value.
        /// </summary>
        public static IActivityOutput WithType(this IActivityOutput output, OracleDbType type)
        {
            switch (type)
            {
                case OracleDbType.Date:
                case OracleDbType.TimeStamp:
                case OracleDbType.TimeStampLTZ:
                case OracleDbType.TimeStampTZ:
                    return output.AsDateTime();
                case OracleDbType.Byte:
                case OracleDbType.Decimal:
                case OracleDbType.Double:
                case OracleDbType.Long:
                case OracleDbType.Int16:
                case OracleDbType.Int32:
                case OracleDbType.Int64:
                case OracleDbType.Single:
                case OracleDbType.BinaryDouble:
                case OracleDbType.BinaryFloat:
                    return output.AsNumber();
                // The default also covers types that OracleDbTypeExtensions.IsSupported rejects,
                // so WithType never throws and no type is left without a cast.
                default:
                    return output.AsString();

            }
        }

    }
}
