/*
 * Custom grid cells and panels for a table-import wizard page. The tree-view cell draws table rows
 * (expand/collapse icon, checkbox and text) and indented column rows (checkbox and text), keeping
 * all check and expand state on the OracleUILImpTblDataRow behind each row of the grid's DataView.
 * Mouse and key input flip those flags. Expanding a table first asks the schema object to populate
 * its columns. Expanding or collapsing then applies the schema's filter string to the DataView's
 * RowFilter and raises DataViewFilterChanged with the first displayed row index, read before the
 * filter changed. The check-box cell paints a centered or hidden glyph. The dynamic panels dock
 * themselves according to their container and pass move-next and finish flags to the wizard page.
 */
namespace Oracle.VsDevTools {
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Framework;
using VSConstants = Microsoft.VisualStudio.VSConstants;
using System.Xml.XPath;
using System.Data.Common;
using Microsoft.VisualStudio.Data.Services;
using Oracle.VsDevTools;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

internal class OracleUIVIimpTblTreeViewCell : System.Windows.Forms.DataGridViewTextBoxCell {
	/// <summary>
	/// Builds the filter from the schema object, whose rows now carry the new expand state, and
	/// assigns it to the bound DataView. A failing assignment is logged and shown in a message box
	/// but not rethrown, so callers still go on to raise DataViewFilterChanged.
	/// </summary>
	private void SetFilterString() {
		DataView olcView = this.DataGridView.DataSource as DataView;
		string sFilter = m_providerSchema.ConstructFilterString();
		try {
			olcView.RowFilter = sFilter;
		} catch (Exception e) {
			OracleUILGlobal.WriteToVsActivityLog(
				OracleVSTraceMsgType.EXCEPTION,
				"OracleUIVIimpTblTreeViewCell.SetFilterString",
				"Exception when setting row filter string of the dataview",
				0,
				e);
			OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, e.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
		}
	}

	#region Constants

	/// <summary>
	/// Pixel gaps used by the layout offsets computed in the constructor.
	/// </summary>
	private static int		s_stringIndent			= 5;
	private static int		s_treeIconIndent		= 2;
	private static int		s_checkBoxIndent		= 2;

	#endregion

	#region Icons

	/// <summary>
	/// Loaded once per type and shared by every cell. The expand icon's width and height also drive
	/// the horizontal layout and the tree-icon hit box.
	/// </summary>
	private static Bitmap	s_expandIcon		= new Bitmap(OracleSVCRes.GetBitmap(OracleRESBmp.RootTreeNodeExpand));
	private static Bitmap	s_collapseIcon		= new Bitmap(OracleSVCRes.GetBitmap(OracleRESBmp.RootTreeNodeCollapse));

	#endregion

	#region Fields

	/// <summary>
	/// Offsets relative to the cell's top-left corner, fixed at construction from the row template
	/// height. Paint adds them to cellBounds, and the hit tests compare them directly with
	/// cell-relative mouse coordinates, so drawing and clicking stay aligned.
	/// </summary>
	private int									m_treeIconX;
	private int									m_treeIconY;
	private int									m_checkBoxY;
	private int									m_tableCheckBoxX;
	private int									m_tableStringX;
	private int									m_columnCheckBoxX;
	private int									m_columnStringX;
	private int									m_checkBoxLength;
	private int									m_rowHeight;
	private System.Windows.Forms.DataGridViewCellStyle	m_normalFontStyle;
	private System.Windows.Forms.DataGridViewCellStyle	m_boldFontStyle;
	private OracleUILImpTblSchema				m_providerSchema;

	#endregion

	#region Constructor

	/// <summary>
	/// A cell made here has zero offsets and a null schema until Clone copies real values into it.
	/// </summary>
	public OracleUIVIimpTblTreeViewCell() {
	}

