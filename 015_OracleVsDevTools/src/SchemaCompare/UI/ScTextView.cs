/*
 * Data carriers for the schema compare text views: a diff marker range, plus EventArgs types whose
 * public fields store the values passed to their constructors. The argument types' fields follow
 * the parameter lists of the text manager's IVsTextViewEvents and IVsTextLinesEvents callbacks:
 * caret line change, scroll info change, focus, buffer set, line attribute change and line text
 * change.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.TextManager.Interop;

namespace Oracle.VsDevTools.SchemaCompare.UI
{
  #region OracleScCodeDiffMarkerDescriptor

  /// <summary>
  /// A range of lines to mark with one marker kind.
  /// </summary>
  public class OracleScCodeDiffMarkerDescriptor
  {
    public int m_vStartLine;

    public int m_vEndLine;

    public OracleScTextMarkerTypeKind m_vMarkerKind;

    public OracleScCodeDiffMarkerDescriptor(int startLine, int linesCount, OracleScTextMarkerTypeKind markerKind)
    {
      m_vStartLine = startLine;
      // The end is the start plus the count, so start 10 with 3 lines gives an end of 13.
      m_vEndLine = startLine + linesCount;
      m_vMarkerKind = markerKind;
    }
  }

  #endregion OracleScCodeDiffMarkerDescriptor



  #region OracleScTextViewChangeCaretLineArgs

  /// <summary>
  /// Carries the view and its new and old caret lines.
  /// </summary>
  public class OracleScTextViewChangeCaretLineArgs : EventArgs
  {
    public IVsTextView m_vTextView;

    public int m_vNewLine;

    public int m_vOldLine;

    public OracleScTextViewChangeCaretLineArgs(IVsTextView pView, int iNewLine, int iOldLine)
      : base()
    {
      m_vTextView = pView;
      m_vNewLine = iNewLine;
      m_vOldLine = iOldLine;
    }
  }

  #endregion OracleScTextViewChangeCaretLineArgs



  #region OracleScTextViewChangeScrollInfoArgs

  /// <summary>
  /// Carries a view's scroll bar identifier together with the scroll range, visible unit count and
  /// first visible unit, as they were received.
  /// </summary>
  public class OracleScTextViewChangeScrollInfoArgs : EventArgs
  {
    public IVsTextView m_vTextView;

    public int m_vBar;

    public int m_vMinUnit;

    public int m_vMaxUnits;

    public int m_vVisibleUnits;

    public int m_vFirstVisibleUnit;

    public OracleScTextViewChangeScrollInfoArgs(IVsTextView pView, int iBar, int iMinUnit, int iMaxUnits, int iVisibleUnits, int iFirstVisibleUnit)
      : base()
    {
      m_vTextView = pView;
      m_vBar = iBar;
      m_vMinUnit = iMinUnit;
      m_vMaxUnits = iMaxUnits;
      m_vVisibleUnits = iVisibleUnits;
      m_vFirstVisibleUnit = iFirstVisibleUnit;
    }
  }

  #endregion OracleScTextViewChangeScrollInfoArgs



  #region OracleScTextViewFocusArgs

  public class OracleScTextViewFocusArgs : EventArgs
  {
    public IVsTextView m_vTextView;

    /// <summary>
    /// A single type serves both focus gain and focus loss; this flag tells them apart.
    /// </summary>
    public bool m_vIsFocused;

    public OracleScTextViewFocusArgs(IVsTextView pView, bool isFocused)
      : base()
    {
      m_vTextView = pView;
      m_vIsFocused = isFocused;
    }
  }

  #endregion OracleScTextViewFocusArgs



  #region OracleScTextViewSetBufferArgs

  public class OracleScTextViewSetBufferArgs : EventArgs
  {
    public IVsTextView m_vTextView;

    public IVsTextLines m_vTextLines;

    public OracleScTextViewSetBufferArgs(IVsTextView pView, IVsTextLines pBuffer)
      : base()
    {
      m_vTextView = pView;
      m_vTextLines = pBuffer;
    }
  }

  #endregion OracleScTextViewSetBufferArgs



  #region OracleScTextLinesChangeLineAttributesArgs

  /// <summary>
  /// Carries the first and last line whose attributes changed.
  /// </summary>
  public class OracleScTextLinesChangeLineAttributesArgs : EventArgs
  {
    public int m_vFirstLine;

    public int m_vLastLine;

    public OracleScTextLinesChangeLineAttributesArgs(int iFirstLine, int iLastLine)
      : base()
    {
      m_vFirstLine = iFirstLine;
      m_vLastLine = iLastLine;
    }
  }

  #endregion OracleScTextLinesChangeLineAttributesArgs



  #region OracleScTextLinesChangeLineTextArgs

  /// <summary>
  /// Carries the changed text ranges together with the int flag passed as fLast.
  /// </summary>
  public class OracleScTextLinesChangeLineTextArgs : EventArgs
  {
    public TextLineChange[] m_pTextLineChange;

    public int m_vLast;

    public OracleScTextLinesChangeLineTextArgs(TextLineChange[] pTextLineChange, int fLast)
      : base()
    {
      m_pTextLineChange = pTextLineChange;
      m_vLast = fLast;
    }
  }

  #endregion OracleScTextLinesChangeLineTextArgs
}
