/*
 * Checks the exact SQL text that the select, update, insert and delete command builders return for
 * a fixed two-column table. Each test builds a SchemaTable, feeds inputs and filters through the
 * fluent calls, then compares BuildCommandText with a literal string. Identifiers come out
 * double-quoted, and the owner and table are split at the dot. Each value becomes a numbered bind
 * :P0, :P1 in the order the filters or inputs were added.
 */
using System;
using Evmeto.IntegrationPack.Oracle.Data;
using Evmeto.IntegrationPack.Oracle.Domain;
using Microsoft.SystemCenter.Orchestrator.Integration;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace Evmeto.Tests
{
    // The SQL the activities build from their inputs and filters, through the code's own builders.
    public class CommandTextTests
    {
        /// <summary>
        /// Shared by every command here. StandIn.Options only reads environment settings, falling
        /// back to defaults when they are unset.
        /// </summary>
        static readonly ConnectionFactory Factory = new ConnectionFactory(StandIn.Options());

        static SchemaTable Items()
        {
            var table = new SchemaTable("HR.ITEMS");
            // Ordinals 0 and 1 give the column order ID, NAME that appears in both the SELECT list
            // and the INSERT column list.
            table.Add(new ColumnInfo("ID") { Ordinal = 0, OracleDbType = OracleDbType.Int32, IsSearchable = true });
            table.Add(new ColumnInfo("NAME") { Ordinal = 1, OracleDbType = OracleDbType.Varchar2, IsSearchable = true, AllowNull = true });
            return table;
        }

        [Fact]
        public void Select_rows_builds_filters_order_and_paging()
        {
            var filters = new FilterCollection();
            // The value holds an underscore, which is a LIKE wildcard. The expected text adds
            // ESCAPE '\\' to the LIKE and binds the value as :P0 rather than writing it into the
            // text.
            filters.Add("NAME", Relation.Contains, "a_b");
            filters.Add("ID", Relation.GreaterThan, "3");
            var command = new FluentSelectCommand(Items(), Factory, NullLogger.Instance);
            // Offset 5 and TopRows 10 become OFFSET 5 ROWS FETCH NEXT 10 ROWS ONLY, and
            // WithTies(false) gives ONLY rather than WITH TIES.
            command.WithFilters(filters).DescendingOrderBy("ID").Offset(5).TopRows(10).WithTies(false);

            Assert.Equal("SELECT \"ID\", \"NAME\" FROM \"HR\".\"ITEMS\" WHERE \"NAME\" LIKE :P0 ESCAPE '\\' AND \"ID\" > :P1"
                + " ORDER BY \"ID\" DESC OFFSET 5 ROWS FETCH NEXT 10 ROWS ONLY", command.BuildCommandText());
        }

        [Fact]
        public void Select_rows_skips_the_offset_also_without_a_row_limit()
        {
            var command = new FluentSelectCommand(Items(), Factory, NullLogger.Instance);
            // Only an order and an offset are given, so the expected text ends at OFFSET 5 ROWS
            // with no FETCH NEXT clause. With no filters there is no WHERE either.
            command.AcendingOrderBy("ID").Offset(5);

            Assert.Equal("SELECT \"ID\", \"NAME\" FROM \"HR\".\"ITEMS\" ORDER BY \"ID\" ASC OFFSET 5 ROWS", command.BuildCommandText());
        }

        [Fact]
        public void Update_rows_sets_the_given_columns_only_and_matches_null_with_is_null()
        {
            var inputs = new InputCollection();
            inputs.Add("NAME", "new");
            // This input names no column of the table, and the expected SET list holds NAME alone.
            inputs.Add("Table/View Name", "HR.ITEMS");
            var filters = new FilterCollection();
            // The literal text NULL with EqualTo is expected as IS NULL with no bind, so the SET
            // value is the only parameter, :P0.
            filters.Add("NAME", Relation.EqualTo, "NULL");
            var command = new FluentSetCommand(Items(), Factory, NullLogger.Instance);
            command.WithValues(inputs).WithFilters(filters);

            Assert.Equal("UPDATE \"HR\".\"ITEMS\" SET \"NAME\" = :P0 WHERE \"NAME\" IS NULL", command.BuildCommandText());
        }

        [Fact]
        public void Update_rows_without_values_is_refused()
        {
            var command = new FluentSetCommand(Items(), Factory, NullLogger.Instance);
            // WithValues runs outside Assert.Throws, so an empty collection is accepted there; the
            // ArgumentException must come only when the text is built.
            command.WithValues(new InputCollection());

            Assert.Throws<ArgumentException>(() => command.BuildCommandText());
        }

        [Fact]
        public void Insert_rows_binds_one_value_per_column()
        {
            var inputs = new InputCollection();
            inputs.Add("ID", "7");
            inputs.Add("NAME", "seven");
            var command = new FluentInsertCommand(Items(), Factory, NullLogger.Instance);
            // Binds are numbered in input order, one per column: ID goes to :P0 and NAME to :P1.
            command.WithValues(inputs);

            Assert.Equal("INSERT INTO \"HR\".\"ITEMS\" (\"ID\", \"NAME\") VALUES (:P0, :P1)", command.BuildCommandText());
        }

        [Fact]
        public void Delete_rows_truncates_without_filters_and_deletes_with_them()
        {
            var all = new FluentDeleteCommand(Items(), Factory, NullLogger.Instance);
            // An empty filter collection makes the builder emit TRUNCATE TABLE instead of an
            // unfiltered DELETE.
            all.WithFilters(new FilterCollection());
            var filters = new FilterCollection();
            // StartsWith gives a LIKE with no ESCAPE clause, unlike Contains in the first test.
            filters.Add("NAME", Relation.StartsWith, "ab");
            var some = new FluentDeleteCommand(Items(), Factory, NullLogger.Instance);
            some.WithFilters(filters);

            Assert.Equal("TRUNCATE TABLE \"HR\".\"ITEMS\"", all.BuildCommandText());
            Assert.Equal("DELETE FROM \"HR\".\"ITEMS\" WHERE \"NAME\" LIKE :P0", some.BuildCommandText());
        }
    }
}
