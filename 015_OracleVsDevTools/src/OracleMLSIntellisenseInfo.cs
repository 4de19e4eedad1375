/*
 * Exposes a list of declaration records to the editor's completion list through the Declarations
 * overrides. Each override indexes the wrapped list directly.
 */
using System.Collections.Generic;
using Microsoft.VisualStudio.Package;

namespace Oracle.VsDevTools {
	public class OracleMLSDeclarations : Declarations {
		private IList<OracleMLSDeclaration> m_lstDeclarations;

		public OracleMLSDeclarations(IList<OracleMLSDeclaration> declarations) {
			m_lstDeclarations = declarations;
		}

		public override int GetCount() {
			return m_lstDeclarations.Count;
		}

		public override string GetDescription(int index) {
			return m_lstDeclarations[index].Description;
		}

		public override string GetDisplayText(int index) {
			return m_lstDeclarations[index].DisplayText;
		}

		public override int GetGlyph(int index) {
			return m_lstDeclarations[index].Glyph;
		}

		/// <summary>
		/// Only this accessor guards against a negative index, returning an empty string for -1;
		/// the other accessors index the list unchecked.
		/// </summary>
		public override string GetName(int index) {
			if (index > -1) {
				return m_lstDeclarations[index].Name;
			}
			return string.Empty;
		}
	}

	public struct OracleMLSDeclaration {
		public string Description;
		public string DisplayText;
		public int Glyph;
		public string Name;

		public OracleMLSDeclaration(string description, string displayText, int glyph, string name) {
			Description = description;
			DisplayText = displayText;
			Glyph = glyph;
			Name = name;
		}
	}
}
