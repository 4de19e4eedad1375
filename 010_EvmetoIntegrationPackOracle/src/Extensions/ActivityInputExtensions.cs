using System;
using Microsoft.SystemCenter.Orchestrator.Integration;
using Oracle.ManagedDataAccess.Client;

namespace Evmeto.IntegrationPack.Oracle.Extensions
{
    /// <summary>
    /// Defines methods to extend <see cref="IActivityInput"/> behaviour.
    /// </summary>
    public static class ActivityInputExtensions
    {
        /// <summary>
        /// Adds checkbox or datetime browser based on the data type.
        /// </summary>
        public static IActivityInput WithTypeBrowser(this IActivityInput input, OracleDbType type)
        {
            // These cases match the filter version of WithTypeBrowser, so inputs and filters for
            // one column show the same picker.
            switch (type)
            {
                case OracleDbType.Date:
                case OracleDbType.TimeStamp:
                case OracleDbType.TimeStampLTZ:
                case OracleDbType.TimeStampTZ:
                    return input.WithDateTimeBrowser();
                case OracleDbType.Boolean:
                    return input.WithBooleanBrowser();
            }

            return input;
        }

    }
}
