/*
 * Insert command configured from an input collection; Execute returns an object.
 */
using Microsoft.SystemCenter.Orchestrator.Integration;

namespace Evmeto.IntegrationPack.Oracle.Domain
{
    public interface IFluentInsertCommand : IDatabaseCommand<object>
    {
        IFluentInsertCommand WithValues(IInputCollection inputCollection);
    }
}
