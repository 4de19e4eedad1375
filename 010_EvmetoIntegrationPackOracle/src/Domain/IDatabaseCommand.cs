/*
 * Final step of each fluent chain. The out modifier lets result types vary covariantly.
 */
namespace Evmeto.IntegrationPack.Oracle.Domain
{
    public interface IDatabaseCommand<out TResult>
    {
        TResult Execute();
    }
}
