using Evmeto.IntegrationPack.Oracle.Data;
using System.Collections.Generic;
using System.Linq;

namespace Evmeto.IntegrationPack.Oracle.Extensions
{
    /// <summary>
    /// Defines extension methods for working with collections of <see cref="ColumnInfo"/> objects.
    /// </summary>
    public static class ColumnInfoExtensions
    {
        /// <summary>
        /// Gets a collection of columns supporting updates from a group of columns.
        /// </summary>
        /// <param name = "columns" > Columns metadata returned by dialect. </param>
        public static IEnumerable<ColumnInfo> CanBeModified(this IEnumerable<ColumnInfo> columns)
        {
            // Deferred LINQ query: the filter runs each time the result is enumerated, not when
            // this method is called.
            return columns.Where(x => x.ReadOnly == false);
        }

        /// <summary>
        /// Gets a collection of columns that do not allow null values from a group of columns.
        /// </summary>
        /// <param name = "columns" > Columns metadata returned by dialect. </param>
        public static IEnumerable<ColumnInfo> DoesNotAllowNull(this IEnumerable<ColumnInfo> columns)
        {
            // Together with AllowNull, this splits a column set into two disjoint groups.
            return columns.Where(column => column.AllowNull == false);
        }

        /// <summary>
        /// Gets a collection of columns that allow null values from a group of columns.
        /// </summary>
        /// <param name = "columns" > Columns metadata returned by dialect. </param>
        public static IEnumerable<ColumnInfo> AllowNull(
            this IEnumerable<ColumnInfo> columns)
        {
            return columns.Where(column => column.AllowNull);
        }

        /// <summary>
        /// Returns a collection of strings representing the column names.
        /// </summary>
        /// <param name = "columns" > Columns metadata returned by dialect. </param>
        public static IEnumerable<string> SelectNames(this IEnumerable<ColumnInfo> columns)
        {
            // Names come out in the same order as the input columns, so they line up with any list
            // built from the same sequence.
            return columns.Select(x => x.ColumnName);
        }
    }
}
