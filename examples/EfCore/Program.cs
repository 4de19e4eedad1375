// Runs LINQ queries with Skip(n).Take(0) and Take(2) through EF Core SQLite with the Oracle
// zero-limit converter in its pipeline, and prints the SQL and the rows.
using System;
using System.Linq;
using EfCore.Example;
using Microsoft.EntityFrameworkCore;

using var db = ShopContext.CreateSeeded();
int skip = 1;
foreach (int take in new[] { 0, 2 })
{
    var query = db.Products.OrderBy(p => p.Id).Skip(skip).Take(take);
    Console.WriteLine($"Skip({skip}).Take({take}):");
    Console.WriteLine(query.ToQueryString());
    var rows = query.ToList();
    Console.WriteLine($"{rows.Count} rows" + string.Concat(rows.Select(p => $"\n  {p.Id} {p.Name}")));
    Console.WriteLine();
}
