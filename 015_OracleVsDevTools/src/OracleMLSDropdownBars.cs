using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Package;
using Oracle.VsDevTools.DDEX;

namespace Oracle.VsDevTools {
	/// <summary>
	/// Fills the editor's type and member dropdowns from the navigation content of the PL/SQL
	/// source and moves the caret when an entry is chosen.
	/// </summary>
	internal class OracleMLSDropdownBars : TypeAndMemberDropdownBars {

        LanguageService m_languageService;   

        public OracleMLSDropdownBars(LanguageService languageService)
            : base(languageService) {
            m_languageService = languageService;
        }

        /// <summary>
        /// This method gets invoked when the user selects an item on the drop bars.
        /// </summary>
        public override int OnItemChosen(int combo, int entry) {

            // Get the member that the user selected.
            DropDownMember member = GetMember(combo, entry);

            // Get the text view in which to select the member.
            IVsTextView view = m_languageService.LastActiveTextView;

            if (member != null && view != null) {

                // Get the start and end line of the member, so that we can calulate the amount of lines that needs to be selected.
                // This is to prevent the text view from scrolling beyond the end of the file.
                int startLine = member.Span.iStartLine;
                // Zero when the member starts and ends on one line.
                int lineSelectionCount = member.Span.iEndLine - startLine;

				// CenterLines occasionally throws an unexpected exception while the drop down selection change is initializing,
				// so it is wrapped to prevent that exception from showing
				try {
					view.CenterLines(startLine, lineSelectionCount);
				}
				catch (Exception) {
				}

                // Set the caret position and give the code window the focus.
                ErrorHandler.ThrowOnFailure(view.SetCaretPos(startLine, member.Span.iStartIndex));
                // Focus is moved to the code window so typing continues there after picking from
                // the dropdown.
                OracleEXTWin32.SetFocus(view.GetWindowHandle());

                // Resynchronize the dropdown bars.
                m_languageService.SynchronizeDropdowns();
            }

            return VSConstants.S_OK;
        }

        /// <summary>
        /// This method gets invoked when a changed occured in the textview.
        /// </summary>
        public override bool OnSynchronizeDropdowns(LanguageService languageService, IVsTextView textView, int line, int col, ArrayList dropDownTypes, ArrayList dropDownMembers, ref int selectedType, ref int selectedMember) {
            OracleMLSPLSQLSource source = languageService.GetSource(textView) as OracleMLSPLSQLSource;
            if (source != null) {
                // Read before the content is fetched; when false, the existing dropdown entries
                // are kept and only the selection indexes are recomputed.
                bool resetNavBarContents = source.NeedToUpdateNavigBarContent;
                NavigBarContent topLevelNode = null;
                List<NavigBarContent> children = null;
                source.GetNavigationBarContent(out topLevelNode, out children);

                // -1 means no entry contains the caret; it is replaced by 0 below whenever the
                // matching list has entries.
                int selectedTypeIndex = -1;
                int selectedMemberIndex = -1;

                if (resetNavBarContents) {
                    dropDownTypes.Clear();
                    dropDownMembers.Clear();
                }

                DropDownMember ddm;
                NavigBarContent nbc;
                // Assumes the source always returns a non-null children list, even when the
                // top-level node is null.
                int count = children.Count;

                // With a top-level node it is the only type and the children become members;
                // without one the children are listed as types and the member list is left empty.
                if (topLevelNode != null) {
                    if (resetNavBarContents) { 
                        ddm = new DropDownMember(topLevelNode.Name, topLevelNode.TextSpan
                            , (int)GlyphClasses.ClassPublic, DROPDOWNFONTATTR.FONTATTR_PLAIN);
                        dropDownTypes.Add(ddm);
                    }

                    if (OracleMLSUtils.IsInsideTextSpan(topLevelNode.TextSpan, line, col)) { 
                        selectedTypeIndex = 0;
                    }

                    // The member index equals the child index, which holds only while the member
                    // list was built from this same children list in the same order.
                    for (int i = 0; i < count; i++) {
                        nbc = children[i];

                        if (resetNavBarContents) { 
                            ddm = new DropDownMember(nbc.Name, nbc.TextSpan
                                , (int)GlyphClasses.MethodPublic, DROPDOWNFONTATTR.FONTATTR_PLAIN);
                            dropDownMembers.Add(ddm);
                        }

                        // No break, so when spans nest the last matching child wins.
                        if (OracleMLSUtils.IsInsideTextSpan(nbc.TextSpan, line, col)) {
                            selectedMemberIndex = i;
                        }
                    }
                }
                else {
                    for (int i = 0; i < count; i++) {
                        nbc = children[i];

                       if (resetNavBarContents) { 
                            ddm = new DropDownMember(nbc.Name, nbc.TextSpan
                                , (int)GlyphClasses.ClassPublic, DROPDOWNFONTATTR.FONTATTR_PLAIN);
                            dropDownTypes.Add(ddm);
                        }

                        if (OracleMLSUtils.IsInsideTextSpan(nbc.TextSpan, line, col)) {
                            selectedTypeIndex = i;
                        }
                    }
                }

                // Falls back to the first entry so the dropdown never shows a blank selection
                // while entries exist.
                if (selectedTypeIndex == -1 && dropDownTypes.Count > 0)
                    selectedTypeIndex = 0;

                if (selectedMemberIndex == -1 && dropDownMembers.Count > 0)
                    selectedMemberIndex = 0;

                selectedType = selectedTypeIndex;
                selectedMember = selectedMemberIndex;
            }
            // Always returns true, even when the source is not a PL/SQL source and nothing was
            // updated.
            return true;
        }    
    }
}
