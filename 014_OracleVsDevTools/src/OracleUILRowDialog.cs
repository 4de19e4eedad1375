namespace Oracle.VsDevTools
{
  using System;

  using System.Data;
  using System.Windows.Forms;
  /// <summary>
  /// <para>OracleUIL.RowDialog class for setting row attribute</para>
  /// </summary>
  public sealed class OracleUILRowDialog : OracleUILDialogBase
  {
    #region Public Fields

#pragma warning disable 1591 // missing documentation
    public readonly System.Data.DataSet DataSet;
#pragma warning restore 1591
    #endregion

    #region Private Fields

    /// <summary>
    /// Data set information
    /// </summary>
    private System.Data.DataRow m_drRow;

    #endregion

    #region Constructor

    /// <summary>
    /// Constructor for OracleUILRowDialog.
    /// Initialize OracleUILRowDialog's data source and member variables.
    /// </summary>
    public OracleUILRowDialog()
    {
      // The dialog's values are stored in a one-row table named Row so that they can be reached
      // through DataSet. Both Row and MaxRows start at 1.
      DataSet                     = new System.Data.DataSet();
      DataSet.CaseSensitive       = true;
      System.Data.DataTable table = DataSet.Tables.Add("Row");

      table.Columns.Add("Row", typeof(System.Int32));
      table.Columns.Add("MaxRows", typeof(System.Int32));
      // m_drRow stays the same row for the dialog's lifetime, and both properties read and write
      // it directly.
      m_drRow = table.NewRow();

      m_drRow["Row"]              = 1;
      m_drRow["MaxRows"]          = 1;

      table.Rows.Add(m_drRow);

      // The view is created last, after the table and its row exist.
      UIVDialog                   = new OracleUIVRowDialog(this);
    }
        #endregion
    #region Properties

    /// <summary>
    /// Data row info
    /// </summary>
#pragma warning disable 1591 // missing documentation
    public int MaxRows
    {
      get { return (int)m_drRow["MaxRows"]; }
      set { m_drRow["MaxRows"] = value;     }
    }

    /// <summary>
    /// Data row info
    /// </summary>
    public int Row
    {
      get { return (int)m_drRow["Row"]; }
      set { m_drRow["Row"] = value;     }
    }
#pragma warning restore 1591
    #endregion

    #region Protected Method
    /// <summary>
    /// <para>Update object state after user interaction.</para>
    /// </summary>
    /// <param name="result">Dialog result from user</param>
    protected override void PostRun(DialogResult result)
    {
        // Only Cancel counts as cancelled. Every other result, including None, leaves the dialog
        // not cancelled.
        SetCancelled((result == DialogResult.Cancel));
    }
    #endregion
  }
}
