/*
 * Shows a schema-compare result in three tabs: an attributes grid, the source and target object
 * definitions side by side, and update SQL text. CustomInitializeComponent fills the
 * designer-built panels with read-only code-window editors and a grid. Callers load text into the
 * two definition windows or the SQL window, then ask for lines to be located by key words and
 * object type. The located margins drive selection and, in the definition tab, coloured difference
 * markers built from line differences. A shared flag keeps caret and scroll mirroring between the
 * two definition windows from echoing back, and resize handlers lay out the panels by hand from
 * fixed pixel gaps.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;

using Microsoft.VisualStudio.TextManager.Interop;
using Oracle.VsDevTools.SchemaCompare.UI;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace Oracle.VsDevTools.SchemaCompare.UserInterface
{
	/// <summary>
	/// Tab control for the object details result window
	/// </summary>
	public partial class OracleUIVScResultsTabControl : UserControl
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parentDoc">instantiating document</param>
		public OracleUIVScResultsTabControl(OracleUIVScResultsDocView parentDoc)
		{
			// store links
			m_parentDoc = parentDoc;

			// initialize the component
			this.InitializeComponent();
			// Runs after InitializeComponent because it fills the designer-created panels and tab
			// pages, and after m_parentDoc is stored because it reads the document's Id and Font.
			this.CustomInitializeComponent();
		}

		/// <summary>
		/// Read-only editors for the source and target definitions in the Object Definition tab;
		/// the methods below use them directly, so they are usable only after
		/// CustomInitializeComponent has created them.
		/// </summary>
		private OracleUIVScCodeWindowEditor m_codeDetSrcCW;
		private OracleUIVScCodeWindowEditor m_codeDetTgtCW;
		/// <summary>
		/// Owning document view; supplies the document id and font given to every editor and to the
		/// grid.
		/// </summary>
		private OracleUIVScResultsDocView m_parentDoc;

		/// <summary>
		/// Read-only editor inside the Update SQL tab, filled by ShowDDLForNode and searched by the
		/// DDL-tab selection methods.
		/// </summary>
		internal OracleUIVScCodeWindowEditor DDLCodeWindow { get; private set; }

		/// <summary>
		/// Grid shown in the attributes tab, built by CreateTreeView during
		/// CustomInitializeComponent.
		/// </summary>
		internal ScDataGridView SchemaCompareDataGridView { get; private set; }

		/// <summary>
		/// Whichever definition editor has focus, set on Enter and cleared on Leave; null when
		/// neither has focus.
		/// </summary>
		internal OracleUIVScCodeWindowEditor ActiveCodeWindowInCodeDetailsTab { get; private set; }

		// to allow correct diff display for scrolling
		private bool m_vCodeDifferenceActionRequested = true;

		/// <summary>
		/// Pixel gaps used by the resize handlers: m_leftDistance horizontally at panel edges and
		/// between the two definition panels, m_topDistance above and below panels.
		/// </summary>
		private int m_leftDistance = 10;
		private int m_topDistance = 8;
		/// <summary>
		/// Splitting on '\r' and '\n' separately turns each "\r\n" into an extra empty entry, which
		/// is why the loops that use this array keep only every other entry: "a\r\nb" splits into
		/// ["a", "", "b"] and yields "a" and "b".
		/// </summary>
		private char[] splitTokensNewLine = new char[] { '\r', '\n' };

		/// <summary>
		/// Builds line differences without a text diff: when one side is missing, every line of the
		/// other side is marked as present on that side only; otherwise lines at the same position
		/// are paired and tagged with the overall difference type. Both strings null or empty give
		/// an empty list.
		/// </summary>
		private void ConvertStringsToLineDifferencesBasedOnDifftype(
			string srcStr,
			string tgtStr,
			out List<OracleScTextDifference.LineDifference> lds,
			OracleScDifferenceType diffType)
		{
			lds = new List<OracleScTextDifference.LineDifference>();
			if (string.IsNullOrEmpty(srcStr) && string.IsNullOrEmpty(tgtStr))
			{
				return;
			}

			switch (diffType)
			{
				case OracleScDifferenceType.LeftOperandMissing:
				case OracleScDifferenceType.RightOperandMissing:
					int lineCounter = 0;
					string[] lines;
					OracleScTextDifference.LineDifferenceType linediffType;
					bool isTargetCode = false;
					// Left operand missing means only the target has text, so its lines go in as
					// RightOnly with an empty left line; the other branch mirrors this with
					// LeftOnly and the source text.
					if (diffType == OracleScDifferenceType.LeftOperandMissing)
					{
						linediffType = OracleScTextDifference.LineDifferenceType.RightOnly;
						lines = tgtStr.Split(splitTokensNewLine);
						isTargetCode = true;
					}
					else 
					{
						linediffType = OracleScTextDifference.LineDifferenceType.LeftOnly;
						lines = srcStr.Split(splitTokensNewLine);
					}

					foreach (var line in lines)
					{
						lineCounter++;
						// Keeps split entries 1, 3, 5 and so on, skipping the empty entries that
						// "\r\n" line ends leave between lines.
						if (lineCounter % 2 != 0)
						{
							if (isTargetCode)
							{
								lds.Add(new OracleScTextDifference.LineDifference(linediffType, string.Empty, line));
							}
							else 
							{
								lds.Add(new OracleScTextDifference.LineDifference(linediffType, line, string.Empty)); 
							}
						}
					}
					break;
				case OracleScDifferenceType.Identical:
				case OracleScDifferenceType.Different:
					string[] srcLines = srcStr.Split(splitTokensNewLine);
					string[] tgtLines = tgtStr.Split(splitTokensNewLine);

					// Takes the larger of the two lengths, so the shorter side is padded with
					// empty strings: 3 source entries and 5 target entries give 5 positions, the
					// last two with an empty source line.
					int minLen = (srcLines.Length > tgtLines.Length) ? srcLines.Length : tgtLines.Length;

					OracleScTextDifference.LineDifferenceType commonDiffType;
					// Every pair gets the same type; no per-line comparison is made here.
					if (diffType == OracleScDifferenceType.Identical)
					{
						commonDiffType = OracleScTextDifference.LineDifferenceType.Identical;
					}
					else 
					{ 
						commonDiffType = OracleScTextDifference.LineDifferenceType.Different;
					}

					int counter = 0;

					for (int i = 0; i < minLen; i++)
					{
						counter++;
						// Skips the even positions for the same "\r\n" reason, so only entries 0,
						// 2, 4 and so on are paired.
						if (counter % 2 == 0)
						{
							continue;
						}
						bool srcExceeded = (srcLines.Length <= i);
						bool tgtExceeded = (tgtLines.Length <= i);

						string lSrc = (srcExceeded) ? string.Empty : srcLines[i];
						string rTgt = (tgtExceeded) ? string.Empty : tgtLines[i];
						lds.Add(new OracleScTextDifference.LineDifference(commonDiffType, lSrc, rTgt));
					}
					break;
			}
		}

		/// <summary>
		/// Select all lines containing the words given in src and tgt texts 
		/// in ddl text 
		/// </summary>
		/// <param name="words">words to look for</param>
		internal void SelectAllLinesContainingGivenWordsInDDLTab(string[] words)
		{
			DDLCodeWindow.SelectAllLinesContainingGivenWords(words);
		}

		/// <summary>
		/// Locates the lines in both definition windows belonging to the selected item, marks how
		/// they differ unless the item is identical, then selects the located start line in each
		/// window. The lookup depends on the object type: one key word for columns and arguments,
		/// one or two lines for constraints, dedicated lookups for package methods, arguments and
		/// bodies, and the whole text for anything else.
		/// </summary>
		internal void SelectLineContainingWordsAndApplyMarkersInCodeDetailsTab(
			string[] srcWords, string[] tgtWords, OracleScObjectType objType,
			OracleScDifferenceType diffType)
		{
			// this will descibe a multiline or single line bound
			ScCWTextMargin srcTextMargin, tgtTextMargin;

			// the zone is an interval to be displayed in viewable zone
			if (srcWords != null && srcWords.Length == 0
				&& tgtWords != null && tgtWords.Length == 0)
			{
				return;
			}

			// Set only for columns, arguments and constraints, whose located lines are paired
			// positionally; other object types go through the text diff instead.
			bool applyDiff = false;
			switch (objType)
			{
				case OracleScObjectType.TableColumn:
				case OracleScObjectType.ViewColumn:
				case OracleScObjectType.ProcedureArgument:
				case OracleScObjectType.FunctionArgument:
					// Only the first word is used to find the line; an empty array yields a
					// default margin so the missing side still has a value.
					if (srcWords.Length > 0)
					{
						m_codeDetSrcCW.GetSingleLineMarginForGivenSingleKeyWord(srcWords[0], out srcTextMargin, true);
					}
					else
					{
						srcTextMargin = new ScCWTextMargin();
					}
					if (tgtWords.Length > 0)
					{
						m_codeDetTgtCW.GetSingleLineMarginForGivenSingleKeyWord(tgtWords[0], out tgtTextMargin, true);
					}
					else
					{
						tgtTextMargin = new ScCWTextMargin();
					}
					applyDiff = true;
					break;
				case OracleScObjectType.TableConstraint:
				case OracleScObjectType.ViewConstraint:
				case OracleScObjectType.PrimaryKeyConstraint:
				case OracleScObjectType.UniqueKeyConstraint:
				case OracleScObjectType.CheckConstraint:
				case OracleScObjectType.ForeignKeyConstraint:
				case OracleScObjectType.RefColumnConstraint:
					m_codeDetSrcCW.GetOneOrTwoLinesMarginForGivenKeyWords(srcWords, out srcTextMargin, true);
					m_codeDetTgtCW.GetOneOrTwoLinesMarginForGivenKeyWords(tgtWords, out tgtTextMargin, true);
					applyDiff = true;
					break;
				case OracleScObjectType.PackageMethod:
					// A missing or empty method name leaves the default margin.
					if (srcWords.Length == 0 || string.IsNullOrEmpty(srcWords[0]))
					{
						srcTextMargin = new ScCWTextMargin();
					}
					else
					{
						m_codeDetSrcCW.GetMarginForPackageMethod(srcWords[0], out srcTextMargin);
					}
					if (tgtWords.Length == 0 || string.IsNullOrEmpty(tgtWords[0]))
					{
						tgtTextMargin = new ScCWTextMargin();
					}
					else
					{
						m_codeDetTgtCW.GetMarginForPackageMethod(tgtWords[0], out tgtTextMargin);
					}
					break;
				case OracleScObjectType.PackageMethodArgument:
					// The argument lookup needs exactly two words, passed in order; any other
					// count leaves the default margin.
					if (srcWords.Length == 2)
					{
						m_codeDetSrcCW.GetMarginForPackageMethodArgument(
								srcWords[0], srcWords[1], out srcTextMargin);
					}
					else
					{
						srcTextMargin = new ScCWTextMargin();
					}
					if (tgtWords.Length == 2)
					{
						m_codeDetTgtCW.GetMarginForPackageMethodArgument(
								tgtWords[0], tgtWords[1], out tgtTextMargin);
					}
					else
					{
						tgtTextMargin = new ScCWTextMargin();
					}
					break;
				case OracleScObjectType.PackageBody:
					m_codeDetSrcCW.GetMarginForPackageBody(out srcTextMargin);
					m_codeDetTgtCW.GetMarginForPackageBody(out tgtTextMargin);
					break;
				// Any other object type covers the whole editor text.
				default:
					m_codeDetSrcCW.GetMarginForWholeTextInEditor(out srcTextMargin);
					m_codeDetTgtCW.GetMarginForWholeTextInEditor(out tgtTextMargin);
					break;
			}

			switch (diffType)
			{
				// Identical items get no markers; only the selection below follows.
				case OracleScDifferenceType.Identical:
					break;
				default:
					// Reads back only the text covered by each margin, so differences are computed
					// over the located lines alone.
					string srcStr = m_codeDetSrcCW.GetMultipleLinesText(srcTextMargin);
					string tgtStr = m_codeDetTgtCW.GetMultipleLinesText(tgtTextMargin);
					List<OracleScTextDifference.LineDifference> lds;
					if (applyDiff)
					{
						ConvertStringsToLineDifferencesBasedOnDifftype(srcStr, tgtStr, out lds, diffType);
					}
					else
					{
						// Text diff that ignores spaces and case, so lines differing only in those
						// compare as identical.
						var diffClass = new OracleScTextDifference()
						{
							m_vIgnoreSpaces = true,
							m_vCaseSensitive = false
						};
						lds = diffClass.DiffCompareText(srcStr, tgtStr);
					}
					// Markers are placed relative to each margin's start line.
					SetCodeDifferences(lds, srcTextMargin, tgtTextMargin);
					break;
			}

			// Selects from the margin's start column to the end of its start line, in each window
			// that was given words.
			if (srcWords.Length > 0)
			{
				m_codeDetSrcCW.SetSelection(srcTextMargin.StartLineNo, srcTextMargin.StartColumnNo, srcTextMargin.StartLineNo, m_codeDetSrcCW.GetLineLength(srcTextMargin.StartLineNo));
			}
			if (tgtWords.Length > 0)
			{
				m_codeDetTgtCW.SetSelection(tgtTextMargin.StartLineNo, tgtTextMargin.StartColumnNo, tgtTextMargin.StartLineNo, m_codeDetTgtCW.GetLineLength(tgtTextMargin.StartLineNo));
			}
		}

		/// <summary>
		/// Selects the whole first line in each definition window that has text; an empty buffer is
		/// left untouched.
		/// </summary>
		internal void SelectFirstLineInSourceAndTargetDDL()
		{
			if (!string.IsNullOrEmpty(m_codeDetSrcCW.BufferTextString))
			{
				m_codeDetSrcCW.SetSelection(0, 0, 0, m_codeDetSrcCW.GetLineLength(0));
			}
			if (!string.IsNullOrEmpty(m_codeDetTgtCW.BufferTextString))
			{
				m_codeDetTgtCW.SetSelection(0, 0, 0, m_codeDetTgtCW.GetLineLength(0));
			}
		}

		/// <summary>
		/// DDL-tab counterpart of the definition-tab lookup: finds the margin for the keys with the
		/// same object-type rules, then selects from its start column to the end of its start line.
		/// A non-null empty key array returns at once.
		/// </summary>
		internal void SelectFirstLineFromMarginContainingWordsInDDLTab(string[] keys, OracleScObjectType objType)
		{
			if (keys != null && keys.Length == 0)
			{
				return;
			}

			ScCWTextMargin tm;
			switch (objType)
			{
				case OracleScObjectType.TableColumn:
				case OracleScObjectType.ViewColumn:
				case OracleScObjectType.ProcedureArgument:
				case OracleScObjectType.FunctionArgument:
					if (keys.Length > 0)
					{
						DDLCodeWindow.GetSingleLineMarginForGivenSingleKeyWord(keys[0], out tm, true);
					}
					else
					{
						tm = new ScCWTextMargin();
					}
					break;
				case OracleScObjectType.TableConstraint:
				case OracleScObjectType.ViewConstraint:
				case OracleScObjectType.PrimaryKeyConstraint:
				case OracleScObjectType.UniqueKeyConstraint:
				case OracleScObjectType.CheckConstraint:
				case OracleScObjectType.ForeignKeyConstraint:
				case OracleScObjectType.RefColumnConstraint:
					DDLCodeWindow.GetOneOrTwoLinesMarginForGivenKeyWords(keys, out tm, true);
					break;
				case OracleScObjectType.PackageMethod:
					if (keys.Length == 0 || string.IsNullOrEmpty(keys[0]))
					{
						tm = new ScCWTextMargin();
					}
					else
					{
						DDLCodeWindow.GetMarginForPackageMethod(keys[0], out tm);
					}
					break;
				case OracleScObjectType.PackageMethodArgument:
					if (keys.Length == 2)
					{
						DDLCodeWindow.GetMarginForPackageMethodArgument(
								keys[0], keys[1], out tm);
					}
					else
					{
						tm = new ScCWTextMargin();
					}
					break;
				case OracleScObjectType.PackageBody:
					DDLCodeWindow.GetMarginForPackageBody(out tm);
					break;
				default:
					DDLCodeWindow.GetMarginForWholeTextInEditor(out tm);
					break;
			}

			if (keys.Length > 0)
			{
				DDLCodeWindow.SetSelection(tm.StartLineNo, tm.StartColumnNo, tm.StartLineNo, DDLCodeWindow.GetLineLength(tm.StartLineNo));
			}
		}

		/// <summary>
		/// Marks one line per tabViewData entry in the definition windows, coloured by that entry's
		/// difference type, then selects the earliest marked line on each side. Identical entries,
		/// and entries whose lines are not found, add no marker.
		/// </summary>
		internal void ApplyMarkersInCodeDetailsTabForTab(
			Dictionary<SourceTargetStringName, OracleScDifferenceType> tabViewData, bool onlyConstraints)
		{
			// -1 means no marker yet on that side; otherwise the smallest start line seen so far,
			// used for the final selection.
			int currentMinSourceMarkerLineIndex = -1;
			int currentMinTargetMarkerLineIndex = -1;

			ScCWTextMargin srcTextMargin, tgtTextMargin;
			string[] srcWords, tgtWords;
			char[] tok = new char[] { '=' };
			List<OracleScCodeDiffMarkerDescriptor> leftMarkerDescriptors = new List<OracleScCodeDiffMarkerDescriptor>();
			List<OracleScCodeDiffMarkerDescriptor> rightMarkerDescriptors = new List<OracleScCodeDiffMarkerDescriptor>();
			OracleScCodeDiffMarkerDescriptor marker;
			const int singleLine = 1;

			if (tabViewData == null || tabViewData.Count == 0)
			{
				return;
			}
			foreach (SourceTargetStringName stn in tabViewData.Keys)
			{
				// Names are split on '=' with empty pieces dropped, so "A==B" gives ["A", "B"];
				// the words then locate one or two lines in each window.
				srcWords = stn.SourceName.Split(tok, StringSplitOptions.RemoveEmptyEntries);
				tgtWords = stn.TargetName.Split(tok, StringSplitOptions.RemoveEmptyEntries);

				// take the whole lines of the source and target words
				m_codeDetSrcCW.GetOneOrTwoLinesMarginForGivenKeyWords(srcWords, out srcTextMargin, true);
				m_codeDetTgtCW.GetOneOrTwoLinesMarginForGivenKeyWords(tgtWords, out tgtTextMargin, true);
				string srcStr = m_codeDetSrcCW.GetMultipleLinesText(srcTextMargin);
				string tgtStr = m_codeDetTgtCW.GetMultipleLinesText(tgtTextMargin);
	
				
				switch (tabViewData[stn])
				{
					case OracleScDifferenceType.LeftOperandMissing:
						if (tgtTextMargin.EndLineNo == 0 && tgtTextMargin.EndColumnNo == 0)
						{
							break;
						}

						marker = new OracleScCodeDiffMarkerDescriptor
							(tgtTextMargin.StartLineNo, singleLine, OracleScTextMarkerTypeKind.OnlyInTarget);
						rightMarkerDescriptors.Add(marker);
						if (currentMinTargetMarkerLineIndex == -1 ||
							currentMinTargetMarkerLineIndex > tgtTextMargin.StartLineNo)
						{
							currentMinTargetMarkerLineIndex = tgtTextMargin.StartLineNo;
						}
						break;
					case OracleScDifferenceType.RightOperandMissing:
						if (srcTextMargin.EndLineNo == 0 && srcTextMargin.EndColumnNo == 0)
						{
							break;
						}
						marker = new OracleScCodeDiffMarkerDescriptor
							(srcTextMargin.StartLineNo, singleLine, OracleScTextMarkerTypeKind.OnlyInSource);
						leftMarkerDescriptors.Add(marker);
						if (currentMinSourceMarkerLineIndex == -1 ||
							currentMinSourceMarkerLineIndex > srcTextMargin.StartLineNo)
						{
							currentMinSourceMarkerLineIndex = srcTextMargin.StartLineNo;
						}
						break;
					case OracleScDifferenceType.Different:
						// Each DifferentLine marker is added only when the other side's margin was
						// found, and that same condition decides which minimum index is updated.
						if (tgtTextMargin.EndLineNo != 0 || tgtTextMargin.EndColumnNo != 0)
						{
							marker = new OracleScCodeDiffMarkerDescriptor(srcTextMargin.StartLineNo, singleLine, OracleScTextMarkerTypeKind.DifferentLine);
							leftMarkerDescriptors.Add(marker);
							if (currentMinTargetMarkerLineIndex == -1 ||
								currentMinTargetMarkerLineIndex > tgtTextMargin.StartLineNo)
							{
								currentMinTargetMarkerLineIndex = tgtTextMargin.StartLineNo;
							}
						}
						if (srcTextMargin.EndLineNo != 0 || srcTextMargin.EndColumnNo != 0)
						{
							marker = new OracleScCodeDiffMarkerDescriptor(tgtTextMargin.StartLineNo, singleLine, OracleScTextMarkerTypeKind.DifferentLine);
							rightMarkerDescriptors.Add(marker);
							if (currentMinSourceMarkerLineIndex == -1 ||
								currentMinSourceMarkerLineIndex > srcTextMargin.StartLineNo)
							{
								currentMinSourceMarkerLineIndex = srcTextMargin.StartLineNo;
							}
						}
						break;
				}
			}
			// Markers are applied once per window, after every entry has been processed.
			m_codeDetSrcCW.ApplyTextMarkers(leftMarkerDescriptors);
			m_codeDetTgtCW.ApplyTextMarkers(rightMarkerDescriptors);

			// Selects the whole earliest marked line from column 0; a side with no markers gets no
			// selection.
			if (currentMinSourceMarkerLineIndex >= 0)
			{
				m_codeDetSrcCW.SetSelection(
					currentMinSourceMarkerLineIndex, 0,
					currentMinSourceMarkerLineIndex,
					m_codeDetSrcCW.GetLineLength(currentMinSourceMarkerLineIndex));
			}
			if (currentMinTargetMarkerLineIndex >= 0)
			{
				m_codeDetTgtCW.SetSelection(
					currentMinTargetMarkerLineIndex, 0,
					currentMinTargetMarkerLineIndex,
					m_codeDetTgtCW.GetLineLength(currentMinTargetMarkerLineIndex));
			}
			return;
		}

		/// <summary>
		/// For an object present on one side only, colours every line of that side's window and
		/// selects its first line. Other difference types do nothing.
		/// </summary>
		internal void ApplyMarkersInCodeDetailsTabForSrcOnlyOrTgtOnlyText(OracleScDifferenceType diffType)
		{
			switch (diffType)
			{
				case OracleScDifferenceType.LeftOperandMissing:
					{
						List<OracleScCodeDiffMarkerDescriptor> rightMarkerDescriptors = new List<OracleScCodeDiffMarkerDescriptor>();
						// set the colors for the lines
						int lastLineNo, lastColNo;
						// The last line number sets the loop bound, so lineNo covers every line up
						// to and including the last.
						m_codeDetTgtCW.GetLastLineInfo(out lastLineNo, out lastColNo);
						for (int lineNo = 0; lineNo <= lastLineNo; lineNo++)
						{
							rightMarkerDescriptors.Add(
								new OracleScCodeDiffMarkerDescriptor(
								lineNo, 1, OracleScTextMarkerTypeKind.OnlyInTarget));
						}

						m_codeDetTgtCW.ApplyTextMarkers(rightMarkerDescriptors);

						m_codeDetTgtCW.SetSelection(0, 0,
							0, m_codeDetTgtCW.GetLineLength(0));

						break;
					}
				case OracleScDifferenceType.RightOperandMissing:
					{
						List<OracleScCodeDiffMarkerDescriptor> leftMarkerDescriptors = new List<OracleScCodeDiffMarkerDescriptor>();
						// set the colors for the lines
						int lastLineNo, lastColNo;
						m_codeDetSrcCW.GetLastLineInfo(out lastLineNo, out lastColNo);
						for (int lineNo = 0; lineNo <= lastLineNo; lineNo++)
						{
							leftMarkerDescriptors.Add(
								new OracleScCodeDiffMarkerDescriptor(
								lineNo, 1, OracleScTextMarkerTypeKind.OnlyInSource));
						}

						m_codeDetSrcCW.ApplyTextMarkers(leftMarkerDescriptors);
						m_codeDetSrcCW.SetSelection(0, 0,
							0, m_codeDetSrcCW.GetLineLength(0));
						break;
					}
			}
		}
		/// <summary>
		/// Writes the left lines into the source buffer and the right lines into the
		/// target buffer, filling missing lines with empty lines.
		/// Marks runs of consecutive lines of the same difference type.
		/// </summary>
		/// <param name="lds">line differences</param>
		public void AdrianCodeDifferences(List<OracleScTextDifference.LineDifference> lds)
		{
			// prepare the texts to be set each one in a box
			StringBuilder srcTextBuilder = new StringBuilder();
			StringBuilder tgtTextBuilder = new StringBuilder();
			List<OracleScCodeDiffMarkerDescriptor> leftMarkerDescriptors = new List<OracleScCodeDiffMarkerDescriptor>();
			List<OracleScCodeDiffMarkerDescriptor> rightMarkerDescriptors = new List<OracleScCodeDiffMarkerDescriptor>();
			OracleScCodeDiffMarkerDescriptor marker;
			// count is the length of the current run of equal difference types and currentLineNo
			// the index of the line being written, so a run ending before currentLineNo began at
			// currentLineNo - count.
			int count = 0;
			int currentLineNo = 0;
			OracleScTextDifference.LineDifferenceType currentDiffType = OracleScTextDifference.LineDifferenceType.Identical;

			foreach (var ld in lds)
			{
				switch (ld.m_vDiffType)
				{
					case OracleScTextDifference.LineDifferenceType.Different:
						srcTextBuilder.AppendLine(ld.m_vLeftLine);
						tgtTextBuilder.AppendLine(ld.m_vRightLine);
						break;
					case OracleScTextDifference.LineDifferenceType.Identical:
						srcTextBuilder.AppendLine(ld.m_vLeftLine);
						tgtTextBuilder.AppendLine(ld.m_vRightLine);
						break;
					case OracleScTextDifference.LineDifferenceType.LeftOnly:
						srcTextBuilder.AppendLine(ld.m_vLeftLine);
						tgtTextBuilder.AppendLine(string.Empty);
						break;
					case OracleScTextDifference.LineDifferenceType.RightOnly:
						srcTextBuilder.AppendLine(string.Empty);
						tgtTextBuilder.AppendLine(ld.m_vRightLine);
						break;
				}

				if (currentDiffType != ld.m_vDiffType)
				{
					if (currentLineNo != 0)
					{
						switch (currentDiffType)
						{
							case OracleScTextDifference.LineDifferenceType.Different:
								marker = new OracleScCodeDiffMarkerDescriptor
								(currentLineNo - count, count, OracleScTextMarkerTypeKind.DifferentLine);
								leftMarkerDescriptors.Add(marker);
								// The same Different marker goes to both windows, because padding
								// with empty lines keeps both texts aligned line for line.
								rightMarkerDescriptors.Add(marker);
								break;
							case OracleScTextDifference.LineDifferenceType.LeftOnly:
								marker = new OracleScCodeDiffMarkerDescriptor
								(currentLineNo - count, count, OracleScTextMarkerTypeKind.OnlyInSource);
								leftMarkerDescriptors.Add(marker);
								break;
							case OracleScTextDifference.LineDifferenceType.RightOnly:
								marker = new OracleScCodeDiffMarkerDescriptor
								(currentLineNo - count, count, OracleScTextMarkerTypeKind.OnlyInTarget);
								rightMarkerDescriptors.Add(marker);
								break;
							default:
								break;
						}
					}
					currentDiffType = ld.m_vDiffType;
					count = 1;
				}
				else
				{
					count++;
				}
				currentLineNo++;
			}

			// Closes the last run, which the loop leaves open since it closes a run only when the
			// type changes.
			switch (currentDiffType)
			{
				case OracleScTextDifference.LineDifferenceType.Different:
					marker = new OracleScCodeDiffMarkerDescriptor
					(currentLineNo - count, count, OracleScTextMarkerTypeKind.DifferentLine);
					leftMarkerDescriptors.Add(marker);
					rightMarkerDescriptors.Add(marker);
					break;
				case OracleScTextDifference.LineDifferenceType.LeftOnly:
					marker = new OracleScCodeDiffMarkerDescriptor
					(currentLineNo - count, count, OracleScTextMarkerTypeKind.OnlyInSource);
					leftMarkerDescriptors.Add(marker);
					break;
				case OracleScTextDifference.LineDifferenceType.RightOnly:
					marker = new OracleScCodeDiffMarkerDescriptor
					(currentLineNo - count, count, OracleScTextMarkerTypeKind.OnlyInTarget);
					rightMarkerDescriptors.Add(marker);
					break;
				default:
					break;
			}

			// set the text box texts
			m_codeDetSrcCW.BufferTextString = srcTextBuilder.ToString();
			// apply the markers
			m_codeDetSrcCW.ApplyTextMarkers(leftMarkerDescriptors);

			// now position into target window
			m_codeDetTgtCW.BufferTextString = tgtTextBuilder.ToString();
			// apply the markers
			m_codeDetTgtCW.ApplyTextMarkers(rightMarkerDescriptors);
		}

		/// <summary>
		/// Replaces both definition texts; markers are cleared first so old markers are not left on
		/// the new text, and both windows return to the start.
		/// </summary>
		internal void SetSourceTargetCWStrings(string src, string tgt)
		{
			m_codeDetSrcCW.ClearTextMarkers();
			m_codeDetTgtCW.ClearTextMarkers();
			m_codeDetSrcCW.BufferTextString = src;
			m_codeDetTgtCW.BufferTextString = tgt;
			m_codeDetSrcCW.GotoStart();
			m_codeDetTgtCW.GotoStart();
		}

		/// <summary>
		/// Sets CCC_DataGrid columns
		/// </summary>
		private ScDataGridView CreateTreeView()
		{
			// Builds the attributes grid: four 150-pixel columns with localized headers for
			// object, compare status, source and target, and a fifth header-less column that fills
			// the remaining width. No column is sortable, and only the first uses
			// ScDataGridViewTextBoxColumn.
			ScDataGridView dgv = new ScDataGridView();
			dgv.RowHeadersWidth = 30;
			ScDataGridViewTextBoxColumn tbc0 = new ScDataGridViewTextBoxColumn();
			tbc0.SortMode = DataGridViewColumnSortMode.NotSortable;
			tbc0.Width = 150;
			tbc0.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionObject);
			dgv.Columns.Add(tbc0);

			DataGridViewTextBoxColumn tbc = new DataGridViewTextBoxColumn();
			tbc.SortMode = DataGridViewColumnSortMode.NotSortable;
			tbc.Width = 150;
			tbc.HeaderText = OracleSVCRes.GetString(OracleRESStr.LblCompareStatus);
			dgv.Columns.Add(tbc);

			tbc = new DataGridViewTextBoxColumn();
			tbc.SortMode = DataGridViewColumnSortMode.NotSortable;
			tbc.Width = 150;
			tbc.HeaderText = OracleSVCRes.GetString(OracleRESStr.LblSource);
			dgv.Columns.Add(tbc);

			tbc = new DataGridViewTextBoxColumn();
			tbc.SortMode = DataGridViewColumnSortMode.NotSortable;
			tbc.Width = 150;
			tbc.HeaderText = OracleSVCRes.GetString(OracleRESStr.LblTarget);
			dgv.Columns.Add(tbc);

			tbc = new DataGridViewTextBoxColumn();
			tbc.SortMode = DataGridViewColumnSortMode.NotSortable;
			tbc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			dgv.Columns.Add(tbc);

			
			dgv.Dock = DockStyle.Fill;
			dgv.AllowUserToAddRows = false;
			dgv.AllowUserToDeleteRows = false;
			dgv.AllowUserToOrderColumns = false;
			dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
			dgv.AllowUserToResizeRows = false;
			// Rows grow to fit their cell contents, while column widths stay as set.
			dgv.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
			dgv.RowHeadersVisible = false;
			dgv.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			dgv.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Raised;

			dgv.ShowCellToolTips = true;

			return dgv;
		}

		/// <summary>
		/// Empties the grid rows and all three editor buffers; relies on CustomInitializeComponent
		/// having created them.
		/// </summary>
		internal void ClearAllTabs()
		{
			this.SchemaCompareDataGridView.Rows.Clear();
			this.DDLCodeWindow.BufferTextString = string.Empty;
			m_codeDetSrcCW.BufferTextString = string.Empty;
			m_codeDetTgtCW.BufferTextString = string.Empty;
		}

		/// <summary>
		/// Set here the text strings for all GUI controls
		/// </summary>
		private void CustomInitializeComponent()
		{
			Debug.Assert( m_parentDoc != null);
			m_tpUpdateSQL.Text = OracleSVCRes.GetString(OracleRESStr.LblUpdateSQL);

			m_tpAttributes.Text = OracleSVCRes.GetString(OracleRESStr.LblAttributes);
			m_tpObjectDef.Text = OracleSVCRes.GetString(OracleRESStr.LblObjectDefinition);
			m_lblSource.Text = OracleSVCRes.GetString(OracleRESStr.LblSource);
			m_lblTarget.Text = OracleSVCRes.GetString(OracleRESStr.LblTarget);
			var docID = m_parentDoc.UILDocData.Id;

			// ddl tab
			this.DDLCodeWindow = new OracleUIVScCodeWindowEditor();
			DDLCodeWindow.Dock = DockStyle.Fill;
			DDLCodeWindow.BufferTextString = string.Empty;
			this.DDLCodeWindow.DocumentID = docID;
			DDLCodeWindow.ReadOnly = true;
			this.DDLCodeWindow.Font = m_parentDoc.Font;
			this.m_pDdl.Controls.Add(DDLCodeWindow);

			// attributes tab is limited to only the custom grid view
			this.SchemaCompareDataGridView = CreateTreeView();
			this.SchemaCompareDataGridView.Dock = DockStyle.Fill;
			this.SchemaCompareDataGridView.Font = m_parentDoc.Font; 
			this.m_pAttributes.Controls.Add(this.SchemaCompareDataGridView);
			m_tpAttributes.AutoScroll = false;
			m_tpAttributes.HorizontalScroll.Enabled = false;
			m_tpAttributes.VerticalScroll.Enabled = false;

			// object definition tab
			this.m_codeDetSrcCW = new OracleUIVScCodeWindowEditor();
			m_codeDetSrcCW.Dock = DockStyle.Fill;
			m_codeDetSrcCW.BufferTextString = string.Empty;
			this.m_codeDetSrcCW.DocumentID = docID;
			m_codeDetSrcCW.ReadOnly = true;
			this.m_codeDetSrcCW.Font = m_parentDoc.Font;
			this.m_pSourceCodeDet.Controls.Add(m_codeDetSrcCW);

			this.m_codeDetTgtCW = new OracleUIVScCodeWindowEditor();
			m_codeDetTgtCW.Dock = DockStyle.Fill;
			m_codeDetTgtCW.BufferTextString = string.Empty;
			this.m_codeDetTgtCW.DocumentID = docID;
			m_codeDetTgtCW.ReadOnly = true;
			this.m_codeDetTgtCW.Font = m_parentDoc.Font;
			this.m_pTargetCodeDet.Controls.Add(m_codeDetTgtCW);

			// set the border
			m_codeDetTgtCW.BorderStyle = BorderStyle.FixedSingle;
			m_codeDetSrcCW.BorderStyle = BorderStyle.FixedSingle;

			// set the scrolling attributes
			m_tpObjectDef.AutoScroll = true;
			m_tpObjectDef.AutoScrollMinSize = new Size(m_codeDetSrcCW.Width*2, m_codeDetSrcCW.Height);
			m_tpObjectDef.SizeChanged += OnTpCodeDetails_SizeChanged;
			m_tpAttributes.SizeChanged += OnTpAttributes_SizeChanged;

			this.m_codeDetSrcCW.Enter += OnCodeDetWindow_Enter;
			this.m_codeDetSrcCW.Leave += OnCodeDetWindow_Leave;
			this.m_codeDetTgtCW.Enter += OnCodeDetWindow_Enter;
			this.m_codeDetTgtCW.Leave += OnCodeDetWindow_Leave;
		}

		/// <summary>
		/// Moves the other definition window's caret to the line received here. The flag is cleared
		/// while the other window moves, so any event that move raises finds it false and returns
		/// instead of moving this window back; finally restores it even if the move throws.
		/// </summary>
		private void ProcessTextViewCaretLineChanged(object sender, OracleScTextViewChangeCaretLineArgs e)
		{
			if (m_vCodeDifferenceActionRequested)
			{
				try
				{
					m_vCodeDifferenceActionRequested = false;
					// handle change of text line view
					OracleUIVScCodeWindowEditor synchCodeWindow = null;
					// Any sender other than the source window is treated as the target, so the
					// source window is moved.
					if (sender == m_codeDetSrcCW)
					{
						synchCodeWindow = this.m_codeDetTgtCW;
					}
					else
					{
						synchCodeWindow = this.m_codeDetSrcCW;
					}

					// it should be on same received line position
					if (synchCodeWindow != null)
					{
						synchCodeWindow.SetTextViewCaretPosition(e.m_vNewLine);
					}
				}
				finally
				{
					m_vCodeDifferenceActionRequested = true;
				}
			}
		}

		/// <summary>
		/// Same guarded mirroring for scrolling: the other window is scrolled on the same bar to
		/// the same first visible unit.
		/// </summary>
		private void ProcessTextViewScrollInfoChanged(object sender, OracleScTextViewChangeScrollInfoArgs e)
		{
			if (m_vCodeDifferenceActionRequested)
			{
				try
				{
					m_vCodeDifferenceActionRequested = false;
					// handle change of text scroll view
					OracleUIVScCodeWindowEditor synchCodeWindow = null;
					if (sender == m_codeDetSrcCW)
					{
						synchCodeWindow = this.m_codeDetTgtCW;
					}
					else
					{
						synchCodeWindow = this.m_codeDetSrcCW;
					}

					// it should be on same received line position
					if (synchCodeWindow != null)
					{
						synchCodeWindow.ScrollTextView(e.m_vBar, e.m_vFirstVisibleUnit);
					}
				}
				finally
				{
					m_vCodeDifferenceActionRequested = true;
				}
			}
		}

		/// <summary>
		/// Shows the SQL for the selected node and moves to its start; needs DDLCodeWindow created
		/// by CustomInitializeComponent.
		/// </summary>
		internal void ShowDDLForNode(string ddl)
		{
			Debug.Assert(DDLCodeWindow != null);
			DDLCodeWindow.BufferTextString = ddl;
			DDLCodeWindow.GotoStart();
		}

		/// <summary>
		/// Shows the markers for the given line differences in the source and target
		/// code windows, starting at the given margins.
		/// </summary>
		/// <param name="lds">line differences</param>
		/// <param name="srcTxtMargin">margin in the source window</param>
		/// <param name="tgtTxtMargin">margin in the target window</param>
		internal void SetCodeDifferences(List<OracleScTextDifference.LineDifference> lds, ScCWTextMargin srcTxtMargin, ScCWTextMargin tgtTxtMargin)
		{
			// prepare the texts to be set each one in a box
			List<OracleScCodeDiffMarkerDescriptor> leftMarkerDescriptors = new List<OracleScCodeDiffMarkerDescriptor>();
			// Walks the differences keeping a current line per window, starting at each margin's
			// start line, and adds a one-line marker for each changed line. Before a marker is
			// placed, the current line is looked up in that window's line-number mapping and
			// replaced when present.
			List<OracleScCodeDiffMarkerDescriptor> rightMarkerDescriptors = new List<OracleScCodeDiffMarkerDescriptor>();
			OracleScCodeDiffMarkerDescriptor marker;
			// Every marker spans one line.
			int lineLength = 1;
			Dictionary<int, int> lineNoToLineCountWithEmptyLines = m_codeDetSrcCW.GetMappingOfLineNumbersInCodeWindowWithAndWithoutemptyLines() ;
			Dictionary<int, int> lineNoToLineCountWithEmptyLines2 = m_codeDetTgtCW.GetMappingOfLineNumbersInCodeWindowWithAndWithoutemptyLines();
			int currLineSrc = srcTxtMargin.StartLineNo;
			int currLineTgt = tgtTxtMargin.StartLineNo;

			foreach (var ld in lds)
			{
				switch (ld.m_vDiffType)
				{
					case OracleScTextDifference.LineDifferenceType.Different:
						// The mapped number is used for the marker and then incremented, so later
						// lines continue from the mapped position.
						currLineSrc = lineNoToLineCountWithEmptyLines.ContainsKey(currLineSrc) ? lineNoToLineCountWithEmptyLines[currLineSrc] : currLineSrc;
						marker = new OracleScCodeDiffMarkerDescriptor
								(currLineSrc, lineLength, OracleScTextMarkerTypeKind.DifferentLine);
						currLineSrc ++;
						leftMarkerDescriptors.Add(marker);

						currLineTgt = lineNoToLineCountWithEmptyLines2.ContainsKey(currLineTgt) ? lineNoToLineCountWithEmptyLines2[currLineTgt] : currLineTgt;
						marker = new OracleScCodeDiffMarkerDescriptor
								(currLineTgt, lineLength, OracleScTextMarkerTypeKind.DifferentLine);
						currLineTgt++;
						rightMarkerDescriptors.Add(marker);
						break;
					case OracleScTextDifference.LineDifferenceType.LeftOnly:
						currLineSrc = lineNoToLineCountWithEmptyLines.ContainsKey(currLineSrc) ? lineNoToLineCountWithEmptyLines[currLineSrc] : currLineSrc;
						marker = new OracleScCodeDiffMarkerDescriptor
								(currLineSrc, lineLength, OracleScTextMarkerTypeKind.OnlyInSource);
						leftMarkerDescriptors.Add(marker);
						currLineSrc++;
						break;
					case OracleScTextDifference.LineDifferenceType.RightOnly:
						currLineTgt = lineNoToLineCountWithEmptyLines2.ContainsKey(currLineTgt) ? lineNoToLineCountWithEmptyLines2[currLineTgt] : currLineTgt;
						marker = new OracleScCodeDiffMarkerDescriptor
								(currLineTgt, lineLength, OracleScTextMarkerTypeKind.OnlyInTarget);
						rightMarkerDescriptors.Add(marker);
						currLineTgt++;
						break;
					case OracleScTextDifference.LineDifferenceType.Identical:
						// Identical entries add no marker but advance the lines: when exactly one
						// side is empty only the non-empty side's counter moves, so left "" with
						// right "x" advances the target only; otherwise both move.
						bool lsIsEmpty = string.IsNullOrEmpty(ld.m_vLeftLine);
						bool tgtIsEmpty = string.IsNullOrEmpty(ld.m_vRightLine);
						if ((lsIsEmpty && !tgtIsEmpty) || (tgtIsEmpty && !lsIsEmpty))
						{
							if (lsIsEmpty)
								currLineTgt++;
							else
								currLineSrc++;
						}
						else
						{
							currLineSrc++;
							currLineTgt++;
						}
						break;
				}
			}
			m_codeDetSrcCW.ApplyTextMarkers(leftMarkerDescriptors);
			m_codeDetTgtCW.ApplyTextMarkers(rightMarkerDescriptors);
		}

		void OnCodeDetWindow_Leave(object sender, EventArgs e)
		{
			// Leaving either editor clears the focus record.
			if (ActiveCodeWindowInCodeDetailsTab != null)
			{
				ActiveCodeWindowInCodeDetailsTab = null;
			}
		}

		void OnCodeDetWindow_Enter(object sender, EventArgs e)
		{
			// A sender that is not an OracleUIVScCodeWindowEditor gives null.
			this.ActiveCodeWindowInCodeDetailsTab = sender as OracleUIVScCodeWindowEditor;
		}
		/// <summary>
		/// True when the Object Definition tab is the selected page.
		/// </summary>
		internal bool IsCodeDetailsTabSelected
		{
			get { return (m_tcScResults.SelectedTab == m_tpObjectDef); }
		}

		/// <summary>
		/// True when the Update SQL tab is the selected page.
		/// </summary>
		internal bool IsDDLTabSelected
		{
			get
			{
				return (m_tcScResults.SelectedTab == m_tpUpdateSQL);
			}
		}

		/// <summary>
		/// Lays out the attributes panel with m_leftDistance on each side and m_topDistance above
		/// and below: an 854×194 client area gives a panel at (10, 8) sized 834×178.
		/// </summary>
		private void OnTpAttributes_SizeChanged(object sender, EventArgs e)
		{
			int tabWidth, left, right, top;
			Size szTbAttr = m_tpAttributes.ClientSize;
			tabWidth = szTbAttr.Width - (m_leftDistance * 2);
			left = m_leftDistance;
			int width = tabWidth/2;
			right = width;
			top = m_topDistance;
			Size szTbAttrs = m_tpAttributes.ClientSize;
			int height = szTbAttrs.Height - (2 * top);

			m_pAttributes.Left = left;
			m_pAttributes.Top = top;
			m_pAttributes.Width = m_tpAttributes.ClientSize.Width - (m_leftDistance * 2);
			m_pAttributes.Height = height;
		}

		/// <summary>
		/// Places the two definition panels side by side with three horizontal gaps at the left
		/// edge, middle and right edge. For an 860-pixel client width, tabWidth is 830, each panel
		/// 415 wide, the source at x 10 and the target at x 2·10 + 415 = 435; the target label
		/// follows its panel.
		/// </summary>
		private void OnTpCodeDetails_SizeChanged(object sender, EventArgs e)
		{
			int tabWidth, left, right, width, top, height;
			Size sz = m_tpObjectDef.ClientSize;
			tabWidth = sz.Width - (m_leftDistance * 3);
			left = m_leftDistance;
			width = tabWidth / 2;
			right = width;
			// Label height changes in DPI scaling, compute top distance after label height
			top = m_lblSource.Top + m_lblSource.Height + m_topDistance;
			// Leaves m_topDistance below the panels: label top 7 and height 13 give top 28, so a
			// 194-pixel client height yields 194 - 28 - 8 = 158.
			height = m_tpObjectDef.ClientSize.Height - top - m_topDistance;

			m_lblSource.Left = left;
			m_pSourceCodeDet.Left = left;
			m_pSourceCodeDet.Top = top;
			m_pSourceCodeDet.Width = width;
			m_pSourceCodeDet.Height = height;

			m_pTargetCodeDet.Left = 2 * left + width;
			m_lblTarget.Left = m_pTargetCodeDet.Left;
			m_pTargetCodeDet.Top = top;
			m_pTargetCodeDet.Width = width;
			m_pTargetCodeDet.Height = height;
		}
	}
}
