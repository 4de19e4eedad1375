/*
 * Exception derived from ApplicationException, created with a message and optionally with the
 * inner exception that caused it.
 */
using System;

namespace Evmeto.IntegrationPack.Oracle.Exceptions
{
    public class ColumnNotFoundException : ApplicationException
    {
        public ColumnNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public ColumnNotFoundException(string message)
            : base(message)
        {
        }
    }
}
