/*
 * Second half of a where-clause chain. After IWhereClauseBuilder.And names a column, one of these
 * comparisons supplies the value and returns the where-clause builder, so the chain alternates
 * column and comparison.
 */
namespace Evmeto.IntegrationPack.Oracle.Domain
{
    public interface IConditionBuilder
    {
        IWhereClauseBuilder EqualTo(object value);
        IWhereClauseBuilder NotEqualTo(object value);
        IWhereClauseBuilder LessThan(object value);
        IWhereClauseBuilder LessThanOrEqualTo(object value);
        IWhereClauseBuilder GreaterThan(object value);
        IWhereClauseBuilder GreaterThanOrEqualTo(object value);
        IWhereClauseBuilder Like(object value);
        IWhereClauseBuilder NotLike(object value);
        IWhereClauseBuilder ContainsLike(object value);
        IWhereClauseBuilder DoesNotContain(object value);
        IWhereClauseBuilder StartsWith(object value);
        IWhereClauseBuilder EndssWith(object value);

    }
}