	/// <summary>
	/// Worked example with row height 20 and a 16x16 icon: icon Y = 2, checkbox side = 12 (60% of
	/// 20), checkbox Y = 4, table checkbox X = 20, table text X = 37, column checkbox X = 37,
	/// column text X = 54. A column's checkbox therefore starts where its table's text starts.
	/// Convert.ToInt32 rounds, so a height of 22 gives 13.2, which becomes 13.
	/// </summary>
	public OracleUIVIimpTblTreeViewCell(System.Windows.Forms.DataGridView dataGridView, OracleUILImpTblSchema providerSchema, System.Windows.Forms.DataGridViewCellStyle normalFontStyle, System.Windows.Forms.DataGridViewCellStyle boldFontStyle) {
		m_providerSchema		= providerSchema;
		m_normalFontStyle		= normalFontStyle;
		m_boldFontStyle			= boldFontStyle;

		// init all the values
		m_rowHeight				= dataGridView.RowTemplate.Height;
		m_treeIconX				= s_treeIconIndent;
		m_treeIconY				= (m_rowHeight - s_expandIcon.Height) / 2;
		m_checkBoxLength		= Convert.ToInt32(m_rowHeight * 0.6);
		m_checkBoxY				= (m_rowHeight - m_checkBoxLength) / 2;
		m_tableCheckBoxX		= s_treeIconIndent + s_expandIcon.Width + s_checkBoxIndent;
		m_tableStringX			= m_tableCheckBoxX + m_checkBoxLength + s_stringIndent;
		m_columnCheckBoxX		= s_treeIconIndent + s_expandIcon.Width + s_checkBoxIndent + m_checkBoxLength + s_stringIndent;
		m_columnStringX			= m_columnCheckBoxX + m_checkBoxLength + s_stringIndent;
	}

	#endregion

	#region Event handler

	/// <summary>
	/// Raised after an expand or collapse re-filters the view. The argument carries the scroll
	/// index taken before the filter change, so a handler can restore the position.
	/// </summary>
	internal event DataViewFilterChangedEventHandler	DataViewFilterChanged;

	#endregion

	#region Methods

	/// <summary>
	/// Copies every layout field, the schema, the styles and the event delegate so a cloned cell
	/// draws, hit-tests and notifies exactly like this one.
	/// </summary>
	public override object Clone() {
		OracleUIVIimpTblTreeViewCell tvCell = (OracleUIVIimpTblTreeViewCell) base.Clone();
		tvCell.m_providerSchema						= m_providerSchema;
		tvCell.m_treeIconX							= m_treeIconX;
		tvCell.m_treeIconY							= m_treeIconY;
		tvCell.m_checkBoxY							= m_checkBoxY;
		tvCell.m_tableCheckBoxX						= m_tableCheckBoxX;
		tvCell.m_tableStringX						= m_tableStringX;
		tvCell.m_columnCheckBoxX					= m_columnCheckBoxX;
		tvCell.m_columnStringX						= m_columnStringX;
		tvCell.m_checkBoxLength						= m_checkBoxLength;
		tvCell.m_rowHeight							= m_rowHeight;
		tvCell.m_normalFontStyle					= m_normalFontStyle;
		tvCell.m_boldFontStyle						= m_boldFontStyle;
		tvCell.DataViewFilterChanged				= DataViewFilterChanged;
		return tvCell;
	}

	#region Key Handling

	/// <summary>
	/// Every key goes to the shared tree-view handler, which also sees keys it ignores.
	/// </summary>
	protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e, int rowIndex) {
		HandleTreeViewKeyStroke(e.KeyCode, rowIndex);
	}

	#endregion

	#region Mouse Handling

	/// <summary>
	/// The checkbox is tested first, then the tree icon. With the constructor's offsets the two
	/// boxes do not overlap, so at most one branch runs.
	/// </summary>
	protected override void OnMouseUp(DataGridViewCellMouseEventArgs e) {
		if(IsCheckBoxClicked(e.RowIndex, e.ColumnIndex, e.X, e.Y)) {
			if(IsChecked(e.RowIndex)) {	// uncheck
				CheckRow(e.RowIndex, false);
			} else {
				CheckRow(e.RowIndex, true);
			}

			// Repaints the whole grid rather than this cell, so every checkbox is redrawn after
			// the change.
			this.DataGridView.Invalidate();
		} else if(IsTreeIconClicked(e.RowIndex, e.ColumnIndex, e.X, e.Y)) {
			if(IsExpanded(e.RowIndex)) {
				SetExpandNode(e.RowIndex, false);
			} else {
				// populate columns
				m_providerSchema.PopulateSourceColumns(GetImpTblDataRow(e.RowIndex));
				SetExpandNode(e.RowIndex, true);
			}

			// save the scroll position
			int firstDisplayIndex = this.DataGridView.FirstDisplayedScrollingRowIndex;

			SetFilterString();

			if(DataViewFilterChanged != null) {
				DataViewFilterChanged(this, new ImpTblDVFilterChangedEventArgs(firstDisplayIndex));
			}
		}
	}

