/*
 * Each chart test lexes its text into tokens, fills a CYK chart over them and asks whether the
 * cell spanning every token holds the grammar's start symbol. The error tests go on to build a
 * parse forest from the chart and capture what printErrors writes to the console. The last two
 * tests check the editor's line-by-line scanner state and the query window's command splitting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.VisualStudio.Package;
using Oracle.VsDevTools;
using Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser;
using Xunit;

namespace VsDevTools.Tests
{
    // The SQL and PL/SQL chart parsers over the grammars the package ships as resources.
    public class ParserTests
    {
        /// <summary>
        /// Tokens come from LexerToken.parse, initArray1 seeds the chart from them and closure
        /// completes it across the whole chart. Cell (0, tokens.Count) then covers the full input.
        /// </summary>
        private static Matrix Chart(CYK cyk, string text, out List<LexerToken> tokens)
        {
            tokens = LexerToken.parse(text);
            Matrix matrix = cyk.initArray1(tokens);
            cyk.closure(matrix, 0, matrix.size() + 1, new TreeMap<int, int>(), -1);
            return matrix;
        }

        [Fact]
        public void SqlCYK_parses_a_query_as_one_statement()
        {
            // The new parser's result is discarded; the tests reach it afterwards through
            // SqlCYK.instance.
            new SqlCYK(SqlRules.getRules());
            List<LexerToken> tokens;
            Matrix chart = Chart(SqlCYK.instance, "select e.ename, count(*) from scott.emp e where e.sal > 1000 and e.deptno in (10, 20) group by e.ename order by 2 desc", out tokens);
            // The whole token span must derive sql_statement, not just a prefix of it.
            Assert.True(chart.contains(0, tokens.Count, SqlCYK.getSymbol("sql_statement")));
        }

        // A reserved word is no identifier: "from" can't be the column of a query.
        [Fact]
        public void SqlCYK_does_not_read_a_reserved_word_as_a_column()
        {
            new SqlCYK(SqlRules.getRules());
            List<LexerToken> tokens;
            // Four tokens; with "from" barred as a column, no derivation of sql_statement spans 0
            // to 4.
            Matrix chart = Chart(SqlCYK.instance, "select from from dual", out tokens);
            Assert.False(chart.contains(0, tokens.Count, SqlCYK.getSymbol("sql_statement")));
        }

        [Fact]
        public void PlsqlCYK_parses_an_anonymous_block()
        {
            string block = "declare\n  n number := 0;\nbegin\n  for r in (select empno from emp) loop\n    n := n + 1;\n  end loop;\n" +
                "  for i in 1..3 loop\n    insert into t values (i, 'x');\n  end loop;\n" +
                "  if n > 0 then\n    dbms_output.put_line('rows: ' || n);\n  end if;\nend;";
            PlsqlCYK cyk = PlsqlCYK.getInstance();
            List<LexerToken> tokens;
            Matrix chart = Chart(cyk, block, out tokens);
            Assert.True(chart.contains(0, tokens.Count, cyk.getSymbol("program")));
        }

        [Fact]
        public void PlsqlCYK_reports_the_syntax_error_in_a_broken_statement()
        {
            // The text stops after ">", so the WHERE condition lacks its right operand.
            string text = "select ename from emp where sal > ";
            PlsqlCYK cyk = PlsqlCYK.getInstance();
            List<LexerToken> tokens;
            Matrix chart = Chart(cyk, text, out tokens);
            Assert.False(chart.contains(0, tokens.Count, cyk.getSymbol("program")));

            // The forest is built over all the tokens, and printErrors reports against it.
            ParseNode root = cyk.forest(tokens.Count, chart);
            TextWriter saved = Console.Out;
            StringWriter sw = new StringWriter();
            // printErrors writes to the console, so output goes to a StringWriter; finally
            // restores the old writer even if printErrors throws.
            Console.SetOut(sw);
            try { CYK.printErrors(text, tokens, root); }
            finally { Console.SetOut(saved); }
            Assert.Contains("where sal", sw.ToString());
        }

        // A lone word that is no statement leaves the forest without parse trees: the error report
        // then covers the whole text.
        [Fact]
        public void PlsqlCYK_reports_a_lone_word_as_the_syntax_error()
        {
            PlsqlCYK cyk = PlsqlCYK.getInstance();
            List<LexerToken> tokens;
            // "select" lexes to one token, hence a forest over a span of 1.
            ParseNode root = cyk.forest(1, Chart(cyk, "select", out tokens));
            TextWriter saved = Console.Out;
            StringWriter sw = new StringWriter();
            Console.SetOut(sw);
            try { CYK.printErrors("select", tokens, root); }
            finally { Console.SetOut(saved); }
            // With no parse trees, the report is the whole text, trimmed of the writer's line
            // ending.
            Assert.Equal("select", sw.ToString().Trim());
        }

        // The editor colours a script line by line, each line starting in the state the line before left.
        [Fact]
        public void Scanner_ends_a_block_comment_whose_close_follows_a_quote()
        {
            IScanner scanner = new OracleMLSScanner(false);
            TokenInfo info = new TokenInfo();
            // The scanner state passes by ref from line to line, starting at 0. The first line
            // leaves it inside a block comment, and the apostrophe in "boss's" must not start a
            // string there.
            int state = 0;
            foreach (string line in new[] { "select 1 /* the", "boss's */" })
            {
                scanner.SetSource(line, 0);
                // Scanning a line ends when the scanner returns false at the line's end.
                while (scanner.ScanTokenAndProvideInfoAboutIt(info, ref state)) { }
            }
            scanner.SetSource("from dual", 0);
            // Only the first token, "from", is scanned. It comes out as a keyword only if the
            // comment was closed and no string was left open.
            scanner.ScanTokenAndProvideInfoAboutIt(info, ref state);
            Assert.Equal(TokenColor.Keyword, info.Color);
        }

        [Fact]
        public void StackParser_splits_the_query_window_text_into_its_commands()
        {
            System.Collections.ArrayList commands;
            // The semicolon ending each SQL command is dropped, while the PL/SQL block keeps its
            // inner semicolons and its "end;". The last command needs no semicolon, and the line
            // breaks between commands are not kept.
            StackParser.ParseQueryString("select 1 from dual;\r\nbegin\r\n  null;\r\nend;\r\nupdate emp set sal = 0", out commands);
            Assert.Equal(new object[] { "select 1 from dual", "begin\r\n  null;\r\nend;", "update emp set sal = 0" }, commands.ToArray());
        }
    }
}
