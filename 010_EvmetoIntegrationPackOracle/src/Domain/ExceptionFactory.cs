/*
 * Builds the ActivityInputException messages used when an input is missing or invalid, or when a
 * procedure has unsupported parameters. Messages are formatted with the invariant culture.
 */
using Evmeto.IntegrationPack.Oracle.Exceptions;
using System;

namespace Evmeto.IntegrationPack.Oracle.Domain
{
    public static class ExceptionFactory
    {
        public static Exception MissingRequiredPropertyException(string name)
        {
            return new ActivityInputException(Strings.FormatInvariant("You must provide a value for the {0} property.", name));
        }

        public static Exception InputNotFoundException(string name)
        {
            return new ActivityInputException(Strings.FormatInvariant("The required input '{0}' was not found.", name));
        }

        /// <summary>
        /// For example, the name 'Port' and the reason 'not a number' give "Failed to set input
        /// 'Port'. Reason: not a number".
        /// </summary>
        public static Exception InvalidInputException(string name, string reason)
        {
            return new ActivityInputException(Strings.FormatInvariant("Failed to set input '{0}'. Reason: {1}", name, reason));
        }

        public static Exception ProcedureNotSupportedException(string name)
        {
            return new ActivityInputException(Strings.FormatInvariant("The stored procedure '" + name + "' contains parameters that are not supported."));
        }
    }
}
