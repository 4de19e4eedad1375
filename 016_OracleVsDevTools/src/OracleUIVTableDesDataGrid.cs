/*
 * Data grid that can block row resizing: setting AllowRowResizing to false ignores presses on row
 * borders.
 */
using System;
using System.Windows.Forms;

public class OracleUIVTableDesDataGrid : DataGrid
{
	private bool allowRowResizing = true;

	public bool AllowRowResizing
	{
		set { allowRowResizing = value; }
		get { return allowRowResizing; }
	}

	protected override void OnMouseDown(MouseEventArgs e)
	{
		HitTestInfo ht = this.HitTest(e.X, e.Y);
		// Dropping the press keeps the base grid from starting a resize drag.
		if (ht.Type != HitTestType.RowResize || this.AllowRowResizing)
			       base.OnMouseDown(e);
	}
}
