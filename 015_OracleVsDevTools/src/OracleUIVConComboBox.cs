using System;
using System.Windows.Forms;
using System.Data;
using System.Collections;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// OracleUIVController to wrap ComboBox or 
	///   DataGridComboBoxColumnStyle.CbEditControl.
	/// </summary>
	public class OracleUIVConComboBox : OracleUIVController
	{
		////////////////////////////////////////////////////////////////////////
		#region Member variables and constructors

		// Event used to populate the combo box with items.
		private OracleUIVConComboBoxPopulatingEventHandler m_populating = null; 

		// ReadOnly wrappers for the ArrayLists used to store the sort,
		//   display and values.

		protected ArrayList  m_itemSortsReadOnly = null;
		protected ArrayList  m_itemDisplaysReadOnly = null;
		protected ArrayList  m_itemValuesReadOnly = null;

		// Reference to Control cast as a ComboBox.  Same as m_control.
		protected ComboBox	 m_cb = null;

		// Three parallel arrays.
		protected ArrayList		m_itemDisplays = null;	// Parallel arrays
		protected ArrayList		m_itemValues = null;	//   of item display
		protected ArrayList		m_itemSorts = null;		//     and itemValue.


		// If this control is being hosted within a DataGrid, this field
		//   references the DataGridComboBoxColumnStyle object that's hosting
		//   us.
		internal OracleUIVDataGridComboBoxColumnStyle m_columnStyle = null;

		// Used to mark when the items have been changed, but the items
		//   have not actually been set on the ComboBox.  If, when we hook,
		//   this flag is set, then we populate the ComboBox with the items
		//   before proceeding.  This makes populating the items cheaper by
		//   not populating when Control isn't present.
		protected bool				m_cbNeedsRefresh = false;

		// Used to mark whether we've populated items in this edit.  We don't
		//   repopulate if OracleUIVConOptions.CbPopulateItemsOncePerEdit is
		//   set and we're editing and this flag is set.
		protected bool				m_populatedItemsForThisEdit = false;

		// The comparer used to compare items when sorting.
		protected IComparer			m_comparer = null;


		// Event that's fired when the combo box needs to have items populated.
		public event OracleUIVConComboBoxPopulatingEventHandler Populating
		{
			add
			{
				// Add and remove use a compare-and-swap loop so that concurrent subscriptions
				// never lose a handler: if another thread replaced the delegate between the read
				// and the swap, the loop retries with the newer list.
				OracleUIVConComboBoxPopulatingEventHandler current = m_populating;
				OracleUIVConComboBoxPopulatingEventHandler previous;
				do
				{
					previous = current;
					OracleUIVConComboBoxPopulatingEventHandler combined =
						(OracleUIVConComboBoxPopulatingEventHandler)Delegate.Combine(
							previous, value);
					current = System.Threading.Interlocked.CompareExchange(
						ref m_populating, combined, previous);
				} while ((object)current != (object)previous);
			}
			remove
			{
				OracleUIVConComboBoxPopulatingEventHandler current = m_populating;
				OracleUIVConComboBoxPopulatingEventHandler previous;
				do
				{
					previous = current;
					OracleUIVConComboBoxPopulatingEventHandler remaining =
						(OracleUIVConComboBoxPopulatingEventHandler)Delegate.Remove(
							previous, value);
					current = System.Threading.Interlocked.CompareExchange(
						ref m_populating, remaining, previous);
				} while ((object)current != (object)previous);
			}
		}


		public OracleUIVConComboBox() : base()
		{
			// This relies on the base constructor having already created m_control as a ComboBox;
			// otherwise the cast throws.
			m_cb = (ComboBox)m_control;

			// Initialize parellel arrays storing display, values and sorts.
			m_itemSorts = new ArrayList();
			// Each read-only wrapper views the live list rather than a snapshot, so callers of
			// ItemSorts and the others always see current contents but cannot change them.
			m_itemSortsReadOnly = ArrayList.ReadOnly(m_itemSorts);
			m_itemDisplays = new ArrayList();
			m_itemDisplaysReadOnly = ArrayList.ReadOnly(m_itemDisplays);
			m_itemValues = new ArrayList();
			m_itemValuesReadOnly = ArrayList.ReadOnly(m_itemValues);

			// By default, we don't use an item comparer.  We sort using
			//   CompareEx.
			m_comparer = null;
		}


		public OracleUIVConComboBox(ComboBox control,
			params string[] columns) : this()
		{
			OracleSVCDbg.Assert(control != null, "control cannot be null");

			Control = control;
			Columns = columns;
			Hook();
		}

		//
		// Constructor used by OracleUIVDataGridComboBoxColumnStyle to set
		//   ourself up.
		//
		internal OracleUIVConComboBox(OracleUIVDataGridComboBoxColumnStyle
			columnStyle, params string[] columns) : this()
		{
			OracleSVCDbg.Assert(columnStyle != null, "columnStyle cannot be null");

			ColumnStyle = columnStyle;
			Columns = columns;
			Hook();
		}
		#endregion
		////////////////////////////////////////////////////////////////////////


		////////////////////////////////////////////////////////////////////////
		#region Dispose*
		// Clean up before garbage collection.
		protected override void Dispose(Boolean disposing)
		{
			if (IsDisposed)
				return;
			
			if (disposing)
			{
				// The handlers must come off the control before the lists are cleared and the
				// references are dropped, so that no event reaches a half-disposed controller.
				Unhook(true);
				foreach (ArrayList a in new ArrayList[]
					{m_itemDisplays, m_itemValues, m_itemSorts})
				{
					if (a != null)
						a.Clear();
				}
			}
			m_populating = null;				// No events.
			m_itemSortsReadOnly = null;			// No ReadOnly ArrayLists.
			m_itemDisplaysReadOnly = null;
			m_itemValuesReadOnly = null;
			m_cb = null;						// No strongly-typed refs to
			m_itemDisplays = null;				//   ComboBox, ArrayLists for
			m_itemValues = null;				//   display, values, sorts or
			m_itemSorts = null;					//   DataGridComboBoxColumnStyle.
			m_columnStyle = null;
			m_comparer = null;					// Comparer to be collected.

			m_cb = null;

			base.Dispose(disposing);
		}
		#endregion
		////////////////////////////////////////////////////////////////////////


		////////////////////////////////////////////////////////////////////////
		#region Columns and Items Properties
		//
		// Column Names.
		//

		// Control we're acting on (cast as ComboBox).  Same as Control.
		public ComboBox ComboBox
		{
			get {return (ComboBox)Control;}
			set {Control = value;}
		}

		// Strongly-type Control to ComboBox.
		public override Control Control
		{
			get {return base.Control;}
			set
			{
				OracleSVCDbg.Assert(value is ComboBox, "value is not ComboBox.");
				OracleSVCDbg.Assert(m_columnStyle == null,
					"Cannot set Control when ColumnStyle != null.");
				base.Control = value;
				m_cb = (ComboBox)m_control;
				m_columnStyle = null;
			}
		}

		// Sort keys (read-only).
		public ArrayList ItemSorts
		{
			get {return m_itemSortsReadOnly;}
		}
		// Item displays (read-only).
		public ArrayList ItemDisplays
		{
			get {return m_itemDisplaysReadOnly;}
		}
		
		// Item values (read-only).
		public ArrayList ItemValues
		{
			get {return m_itemValuesReadOnly;}
		}
		#endregion
		////////////////////////////////////////////////////////////////////////


		////////////////////////////////////////////////////////////////////////
		#region Hooking and Unhooking Methods and Properties
		//
		// Set the ColumnStyle.  Used by OracleUIVDataGridComboBoxColumnStyle.
		//
		// Note: Its access is restricted to internal because
		//   OracleUIVDataGridComboBoxColumnStyle expects the combox to have
		//   been hooked to an existent DataGridTableStyle.  It's possible if
		//   someone other than OracleUIVDataGridComboBoxColumnStyle were to
		//   access this property, they might get a null result.
		internal OracleUIVDataGridComboBoxColumnStyle ColumnStyle
		{
			get {return m_columnStyle;}
			set {
				OracleSVCDbg.Assert(!m_hooked, "Cannot set ColumnStyle while " +
					"ComboBox is hooked.");
				if (m_columnStyle != value)
				{
					m_columnStyle = value;
					if (m_columnStyle == null)
					{
						m_cb = null;
					}
					else
					{
						// A hosted combo box commits through this controller, so the column style
						// is switched to manual commit to avoid a second write of the same cell.
						m_columnStyle.CommitBehavior =
							OracleUIVDataGridComboBoxColumnStyleCommitBehavior
								.Manual;
						m_cb = m_columnStyle.CbEditControl;
						// This goes through base.Control on purpose, because the overridden setter
						// asserts that m_columnStyle is null and would also reset it to null.
						base.Control = m_columnStyle.CbEditControl;
					}
				}
			}
		}


		//
		// OnHook/OnUnhook methods.
		//
		// Overloaded to associate events with ComboBox and to set a flag which
		//   indicates that the combo box items will need updated on first
		//   refresh.
		protected override Boolean OnHook()
		{
			if (!base.OnHook())
				return false;

			// Because it's possible to not view the combo box while
			//   changing list properties, we (may) delay updating the items
			//   in the combo box.  Set this flag so we know to update
			//   the items when it's time to display the combo box.
			m_cbNeedsRefresh = true;

			// It's possible for m_columnStyle to change after the control
			//   is created but before the combo box is hooked.  One way
			//   this could happen is if hard-binding occurs including
			//   a following access to the combo box which creates one,
			//   then setting the DataGridTableStyle.GridColumnStyles.
			//   Since this combo box is only going to have one row set
			//   for each DataGridComboBoxColumnStyle as the style is
			//   created, there's no point in setting the items while the
			//   combo box doesn't have a grid to be attached to.  So, we
			//   hook this event while we're in it.
			if (m_columnStyle != null)
			{
				m_columnStyle.Editing += new EventHandler(OnColStyleEditing);
			}

			return true;
		}


		protected override void OnUnhook(Boolean disposing)
		{
			if (m_columnStyle != null)
			{
				// Removing a delegate built from the same instance method works because delegate
				// equality compares target and method; when the handler was never added, nothing
				// happens.
				m_columnStyle.Editing -= new EventHandler(OnColStyleEditing);
			}
			if (m_cb != null)
			{
				m_cb.TextChanged -= new EventHandler(OnTextChanged);
				m_cb.SelectedIndexChanged -= new EventHandler(OnSelectedIndexChanged);
				m_cb.KeyDown -= new KeyEventHandler(OnKeyDown);
				m_cb.DropDown -= new EventHandler(OnDropDown);
			}

			base.OnUnhook(disposing);
		}
		#endregion
		////////////////////////////////////////////////////////////////////////


		////////////////////////////////////////////////////////////////////////
		#region OnRefreshing/OnRefreshed/OnCommitting
		// Override CreateRefreshArgs to create a
		//   OracleUIVConComboBoxRefreshingEventArgs instance instead of the
		//   normal OracleUIVConRefreshingEventArgs.
		protected override OracleUIVConRefreshEventArgs CreateRefreshArgs(
			Object[] value)
		{
			// OnRefreshing and OnRefreshed cast their args to this subtype, so this override must
			// stay in step with them.
			return new OracleUIVConComboBoxRefreshEventArgs(this, value);
		}


		//
		// OnRefreshing/OnRefreshed/OnCommitting.
		//

		protected override void OnRefreshing(OracleUIVConRefreshEventArgs args)
		{
			OracleUIVConComboBoxRefreshEventArgs ccbArgs =
				(OracleUIVConComboBoxRefreshEventArgs)args;
			Object[] values = ccbArgs.Value;

			// If value is non-null or the control doesn't allow null values...
			if (values != null || (m_options & OracleUIVConOptions.NullValueOk)
					== 0)
			{
				// Populate the ComboBox items if it's not going to be done in
				//   OnBeginEdit and we want immediate editing (not delayed).
				//   If the ComboBox were a DropDownList, the items are always
				//   populated before edit.  (This may happen more than once,
				//   but that's okay as we select the same thing.)  If the
				//   ComboBox is DropDown, then we may need to wait until OnBeginEdit
				//   to populate if in combination with the
				//   OracleUIVConOptions.CbPopulateItemsDelayed option.
				if (m_cb.DropDownStyle != ComboBoxStyle.DropDown ||
					(m_options & OracleUIVConOptions.CbPopulateItemsDelayed)
						== 0)
				{
					PopulateItemsNoRefresh();
				}

				// Get the index of the item in the combo box whose Values
				//   match the specified values.  If found, set its selected
				//   index and default text to the item's display.  Otherwise,
				//   set the selected index to -1 and the text to empty string.
				//   No item will match a null value. Note: The DataGrid may
				//   want to use null value as a default for the new row.
				int index = IndexOfItemWithValue(values);
				if (index >= 0)
				{
					// m_itemDisplays and the combo box items share indexes only after
					// RefreshComboBoxItems, which OnRefreshed calls before using this index.
					ccbArgs.Text = (String)m_itemDisplays[index];
					ccbArgs.SelectedIndex = index;
				}
				else
				{
					ccbArgs.SelectedIndex = -1;
					ccbArgs.Text = String.Empty;
				}
			}

			// Call the base after filling in our special fields.
			base.OnRefreshing(args);
		}


		// The worker method that does the things needed to refresh the UI.
		protected override void OnRefreshed(OracleUIVConRefreshEventArgs args)
		{
			OracleUIVConComboBoxRefreshEventArgs ccbArgs =
				(OracleUIVConComboBoxRefreshEventArgs)args;
			
			// If not null, or the control allows null values...
			if (args.Value != null || (m_options & OracleUIVConOptions.NullValueOk)
					== 0)
			{
				// If the ComboBox items are out of sync with the
				//   actual items in the ComboBox, then sync them
				//   now.  This should also redraw the UI from
				//   SelectedIndex sent down in args.
				RefreshComboBoxItems();

				// Retrieve the information the refresh was supposed
				//   to show us.  (Note: If availablable from OnRefreshing,
				//   it's passed in here, so we needn't re-compute the
				//   index of the item which should be selected.
				int selIndex = ccbArgs.SelectedIndex;
				String text = ccbArgs.Text;

				// SelectedIndex and Text must never be bad.
				if (selIndex < -1 || selIndex >= m_itemSorts.Count)
				{
					OracleSVCDbg.Assert(false, "SelectedIndex was an invalid " +
						"value {0}", selIndex);
					selIndex = -1;
				}
				if (selIndex == -1 && text == null)
				{
					OracleSVCDbg.Assert(false, "Text was null");
					text = String.Empty;
				}

				// Initialize the selected index based on information
				//   just retrieved.  If no item was specified as
				//   selected, we make our best attempt to match
				//   the text field with the text of an existing
				//   item.  Make the UI match the selected index.
				if (selIndex == -1)
					selIndex = IndexOfItemWithDisplay(text);
				if (selIndex != -1)
					text = (String)m_itemDisplays[selIndex];

				m_cb.SelectedIndex = selIndex;
				m_cb.Text = text;

			}
			else
			{
				// Our value is null and null values are allowed.

				// I know of really no good way to represent a null value
				//   in a DropDownList.  I might go so far as to populate
				//   one item with a blank string that represents no
				//   value set, but I don't know how to ask WinForms not
				//   to show a dropdown arrow when only one item is
				//   available.
				if (m_cb.DropDownStyle == ComboBoxStyle.DropDownList)
				{
					// In lieu of an obvious fix, populate one item with
					//   the empty string.  Flag combo box as needing
					//   to refresh (not sure whether it's true, but safe).
					//   Select and display that entry.
					m_cb.Items.Clear();
					m_cb.Items.Add(String.Empty);
					m_cb.SelectedIndex = 0;
					m_cb.Text = String.Empty;
					m_cbNeedsRefresh = true;
				}
				else
				{
					// A DropDown simply has an empty string as its
					//   null value.  Just set it to that (and don't
					//   mark for a need to refresh).
					m_cb.SelectedIndex = -1;
					m_cb.Text = String.Empty;
				}
			}


			// Call our base to finish off the things he needs.
			base.OnRefreshed(args);
		}
		

		// The worker method that retrieves the UI and commits it
		//   back into args.Value.
		protected override void OnCommitting(OracleUIVConCommitEventArgs args)
		{
			// If the control is supposed to commit, then we need
			//   to get the value into args.Value from our UI.
			if ((m_options & OracleUIVConOptions.DontSetCommitDefaults) == 0)
			{
				Object[] value = null;
				int selIndex;
				
				// Get the index of the selected item.  If we're a DropDown,
				//   it may not have been selected, so use the text to find
				//   the closest match.
				if (m_cb.DropDownStyle == ComboBoxStyle.DropDown)
				{
					// Trim lets " ABC " still match "ABC"; unmatched text leaves value null, so
					// args.Value keeps what was passed in.
					selIndex = IndexOfItemWithDisplay(m_cb.Text.Trim());
				}
				else
				{
					// We're a DropDownList.  The user may have changed
					//   selection (assuming UI is visible, more to the
					//   point, we don't destroy selection if UI is
					//   hidden).  Get the selected index.
					selIndex = m_cb.SelectedIndex;
				}

				// If we found an item whose display matched text or whose
				//   index was selected, retrieve value from item and commit
				//   that instead of what the Refresh had sent.
				if (selIndex != -1)
				{
					// A matched item added with a null value yields null here, which also leaves
					// args.Value unchanged.
					value = (Object[])m_itemValues[selIndex];
				}
				
				// If we came up with a value to commit, commit that value.
				//   Otherwise, assume we want to commit what we were given.
				if (value != null)
				{
					args.Value = value;
				}
			}


			// Call the worker method.
			base.OnCommitting(args);
		}
		#endregion
		////////////////////////////////////////////////////////////////////////


		////////////////////////////////////////////////////////////////////////
		#region OnBeginEditing/OnEndEditing
		// Overload to hook for changes to ComboBox UI.
		protected override void OnBeginEditing()
		{
			// Since we're beginning a new edit, we're not populating
			//   items for this edit yet.  (No matter what.)
			m_populatedItemsForThisEdit = false;

			// Populate the items if we're not supposed to wait until this
			//   point to do so.  (If not a DropDown, we always populate
			//   now.  If we are a DropDown and we're not supposed to wait,
			//   this is where we should always populate the items.)
			if (m_cb.DropDownStyle != ComboBoxStyle.DropDown ||
				(m_options & OracleUIVConOptions.CbPopulateItemsDelayed)
					== 0)
			{
				// Items are populated before base.OnBeginEditing so that the base begin-edit
				// already works against the filled list.
				PopulateItems();
			}

			// Call the base before doing the rest of this.
			base.OnBeginEditing();

			// For a normal dropdown control, select all text.
			if (m_cb.DropDownStyle == ComboBoxStyle.DropDown)
			{
				m_cb.SelectAll();
			}

			// Re-initialize textchanged to preserve possibility of AutoComplete.
			m_autoCompImpl.Initialize();

			//
			// Set lots of event handlers on the combo box.
			//

			// If we allow autoselection, we need to hook the TextChanged
			//   event and do autoselection.
			m_cb.TextChanged += new EventHandler(OnTextChanged);

			m_cb.SelectedIndexChanged += new EventHandler(OnSelectedIndexChanged);

			// Hook for keys for up/down arrows so that we can populate
			//   the items on demand.

			m_cb.KeyDown += new KeyEventHandler(OnKeyDown);

			// Hook the dropdown event so that we can populate the items
			//   in the combo box on demand.
			m_cb.DropDown += new EventHandler(OnDropDown);

		}


		protected override void OnEndEditing()
		{
			// Remove events

			m_cb.DropDown -= new EventHandler(OnDropDown);

			m_cb.KeyDown -= new KeyEventHandler(OnKeyDown);

			m_cb.SelectedIndexChanged -= new EventHandler(OnSelectedIndexChanged);

			m_cb.TextChanged -= new EventHandler(OnTextChanged);

			// Force repopulation if we disallow it between edits.
			m_populatedItemsForThisEdit = false;

			// Call the base after doing this.
			base.OnEndEditing();
		}
		#endregion
		////////////////////////////////////////////////////////////////////////


		////////////////////////////////////////////////////////////////////////
		#region Items management
		//
		// Clear items from combo box and forget current sort/displays/values.
		//
		public void ClearItems()
		{
			m_itemSorts.Clear();
			m_itemDisplays.Clear();
			m_itemValues.Clear();

			// If control is currently hooked and we haven't marked it as
			//   needing a refresh later, update it.
			if (m_hooked && !m_cbNeedsRefresh)
			{
				// m_noNotify suppresses the change, commit and populate handlers while the items
				// are changed from code; the finally keeps the counter balanced if the control
				// throws.
				++m_noNotify;
				try
				{
					m_cb.SelectedIndex = -1;
					m_cb.Items.Clear();
				}
				finally
				{
					--m_noNotify;
				}
			}
		}


		//
		// Add an item to combo box without a sort key such that the
		//   items remain sorted by display.
		//
		public int AddItem(String display, params Object[] value)
		{
			return AddItemImpl(null, display, value, false);
		}


		//
		// Add an item to combo box specifying a sort key specifically so that
		//   items will be sorted (also by display if same sort key).
		//
		public int AddSortedItem(Object sortKey, String display,
			params Object[] value)
		{
			return AddItemImpl(sortKey, display, value, false);
		}


		//
		// Add an item to combo box without a sort key such that the
		//   items remain sorted by display.
		//
		public int AddItemWithNullValue(String display)
		{
			return AddItemImpl(null, display, null, false);
		}


		//
		// Add an item to combo box specifying a sort key specifically so that
		//   items will be sorted (also by display if same sort key).
		//
		public int AddSortedItemWithNullValue(Object sortKey,
			String display)
		{
			return AddItemImpl(sortKey, display, null, false);
		}


		//
		// Main powerhouse to add items to combo box.
		//
		protected int AddItemImpl(Object sortKey, String display, Object[] value,
			Boolean alwaysSort)
		{
			OracleSVCDbg.Assert(display != null, "display == null");
			OracleSVCDbg.Assert(value == null || value.Length ==
				m_columns.Length, "value.Length != m_columns.Length");
			OracleSVCDbg.Assert(value == null ||
				Array.IndexOf(value, null) < 0, "value contains a null");

			Int32 index;
			// If sorting is in effect, find the index of the
			//   item after which we need to be inserted.
			//   Otherwise, insert us at the end.
			if (alwaysSort || (m_options & OracleUIVConOptions.CbSortItems)
				!= 0)
			{
				// Use a binary search (requires that they be previously
				//   sorted).  Search using the comparer (may be a custom
				//   comparer;  null is valid and means use CompareEx).
				index = m_itemSorts.BinarySearch(sortKey, m_comparer);
				if (index < 0)
					index = ~index;
			}
			else
			{
				// Add onto end if not sorting.
				index = m_itemSorts.Count;
			}

			// Insert the new items at the point where they were
			//   found to belong.
			m_itemSorts.Insert(index, sortKey);
			m_itemDisplays.Insert(index, display);
			m_itemValues.Insert(index, value);

			// If we're currently hooked and we haven't marked it as
			//   needing a refresh later, update it.  Don't sort because
			//   we've already done that if we needed to.
			if (m_hooked && !m_cbNeedsRefresh)
			{
				++m_noNotify;
				try
				{
					// The combo box index mirrors the list index, which holds only while the
					// control is in sync, and that is what the m_cbNeedsRefresh test above
					// guarantees.
					m_cb.Items.Insert(index, display);
				}
				finally
				{
					--m_noNotify;
				}
			}

			// Return the index of the newly-added index.
			return index;
		}


		//
		// Remove a specific item by its index.
		//
		public void RemoveItemAt(int index)
		{
			m_itemSorts.RemoveAt(index);
			m_itemDisplays.RemoveAt(index);
			m_itemValues.RemoveAt(index);

			// If we're currently hooked and we haven't marked it as
			//   needing a refresh later, update it.  Don't sort because
			//   we've already done that if we needed to.
			if (m_hooked && !m_cbNeedsRefresh)
			{
				++m_noNotify;
				try
				{
					m_cb.Items.RemoveAt(index);
				}
				finally
				{
					--m_noNotify;
				}
			}
		}


		//
		// Search for and return the index of the item whose Display
		//   property matches the specified string.  Returns -1 if
		//   no item was found which has that Display property.  The
		//   comparison is case-insensitive.
		//
		public int IndexOfItemWithDisplay(string display)
		{
			int i = 0;
			foreach (String itemDisplay in m_itemDisplays)
			{
				// We do case-insensitive search because text may have
				//   been typed manually.
				if (String.Compare(display, itemDisplay, true) == 0)
					return i;
				++i;
			}
			return -1;
		}


		//
		// Search for and return the index of the item whose Sort property
		//   matches the specified key.  Returns a negative number if no
		//   item was found which has that Sort property.
		//
		public int IndexOfItemWithSortKey(Object sortKey)
		{
			// A negative result means no match; its complement is the insertion point. The result
			// is meaningful only when the list is sorted with the same comparer.
			return m_itemSorts.BinarySearch(sortKey, m_comparer);
		}


		//
		// These are two methods btw.  IndexOfItemWithNullValue and
		//   IndexOfItemWithValue.
		//
		// IndexOfItemWithValue (which has a special single parameter null
		//   version because constructors normally call params as an
		//   array rather than a single null value.  Search for and
		//   return the index of the item whose Value property matches
		//   the specified item.  Returns -1 if no item was found which
		//   has that Value property.
		//
		public int IndexOfItemWithNullValue()
		{
			return IndexOfItemWithValueImpl(null);
		}
		public int IndexOfItemWithValue(params Object[] values)
		{
			return IndexOfItemWithValueImpl(values);
		}
		private int IndexOfItemWithValueImpl(Object[] values)
		{
			// They're allowed to have differing number of values than
			//   columns, but it may just be a mistake.  (The assertion
			//   that values is null works only with params overload and
			//   means they called us with null, (params) Object[] null.)
			OracleSVCDbg.Assert(values == null || values.Length ==
				m_columns.Length, "values.Length != Columns.Length");

			// Search for first item whose Values property matches
			//   the specified values.
			int index = 0;
			foreach(Object[] itemValues in m_itemValues)
			{
				if (IsEqual(itemValues, values))
					return index;
				++index;
			}
			return -1;
		}
		#endregion
		////////////////////////////////////////////////////////////////////////


		////////////////////////////////////////////////////////////////////////
		#region PopulateItems
		//
		// Call user-defined function to populate the combobox items.  This
		//   may require a refresh also.
		//
		public void PopulateItems()
		{
			PopulateItemsNoRefresh();
			RefreshComboBoxItems();
		}


		//
		// Call user-defined function to populate the combobox items.  This
		//   primitive function doesn't refresh the items explicitly.
		//
		//   This function is called whenever we start editing the value
		//   or we select a new item from the drop-down list.
		//
		protected void PopulateItemsNoRefresh()
		{
			OracleSVCDbg.Assert(m_hooked, "Control is not hooked.");

			// Save the selection start and whether the user is in the middle
			//   of typing, so we can restore the selection position once
			//   we've (unnecessarily) repopulated the combobox (or at all).
			int selectionStart = m_cb.SelectionStart;
			int selectionLength = m_cb.SelectionLength;
			String text = m_cb.Text;
			++m_noNotify;
			try
			{
				// First, check whether we're allowed to re-populate to
				//   see if we even need to ask the user to populate
				//   items.
				if ((m_options & OracleUIVConOptions.CbPopulateItemsOncePerEdit) != 0 &&
					m_editing && m_populatedItemsForThisEdit)
				{
					// The return still runs the finally block, so m_noNotify is decremented and
					// the selection is restored.
					return;
				}

				// Populate the combo box.  Call the virtual method which may
				//   be overloaded in a derived class as well so man people may
				//   hook this function.
				OnPopulatingItems();

				if (m_editing)
				{
					m_populatedItemsForThisEdit = true;
				}
			}
			finally
			{
				--m_noNotify;

				// The below check is to guarantee that selection isn't explicitly
				//   cleared when the dropdown list is activated.  Since the below
				//   call with InRange isn't that expensive anyway.

				// See if it's okay to reset the selections to what they were.
				if (m_cb.Text == text && m_cb.Focused)
				{
					// Okay, it seems the user is still in the same place (hasn't
					//   edited differently), so the InRange shouldn't be that
					//   expensive, but let's check just in case.

					if (m_cb.SelectionStart != selectionStart ||
						m_cb.SelectionLength != selectionLength)
					{
						// The old range is range-checked against the old text before Select,
						// because Select throws on out-of-range arguments.
						if (selectionStart >= 0 && selectionLength >= 0 &&
							text != null && selectionStart + selectionLength
								<= text.Length)
						{
							m_cb.Select(selectionStart, selectionLength);
						}
					}
				}
			}
		}

		
		//
		// Invoke subscribers of the Populating event, unless the current
		//   value is null and null values are not allowed.  Exceptions
		//   thrown by subscribers are logged.
		//
		protected virtual void OnPopulatingItems()
		{
			// Subscribers are skipped when the value is null and NullValueOk is clear; exceptions
			// they throw are logged and not passed to the caller.
			if (GetValue() != null || (m_options &
					OracleUIVConOptions.NullValueOk) != 0)
			{
				if (m_populating != null)
					try
					{
						m_populating(this, new OracleUIVConComboBoxPopulatingEventArgs(this));
					}
					catch (Exception e) {OracleSVCDbg.WriteLine(e);}
			}
		}
		#endregion
		////////////////////////////////////////////////////////////////////////


		////////////////////////////////////////////////////////////////////////
		#region RefreshComboBoxItems
		//
		// Given that the private ArrayList has been modified, this
		//   method sets the ComboBox according to the new
		//   items in the ArrayList.  This simply copies the items
		//   in the arraylist to the combo box items.
		//
		protected void RefreshComboBoxItems()
		{
			OracleSVCDbg.Assert(m_hooked, "Control is not hooked.");

			// If are already refreshed, don't bother.
			if (!m_cbNeedsRefresh)
				return;		// Short-circuit return.

			++m_noNotify;
			try
			{
				// The selection is cleared before Items.Clear so the control does not keep an
				// index into the old list.
				m_cb.SelectedIndex = -1;
				m_cb.Items.Clear();
				foreach (String display in m_itemDisplays)
				{
					m_cb.Items.Add(display);
				}
			}
			finally
			{
				--m_noNotify;
			}
			// The flag is cleared only after a successful rebuild; if Add throws, the next call
			// tries again.
			m_cbNeedsRefresh = false;
		}
		#endregion
		////////////////////////////////////////////////////////////////////////


		////////////////////////////////////////////////////////////////////////
		#region SortItems
		//
		// Sort the items by their sort keys using the item comparer.
		//
		public void SortItems()
		{
			SortItems(true);
		}


		//
		// Sort the items by their sort keys using the item comparer, if
		//   sorting is enabled or forced.
		//
		protected void SortItems(Boolean force)
		{
			OracleSVCDbg.Assert(m_hooked, "Control is not hooked.");

			if ((m_options & OracleUIVConOptions.CbSortItems) == 0 && !force)
				return;

			// Need to re-populate the ItemSorts, ItemDisplays and
			//   ItemValues ArrayLists in sorted order.  Save the lists
			//   currently separately in retSorts, retDisplays and retValues.
			Object[] retSorts = m_itemSorts.ToArray();
			Object[] retValues = m_itemValues.ToArray();
			String[] retDisplays = (String[])m_itemDisplays.ToArray(
				typeof(String));

			// Because we're re-populating ItemSorts and other ArrayLists,
			//   we want it to refresh the UI when done if hooked.
			m_cbNeedsRefresh = true;

			// Clear the current information.
			ClearItems();

			// Insert the old sets into the arrays the new sorted way.  This
			//   requires we pass true for alwaysSort to instruct the sort to
			//   take place even if it's not an enabled option.  We know we
			//   want it to happen.
			for(int j = 0, ct = retSorts.Length; j < ct; ++j)
			{
				// Passing force as alwaysSort makes the insertion sorted even when the CbSortItems
				// option is off; when force is false, this path runs only if CbSortItems is set.
				AddItemImpl(retSorts[j], retDisplays[j],
					(Object[])retValues[j], force);
			}
			
			// The ClearItems and AddItemImpl modifies ItemSorts,
			//   ItemDisplays and ItemValues but not the actual
			//   items associated with the control.  We need to
			//   synchronize them here now that we've made them
			//   the same.
			RefreshComboBoxItems();
		}


		//
		// This property is used to set the comparer used by ItemSorts
		//   BinarySearch during AddItemImpl and IndexOfItemWithSortKey.
		//   If null, which is the default, the Compare static method
		//   is used to evaluate alphabetic or numeric sorting.
		//
		public IComparer ItemComparer
		{
			get {return m_comparer;}
			set
			{
				if (m_comparer != value)
				{
					m_comparer = value;
					// Changing the comparer re-sorts only when CbSortItems is set. This calls
					// RefreshComboBoxItems, which asserts that the control is hooked.
					SortItems(false);
				}
			}
		}
		#endregion
		////////////////////////////////////////////////////////////////////////


		////////////////////////////////////////////////////////////////////////
		#region Event handlers
		// Event handler for the "TextChanged" event, used when we should be
		//   doing auto-selection.
		protected void OnTextChanged(Object sender, EventArgs args)
		{
			try
			{
				// Changes made from code, or with the Complete option off, are passed to the
				// autocomplete helper inside a no-complete bracket so it does not complete them.
				Boolean noAutoComp = (m_noNotify > 0) ||
					(m_options & OracleUIVConOptions.Complete) == 0;
				if (noAutoComp)
					m_autoCompImpl.BeginNoComplete();
				else if ((m_options &
					OracleUIVConOptions.CbPopulateItemsOnComplete) != 0)
				{
					PopulateItems();
				}

				m_autoCompImpl.OnTextChanged(sender, args);

				if (noAutoComp)
					m_autoCompImpl.EndNoComplete();

				if (m_noNotify > 0)
					return;

				OnChanged(new EventArgs());
				return;
			}
			catch (Exception e) {OracleSVCDbg.WriteLine(e);}
		}


		// Event handler for "SelectedIndexChanged" event on ComboBox.
		protected void OnSelectedIndexChanged(Object sender, EventArgs args)
		{
			try
			{
				if (m_noNotify > 0 || m_control.Disposing)
					return;

				// PopulateItemsNoRefresh and RefreshComboBoxItems to modify
				//   the ComboBox didn't disturb the selection, so this
				//   event is an event initiated by the user.
				OracleSVCDbg.Assert(m_hooked, "Control is not hooked.");
				OracleSVCDbg.Assert(m_editing, "Control is not editing.");

				OnChanged(new EventArgs());	// Notify first.

				// Commit(false) skips the refresh on success; on failure the controller refreshes
				// to put the shown text back to the stored value.
				Boolean commit = Commit(false); // Refresh if it fails, don't
									//   refresh if it succeeds;  by default,
									//   Commit refreshes on success.
				if (!commit)		// Refresh text if commit failed.
					Refresh();
				RefreshDependents();	// We source our data, so update
										//   dependents if any.

				return;
			}
			catch (Exception e) {OracleSVCDbg.WriteLine(e);}
		}


		// Event handler for "DropDown" event on ComboBox.
		protected void OnDropDown(object sender, EventArgs e)
		{
			try
			{
				if (m_noNotify > 0 || m_control.Disposing)
					return;

				// PopulateItemsNoRefresh and RefreshComboBoxItems to modify
				//   the ComboBox didn't disturb the selection, so this
				//   event is an event initiated by the user.
				OracleSVCDbg.Assert(m_hooked, "Control is not hooked.");
				OracleSVCDbg.Assert(m_editing, "Control is not editing.");

				PopulateItems();
			}
			catch (Exception ex) {OracleSVCDbg.WriteLine(ex);}
		}
		#endregion
		////////////////////////////////////////////////////////////////////////


		////////////////////////////////////////////////////////////////////////
		#region Overloaded Row property, CreateCommitEventArgs, SetValue
		//
		// Overload the Row property to return the row associated with this
		//   control for the control's current row.
		//
		public override DataRow Row
		{
			get {
				// If we're not a DataGridComboBoxColumnStyle, let our base
				//   provide the Row (because only m_columnStyle provides a
				//   contention and then we must check it).
				if (m_columnStyle == null)
					return base.Row;

				// Get the DataGridTable.
				DataGridTableStyle dgTableStyle =
					m_columnStyle.DataGridTableStyle;
				// Each null check below returns null, meaning there is no current row, rather than
				// throwing while the grid is still being set up.
				if (dgTableStyle == null)	// If null, not yet connected.
					return null;
				DataGrid dataGrid = dgTableStyle.DataGrid;
				if (dataGrid == null)		// If null, not yet connected.
					return null;

				// Get the selected row for the styles's DataTable's DataSource
				//   via BindingContext (Position offset).
				object ds = dataGrid.DataSource;

				// We don't know how to handle other situations.
				if (ds == null)
					return null;
				// Only a DataView source is handled, so a grid bound to a DataTable or DataSet
				// yields no row here.
				if (!(ds is DataView))
					return null;
				DataView dv = (DataView)ds;

				if (dataGrid.BindingContext == null)
					return null;
				CurrencyManager cm = dataGrid.BindingContext[dv] as
					CurrencyManager;
				if (cm == null)
					return null;

				int position = cm.Position;
				if (position < 0)
					return null;

				// Retrieve and return the selected DataRow.
				return dv[position].Row;
			}
			set {
				OracleSVCDbg.Assert(m_columnStyle == null, "Cannot set Row when "
					+ "ColumnStyle != null");
				base.Row = value;
			}
		}


		//
		// Overload CreateCommitEventArgs to create a
		//   OracleUIVConComboBoxCommitEventArgs instance instead of the normal
		//   OracleUIVConCommitEventArgs.
		//
		protected override OracleUIVConCommitEventArgs CreateCommitEventArgs(
			Object[] value, Object[] oldValue)
		{
			return new OracleUIVConComboBoxCommitEventArgs(this, value,
				oldValue);
		}


		//
		// Handle the VK_UP/VK_DOWN by populating the list when the arrows are
		//   used to change the value of a DropDownList.
		//
		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (m_noNotify > 0 || m_control.Disposing)
					return;

				if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
				{
					OracleSVCDbg.Assert(m_hooked, "Control is not hooked.");
					OracleSVCDbg.Assert(m_editing, "Control is not editing.");

					PopulateItems();
				}
			}
			catch (Exception ex) {OracleSVCDbg.WriteLine(ex);}
		}


		//
		// Gets DataRowView from UI;  or null if not available.
		//
		private DataRowView GetRowView()
		{
			// If we're not a DataGridComboBoxColumnStyle, let our base
			//   provide the RowView (because only m_columnStyle provides
			//   a contention and then we must check it).
			if (m_columnStyle == null)
				return null;

			// Get the DataGridTable.
			DataGridTableStyle dgTableStyle =
				m_columnStyle.DataGridTableStyle;
			if (dgTableStyle == null)	// If null, not yet connected.
				return null;
			DataGrid dataGrid = dgTableStyle.DataGrid;
			if (dataGrid == null)		// If null, not yet connected.
				return null;

			// Get the selected row for the styles's DataTable's DataSource
			//   via BindingContext (Position offset).
			object ds = dataGrid.DataSource;

			// We don't know how to handle other situations.
			if (ds == null)
				return null;
			if (!(ds is DataView))
				return null;
			DataView dv = (DataView)ds;

			if (dataGrid.BindingContext == null)
				return null;
			CurrencyManager cm = dataGrid.BindingContext[dv] as
				CurrencyManager;
			if (cm == null)
				return null;

			int position = cm.Position;
			if (position < 0)
				return null;

			// Retrieve and return the selected DataRow.
			return dv[position];
		}


		//
		// Override the SetValue function to allow us to set the value
		//   on a DataRow when we're inside a DataGrid.
		//
		protected override void SetValue(Object[] value)
		{
			// Get the DataRowView and handle similarly to the default.
			// Note: For multiple populatings, OracleUIVController.Row isn't
			//   set.
			DataRowView drv = GetRowView();
			// Without a grid row, the base implementation writes the value.
			if (drv == null)
			{
				base.SetValue(value);
				return;
			}

			// Queue begin edit at maximum, if allowed.
			if ((m_options & OracleUIVConOptions.DontBeginEdit) == 0)
			{
				// BeginEdit on the row view groups the column writes so that CancelEdit can undo
				// all of them.
				drv.BeginEdit();
			}

			try
			{
				// For each value, set the row's column if it differs from
				//   the current value.
				Object[] curValue = GetValue();
				// The loop runs over value.Length and indexes curValue and m_columns in step, so
				// all three must have at least that many entries.
				for(int c = 0, ct = value.Length; c < ct; ++c)
				{
					String col = m_columns[c];
					Object curVal = curValue[c];
					Object newVal = value[c];
					if (!IsEqual(curVal, newVal))
					{
						drv[col] = newVal;
					}
				}

			}
			catch (Exception e)
			{
				// If something should happen to throw an exception as we set
				//   the row's value, cancel any edit we made.
				OracleSVCDbg.Assert(false, "Exception while committing values "
					+ "to row.");
				OracleSVCDbg.WriteLine(e);
				if ((m_options & OracleUIVConOptions.DontBeginEdit) == 0)
				{
					drv.CancelEdit();
				}
				// After a failure the row edit is cancelled and the method returns, so EndEdit
				// runs only after every write has succeeded.
				return;
			}
			// Try to end the edit we began if we did so.
			if ((m_options & OracleUIVConOptions.DontBeginEdit) == 0)
			{
				drv.EndEdit();
			}
		}


		//
		// Set AutoComplete after base.OnEnter as long as we're not hosted
		//   in a OracleUIVDataGridComboBoxColumnStyle (which we'll do two
		//   steps later if we are hosted);
		//
		protected override void OnEnter(Object sender, EventArgs args)
		{
			try
			{
				// A hosted combo box skips base.OnEnter here; the column style's Editing event
				// starts the edit instead.
				if (m_columnStyle != null)
					return;

				base.OnEnter(sender, args);
				return;
			}
			catch (Exception e)
			{
				OracleSVCDbg.Assert(false, "Unexpected exception");
				OracleSVCDbg.WriteLine(e);
			}
		}


		//
		// Event handler for "Editing" event of DataGridComboBoxColumnStyle.
		//   If this event is caught, the combo box has been placed in the
		//   designated row and column, and the row and column are in edit
		//   mode.
		//
		private void OnColStyleEditing(Object sender, EventArgs e)
		{
			try
			{
				// Ensure that when we start editing, it always starts
				//   over, as OracleUIVController drops out
				//   of edit mode if the editing variable is true.
				m_editing = false;
				
				// Then, begin the edit--which will listen to controlling
				//   controls as well as set the time to populate the
				//   settings.
				BeginEditing();
			}
			catch (Exception ex)
			{
				OracleSVCDbg.Assert(false, "Unexpected exception");
				OracleSVCDbg.WriteLine(ex);
			}
		}
		#endregion
		////////////////////////////////////////////////////////////////////////
	}
}