	#endregion

	#region Paint

	/// <summary>
	/// Selection colour is chosen only by whether this row is the first selected row. The base call
	/// gets null values so it paints background and borders without text, and the icon, checkbox
	/// and string are drawn over it.
	/// </summary>
	protected override void Paint(System.Drawing.Graphics graphics, System.Drawing.Rectangle clipBounds, System.Drawing.Rectangle cellBounds, int rowIndex, System.Windows.Forms.DataGridViewElementStates cellState, object value, object formattedValue, string errorText, System.Windows.Forms.DataGridViewCellStyle cellStyle, System.Windows.Forms.DataGridViewAdvancedBorderStyle advancedBorderStyle, System.Windows.Forms.DataGridViewPaintParts paintParts) {
		Boolean bSelectedRow = IsSelectedRow(rowIndex);

		Color cellTextColor;
		if(bSelectedRow)
			cellTextColor = cellStyle.SelectionForeColor;
		else
			cellTextColor = cellStyle.ForeColor;

		DataGridViewRow dataRow = this.DataGridView.Rows[rowIndex];

		/***************************
		// Section to paint the cell background color *** This is taken care of by the base Paint method. ******************/
		base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, null, null, errorText, cellStyle, advancedBorderStyle, paintParts);

		/***************************
		// Section to paint the TreeView icon, checkbox and text */
		int x;
		int y;
		Rectangle rect;
		ButtonState boxState;
		Point stringLocation;

