/*
 * Represents one grammar rule as a head symbol plus an ordered right-hand-side symbol array, with
 * ordering, text rendering and line-based streaming. Rules compare by head, then by rhs length,
 * then symbol by symbol, so a sorted set keeps rules with the same head next to each other.
 * printRules relies on that grouping when it passes each rule's predecessor to toHTML, which
 * prints a head only when it changes. toString and ReadFromStream share the 'head: a b c' line
 * format, which WriteToStream emits and ReadFromStream splits back apart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser {
    [Serializable]
    public class RuleTuple : System.IComparable, Streamable {
        public string head;
        public string[] rhs;

        public RuleTuple(string h, List<string> r) {
            head = h;
            // Copies the list into a new array, so later changes to r do not reach this rule.
            rhs = new string[r.Count];

            int i = 0;
            foreach (string rr in r)
                rhs[i++] = rr;
        }

        public RuleTuple(string h, string[] r) {
            head = h;
            // Keeps the given array itself rather than a copy, so later changes to r show up in
            // rhs.
            rhs = r;
        }

        public RuleTuple() {
        }

        public bool equals(Object obj) {
            return CompareTo(obj) == 0;
        }

        public int hashCode() {
            throw new Exception("hashCode inconsistent with equals");
        }

        public int CompareTo(Object obj) {
            RuleTuple r = (RuleTuple)obj;

            // A null head on this rule counts as equal on head and falls through to the rhs
            // checks; a cast failure throws when obj is not a RuleTuple.
            int v = head == null ? 0 : head.CompareTo(r.head);
            if (v != 0) return v;
            // A shorter rhs sorts first: comparing 'a: x' with 'a: x y' returns 1 - 2 = -1 before
            // any symbol is looked at.
            if (rhs.Length != r.rhs.Length) return rhs.Length - r.rhs.Length;
            for (int i = 0; i < rhs.Length; i++) 
                if (rhs[i].CompareTo(r.rhs[i]) != 0) return rhs[i].CompareTo(r.rhs[i]);
            return 0;
        }

      /**
        * if you think your grammar is unambiguous, you might find it's not when you see that you can't scan this code!
        */
      public bool ignore(string keyword, string bra, string ket) {
        // Returns true only when keyword occurs at or after the first bra symbol and before the
        // first ket symbol. For example, rhs ( a k ) with keyword k returns true, while k ( a )
        // returns false because k comes before bra.
        bool inbra = false;
        foreach (string s in rhs) {
          if (s.Equals(bra)) inbra = true;
          if (inbra && s.Equals(keyword)) return true;
          if (s.Equals(ket)) return false;
        }
        return false;
      }

        /**
        * toString produces a string that when parsed again results in this
        */
        public string toString() {
            StringBuilder sb = new StringBuilder();
            if (head != null) sb.Append(head + ":");
            // Each symbol is preceded by one space, giving lines such as 'expr: term + term'.
            foreach (string s in rhs)
                sb.Append(" " + s);
            return sb.ToString();
        }

        /**
         * printRules producs a flatter form for easier visualization
         */
        public static void printRules(StreamableSet<RuleTuple> rules) {
            RuleTuple pred = null;
            foreach (RuleTuple r in rules) {
                System.Console.WriteLine(r.toHTML(pred));
                pred = r;
            }
        }

        /**
         * similar to toString but produces html output with nice indenting)
         */
        public string toHTML(RuleTuple predecessor) {
            StringBuilder sb = new StringBuilder();
            // The head is printed only when it differs from the predecessor's head. Both forms end
            // at column 12: 'expr:' is 5 characters, plus 12 - 4 - 2 = 6 spaces and one more space
            // from txt; the bar form is 10 spaces plus '| '.
            if (predecessor == null || !predecessor.head.Equals(head))
                sb.Append(head + ":" + identln(12 - head.Length - 2, " "));
            else sb.Append(identln(10, "| "));

            foreach (string s in rhs) {
                // A symbol starting with a single quote is wrapped in double quotes with only its
                // leading character removed; anything after it is kept as is.
                if (s.StartsWith("'"))
                    sb.Append(" \"" + s.Substring(1, s.Length - 1) + "\"");
                else sb.Append(" " + s);
            }

            return sb.ToString();
        }

        /**
         * identation-String of length n
         */
        public static string identln(int level, string txt) {
            StringBuilder sb = new StringBuilder();
            // A zero or negative level adds no spaces, so a head longer than 10 characters gets
            // just txt.
            for (int i = 0; i < level; i++)
                sb.Append(" ");
            sb.Append(txt);
            return sb.ToString();
        }


        public static void memorizeRules(StreamableSet<RuleTuple> rules, String location) {
            // Writes the whole set as one object; getRules reads a set in that form back from a
            // URL.
            OutputStream os = new OutputStream(location);
            os.writeObject(rules);
            os.close();
        }

        public static StreamableSet<RuleTuple> getRules(URL u) {

            InputStream r = u.openStream();
            StreamableSet<RuleTuple> cr = (StreamableSet<RuleTuple>)r.readObject();
            r.close();
            return cr;
        }

        /*
        * RuleTuples are streamed as Strings
        */
        public int WriteToStream(OutputStream ostrm) {
            ostrm.WriteLine(toString());
            return 0;
        }


        public int ReadFromStream(InputStream istrm) {
            string s = istrm.ReadLine();
            // Splits at the first colon. The rhs starts two characters later to skip the colon and
            // the single space that toString writes. A line 'expr:' yields an empty rhs because
            // div + 2 exceeds the length.
            int div = s.IndexOf(':');
            head = s.Substring(0, div);
            rhs = div + 2 > s.Length ? new string[0] : s.Substring(div + 2).Split(' ');
            return 0;
        } 
    }
}
