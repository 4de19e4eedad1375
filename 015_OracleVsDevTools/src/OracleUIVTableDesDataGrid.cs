using System;
using System.Windows.Forms;

/// <summary>
/// This datagrid subclass offers more control over datagrid row resizing.
/// In particular, you can disable row resizing altogether using
/// AllowRowResizing.
/// </summary>
public class OracleUIVTableDesDataGrid : DataGrid
{
    /// <summary>
    /// AllowRowResizing determines whether or not a user can resize rows
    /// (true) or not (false). The grid defaults to allowing rowresizing.
    /// </summary>
    public bool AllowRowResizing
    {
        get { return allowRowResizing; }
        set { allowRowResizing = value; }
    }

    /// <summary>
    /// Defaults to true, so the grid behaves like a plain DataGrid until a caller disables
    /// resizing.
    /// </summary>
    private bool allowRowResizing = true;


    /// <summary>
    /// Constructor for the new datagrid. The rest of the grid's behavior is
    /// inherited.
    /// </summary>
    public OracleUIVTableDesDataGrid()
    {
    }

    /// <summary>
    /// MouseDown event handler. This method overrides the underlying DataGrid
    /// behavior and performs a hit test to determine if the user wishes to
    /// resize a row using AllowRowResizing.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e)
    {
        DataGrid.HitTestInfo info;
        info = HitTest(e.X, e.Y);

        // If the user clicks elsewhere or tries to resize and resizing
        // is permitted, call the base class and let the underlying
        // datagrid do the resizing. Otherwise, the call is ignored and
        // resizing is blocked.
        if(info.Type != HitTestType.RowResize || AllowRowResizing)
            base.OnMouseDown(e);
    }
}
