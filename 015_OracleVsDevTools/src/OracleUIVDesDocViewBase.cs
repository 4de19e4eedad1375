using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools
{
  using System.Data;
  using System.Windows.Forms;
  using System.Text; // StringBuilder

  /// <summary>
  /// Base view for design documents.
  /// </summary>
  public class OracleUIVDesDocViewBase : OracleUIVDocViewBase
  {
    protected OracleUIVFormChangeTracker m_uivFrmChangeTracker;

    #region Public methods

    public OracleUIVDesDocViewBase(OracleUILDocDataBase uilDocData) : base(uilDocData)
    {
      // Buttons start enabled only for documents already dirty when the view opens.
      PrevSqlAndSaveButtonsEnabled = UILDocData.IsDirty;
    }

		public OracleUIVDesDocViewBase()
		{
		}

    public bool PrevSqlAndSaveButtonsEnabled
    {
      get
      {
        // Reports true only when both buttons are enabled; the setter always keeps them in step.
        return (m_bPreviewSql.Enabled && m_bSave.Enabled);
      }
      set
      {
        m_bPreviewSql.Enabled						= value;
        m_bSave.Enabled								= value;
      }
    }
    #endregion Public methods

    #region Protected methods
    protected override void OnDocDataRefreshed(object sender, OracleUILDocDataRefreshEventArgs args) {
      // The tracker is reset before the base handler runs, so refreshed data starts as unmodified.
      InitializeFormChangeTracker();
      base.OnDocDataRefreshed(sender, args);
    }
    
    protected override void OnDocDataSaved(object sender, OracleUILDocDataSaveEventArgs args) {
      // A cancelled save leaves edits pending, so tracked changes are kept.
      if(!args.Cancel) {
        InitializeFormChangeTracker();
      }
      base.OnDocDataSaved(sender, args);
    }

    protected virtual void InitializeFormChangeTracker() {
      // OnDocDataRefreshed() may be called before the outline control menu items are created,
      // so new documents are skipped here.
      if (!m_uilDocData.IsNew) {
       // The tracker is created once and reused; later refreshes and saves only clear it.
       if (m_uivFrmChangeTracker == null) {
          m_uivFrmChangeTracker = new OracleUIVFormChangeTracker(this.Controls);
          m_uivFrmChangeTracker.FormModified += new OracleUIVFormChangeTracker.FormModifiedEventHandler
            (this.OnFormModified);
        } else {
          m_uivFrmChangeTracker.ClearTrackedChanges();
        }
        
        // Clears the dirty state and disables Preview SQL and Save after each reset.
        OnFormModified(false);
      }
    }

    protected virtual void OnEditingControlShowingAddDetailControl(object sender, DataGridViewEditingControlShowingEventArgs e) {
      //hook-in detail control
      DataGridView dgv = sender as DataGridView;
      if(dgv != null && dgv.CurrentCell != null) {
        int rowIndex = dgv.CurrentCell.RowIndex, 
          columnIndex = dgv.CurrentCell.ColumnIndex;
        // Header cells report -1 indexes and have no data row.
        if (rowIndex > -1 && columnIndex > -1) {
          DataTable dt = null;
          if (dgv.DataSource is BindingSource)
            dt = (dgv.DataSource as BindingSource).DataSource as DataTable;
          else if (dgv.DataSource is DataTable)
            dt = dgv.DataSource as DataTable;
          // The grid row's bound item gives the table row; rows without one, such as the
          // new-row line, are skipped.
          DataRowView drv = dgv.Rows[rowIndex].DataBoundItem as DataRowView;
          if (dt != null && drv != null) {
            DataRow r = drv.Row;
            //only use unchanged or modified rows to not track insert/remove rows
            if ( r.RowState == DataRowState.Modified || r.RowState == DataRowState.Unchanged ) {
              string columnName = dt.Columns[columnIndex].ColumnName;
              // The original version is the baseline the tracker compares edits against, so a cell
              // edited back to its old value counts as unchanged.
              object col = r[columnName, DataRowVersion.Original];
              if (col != null) {
                string original = col.ToString();
                // m_uivFrmChangeTracker is only created for saved documents, and this handler
                // dereferences it directly.
                m_uivFrmChangeTracker.AddDetailControl(e.Control, r, columnName, original, true);  
              }
            }
          }
        }
      }
    }


    // "Modified" event handling
    // Enables/disables the "Preview SQL" and "Save" buttons and sets the dirty state
    protected virtual void OnFormModified(bool bModified)
    {
      PrevSqlAndSaveButtonsEnabled = bModified;
      // The document dirty flag follows the buttons, so save prompts match what the user sees.
      m_uilDocData.IsDirty = bModified;
    }
    #endregion
 }
}
