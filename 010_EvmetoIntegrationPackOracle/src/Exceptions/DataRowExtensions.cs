/*
 * Reads a DataRow column by name and casts it directly to T, so the stored value must already be a
 * T.
 */
using System.Data;

namespace Evmeto.IntegrationPack.Oracle.Exceptions
{
    public static class DataRowExtensions
    {
       public static T GetValue<T>(this DataRow dataRow, string column)
        {
            return (T) dataRow[column];
        }
    }
}
