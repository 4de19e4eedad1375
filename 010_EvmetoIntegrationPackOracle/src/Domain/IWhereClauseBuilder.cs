/*
 * Exposes the where-clause text built so far, and And starts the next condition.
 */
namespace Evmeto.IntegrationPack.Oracle.Domain
{
    public interface IWhereClauseBuilder
    {
        string CommandText { get; }
        IConditionBuilder And(string name);

    }
}