		// Table rows get the tree icon and the table offsets. Column rows have no icon and use the
		// deeper column offsets.
		if(IsTable(rowIndex)) {
			// draw the tree view icon
			x = cellBounds.X + m_treeIconX;
			y = cellBounds.Y + m_treeIconY;

			if(IsExpanded(rowIndex)) {
				// expand table node
				graphics.DrawImage(s_expandIcon, new Point(x, y));
			} else {
				// collapse table node
				graphics.DrawImage(s_collapseIcon, new Point(x, y));
			}

			// draw checkbox
			x = cellBounds.X + m_tableCheckBoxX;
			y = cellBounds.Y + m_checkBoxY;
			rect = new Rectangle(x, y, m_checkBoxLength, m_checkBoxLength);
			boxState = GetCheckBoxState(rowIndex);
			ControlPaint.DrawCheckBox(graphics, rect, boxState);	// .NET api

			// draw table string right after the checkbox
			x = cellBounds.X + m_tableStringX;
			// Centres the text vertically using the font height. For example, a 20-pixel cell and
			// a 14-pixel font put the text 3 pixels down.
			stringLocation = new Point(x, cellBounds.Y + (cellBounds.Height - cellStyle.Font.Height) / 2);
			graphics.DrawString((string) formattedValue, cellStyle.Font,
				new System.Drawing.SolidBrush(cellTextColor), stringLocation);
		} else {
			// draw checkbox
			int x2 = cellBounds.X + m_columnCheckBoxX;
			int y2 = cellBounds.Y + m_checkBoxY;
			Rectangle rect2 = new Rectangle(x2, y2, m_checkBoxLength, m_checkBoxLength);
			ButtonState boxState2 = GetCheckBoxState(rowIndex);
			ControlPaint.DrawCheckBox(graphics, rect2, boxState2);	// .NET api

			// draw column string right after the checkbox
			x2 = cellBounds.X + m_columnStringX;
			Point stringLocation2 = new Point(x2, cellBounds.Y + (cellBounds.Height - cellStyle.Font.Height) / 2);
			graphics.DrawString((String) formattedValue, cellStyle.Font,
				new System.Drawing.SolidBrush(cellTextColor), stringLocation2);
		}
	}

	#endregion

	/// <summary>
	/// These accessors all go through GetImpTblDataRow, so they read the row at the view's current
	/// position after filtering.
	/// </summary>
	internal bool IsTable(int rowIndex) {
		return GetImpTblDataRow(rowIndex).IsTable;
	}

	internal bool IsExpanded(int rowIndex) {
		return GetImpTblDataRow(rowIndex).IsExpanded;
	}

	internal bool IsChecked(int rowIndex) {
		return GetImpTblDataRow(rowIndex).IsChecked;
	}

	internal int ColumnPosition(int rowIndex) {
		return GetImpTblDataRow(rowIndex).Position;
	}

	internal void CheckTable(int rowIndex, bool bIsTableCheck) {
		OracleUILImpTblDataRow impRow = GetImpTblDataRow(rowIndex);
		impRow.IsTableChecked = bIsTableCheck;
	}

	/// <summary>
	/// Routes the check to the table or column flag according to the row kind.
	/// </summary>
	internal void CheckRow(int rowIndex, bool bIsCheck) {
		OracleUILImpTblDataRow impRow = GetImpTblDataRow(rowIndex);

		if(impRow.IsTable) {
			CheckTable(rowIndex, bIsCheck);
		} else {
			CheckColumn(rowIndex, bIsCheck);
		}
	}

	internal void CheckColumn(int rowIndex, bool bIsColumnCheck) {
		OracleUILImpTblDataRow impRow = GetImpTblDataRow(rowIndex);
		impRow.IsColumnChecked = bIsColumnCheck;
	}

	internal void SetExpandNode(int rowIndex, bool bIsExpand) {
		OracleUILImpTblDataRow impRow = GetImpTblDataRow(rowIndex);
		impRow.IsExpanded = bIsExpand;
	}

	internal ButtonState GetCheckBoxState(int rowIndex) {
		return GetImpTblDataRow(rowIndex).CheckBoxState;
	}

	internal string GetSourceTableName(int rowIndex) {
		return GetImpTblDataRow(rowIndex).SourceTableName;
	}

	// keyboard handling of tree view
	internal void HandleTreeViewKeyStroke(Keys keyCode, int rowIndex) {
		// Space toggles the check like a checkbox click. Right and Left expand or collapse tables,
		// and Left on a column row moves focus to its table.
		switch(keyCode) {
			case Keys.Space:
				if(IsChecked(rowIndex)) {
					CheckRow(rowIndex, false);		// uncheck all if this node is table
				} else {
					CheckRow(rowIndex, true);		// check all if this node is table
				}
				this.DataGridView.Invalidate();
				break;
			// Right repopulates columns even when the table is already expanded. Non-table rows
			// are ignored.
			case Keys.Right:
				if(IsTable(rowIndex)) {
					m_providerSchema.PopulateSourceColumns(GetImpTblDataRow(rowIndex));
					SetExpandNode(rowIndex, true);

					// save the scroll position
					int firstDisplayIndex = this.DataGridView.FirstDisplayedScrollingRowIndex;

					SetFilterString();

					if(DataViewFilterChanged != null) {
						DataViewFilterChanged(this, new ImpTblDVFilterChangedEventArgs(firstDisplayIndex));
					}
				}
				break;
			// For a column, parent row = rowIndex - Position. For example, a column at grid row 6
			// with position 2 moves focus to the table at row 4. This holds only when a table's
			// columns directly follow it in the filtered view.
			case Keys.Left:
				if(IsTable(rowIndex)) {
					SetExpandNode(rowIndex, false);

					// save the scroll position
					int firstDisplayIndex = this.DataGridView.FirstDisplayedScrollingRowIndex;

					SetFilterString();

					if(DataViewFilterChanged != null) {
						DataViewFilterChanged(this, new ImpTblDVFilterChangedEventArgs(firstDisplayIndex));
					}
				} else {
					// move focus to go back to its parent
					int nPosition	= ColumnPosition(rowIndex);		// position in the array list from which this column was created

					int rowIndex2	= rowIndex - nPosition;			// the row index of its parent on the grid

					this.DataGridView.CurrentCell = this.DataGridView.Rows[rowIndex2].Cells[ImpTblTableDEF.SOURCENAME];
				}
				break;
			// Up, like every other key not listed, does nothing here.
			case Keys.Up:
				break;
			default:
				break;
		}
	}

	#endregion

	#region Helper

	/// <summary>
	/// The grid row index is used directly as a DataView index because the grid is bound to that
	/// view. The underlying DataRow is cast to the typed import row.
	/// </summary>
	private OracleUILImpTblDataRow GetImpTblDataRow(int rowIndex) {
		DataView dataView = this.DataGridView.DataSource as DataView;
		DataRowView drv = dataView[rowIndex];
		OracleUILImpTblDataRow impRow = (OracleUILImpTblDataRow) drv.Row;
		return impRow;
	}

	/// <summary>
	/// Only table rows have a clickable icon. Bounds are inclusive on both ends, and rows below
	/// zero (header) or clicks in other columns never hit.
	/// </summary>
	private bool IsTreeIconClicked(int rowIndex, int columnIndex, int x, int y) {
		if(rowIndex < 0 || columnIndex != this.OwningColumn.Index) {
			return false;
		}

		Rectangle cellBounds = this.DataGridView.GetCellDisplayRectangle(this.ColumnIndex, rowIndex, false);

		if(IsTable(rowIndex)) {
			int iconMinX = m_treeIconX;
			int iconMaxX = iconMinX + s_expandIcon.Width;
			int iconMinY = m_treeIconY;
			int iconMaxY = iconMinY + s_expandIcon.Height;

			return iconMinX <= x && x <= iconMaxX &&
				iconMinY <= y && y <= iconMaxY;
		}

		return false;
	}

	/// <summary>
	/// Same inclusive box test as the icon. The X range depends on whether the row is a table or a
	/// column.
	/// </summary>
	private bool IsCheckBoxClicked(int rowIndex, int columnIndex, int x, int y) {
		if(rowIndex < 0 || columnIndex != this.OwningColumn.Index) {
			return false;
		}

		Rectangle cellBounds = this.DataGridView.GetCellDisplayRectangle(this.ColumnIndex, rowIndex, false);

		int checkMinX;
		if(IsTable(rowIndex)) {
			checkMinX = m_tableCheckBoxX;
		} else {
			checkMinX = m_columnCheckBoxX;
		}
		int checkMaxX = checkMinX + m_checkBoxLength;
		int checkMinY = m_checkBoxY;
		int checkMaxY = checkMinY + m_checkBoxLength;

		return	checkMinX <= x && x <= checkMaxX &&
			checkMinY <= y && y <= checkMaxY;
	}

	/// <summary>
	/// Only the first entry of SelectedRows is checked, so with several rows selected only that one
	/// paints in selection colours.
	/// </summary>
	private bool IsSelectedRow(int rowIndex) {
		DataGridViewSelectedRowCollection dgvsSelectedRow = this.DataGridView.SelectedRows;

		return dgvsSelectedRow.Count>0 && dgvsSelectedRow[0].Index == rowIndex;
	}

	#endregion
}

