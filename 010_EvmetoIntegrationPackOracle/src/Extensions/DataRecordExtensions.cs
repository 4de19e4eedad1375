using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Evmeto.IntegrationPack.Oracle.Extensions
{
    /// <summary>
    /// Defines methods to extend <see cref="IDataRecord"/> behaviour.
    /// </summary>
    public static class DataRecordExtensions
    {
        /// <summary>
        /// Converts an IDataRecord into a comma separated list.
        /// </summary>
        /// <returns> List of data returned by data source. </returns>
        public static string ToCsv(this IDataRecord dataRecord)
        {
            // One record becomes one line; fields are joined in ordinal order with no trailing
            // separator.
            return string.Join(",", dataRecord.GeStringValues().ToArray());
        }

        /// <summary>
        /// Converts column of IDataRecord values to string and returns an enumerable of string.
        /// </summary>
        /// <returns> Collection of values returned by data source. </returns>
        public static IEnumerable<String> GeStringValues(this IDataRecord dataRecord)
        {
            for (var i = 0; i < dataRecord.FieldCount; i++)
            {
                var valueObject = dataRecord.GetValue(i);
                // A database NULL arrives as DBNull, not null, and DBNull.ToString() returns an
                // empty string, so both give an empty field.
                if (valueObject == null)
                {
                    yield return string.Empty;
                }
                else
                {
                    var valueString = valueObject.ToString();
                    // Quotes are doubled before the enclosing check, so a value such as a"b
                    // becomes "a""b".
                    if (valueString.Contains("\""))
                    {
                        valueString = valueString.Replace("\"", "\"\"");
                    }

                    // A value that has only a comma, such as 1,5, is enclosed as "1,5"; line
                    // breaks alone do not cause enclosing.
                    if (valueString.Contains(",") || valueString.Contains("\""))
                    {
                        valueString = valueString.EncloseWith('"');
                    }

                    yield return valueString;
                }
            }
        }

    }
}
