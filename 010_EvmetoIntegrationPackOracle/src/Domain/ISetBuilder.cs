/*
 * Finishes a column assignment by supplying its value and returns the update command.
 */
namespace Evmeto.IntegrationPack.Oracle.Domain
{
    public interface ISetBuilder
    {
        IFluentSetCommand To(object value);
    }
}