/// <summary>
/// Check-box cell that can hide its glyph while still painting background, border and selection.
/// </summary>
internal class OracleUIVImpTblCheckBoxCell : System.Windows.Forms.DataGridViewCheckBoxCell {
	private  bool			m_bVisible;

	#region Constructor

	public OracleUIVImpTblCheckBoxCell() {
		m_bVisible				= true;
	}

	#endregion

	#region Properties

	/// <summary>
	/// When false, Paint draws the cell with no glyph.
	/// </summary>
	internal bool CheckBoxVisible {
		get { return m_bVisible; }
		set { m_bVisible = value; }
	}

	#endregion

	#region Method

	/// <summary>
	/// Carries the visibility flag into clones.
	/// </summary>
	public override object Clone() {
		OracleUIVImpTblCheckBoxCell chkCell = (OracleUIVImpTblCheckBoxCell) base.Clone();
		chkCell.m_bVisible = m_bVisible;
		return chkCell;
	}

	/// <summary>
	/// When visible, the value must be a boxed bool for the cast. A read-only cell gets the
	/// disabled glyph variants.
	/// </summary>
	protected override void Paint(System.Drawing.Graphics graphics, System.Drawing.Rectangle clipBounds, System.Drawing.Rectangle cellBounds, int rowIndex, System.Windows.Forms.DataGridViewElementStates elementState, object value, object formattedValue, string errorText, System.Windows.Forms.DataGridViewCellStyle cellStyle, System.Windows.Forms.DataGridViewAdvancedBorderStyle advancedBorderStyle, System.Windows.Forms.DataGridViewPaintParts paintParts) {

		Color backgroundColor = this.DataGridView.BackgroundColor;
		Color foreColor	= this.DataGridView.ForeColor;

		System.Windows.Forms.DataGridViewRow dataRow = this.DataGridView.Rows[rowIndex];

		/***************************
		// Section to paint the checkbox */
		if(m_bVisible) {
			// determine the state of the check box first
			CheckBoxState boxState;
			bool value2 = ((bool) value);

			if((elementState & DataGridViewElementStates.ReadOnly) == DataGridViewElementStates.ReadOnly) {
				if(value2)
					boxState = CheckBoxState.CheckedDisabled;
				else
					boxState = CheckBoxState.UncheckedDisabled;
			} else {
				if(value2)
					boxState = CheckBoxState.CheckedNormal;
				else
					boxState = CheckBoxState.UncheckedNormal;
			}

			// Limits the base paint to background, border and selection so the base class draws no
			// glyph of its own.
			DataGridViewPaintParts paintParts2 = (DataGridViewPaintParts.Background|DataGridViewPaintParts.Border|DataGridViewPaintParts.SelectionBackground);
			base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, null, null, errorText, cellStyle, advancedBorderStyle, paintParts2);

			// draw the check box
			Size	szGlyph = CheckBoxRenderer.GetGlyphSize(graphics, boxState);
			Point	centerPoint = new Point(cellBounds.X, cellBounds.Y);
			centerPoint.X += (cellBounds.Width - szGlyph.Width)/2;
			centerPoint.Y += (cellBounds.Height - szGlyph.Height)/2;
			CheckBoxRenderer.DrawCheckBox(graphics, centerPoint, boxState);
		} else {
			base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, null, null, errorText, cellStyle, advancedBorderStyle, (DataGridViewPaintParts.Background|DataGridViewPaintParts.Border|DataGridViewPaintParts.SelectionBackground));
		}
	}

	#endregion
}


