/*
 * Supplies a column's value and returns the insert command so the chain continues.
 */
namespace Evmeto.IntegrationPack.Oracle.Domain
{
    public interface IValuesBuilder
    {
        IFluentInsertCommand To(object value);
    }
}
