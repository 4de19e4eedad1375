using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// A utility class to build DDL difference between 2 text scripts
    /// </summary>
    public class OracleScTextDifference
    {
        #region Nested Classes

        /// <summary>
        /// The compare result
        /// </summary>
        public class LineDifference
        {
            /// <summary>
            /// Difference type
            /// </summary>
            public LineDifferenceType m_vDiffType;
            /// <summary>
            /// The line in left (source code)
            /// </summary>
            public string m_vLeftLine;

            /// <summary>
            /// The line in right (target code)
            /// </summary>
            public string m_vRightLine;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="diffType">Difference type</param>
            /// <param name="leftLine">The line in left (source code)</param>
            /// <param name="rightLine">The line in right (target code)</param>
            public LineDifference(LineDifferenceType diffType, string leftLine, string rightLine)
            {
                m_vDiffType = diffType;
                m_vLeftLine = leftLine;
                m_vRightLine = rightLine;
            }
        }

        /// <summary>
        /// A line in a source code file
        /// </summary>
        protected class LineElement
        {
            /// <summary>
            /// The line number
            /// </summary>
            public int m_vLineNumber;

            /// <summary>
            /// The text code
            /// </summary>
            public int m_vTextCode;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="ln">The line number</param>
            /// <param name="hc">The text code</param>
            public LineElement(int ln, int hc)
            {
                m_vLineNumber = ln;
                m_vTextCode = hc;
            }
        }

        /// <summary>
        /// A comparer that is like a helper to sort LineElement objects
        /// </summary>
        protected class LineElementComparer : IComparer<LineElement>
        {
            #region IComparer Members

            /// <summary>
            /// The compare logic delegated from IComparer
            /// </summary>
            /// <param name="x">The 1st object</param>
            /// <param name="y">The 2nd object</param>
            /// <returns>1 if x > y, 0 if x = y and -1 if x &lt; y</returns>
            public int Compare(LineElement x, LineElement y)
            {
                if (x.m_vTextCode < y.m_vTextCode)
                {
                    return -1;
                }
                else if (x.m_vTextCode > y.m_vTextCode)
                {
                    return 1;
                }
                else
                {
                    if (x.m_vLineNumber < y.m_vLineNumber)
                    {
                        return -1;
                    }
                    else if (x.m_vLineNumber > y.m_vLineNumber)
                    {
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }

            #endregion

            /// <summary>
            /// The simple singleton to it
            /// </summary>
            public static LineElementComparer s_vInstance = new LineElementComparer();
        }

        /// <summary>
        /// An identity line is one in left code that has a matched line in the so to
        /// speak "right" code
        /// </summary>
        protected class IdenticalLineElement
        {
            /// <summary>
            /// The identifier for the text contained in the source line code. The
            /// identifier is not globally unique, it's just unique within 1 line
            /// code array index (source or target)
            /// </summary>
            public int m_vTextCode;

            /// <summary>
            /// The start index for the first identity line, any line number between
            /// m_vStartIndex to m_vSpan form the consecutive identity lines.
            /// </summary>
            public int m_vStartIndex;

            /// <summary>
            /// Span for the identity lines.
            /// </summary>
            public int m_vSpan;

            /// <summary>
            /// Constructor
            /// </summary>
            public IdenticalLineElement()
            {
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="textCode">Text code for the line</param>
            /// <param name="startIndex">Starting line index to be identical</param>
            /// <param name="span">The number of the consecutive identical lines
            /// that can be found following startIndex in another line code array</param>
            public IdenticalLineElement(int textCode, int startIndex, int span)
            {
                m_vTextCode = textCode;
                m_vStartIndex = startIndex;
                m_vSpan = span;
            }
        }

        /// <summary>
        /// A comparer that is like a helper to sort IdenticalLineElement objects
        /// </summary>
        protected class IdenticalLineElementComparer : IComparer<IdenticalLineElement>
        {
            #region IComparer Members

            /// <summary>
            /// The compare logic delegated from IComparer
            /// </summary>
            /// <param name="x">The 1st object</param>
            /// <param name="y">The 2nd object</param>
            /// <returns>1 if x > y, 0 if x = y and -1 if x &lt; y</returns>
            public int Compare(IdenticalLineElement x, IdenticalLineElement y)
            {
                if (x.m_vTextCode < y.m_vTextCode)
                {
                    return -1;
                }
                else if (x.m_vTextCode > y.m_vTextCode)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }

            #endregion

            /// <summary>
            /// The simple singleton to it
            /// </summary>
            public static IdenticalLineElementComparer s_vInstance = new IdenticalLineElementComparer();
        }


        /// <summary>
        /// A wrapper for the array of LineElement object and the array
        /// of IdenticalLineElement object
        /// </summary>
        protected class IdenticalLineElementInfo
        {
            /// <summary>
            /// The linecode array
            /// </summary>
            public LineElement[] m_vLineElements;

            /// <summary>
            /// The IdenticalLineElement array
            /// </summary>
            public IdenticalLineElement[] m_vIdenticalLineElements;

            /// <summary>
            /// Constructor
            /// </summary>
            public IdenticalLineElementInfo()
            {
            }
        }

        /// <summary>
        /// An item of any path piece that goes from left-up corner to right-bottom corner in a
        /// 2-dimensional cartesian graph
        /// </summary>
        protected class PathElement
        {
            /// <summary>
            /// The direction of this path piece
            /// </summary>
            public PathElementDirection m_vDirection;

            /// <summary>
            /// The length of this path piece
            /// </summary>
            public int m_vLength;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="pd">This path piece's direction</param>
            /// <param name="length">This path piece's length</param>
            public PathElement(PathElementDirection pd, int length)
            {
                m_vDirection = pd;
                m_vLength = length;
            }
        }

        /// <summary>
        /// The diagonal edge in a 2-dimensional cartesian graph,
        /// each graph node is a match in-between the 2 line code array:
        /// the identical logic
        /// </summary>
        protected class GraphDiagonalEdge
        {
            /// <summary>
            /// The line number contained in the left line code array
            /// </summary>
            public int m_vLineXIndex;

            /// <summary>
            /// The line number contained in the right line code array
            /// </summary>
            public int m_vLineYIndex;

            /// <summary>
            /// The diagonal edge sequence length
            /// </summary>
            public int m_vEdgeSequenceLength;

            /// <summary>
            /// The previous edge, this link serves for the algorithm like linked list,
            /// everytime we arrive a new diagonal edge there we find a new identity in the
            /// 2 line code array, we could link the newly created edge object to the previous one,
            /// and it tells there is another longer common diagonal edge sequence than the current
            /// identity. The diagonal edge recorded the longer identical sequences are the final
            /// longest common diagonal edge sequence that we need to build DDL difference.
            /// </summary>
            public GraphDiagonalEdge m_vPreviousEdge;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="lineXIndex">The line number in one line code array</param>
            /// <param name="lineYIndex">The line number in another line code array</param>
            /// <param name="prev">The previous diagonal edge</param>
            public GraphDiagonalEdge(int lineXIndex, int lineYIndex, GraphDiagonalEdge prev)
            {
                m_vLineXIndex = lineXIndex;
                m_vLineYIndex = lineYIndex;
                m_vPreviousEdge = prev;
                m_vEdgeSequenceLength = (prev == null ? 0 : (prev.m_vEdgeSequenceLength + 1));
            }
        }

        #endregion

        #region Enumerations

        /// <summary>
        /// Enumeration to specify whether we want to check the source's missing or the target's missing
        /// first. It just a time sequence concern. It impacts the order we will find
        /// the lines that are contained only in source but not in target if mixed together, and the time we find
        /// the lines that are contained only in target but not in source.
        /// </summary>
        public enum DifferenceGenerationOrder
        {
            /// <summary>
            /// Check the source's missing first
            /// </summary>
            SourceCodeFirst,

            /// <summary>
            /// Check the target's missing first
            /// </summary>
            TargetCodeFirst
        }

        /// <summary>
        /// Enumeration to specify how to build the difference, when 2 lines are matched out
        /// but inside some of their sub text may disappear, with this enumeration we can specify whether we
        /// want to consider the 2 lines to be identical in such case or not:
        /// if count it CommonDifferentCode is like in the 2 lines, whenever a piece or several pieces
        /// of sub text is missing in one line, it will be considered a different source line,
        /// this kind of comparision is very severe; if count it InterlacedDifferentLines is like for a left line, some
        /// portion of sub text disappears, it will be treated as a different line in left, and a new line in right,
        /// this logic is even more severe; with option WholeDifferentRegion is like regardless of same sub text in the
        /// left and right line, the entire line will be treated as different line, and the phenomenon is like we first print
        /// all the different lines in target code, and then all the different lines in source code, this builds
        /// the most severe difference comparision.
        /// </summary>
        public enum DifferenceGenerationType
        {
            /// <summary>
            /// Print whole line that's different in target but not in source code, then whole line different source
            /// but not in source code
            /// </summary>
            WholeDifferentRegion,

            /// <summary>
            /// Whenever there's any difference between source and target line, print it as a new-add-deleted line
            /// </summary>
            InterlacedDifferentLines,

            /// <summary>
            /// For 2 lines that don't have the identical parts, (e.g, 1, A, 2, 3 and 1, B, 2, 4), the common different parts will be
            /// highlighted (A, 3 and B, 4)
            /// </summary>
            CommonDifferentCode    
        }

        /// <summary>
        /// Difference line type
        /// </summary>
        public enum LineDifferenceType
        {
            /// <summary>
            /// It's only in left
            /// </summary>
            LeftOnly,

            /// <summary>
            /// It's only in right
            /// </summary>
            RightOnly,

            /// <summary>
            /// It's identical to both left and right line
            /// </summary>
            Identical,

            /// <summary>
            /// It's different from both left and right line
            /// </summary>
            Different
        }
        #endregion

        #region Constants, Fields and Properties

        /// <summary>
        /// Tells whether we ignore the extra spaces when compare 2 lines
        /// Here are a few examples
        ///(1)
        ///--------
        ///1.      SELECT 1,2,3 FROM DUAL
        ///2. _ _  SELECT       1,  2,   3 __    FROM DUAL
        ///--------
        ///Here line 1 and line 2 are treated as identical.
        ///... they are usually identical, since we prefer the beautified DDL in real world
        ///(2)
        ///--------
        ///1.      SELECT A||5 FROM DUAL WHERE A||5 = 5
        ///2. _ _  SELECT A  ||   5 FROM DUAL WHERE A  ||  5  =  5
        ///--------
        ///Here line 1 and line 2 are treated as in-different lines.
        ///... 'A  ||5' is different from 'A||5'
        ///... 'A  ||   5' is different from 'A||   5'
        ///... 'A  ||  5  =  5' is different from 'A||5 = 5'
        ///(3)
        ///--------
        ///1.      SELECT 'A ' FROM DUAL
        ///2. _ _  SELECT 'A   ' FROM DUAL
        ///--------
        ///Here line 1 and line 2 are treated as in-different lines.
        ///Note this doens't mean that in (1, 2) line1 is contained only
        ///in source but not in target, while line 2 is contained only in target,
        ///but not in source. In some usage, we don't really care about any space,
        ///in such case we need to set this field to false
        /// </summary>
        public bool m_vIgnoreSpaces = true;

        /// <summary>
        /// Tells whether we should compare the code in a case sensitive manner
        /// In case of yes, comparing 'SELECT 1 FROM DUAL' and 'select 1 from dual'
        /// yields in-different lines
        /// </summary>
        public bool m_vCaseSensitive;

        /// <summary>
        /// Tells the direction we wnat to find difference from
        /// </summary>
        public DifferenceGenerationOrder m_vDiffGenOrder;

        /// <summary>
        /// Tells the way we want to build the difference between identical lines
        /// </summary>
        public DifferenceGenerationType m_vDiffGenType = DifferenceGenerationType.CommonDifferentCode;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public OracleScTextDifference()
        {
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Compare 2 text
        /// </summary>
        /// <param name="sX">The source code</param>
        /// <param name="sY">The target code</param>
        /// <returns>A list of difference</returns>
        public List<LineDifference> DiffCompareText(string sX, string sY)
        {
            // Lines are split on '\n' only, so a trailing '\r' stays on each line; normalization
            // turns '\r' into a space, which then counts as trailing whitespace and is dropped
            // when spaces are ignored.
            List<LineDifference> lines = new List<LineDifference>();
            // A null text compares as zero lines, so the whole other side comes out as LeftOnly or
            // RightOnly.
            string[] lineX = (sX == null ? s_cEmptyStringArray : sX.Split(s_cNewLineSeparator));
            string[] lineY = (sY == null ? s_cEmptyStringArray : sY.Split(s_cNewLineSeparator));
            int[] lineXIndexes = null;
            int[] lineYIndexes = null;
            int i;
            List<int> indexes;

            // With spaces kept, every line takes part; the index arrays then map position to
            // position (line i is entry i).
            if (!m_vIgnoreSpaces)
            {
                lineXIndexes = new int[lineX.Length];
                   for (i = 0; i < lineX.Length; i ++)
                {
                    lineXIndexes[i] = i;
                }

                lineYIndexes = new int[lineY.Length];
                for (i = 0; i < lineY.Length; i ++)
                {
                    lineYIndexes[i] = i;
                }
            }
            else
            {
                // With spaces ignored, blank or whitespace-only lines are left out of the
                // comparison entirely and never show up in the result list; the index arrays map a
                // compared position back to the real line number.
                indexes = new List<int>();
                for (i = 0; i < lineX.Length; i ++)
                {
                    if (!IsWhiteSpaceLine(lineX[i]))
                    {
                        indexes.Add(i);
                    }
                }
                lineXIndexes = indexes.ToArray();

                indexes.Clear();
                for (i = 0; i < lineY.Length; i ++)
                {
                    if (!IsWhiteSpaceLine(lineY[i]))
                    {
                        indexes.Add(i);
                    }
                }
                lineYIndexes = indexes.ToArray();
            }

            int maxX = lineXIndexes.Length;
            int maxY = lineYIndexes.Length;
            // Only the right side is grouped by text code, so each left line can look up every
            // right line with the same code in a single binary search.
            IdenticalLineElementInfo info = GetIdenticalLineElements(lineY, lineYIndexes);

            // Holds, for each compared left line, the index of its group in the right-side group
            // array, or a negative value when no right line shares its code. BinarySearch returns
            // a negative complement when nothing is found, so only values of zero or more count as
            // a match.
            int[] matchedGraphIndexesForX = new int[maxX];
            // One probe object is reused for every search; only its text code is read by the
            // comparer.
            IdenticalLineElement textCodeToMatchForXLine = new IdenticalLineElement();
            for (i = 0; i < maxX; i ++)
            {
                // Codes are hash values of the normalized text, so two different lines can share a
                // code. Matched pairs are checked again with a full text compare when the result
                // is built.
                textCodeToMatchForXLine.m_vTextCode = GetTextCode(lineX[lineXIndexes[i]]);
                matchedGraphIndexesForX[i] = (info.m_vIdenticalLineElements == null ? -1 :
                    Array.BinarySearch<IdenticalLineElement>(info.m_vIdenticalLineElements, textCodeToMatchForXLine, IdenticalLineElementComparer.s_vInstance));
            }

            // The final result is to always keep the greatest GraphDiagonalEdge,
            // it won't record all GraphDiagonalEdge, i.e., suppress all candidates with shorter
            // GraphDiagonalEdgeSequence dynamically
            GraphDiagonalEdge[] graphDiagonalEdge = new GraphDiagonalEdge[maxY + 1];
            for (i = 0; i < maxX; i ++)
            {
                int idenBlockIndex = matchedGraphIndexesForX[i];
                if (idenBlockIndex >= 0)
                {
                    // This is the upper bound for the fill loop below. It starts past the end and
                    // shrinks to the previous (larger) right line, so the matches of one left line
                    // never extend each other's chains.
                    int nextGraphDiagonalEdgeLength = maxY + 1;

                    // The right lines in a group are walked from highest line number to lowest.
                    // Because of this, a match on a lower right line cannot build on a match found
                    // for the same left line at a higher one.
                    for (int k = info.m_vIdenticalLineElements[idenBlockIndex].m_vSpan; k >= 0; k --)
                    {
                        int lineYIndex = info.m_vLineElements[info.m_vIdenticalLineElements[idenBlockIndex].m_vStartIndex + k].m_vLineNumber;

                        // The new edge extends whatever chain is recorded just before this right
                        // line, so its length is that chain's length plus one.
                        GraphDiagonalEdge newGde = new GraphDiagonalEdge(i, lineYIndex, graphDiagonalEdge[lineYIndex]);
                        graphDiagonalEdge[lineYIndex + 1] = newGde;

                        // The new chain is pushed forward into later slots until a slot already
                        // holds a chain at least as long; every slot after that one must be at
                        // least as long too.
                        for (int n = lineYIndex + 2; n < nextGraphDiagonalEdgeLength; n ++)
                        {
                            if (graphDiagonalEdge[n] == null ||
                                (graphDiagonalEdge[n].m_vEdgeSequenceLength < newGde.m_vEdgeSequenceLength))
                            {
                                graphDiagonalEdge[n] = newGde;
                            }
                            else if (graphDiagonalEdge[n].m_vEdgeSequenceLength >= newGde.m_vEdgeSequenceLength)
                            {
                                break;
                            }
                        }
                    }
                }

            }
            
            // Slot maxY holds the longest chain that ends anywhere in the right text, or null when
            // no line matched at all.
            List<PathElement> path = BuildShortestPath(graphDiagonalEdge[maxY], maxX, maxY);
            int xIndex = 0;
            int yIndex = 0;
            // The path steps consume left and right lines strictly in order. Horizontal uses only
            // left lines, Vertical only right lines, and the diagonal kinds use one of each.
            foreach (PathElement pe in path)
            {
                switch (pe.m_vDirection)
                {
                    case PathElementDirection.DiagonalIdentical:
                    {
                        // Matched by hash only, so the full normalized texts are compared again; a
                        // hash collision comes out as Different, not Identical.
                        string x = lineX[lineXIndexes[xIndex ++]];
                        string y = lineY[lineYIndexes[yIndex ++]];

                        // With the default settings this compares text after whitespace collapsing
                        // and invariant upper-casing, so "select a" and "SELECT  A" are Identical.
                        lines.Add(new LineDifference(GetNormalizedText(x) == GetNormalizedText(y) ? LineDifferenceType.Identical : LineDifferenceType.Different, x, y));
                        break;
                    }
                    case PathElementDirection.DiagonalDifferent:
                    {
                        for (i = 0; i < pe.m_vLength; i ++)
                        {
                            lines.Add(new LineDifference(LineDifferenceType.Different, lineX[lineXIndexes[xIndex ++]], lineY[lineYIndexes[yIndex ++]]));
                        }
                        break;
                    }
                    case PathElementDirection.Vertical:
                    {
                        for (i = 0; i < pe.m_vLength; i ++)
                        {
                            lines.Add(new LineDifference(LineDifferenceType.RightOnly, null, lineY[lineYIndexes[yIndex ++]]));
                        }
                        break;
                    }
                    case PathElementDirection.Horizontal:
                    {
                        for (i = 0; i < pe.m_vLength; i ++)
                        {
                            lines.Add(new LineDifference(LineDifferenceType.LeftOnly, lineX[lineXIndexes[xIndex ++]], null));
                        }
                        break;
                    }
                }
            }
            return (lines);
        }

        /// <summary>
        /// The utility function to build the path pieces from start (x,y) to end (x,y),
        /// the difference building type (m_vDiffGenType) will impact how the build process goes
        /// </summary>
        /// <param name="path">The output PathElement array</param>
        /// <param name="startX">Start x</param>
        /// <param name="startY">Start y</param>
        /// <param name="endX">End x</param>
        /// <param name="endY">End y</param>
        protected void GeneratePathElements(ref List<PathElement> path, int startX, int startY,
            int endX, int endY)
        {
            // A region is the half-open gap [start, end) on each axis between two matched lines.
            // Either length can be zero.
            int xRegionLen = endX - startX;
            int yRegionLen = endY - startY;
            // If one side of the gap is empty there is nothing to pair, so the region is always
            // handled as whole-region inserts or deletes.
            DifferenceGenerationType gen = (xRegionLen <= 0 || yRegionLen <= 0 ? 
                DifferenceGenerationType.WholeDifferentRegion : this.m_vDiffGenType);

            switch (gen)
            {
                case DifferenceGenerationType.WholeDifferentRegion:
                {
                    // The path is reversed after it is built, so what is added first here ends up
                    // later in the output. Under SourceCodeFirst the final order is the left-only
                    // lines, then the right-only lines.
                    if (this.m_vDiffGenOrder == DifferenceGenerationOrder.SourceCodeFirst)
                    {
                        if (yRegionLen > 0)
                        {
                            path.Add(new PathElement(PathElementDirection.Vertical, yRegionLen));
                        }
                        if (xRegionLen > 0)
                        {
                            path.Add(new PathElement(PathElementDirection.Horizontal, xRegionLen));
                        }
                    }
                    else
                    {
                        if (xRegionLen > 0)
                        {
                            path.Add(new PathElement(PathElementDirection.Horizontal, xRegionLen));
                        }
                        if (yRegionLen > 0)
                        {
                            path.Add(new PathElement(PathElementDirection.Vertical, yRegionLen));
                        }
                    }
                    break;
                }
                case DifferenceGenerationType.InterlacedDifferentLines:
                {
                    // Example: with 5 left and 3 right lines, min is 3. That gives 2 unpaired left
                    // lines as one Horizontal step, plus 3 alternating single-line steps. After
                    // the reversal the alternating pairs come first.
                    int min = Math.Min(xRegionLen, yRegionLen);
                    if (xRegionLen > min)
                    {
                        path.Add(new PathElement(PathElementDirection.Horizontal, xRegionLen - min));
                    }
                    if (yRegionLen > min)
                    {
                        path.Add(new PathElement(PathElementDirection.Vertical, yRegionLen - min));
                    }
                    for (int i = 0; i < min; i ++)
                    {
                        if (this.m_vDiffGenOrder == DifferenceGenerationOrder.SourceCodeFirst)
                        {
                            path.Add(new PathElement(PathElementDirection.Vertical, 1));
                            path.Add(new PathElement(PathElementDirection.Horizontal, 1));
                        }
                        else
                        {
                            path.Add(new PathElement(PathElementDirection.Horizontal, 1));
                            path.Add(new PathElement(PathElementDirection.Vertical, 1));
                        }
                    }
                    break;
                }
                case DifferenceGenerationType.CommonDifferentCode:
                {
                    int min = Math.Min(xRegionLen, yRegionLen);
                    if (xRegionLen > min)
                    {
                        path.Add(new PathElement(PathElementDirection.Horizontal, xRegionLen - min));
                    }
                    if (yRegionLen > min)
                    {
                        path.Add(new PathElement(PathElementDirection.Vertical, yRegionLen - min));
                    }
                    // Pairs the first min lines on each side as Different rows, and the surplus on
                    // the longer side becomes one insert or delete step.
                    path.Add(new PathElement(PathElementDirection.DiagonalDifferent, min));
                    break;
                }
            }
        }

        /// <summary>
        /// Utility fucntion to build difference between 2 text scripts
        /// </summary>
        /// <param name="gde">The last diagonal edge in the 2-dimensional cartesian graph</param>
        /// <param name="maxX">The dimension for x</param>
        /// <param name="maxY">The dimension for y</param>
        /// <returns>The list of PathElement objects</returns>
        protected List<PathElement> BuildShortestPath(GraphDiagonalEdge gde, int maxX, int maxY)
        {
            // The path is built backwards from the bottom-right corner along the chain of previous
            // edges, then reversed at the end.
            List<PathElement> path = new List<PathElement>();

            if (gde == null)
            {
                // With no match at all, the whole of both texts forms a single difference region.
                GeneratePathElements(ref path, 0, 0, maxX, maxY);
            }
            else
            {
               // This is the tail region after the last match.
               GeneratePathElements(ref path, gde.m_vLineXIndex + 1, gde.m_vLineYIndex + 1,
                   maxX, maxY);
                path.Add(new PathElement(PathElementDirection.DiagonalIdentical, 1));

                GraphDiagonalEdge pGDE;
                while ((pGDE = gde.m_vPreviousEdge) != null)
                {
                    // This is the gap between two consecutive matched lines. Each matched line
                    // takes exactly one step on both axes.
                    GeneratePathElements(ref path, pGDE.m_vLineXIndex + 1, pGDE.m_vLineYIndex + 1,
                        gde.m_vLineXIndex, gde.m_vLineYIndex);
                    path.Add(new PathElement(PathElementDirection.DiagonalIdentical, 1));
                    gde = pGDE;
                }
                // This is the leading region before the first match.
                GeneratePathElements(ref path, 0, 0, gde.m_vLineXIndex, gde.m_vLineYIndex);
            }
            path.Reverse();
            return (path);
        }

        /// <summary>
        /// Find out all the possible identical line elements... like we parse the text codes for
        /// each line in the array lines, and return IdenticalLineElementInfo
        /// </summary>
        /// <param name="lines">This is any line cod array</param>
        /// <param name="compIndexes">Tells the start index and end index to search over</param>
        /// <returns>The info object containing the infomation</returns>
        protected IdenticalLineElementInfo GetIdenticalLineElements(string[] lines, int[] compIndexes)
        {
            int maxIndex = compIndexes.Length;
            IdenticalLineElementInfo info = new IdenticalLineElementInfo();

            if (maxIndex == 0)
            {
                return (info);
            }

            int i;
            // Line numbers stored here are positions in compIndexes, not raw line numbers, so they
            // line up with the graph's Y axis.
            LineElement[] lineElements = new LineElement[maxIndex];
            for (i = 0; i < maxIndex; i ++)
            {
                lineElements[i] = new LineElement(i, GetTextCode(lines[compIndexes[i]]));
            }

            // The sort is by code, then by position. Equal codes become contiguous and ascending,
            // which is what the span grouping and the backward walk over a group depend on.
            Array.Sort<LineElement>(lineElements, LineElementComparer.s_vInstance);

            int span = 0;
            int startIndex = 0;

            int baseTextCode = lineElements[0].m_vTextCode;
            List<IdenticalLineElement> identicalLines = new List<IdenticalLineElement>();

            // The result is one group per distinct code. The span is the count of extra entries,
            // so a group covers StartIndex through StartIndex + span inclusive; a code seen once
            // has span 0.
            for (i = 1; i < maxIndex; i ++)
            {
                if (lineElements[i].m_vTextCode != baseTextCode)
                {
                    identicalLines.Add(new IdenticalLineElement(baseTextCode, startIndex, span));

                    baseTextCode = lineElements[i].m_vTextCode;
                    span = 0;
                    startIndex = i;
                }
                else
                {
                    span ++;
                }
            }
            identicalLines.Add(new IdenticalLineElement(baseTextCode, startIndex, span));

            info.m_vLineElements = lineElements;
            info.m_vIdenticalLineElements = identicalLines.ToArray();
            return (info);
        }

        /// <summary>
        /// Utility funtion just to build the hash code from a line
        /// </summary>
        /// <param name="s">The text</param>
        /// <returns>The hash code for this text</returns>
        public int GetTextCode(string s)
        {
            // String.GetHashCode is not stable across processes or runtimes, so codes are only
            // compared within a single call.
            return GetNormalizedText(s).GetHashCode();
        }

        /// <summary>
        /// Whether a line is like just spaces
        /// </summary>
        /// <param name="s">The text to check</param>
        /// <returns>True if s contains zero character, or contains at least one character and,
        /// all of them are \t, \r or space</returns>
        public bool IsWhiteSpaceLine(string s)
        {
            // An empty string counts as whitespace and is skipped. A null string would throw here.
            foreach (char c in s)
            {
                switch (c)
                {
                    case '\t':
                    case '\r':
                    case ' ':
                    {
                        break;
                    }
                    default:
                    {
                        return (false);
                    }
                }
            }
            return (true);
        }

        /// <summary>
        /// Remove the extra spaces
        /// For example, "  SELECT     A        FROM      DUAL   " => "SELECT A FROM DUAL"
        /// </summary>
        /// <param name="s">The text</param>
        /// <returns>Text without extra spaces</returns>
        public string RemoveLineExtraWhiteSpaces(string s)
        {
            StringBuilder retVal = new StringBuilder(s.Length);
            // Starting as "seen a space" drops leading whitespace.
            bool thereIsSpace = true;

            foreach (char c in s)
            {
                switch (c)
                {
                    case ' ':
                    case '\r':
                    case '\t':
                    {
                        if (!thereIsSpace)
                        {
                            retVal.Append(' ');
                            thereIsSpace = true;
                        }
                        break;
                    }
                    default:
                    {
                        thereIsSpace = false;
                        retVal.Append(c);
                        break;
                    }
                }
            }
            // A single trailing separator is left at most, and this removes it. Example: "  A   B
            // " becomes "A B".
            if (thereIsSpace && retVal.Length > 0)
            {
                retVal.Length --;
            }
            return (retVal.ToString());
        }

        /// <summary>
        /// A simple function to get the normalized text, like remove extra spaces or
        /// turn the text into upper case if necessary and return the text
        /// </summary>
        /// <param name="s">Any input string</param>
        /// <returns>The normalized output string</returns>
        public string GetNormalizedText(string s)
        {
            if (m_vIgnoreSpaces)
            {
                s = RemoveLineExtraWhiteSpaces(s);
            }
            if (!m_vCaseSensitive)
            {
                // The invariant culture keeps the result the same whatever the current UI culture
                // is.
                s = s.ToUpper(CultureInfo.InvariantCulture);
            }
            return (s);
        }
        #endregion

        #region Nested Enumerations

        /// <summary>
        /// PathElementDirection enumeratns the possible direction of the PathElement
        /// </summary>
        protected enum PathElementDirection
        {
            /// <summary>
            /// Horizontal line from left to right
            /// </summary>
            Horizontal,

            /// <summary>
            /// Vertical line from up to bottom
            /// </summary>
            Vertical,

            /// <summary>
            /// Diagonal line from (x, y) to ([x + 1],[ y + 1]) whose (x, y) is identical
            /// </summary>
            DiagonalIdentical,

            /// <summary>
            /// Diagonal line from (x, y) to ([x + 1],[ y + 1]) whose (x, y) is different
            /// </summary>
            DiagonalDifferent
        }


        #endregion
        #region Static Fields
        /// <summary>
        /// The empty string array... the purpose is to return it, rather than
        /// to construct it again and again
        /// </summary>
        public static string[] s_cEmptyStringArray = new string[0];

        /// <summary>
        /// The new line character separator
        /// </summary>
        public static char[] s_cNewLineSeparator = new char[] { '\n' };
        #endregion

    }
}
