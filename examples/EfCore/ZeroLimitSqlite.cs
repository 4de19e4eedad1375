// Plugs OracleZeroLimitConverter into the parameter-based SQL processing of EF Core's SQLite
// provider, where the Oracle provider runs it in its own pipeline.
using System.Linq.Expressions;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;
using Microsoft.EntityFrameworkCore.Query.SqlExpressions;
using Microsoft.EntityFrameworkCore.Sqlite.Query.Internal;
using Oracle.EntityFrameworkCore.Query.Internal;

namespace EfCore.Example;

public class ZeroLimitSqliteParameterBasedSqlProcessor(
    RelationalParameterBasedSqlProcessorDependencies dependencies,
    RelationalParameterBasedSqlProcessorParameters parameters)
    : SqliteParameterBasedSqlProcessor(dependencies, parameters)
{
    public override Expression Process(Expression queryExpression, ParametersCacheDecorator parametersDecorator)
        => base.Process(
            new DefaultTypeMappingApplier(Dependencies.SqlExpressionFactory).Visit(
                new OracleZeroLimitConverter(Dependencies.SqlExpressionFactory).Process(queryExpression, parametersDecorator)),
            parametersDecorator);
}

// The converter's always-false filter is a constant with no type mapping, which the Oracle
// provider's SQL generator writes itself; SQLite's generator needs one, so it gets the default.
public class DefaultTypeMappingApplier(ISqlExpressionFactory sqlExpressionFactory) : ExpressionVisitor
{
    protected override Expression VisitExtension(Expression node)
        => node is SqlConstantExpression { TypeMapping: null } constant
            ? sqlExpressionFactory.ApplyDefaultTypeMapping(constant)
            : base.VisitExtension(node);
}

public class ZeroLimitSqliteParameterBasedSqlProcessorFactory(RelationalParameterBasedSqlProcessorDependencies dependencies)
    : IRelationalParameterBasedSqlProcessorFactory
{
    public RelationalParameterBasedSqlProcessor Create(RelationalParameterBasedSqlProcessorParameters parameters)
        => new ZeroLimitSqliteParameterBasedSqlProcessor(dependencies, parameters);
}

public class Product
{
    public int Id { get; set; }
    public string Name { get; set; } = "";
}

public class ShopContext(SqliteConnection connection) : DbContext
{
    public DbSet<Product> Products => Set<Product>();

    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        => optionsBuilder.UseSqlite(connection)
            .ReplaceService<IRelationalParameterBasedSqlProcessorFactory, ZeroLimitSqliteParameterBasedSqlProcessorFactory>();

    // An open in-memory database with three products.
    public static ShopContext CreateSeeded()
    {
        var connection = new SqliteConnection("Data Source=:memory:");
        connection.Open();
        var db = new ShopContext(connection);
        db.Database.EnsureCreated();
        db.Products.AddRange(new Product { Name = "Apple" }, new Product { Name = "Pear" }, new Product { Name = "Plum" });
        db.SaveChanges();
        return db;
    }
}
