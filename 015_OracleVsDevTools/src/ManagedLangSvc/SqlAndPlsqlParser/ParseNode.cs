/*
 * Holds one node of a parse over a token list: a half-open interval [from, to) of token indexes,
 * the grammar symbols it stands for, and its sub-nodes, which are either a binary pair (lft, rgt)
 * or a set in topLevel. Symbol ids come from content(), which combines payloadIn and payloadOut
 * through the tables of the shared cyk object. children() hides auxiliary nodes by splicing in
 * their own children. descendants, intermediates, parent, ancestor, descendant and leafAtPos all
 * walk that filtered view. printBinaryTree, findBraces and moveInterval walk lft, rgt and topLevel
 * directly.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
	public class ParseNode : IComparable
	{
		/// <summary>
		/// Start index, inclusive; to is exclusive, so a node over one token has to == from + 1.
		/// </summary>
		public int from;
		public int to;
		public ParseNode lft, rgt;
		/// <summary>
		/// A value of -1 marks a payload as absent; content() picks its case from which of the two
		/// are -1.
		/// </summary>
		private int payloadIn;
		public int payloadOut;
		/// <summary>
		/// When set, children() and moveInterval use only this set and ignore lft and rgt.
		/// </summary>
		public Set<ParseNode> topLevel;
		private CYK cyk;

		// Unfortunately, the IDictionary<> interface stuff won't sort for you
		//    Node objects must then report back somehow whether one Node is bigger/smaller than another Node
		public int CompareTo(object obj)
		{
			// Orders by start, then by end, so [2,5) sorts before [2,7) with result -2.
			ParseNode obj2 = (ParseNode)obj;

			if (from != obj2.from)
			{
				return from - obj2.from;
			}

			return to - obj2.to;
		}

		public virtual string toString()
		{
			return toString(0);
		}

		/// <summary>
		/// Pre-order over the filtered children: this node first, then each child's whole subtree
		/// in turn.
		/// </summary>
		public List<ParseNode> descendants()
		{
			List<ParseNode> retval = new List<ParseNode>();

			retval.Add(this);

			foreach (ParseNode node in children())
			{
				retval.AddRange(node.descendants());
			}

			return retval;
		}

		public List<ParseNode> ancestors(int pos)
		{
			return intermediates(pos, pos + 1);
		}

		/// <summary>
		/// Collects every node whose interval covers [head, tail), starting with this one and
		/// descending only into covering children, so outer nodes come before inner ones.
		/// </summary>
		public List<ParseNode> intermediates(int head, int tail)
		{
			List<ParseNode> retval = new List<ParseNode>();

			if (from <= head && tail <= to)
				retval.Add(this);

			foreach (ParseNode node in children())
				if (node.from <= head && tail <= node.to)
					retval.AddRange(node.intermediates(head, tail));

			return retval;
		}

		/// <summary>
		/// Climbs from the node whose span is exactly [head, tail), one parent at a time, until a
		/// parent holds the symbol; returns null once the parent found is this node itself.
		/// </summary>
		public ParseNode ancestor(int head, int tail, int content)
		{
			ParseNode parentNode = parent(head, tail);

			if (parentNode == this)
				return null;

			if (parentNode.contains(content))
				return parentNode;

			return ancestor(parentNode.from, parentNode.to, content);
		}

		/// <summary>
		/// Descends into the first child that covers [head, tail) only, returning it if it holds
		/// the symbol and otherwise searching below it; null when no child covers the span.
		/// </summary>
		public ParseNode descendant(int head, int tail, int content)
		{
			foreach (ParseNode node in children())
			{
				if (node.from <= head && tail <= node.to)
				{
					if (node.contains(content))
						return node;
					else
						return node.descendant(head, tail, content);
				}
			}

			return null;
		}

		/// <summary>
		/// Checks the covering nodes outermost first and returns the first one with a child
		/// spanning exactly [head, tail).
		/// </summary>
		public ParseNode parent(int head, int tail)
		{
			foreach (ParseNode middleNode in intermediates(head, tail))
			{
				foreach (ParseNode child in middleNode.children())
				{
					if (child.from == head && child.to == tail)
						return middleNode;
				}
			}

			return null;
		}

		private void print(int depth)
		{
			Console.WriteLine(toString(depth));
		}

		/// <summary>
		/// Follows the child whose interval holds pos and stops at a childless node that starts at
		/// pos; null if no such path exists.
		/// </summary>
		public ParseNode leafAtPos(int pos)
		{
			if (this.children().Count == 0 && pos == from)
				return this;

			foreach (ParseNode node in children())
			{
				if (node.from <= pos && pos < node.to)
					return node.leafAtPos(pos);
			}

			return null;
		}

		/// <summary>
		/// Keyed by the node's span, so a nested node with the same span overwrites its parent's
		/// entry with a larger depth.
		/// </summary>
		private void calculateDepth(Map<int, int> depthMap, int depth)
		{
			depthMap.put(Service.pair(from, to), depth);
			foreach (ParseNode node in children())
				node.calculateDepth(depthMap, depth + 1);
		}

		private Map<int, int> calculateDepth()
		{
			Map<int, int> depthMap = new Map<int, int>();
			calculateDepth(depthMap, 0);
			return depthMap;
		}

		public void printTree()
		{
			Map<int, int> depthMap = calculateDepth();
			int myCounter = 0;
			foreach (ParseNode node in descendants())
			{
				// The counter is tested before it is incremented, so at most 501 nodes are
				// printed.
				if (myCounter++ > 500)
					break;
				int depth = depthMap.get(Service.pair(node.from, node.to));
				node.print(depth);
			}
		}

		/// <summary>
		/// Prints the raw structure, auxiliary nodes included, which printTree hides.
		/// </summary>
		public void printBinaryTree(int depth)
		{
			print(depth);
			if (lft != null) lft.printBinaryTree(depth + 1);
			if (rgt != null) rgt.printBinaryTree(depth + 1);
			if (topLevel != null)
			{
				foreach (ParseNode node in topLevel)
					node.printBinaryTree(depth + 1);
			}
		}

		public string content(List<LexerToken> src)
		{
			StringBuilder retval = new StringBuilder();
			// Joins token texts with no separator between them.
			for (int i = from; i < to; i++) retval.Append(src[i].content);
			return retval.ToString();
		}

		public Set<int> content()
		{
			Set<int> retval = null;

			if (payloadIn == -1 && payloadOut == -1)
				return new Set<int>();

			if (payloadIn == -1 && payloadOut != -1)
			{
				retval = new Set<int>();
				retval.Add(payloadOut);
				return retval;
			}

			if (payloadIn != -1 && payloadOut == -1)
			{
				retval = new Set<int>();
				retval.addAll(cyk.singleRhsRules[payloadIn]);
				return retval;
			}

			retval = new Set<int>();
			// Both payloads present: keeps each id i in singleRhsRules[payloadIn] whose own
			// singleRhsRules[i] holds payloadOut. With singleRhsRules[3] = {7, 9}, payloadOut 4,
			// and only singleRhsRules[7] holding 4, the result is {7}.
			foreach (int i in cyk.singleRhsRules[payloadIn])
				if (cyk.singleRhsRules[i].Contains(payloadOut))
					retval.Add(i);

			return retval;
		}

		public bool contains(int symbol)
		{
			return content().Contains(symbol);
		}

		public void addTopLevel(ParseNode child)
		{
			if (topLevel == null) topLevel = new Set<ParseNode>();
			topLevel.Add(child);
		}

		public ParseNode(int begin, int end, int sIn, int sOut, CYK c)
		{
			from = begin;
			to = end;
			payloadIn = sIn;
			payloadOut = sOut;
			cyk = c;
		}

		/**
		 * Converts the ParseNode to a string; mixed string and integer ids will be present.
		 *
		 * @return the string representation
		 */
		protected virtual string toString(int depth)
		{
			StringBuilder retval = new StringBuilder();

			for (int i = 0; i < depth; i++)
				retval.Append("  ");

			retval.Append("[" + from + "," + to + ") ");

			foreach (int i in content().SortedList())
				retval.Append("  " + cyk.allSymbols[i]);

			return retval.ToString();
		}

		/**
		 * A predicate describing symbols which are uninteresting. Childrenless parse
		 * nodes are instead inspected in-place and do not appear in this class.
		 *
		 * @return true if this node should be paved over, false if this node should
		 *         appear in parse trees
		 */
		public virtual bool isAuxiliary()
		{
			// A single-token node is never auxiliary.
			if (from + 1 == to)
				return false;

			bool retval = true;

			foreach (int i in content())
			{
				string symbol = cyk.allSymbols[i];
				// A node stays auxiliary only if every symbol contains '+' and none is the quoted
				// plus token itself; a node with no symbols counts as auxiliary.
				if (symbol.IndexOf("+") < 0 || "'+'".Equals(symbol))
					retval = false;
			}

			return retval;
		}

		/**
		 * Generates a set of all children, retaining only those ParseNodes which are
		 * not awxiliary after spidering each abstract node.
		 *
		 * @return a set of non-auxiliary children
		 */
		public virtual Set<ParseNode> children()
		{
			// Auxiliary children are replaced by their own filtered children, recursively. rgt is
			// looked at only when lft is non-null.
			Set<ParseNode> retval = new Set<ParseNode>();

			if (topLevel != null)
			{
				foreach (ParseNode node in topLevel)
				{
					if (node.isAuxiliary())
						retval.addAll(node.children());
					else
						retval.Add(node);
				}
				return retval;
			}

			if (lft == null)
				return retval;

			if (lft.isAuxiliary())
				retval.addAll(lft.children());
			else
				retval.Add(lft);

			if (rgt == null)
				return retval;

			if (rgt.isAuxiliary())
				retval.addAll(rgt.children());
			else
				retval.Add(rgt);

			return retval;
		}

		/// <summary>
		/// Shifts the whole subtree by offset; with topLevel set, lft and rgt are not shifted.
		/// </summary>
		public void moveInterval(int offset)
		{
			from += offset;
			to += offset;

			if (topLevel != null)
			{
				foreach (ParseNode node in topLevel)
					node.moveInterval(offset);
			}
			else
			{
				if (lft != null) lft.moveInterval(offset);
				if (rgt != null) rgt.moveInterval(offset);
			}
		}

		public static void main(string[] args)
		{
		}

		public void findBraces(List<int[]> beginTokens, List<int[]> endTokens)
		{
			findBrace(beginTokens, endTokens);

			if (lft != null) lft.findBraces(beginTokens, endTokens);
			if (rgt != null) rgt.findBraces(beginTokens, endTokens);
			if (topLevel != null)
			{
				foreach (ParseNode node in topLevel)
					node.findBraces(beginTokens, endTokens);
			}
		}

		public void findBrace(List<int[]> beginTokens, List<int[]> endTokens)
		{
			// Needs a non-empty content set, since the smallest symbol id alone chooses the case.
			List<int> s = content().SortedList();
			string element = cyk.allSymbols[s[0]];
			switch (element)
			{
				case "'BEGIN'":
					beginTokens.Add(new int[] { from, to });
					break;
				case "seq_of_stmts+'END'+';'":
					// Records the interval of the right child's left child.
					endTokens.Add(new int[] { rgt.lft.from, rgt.lft.to });
					break;
				case "seq_of_stmts+'END'":
					endTokens.Add(new int[] { rgt.from, rgt.to });
					break;
				case "'END'+';'":
					endTokens.Add(new int[] { lft.from, lft.to });
					break;
			}
		}
	}
}
