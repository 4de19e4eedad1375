using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// The base class for all OracleUIVDataGridTableColumnStyles
	/// </summary>
	internal class OracleUIVDataGridColumnStyleBase : DataGridColumnStyle
	{
		#region Event Declarations
		/// <summary>Occurs when the OracleUIVDataGridColumnStyleBase is being formatted from its native type to a type that can be displayed by the DataGridTextBoxColumn</summary>
		public event OracleUIVDataGridColumnStyleConvertEventHandler FormatDisplay
		{
			// Lock-free add: combine onto the last seen delegate and publish only if the field
			// still holds it; otherwise retry with the value another thread stored, so no
			// subscriber is lost.
			add
			{
				OracleUIVDataGridColumnStyleConvertEventHandler startDelegate = m_formatDisplayDelegate;
				OracleUIVDataGridColumnStyleConvertEventHandler newDelegate;
				do
				{
					newDelegate = startDelegate;
					
					OracleUIVDataGridColumnStyleConvertEventHandler combinationDelegate = (OracleUIVDataGridColumnStyleConvertEventHandler)Delegate.Combine(newDelegate, value);
					startDelegate = System.Threading.Interlocked.CompareExchange<OracleUIVDataGridColumnStyleConvertEventHandler>(ref m_formatDisplayDelegate, combinationDelegate, newDelegate);
				}
				while (startDelegate != newDelegate);
			}
			// Lock-free remove, the mirror of add: retry until the field is swapped from the exact
			// delegate the removal was computed from.
			remove
			{
				OracleUIVDataGridColumnStyleConvertEventHandler startDelegate = m_formatDisplayDelegate;
				OracleUIVDataGridColumnStyleConvertEventHandler newDelegate;
				do
				{
					newDelegate = startDelegate;
					
					OracleUIVDataGridColumnStyleConvertEventHandler removalDelegate = (OracleUIVDataGridColumnStyleConvertEventHandler)Delegate.Remove(newDelegate, value);
					startDelegate = System.Threading.Interlocked.CompareExchange<OracleUIVDataGridColumnStyleConvertEventHandler>(ref m_formatDisplayDelegate, removalDelegate, newDelegate);
				}
				while (startDelegate != newDelegate);
			}
		}
		
		/// <summary>Occurs when an edit session has been started</summary>
		public event EventHandler Editing
		{
			add
			{
				EventHandler startDelegate = m_editingDelegate;
				EventHandler newDelegate;
				do
				{
					newDelegate = startDelegate;
					
					EventHandler combinationDelegate = (EventHandler)Delegate.Combine(newDelegate, value);
					startDelegate = System.Threading.Interlocked.CompareExchange(ref m_editingDelegate, combinationDelegate, newDelegate);
				}
				while (startDelegate != newDelegate);
			}
			remove
			{
				EventHandler startDelegate = m_editingDelegate;
				EventHandler newDelegate;
				do
				{
					newDelegate = startDelegate;
					
					EventHandler removalDelegate = (EventHandler)Delegate.Remove(newDelegate, value);
					startDelegate = System.Threading.Interlocked.CompareExchange(ref m_editingDelegate, removalDelegate, newDelegate);
				}
				while (startDelegate != newDelegate);
			}
		}
		
		/// <summary>Occurs when a value is being formatted from its native type to a type that can be edited</summary>
		public event OracleUIVDataGridColumnStyleConvertEventHandler FormatEdit
		{
			add
			{
				OracleUIVDataGridColumnStyleConvertEventHandler startDelegate = m_formatEditDelegate;
				OracleUIVDataGridColumnStyleConvertEventHandler newDelegate;
				do
				{
					newDelegate = startDelegate;
					
					OracleUIVDataGridColumnStyleConvertEventHandler combinationDelegate = (OracleUIVDataGridColumnStyleConvertEventHandler)Delegate.Combine(newDelegate, value);
					startDelegate = System.Threading.Interlocked.CompareExchange<OracleUIVDataGridColumnStyleConvertEventHandler>(ref m_formatEditDelegate, combinationDelegate, newDelegate);
				}
				while (startDelegate != newDelegate);
			}
			remove
			{
				OracleUIVDataGridColumnStyleConvertEventHandler startDelegate = m_formatEditDelegate;
				OracleUIVDataGridColumnStyleConvertEventHandler newDelegate;
				do
				{
					newDelegate = startDelegate;
					
					OracleUIVDataGridColumnStyleConvertEventHandler removalDelegate = (OracleUIVDataGridColumnStyleConvertEventHandler)Delegate.Remove(newDelegate, value);
					startDelegate = System.Threading.Interlocked.CompareExchange<OracleUIVDataGridColumnStyleConvertEventHandler>(ref m_formatEditDelegate, removalDelegate, newDelegate);
				}
				while (startDelegate != newDelegate);
			}
		}

		/// <summary>Occurs when a value is being formatted from an editable type to a native type</summary>
		public event OracleUIVDataGridColumnStyleConvertEventHandler Parse
		{
			add
			{
				OracleUIVDataGridColumnStyleConvertEventHandler startDelegate = m_parseDelegate;
				OracleUIVDataGridColumnStyleConvertEventHandler newDelegate;
				do
				{
					newDelegate = startDelegate;
					
					OracleUIVDataGridColumnStyleConvertEventHandler combinationDelegate = (OracleUIVDataGridColumnStyleConvertEventHandler)Delegate.Combine(newDelegate, value);
					startDelegate = System.Threading.Interlocked.CompareExchange<OracleUIVDataGridColumnStyleConvertEventHandler>(ref m_parseDelegate, combinationDelegate, newDelegate);
				}
				while (startDelegate != newDelegate);
			}
			remove
			{
				OracleUIVDataGridColumnStyleConvertEventHandler startDelegate = m_parseDelegate;
				OracleUIVDataGridColumnStyleConvertEventHandler newDelegate;
				do
				{
					newDelegate = startDelegate;
					
					OracleUIVDataGridColumnStyleConvertEventHandler removalDelegate = (OracleUIVDataGridColumnStyleConvertEventHandler)Delegate.Remove(newDelegate, value);
					startDelegate = System.Threading.Interlocked.CompareExchange<OracleUIVDataGridColumnStyleConvertEventHandler>(ref m_parseDelegate, removalDelegate, newDelegate);
				}
				while (startDelegate != newDelegate);
			}
		}

		#endregion

		#region Paddings
		/// <summary>Left padding used in drawing the column.</summary>
		public const int PaddingLeft = 0;
		/// <summary>Right padding used in drawing the column.</summary>
		public const int PaddingRight = 0;
		/// <summary>Top padding used in drawing the column.</summary>
		public const int PaddingTop = 0;
		/// <summary>Bottom padding used in drawing the column.</summary>
		public const int PaddingBottom = 0;
		#endregion

		#region Events
		/// <summary>Indicates that the Convert event should indicate that its parsing a value</summary>
		protected const int EventTypeParse = 0;
		/// <summary>Indicates that the Convert event should indicate that its formating a display value</summary>
		protected const int EventTypeFormatDisplay = 1;
		/// <summary>Indicates that the Convert event should indicate that its formating an edit value</summary>
		protected const int EventTypeFormatEdit = 2;

		// store delegates for events
		private OracleUIVDataGridColumnStyleConvertEventHandler m_formatDisplayDelegate;
		private EventHandler m_editingDelegate;
		private OracleUIVDataGridColumnStyleConvertEventHandler m_formatEditDelegate;
		private OracleUIVDataGridColumnStyleConvertEventHandler m_parseDelegate;
		#endregion

		#region Private Fields
		
		private bool m_fullRowSelect;
		private bool m_isEditing;
		private Control m_editControl;
		private bool m_editValueChanged;
		private Object m_editValue;
		private int m_editRowNum;
		private CurrencyManager m_editDataSource;
		private bool m_disposeEditControl;
		private bool m_isDisposed;
	
		#endregion

		#region Constructors
		/// <summary>Initializes a new instance of the OracleUIVDataGridColumnStyleBase class</summary>
		/// <param name="editControl">The Control that will be hosted within the DataGrid and used for editing values in the data source.</param>
		public OracleUIVDataGridColumnStyleBase(Control editControl)
			: this(editControl, false)
		{
		}

		/// <summary>Initializes a new instance of the OracleUIVDataGridColumnStyleBase class</summary>
		/// <param name="editControl">The Control that will be hosted within the DataGrid and used for editing values in the data source.</param>
		/// <param name="disposeEditControl">Indicates whether the column style will dispose when it is disposed; false if you need to reuse the control over multiple column styles.</param>
		public OracleUIVDataGridColumnStyleBase(Control editControl, bool disposeEditControl)
		{
			// The control is stored before the event hookup so that EditControl, read through the
			// property, is already set.
			m_editControl = editControl;
			m_disposeEditControl = disposeEditControl;

			if (EditControl != null)
			{
				// Focus loss is what commits an edit, so this handler is the main way a session
				// ends besides the grid calling Commit or Abort.
				EditControl.LostFocus += new EventHandler(OnEditControlLostFocus);
			}
		}
		#endregion

		#region Dispose
		/// <summary>Cleans up any resources used by the column style</summary>
		/// <param name="disposing">True if Dispose was called explicitly</param>
		protected override void Dispose(bool disposing)
		{
			// Dispose may be called more than once; later calls do nothing, so events are not
			// unhooked twice.
			if (IsDisposed)
			{
				return;
			}

			if (disposing)
			{
				// Unhook events
				if (m_editControl != null)
				{
					// A new EventHandler over the same target and method compares equal, so this
					// removes the handler added in the constructor.
					m_editControl.LostFocus -= new EventHandler(OnEditControlLostFocus);
				}

				if (m_editDataSource != null)
				{
					m_editDataSource.PositionChanged -= new EventHandler(OnDataSourcePositionChanged);
				}

				// dispose of the control if desired
				if (m_editControl != null && m_disposeEditControl)
				{
					// Detach from the grid first so the grid's control collection no longer holds
					// a disposed control.
					m_editControl.Parent = null;

					m_editControl.Dispose();
				}
			}

			// mark bits as disposed
			m_formatDisplayDelegate = null;
			// The handler fields are cleared even when finalizing, so no event fires on a
			// half-torn-down instance.
			m_editingDelegate = null;
			m_formatEditDelegate = null;
			m_parseDelegate = null;

			m_editValue = null;
			m_editControl = null;
			m_editDataSource = null;
			m_isDisposed = true;

			base.Dispose(disposing);
		}


		/// <summary>Indicates whether the column style has been disposed</summary>
		public bool IsDisposed
		{
			get
			{
				return m_isDisposed;
			}
		}
		#endregion

		#region Edit Control
		/// <summary>The Control that will be hosted within the DataGrid and used for editing values in the data source</summary>
		public Control EditControl
		{
			get
			{
				return m_editControl;
			}
		}

		/// <summary>Gets the native type of the values being edited on this column.</summary>
		public virtual Type EditType
		{
			get
			{
				return typeof(Object);
			}
		}
		
		/// <summary>Gets the native type of the values being painted on this column.</summary>
		public virtual Type PaintType
		{
			get
			{
				return typeof(String);
			}
		}
		#endregion

		#region Properties
		/// <summary>Indicates whether the cells in the entire row should be highlighted when the current cell is in the row</summary>
		public bool FullRowSelect
		{
			get
			{
				return m_fullRowSelect;
			}
			set
			{
				if (m_fullRowSelect != value)
				{
					m_fullRowSelect = value;
					Invalidate();
				}
			}
		}
		
		/// <summary>Indicates whether the column style is currently in an edit session</summary>
		public bool IsEditing
		{
			get
			{
				return m_isEditing;
			}
		}
		
		/// <summary>Indicates the row being edited</summary>
		public int EditRowNum
		{
			get
			{
				return m_editRowNum;
			}
		}
		
		/// <summary>Indicates the current value being edited</summary>
		public Object EditValue
		{
			get
			{
				return m_editValue;
			}
			set
			{
				// The reference test is a quick path for the same object or two nulls; Equals then
				// filters equal values, so m_editValueChanged is set only on a real change and
				// Commit can skip an unneeded write.
				if (value != m_editValue)
				{
					if ((value == null || !value.Equals(m_editValue)))
					{
						m_editValue = value;
						m_editValueChanged = true;
					}
				}
			}
		}
		
		/// <summary>Indicates which DataSource is being edited</summary>
		public CurrencyManager EditDataSource
		{
			get
			{
				return m_editDataSource;
			}
		}
		#endregion

		#region Abort
		/// <summary>Performs the work of canceling an edit</summary>
		protected virtual void OnAbort()
		{
		}

		/// <summary>
		/// Aborts an edit in process
		/// </summary>
		/// <param name="rowNum">The row being edited</param>
		protected override void Abort(int rowNum)
		{
			// Abort outside a session or after dispose is a no-op, and OnAbort runs only while a
			// session is open.
			if (IsDisposed || !m_isEditing)
			{
				return;
			}

			OnAbort();

			// clean up internal state.
			EndEdit();
		}

		#endregion
		
		#region EndEdit
		/// <summary>
		/// Ends the session without writing data: hides the control and detaches the position
		/// listener. It runs once per session because m_isEditing guards it.
		/// </summary>
		void EndEdit()
		{
			if (!m_isEditing)
			{
				return;
			}

			// The flag is cleared before the control is hidden; hiding it can move focus and raise
			// LostFocus, which then sees no session and returns.
			m_isEditing = false;

			if (EditControl != null)
			{
				EditControl.Visible = false;
			}

			if (m_editDataSource != null)
			{
				m_editDataSource.PositionChanged -= new EventHandler(OnDataSourcePositionChanged);
			}

			// Repaint so the cell shows its stored value again instead of the hidden editor.
			Invalidate();
		}
		#endregion

		#region Commit
		/// <summary>Performs the work of committing an edit</summary>
		protected virtual void OnCommit()
		{
		}
		
		/// <summary>
		/// Commits changes to the underlying data source.
		/// </summary>
		/// <param name="dataSource">The CurrencyManager being edited</param>
		/// <param name="rowNum">The row being edited</param>
		/// <returns>Always returns true; on failure the original value is restored</returns>
		protected override bool Commit(CurrencyManager dataSource, int rowNum)
		{
			// Returning true when there is nothing to commit lets the grid move on as normal.
			if (IsDisposed || !m_isEditing)
			{
				return true;
			}

			// desired?
			if (m_editRowNum != dataSource.Position)
			{
				// The current row is no longer the one being edited, so the value is not written
				// to another row; the session stays open until EndEdit runs.
				return true;
			}

			// pull original value to make sure we don't incur any updates if nothing was changed.
			Object oldValue = GetColumnValueAtRow(dataSource, m_editRowNum);

			try
			{
				OnCommit();
				
				// perform type check to see if the value needs to be converted
				if (m_editValueChanged)
				{
					Type itemType;

					// A typed list gives the column's real property type, so the edit value is
					// parsed to that type; other lists get object, which leaves the value
					// unconverted in type.
					if (dataSource.List is ITypedList)
					{
						ITypedList typedList = (ITypedList)dataSource.List;
						PropertyDescriptorCollection props = typedList.GetItemProperties(new PropertyDescriptor[] {});
						itemType = props[MappingName].PropertyType;
					}
					else 
					{
						itemType = typeof(object);
					}

					// Parse converts back to the native type. If any step throws, the catch below
					// writes back the value read before the commit.
					m_editValue = ConvertValue(m_editValue, itemType, EventTypeParse, dataSource, m_editRowNum);

					SetColumnValueAtRow(dataSource, m_editRowNum, m_editValue);
				}
			}
			catch (Exception )
			{
				// restore original value
				SetColumnValueAtRow(dataSource, m_editRowNum, oldValue);
			}

			// The session ends whether the write succeeded or the old value was restored, so
			// Commit always returns true.
			EndEdit();

			return true;
		}
		#endregion

		#region Edit
		/// <summary>Handles the process of putting editable control in place and initiating an edit session</summary>
		/// <param name="bounds">Bounding rectangle of entire cell area</param>
		/// <param name="paddedBounds">Bounding rectangle of cell, after padding</param>
		/// <param name="readOnly">Indicates whether the cell should be read-only</param>
		/// <param name="instantText">The initial text to display.  You can pass null to indicate you don't care about initial value.  You can pass empty string to indicate you want the cell to be empty</param>
		/// <param name="cellIsVisible">Indicates whether the cell is actually visible in the control.  This is likely due to scrolling.</param>
		protected virtual void OnEdit(Rectangle bounds, Rectangle paddedBounds, bool readOnly, string instantText, bool cellIsVisible)
		{
		}


		/// <summary>
		/// Handles the process of putting editable control in place and initiating
		/// an edit session.  This method must call OnEdit in order to perform
		/// the bulk of the work.
		/// </summary>
		protected sealed override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
			if (IsDisposed)
			{
				return;
			}
			
			// The editor is grown one pixel left and up, one wider and two taller, to cover the
			// cell's grid lines. A 100x20 cell at (10,5) gives an editor of 101x22 at (9,4).
			Rectangle r = GetPaddedBoundsInner(bounds);		
			r.X -= 1;
			r.Y -= 1;
			r.Width += 1;
			r.Height += 2;

			m_isEditing = true;

			m_editDataSource = source;
			// Moving to another row ends the session through OnDataSourcePositionChanged; the
			// handler is removed again in EndEdit and Dispose.
			m_editDataSource.PositionChanged += new EventHandler(OnDataSourcePositionChanged);

			m_editRowNum = rowNum;
			m_editValueChanged = false;
			// The value is read at source.Position while rowNum is stored; the two are expected to
			// match when the grid starts an edit.
			m_editValue = GetColumnValueAtRow(source, source.Position);

			// perform conversion
			m_editValue = ConvertValue(m_editValue, EditType, EventTypeFormatEdit, source, rowNum);
			OracleSVCDbg.WriteLine("VALUE {0}", new object[] { m_editValue });

			
			if (EditControl != null)
			{
				EditControl.Bounds = r;
			}

			OnEdit(bounds, r, readOnly, instantText, cellIsVisible);

			if (EditControl != null)
			{
				EditControl.Visible = cellIsVisible;
				EditControl.Invalidate();

				// give the focus to the control
				// we're not in an edit yet, so this will cause us to commit
				m_isEditing = false;
				EditControl.Focus();
				m_isEditing = true;
			}
			
			// call events 
			if (m_editingDelegate != null)
			{
				// Editing fires after the control is placed and focused, so handlers see the
				// session fully set up.
				m_editingDelegate(this, new EventArgs());
			}

			Invalidate();
		}
		#endregion
		
		#region Conversions
		/// <summary>Converts a value using an appropriate convert event so that all sorts of formatting can be easily handled</summary>
		protected object ConvertValue(object oValue, Type type, int eventType, CurrencyManager dataSource, int rowNum)
		{
			OracleUIVDataGridColumnStyleConvertEventArgs e = new OracleUIVDataGridColumnStyleConvertEventArgs(oValue, type, dataSource, rowNum);

			switch(eventType)
			{
			case EventTypeParse:
				if (m_parseDelegate != null)
				{
					m_parseDelegate(this, e);
				}
				break;
			case EventTypeFormatDisplay:
				if (m_formatDisplayDelegate != null)
				{
					m_formatDisplayDelegate(this, e);
				}
				break;
			case EventTypeFormatEdit:
				if (m_formatEditDelegate != null)
				{
					m_formatEditDelegate(this, e);
				}
				break;
			}
		
			// A null or DBNull that reaches a string target after the handlers run is shown as the
			// column's NullText, not as an empty string.
			if (type == typeof(String))
			{
				if (e.Value == null || e.Value == DBNull.Value)
				{
					e.Value = NullText;
				}
			}

			// The handlers may replace e.Value; the result is then forced to the requested type,
			// so callers can cast it, as OnPaint does with String.
			return OracleUIVHelper.ConvertValue(e.Value, type);
		}
		#endregion

		#region Painting
		/// <summary>Handles the process of displaying and formatting data in a cell</summary>
		/// <param name="g">The Graphics context in which to do the paint</param>
		/// <param name="bounds">The rectangular area of the column in which to do the painting</param>
		/// <param name="source">The CurrencyManager being painted from</param>
		/// <param name="rowNum">The row in the grid to paint</param>
		protected sealed override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
		{
			try
			{
				if (IsDisposed)
				{
					return;
				}
				// Both shorter overloads route to the full one, which picks its own brushes from
				// the row state; passing null brushes is fine because they are replaced.
				Paint(g, bounds, source, rowNum, null, null, false);
			}
			catch (Exception exception)
			{
				OracleSVCDbg.WriteLine(exception);
			}
		}

		/// <summary>Handles the process of displaying and formatting data in a cell.</summary>
		/// <param name="g">The Graphics context in which to do the paint</param>
		/// <param name="bounds">The rectangular area of the column in which to do the painting</param>
		/// <param name="source">The CurrencyManager being painted from</param>
		/// <param name="rowNum">The row in the grid to paint</param>
		/// <param name="alignToRight">Indicates the text should be aligned to the right bounds of the cell</param>
		protected sealed override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
		{
			try
			{
				if (IsDisposed)
				{
					return;
				}
				Paint(g, bounds, source, rowNum, null, null, alignToRight);
			}
			catch (Exception exception)
			{
				OracleSVCDbg.WriteLine(exception);
			}
		}
	
		/// <summary>Provides quick access to the DataGrid</summary>
		protected DataGrid DataGrid
		{
			get
			{
				return this.DataGridTableStyle.DataGrid;
			}
		}

		/// <summary>Provides quick access to the font used by the DataGrid</summary>
		protected Font DataGridFont
		{
			get
			{
				return this.DataGridTableStyle.DataGrid.Font;
			}
		}

		/// <summary>Provides quick access to determining the current background color based on disabled and full row select states</summary>
		protected Color GetBackColor(int rowNum)
		{
			if (!DataGrid.Enabled)
				return SystemColors.Control;

			if (m_fullRowSelect)
			{
				// With full-row select every cell in the selected or current row takes the
				// selection colors, not only the current cell.
				if (DataGrid.IsSelected(rowNum) || DataGrid.CurrentCell.RowNumber == rowNum)
				{
					return DataGridTableStyle.SelectionBackColor;
				}
			}

			// Rows alternate colors by index: even rows use BackColor, odd rows
			// AlternatingBackColor.
			if (rowNum%2 == 0)
				return DataGridTableStyle.BackColor;
			
			return DataGridTableStyle.AlternatingBackColor;
		}

		/// <summary>Provides quick access to determining the current foreground color based on disabled and full row select states</summary>
		protected Color GetForeColor(int rowNum)
		{
			if (!DataGrid.Enabled)
				return SystemColors.GrayText;

			if (m_fullRowSelect)
			{
				if ((DataGrid.IsSelected(rowNum) || DataGrid.CurrentCell.RowNumber == rowNum))
				{
					return DataGridTableStyle.SelectionForeColor;
				}
			}

			return DataGridTableStyle.ForeColor;
		}
			
		/// <summary>This method actually handles the visual details of renderring a subitem in a table cell.</summary>
		/// <param name="g">The Graphics context in which to do the paint</param>
		/// <param name="bounds">The rectangular area of the column in which to do the painting</param>
		/// <param name="source">The CurrencyManager being painted from</param>
		/// <param name="rowNum">The row in the grid to paint</param>
		/// <param name="backBrush">The Brush used to paint the background</param>
		/// <param name="foreBrush">The Brush used to paint the foreground</param>
		/// <param name="alignToRight">Indicates the text should be aligned to the right bounds of the cell</param>
		protected sealed override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			if (IsDisposed)
			{
				return;
			}
			
			try
			{
				// The brushes passed in are ignored and new ones are made from GetForeColor and
				// GetBackColor, so disabled and full-row-select colors always apply.
				foreBrush = new SolidBrush(GetForeColor(rowNum));
				backBrush = new SolidBrush(GetBackColor(rowNum));
				
				Rectangle paddedBounds = GetPaddedBoundsInner(bounds);
				// The background is filled before the row check, so rows outside the source still
				// get a blank painted cell.
				g.FillRectangle(backBrush, bounds);

				if (rowNum < 0 || rowNum >= source.Count)
				{
					return;
				}

				Object oValue = GetColumnValueAtRow(source, rowNum);
				
				OnPaint(g, bounds, paddedBounds, source, rowNum, backBrush, foreBrush, alignToRight, oValue);
			}
			catch (Exception exception)
			{
				OracleSVCDbg.WriteLine(exception);
			}
		}

		/// <summary>
		/// Clamps a negative width or height to zero; with all paddings zero, no other change is
		/// made to the bounds.
		/// </summary>
		private Rectangle GetPaddedBoundsInner(Rectangle bounds)
		{
			int nWidth = bounds.Width ;
			if (nWidth < 0)
			{
				nWidth = 0;
			}
			int nHeight = bounds.Height ;
			if (nHeight < 0)
			{
				nHeight = 0;
			}
			
			return new Rectangle(bounds.X, bounds.Y, nWidth, nHeight);
		}

		/// <summary>Draws the formatted value of a cell, shortened with ellipses where needed</summary>
		protected virtual void OnPaint(Graphics g, Rectangle bounds, Rectangle paddedBounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight, object oValue)
		{
			if (IsDisposed)
			{
				return;
			}
			
			String sDraw = (String) ConvertValue(oValue, typeof(String), EventTypeFormatDisplay, source, rowNum);
			Font font = DataGridFont;
			RectangleF rect = new RectangleF(paddedBounds.Left, paddedBounds.Top, paddedBounds.Width, paddedBounds.Height);
			// The shared GenericDefault instance is passed on, and GetEllipsesString may set its
			// LineAlignment.
			StringFormat stringFormat = StringFormat.GenericDefault;

			String sPaintString = GetEllipsesString(sDraw, g, font, stringFormat, rect.Size, alignToRight);
			g.DrawString(sPaintString, font, foreBrush, rect, stringFormat);
		}
		
		/// <summary>Returns the shortened version of the input string to fit into the given boundsSize without overflow, notes ellipses</summary>
		/// <param name="sDraw">The original string to paint</param>
		/// <param name="g">The graphics context in which the painting should take place</param>
		/// <param name="font">The Font used in drawing the sDraw string</param>
		/// <param name="stringFormat">The StringFormat used in drawing the sDraw string</param>
		/// <param name="boundsSize">The column width in which to draw the sDraw string</param>
		/// <param name="alignFar">Indicates whether to align bottom to bottom of cell or normal</param>
		/// <returns>The string to paint</returns>
		protected string GetEllipsesString(String sDraw, Graphics g, Font font, StringFormat stringFormat, SizeF boundsSize, bool alignFar)
		{
			const String sEllipsesString = "...";
			bool bFirstDrawString = true;

			if (alignFar)
			{
				stringFormat.LineAlignment = StringAlignment.Far;
			}

			// Fitting is judged by area, measured width times height against the cell's, not by
			// width alone, so a short but wide string can pass if the cell is tall.
			SizeF sizeF = g.MeasureString(sDraw, font, new SizeF(float.MaxValue, float.MaxValue));
			int nLen = sDraw.Length;
			String sOriginal = sDraw;
			float dDrawStringArea = Math.Abs(sizeF.Height * sizeF.Width);
			float dBoundArea = Math.Abs(boundsSize.Height * boundsSize.Width);
			float fRatio = 1.0F;
			// Strings whose area fits are returned whole, with no ellipsis.
			if (dDrawStringArea <= dBoundArea)
			{
				return sDraw;
			}

			do
			{
				if (bFirstDrawString)
				{
					bFirstDrawString = false;
					if (dDrawStringArea > 0)
					{
						// If this doesn't work, then we can at least try reducing the string dynamically, below.
						fRatio = dBoundArea / dDrawStringArea;
					}
					nLen = (int)(fRatio * nLen);
				}
				else 
				{
					// After the first guess, one char at a time is dropped until the text with its
					// ellipsis fits.
					--nLen;
				}

				// Each pass cuts the original text, not the string shortened in the pass before.
				if (nLen < 0)
				{
					nLen = 0;
				}
				if (alignFar)
				{
					// With far alignment the ellipsis goes in front, so the end of the value stays
					// visible.
					sDraw = sEllipsesString + sOriginal.Substring(sOriginal.Length - nLen);
				}
				else
				{
					sDraw = sOriginal.Substring(0, nLen) + sEllipsesString;
				}
				sizeF = g.MeasureString(sDraw, font, new SizeF(float.MaxValue, float.MaxValue));
			}
			while (nLen > 0 && Math.Abs(sizeF.Height * sizeF.Width) >= Math.Abs(boundsSize.Height * boundsSize.Width));
			
			return sDraw;
		}

		#endregion

		#region Sizing
		/// <summary>
		/// Indicates the possible size of the edit region, e.g. for null value
		/// </summary>
		protected sealed override Size GetPreferredSize(Graphics g, object value)
		{
			if (IsDisposed)
			{
				return Size.Empty;
			}
			
			Size size = GetUnpaddedPreferredSize(g, value);
			// No padding is added to the measured size, since all paddings are zero.
			return new Size(size.Width, size.Height);
		}

		/// <summary>Indicates the minimum height of the edit control.</summary>
		protected sealed override int GetMinimumHeight()
		{
			if (IsDisposed)
			{
				return 0;
			}

			return GetUnpaddedMinimumHeight();
		}

		/// <summary>Indicates the preferred height of a cell showing the given value.</summary>
		protected override int GetPreferredHeight(Graphics g, object value)
		{
			if (IsDisposed)
			{
				return 0;
			}
			
			return GetUnpaddedPreferredSize(g, value).Height;
		}

		/// <summary>Measures the given value as displayed in the DataGrid's font.</summary>
		protected virtual Size GetUnpaddedPreferredSize(Graphics g, object oValue)
		{
			string sDisplayString;
			// Null shows NullText, matching what painting shows for a missing value; DBNull goes
			// through the helper conversion.
			if (oValue == null)
				sDisplayString = NullText;
			else 
				sDisplayString = (String)OracleUIVHelper.ConvertValue(oValue, typeof(String));

			SizeF size = g.MeasureString(sDisplayString, DataGridTableStyle.DataGrid.Font);
			// Rounded up so the text is never clipped by a pixel fraction.
			int nWidth = (int)Math.Ceiling(size.Width);
			int nHeight = (int)Math.Ceiling(size.Height);
			return new Size(nWidth, nHeight);
		}

		/// <summary>Indicates the minimum height of a cell, the height of the DataGrid's font.</summary>
		protected virtual int GetUnpaddedMinimumHeight()
		{
			return DataGridFont.Height;
		}
		#endregion

		#region EditControl events
		#region SetDataGridInColumn
		/// <summary>Re-parents the internal edit control when the column style is added to an InnerDataGrid; calling the OnEditControlAdded() method to notify that the edit control as added.</summary>
		/// <param name="value"></param>
		protected override void SetDataGridInColumn(DataGrid value)
		{
			// After dispose the control is not moved, but the base class is still told about the
			// new grid.
			if (!IsDisposed)
			{
				if (EditControl != null)
				{
					if (EditControl.Parent != null)
					{
						// The control can belong to only one grid, so it is detached from any
						// earlier parent before being added to the new one.
						EditControl.Parent.Controls.Remove(EditControl);
					}

					if (value != null)
					{
						// Added hidden; it is shown only when Edit places it over a cell.
						EditControl.Visible = false;
						value.Controls.Add(EditControl);
						OnEditControlAdded();
					}
				}
			}

			base.SetDataGridInColumn(value);
		}

		/// <summary>Indicates a point in time when the edit control has been added to the parent DataGrid.</summary>
		protected virtual void OnEditControlAdded()
		{
		}
		#endregion

		#region Events
		private void OnDataSourcePositionChanged(Object sender, EventArgs e)
		{
			// A row change drops the session without committing.
			EndEdit();
		}

		/// <summary>Commits the edit when the edit control loses focus, aborting it if the commit fails.</summary>
		protected virtual void OnEditControlLostFocus(Object sender, EventArgs e)
		{
			try
			{
				// Skips focus loss outside a session, including the loss that Edit causes while it
				// clears the flag to move focus.
				if (!m_isEditing)
				{
					return;
				}

				OracleSVCDbg.WriteLine();
				bool success = false;
				try
				{
					Commit(m_editDataSource, m_editRowNum);
					success = true;
				}
				catch (Exception )
				{
					// nothing to do, the value is already restored from the failed Commit()
				}

				// Commit restores the old value itself, so Abort runs only if Commit throws past
				// its own handler.
				if (!success)
				{
					Abort(m_editRowNum);
				}
			}
			catch (Exception exception)
			{
				OracleSVCDbg.WriteLine(exception);
			}
		}
		#endregion
		#endregion
	}
}
