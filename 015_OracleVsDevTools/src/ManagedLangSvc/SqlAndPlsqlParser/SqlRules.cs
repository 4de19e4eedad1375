/*
 * Collects SQL grammar productions from grammar text marked up as HTML pre blocks with bold
 * terminals, and turns them into RuleTuple rules. A small CYK grammar built at type initialization
 * recognizes that markup. Text is read either from a local fixes file or from downloaded pages,
 * lexed, parsed, and walked by evaluate and eval, which give each parse node a rule name built
 * from its head and token span. extractRules seeds leaf rules, collects recursively from two start
 * rules and applies RuleTransforms, while getRules returns a serialized rule set instead. The
 * static cyk parser and the notFound set are shared by every step.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
    public class SqlRules
    {
        /// <summary>
        /// Names whose collection threw FileNotFoundException; recursiveCollectBNF and evaluate
        /// both check it, so a missing rule is never fetched twice while the process runs.
        /// </summary>
        private static Set<string> notFound = new Set<string>();

        // these identifiers need to be explicitly turned into terminals
        // for the BNF to work, using literal scanning.
        private static char[] identifiers = { '(', ')', '\'', ',', ';', ':', '=', '+', '-', '*', '/', '@', '!', '^', 'e', 'f', 'd' };

        /// <summary>
        /// Static initializers run in textual order, so identifiers must stay declared above this
        /// field: bnfParser iterates it, and moving this line up would leave it null during type
        /// initialization.
        /// </summary>
        private static CYK cyk = bnfParser();

        /// <summary>
        /// Lets each listed single character stand alone as a block in the markup grammar, so a
        /// bare "(" or "," inside a pre block still parses; evaluate uses the same list to emit
        /// such tokens as quoted terminals.
        /// </summary>
        private static void bnfIdentifiers(StreamableSet<RuleTuple> rules)
        {
            foreach (char c in identifiers)
            {
                rules.Add(new RuleTuple("identifier", new string[] { "'" + c + "'" }));
            }
        }

        /// <summary>
        /// Grammar for the markup itself: a bnf is rawbnf wrapped in pre tags, rawbnf is a
        /// bar-separated list of concats, a concat is a run of blocks, and a block is an
        /// identifier, a dotted pair, bold text, bnfid, a bracketed or braced rawbnf, or either of
        /// those followed by three dots.
        /// </summary>
        private static CYK bnfParser()
        {
            StreamableSet<RuleTuple> rules = new StreamableSet<RuleTuple>();
            // Tag names are matched in lower and upper case because both spellings reach this
            // parser.
            rules.Add(new RuleTuple("pre", new string[] { "'pre'" }));
            rules.Add(new RuleTuple("pre", new string[] { "'PRE'" }));
            rules.Add(new RuleTuple("b", new string[] { "'b'" }));
            rules.Add(new RuleTuple("b", new string[] { "'B'" }));

            bnfIdentifiers(rules);

            rules.Add(new RuleTuple("qualifid", new string[] { "identifier", "'.'", "identifier" }));

            rules.Add(new RuleTuple("block", new string[] { "identifier" }));
            rules.Add(new RuleTuple("block", new string[] { "qualifid" }));
            // Text inside b tags is literal SQL; the extra forms accept a bare bracket, a bar pair
            // or angle brackets in bold, since those characters are grammar metasymbols and would
            // not parse as rawbnf.
            rules.Add(new RuleTuple("boldrawbnf", new string[] { "'<'", "b", "'>'", "rawbnf", "'<'", "'/'", "b", "'>'" }));
            rules.Add(new RuleTuple("boldrawbnf", new string[] { "'<'", "b", "'>'", "'['", "'<'", "'/'", "b", "'>'" }));
            rules.Add(new RuleTuple("boldrawbnf", new string[] { "'<'", "b", "'>'", "']'", "'<'", "'/'", "b", "'>'" }));
            rules.Add(new RuleTuple("boldrawbnf", new string[] { "'<'", "b", "'>'", "'|'", "'|'", "'<'", "'/'", "b", "'>'" }));

            // Wrapping angle brackets in their own symbols gives evaluate a name to test when it
            // picks the bold brackets out of a boldrawbnf node.
            rules.Add(new RuleTuple("lt", new string[] { "'<'" }));
            rules.Add(new RuleTuple("gt", new string[] { "'>'" }));
            rules.Add(new RuleTuple("boldrawbnf", new string[] { "'<'", "b", "'>'", "lt", "'<'", "'/'", "b", "'>'" }));
            rules.Add(new RuleTuple("boldrawbnf", new string[] { "'<'", "b", "'>'", "gt", "'<'", "'/'", "b", "'>'" }));
            rules.Add(new RuleTuple("boldrawbnf", new string[] { "'<'", "b", "'>'", "lt", "gt", "'<'", "'/'", "b", "'>'" }));

            rules.Add(new RuleTuple("block", new string[] { "boldrawbnf" }));
            rules.Add(new RuleTuple("block", new string[] { "bnfid" }));
            rules.Add(new RuleTuple("block", new string[] { "'['", "rawbnf", "']'" }));
            rules.Add(new RuleTuple("block", new string[] { "'{'", "rawbnf", "'}'" }));
            // Three trailing dot tokens mark repetition; correctDots leaves runs of dots untouched
            // so these forms can match, and GetBnfType recognizes them by their six children.
            rules.Add(new RuleTuple("block", new string[] { "'{'", "rawbnf", "'}'", "'.'", "'.'", "'.'" }));
            rules.Add(new RuleTuple("block", new string[] { "'['", "rawbnf", "']'", "'.'", "'.'", "'.'" }));

            rules.Add(new RuleTuple("concat", new string[] { "block" }));
            // Right recursion keeps every concat node at either one child or two, which GetBnfType
            // reads as JOIN when there are two.
            rules.Add(new RuleTuple("concat", new string[] { "block", "concat" }));
            rules.Add(new RuleTuple("rawbnf", new string[] { "concat" }));

            // Alternation nests to the right, so a UNION node has exactly concat, bar and rawbnf
            // as children, and eval takes children 0 and 2.
            rules.Add(new RuleTuple("rawbnf", new string[] { "concat", "'|'", "rawbnf" }));
            rules.Add(new RuleTuple("bnf", new string[] { "'<'", "pre", "'>'", "rawbnf", "'<'", "'/'", "pre", "'>'" }));
            // In this form the identifier after pre names the rule, and descend matches that
            // identifier against the requested rule name.
            rules.Add(new RuleTuple("bnf", new string[] { "'<'", "pre", "identifier", "'>'", "rawbnf", "'<'", "'/'", "pre", "'>'" }));
            rules.Add(new RuleTuple("bnflist", new string[] { "bnf" }));
            // A binary self rule lets one input hold any number of bnf blocks, which the fixes
            // file needs.
            rules.Add(new RuleTuple("bnflist", new string[] { "bnflist", "bnflist" }));
            cyk = new CYK_X2(rules);
            return cyk;
        }

        /// <summary>
        /// The seed rules below map placeholder names to generic symbols such as identifier, expr
        /// or digits; because recursiveCollectBNF stops when a head is already present, these seeds
        /// also keep the collector from fetching definitions for these names.
        /// </summary>
        private static StreamableSet<RuleTuple> extractRules()
        {
            StreamableSet<RuleTuple> ret = new StreamableSet<RuleTuple>();
            //head offenders
            ret.Add(new RuleTuple("access_driver_type", new string[] { "identifier" }));
            ret.Add(new RuleTuple("aggregate_function", new string[] { "identifier" }));
            ret.Add(new RuleTuple("alias", new string[] { "identifier" }));
            ret.Add(new RuleTuple("argument", new string[] { "expr" }));
            ret.Add(new RuleTuple("attribute", new string[] { "identifier" }));
            ret.Add(new RuleTuple("c_alias", new string[] { "identifier" }));
            ret.Add(new RuleTuple("char1", new string[] { "expr" }));
            ret.Add(new RuleTuple("char2", new string[] { "expr" }));
            ret.Add(new RuleTuple("cluster", new string[] { "identifier" }));
            ret.Add(new RuleTuple("collection_item", new string[] { "identifier" }));
            ret.Add(new RuleTuple("column_expression", new string[] { "expr" }));
            ret.Add(new RuleTuple("column_name", new string[] { "identifier" }));
            ret.Add(new RuleTuple("comparison_expr", new string[] { "expr" }));
            ret.Add(new RuleTuple("constant", new string[] { "literal" }));
            ret.Add(new RuleTuple("constraint_name", new string[] { "identifier" }));
            ret.Add(new RuleTuple("constraint", new string[] { "identifier" }));
            ret.Add(new RuleTuple("data_item", new string[] { "identifier" }));
            ret.Add(new RuleTuple("dimension_column", new string[] { "identifier" }));
            ret.Add(new RuleTuple("else_expr", new string[] { "expr" }));
            ret.Add(new RuleTuple("esc_char", new string[] { "string_literal" }));
            ret.Add(new RuleTuple("expr1", new string[] { "expr" }));
            ret.Add(new RuleTuple("expr2", new string[] { "expr" }));
            ret.Add(new RuleTuple("filename", new string[] { "string_literal" }));
            ret.Add(new RuleTuple("fractional_seconds_precision", new string[] { "digits" }));
            ret.Add(new RuleTuple("fractional_second_precision", new string[] { "digits" }));
            ret.Add(new RuleTuple("hash_partition_quantity", new string[] { "digits" }));
            ret.Add(new RuleTuple("hash_subpartition_quantity", new string[] { "digits" }));
            ret.Add(new RuleTuple("index", new string[] { "identifier" }));
            ret.Add(new RuleTuple("integer", new string[] { "digits" }));
            ret.Add(new RuleTuple("java_ext_name", new string[] { "identifier" }));
            ret.Add(new RuleTuple("leading_field_precision", new string[] { "digits" }));
            ret.Add(new RuleTuple("len", new string[] { "digits" }));
            ret.Add(new RuleTuple("lib_name", new string[] { "identifier" }));
            // literal gets three alternatives: a string, a number, or any expr.
            ret.Add(new RuleTuple("literal", new string[] { "string_literal" }));
            ret.Add(new RuleTuple("literal", new string[] { "number" }));
            ret.Add(new RuleTuple("literal", new string[] { "expr" }));
            ret.Add(new RuleTuple("LOB_item", new string[] { "identifier" }));
            ret.Add(new RuleTuple("LOB_segname", new string[] { "identifier" }));
            ret.Add(new RuleTuple("main_model_name", new string[] { "identifier" }));
            ret.Add(new RuleTuple("measure_column", new string[] { "identifier" }));
            ret.Add(new RuleTuple("method", new string[] { "identifier" }));
            ret.Add(new RuleTuple("name", new string[] { "identifier" }));
            ret.Add(new RuleTuple("nested_item", new string[] { "identifier" }));
            ret.Add(new RuleTuple("nested_table", new string[] { "identifier" }));
            ret.Add(new RuleTuple("nested_table1", new string[] { "identifier" }));
            ret.Add(new RuleTuple("nested_table2", new string[] { "identifier" }));
            ret.Add(new RuleTuple("new_name", new string[] { "identifier" }));
            ret.Add(new RuleTuple("new_table_name", new string[] { "identifier" }));
            ret.Add(new RuleTuple("object", new string[] { "identifier" }));
            ret.Add(new RuleTuple("object_table_alias", new string[] { "identifier" }));
            ret.Add(new RuleTuple("old_name", new string[] { "identifier" }));
            ret.Add(new RuleTuple("old_password", new string[] { "identifier" }));
            ret.Add(new RuleTuple("package", new string[] { "identifier" }));
            ret.Add(new RuleTuple("parameter", new string[] { "identifier" }));
            ret.Add(new RuleTuple("partition", new string[] { "identifier" }));
            ret.Add(new RuleTuple("password", new string[] { "identifier" }));
            ret.Add(new RuleTuple("pattern", new string[] { "string_literal" }));
            ret.Add(new RuleTuple("position", new string[] { "digits" }));
            ret.Add(new RuleTuple("precision", new string[] { "digits" }));
            ret.Add(new RuleTuple("procedure_name", new string[] { "identifier" }));
            ret.Add(new RuleTuple("query_name", new string[] { "identifier" }));
            ret.Add(new RuleTuple("reference_spreadsheet_name", new string[] { "identifier" }));
            ret.Add(new RuleTuple("return_expr", new string[] { "expr" }));
            ret.Add(new RuleTuple("role", new string[] { "identifier" }));
            ret.Add(new RuleTuple("sample_percent", new string[] { "digits" }));
            ret.Add(new RuleTuple("scale", new string[] { "digits" }));
            ret.Add(new RuleTuple("schema", new string[] { "identifier" }));
            ret.Add(new RuleTuple("scope_table", new string[] { "identifier" }));
            ret.Add(new RuleTuple("seed_value", new string[] { "digits" }));
            ret.Add(new RuleTuple("sequence", new string[] { "identifier" }));
            ret.Add(new RuleTuple("size", new string[] { "digits" }));
            ret.Add(new RuleTuple("storage_table", new string[] { "identifier" }));
            ret.Add(new RuleTuple("string", new string[] { "identifier" }));
            ret.Add(new RuleTuple("subpartition", new string[] { "identifier" }));
            ret.Add(new RuleTuple("synonym", new string[] { "identifier" }));
            ret.Add(new RuleTuple("t_alias", new string[] { "identifier" }));
            ret.Add(new RuleTuple("table", new string[] { "identifier" }));
            ret.Add(new RuleTuple("tablespace", new string[] { "identifier" }));
            ret.Add(new RuleTuple("table_alias", new string[] { "identifier" }));
            ret.Add(new RuleTuple("tablespace", new string[] { "identifier" }));
            ret.Add(new RuleTuple("type_name", new string[] { "identifier" }));
            ret.Add(new RuleTuple("type", new string[] { "identifier" }));
            ret.Add(new RuleTuple("user", new string[] { "identifier" }));
            ret.Add(new RuleTuple("user_defined_types", new string[] { "identifier" }));
            ret.Add(new RuleTuple("value_expr", new string[] { "expr" }));
            ret.Add(new RuleTuple("view", new string[] { "identifier" }));
            // A bind variable is a colon followed by either a name or a number.
            ret.Add(new RuleTuple("variable_expression", new string[] { "':'", "identifier" }));
            ret.Add(new RuleTuple("variable_expression", new string[] { "':'", "number" }));
            ret.Add(new RuleTuple("varray_type", new string[] { "identifier" }));

            // alter reuses every head already collected under create, since the presence check
            // skips them.
            recursiveCollectBNF(ret, "create");
            recursiveCollectBNF(ret, "alter");
            // The rules selected by "create" are printed both before and after the transforms, so
            // their effect can be compared.
            RuleTransforms.printSelectedRules("create", ret);
            // eval adds empty-body rules for optional and zero-or-more parts; the elimination
            // returns a new set, hence the reassignment.
            ret = RuleTransforms.eliminateEmptyProductions(ret);
            RuleTransforms.substituteAll(ret);
            // correctDots turned each lone dot into the token text "<b>.</b>"; here that symbol
            // becomes the plain '.' terminal.
            RuleTransforms.substituteSymbol("<b>.</b>", "'.'", ret);
            RuleTransforms.printSelectedRules("create", ret);
            return ret;
        }

        /// <summary>
        /// Returns the prebuilt serialized rule set from resources rather than running
        /// extractRules; the cast throws InvalidCastException if the resource holds another type.
        /// </summary>
        public static StreamableSet<RuleTuple> getRules()
        {
            return (StreamableSet<RuleTuple>)ReadResourceFiles.ReadResource(FileResouces.SerializedSqlBNF);
        }

        /// <summary>
        /// The guards stop recursion in this order: a head already in output, which also ends
        /// cycles between rules that refer to each other; a name already in notFound; a name
        /// containing "XML" or "xml" (mixed case such as "Xml" passes); and the exact name "hint".
        /// After that, the fixes file is tried first and the downloaded page only if it has no such
        /// rule.
        /// </summary>
        private static void recursiveCollectBNF(StreamableSet<RuleTuple> output, string masterRuleName)
        {
            if (contains(output, masterRuleName))
            {
                return;
            }
            if (notFound.Contains(masterRuleName))
            {
                return; //since its in the not found list as above
            }
            if (masterRuleName.Contains("XML") || masterRuleName.Contains("xml"))
            {
                return;
            }
            if ("hint".Equals(masterRuleName))
            {
                return; // case sensitive trouble
            }
            if (!fetchFromFixes(output, masterRuleName))
            {
                fetchFromDocWebsite(output, masterRuleName);
            }
        }

        /// <summary>
        /// Tries the rule name as a page and then with an "s" appended, e.g. "column" then
        /// "columns". The whole token span must derive a single bnf, or an error is printed and
        /// nothing is added.
        /// </summary>
        private static void fetchFromDocWebsite(StreamableSet<RuleTuple> output, string masterRuleName)
        {
            string masterBNFurl = "http://grammar-docs.example/sql_grammar/sqlbnf/bnffiles";
            string fullBNFurl = masterBNFurl + "/" + masterRuleName + ".htm";
            string bnfs = readURL(fullBNFurl);
            if (bnfs == null)
            {
                fullBNFurl = masterBNFurl + "/" + masterRuleName + "s.htm";
                bnfs = readURL(fullBNFurl);
            }
            if (bnfs == null)
            {
                return;
            }

            List<LexerToken> src = LexerToken.parse(bnfs, false, false);
            // correctDots rewrites tokens in place and must run before the chart is built from
            // them.
            correctDots(src);
            Matrix items0 = cyk.initArray1(src);
            int n = items0.Count;
            cyk.closure(items0, 0, n + 1, null, -1);
            ParseNode root = cyk.forest(n, items0);
            if (!root.contains(cyk.symbolIndexes.get("bnf")))
            {
                System.Console.WriteLine("ERROR: failed to parse >>>" + fullBNFurl + "<<< to bnf");
                return;
            }
            // bnf looks only at the root's direct children for the rawbnf to expand.
            bnf(output, root, masterRuleName, src);
        }

        /// <summary>
        /// Linear scan over all heads, done for every leaf reference, so the cost grows with the
        /// size of the set.
        /// </summary>
        private static bool contains(StreamableSet<RuleTuple> ret, string masterRuleName)
        {
            foreach (RuleTuple rule in ret)
            {
                if (rule.head.Equals(masterRuleName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Parses the whole fixes file as one bnflist. On failure it prints the input around the
        /// gap between the first two top-level fragments and throws. Example: a=120 and b=95 are
        /// swapped, then characters 75 to 140 are shown, clamped to the input bounds.
        /// </summary>
        private static ParseNode parseFixesFile(List<LexerToken> src, string input)
        {
            correctDots(src);
            Matrix items0 = cyk.initArray1(src);
            int n = items0.Count;
            cyk.closure(items0, 0, n + 1, new TreeMap<int, int>(), -1);
            ParseNode root = cyk.forest(n, items0);

            if (!root.contains(cyk.symbolIndexes.get("bnflist")))
            {
                ParseNode first = null;
                ParseNode second = null;
                // Keeps only the first two fragments; later ones are ignored.
                foreach (ParseNode n1 in root.topLevel)
                {
                    if (first == null)
                    {
                        first = n1;
                    }
                    else
                    {
                        if (second != null)
                        {
                            break;
                        }
                        else
                        {
                            second = n1;
                        }
                    }
                }
                int a = src[first.to - 1].end;
                int b = src[second.from].begin;
                int q;
                if (a > b)
                {
                    q = a;
                    a = b;
                    b = q;
                }
                int start = Math.Max(0, a - 20);
                int end = Math.Min(input.Length, b + 20);
                System.Console.WriteLine("..." + input.Substring(start, Math.Max(0, end - start)) + "...\n");
                // A parse error here aborts the whole collection, so every block in the fixes file
                // must parse.
                throw new System.Exception("Parse error in SqlBnf.fixed");
            }
            return root;
        }

        /// <summary>
        /// Every call reads and parses the whole fixes file again, once per collected rule name.
        /// </summary>
        private static bool fetchFromFixes(StreamableSet<RuleTuple> output, string masterRuleName)
        {
            string input = Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser.Service.readFile(@"/devuser/odt/sqlparser/sqlparser.net/dbtools/parser/plsql/SqlBnf.fixed");
            List<LexerToken> src = LexerToken.parse(input, false, false);
            ParseNode root = parseFixesFile(src, input);
            return descend(root, output, masterRuleName, src);
        }

        /// <summary>
        /// Depth-first search for a node that derives bnf and has a direct identifier child whose
        /// text equals the rule name. The comparison is case-sensitive, and the first match expands
        /// that block and ends the search.
        /// </summary>
        private static bool descend(ParseNode root, StreamableSet<RuleTuple> output, string masterRuleName, List<LexerToken> src)
        {
            if (root.contains(cyk.symbolIndexes.get("bnf")))
            {
                foreach (ParseNode n2 in root.children())
                {
                    if (n2.contains(cyk.symbolIndexes.get("identifier")))
                    {
                        if (masterRuleName.Equals(n2.content(src)))
                        {
                            bnf(output, root, masterRuleName, src);
                            return true;
                        }
                    }
                }
            }
            foreach (ParseNode n1 in root.children())
            {
                if (descend(n1, output, masterRuleName, src))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A dot with no dot on either side is a literal SQL dot and becomes a bold identifier
        /// token, e.g. the middle token of "a . b". Dots in a run such as "..." stay as dot tokens
        /// so the repetition forms of block can match them.
        /// </summary>
        private static void correctDots(List<LexerToken> src)
        {
            int index_09 = -1;
            foreach (LexerToken lt in src)
            {
                index_09++;
                if (".".Equals(lt.content))
                { //determine if its a terminal or delimiter
                    if (index_09 == 0 || !".".Equals(src[index_09 - 1].content))
                    {
                        if (index_09 == src.Count - 1 || !".".Equals(src[index_09 + 1].content))
                        {
                            lt.content = "<b>.</b>";
                            lt.type = Token.IDENTIFIER;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Links the head to the span name of its first rawbnf child and expands that child; a bnf
        /// node always has one, so the throw signals an unexpected tree.
        /// </summary>
        private static void bnf(StreamableSet<RuleTuple> output, ParseNode node, string head, List<LexerToken> src)
        {
            foreach (ParseNode n1 in node.children())
            {
                if (n1.contains(cyk.symbolIndexes.get("rawbnf")))
                {
                    output.Add(new RuleTuple(head, new string[] { ruleName(head, n1) }));
                    evaluate(output, n1, head, src, false);
                    return;
                }
            }
            throw new System.Exception("no rawbnf child");
        }

        /// <summary>
        /// A single-token node becomes a leaf rule. It is a quoted terminal when inside bold text
        /// or when it is one of the listed characters, so "(" at tokens 3..4 under "create" gives
        /// create[3,4) -&gt; '('. Any other token becomes a reference, e.g. create[5,6) -&gt;
        /// column_name, and its definition is then collected.
        /// </summary>
        private static void evaluate(StreamableSet<RuleTuple> output, ParseNode node, string head, List<LexerToken> src, bool isBold)
        {
            if (node.to == node.from + 1)
            {
                string id = src[node.from].content;
                if (id.Length == 1)
                {
                    foreach (char c in identifiers)
                    {
                        if (id[0] == c)
                        {
                            isBold = true;
                        }
                    }
                }
                if (isBold)
                {
                    output.Add(new RuleTuple(ruleName(head, node), new string[] { "'" + id + "'" }));
                    return;
                }
                output.Add(new RuleTuple(ruleName(head, node), new string[] { id }));
                // Only FileNotFoundException is absorbed: the name is logged, printed with its
                // referrer and added to notFound. Any other exception propagates and ends the
                // collection.
                if (!contains(output, id) && !notFound.Contains(id))
                {
                    try
                    {
                        recursiveCollectBNF(output, id);
                    }
                    catch (System.IO.FileNotFoundException fe)
                    {
                        Logger.getLogger("SqlRules").log(LoggerLevel.WARNING, fe.StackTrace, fe);
                        System.Console.WriteLine(head + " -> " + id);
                        notFound.Add(id);
                    }
                }
                return;
            }
            // Bold text with a rawbnf inside is expanded with isBold set, which makes every leaf
            // below it a quoted terminal. Otherwise the bracket, bar and angle children are
            // gathered in order as quoted terminals for a single rule.
            if (node.contains(cyk.symbolIndexes.get("boldrawbnf")))
            {
                List<string> terms = new List<string>();
                foreach (ParseNode child in node.children())
                {
                    if (child.contains(cyk.symbolIndexes.get("rawbnf")))
                    {
                        output.Add(new RuleTuple(ruleName(head, node), new string[] { ruleName(head, child) }));
                        evaluate(output, child, head, src, true);
                        return;
                    }
                    if (child.contains(cyk.symbolIndexes.get("lt")) || child.contains(cyk.symbolIndexes.get("gt"))
                        || child.contains(cyk.symbolIndexes.get("'['")) || child.contains(cyk.symbolIndexes.get("']'"))
                        || child.contains(cyk.symbolIndexes.get("'{'")) || child.contains(cyk.symbolIndexes.get("'}'"))
                        || child.contains(cyk.symbolIndexes.get("'|'")))
                    {
                        terms.Add("'" + src[child.from].content + "'");
                    }
                }
                if (terms.Count > 0)
                {
                    output.Add(new RuleTuple(ruleName(head, node), terms));
                    return;
                }
            }
            else if (node.contains(cyk.symbolIndexes.get("qualifid")))
            {
                // A dotted pair is copied as its three raw token texts without quotes, so the node
                // must have exactly three children.
                string[] body = new string[3];
                int i1 = 0;
                foreach (ParseNode n1 in node.children())
                {
                    body[i1] = src[n1.from].content;
                    i1++;
                }
                output.Add(new RuleTuple(ruleName(head, node), body));
                return;
            }
            else
            {
                // Any other node is classified by the shape of its children and expanded by eval.
                BnfTypes bnfType = GetBnfType(node);
                eval(bnfType, output, node, head, src, isBold);
            }
        }

        /// <summary>
        /// Gives a nonterminal name from the head and the node's half-open token span, e.g. head
        /// create with a node covering tokens 4 to 9 gives "create[4,9)"; the same span under the
        /// same head always maps to the same name.
        /// </summary>
        private static string ruleName(string head, ParseNode n)
        {
            return head + "[" + n.from + "," + n.to + ")";
        }

        /// <summary>
        /// Each case links the node's name to its child names and then recurses into those
        /// children. The child indexes follow the markup grammar: 0 and 2 for alternation, 0 and 1
        /// for sequence, and 1 for the bracketed body.
        /// </summary>
        private static void eval(BnfTypes bnfType, StreamableSet<RuleTuple> output, ParseNode n, string head, List<LexerToken> input, bool isBold)
        {
            ParseNode[] children = n.children().toArray();
            switch (bnfType)
            {
                case BnfTypes.UNION:
                    output.Add(new RuleTuple(ruleName(head, n), new string[] { ruleName(head, children[0]) }));
                    output.Add(new RuleTuple(ruleName(head, n), new string[] { ruleName(head, children[2]) }));
                    evaluate(output, children[0], head, input, isBold);
                    evaluate(output, children[2], head, input, isBold);
                    break;
                case BnfTypes.JOIN:
                    output.Add(new RuleTuple(ruleName(head, n), new string[] { ruleName(head, children[0]), ruleName(head, children[1]) }));
                    evaluate(output, children[0], head, input, isBold);
                    evaluate(output, children[1], head, input, isBold);
                    break;
                case BnfTypes.OPT:
                    output.Add(new RuleTuple(ruleName(head, n), new string[] { ruleName(head, children[1]) }));
                    output.Add(new RuleTuple(ruleName(head, n), new string[] { })); //epsilon
                    evaluate(output, children[1], head, input, isBold);
                    break;
                case BnfTypes.ITER0:
                    output.Add(new RuleTuple(ruleName(head, n), new string[] { ruleName(head, children[1]) }));
                    // Together with the rule to the body, X -> X X yields one or more copies, and
                    // the empty rule below extends that to zero or more.
                    output.Add(new RuleTuple(ruleName(head, n), new string[] { ruleName(head, n), ruleName(head, n) }));
                    output.Add(new RuleTuple(ruleName(head, n), new string[] { })); //epsilon
                    evaluate(output, children[1], head, input, isBold);
                    break;
                case BnfTypes.ITER1:
                    output.Add(new RuleTuple(ruleName(head, n), new string[] { ruleName(head, children[1]) }));
                    // Same doubling as above but with no empty rule, so at least one copy is
                    // required.
                    output.Add(new RuleTuple(ruleName(head, n), new string[] { ruleName(head, n), ruleName(head, n) }));
                    evaluate(output, children[1], head, input, isBold);
                    break;
                case BnfTypes.GRP:
                    output.Add(new RuleTuple(ruleName(head, n), new string[] { ruleName(head, children[1]) }));
                    evaluate(output, children[1], head, input, isBold);
                    break;
                default:
                    throw new System.Exception("Unknown op: " + bnfType);
            }
        }

        /// <summary>
        /// Classifies a node by its first child and its child count. For example, "[ a ]" (3
        /// children) is OPT, "[ a ] . . ." (6) is ITER0, "{ a }" (3) is GRP and "{ a } . . ." (6)
        /// is ITER1. Without a bracket, three children with a bar in the middle are UNION and two
        /// children are JOIN. Any other shape is Unknown, which makes eval throw.
        /// </summary>
        public static BnfTypes GetBnfType(ParseNode n)
        {
            ParseNode[] children = n.children().toArray();
            ParseNode child = children[0];
            if (child.contains(cyk.symbolIndexes.get("'['")))
            {
                child = children[2];
                if (!child.contains(cyk.symbolIndexes.get("']'")))
                {
                    return BnfTypes.Unknown;
                }
                if (children.Length == 6)
                {
                    child = children[3];
                    if (!child.contains(cyk.symbolIndexes.get("'.'")))
                    {
                        return BnfTypes.Unknown;
                    }
                    return BnfTypes.ITER0;
                }
                else
                {
                    return BnfTypes.OPT;
                }
            }
            else if (child.contains(cyk.symbolIndexes.get("'{'")))
            {
                child = children[2];
                if (!child.contains(cyk.symbolIndexes.get("'}'")))
                {
                    return BnfTypes.Unknown;
                }
                if (children.Length == 3)
                {
                    return BnfTypes.GRP;
                }
                else if (children.Length == 6)
                {
                    child = children[3];
                    if (!child.contains(cyk.symbolIndexes.get("'.'")))
                    {
                        return BnfTypes.Unknown;
                    }
                    return BnfTypes.ITER1;
                }
            }
            else
            {
                child = children[1];
                if (children.Length == 3 && child.contains(cyk.symbolIndexes.get("'|'")))
                {
                    return BnfTypes.UNION;
                }
                else if (children.Length == 2)
                {
                    return BnfTypes.JOIN;
                }
            }
            return BnfTypes.Unknown;
        }

        /// <summary>
        /// Reads the page in 4096-character chunks until read returns zero or less, then cuts the
        /// text at the first "&lt;p&gt;Note:" and then at the first "Note:", in each case only if
        /// found past position 0. A closing pre tag is appended if neither case of it appears, so
        /// the markup grammar can close the block. Example: "&lt;pre&gt;a b Note: x" becomes
        /// "&lt;pre&gt;a b &lt;/pre&gt;".
        /// </summary>
        private static string readURL(string masterBNFurl)
        {
            char[] buff = new char[4096];
            int length = 0;
            // The whole address, path included, is lowercased before opening.
            URL downloader = new URL(masterBNFurl.ToLower());
            InputStream input = downloader.openStream();
            if (input == null)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder(); //protect reader
            length = input.read(buff, 0, buff.Length);
            sb = new StringBuilder();
            while (length > 0)
            {
                // The buffer keeps stale characters past the last read, so only the first length
                // characters of it are appended.
                sb.Append((new string(buff)).Substring(0, length));
                length = input.read(buff, 0, buff.Length);
            }
            input.close();
            string s = sb.ToString();
            int idx = s.IndexOf("<p>Note:"); //cut trailing messages
            if (idx > 0)
            {
                s = s.Substring(0, idx);
            }

            idx = s.IndexOf("Note:"); //cut trailing messages
            if (idx > 0)
            {
                s = s.Substring(0, idx);
            }

            idx = s.IndexOf("</pre>");//fix end of preamble
            if (idx < 0)
            {
                idx = s.IndexOf("</PRE>");//fix end of preamble
            }
            if (idx < 0)
            {
                s = s + "</pre>";
            }
            return s;
        }

        /// <summary>
        /// Wraps the path in a URL without checking it first.
        /// </summary>
        public static URL getResource(string fullPath)
        {
            return new URL(fullPath);
        }
    }
}
