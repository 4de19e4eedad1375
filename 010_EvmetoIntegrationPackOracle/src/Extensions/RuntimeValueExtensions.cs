using System;
using System.Globalization;
using Microsoft.SystemCenter.Orchestrator.Integration;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using Evmeto.IntegrationPack.Oracle.Domain;

namespace Evmeto.IntegrationPack.Oracle.Extensions
{
    /// <summary>
    /// Defines methods to extend <see cref="IRuntimeValue"/> behaviour
    /// </summary>
    public static class RuntimeValueExtensions
    {
        public static DateTime AsDate(this IRuntimeValue source)
        {
            DateTime result;
            // Only the formats in Constants.DateFormats are accepted, with invariant culture, so
            // input in the local culture format is rejected.
            if (!DateTime.TryParseExact(source.AsString(), Constants.DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
            {
                throw new FormatException("String was not recognized as a valid Date or DateTime");
            }

            // Any time part is removed, for example 2000-01-02 13:45 becomes midnight of that day.
            return result.Date;
        }

        /// <summary>
        /// Converts a Runtime Value to a DateTimeOffset
        /// </summary>
        public static DateTimeOffset AsDateTimeOffset(this IRuntimeValue source)
        {
            // The offset comes from the DateTime Kind: Unspecified and Local get the local offset,
            // and Utc gets zero.
            return new DateTimeOffset(source.AsDateTime());
        }

        /// <summary>
        /// Converts a Runtime Value to a Guid
        /// </summary>
        public static Guid AsGuid(this IRuntimeValue value)
        {
            return new Guid(value.AsString());
        }

        public static TimeSpan AsTimeSpan(this IRuntimeValue source)
        {
            TimeSpan result;
            // TimeSpan.TryParse uses the current culture, so accepted formats depend on the host
            // settings.
            if (TimeSpan.TryParse(source.AsString(), out result))
            {
                return result;
            }

            // Microsoft SqlServer Module allows date to be passed for time. Since sqlDbType is SqlTime it is safe to do.
            DateTime dateTime;
            // The fallback accepts only this exact format, without fractional seconds or an
            // offset, and keeps only the time of day.
            if (DateTime.TryParseExact(source.AsString(), "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
            {
                return dateTime.TimeOfDay;
            }

            throw new FormatException("String was not recognized as a valid Time or DateTime");
        }

        /// <summary>
        /// Converts the value to CLR and Oracle types
        /// </summary>
        /// <param name="value">The current value</param>
        /// <param name="providerType">The target <see cref="OracleDbType"/></param>
        public static object GetValue(this IRuntimeValue value, OracleDbType providerType)
        {
            string stringValue = value.AsString();
            // An empty input, or the text NULL in any letter case, becomes a database NULL before
            // any type conversion; a real string "NULL" cannot be stored through this path.
            if (string.IsNullOrEmpty(stringValue) || stringValue.Equals("NULL", StringComparison.OrdinalIgnoreCase))
            {
                return DBNull.Value;
            }

            // Oracle-specific types are built here because the plain CLR mapping loses details
            // such as the time zone or the interval form.
            switch (providerType)
            {
                case OracleDbType.IntervalYM:
                    return ToOracleIntervalYearMonth(value);
                case OracleDbType.Date:
                    return value.AsDate();
                case OracleDbType.IntervalDS:
                    return ToOracleIntervalDaySecond(value);
                case OracleDbType.TimeStampTZ:
                    return ToOracleTimeStampWithTimeZone(value);
                case OracleDbType.TimeStampLTZ:
                    return ToOracleTimeStampWithLocalTimeZone(value);
                default:
                    {
                        Type targetClrType = providerType.ToClrType();
                        return value.As(targetClrType);
                    }

            }
        }

        /// <summary>
        /// Converts a ISCO value to an OracleIntervalDS
        /// </summary>
        private static OracleIntervalDS ToOracleIntervalDaySecond(IRuntimeValue value)
        {
            string stringValue = value.AsString();
            double result;
            // A plain number is passed to the double overload; a TimeSpan string comes next, and
            // any other text goes to the Oracle string constructor, which may throw.
            if (double.TryParse(stringValue, out result))
            {
                // Uses the current culture, so a decimal separator such as 1,5 parses differently
                // depending on the host.
                return new OracleIntervalDS(result);
            }

            TimeSpan timeSpan;
            if (TimeSpan.TryParse(stringValue, out timeSpan))
            {
                return new OracleIntervalDS(timeSpan);
            }

            return new OracleIntervalDS(stringValue);
        }

        /// <summary>
        /// Converts a ISCO value to an OracleIntervalYM
        /// </summary>
        private static OracleIntervalYM ToOracleIntervalYearMonth(IRuntimeValue value)
        {
            string stringValue = value.AsString();
            int result;
            // A whole number uses the int overload; any other text goes to the Oracle string
            // constructor.
            if (int.TryParse(stringValue, out result))
            {
                return new OracleIntervalYM(result);
            }

            return new OracleIntervalYM(stringValue);
        }

        /// <summary>
        /// Converts a ISCO value to an OracleTimeStampTZ
        /// </summary>
        private static OracleTimeStampTZ ToOracleTimeStampWithTimeZone(IRuntimeValue value)
        {
            var target = value.AsDateTimeOffset();
            // The offset is passed as signed time zone text, for example +02:00 or -05:00.
            return new OracleTimeStampTZ(target.DateTime, (target.Offset < TimeSpan.Zero ? "-" : "+") + target.Offset.ToString(@"hh\:mm", CultureInfo.InvariantCulture));
        }
        /// <summary>
        /// Converts a ISCO value to an OracleTimeStampLTZ
        /// </summary>
        private static OracleTimeStampLTZ ToOracleTimeStampWithLocalTimeZone(IRuntimeValue value)
        {
            return new OracleTimeStampLTZ(value.AsDateTime());
        }
    }
}
