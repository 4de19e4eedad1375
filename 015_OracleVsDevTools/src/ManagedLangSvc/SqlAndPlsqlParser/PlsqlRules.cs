/*
 * Builds the grammar rule set used by the SQL and PL/SQL parser. Each rule is a RuleTuple that
 * pairs a left-hand nonterminal with a list of right-hand tokens, and quoted tokens are terminals.
 * getRules loads a ready-made set from a resource. The other path starts in extractRules:
 * readBNFfile reads the grammar text, strips comments and brace blocks with removeNestedBlock, and
 * rewrites operator token names. parseBNFtext then splits the text into tuples, and extractRules
 * adds number rules, deletes and replaces many productions, and finally hands the set to
 * RuleTransforms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
    public class PlsqlRules
    {

        /// <summary>
        /// Casts the deserialized resource object to a rule set, so an object of any other type
        /// makes the cast throw an InvalidCastException.
        /// </summary>
        public static StreamableSet<RuleTuple> getRules()
        {
            return (StreamableSet<RuleTuple>)ReadResourceFiles.ReadResource(FileResouces.SerializedPlsqlBNF);
        }
        public static URL getResource(string str)
        {
            return new URL(str);
        }

        /// <summary>
        /// Parses yacc-style text such as "a : B_ c | ;" into the tuples (a, ['B', c]) and (a, []).
        /// A ':' ends the left side, each '|' closes one alternative, and ';' closes the last one.
        /// </summary>
        public static StreamableSet<RuleTuple> parseBNFtext(String input)
        {
            StreamableSet<RuleTuple> ret = new StreamableSet<RuleTuple>();
            // Quoted colon, semicolon and bar terminals are swapped for placeholder words first,
            // so the padding below does not split them into rule separators. They are restored
            // when they reach a right-hand side.
            input = input.Replace("':'", "MYCOL");
            input = input.Replace("';'", "MYSEMICOL");
            input = input.Replace("'|'", "MYVERTBAR");
            // Padding the separators with spaces lets the tokenizer, which splits only on
            // whitespace, return them as separate tokens even when written as "a:b".
            input = input.Replace(":", " : ");
            input = input.Replace(";", " ; ");
            input = input.Replace("|", " | ");
            StringTokenizer st = new StringTokenizer(input, "\n\r ", false);
            String lhs = null;
            List<String> rhs = new List<String>();
            String prev = null;
            while (st.hasMoreTokens())
            {
                String cur = st.nextToken();
                // The nonterminal is the token just before the colon, taken from prev. A fresh
                // list is started so earlier tuples keep their own right-hand sides.
                if (":".Equals(cur))
                {
                    lhs = prev;
                    rhs = new List<String>();
                }
                else if (";".Equals(cur))
                {
                    // lhs is cleared, so the tokens that follow are ignored until the next colon
                    // starts a rule.
                    ret.Add(new RuleTuple(lhs, rhs));
                    lhs = null;
                }
                else if ("|".Equals(cur))
                {
                    // The list handed to the tuple is replaced, not cleared, so each alternative
                    // keeps its own tokens. A bar directly before ';' yields an empty alternative.
                    ret.Add(new RuleTuple(lhs, rhs));
                    rhs = new List<String>();
                }
                else if (lhs != null)
                {
                    if ("MYCOL".Equals(cur))
                    {
                        rhs.Add("':'");
                    }
                    else if ("MYSEMICOL".Equals(cur))
                    {
                        rhs.Add("';'");
                    }
                    else if ("MYVERTBAR".Equals(cur))
                    {
                        rhs.Add("'|'");
                    }
                    else if (cur[0] != '.' && cur[0] != '_' && cur[cur.Length - 1] == '_' && cur.ToUpper().Equals(cur))
                    {
                        // An all-uppercase token ending in an underscore, not starting with '.' or
                        // '_', is a keyword terminal. For example SELECT_ becomes 'SELECT'.
                        // Lowercase and dotted names pass through unchanged as nonterminals.
                        rhs.Add("'" + cur.Substring(0, cur.Length - 1).ToUpper() + "'");
                    }
                    else
                    {
                        rhs.Add(cur);
                    }
                }
                // prev is updated for every token, including separators and tokens outside any
                // rule, so only the token directly before ':' becomes the left side.
                prev = cur;
            }
            return ret;
        }

        /// <summary>
        /// The order matters here. The text is parsed first, then hand-written edits are applied,
        /// then the whole set goes through empty-production elimination and substitution. All the
        /// empty alternatives added below are therefore present when eliminateEmptyProductions
        /// runs.
        /// </summary>
        private static StreamableSet<RuleTuple> extractRules()
        {
            StreamableSet<RuleTuple> ret = parseBNFtext(readBNFfile());
            numberRules(ret);
            // Whole nonterminals are dropped here, and the remove calls below delete single
            // alternatives. Each remove gets a newly built tuple, so the left side and every
            // right-hand token, quotes included, must be spelled exactly as parseBNFtext produced
            // them.
            RuleTransforms.removeRule("dml_start", ret);
            RuleTransforms.removeRule("ddl_start", ret);

            ret.remove(new RuleTuple("bulk_executable_stmt", new String[]{
			"static_dml_stmt"}));
            ret.remove(new RuleTuple("unlabeled_nonblock_stmt", new String[]{
			"static_dml_stmt", "';'"}));
            ret.remove(new RuleTuple("static_dml_stmt", new String[]{
			"dml_start", "'SQL_STMT'"}));
            ret.remove(new RuleTuple("static_dml_stmt", new String[]{
			"'MERGE'", "'SQL_STMT'"}));
            ret.remove(new RuleTuple("unlabeled_nonblock_stmt", new String[]{
			"static_ddl_stmt", "';'"}));
            ret.remove(new RuleTuple("static_ddl_stmt", new String[]{
			"ddl_start", "'SQL_STMT'"}));
            ret.remove(new RuleTuple("loop_prm_spec", new String[]{
			"'SQL_STMT'"}));
            ret.remove(new RuleTuple("curs_body", new String[]{
			"'SQL_STMT'"}));
            ret.remove(new RuleTuple("cursor_open_statement", new String[]{
			"'SELECT'", "'SQL_STMT'"}));
            ret.remove(new RuleTuple("cursor_open_statement", new String[]{
			"'WITH'", "'SQL_STMT'"}));

            // reserved_id is first cut out of the two productions that referenced it, and then its
            // own rules are removed, along with those of identifier.
            ret.remove(new RuleTuple("id_or_reserved", new String[]{
			"reserved_id"}));
            ret.remove(new RuleTuple("selector", new String[]{
			"reserved_id"}));
            RuleTransforms.removeRule("reserved_id", ret);
            RuleTransforms.removeRule("identifier", ret);

            // These removals take '&', 'CAT', 'MOD', 'REM' and 'REMAINDER' out of the binary
            // operator alternatives.
            ret.remove(new RuleTuple("binary_add_op", new String[]{
			"'&'"}));
            ret.remove(new RuleTuple("binary_add_op", new String[]{
			"'CAT'"}));
            ret.remove(new RuleTuple("mult_op", new String[]{"'MOD'"}));
            ret.remove(new RuleTuple("mult_op", new String[]{
			"'REM'"}));
            ret.remove(new RuleTuple("mult_op", new String[]{
			"'REMAINDER'"}));
            ret
                .remove(new RuleTuple(".TYPE.",
                                      new String[]{"'TYPE'"}));
            // bind_var is a colon terminal followed by a name or digits. ':' is written quoted,
            // the same form parseBNFtext restores from its placeholder.
            ret
                .Add(new RuleTuple("bind_var", new String[]{
				"':'", "identifier"}));
            ret
                .Add(new RuleTuple("bind_var", new String[]{
				"':'", "digits"}));
            // edit_compilation accepts a compilation unit preceded by CREATE or by CREATE OR
            // REPLACE.
            ret
                .Add(new RuleTuple("edit_compilation", new String[]{
				"'CREATE'", "compilation_unit"}));
            ret
                .Add(new RuleTuple("edit_compilation", new String[]{
				"'CREATE'", "'OR'", "'REPLACE'", "compilation_unit"}));

            ret
                .Add(new RuleTuple("exec", new String[]{"'EXEC'",
				"stmt"}));
            ret.Add(new RuleTuple("exec", new String[]{
			"'EXECUTE'", "stmt"}));

            // The parenthesised form makes a join source nestable. With the left-recursive join
            // productions below, "a LEFT OUTER JOIN b ON x" parses as source, join_type3, source,
            // on_condition.
            ret
                .Add(new RuleTuple("from_table_reference_or_subquery",
                                   new String[]{"'('",
				"from_table_reference_or_subquery", "')'"}));
            ret.Add(new RuleTuple("join_type", new String[]{
			"'OUTER'"}));
            ret.Add(new RuleTuple("join_type", new String[]{
			"'FULL'"}));
            ret.Add(new RuleTuple("join_type", new String[]{
			"'CROSS'"}));
            ret.Add(new RuleTuple("join_type", new String[]{
			"'NATURAL'"}));
            ret.Add(new RuleTuple("join_type", new String[]{
			"'LEFT'"}));
            ret
                .Add(new RuleTuple("join_type", new String[]{"'RIGHT'"}));
            ret
                .Add(new RuleTuple("join_type", new String[]{"'INNER'"}));
            ret.Add(new RuleTuple("join_type", new String[]{
			"'JOIN'"}));

            // join_type3 accepts one to three join words in any order. For example LEFT OUTER JOIN
            // is three join_type tokens, and CROSS JOIN is two.
            ret.Add(new RuleTuple("join_type3",
                                  new String[]{"join_type"}));
            ret.Add(new RuleTuple("join_type3", new String[]{
			"join_type", "join_type"}));
            ret.Add(new RuleTuple("join_type3", new String[]{
			"join_type", "join_type", "join_type"}));

            ret.Add(new RuleTuple("on_condition", new String[]{
			"'ON'", "expr"}));
            ret.Add(new RuleTuple("on_condition", new String[]{
			"'USING'", "insupd_column_list"}));

            // on_condition is optional here because the next production repeats this one without
            // it.
            ret
                .Add(new RuleTuple("from_table_reference_or_subquery",
                                   new String[]{
				"from_table_reference_or_subquery", "join_type3",
				"from_table_reference_or_subquery", "on_condition"}));

            ret
                .Add(new RuleTuple("from_table_reference_or_subquery",
                                   new String[]{
				"from_table_reference_or_subquery", "join_type3",
				"from_table_reference_or_subquery"}));

            ret.Add(new RuleTuple("factor", new String[]{
			"table_subquery"}));
            ret.Add(new RuleTuple("cmpon_asc", new String[]{
			"query_expression"}));
            ret
                .Add(new RuleTuple("sel_expr", new String[]{
				"'CONNECT_BY_ROOT'", "expr"}));

            ret.Add(new RuleTuple("comparison_predicate",
                                  new String[]{"table_subquery",
				"relal_op", "sim_expr"}));

            // factors is a comma-separated list of "name AS (subquery)" items, which the WITH
            // statement below places before a select_statement.
            ret
                .Add(new RuleTuple("factors", new String[]{
				"procedure_call", "'AS'", "table_subquery"}));
            ret.Add(new RuleTuple("factors", new String[]{
			"factors", "','", "factors"}));

            ret.Add(new RuleTuple("sql_stmt", new String[]{
			"'WITH'", "factors", "select_statement"}));

            // no_joke_order_by_clause, defined just below, holds the ORDER SIBLINGS BY form that
            // may follow an ordered_subquery.
            ret.Add(new RuleTuple("select_statement", new String[]{
			"ordered_subquery", "no_joke_order_by_clause"}));
            ret
                .Add(new RuleTuple("select_statement",
                                   new String[]{"query_expression"}));

            ret
                .Add(new RuleTuple("no_joke_order_by_clause",
                                   new String[]{"'ORDER'", "'SIBLINGS'",
				"'BY'", "...sort_specification.."}));

            // The parsed connect_by_clause is replaced. The new one accepts CONNECT BY alone or
            // together with START WITH in either order, with NOCYCLE placed before or after the
            // condition.
            RuleTransforms.removeRule("connect_by_clause", ret);
            ret.Add(new RuleTuple("connect_by_subclause", new String[]{
			"'CONNECT'", "'BY'", "expr"}));
            ret.Add(new RuleTuple("connect_by_subclause", new String[]{
			"'CONNECT'", "'BY'", "'NOCYCLE'", "expr"}));
            ret.Add(new RuleTuple("connect_by_subclause", new String[]{
			"'CONNECT'", "'BY'", "expr", "'NOCYCLE'"}));
            ret.Add(new RuleTuple("start_with_subclause", new String[]{
			"'START'", "'WITH'", "expr"}));

            ret.Add(new RuleTuple("connect_by_clause", new String[]{
			"connect_by_subclause", "start_with_subclause"}));
            ret.Add(new RuleTuple("connect_by_clause", new String[]{
			"start_with_subclause", "connect_by_subclause"}));
            ret.Add(new RuleTuple("connect_by_clause",
                                  new String[]{"connect_by_subclause"}));

            // The parsed insert_statement is replaced by single-row inserts (values or query) and
            // multi-table inserts. Each multi-table branch is a repeated list of INTO clauses,
            // each optionally followed by its values, and ends in a query_expression.
            RuleTransforms.removeRule("insert_statement", ret);
            ret.Add(new RuleTuple("insert_into_clause", new String[]{
			"'INTO'", "table_reference_or_subquery",
			"insupd_column_list"}));
            ret.Add(new RuleTuple("insert_into_clause", new String[]{
			"'INTO'", "table_reference_or_subquery"}));

            ret.Add(new RuleTuple("insert_into_values_clause",
                                  new String[]{"insert_into_clause"}));
            ret.Add(new RuleTuple("insert_into_values_clause",
                                  new String[]{"insert_into_clause",
				"insert_stmt_values_seq"}));
            ret.Add(new RuleTuple("insert_into_values*",
                                  new String[]{"insert_into_values_clause"}));
            ret.Add(new RuleTuple("insert_into_values*", new String[]{
			"insert_into_values_clause", "insert_into_values*"}));

            // The empty alternative makes ALL or FIRST optional in conditional_insert_clause.
            ret
                .Add(new RuleTuple(".all_first.", new String[]{"'ALL'"}));
            ret.Add(new RuleTuple(".all_first.",
                                  new String[]{"'FIRST'"}));
            ret.Add(new RuleTuple(".all_first.", new String[]{}));

            ret.Add(new RuleTuple("when_condition_clause", new String[]{
			"'WHEN'", "cond", "'THEN'", "insert_into_values*"}));

            ret.Add(new RuleTuple("when_condition*",
                                  new String[]{"when_condition_clause"}));
            ret.Add(new RuleTuple("when_condition*", new String[]{
			"when_condition_clause", "when_condition*"}));

            // The empty alternative makes the ELSE branch optional in both conditional and
            // unconditional multi-table inserts.
            ret.Add(new RuleTuple(".else_insert_clause.",
                                  new String[]{}));
            ret.Add(new RuleTuple(".else_insert_clause.", new String[]{
			"'ELSE'", "insert_into_values*"}));

            ret.Add(new RuleTuple("conditional_insert_clause",
                                  new String[]{".all_first.", "when_condition*",
				".else_insert_clause."}));

            ret.Add(new RuleTuple("multi_table_insert", new String[]{
			"conditional_insert_clause", "query_expression"}));
            // This is the unconditional INSERT ALL form, where INTO clauses follow ALL directly
            // with no WHEN.
            ret.Add(new RuleTuple("multi_table_insert", new String[]{
			"'ALL'", "insert_into_values*", ".else_insert_clause.",
			"query_expression"}));

            ret.Add(new RuleTuple("insert_statement", new String[]{
			"'INSERT'", "insert_into_clause",
			"insert_stmt_values_seq", ".returning_into_clause."}));
            ret.Add(new RuleTuple("insert_statement", new String[]{
			"'INSERT'", "insert_into_clause", "query_expression"}));
            ret.Add(new RuleTuple("insert_statement", new String[]{
			"'INSERT'", "multi_table_insert"}));

            // An OVER clause may follow a procedure call or set function, giving analytic calls
            // such as "f(x) OVER (PARTITION BY y ORDER BY z)".
            ret
                .Add(new RuleTuple("over_clause", new String[]{"'OVER'",
				"'('", "analytic_clause", "')'"}));
            ret.Add(new RuleTuple("pri", new String[]{
			"procedure_call", "over_clause"}));
            ret.Add(new RuleTuple("pri", new String[]{
			"set_function_specification", "over_clause"}));
            // The bracketed suffixes are part of the nonterminal names only. analytic_clause is an
            // optional partition clause followed by an optional part made of .order_by_clause. and
            // an optional windowing_clause, so "OVER ()" also matches.
            ret.Add(new RuleTuple("analytic_clause", new String[]{
			"analytic_clause[0,3)", "analytic_clause[3,9)"}));
            ret.Add(new RuleTuple("analytic_clause[0,3)", new String[]{}));
            ret.Add(new RuleTuple("analytic_clause[0,3)", new String[]{
			"query_partition_clause"}));
            ret.Add(new RuleTuple("analytic_clause[3,9)", new String[]{}));
            ret.Add(new RuleTuple("analytic_clause[3,9)",
                                  new String[]{"analytic_clause[4,8)",}));
            ret.Add(new RuleTuple("analytic_clause[4,8)", new String[]{
			".order_by_clause.", "analytic_clause[5,8)"}));
            ret.Add(new RuleTuple("analytic_clause[5,8)", new String[]{}));
            ret.Add(new RuleTuple("analytic_clause[5,8)", new String[]{
			"windowing_clause"}));
            ret.Add(new RuleTuple("query_partition_clause", new String[]{
			"'PARTITION'", "'BY'", "sim_expr", "...sim_expr.."}));
            ret.Add(new RuleTuple("query_partition_clause", new String[]{
			"'PARTITION'", "'BY'", "'('", "sim_expr",
			"...sim_expr..", "')'"}));

            // windowing_clause is RANGE or ROWS, then either a single start bound or BETWEEN bound
            // AND bound. For "ROWS BETWEEN UNBOUNDED PRECEDING AND CURRENT ROW", the derivation
            // runs [6,47) to [6,36) to BETWEEN [7,36). There [8,20) takes UNBOUNDED PRECEDING, and
            // [21,36) takes AND [23,35), which reaches CURRENT ROW through [26,35) and [26,28).
            ret.Add(new RuleTuple("windowing_clause", new String[]{
			"windowing_clause[1,4)", "windowing_clause[6,47)"}));
            ret.Add(new RuleTuple("windowing_clause[1,4)", new String[]{
			"'RANGE'"}));
            ret.Add(new RuleTuple("windowing_clause[1,4)", new String[]{
			"'ROWS'"}));
            ret
                .Add(new RuleTuple("windowing_clause[11,13)",
                                   new String[]{"'CURRENT'", "'ROW'"}));
            ret.Add(new RuleTuple("windowing_clause[11,20)", new String[]{
			"windowing_clause[11,13)"}));
            ret.Add(new RuleTuple("windowing_clause[11,20)", new String[]{
			"windowing_clause[14,20)"}));
            ret
                .Add(new RuleTuple("windowing_clause[14,20)",
                                   new String[]{"expr",
				"windowing_clause[16,19)"}));
            ret.Add(new RuleTuple("windowing_clause[16,19)", new String[]{
			"'FOLLOWING'"}));
            ret.Add(new RuleTuple("windowing_clause[16,19)", new String[]{
			"'PRECEDING'"}));
            ret.Add(new RuleTuple("windowing_clause[21,36)", new String[]{
			"'AND'", "windowing_clause[23,35)"}));
            ret.Add(new RuleTuple("windowing_clause[23,35)", new String[]{
			"'UNBOUNDED'", "'FOLLOWING'"}));
            ret.Add(new RuleTuple("windowing_clause[23,35)", new String[]{
			"windowing_clause[26,35)"}));
            ret
                .Add(new RuleTuple("windowing_clause[26,28)",
                                   new String[]{"'CURRENT'", "'ROW'"}));
            ret.Add(new RuleTuple("windowing_clause[26,35)", new String[]{
			"windowing_clause[26,28)"}));
            ret.Add(new RuleTuple("windowing_clause[26,35)", new String[]{
			"windowing_clause[29,35)"}));
            ret
                .Add(new RuleTuple("windowing_clause[29,35)",
                                   new String[]{"expr",
				"windowing_clause[31,34)"}));
            ret.Add(new RuleTuple("windowing_clause[31,34)", new String[]{
			"'FOLLOWING'"}));
            ret.Add(new RuleTuple("windowing_clause[31,34)", new String[]{
			"'PRECEDING'"}));
            ret.Add(new RuleTuple("windowing_clause[38,46)", new String[]{
			"'UNBOUNDED'", "'PRECEDING'"}));
            ret.Add(new RuleTuple("windowing_clause[38,46)", new String[]{
			"windowing_clause[41,46)"}));
            ret
                .Add(new RuleTuple("windowing_clause[41,46)",
                                   new String[]{"'CURRENT'", "'ROW'"}));
            ret.Add(new RuleTuple("windowing_clause[41,46)", new String[]{
			"windowing_clause[44,46)"}));
            ret
                .Add(new RuleTuple("windowing_clause[44,46)",
                                   new String[]{"expr", "'PRECEDING'"}));
            // BETWEEN applies only through this branch. The other [6,47) branch, [38,46), gives
            // the single-bound form: UNBOUNDED PRECEDING, CURRENT ROW or expr PRECEDING.
            ret.Add(new RuleTuple("windowing_clause[6,36)", new String[]{
			"'BETWEEN'", "windowing_clause[7,36)"}));
            ret.Add(new RuleTuple("windowing_clause[6,47)", new String[]{
			"windowing_clause[38,46)"}));
            ret.Add(new RuleTuple("windowing_clause[6,47)", new String[]{
			"windowing_clause[6,36)"}));
            ret.Add(new RuleTuple("windowing_clause[7,36)", new String[]{
			"windowing_clause[8,20)", "windowing_clause[21,36)"}));
            ret.Add(new RuleTuple("windowing_clause[8,20)", new String[]{
			"windowing_clause[11,20)"}));
            ret.Add(new RuleTuple("windowing_clause[8,20)", new String[]{
			"'UNBOUNDED'", "'PRECEDING'"}));

            // A flashback clause is a VERSIONS part, an AS OF part, or both in that order. The
            // VERSIONS part is VERSIONS BETWEEN SCN or TIMESTAMP, then a low value or MINVALUE,
            // then AND a high value or MAXVALUE. The AS OF part is AS OF SCN or TIMESTAMP and an
            // expression.
            ret.Add(new RuleTuple("flashback_query_clause", new String[]{
			"flashback_query_clause[72,108)"}));
            ret.Add(new RuleTuple("flashback_query_clause", new String[]{
			"flashback_query_clause[4,71)"}));
            ret.Add(new RuleTuple("flashback_query_clause", new String[]{
			"flashback_query_clause[4,71)",
			"flashback_query_clause[72,108)"}));
            ret
                .Add(new RuleTuple("flashback_query_clause[12,71)",
                                   new String[]{"'BETWEEN'",
				"flashback_query_clause[20,71)"}));
            ret
                .Add(new RuleTuple("flashback_query_clause[20,71)",
                                   new String[]{"scn_or_timestamp",
				"expr_or_minval_and_expr_or_maxval"}));
            ret.Add(new RuleTuple("scn_or_timestamp",
                                  new String[]{"'SCN'"}));
            ret.Add(new RuleTuple("scn_or_timestamp",
                                  new String[]{"'TIMESTAMP'"}));
            ret
                .Add(new RuleTuple("expr_or_minval_and_expr_or_maxval",
                                   new String[]{"expr_or_minval",
				"and_expr_or_maxval"}));
            ret.Add(new RuleTuple("flashback_query_clause[4,71)",
                                  new String[]{"'VERSIONS'",
				"flashback_query_clause[12,71)"}));
            ret.Add(new RuleTuple("expr_or_minval",
                                  new String[]{"sim_expr"}));
            ret.Add(new RuleTuple("expr_or_minval",
                                  new String[]{"'MINVALUE'"}));
            ret
                .Add(new RuleTuple("and_expr_or_maxval",
                                   new String[]{"'AND'", "sim_expr"}));
            ret.Add(new RuleTuple("and_expr_or_maxval", new String[]{
			"'AND'", "'MAXVALUE'"}));
            ret.Add(new RuleTuple("flashback_query_clause[72,108)",
                                  new String[]{"'AS'",
				"flashback_query_clause[80,108)"}));
            ret.Add(new RuleTuple("flashback_query_clause[80,108)",
                                  new String[]{"'OF'",
				"flashback_query_clause[88,108)"}));
            ret
                .Add(new RuleTuple("flashback_query_clause[88,108)",
                                   new String[]{"scn_or_timestamp",
				"sim_expr"}));

            // A table reference always carries flashback_query_clause and may end in an
            // identifier. Because flashback_query_clause itself has no empty alternative, a plain
            // table needs another production.
            ret.Add(new RuleTuple("table_reference_or_subquery",
                                  new String[]{
				"link_expanded_n_optional_partition",
				"flashback_query_clause", "identifier"}));
            ret
                .Add(new RuleTuple("table_reference_or_subquery",
                                   new String[]{
				"link_expanded_n_optional_partition",
				"flashback_query_clause"}));

            // sort_specification becomes an expression with optional ASC or DESC and optional
            // NULLS FIRST or NULLS LAST. The empty alternatives express the optional parts.
            RuleTransforms.removeRule("sort_specification", ret);
            ret.Add(new RuleTuple(".nulls_first_last.", new String[]{
			"'NULLS'", "'FIRST'"}));
            ret.Add(new RuleTuple(".nulls_first_last.", new String[]{
			"'NULLS'", "'LAST'"}));
            ret.Add(new RuleTuple(".nulls_first_last.", new String[]{}));
            ret.Add(new RuleTuple(".asc_desc.", new String[]{"'ASC'"}));
            ret.Add(new RuleTuple(".asc_desc.", new String[]{"'DESC'"}));
            ret.Add(new RuleTuple(".asc_desc.", new String[]{}));
            ret.Add(new RuleTuple("sort_specification", new String[]{
			"sim_expr", ".asc_desc.", ".nulls_first_last."}));

            RuleTransforms.printSelectedRules("compilation", ret);
            // The returned set replaces ret. substituteAll is called for its effect on ret, and
            // its result is not kept.
            ret = RuleTransforms.eliminateEmptyProductions(ret);
            RuleTransforms.substituteAll(ret);

            return ret;

        }

        /// <summary>
        /// Adds numeric literal rules: digits with an optional fraction, or a fraction alone, then
        /// an optional exponent and an optional f or d suffix. For example 1.5E-3d is digits '.'
        /// digits, then 'E' '-' digits for .exp., then 'd' for .fd.
        /// </summary>
        public static void numberRules(StreamableSet<RuleTuple> ret)
        {
            ret.Add(new RuleTuple(".fd.", new String[]{}));
            ret.Add(new RuleTuple(".fd.", new String[]{"'f'"}));
            ret.Add(new RuleTuple(".fd.", new String[]{"'d'"}));
            ret.Add(new RuleTuple(".+-.", new String[]{}));
            ret.Add(new RuleTuple(".+-.", new String[]{"'+'"}));
            ret.Add(new RuleTuple(".+-.", new String[]{"'-'"}));
            ret.Add(new RuleTuple(".exp.", new String[]{}));
            ret.Add(new RuleTuple(".exp.",
                                  new String[]{"'E'", ".+-.", "digits"}));
            ret
                .Add(new RuleTuple("numeric_literal", new String[]{
				"digits", ".exp.", ".fd."}));
            ret.Add(new RuleTuple("numeric_literal", new String[]{
			"digits", "'.'", ".exp.", ".fd."}));
            ret.Add(new RuleTuple("numeric_literal", new String[]{
			"'.'", "digits", ".exp.", ".fd."}));
            ret.Add(new RuleTuple("numeric_literal", new String[]{
			"digits", "'.'", "digits", ".exp.", ".fd."}));
        }

        /// <summary>
        /// Collects every right-hand token that starts with a quote, quotes kept, so punctuation
        /// such as '(' counts alongside keywords. Left-hand names are never inspected.
        /// </summary>
        public static Set<String> getKeywords(StreamableSet<RuleTuple> rules)
        {
            Set<String> lset = new Set<String>();
            foreach (RuleTuple rt in rules)
            {
                foreach (String cur in rt.rhs)
                {
                    if (cur.StartsWith("'"))
                    {
                        lset.Add(cur);
                    }
                }
            }
            return lset;
        }
        /// <summary>
        /// Returns grammar text ready for parseBNFtext. Multi-character operator names are
        /// rewritten as sequences of single-character quoted terminals, for example ASSIGN_ becomes
        /// ':' '='. Without this step, the uppercase-underscore rule in parseBNFtext would turn
        /// them into keyword terminals such as 'ASSIGN'.
        /// </summary>
        private static String readBNFfile()
        {
            String v = Service.readFile("/jsample/odt/sqlparser/sqlparser.net/dbtools/parser/plsql/plsql.y");
            String start = "/*---------------------------- Start of Rules -------------------------------*/";
            // Only the text after the start-of-rules marker line is kept, so nothing before the
            // rules section reaches the parser.
            v = v.Substring(v.IndexOf(start) + start.Length);
            // Comments go first, so braces inside comments cannot upset the brace removal that
            // follows.
            v = removeNestedBlock(v, "/*", "*/");
            // Each call removes only the innermost brace blocks and keeps the outer braces. The
            // four calls therefore peel four nesting levels, as traced in removeNestedBlock.
            v = removeNestedBlock(v, "{", "}");
            v = removeNestedBlock(v, "{", "}");
            v = removeNestedBlock(v, "{", "}");
            v = removeNestedBlock(v, "{", "}");
            v = v.Replace("ASSIGN_", "':' '='");
            v = v.Replace("LTEQ_", "'<' '='");
            v = v.Replace("GTEQL_", "'>' '='");
            v = v.Replace("NOTEQL_", "'!' '='");
            v = v.Replace("BOX_", "'<' '>'");
            v = v.Replace("CAT_", "'|' '|'");
            // The surrounding spaces limit this replacement to DBLDOT_ standing as its own token.
            // EXP_ is likewise replaced only when followed by pri.
            v = v.Replace(" DBLDOT_ ", " '.' '.' ");
            v = v.Replace("ARROW_", "'=' '>'");
            v = v.Replace("EXP_ pri", "'*' '*' pri");
            v = v.Replace("L_LBL_", "'<' '<'");
            v = v.Replace("R_LBL_", "'>' '>'");
            v = v.Replace(" INDICATOR_ ", " ':' ");
            // ph1psh_ is replaced by a space, so it drops out of every rule.
            v = v.Replace("ph1psh_", " ");
            // Quoted parentheses are padded so they become separate tokens when written next to
            // other symbols.
            v = v.Replace("')'", " ')' ");
            v = v.Replace("'('", " '(' ");
            return v;

        }

        /// <summary>
        /// Deletes innermost br1...br2 blocks, markers included, and keeps everything else. For
        /// "a{b{c}d}e", the first opener is followed by another opener before any closer, so "a{"
        /// is copied. The inner "{c}" is skipped and "bd}e" is copied, giving "a{bd}e". A second
        /// call gives "ae".
        /// </summary>
        private static String removeNestedBlock(String src, String br1, String br2)
        {
            int len1 = br1.Length;
            int len2 = br2.Length;
            int start1 = 0;
            int start2 = 0;
            StringBuilder sb = new StringBuilder();
            for (; start1 < src.Length;)
            {
                // start1 is the next opener at or after the end of the last copied or skipped
                // region. start1next and start2next locate the following opener and the end of the
                // following closer.
                start1 = src.IndexOf(br1, start2);
                int start1next = src.IndexOf(br1, start1 + len1);
                int start2next = src.IndexOf(br2, start1 + len1) + len2;
                // When another opener appears before the next closer, this block is not innermost.
                // The text up to and including its opener is copied and scanning resumes inside
                // it. An opener at index 0 never takes this branch.
                if (start1 > 0 && start1 < start1next && start1next < start2next)
                {
                    sb.Append(src.Substring(start2, start1 + len1 - start2));
                    start2 = start1 + len1;
                }
                else
                {
                    // With no opener left, start1 is set to the end so the remaining text is
                    // copied and the loop stops.
                    if (start1 < 0)
                    {
                        start1 = src.Length;
                    }
                    sb.Append(src.Substring(start2, start1 - start2));
                    if (start1 == src.Length)
                    {
                        break;
                    }
                    // The innermost block is skipped by moving start2 just past its closer.
                    start2 = src.IndexOf(br2, start1 + len1) + len2;
                    // IndexOf returned -1 when no closer follows the opener, making start2 smaller
                    // than len2. The rest of the text from that opener is then copied unchanged.
                    if (start2 < len2)
                    {
                        sb.Append(src.Substring(start1));
                        break;
                    }
                }
            }
            return sb.ToString();
        }
    }
}
