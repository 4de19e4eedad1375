using System;

namespace OracleInternal.Json.Common
{
    /// <summary>
    /// Unchecked error raised by the JSON reader and generator, made through an IExceptionFactory.
    /// </summary>
    internal class RuntimeException : Exception
    {
        internal RuntimeException(string message) : base(message)
        {
        }
    }
}
