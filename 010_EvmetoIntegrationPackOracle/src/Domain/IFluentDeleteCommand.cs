/*
 * Delete command whose Execute returns an int, and WithFilters returns the same command so calls
 * can be chained.
 */
using Microsoft.SystemCenter.Orchestrator.Integration;
using System.Collections.Generic;

namespace Evmeto.IntegrationPack.Oracle.Domain
{
    public interface IFluentDeleteCommand : IDatabaseCommand<int>
    {
        IFluentDeleteCommand WithFilters(IEnumerable<IFilterCriteria> filters);
    }
}
