/*
 * Runs a dialog in which the user moves elements between an "available" list on the left and a
 * "selected" list on the right. Setting AvailableElements fills the left list with only those
 * elements not already on the right. Setting SelectedElements fills the right list and rebuilds
 * the left from the stored available array, so the two properties can be set in either order. Each
 * transfer button calls MoveElements and then UpdateTransferButtonsStatus to recompute which
 * buttons are enabled. AllowNoElementToDisplay decides whether the right list may be emptied.
 */
using System;
using System.Windows.Forms;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Provides support for an Oracle provider set picker dialog box.
  /// </summary>
  internal partial class OracleProviderSetPickerDialog : OracleUIVDialogBase
  {
    #region Public/Internal members

    /// <summary>
    /// Initializes a new instance of the <see cref="OracleProviderSetPickerDialog"/> class.
    /// </summary>
    public OracleProviderSetPickerDialog()
    {
      InitializeComponent();
      // Must follow InitializeComponent, because it sets captions and images on controls that
      // InitializeComponent creates.
      CustomInitializeComponent();
    }

    /// <summary>
    /// Custom initializes the component.
    /// </summary>
    protected void CustomInitializeComponent()
    {
      m_vCancelButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
      m_vOkButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
      m_vMoveElementsRightButton.Image = (System.Drawing.Image)OracleSVCRes.GetBitmap(OracleRESBmp.RightArrow);
      m_vMoveAllElementsRightButton.Image = (System.Drawing.Image)OracleSVCRes.GetBitmap(OracleRESBmp.RightAllArrow);
      m_vMoveElementsLeftButton.Image = (System.Drawing.Image)OracleSVCRes.GetBitmap(OracleRESBmp.LeftArrow);	  
    }

    /// <summary>
    /// Gets or sets the property that must be obtain from display members of instances included in <see cref="AvailableElements"/> and <see cref="SelectedElements"/>.
    /// The set operation is done for both list boxes.
    /// </summary>
    /// <value>The elements display member.</value>
    public string ElementsDisplayMember
    {
      // Reads only the left list box; the setter keeps both boxes equal, so either would give the
      // same value.
      get
      {
        return m_vAvailableElementsListBox.DisplayMember;
      }
      set
      {
        m_vAvailableElementsListBox.DisplayMember = value;
        m_vSelectedElementsListBox.DisplayMember = value;
      }
    }

    /// <summary>
    /// Gets or sets the available elements.
    /// </summary>
    /// <value>The available elements.</value>
    public object[] AvailableElements
    {
      get
      {
        return m_vAvailableElements;
      }
      set
      {
        // This is a reference comparison, so assigning the same array instance again does nothing,
        // even if its contents were changed in place.
        if (m_vAvailableElements != value)
        {
          m_vAvailableElements = value;
          m_vAvailableElementsListBox.BeginUpdate();
          m_vAvailableElementsListBox.Items.Clear();

          if (m_vAvailableElements != null)
          {
            foreach (object element in m_vAvailableElements)
            {
              // Elements already shown on the right are skipped, so no element appears in both
              // lists at once.
              if (!m_vSelectedElementsListBox.Items.Contains(element))
              {
                m_vAvailableElementsListBox.Items.Add(element);
              }
            }
          }
          bool transferElementsRight;
          if (m_vAvailableElementsListBox.Items.Count > 0)
          {
            // Preselecting the first item gives the ">" button something to move right away.
            m_vAvailableElementsListBox.SelectedIndex = 0;
            transferElementsRight = true;
          }
          else
          {
            m_vAvailableElementsListBox.SelectedIndex = -1;
            transferElementsRight = false;
          }
          m_vAvailableElementsListBox.EndUpdate();
          // Only the two right-moving buttons are set here; the "<" button keeps whatever state it
          // had.
          m_vMoveElementsRightButton.Enabled = transferElementsRight;
          m_vMoveAllElementsRightButton.Enabled = transferElementsRight;
        }
      }
    }

    /// <summary>
    /// Gets or sets the selected elements.
    /// </summary>
    /// <value>The selected elements.</value>
    public object[] SelectedElements
    {
      get
      {
        // Returns a snapshot of the right list box as the user left it, in its sorted order, not
        // the array that was last assigned.
        object[] selectedElements = new object[m_vSelectedElementsListBox.Items.Count];
        m_vSelectedElementsListBox.Items.CopyTo(selectedElements, 0);
        return selectedElements;
      }
      set
      {
        // As with AvailableElements, the same array instance assigned again is ignored.
        if (m_vSelectedElements != value)
        {
          m_vSelectedElements = value;

          m_vSelectedElementsListBox.BeginUpdate();
          m_vAvailableElementsListBox.BeginUpdate();

          m_vSelectedElementsListBox.Items.Clear();
          if (m_vSelectedElements != null)
          {
            m_vSelectedElementsListBox.Items.AddRange(m_vSelectedElements);
          }
          if (m_vSelectedElementsListBox.Items.Count > 0)
          {
            m_vSelectedElementsListBox.SelectedIndex = 0;
          }
          else
          {
            m_vSelectedElementsListBox.SelectedIndex = -1;
          }

          // The left list is rebuilt from the full available pool so that elements now on the
          // right drop out of it.
          m_vAvailableElementsListBox.Items.Clear();
          if (m_vAvailableElements != null)
          {
            foreach (object element in m_vAvailableElements)
            {
              if (!m_vSelectedElementsListBox.Items.Contains(element))
              {
                m_vAvailableElementsListBox.Items.Add(element);
              }
            }
          }
          if (m_vAvailableElementsListBox.Items.Count > 0)
          {
            m_vAvailableElementsListBox.SelectedIndex = 0;
          }
          else
          {
            m_vAvailableElementsListBox.SelectedIndex = -1;
          }

          m_vSelectedElementsListBox.EndUpdate();
          m_vAvailableElementsListBox.EndUpdate();
          
          UpdateTransferButtonsStatus();
        }
      }
    }

    /// <summary>
    /// When true, "&lt;" may remove every element from the right list; when false, at least one
    /// element must stay there.
    /// </summary>
    internal bool AllowNoElementToDisplay
    {
      get;
      set;
    }

    #endregion

    #region Events handlers
    private void ProcessLoad(object sender, EventArgs e)
    {
      UpdateTransferButtonsStatus();
    }

    private void ProcessMoveElementsRight(object sender, EventArgs e)
    {
      MoveElements(m_vAvailableElementsListBox, m_vSelectedElementsListBox, false);
      UpdateTransferButtonsStatus();
    }

    private void ProcessMoveElementsLeft(object sender, EventArgs e)
    {
      MoveElements(m_vSelectedElementsListBox, m_vAvailableElementsListBox, false);
      UpdateTransferButtonsStatus();
    }

    private void ProcessMoveAllElementsRight(object sender, EventArgs e)
    {
      MoveElements(m_vAvailableElementsListBox, m_vSelectedElementsListBox, true);
      UpdateTransferButtonsStatus();
    }

    private void ProcessMoveAllElementsLeft(object sender, EventArgs e)
    {
      MoveElements(m_vSelectedElementsListBox, m_vAvailableElementsListBox, true);
      UpdateTransferButtonsStatus();
    }
    #endregion

    #region Helper methods
    private void UpdateTransferButtonsStatus()
    {
      bool buttonState;

      // SelectedIndex is -1 when nothing is selected on the left, which disables both right-moving
      // buttons.
      buttonState = m_vAvailableElementsListBox.SelectedIndex == -1 ? false : true;

      m_vMoveElementsRightButton.Enabled = buttonState;
      m_vMoveAllElementsRightButton.Enabled = buttonState;

      // Can the user move any selected items left?
      // Is there at least one selection?
      // Does AllowNoElementToDisplay allow removing everything?
      // Are there any items selected?
      buttonState = (m_vSelectedElementsListBox.SelectedIndices.Count == m_vSelectedElementsListBox.Items.Count && !AllowNoElementToDisplay)
        || ((m_vSelectedElementsListBox.Items.Count == 0 && AllowNoElementToDisplay)
            || m_vSelectedElementsListBox.SelectedIndex == -1) ? false : true;

      // For example, with AllowNoElementToDisplay false and three items on the right, selecting
      // all three disables "<", while selecting two of them enables it.
      m_vMoveElementsLeftButton.Enabled = buttonState;
    }

    private static void MoveElements(ListBox from, ListBox to, bool moveAll)
    {
      int itemsCount;
      object[] currentSelectedElement = null;

      // Every exit path below must pair these calls with EndUpdate, which is why the early returns
      // call it as well.
      from.BeginUpdate();
      to.BeginUpdate();

      itemsCount = 0;

      if (moveAll)
      {
        itemsCount = from.Items.Count;

        if (itemsCount == 0)
        {
          from.EndUpdate();
          to.EndUpdate();
          return;
        }

        currentSelectedElement = new object[itemsCount];
        from.Items.CopyTo(currentSelectedElement, 0);

        to.ClearSelected();
        foreach (object element in currentSelectedElement)
        {
          // Items.Add returns the position of the new item in the sorted target list, and that
          // position is used to highlight each moved element.
          to.SetSelected(to.Items.Add(element), true);
        }
        from.Items.Clear();
        from.SelectedIndex = -1;
      }
      else
      {
        itemsCount = from.SelectedItems.Count;

        if (itemsCount == 0)
        {
          from.EndUpdate();
          to.EndUpdate();
          return;
        }

        currentSelectedElement = new object[itemsCount];
        // The selection is copied first because removing items from the source changes
        // SelectedItems while the loop runs.
        from.SelectedItems.CopyTo(currentSelectedElement, 0);
        from.ClearSelected();
        to.ClearSelected();

        foreach (object element in currentSelectedElement)
        {
          to.SetSelected(to.Items.Add(element), true);
          // itemsCount is reused here to hold the index of the last removed element, which later
          // sets the new selection in the source. IndexOf finds the first equal item.
          itemsCount = from.Items.IndexOf(element);
          from.Items.RemoveAt(itemsCount);
        }
        // For example, if the last of five items (index 4) is removed, four remain and the
        // selection moves to index 3. If the source becomes empty, Count - 1 gives -1, which
        // clears the selection.
        if (itemsCount >= from.Items.Count)
        {
          itemsCount = from.Items.Count - 1;
        }
        from.SelectedIndex = itemsCount;
      }

      from.EndUpdate();
      to.EndUpdate();
    }

    /// <summary>
    /// Fires only for the right list and updates only the "&lt;" button. When
    /// AllowNoElementToDisplay is true, this handler enables the button whenever the list is
    /// non-empty, even if nothing is selected.
    /// </summary>
    private void ProcessSelectedIndexChanged(object sender, EventArgs e)
    {
      if (AllowNoElementToDisplay)
      {
        if (m_vSelectedElementsListBox.Items.Count == 0)
        {
          m_vMoveElementsLeftButton.Enabled = false;
        }
        else
        {
          m_vMoveElementsLeftButton.Enabled = true;
        }
      }
      else
      {
        if (m_vSelectedElementsListBox.SelectedIndices.Count == m_vSelectedElementsListBox.Items.Count)
        {
          m_vMoveElementsLeftButton.Enabled = false;
        }
        else
        {
          m_vMoveElementsLeftButton.Enabled = true;
        }
      }
    }
    #endregion

    #region Class data
    /// <summary>
    /// The full pool of elements, including those now on the right; the SelectedElements setter
    /// uses it to rebuild the left list.
    /// </summary>
    private object[] m_vAvailableElements;
    /// <summary>
    /// Used only for the change check and to fill the right list; user moves do not update it.
    /// </summary>
    private object[] m_vSelectedElements;
    #endregion
  }
}