/// <summary>
/// Attaches a custom designer for use on design surfaces.
/// </summary>
[System.ComponentModel.Designer(typeof(OracleUIVDynamicPanelDesigner), typeof(System.ComponentModel.Design.IDesigner))]
public class OracleUIVDynamicPanel: UserControl {
	#region Constructors
	/// <summary>
	/// Parent is not set yet here, so this call changes nothing until the panel is added to a
	/// container.
	/// </summary>
	public OracleUIVDynamicPanel() {
		UpdateLayout();
	}
	#endregion

	#region OnXYZ Overridables
	protected override void OnCreateControl() {
		base.OnCreateControl();
	}

	/// <summary>
	/// UpdateLayout may reset Location or Dock. It only assigns when the value differs, which stops
	/// these overrides from recursing.
	/// </summary>
	protected override void OnLocationChanged(EventArgs e) {
		UpdateLayout();
		base.OnLocationChanged(e);
	}

	protected override void OnDockChanged(EventArgs e) {
		UpdateLayout();
		base.OnDockChanged(e);
	}

	/// <summary>
	/// Relayout on resize happens only in design mode, where the panel is then repainted.
	/// </summary>
	protected override void OnResize(EventArgs e) {
		if(DesignMode) {
			UpdateLayout();
			Refresh();
		}
		base.OnResize(e);
	}

	protected override void OnPaint(PaintEventArgs e) {
		base.OnPaint(e);
		// The parent is cast to the container type, so any other parent type throws. The name is
		// drawn only at design time when the container asks for extras.
		if(DesignMode && Visible && Parent != null && ((OracleUIVDynamicPanelContainer)Parent).DrawExtras) {
			e.Graphics.DrawString(Name, new Font("Tahoma", 8F), SystemBrushes.ControlDark, 1F, 1F);
		}
	}

	/// <summary>
	/// Moves the UsePanelSizeChanged subscription from the old parent to the new one, so only the
	/// current container drives layout.
	/// </summary>
	protected override void OnParentChanged(EventArgs e) {
		if(m_lastParent != Parent) {
			if(m_lastParent != null)
				m_lastParent.UsePanelSizeChanged -= new EventHandler(OnParentUsePanelSizeChanged);
			m_lastParent = (OracleUIVDynamicPanelContainer)Parent;
			if(m_lastParent != null)
				m_lastParent.UsePanelSizeChanged += new EventHandler(OnParentUsePanelSizeChanged);
			UpdateLayout();
		}

		base.OnParentChanged(e);
	}
	#endregion

