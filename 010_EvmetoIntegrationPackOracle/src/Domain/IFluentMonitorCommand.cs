/*
 * Polling command that takes values and filters and whose Execute returns records as a sequence of
 * dictionaries.
 */
using Microsoft.SystemCenter.Orchestrator.Integration;
using System.Collections;
using System.Collections.Generic;

namespace Evmeto.IntegrationPack.Oracle.Domain
{
    public interface IFluentMonitorCommand : IDatabaseCommand<IEnumerable<IDictionary>>
    {
        IFluentMonitorCommand WithFilters(IEnumerable<IFilterCriteria> filters);
        IFluentMonitorCommand WithValues(IInputCollection inputCollection);
    }
}
