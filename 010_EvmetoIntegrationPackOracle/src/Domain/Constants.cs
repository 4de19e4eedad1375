/*
 * Shared date and date-time format strings. DateFormats lists the date-only form before the
 * date-time form.
 */
namespace Evmeto.IntegrationPack.Oracle.Domain
{
    public class Constants
    {
        public const string DateTimeFormat = "yyyy-MM-ddTHH:mm:ss";
        public const string DateFormat = "yyyy-MM-dd";
        public static string[] DateFormats = new[] { DateFormat, DateTimeFormat };
    }
}
