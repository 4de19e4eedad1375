/*
 * Auto-completes the text of a watched control: when the selection runs to the end of the text, it
 * appends the rest of the first matching item and selects that appended tail so further typing
 * replaces it. Control must be set before Hook, which records the current text and selection and
 * attaches OnTextChanged once, counting nested Hook and Unhook calls. Complete raises Completing
 * so handlers can alter the proposed tail before it is written. Only a ComboBox reports a real
 * selection, so other controls never get completed.
 */
using System;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
  internal sealed class OracleUIVAutoCompleteImpl
  {
    internal event OracleUIVAutoCompleteEventHandler Completing;

    internal OracleUIVAutoCompleteImpl()
    {
      m_items = new OracleUIVAutoCompleteItemCollection();
    }

    /// <summary>
    /// The finalizer runs Dispose(false), which leaves the items uncleared but drops every
    /// reference and marks the object disposed.
    /// </summary>
    ~OracleUIVAutoCompleteImpl()
    {
      if (!m_isDisposed)
      {
        try
        {
          Dispose(false);
          OracleSVCDbg.Assert(m_isDisposed,
            "Dispose was called, but m_isDisposed was false.");
        }
        catch (Exception e)
        {
          OracleSVCDbg.Assert(false, "Exception during Dispose");
          OracleSVCDbg.WriteLine(e);
        };
      }
    }

    public void Dispose()
    {
      if (m_isDisposed)
        return;
      try
      {
        Dispose(true);
        OracleSVCDbg.Assert(m_isDisposed,
          "Dispose was called, but m_isDisposed was false.");
      }
      catch (Exception e)
      {
        OracleSVCDbg.Assert(false, "Exception during Dispose");
        OracleSVCDbg.WriteLine(e);
      };
    }

    public bool IsDisposed
    {
      get { return m_isDisposed; }
    }

    /// <summary>
    /// Repeat calls return at once; only an explicit Dispose clears the items before the references
    /// are released.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if (IsDisposed)
        return;
      if (disposing && m_items != null)
        m_items.Clear();
      Completing = null;
      m_control = null;
      m_items = null;
      m_lastText = null;
      m_isDisposed = true;
    }

    internal Control Control
    {
      get { return m_control; }
      set { m_control = value; }
    }

    /// <summary>
    /// The first call reads the starting text and selection and subscribes to TextChanged; later
    /// calls only raise the count, so each Hook needs a matching Unhook.
    /// </summary>
    internal bool Hook()
    {
      if (m_hooked == 0)
      {
        if (!Initialize())
          return false;
        m_control.TextChanged += new EventHandler(OnTextChanged);
      }

      m_hooked++;
      return true;
    }

    /// <summary>
    /// Only the call that takes the count from one to zero unsubscribes; an unbalanced call asserts
    /// and does nothing.
    /// </summary>
    internal void Unhook()
    {
      if (m_hooked == 0)
      {
        OracleSVCDbg.Assert(false);
        return;
      }
      if (m_hooked == 1)
        m_control.TextChanged -= new EventHandler(OnTextChanged);
      m_hooked--;
    }

    /// <summary>
    /// Calls stack, and completion stays off until every BeginNoComplete has a matching
    /// EndNoComplete.
    /// </summary>
    internal void BeginNoComplete()
    {
      m_noComplete++;
    }

    internal void EndNoComplete()
    {
      m_noComplete--;
    }

    internal OracleUIVAutoCompleteItemCollection Items
    {
      get { return m_items; }
    }

    internal bool Initialize()
    {
      if (m_control == null)
      {
        OracleSVCDbg.Assert(false);
        return false;
      }
      m_lastText = m_control.Text;
      GetSelection(out m_lastSelectionStart, out m_lastSelectionLength);
      return true;
    }

    internal void OnTextChanged(object sender, EventArgs args)
    {
      try
      {

        if (m_control == null)
        {
          OracleSVCDbg.Assert(false);
          return;
        }
        if (m_control.Disposing)
          return;
        // Stops a TextChanged raised while this handler is still running from being handled again.
        if (m_noNotifyTextChanged > 0)
          return;
        m_noNotifyTextChanged++;
        try
        {
          if (m_noComplete > 0)
            return;
          //In case of a combobox, we need to compare the old selection start/ selection length to text text before the change.
          //Otherwise there will be mismatch in strings even in the case when user is typing at the end.
          string text = m_control.Text;
          int selectionStart;
          int selectionLength;
          GetSelection(out selectionStart, out selectionLength);
          string newStartText = text.Substring(0, selectionStart);
          string oldStartText = m_lastText.Substring(0, m_lastSelectionStart);
          // Skips completion when the user shortened the prefix, e.g. old text EMPLOYEES with EMP
          // typed and LOYEES selected (3 + 6 = 9, the full length); Backspace leaves EMP, which
          // the old prefix starts with, so the removed tail is not put back.
          if (m_lastSelectionStart + m_lastSelectionLength == m_lastText.Length &&
                oldStartText.StartsWith(newStartText) && newStartText != string.Empty)
            return;
          Complete();
        }
        finally
        {
          m_noNotifyTextChanged--;
          // On every path the text and selection after this change become the baseline for the
          // next comparison.
          m_lastText = m_control.Text;
          GetSelection(out m_lastSelectionStart, out m_lastSelectionLength);

          OracleSVCDbg.WriteLine("{0} {1} {2}", m_lastText,
            m_lastSelectionStart, m_lastSelectionLength);
        };
      }

      catch (Exception e)
      {
        OracleSVCDbg.WriteLine(e);
      };
    }

    internal void Complete()
    {
      if (m_control == null || m_noComplete > 0)
        return;
      string text = m_control.Text;
      if (m_control is ComboBox)
      {
        ComboBox cb = (ComboBox)m_control;
        // Completes only an editable DropDown combo box, and not when the text already equals one
        // of its list entries exactly.
        if (cb.DropDownStyle != ComboBoxStyle.DropDown || cb.Items.IndexOf(text) >= 0)
          return;
      }
      int selectionStart;
      int selectionLength;
      GetSelection(out selectionStart, out selectionLength);
      // The selection must run to the end of the text; edits in the middle are left alone.
      if (selectionStart + selectionLength != text.Length)
        return;
      string startText = text.Substring(0, selectionStart);
      if (startText == string.Empty)
        return;
      OracleUIVAutoCompleteEventArgs args = new OracleUIVAutoCompleteEventArgs(startText);
      int matchIdx = m_items.FindMatch(args.StartText);
      if (matchIdx >= 0)
      {
        OracleUIVAutoCompleteItem item = m_items[matchIdx];
        args.FinishText = item.GetFinishText(startText);
      }
      if (Completing != null)
      {
        // Completion is suspended while handlers run, so text they set on the control starts no
        // further completion.
        m_noComplete++;
        try
        {
          Completing(this, args);
        }
        catch (Exception e)
        {
          OracleSVCDbg.Assert(false);
          OracleSVCDbg.WriteLine(e);
        }
        finally
        {
          m_noComplete--;
        }
      }
      string finishText = args.FinishText;
      if (finishText != null)
      {
        m_noComplete++;
        try
        {
          // Setting Text raises TextChanged, which the counters make return early; then the tail
          // is selected, e.g. EMP plus LOYEES selects 6 characters from position 3.
          m_control.Text = startText + finishText;
          SetSelection(startText.Length, finishText.Length);
        }
        finally
        {
          m_noComplete--;
        }
      }
    }

    private void GetSelection(out int selectionStart, out int selectionLength)
    {
      if (m_control is ComboBox)
      {
        ComboBox cb = (ComboBox)m_control;
        selectionStart = cb.SelectionStart;
        selectionLength = cb.SelectionLength;
      }
      else
      {
        selectionStart = 0;
        selectionLength = 0;
      }
    }

    private void SetSelection(int selectionStart, int selectionLength)
    {
      if (m_control is ComboBox)
      {
        ComboBox cb = (ComboBox)m_control;
        cb.SelectionStart = selectionStart;
        cb.SelectionLength = selectionLength;
      }
    }

    private Control m_control;
    private int m_noComplete;
    private OracleUIVAutoCompleteItemCollection m_items;
    private int m_hooked;
    private string m_lastText;
    private int m_lastSelectionStart;
    private int m_lastSelectionLength;
    private int m_noNotifyTextChanged;
    private bool m_isDisposed;
  }
}
