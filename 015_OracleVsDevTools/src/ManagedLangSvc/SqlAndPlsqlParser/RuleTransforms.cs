/*
 * Rewrites a grammar held as a set of RuleTuple rules, each a head symbol with an array of
 * right-side symbols, and prints it for inspection. substituteAll keeps picking a head whose only
 * rule has a one-symbol right side. substituteSymbol then replaces that head everywhere by its
 * symbol, and removeRule drops the head's rule. eliminateEmptyProductions handles one head with an
 * empty rule per pass, adding copies of rules with that symbol left out, until no empty rule
 * remains. The static exceptions list lives for the whole process, so refused symbols stay skipped
 * in every later call.
 */
using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
    public class RuleTransforms
    {
        /// <summary>
        /// Symbols that substituteSymbol refused to replace; substituteAll skips them, which keeps
        /// its loop from choosing the same unchanged symbol forever.
        /// </summary>
        private static List<string> exceptions = new List<string>();

        /// <summary>
        /// Matches are collected into a separate set first, so src is changed only after its
        /// enumeration ends.
        /// </summary>
        public static void removeRule(String head,StreamableSet<RuleTuple> src) {
            StreamableSet<RuleTuple> set = new StreamableSet<RuleTuple>();
            foreach(RuleTuple o in src)
            {
                if(head.Equals(o.head))
                    set.Add(o);
            }
            src.removeAll(set);
        }

        public static void substituteSymbol(String symbol,String alias,StreamableSet<RuleTuple> src) {
            // A symbol without a trailing ')' is never replaced by an alias that ends with one;
            // the symbol is recorded in exceptions and the grammar is left untouched.
            if(!symbol.EndsWith(")") && alias.EndsWith(")")) {
                exceptions.Add(symbol);
                return;
            }
            
            System.Console.WriteLine(symbol + "-->" + alias);
            // Rewrites each rhs array in place; e.g. if A: B is A's only rule, X: A c becomes X: B
            // c, and the removeRule call below then drops A: B.
            foreach(RuleTuple o in src)
            {
                for(int i=0;i<o.rhs.Length;i++)
                    if(o.rhs[i].Equals(symbol))
                    o.rhs[i]=alias;
            }
            removeRule(symbol,src);    
        }

        public static void substituteAll(StreamableSet<RuleTuple> src) {
            // Every substitution changes which heads qualify, so each pass rescans the whole set;
            // the loop ends when no candidate is left.
            while(true) {
                string symbol=null;
                string alias=null;
                foreach(RuleTuple t1 in src)
                {
                    bool flag=true;
                    foreach(RuleTuple t2 in src)
                    {
                        // Any other, unequal rule with the same head disqualifies t1, so only
                        // heads with exactly one rule are candidates.
                        if(t1.head.Equals(t2.head) && !t1.Equals(t2)) {
                            flag=false;
                            break;
                        }
                    }
                    // t1 is the only rule for head t1.head
                    // we can execute substitution
                    if(flag && t1.rhs.Length==1) {
                        symbol = t1.head;
                        alias  = t1.rhs[0];
                        // A candidate listed in exceptions is reset to null and the scan moves on
                        // to the next rule.
                        if(!exceptions.Contains(symbol))
                            break;
                        symbol=null;
                    }
                }
                if(symbol==null)
                    break;
                if(alias==null)
                    return;
                substituteSymbol(symbol,alias,src);
            }
        }

        /// <summary>
        /// Repeatedly eliminates empty productions until none remain.
        /// </summary>
        public static StreamableSet<RuleTuple> eliminateEmptyProductions(StreamableSet<RuleTuple> input) {
            // Each pass returns a new set, or null when nothing is left to do; results keeps the
            // last non-null set, so an input with no empty rule is returned as the same object.
            StreamableSet<RuleTuple> results = null;
            StreamableSet<RuleTuple> r2 = input;
            do {
                results = r2;
                r2 = eliminateEmptyProduction(results);
            } while(r2!=null);
            return results;
        }

        /// <summary>
        /// eliminates empty productions in grammar rules
        /// epsilon productions are removed and extended if one of epsilon- production symbol detected in right hand side.
        /// </summary>
        private static StreamableSet<RuleTuple> eliminateEmptyProduction(StreamableSet<RuleTuple> rules) {
            StreamableSet<RuleTuple> newRuleSet = new StreamableSet<RuleTuple> ();
            // Only the first head found with an empty right side is handled in this pass; empty
            // rules of other heads wait for later passes.
            String epsilonnull=null;
            foreach(RuleTuple rt in rules){   
                if(rt.rhs.Length==0) {
                    epsilonnull=rt.head;
                    break;
                }
            }
            if(epsilonnull==null)
                return null;

            int countEmptySymbols;
            foreach(RuleTuple t in rules) {
                if(t.head==null) {
                continue;
            }
                // Drops the empty rule itself; other rules for the same head are kept.
                if(t.head.Equals(epsilonnull) && t.rhs.Length==0) {
                    continue;
                }                
                countEmptySymbols=0;
                for(int k=0;k<t.rhs.Length;k++) {
                    if(epsilonnull.Equals(t.rhs[k]))
                        countEmptySymbols++;
                }
                newRuleSet.Add(t);
                // One occurrence keeps the rule and also adds it without that symbol: S: a E b
                // adds S: a b, and S: E adds an empty S rule for a later pass to handle.
                if(countEmptySymbols==1) {
                    for(int k=0;k<t.rhs.Length;k++) {
                        if(epsilonnull.Equals(t.rhs[k])) {
                            String[] msf=new String[t.rhs.Length-1];
                            for(int j=0;j<t.rhs.Length-1;j++)
                                if(j<k)
                                    msf[j]=t.rhs[j];
                                else if(j>=k)
                                    msf[j]=t.rhs[j+1];
                            newRuleSet.Add(new RuleTuple(t.head,msf)); // added missing new rule with no - epsilon
                        }
                    }
                } 
                else if(countEmptySymbols==2) {
                    // Two occurrences add three variants: msf1 without the first, msf2 without the
                    // second, and msf3 without both. S: a E b E c adds a b E c, a E b c and a b c.
                    // A right side made of just the two occurrences is kept as it is.
                    if(t.rhs.Length!=2) {
                        String[] msf1=new String[t.rhs.Length-1];
                        String[] msf2=new String[t.rhs.Length-1];
                        String[] msf3=new String[t.rhs.Length-2];
                        int count=0;
                        // count is the number of occurrences passed so far, so each kept symbol's
                        // index shifts left by the occurrences already dropped from that array.
                        for(int k=0;k<t.rhs.Length;k++) {
                            if(epsilonnull.Equals(t.rhs[k])) {
                                if(count==0) {
                                    msf2[k]=t.rhs[k];
                                }
                                else if(count==1) {
                                    msf1[k-1]=t.rhs[k];
                                }
                                count++;
                            } else {
                                msf1[k-((count>0) ? 1 : 0)]=t.rhs[k];
                                msf2[k-((count>1) ? 1 : 0)]=t.rhs[k];
                                msf3[k-count]              =t.rhs[k];
                            }
                        }
                        newRuleSet.Add(new RuleTuple(t.head,msf1));// added missing new rule with no - epsilon
                        newRuleSet.Add(new RuleTuple(t.head,msf2));// added missing new rule with no - epsilon
                        newRuleSet.Add(new RuleTuple(t.head,msf3));// added missing new rule - ordinarily its epsilon; checking...
                    }
                } 
                else if (countEmptySymbols>2) {
                    // Three or more occurrences are not expanded; the whole call fails and reports
                    // the rule text.
                    throw new Exception("countEmptySymbols > 2 " + t.toString());
                }
            }
            return newRuleSet;
        }

        public static void printRulesHierachy(String name,StreamableSet<RuleTuple> rules) {
            System.Console.WriteLine("-------------Rules Hierachy------------");
            // A '[' cuts name to its prefix for filtering, e.g. "expr[2]" selects heads starting
            // with "expr"; when '[' is missing or at index 0, the whole name is used.
            int index = name.IndexOf('[');
            List<RuleTuple> subset = new List<RuleTuple>();

            foreach(RuleTuple o in rules)
            {
                if(o.head.StartsWith(index>0 ? name.Substring(0,index) : name))
                    subset.Add(o);
            }
            printRule(name,subset,0);
            System.Console.WriteLine("-------------------------------------");
        }

        /// <summary>
        /// Recurses into every rhs symbol with a deeper indent; a head already on the current path
        /// is not expanded again.
        /// </summary>
        private static void printRule(String name,List<RuleTuple>  subset,int offset) {
            printRule(name,subset,offset,new HashSet<string>());
        }

        /// <summary>
        /// path holds only the heads on the current branch; removing name at the end lets it expand
        /// again under another branch, so only cycles are cut. A symbol with no rule in subset
        /// prints nothing.
        /// </summary>
        private static void printRule(String name,List<RuleTuple> subset,int offset,HashSet<string> path) {
            if(!path.Add(name))
                return;
            foreach(RuleTuple o in subset) {
                if(o.head.Equals(name)) {
                    Service.identln(offset,o.toString());
                    for(int i=0;i<o.rhs.Length;i++)
                        printRule(o.rhs[i],subset,offset+1,path);
                }
            }
            path.Remove(name);
        }

        public static void print(StreamableSet<RuleTuple> rules) {
            foreach(RuleTuple o in rules) {
                System.Console.WriteLine(o.toString() + ";");
            }
        }
        public static void printSelectedRules(String name,StreamableSet<RuleTuple> rules) {
            System.Console.WriteLine("-------------Rules---------------");
            foreach(RuleTuple o in rules)
            {
                // Substring match on the whole rule text, so name hits heads and right-side
                // symbols, including longer symbols that contain it.
                if(o.toString().Contains(name))
                    System.Console.WriteLine(o.toString());
            }
            System.Console.WriteLine("-------------------------------------");
        }

    }
}