	#region Event Handlers
	private void OnParentUsePanelSizeChanged(object sender, EventArgs e) {
		UpdateLayout();
	}
	#endregion

	#region Layout
	/// <summary>
	/// With UsePanelSize the panel is pinned at the origin and undocked, keeping its own size.
	/// Otherwise it fills the container.
	/// </summary>
	private void UpdateLayout() {
		if(Parent != null) {
			OracleUIVDynamicPanelContainer container = (OracleUIVDynamicPanelContainer)Parent;
			if(container.UsePanelSize) {
				if(Location != Point.Empty)
					Location = Point.Empty;
				if(Dock != DockStyle.None)
					Dock = DockStyle.None;
			} else {
				if(Dock != DockStyle.Fill)
					Dock = DockStyle.Fill;
			}
		}
	}
	#endregion

	#region Fields
	/// <summary>
	/// Remembered so the handler can be detached from the previous container when the parent
	/// changes.
	/// </summary>
	private OracleUIVDynamicPanelContainer m_lastParent;
	#endregion
}

/// <summary>
/// Base for the import wizard's pages. It holds the wizard object, the hosting page and a margined
/// content panel.
/// </summary>
internal class OracleUIVImpTblDynamicPanel : OracleUIVDynamicPanel {
	#region Constructor

	/// <summary>
	/// The base constructor runs first, so the content panel is created after the initial layout
	/// pass.
	/// </summary>
	internal OracleUIVImpTblDynamicPanel(OracleUILImpTblWizard uilImpTblWizard) {
		m_uilImpTblWizard		= uilImpTblWizard;

		InitializeComponent();
	}

	#endregion

	#region Properties

	/// <summary>
	/// Must be set before CanMoveNext or CanFinish, which dereference it.
	/// </summary>
	internal OracleUIVWizardPage PageContainer {
		get { return m_pageContainer; }
		set { m_pageContainer = value; }
	}

	#endregion

	#region Event handler
	/// <summary>
	/// Keeps the content panel as tall as the client area and as wide as it minus a margin on each
	/// side.
	/// </summary>
	protected override void OnSizeChanged(System.EventArgs e) {
		base.OnSizeChanged(e);

		// set the size of the content panel
		m_pContent.Size = new Size(this.ClientSize.Width - s_contentMarginX * 2, this.ClientSize.Height);
	}

	#endregion

	#region Methods

	/// <summary>
	/// No-op hooks that derived pages override to load and store their state.
	/// </summary>
	internal virtual void Init() {}

	internal virtual void Save() {}

	/// <summary>
	/// Passes the flag straight to the hosting wizard page.
	/// </summary>
	internal void CanMoveNext(bool bMoveNext) {
		m_pageContainer.CanMoveNext = bMoveNext;
	}

	internal void CanFinish(bool bFinish) {
		m_pageContainer.CanFinish = bFinish;
	}

	#endregion

	#region Fields
	protected OracleUILImpTblWizard		m_uilImpTblWizard;
	protected OracleUIVWizardPage		m_pageContainer;
	protected System.Windows.Forms.Panel	m_pContent;
	#endregion

	#region Constants

	/// <summary>
	/// Horizontal gap on each side of the content panel.
	/// </summary>
	private static int	s_contentMarginX			= 10;

	#endregion

	#region InitializeComponent

	/// <summary>
	/// The content height starts at 381 and only follows the client height after the first size
	/// change. The width uses the client size at the time of this call.
	/// </summary>
	protected void InitializeComponent() {
		this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;

		// panel for main contents
		m_pContent = new System.Windows.Forms.Panel();
		m_pContent.SuspendLayout();
		m_pContent.BackColor = System.Drawing.SystemColors.ControlLight;
		m_pContent.BorderStyle = System.Windows.Forms.BorderStyle.None;
		m_pContent.Location = new System.Drawing.Point(s_contentMarginX, 0);
		m_pContent.Name = "m_pContent";
		m_pContent.Size = new System.Drawing.Size(this.ClientSize.Width - s_contentMarginX * 2, 381);
		m_pContent.TabIndex = 0;
		this.Controls.Add(m_pContent);

		m_pContent.ResumeLayout(false);
	}

	#endregion
}
}
