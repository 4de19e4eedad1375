/*
 * Database entry point for the activities. The name and schema lookups feed the design-time
 * browsers, and RunProcedure executes a procedure directly. Each of the five remaining methods
 * starts a fluent command that the caller configures and finishes with Execute.
 */
using Evmeto.IntegrationPack.Oracle.Data;
using Microsoft.SystemCenter.Orchestrator.Integration;
using System.Collections.Generic;

namespace Evmeto.IntegrationPack.Oracle.Domain
{
    public interface IDatabaseGateway
    {
        IEnumerable<string> GetTableNames();
        IEnumerable<string> GetProcedureNames();
        SchemaTable GetSchemaTable(string name);
        ProcedureInfo GetProcedure(string name);
        ProcedureResult RunProcedure(string name, IInputCollection inputs);

        IEnumerable<string> GetViewNames();
        IEnumerable<string> GetViewAndTableNames();
          
        IFluentDeleteCommand DeleteFrom(string tableName);
        IFluentInsertCommand InsertInto(string tableName);
        IFluentSetCommand Update(string tableName);
        IFluentSelectCommand SelectFrom(string tableName);
        IFluentMonitorCommand MonitorAndUpdate(string tableName);
    }
}
