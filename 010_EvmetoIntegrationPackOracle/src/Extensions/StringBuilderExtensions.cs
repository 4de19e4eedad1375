using System.Globalization;
using System.Text;

namespace Evmeto.IntegrationPack.Oracle.Extensions
{

    /// <summary>
    /// Defines methods to extend <see cref="StringBuilder"/> behaviour.
    /// </summary>
    public static class StringBuilderExtensions
    {
        /// <summary>
        /// Formats the string value into invariant culture
        /// </summary>
        public static StringBuilder AppendFormatInvariant(
            this StringBuilder source,
            string format,
            params object[] arguments)
        {
            // Invariant culture keeps numbers and dates in generated text, such as SQL, the same
            // whatever the host culture.
            return source.AppendFormat(CultureInfo.InvariantCulture, format, arguments);
        }
    }
}
