using System.Linq;
using EfCore.Example;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace EntityFrameworkCore.Tests
{
    public class ZeroLimitConverterTests
    {
        [Fact]
        public void ZeroLimitWithOffsetBecomesAlwaysFalseFilter()
        {
            using var db = ShopContext.CreateSeeded();
            var query = db.Products.OrderBy(p => p.Id).Skip(1).Take(0);

            string sql = query.ToQueryString();

            Assert.Contains("WHERE 0", sql);
            Assert.DoesNotContain("LIMIT", sql);
            Assert.DoesNotContain("ORDER BY", sql);
            Assert.Empty(query.ToList());
        }

        [Fact]
        public void ZeroLimitParameterIsNotCachedForNonZeroValues()
        {
            using var db = ShopContext.CreateSeeded();
            int take = 0;
            var query = db.Products.OrderBy(p => p.Id).Skip(1).Take(take);
            Assert.Empty(query.ToList());

            take = 2;
            query = db.Products.OrderBy(p => p.Id).Skip(1).Take(take);

            Assert.Equal(new[] { "Pear", "Plum" }, query.Select(p => p.Name).ToList());
        }

        [Fact]
        public void ZeroLimitWithOffsetAndGroupByBecomesAlwaysFalseHaving()
        {
            using var db = ShopContext.CreateSeeded();
            var query = db.Products.GroupBy(p => p.Name).Select(g => g.Key).OrderBy(k => k).Skip(1).Take(0);

            Assert.Contains("HAVING 0", query.ToQueryString());
            Assert.Empty(query.ToList());
        }

        [Fact]
        public void LimitWithoutOffsetIsLeftAsIs()
        {
            using var db = ShopContext.CreateSeeded();

            string sql = db.Products.OrderBy(p => p.Id).Take(0).ToQueryString();

            Assert.Contains("LIMIT @p", sql);
            Assert.DoesNotContain("WHERE", sql);
        }

        [Fact]
        public void NonZeroLimitIsLeftAsIs()
        {
            using var db = ShopContext.CreateSeeded();
            var query = db.Products.OrderBy(p => p.Id).Skip(1).Take(2);

            Assert.Contains("LIMIT @p1 OFFSET @p", query.ToQueryString());
            Assert.Equal(new[] { "Pear", "Plum" }, query.Select(p => p.Name).ToList());
        }
    }
}
