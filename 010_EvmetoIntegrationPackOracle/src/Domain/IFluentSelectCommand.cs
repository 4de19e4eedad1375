/*
 * Select command built by chaining: each setter returns the same command, and Execute yields the
 * rows as a sequence of dictionaries.
 */
using Microsoft.SystemCenter.Orchestrator.Integration;
using System.Collections;
using System.Collections.Generic;

namespace Evmeto.IntegrationPack.Oracle.Domain
{
    public interface IFluentSelectCommand : IDatabaseCommand<IEnumerable<IDictionary>>
    {
        IFluentSelectCommand TopRows(int value);
        IFluentSelectCommand TopPercentRows(int value);
        IFluentSelectCommand Offset(int value);
        /// <summary>
        /// Called without an argument, this passes true.
        /// </summary>
        IFluentSelectCommand WithTies(bool value = true);
        IFluentSelectCommand AcendingOrderBy(string name);
        IFluentSelectCommand DescendingOrderBy(string name);
        IFluentSelectCommand WithFilters(IEnumerable<IFilterCriteria> filters);
        IFluentSelectCommand WithLogContext(string context);
    }
}
