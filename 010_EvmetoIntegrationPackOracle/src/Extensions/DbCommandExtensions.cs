using System.Data;
using System.Data.Common;
using Evmeto.IntegrationPack.Oracle.Data;
using Evmeto.IntegrationPack.Oracle.Domain;
using Oracle.ManagedDataAccess.Client;

namespace Evmeto.IntegrationPack.Oracle.Extensions
{
    /// <summary>
    /// Defines methods to extend <see cref="OracleCommand"/> behaviour.
    /// </summary>
    public static class DbCommandExtensions
    {
        /// <summary>
        /// Extension helper to add an input parameter made up of a parameter index value.
        /// </summary>
        /// <param name = "index" > The index of the loop.</param>
        /// <param name = "command"> The pointer to the calling thing.</param>
        public static DbParameter AddInputParameter(this OracleCommand command, int index)
        {
            // The name comes from Strings.GetParameterName, so placeholders in the command text
            // must use the same naming.
            return command.AddInputParameter(Strings.GetParameterName(index));
        }

        /// <summary>
        /// Extension helper to add an input parameter made up of parameter metadata.
        /// </summary>
        /// <param name = "command" > The pointer to the calling thing.</param>
        /// <param name = "info" > The parameter metadata to use to add the parameter.</param>
        public static DbParameter AddInputParameter(this OracleCommand command, ParameterInfo info)
        {
            // Uses info.Name as given, without removing a leading ampersand the way input lookup
            // does.
            return command.AddInputParameter(info.Name);
        }

        /// <summary>
        /// Extension helper to add an input parameter with a specified name.
        /// </summary>
        /// <param name = "name" > The parameter name.</param>
        /// <param name = "command"> The pointer to the calling thing.</param>
        public static DbParameter AddInputParameter(this OracleCommand command, string name)
        {
            // No type or value is set, so the caller must set Value before the command runs; the
            // provider infers the type from it.
            var parameter = command.CreateParameter();
            parameter.Direction = ParameterDirection.Input;
            parameter.ParameterName = name;
            command.Parameters.Add(parameter);

            return parameter;
        }

        /// <summary>
        /// Extension helper to add an input parameter with a specified name.
        /// </summary>
        /// <param name = "name" > The parameter name.</param>
        /// <param name = "command"> The pointer to the calling thing.</param>
        public static DbParameter AddInputParameter(
            this OracleCommand command,
            string name,
            object value)
        {
            var parameter = command.CreateParameter();
            parameter.Direction = ParameterDirection.Input;
            parameter.ParameterName = name;
            // A null value should be passed as DBNull.Value; GetValue already returns DBNull for
            // empty or "NULL" input.
            parameter.Value = value;
            command.Parameters.Add(parameter);

            return parameter;
        }

        /// <summary>
        /// Extension helper to add an output implied parameter based on <see cref="OracleDbType" />.
        /// </summary>
        /// <param name = "command" > The pointer to the calling thing.</param>
        /// <param name = "info" > The parameter metadata to use to add the parameter.</param>
        public static DbParameter AddOutputParameter(this OracleCommand command, ParameterInfo info)
        {
            var parameter = command.CreateParameter();
            parameter.ParameterName = info.Name;
            // Output parameters need an explicit OracleDbType because there is no value to infer
            // it from; string-like types may also need a Size.
            parameter.OracleDbType = info.ProviderType;
            parameter.Direction = ParameterDirection.Output;
            command.Parameters.Add(parameter);

            return parameter;
        }

        /// <summary>
        /// Adds a DbParameter that will be used to populate the ReturnValue from the tsql.
        /// </summary>
        /// <param name = "command"> The pointer to the calling thing.</param>
        public static DbParameter AddReturnParameter(this DbCommand command)
        {
            var parameter = command.CreateParameter();
            // The name has a space, so it cannot be bound by name in command text; it only serves
            // as a key to read the result back.
            parameter.ParameterName = "Return Value";
            parameter.DbType = DbType.Int32;
            // Four bytes matches DbType.Int32.
            parameter.Size = 4;
            parameter.Direction = ParameterDirection.ReturnValue;
            command.Parameters.Add(parameter);

            return parameter;
        }
    }
}
