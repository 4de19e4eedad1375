/*
 * Rewrites a SQL select that has both an offset and a row limit evaluating to zero into a select
 * that returns no rows. Process stores the parameter source before visiting, because IsZero reads
 * parameter values from it during the walk.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore.Query;
using Microsoft.EntityFrameworkCore.Query.SqlExpressions;

namespace Oracle.EntityFrameworkCore.Query.Internal;

public class OracleZeroLimitConverter : ExpressionVisitor
{
    private readonly ISqlExpressionFactory _sqlExpressionFactory;

    /// <summary>
    /// Replaced on each Process call, and must be non-null whenever a limit is a parameter, since
    /// IsZero dereferences it.
    /// </summary>
    private ParametersCacheDecorator? _parametersDecorator;

    public OracleZeroLimitConverter(ISqlExpressionFactory sqlExpressionFactory)
    {
        _sqlExpressionFactory = sqlExpressionFactory;
        _parametersDecorator = null;
    }

    public virtual Expression Process(Expression queryExpression, ParametersCacheDecorator? parametersDecorator)
    {
        _parametersDecorator = parametersDecorator;

        return Visit(queryExpression);
    }

    protected override Expression VisitExtension(Expression extensionExpression)
    {
        if (extensionExpression is SelectExpression selectExpression
            && selectExpression is { Offset: not null, Limit: not null }
            && IsZero(selectExpression.Limit))
        {
            // A matching select is returned without visiting its children. Orderings, offset and
            // limit are dropped because the false condition already yields zero rows.
            return selectExpression.Update(
                selectExpression.Tables,
                // Oracle does not allow Boolean constants (expressed as 1=1 or 1=0) in empty HAVING clause, but does allow in WHERE.
                selectExpression.GroupBy.Count > 0
                    ? selectExpression.Predicate
                    : _sqlExpressionFactory.Constant(false),
                selectExpression.GroupBy,
                // Oracle does not allow Boolean constants (expressed as 1=1 or 1=0) in empty HAVING clause, but does allow in WHERE.
                selectExpression.GroupBy.Count > 0 ? _sqlExpressionFactory.Constant(false) : null,
                selectExpression.Projection,
                Array.Empty<OrderingExpression>(),
                null,
                null);
        }

        return base.VisitExtension(extensionExpression);
    }

    /// <summary>
    /// Example: a constant limit 5 gives false, and a parameter holding int 0 gives true. A value
    /// of another numeric type, such as long 0, gives false.
    /// </summary>
    private bool IsZero(SqlExpression? sqlExpression)
        => sqlExpression is SqlConstantExpression { Value: int intValue } && intValue == 0
            || sqlExpression is SqlParameterExpression sqlParameterExpression
            && ((Dictionary<string, object?>)_parametersDecorator!.GetAndDisableCaching())[sqlParameterExpression.Name] is int paramValue
            && paramValue == 0;
}
