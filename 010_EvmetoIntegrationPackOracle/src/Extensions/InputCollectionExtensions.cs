/*
 * Reads Orchestrator activity inputs by name and converts them to typed or Oracle-ready values.
 * Every accessor checks Contains before using the indexer. Try methods report absence through a
 * false return with a null, zero or false result, while the Get methods throw the exception built
 * by ExceptionFactory.InputNotFoundException. Parameter and column lookups funnel into
 * GetParameterValue(name, type), which hands conversion to RuntimeValueExtensions.GetValue and
 * rewraps format errors.
 */
using Evmeto.IntegrationPack.Oracle.Data;
using Evmeto.IntegrationPack.Oracle.Domain;
using Microsoft.SystemCenter.Orchestrator.Integration;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Linq;

namespace Evmeto.IntegrationPack.Oracle.Extensions
{
    /// <summary>
    /// Defines methods to extend <see cref="IInputCollection"/> behaviour.
    /// </summary>
    public static class InputCollectionExtensions
    {
        /// <summary>
        /// Get the value associated with the specified key.
        /// Removes the leading ampersand from the parameter name.
        /// </summary>
        public static object GetParameterValue(this IInputCollection inputs, ParameterInfo parameter)
        {
            // The input is looked up under the name returned by Strings.RemoveLeadingAmpersand,
            // not under parameter.Name itself, and is converted to parameter.ProviderType.
            string parameterName = Strings.RemoveLeadingAmpersand(parameter.Name);
            return inputs.GetParameterValue(parameterName, parameter.ProviderType);
        }

        /// <summary>
        /// Try to read the column value from an input collection
        /// </summary>
        /// <param name="inputs">The input collection</param>
        /// <param name="columnInfo">The ADO.NET column metadata</param>
        /// <param name="result">The converted <see cref="OracleDbType"/> value</param>
        public static bool TryGetColumnValue(this IInputCollection inputs, ColumnInfo columnInfo, out object result)
        {
            IRuntimeValue runtimeValue;
            // Unlike GetParameterValue, this method does not rewrap a FormatException from the
            // conversion; it reaches the caller as is. An empty or NULL input still returns true,
            // with DBNull.Value as the result.
            if (inputs.TryGetValue(columnInfo.ColumnName, out runtimeValue))
            {
                result = runtimeValue.GetValue(columnInfo.OracleDbType);
                return true;
            }

            result = null;
            return false;
        }

        /// <summary>
        /// Get the value associated with the specified key.
        /// </summary>
        public static object GetParameterValue(this IInputCollection inputs, ColumnInfo column)
        {
            return inputs.GetParameterValue(column.ColumnName, column.OracleDbType);
        }

        /// <summary>
        /// This and the typed Try and Get helpers below each check Contains before reading the
        /// indexer, so a missing name never reaches the indexer.
        /// </summary>
        public static bool TryGetValue(this IInputCollection inputs, string name, out IRuntimeValue result)
        {
            if (inputs.Contains(name))
            {
                result = inputs[name];
                return true;
            }

            result = null;
            return false;
        }

        public static bool TryGetString(this IInputCollection inputs, string name, out string result)
        {
            if (inputs.Contains(name))
            {
                result = inputs[name].AsString();
                return true;
            }

            result = null;
            return false;
        }

        public static string GetString(this IInputCollection inputs, string name)
        {
            if (inputs.Contains(name))
            {
                return inputs[name].AsString();
            }

            throw ExceptionFactory.InputNotFoundException(name);
        }

        public static bool TryGetInt(this IInputCollection inputs, string name, out int result)
        {
            if (inputs.Contains(name))
            {
                result = inputs[name].AsInt32();
                return true;
            }

            // A missing input and an input whose value converts to 0 both leave result at 0, so
            // only the return value tells them apart.
            result = 0;
            return false;
        }

        public static bool TryGetBool(this IInputCollection inputs, string name, out bool result)
        {
            if (inputs.Contains(name))
            {
                result = inputs[name].AsBoolean();
                return true;
            }

            result = false;
            return false;
        }

        public static int GetInt(this IInputCollection inputs, string name)
        {
            if (inputs.Contains(name))
            {
                return inputs[name].AsInt32();
            }

            throw ExceptionFactory.InputNotFoundException(name);
        }

        public static bool GetBool(this IInputCollection inputs, string name)
        {
            if (inputs.Contains(name))
            {
                return inputs[name].AsBoolean();
            }

            throw ExceptionFactory.InputNotFoundException(name);
        }

        /// <summary>
        /// An input that exists but whose string value is null or empty counts as not defined.
        /// </summary>
        public static bool IsDefined(this IInputCollection inputs, string name)
        {
            return inputs.Contains(name) && !string.IsNullOrEmpty(inputs[name].AsString());
        }

        /// <summary>
        /// Converts the value to CLR and Oracle types
        /// </summary>
        /// <param name="inputs">Input collection</param>
        /// <param name="name">The input value name</param>
        /// <param name="type">The target <see cref="OracleDbType"/></param>
        public static object GetParameterValue(this IInputCollection inputs, string name, OracleDbType type)
        {
            // A missing input throws before any conversion, so an absent name never yields
            // DBNull.Value. DBNull.Value comes back only for a present input whose text is empty
            // or NULL.
            if (inputs.Contains(name) == false)
            {
                throw ExceptionFactory.InputNotFoundException(name);
            }

            try
            {
                return inputs[name].GetValue(type);
            }
            catch (FormatException ex)
            {
                // Only a FormatException is turned into ExceptionFactory.InvalidInputException,
                // carrying the input name and the original message; any other exception from the
                // conversion propagates unchanged.
                throw ExceptionFactory.InvalidInputException(name, ex.Message);
            }
        }
    }
}
