/*
 * Update command configured with new values, filters and a log context string. Its Execute returns
 * an int, which UpdateRows publishes as Record Count.
 */
using Microsoft.SystemCenter.Orchestrator.Integration;
using System.Collections.Generic;

namespace Evmeto.IntegrationPack.Oracle.Domain
{
    public interface IFluentSetCommand : IDatabaseCommand<int>
    {
        IFluentSetCommand WithFilters(IEnumerable<IFilterCriteria> filters);
        IFluentSetCommand WithValues(IInputCollection inputCollection);
        IFluentSetCommand WithLogContext(string context);
    }
}
