/*
 * Holds one completion candidate whose text is stored once in canonical form, leading whitespace
 * trimmed and upper-cased as the flags ask, so Matches tests a typed prefix by canonicalising it
 * the same way; an empty canonical prefix never matches.
 */
using System;

namespace Oracle.VsDevTools
{
  internal sealed class OracleUIVAutoCompleteItem
  {
    internal OracleUIVAutoCompleteItem(string text, bool ignoreCase,
      bool ignoreLeadingWhitespace)
    {
      OracleSVCDbg.Assert(text != null);
      Text = text;
      IgnoreCase = ignoreCase;
      IgnoreLeadingWhitespace = ignoreLeadingWhitespace;
      m_canonText = GetCanonicalFormat(Text);
    }

    private string GetCanonicalFormat(string s)
    {
      if (IgnoreLeadingWhitespace)
        s = s.TrimStart(new char[] { ' ', '\t', '\n', '\r' });
      if (IgnoreCase)
        s = s.ToUpper();
      return s;
    }

    internal bool Matches(string start)
    {
      OracleSVCDbg.Assert(start != null);
      string s2 = GetCanonicalFormat(start);
      if (s2 == string.Empty)
        return false;
      // Fails when the typed text is longer than the item text.
      if (s2.Length > m_canonText.Length)
        return false;
      return m_canonText.StartsWith(s2);
    }

    /// <summary>
    /// Returns Text after the typed prefix's length, e.g. Text EMPLOYEES and start emp give LOYEES
    /// in the item's own case; with the whitespace flag start is trimmed at both ends, and a start
    /// longer than Text gives an empty string.
    /// </summary>
    internal string GetFinishText(string start)
    {
      OracleSVCDbg.Assert(start != null);
      int startLen;
      if (IgnoreLeadingWhitespace)
        startLen = start.Trim().Length;
      else
        startLen = start.Length;
      if (startLen > Text.Length)
        return string.Empty;
      return Text.Substring(startLen);
    }

    internal readonly string Text;
    internal readonly bool IgnoreCase;
    internal readonly bool IgnoreLeadingWhitespace;
    private string m_canonText;
  }
}
