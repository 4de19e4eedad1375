/*
 * Builds and runs the identity-column property grid in the table designer and handles a few
 * related column and constraint refresh events. PopulateIdentityColumnGrid lays out nine fixed
 * name/value rows, and each value cell's Tag names the DataRow field that
 * IdentityColDataGridView_CellValueChanged writes into m_cColMaster.DetailRow. Invalid entries are
 * reverted from that row. The Refreshing handlers decide whether the identity, CreateAsRef and
 * scope controls are enabled. IdentityColDataGridview changes Tab handling so focus moves down the
 * value column. OracleUIVHComboBox adds a horizontal scrollbar and reports dropdown item positions
 * through DropdownItemSelectedEventArgs, which XmlSchemaComboBox_DropdownItemSelected uses to
 * place a tooltip.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using Omo = Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// This class is responsible for displaying and tracking the changes made to the Tables Designer
  /// document
  /// </summary>
  public partial class OracleUIVTabDesDocView : OracleUIVDesDocViewBase
  {
    private static Omo.DataBaseType[] g_suppTypes    = { Omo.DataBaseType.BINARY_DOUBLE,
                                                         Omo.DataBaseType.BINARY_FLOAT,
                                                         Omo.DataBaseType.RAW,
                                                         Omo.DataBaseType.DATE,    
                                                         Omo.DataBaseType.TIMESTAMP_WITH_TIME_ZONE,     
                                                         Omo.DataBaseType.INTEGER,     
                                                         Omo.DataBaseType.INTERVAL_DAY_TO_SECOND, 
                                                         Omo.DataBaseType.INTERVAL_YEAR_TO_MONTH, 
                                                         Omo.DataBaseType.NUMBER,      
                                                         Omo.DataBaseType.FLOAT,
                                                         Omo.DataBaseType.NVARCHAR2,   
                                                         Omo.DataBaseType.RAW,         
                                                         Omo.DataBaseType.SMALLINT,       
                                                         Omo.DataBaseType.SMALLINT,    
                                                         Omo.DataBaseType.NUMERIC,     
                                                         Omo.DataBaseType.TIMESTAMP,
                                                         Omo.DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE,  
                                                         Omo.DataBaseType.TIMESTAMP_WITH_TIME_ZONE,   
                                                         Omo.DataBaseType.TIMESTAMP, 
                                                         Omo.DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE,
                                                         Omo.DataBaseType.TIMESTAMP_WITH_TIME_ZONE,
                                                         Omo.DataBaseType.INT,  
                                                         Omo.DataBaseType.UNDEFINED, 
                                                         Omo.DataBaseType.XMLTYPE, 
                                                         Omo.DataBaseType.VARCHAR,  
                                                         Omo.DataBaseType.VARCHAR2, 
                                                         Omo.DataBaseType.INTERVAL_YEAR_TO_MONTH, 
                                                         Omo.DataBaseType.NUMERIC,
                                                         Omo.DataBaseType.DECIMAL,
                                                         Omo.DataBaseType.DOUBLE_PRECISION,
                                                         Omo.DataBaseType.FLOAT,
                                                         Omo.DataBaseType.CHAR,
                                                         Omo.DataBaseType.NCHAR,
                                                         Omo.DataBaseType.NCLOB,
                                                         Omo.DataBaseType.SMALLINT
                                                       };

    /// <summary>
    /// The three generation-type strings are the only items of the GenerationType combo cell, and
    /// their text is what GetGenerationType later converts.
    /// </summary>
    private String ALWAYS = "ALWAYS";
    private String BYDEFAULT = "BY DEFAULT";
    private String BYDEFAULTONNULL = "BY DEFAULT ON NULL";
    /// <summary>
    /// Compared case-insensitively with the StartWith cell, so this keyword is accepted there as
    /// well as any decimal number.
    /// </summary>
    private String LimitValue = "LIMIT VALUE";

    private void PopulateIdentityColumnGrid()
    {
      // Header visual styles must be off, or the header BackColor values set below are ignored.
      m_dgvIdentityColDataGridView.EnableHeadersVisualStyles = false;
      DataGridViewCellStyle colHeaderStyle = m_dgvIdentityColDataGridView.ColumnHeadersDefaultCellStyle;
      DataGridViewCellStyle rowHeaderStyle = m_dgvIdentityColDataGridView.RowHeadersDefaultCellStyle;
      colHeaderStyle.BackColor = SystemColors.Control;
      rowHeaderStyle.BackColor = SystemColors.Control;

      m_dgvIdentityColDataGridView.BackgroundColor = SystemColors.Window;
      m_dgvIdentityColDataGridView.GridColor = SystemColors.Control;
      m_dgvIdentityColDataGridView.BorderStyle = BorderStyle.Fixed3D;
      m_dgvIdentityColDataGridView.AlternatingRowsDefaultCellStyle.BackColor = SystemColors.Window;
      m_dgvIdentityColDataGridView.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Raised;
      m_dgvIdentityColDataGridView.DefaultCellStyle.SelectionBackColor = SystemColors.ActiveCaption;
      m_dgvIdentityColDataGridView.DefaultCellStyle.SelectionForeColor = SystemColors.ActiveCaptionText;
      m_dgvIdentityColDataGridView.RowHeadersDefaultCellStyle.SelectionBackColor = SystemColors.Control ;
      m_dgvIdentityColDataGridView.RowHeadersDefaultCellStyle.SelectionForeColor = SystemColors.ControlText;
      m_dgvIdentityColDataGridView.RowHeadersDefaultCellStyle.ForeColor = SystemColors.ControlText;

      // Clearing the columns first means a repeated call rebuilds the grid instead of appending a
      // second set of columns.
      m_dgvIdentityColDataGridView.Columns.Clear();
      // The name column keeps a fixed 145-pixel width and the value column fills the rest; sorting
      // is off in both because the handlers find properties by fixed row index.
      DataGridViewTextBoxColumn clm = new DataGridViewTextBoxColumn();
      clm.Width = 145;
      clm.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionParamName);
      clm.SortMode = DataGridViewColumnSortMode.NotSortable;
      m_dgvIdentityColDataGridView.Columns.Add(clm);
      clm = new DataGridViewTextBoxColumn();
      clm.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      clm.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionParamValue);
      clm.SortMode = DataGridViewColumnSortMode.NotSortable;
      m_dgvIdentityColDataGridView.Columns.Add(clm);
      
      // Row order is fixed: 0 GenerationType, 1 MinimumValue, 2 MaximumValue, 3 Interval, 4
      // StartWith, 5 Recycle, 6 OrderBy, 7 CacheValues, 8 CacheSize. Other handlers use the
      // indexes 4 and 8 directly.
      m_dgvIdentityColDataGridView.Rows.Add();
      m_dgvIdentityColDataGridView[0, 0].Value = OracleSVCRes.GetString(OracleRESStr.LblGenerationType);
      m_dgvIdentityColDataGridView[0, 0].ReadOnly = true;
      m_dgvIdentityColDataGridView.Rows.Add();
      m_dgvIdentityColDataGridView[0, 1].Value = OracleSVCRes.GetString(OracleRESStr.LblMinimumValue);
      m_dgvIdentityColDataGridView[0, 1].ReadOnly = true;
      m_dgvIdentityColDataGridView.Rows.Add();
      m_dgvIdentityColDataGridView[0, 2].Value = OracleSVCRes.GetString(OracleRESStr.LblMaximumValue);
      m_dgvIdentityColDataGridView[0, 2].ReadOnly = true;
      m_dgvIdentityColDataGridView.Rows.Add();
      m_dgvIdentityColDataGridView[0, 3].Value = OracleSVCRes.GetString(OracleRESStr.LblInterval);
      m_dgvIdentityColDataGridView[0, 3].ReadOnly = true;
      m_dgvIdentityColDataGridView.Rows.Add();
      m_dgvIdentityColDataGridView[0, 4].Value = OracleSVCRes.GetString(OracleRESStr.LblStartWith);
      m_dgvIdentityColDataGridView[0, 4].ReadOnly = true;
      m_dgvIdentityColDataGridView.Rows.Add();
      m_dgvIdentityColDataGridView[0, 5].Value = OracleSVCRes.GetString(OracleRESStr.LblAllowCycle);
      m_dgvIdentityColDataGridView[0, 5].ReadOnly = true;
      m_dgvIdentityColDataGridView.Rows.Add();
      m_dgvIdentityColDataGridView[0, 6].Value = OracleSVCRes.GetString(OracleRESStr.LblOrderValue);
      m_dgvIdentityColDataGridView[0, 6].ReadOnly = true;
      m_dgvIdentityColDataGridView.Rows.Add();
      m_dgvIdentityColDataGridView[0, 7].Value = OracleSVCRes.GetString(OracleRESStr.LblCacheValues);
      m_dgvIdentityColDataGridView[0, 7].ReadOnly = true;
      m_dgvIdentityColDataGridView.Rows.Add();
      DataGridViewTextBoxCell tbCell = new DataGridViewTextBoxCell();
      // Row 8's label cell is replaced by a new text box cell. ReadOnly is then set through
      // tbCell, which is the same object the grid now holds.
      m_dgvIdentityColDataGridView[0, 8] = tbCell;
      m_dgvIdentityColDataGridView[0, 8].Value = OracleSVCRes.GetString(OracleRESStr.LblCacheSize);
      tbCell.ReadOnly = true;
      // Each value cell's Tag is the DataRow column name that CellValueChanged and
      // EditingControlShowing use. Label cells get no Tag, so edits to them fall to the default
      // branch of the switch.
      DataGridViewComboBoxCell combobox = new DataGridViewComboBoxCell();
      combobox.Tag = "GenerationType";
      combobox.Items.AddRange(new String[] { ALWAYS, BYDEFAULT, BYDEFAULTONNULL });
      m_dgvIdentityColDataGridView[1, 0] = combobox;
      // DisplayStyle Nothing hides the dropdown arrow until the cell is edited, so the combo rows
      // look like plain text rows.
      combobox.DisplayStyle      = DataGridViewComboBoxDisplayStyle.Nothing;
      tbCell                     = new DataGridViewTextBoxCell();
      tbCell.Tag                 = "MinimumValue";
      m_dgvIdentityColDataGridView[1, 1]    = tbCell;
      tbCell                     = new DataGridViewTextBoxCell();
      tbCell.Tag                 = "MaximumValue";
      m_dgvIdentityColDataGridView[1, 2]    = tbCell;
      tbCell                     = new DataGridViewTextBoxCell();
      tbCell.Tag                 = "Interval";
      m_dgvIdentityColDataGridView[1, 3]    =tbCell;
      // The StartWith cell is created as a text box. The validating and editing handlers act on
      // row 4 only when that cell is a DataGridViewComboBoxCell.
      tbCell                     = new DataGridViewTextBoxCell();
      tbCell.Tag                 = "StartWith";
      m_dgvIdentityColDataGridView[1, 4]    = tbCell;
      // The Yes/No items come from localized resources. CellValueChanged turns them back into
      // booleans by comparing with the same Yes resource string.
      string strYes              = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionYes);
      string strNo               = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionNo);
      combobox                   = new DataGridViewComboBoxCell();
      combobox.Tag               = "Recycle";
      combobox.Items.AddRange(new String[] {strYes, strNo});
      m_dgvIdentityColDataGridView[1, 5]     = combobox;
      combobox.DisplayStyle      = DataGridViewComboBoxDisplayStyle.Nothing;
      combobox                   = new DataGridViewComboBoxCell();
      combobox.Tag               = "OrderBy";
      combobox.Items.AddRange(new String[] { strYes, strNo });
      m_dgvIdentityColDataGridView[1, 6]     = combobox;
      combobox.DisplayStyle      = DataGridViewComboBoxDisplayStyle.Nothing;
      combobox                   = new DataGridViewComboBoxCell();
      combobox.Tag               = "CacheValues";
      combobox.Items.AddRange(new String[] { strYes, strNo });
      m_dgvIdentityColDataGridView[1, 7]     = combobox;
      combobox.DisplayStyle      = DataGridViewComboBoxDisplayStyle.Nothing;
      tbCell                     = new DataGridViewTextBoxCell();
      tbCell.Tag                 = "CacheSize";
      m_dgvIdentityColDataGridView[1, 8]     = tbCell;

      // Adding rows leaves the first cell selected; clearing the selection shows the grid with
      // nothing highlighted.
      m_dgvIdentityColDataGridView.ClearSelection();
    }

    /// <summary>
    /// Loads the grid from the row only when IdentityCol is true. The default-value control is then
    /// disabled, since a column edited here is either identity or has a default. A null row or a
    /// false flag leaves the grid untouched.
    /// </summary>
    private void RefereshIdentityColumnProperties(DataRow IdentityColRow)
    {
      try
      {
        if (IdentityColRow != null && (bool)IdentityColRow["IdentityCol"] == true)
        {
          FillIdentityColumnDataGridFromDataRow(IdentityColRow);
          m_tbcColDefault.Control.Enabled = false;
        }
      }
      catch (Exception ex)
      {
        // A DBNull IdentityCol makes the bool cast throw; that and any failure while filling are
        // logged and swallowed so a refresh never stops the designer.
        OracleSVCDbg.WriteLine(ex);
      }
    }

    private void IdentityColDataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
    {
      // Row 4 exists only once the grid is populated, so the count check guards the indexer
      // against an empty grid.
      if (m_dgvIdentityColDataGridView != null && m_dgvIdentityColDataGridView.Rows.Count > 1)
      {
        DataGridViewComboBoxCell tbCell = m_dgvIdentityColDataGridView[1, 4] as DataGridViewComboBoxCell;

        if (tbCell != null && e.ColumnIndex == 1 && e.RowIndex == 4)
        {
          // A typed StartWith value that is not one of the combo's items is handed to
          // SetStartWithComboBoxValue, with false as the second argument, before the combo cell
          // validates it against its item list.
          if (!tbCell.Items.Contains(e.FormattedValue))
          {
            this.SetStartWithComboBoxValue((String)e.FormattedValue, false);
          }
        }
      }
    }

    /// <summary>
    /// Returns true only for a non-null value that Convert.ToDecimal accepts under the current
    /// culture, e.g. "10" or 5. Null returns false silently. Text such as "abc", an empty string or
    /// DBNull throws, which is logged, reported in a warning box when prompting is allowed, and
    /// turned into false.
    /// </summary>
    private bool ValidateIdentityColumnProperty(Object PropertyVal, String PropertyName)
    {
      bool retVal = true;

      if (PropertyVal != null)
      {
        try
        {
          Convert.ToDecimal(PropertyVal);
        }
        catch(Exception ex)
        {
          OracleSVCDbg.WriteLine(ex);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
                                               String.Format("OracleUIVTableDesDocView.ValidateIdentityProperty for Table  designer: {0}", this.UILDocData.Caption),
                                               String.Format("Exception when validating " + PropertyName + " property for Table Identity Column."
                                               +"Invalid value {0} specified", PropertyVal),
                                               0,
                                               ex);
          if (OracleUILGlobal.UILContext.CanPrompt)
          {
            OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, String.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified) + "\n", PropertyVal),
                                                  0,
                                                  OracleVSGMsgBoxBtns.Ok,
                                                  OracleVSGMsgBoxBtn.Ok,
                                                  OracleVSGMsgBoxIcon.Warning);
          }
          retVal = false;
        }
      }
      else
      {
        retVal = false;
      }
      return retVal;
    }

    private void IdentityColDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
      // Column or row indexes of -1 mean a header cell, and a missing DetailRow means there is
      // nothing to write into, so those events are ignored.
      if (m_cColMaster != null && m_cColMaster.DetailRow != null && e.ColumnIndex >= 0 && e.RowIndex >= 0)
      {
        DataRow IdentityColPropertyRow = m_cColMaster.DetailRow;
        // The cell's Tag selects the DataRow field. A null Tag from a label cell matches no case
        // and reaches the default branch.
        String PropertyName = (String)((DataGridView)sender)[e.ColumnIndex, e.RowIndex].Tag;
        DataGridViewCell dgvCurrentCell = ((DataGridView)sender)[e.ColumnIndex, e.RowIndex];
        Decimal res;

        switch (PropertyName)
        {
          case "GenerationType":
            IdentityColPropertyRow["GenerationType"] = Oracle.Management.Omo.Utils.GetGenerationType((String)dgvCurrentCell.Value);
            break;
          case "MinimumValue":
            // Minimum, maximum and interval share one rule: a value that converts to decimal is
            // copied into the row; otherwise the cell is set back to the row's current value,
            // which raises this event again with that value.
            if (ValidateIdentityColumnProperty(dgvCurrentCell.Value, "MinimumValue"))
            {
              IdentityColPropertyRow["MinimumValue"] = dgvCurrentCell.Value; 
            }
            else
            {
              dgvCurrentCell.Value = IdentityColPropertyRow["MinimumValue"];
            }
            break;
          case "MaximumValue":
            if (ValidateIdentityColumnProperty(dgvCurrentCell.Value, "MaximumValue"))
            {
              IdentityColPropertyRow["MaximumValue"] = dgvCurrentCell.Value; 
            }
            else
            {
              dgvCurrentCell.Value = IdentityColPropertyRow["MaximumValue"];
            }
            break;
          case "Interval":
            if (ValidateIdentityColumnProperty(dgvCurrentCell.Value, "Interval"))
            {
              IdentityColPropertyRow["Interval"] = dgvCurrentCell.Value; 
            }
            else
            {
              dgvCurrentCell.Value = IdentityColPropertyRow["Interval"];
            }
            break;
          case "StartWith":
            // StartWith accepts either the LIMIT VALUE keyword in any letter case or text that
            // Decimal.TryParse accepts, e.g. "limit value" or "100". Convert.ToString turns a null
            // cell into an empty string, which fails both tests.
            if (String.Equals(Convert.ToString(dgvCurrentCell.Value).ToUpper(),LimitValue.ToUpper()))
            {
              IdentityColPropertyRow["StartWith"] = dgvCurrentCell.Value; 
            }
            else if (Decimal.TryParse(Convert.ToString(dgvCurrentCell.Value), out res))
            {
              IdentityColPropertyRow["StartWith"] = dgvCurrentCell.Value; 
            }
            else
            {
              // A rejected StartWith entry is replaced through SetStartWithComboBoxValue using the
              // row's stored StartWith and its Create flag, then the user is warned with the value
              // that was rejected.
              SetStartWithComboBoxValue((String)IdentityColPropertyRow["StartWith"], (bool)IdentityColPropertyRow["Create"]);

              if (OracleUILGlobal.UILContext.CanPrompt)
              {
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, 
                                                      String.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified) + "\n", dgvCurrentCell.Value),
                                                      0,
                                                      OracleVSGMsgBoxBtns.Ok,
                                                      OracleVSGMsgBoxBtn.Ok,
                                                      OracleVSGMsgBoxIcon.Warning);
              }
            }
            break;
          case "Recycle":
            // Recycle and OrderBy are stored as booleans that are true only when the cell text
            // equals the localized Yes caption; any other text stores false.
            IdentityColPropertyRow["Recycle"] = ((String)dgvCurrentCell.Value == OracleSVCRes.GetString(OracleRESStr.ButtonCaptionYes));
            break;
          case "OrderBy":
            IdentityColPropertyRow["OrderBy"] = ((String)dgvCurrentCell.Value == OracleSVCRes.GetString(OracleRESStr.ButtonCaptionYes));
            break;
          case "CacheValues":
            Boolean IsCached = (((String)dgvCurrentCell.Value) == OracleSVCRes.GetString(OracleRESStr.ButtonCaptionYes));
            IdentityColPropertyRow["CacheValues"] = IsCached;   

            // Turning caching on with a stored size of 0 sets the size to 20 in both the row and
            // cell 8 and unlocks that cell; a non-zero size such as 50 is kept. Turning caching
            // off forces the size to 0 and locks the cell, so the size is editable only while
            // caching is on.
            if (IsCached)
            {
              if ((Decimal)IdentityColPropertyRow["CacheSize"] == 0 )
              {
                IdentityColPropertyRow["CacheSize"] = 20;
                m_dgvIdentityColDataGridView[1,8].Value = 20;
                m_dgvIdentityColDataGridView[1,8].ReadOnly = false;
              }
            }
            else
            {
              IdentityColPropertyRow["CacheSize"] = 0;
              m_dgvIdentityColDataGridView[1,8].Value = 0;
              m_dgvIdentityColDataGridView[1,8].ReadOnly = true;
            }
            break;
          case "CacheSize":
            // CacheSize uses the same decimal check as the other numeric rows. Writes to cell 8
            // from the CacheValues branch come back through this case.
            if (ValidateIdentityColumnProperty(dgvCurrentCell.Value, "CacheSize"))
            {
              if (IdentityColPropertyRow["CacheSize"] != dgvCurrentCell.Value)
              {
                IdentityColPropertyRow["CacheSize"] = dgvCurrentCell.Value; 
              }
            }
            else
            {
              dgvCurrentCell.Value = IdentityColPropertyRow["CacheSize"];
            }
            break;

          default:
            break;            
        }        
      }
    }

    private void ColIdentity_CheckedChanged(object sender, EventArgs e)
    {
      DataRow currRow = m_cColMaster.DetailRow;
      // Marks the detail row as an identity column or not, using the checkbox's "True" or "False"
      // text.
      currRow["IdentityCol"] = this.m_cColIdentity.Checked.ToString();
      
      if (this.m_cColIdentity.Checked)
      {
        // Checking the box fills and shows the property grid and locks the default-value control.
        // Unchecking hides the grid and also empties the default text, since the two settings
        // exclude each other here.
        FillIdentityColumnDataGridFromDataRow(currRow);

        this.m_dgvIdentityColDataGridView.Visible = true;
        this.m_lIdentityColProperties.Visible = true;
        m_tbcColDefault.Control.Enabled = false;
      }
      else
      {
        this.m_dgvIdentityColDataGridView.Visible = false;
        this.m_lIdentityColProperties.Visible = false;
        m_tbcColDefault.Control.Enabled = true;
        m_tbcColDefault.Control.Text = String.Empty;
      }
    }

    private void IdentityColDataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
    {
      // BeginEdit(true) starts editing on a single click with the text selected, so combo and text
      // cells open without a double-click.
      m_dgvIdentityColDataGridView.BeginEdit(true);
    }

    private void IdentityColDataGridView_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
    {
      // Header cells report -1 indexes and are skipped. Data cells get their current text as a
      // tooltip, which lets values wider than their column be read.
      if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
      {
        DataGridViewCell dgvCurrentCell = (sender as DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex];
        
        var tmp = Convert.ToString(dgvCurrentCell.Value);
        if (tmp != null)
        {
          dgvCurrentCell.ToolTipText = tmp;
        }
      }
    }
    /// <summary>
    /// Only the ten numeric types listed below allow an identity column; every other type, for
    /// example VARCHAR2 or DATE, returns false.
    /// </summary>
    private bool IsColDataTypeSupportIdentityColumn(Omo.DataBaseType colType)
    {
      bool IsSupported = false;

      switch (colType)
      {
        case Omo.DataBaseType.FLOAT:
        case Omo.DataBaseType.INTEGER:
        case Omo.DataBaseType.INT:
        case Omo.DataBaseType.NUMBER:      
        case Omo.DataBaseType.NUMERIC:
        case Omo.DataBaseType.SMALLINT:
        case Omo.DataBaseType.BINARY_DOUBLE:
        case Omo.DataBaseType.BINARY_FLOAT:
        case Omo.DataBaseType.DECIMAL:
        case Omo.DataBaseType.DOUBLE_PRECISION:   
          IsSupported = true;
          break;
       
        default:
          IsSupported = false;
          break;
      }
      return IsSupported;
    }

    private void OnIdentityColRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      Omo.DataBaseType IsColIdentitySuppType = (Omo.DataBaseType)args.Row["DataType"];

      bool OrgIdentityColValue = false;
      // Rows added in the designer have no Original version, so their original identity flag
      // counts as false.
      if (args.Row.HasVersion(DataRowVersion.Original))
      {
        OrgIdentityColValue = (bool)args.Row["IdentityCol", DataRowVersion.Original];
      }
      
      // DisableIfEqual is called with IdentityCol and false when the connection's DBVersion as an
      // int is 110 or lower, when the column already exists and was not originally an identity
      // column, or when its data type is not numeric. For an existing NUMBER column that was
      // originally an identity column on a newer server, none of these hold and no call is made.
      if (((int)m_tdDocData.ConnCtx.UILConn.DBVersion <= 110) || 
        (((Boolean)args.Row["Create"] == false && OrgIdentityColValue == false) || !IsColDataTypeSupportIdentityColumn(IsColIdentitySuppType))) 
      {
        DisableIfEqual(sender, args, "IdentityCol", false);
      }
    }

    private void IdentityColDataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
    {
      DataGridView dgv = sender as DataGridView;
      if (dgv != null || dgv.CurrentCell != null)
      {
        int rowIndex = dgv.CurrentCell.RowIndex;
        int colIndex = dgv.CurrentCell.ColumnIndex;

        if (rowIndex > -1 && colIndex > -1)
        {
          DataGridViewComboBoxCell dgvIndexCat = this.m_dgvIdentityColDataGridView.CurrentCell as DataGridViewComboBoxCell;
          // In the StartWith combo the editing control is switched to DropDown style, so a number
          // can be typed as well as picked.
          if (dgvIndexCat != null && dgvIndexCat.ColumnIndex == 1 && dgvIndexCat.RowIndex == 4)
          {
            ComboBox cbox = e.Control as ComboBox;
            if (cbox != null)
            {
              cbox.DropDownStyle = ComboBoxStyle.DropDown;
            }
          }
          if (this.m_uivFrmChangeTracker != null)
          {
            DataRow CurrRow = m_cColMaster.DetailRow;
            // Added rows have no Original version, so original values are read only for Modified
            // or Unchanged rows.
            if (CurrRow.RowState == DataRowState.Modified || CurrRow.RowState == DataRowState.Unchanged)
            {
              String propName = dgv[colIndex, rowIndex].Tag as String;
              Object originalVal = CurrRow[propName, DataRowVersion.Original];

              
              // Original values are turned into the text the editing control shows before they are
              // handed to the change tracker: booleans become the localized Yes or No, and the
              // generation type becomes its display string. For example, an original Recycle of
              // true is given as the Yes caption.
              if (propName == "CacheValues" || propName == "OrderBy" || propName == "Recycle")
              {
                if ((Boolean)originalVal)
                {
                  originalVal = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionYes);
                }
                else
                {
                 originalVal = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionNo);
                }
              }
              else if (propName == "GenerationType")
              {
                originalVal = Omo.Utils.GetGenerationType((Omo.GenType)originalVal);
              }

              if (originalVal != null)
              {
                String origValStr = originalVal.ToString();
                // Registers the editing control with the change tracker under the row field name
                // and the original text.
                m_uivFrmChangeTracker.AddDetailControl(e.Control, CurrRow, propName, origValStr, true);
              }
            }
          }
        }
      }
    }

    private void XmlSchemaComboBox_DropdownItemSelected(object sender, DropdownItemSelectedEventArgs e)
    {
      ComboBox cbox = (ComboBox)sender;
      // The tooltip is shown only for a real item (index 0 or more) during a non-scroll
      // notification whose item rectangle lies within the combo's width, starts at least one item
      // height down, and begins above the last visible slot. For example, with ItemHeight 15 and
      // MaxDropDownItems 8, Y must be below 105. In every other case, including the -1 sent when
      // the list closes, the tooltip is hidden.
      if (e.SelectedItem >= 0 && (!e.Scrolled && e.Bounds.Right <= cbox.Width && e.Bounds.Bottom >= cbox.ItemHeight 
        && e.Bounds.Y < cbox.ItemHeight * (cbox.MaxDropDownItems - 1)))
      {
        m_XmlSchemaCbToolTip.Show(cbox.Items[e.SelectedItem].ToString(), cbox, e.Bounds.Right, e.Bounds.Bottom); 
      }
      else
      {
        m_XmlSchemaCbToolTip.Hide(cbox);         
      }
    }

    private void OnColCreateAsRefRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      // Applies only to columns that existed before editing. If CreateAsRef was originally true,
      // DisableIfEqual is called with CreateAsRef and true.
      if (args.Row.HasVersion(DataRowVersion.Original))
      {
        if ((Boolean)args.Row["CreateAsRef", DataRowVersion.Original])
        {
          DisableIfEqual(sender, args, "CreateAsRef", true);
        }
      }
    }

    private void OnIsScopeRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      // The scope table picker is enabled only while IsScoped is true.
      if ((Boolean)args.Row["IsScoped"])
      {
        m_cbcConScopeTabName.ComboBox.Enabled = true;

        if (m_cbcConScopeTabName.ItemValues != null)
        {
          // Each ItemValues entry is an object array of table name then owner. Empty name or owner
          // fields are filled from the first entry. A null or DBNull value is not equal to
          // String.Empty and stays as it is.
          String strCurrentScopeTableName = args.Row["ScopeTable"] as String;
          String strCurrentScopeTableOwner = args.Row["ScopeTableOwner"] as String;
          Object[] curr = (Object[])m_cbcConScopeTabName.ItemValues[0];

          if (strCurrentScopeTableName == String.Empty) args.Row["ScopeTable"] = (String)curr[0];
          if (strCurrentScopeTableOwner == String.Empty) args.Row["ScopeTableOwner"] = (String)curr[1];
        }
      }
      else
      {
        m_cbcConScopeTabName.ComboBox.Enabled = false;
      }
    }
  }

  class IdentityColDataGridview : DataGridView
  {
    ///-------------------------------------------------------------------------------------------------
    /// <summary>   Constructor. </summary>
    ///-------------------------------------------------------------------------------------------------
    public IdentityColDataGridview()
    {
      // Whenever the vertical scrollbar appears or disappears it is forced back to enabled.
      this.VerticalScrollBar.VisibleChanged += new EventHandler(VerticalScrollBar_VisibleChanged);
    }
    ///-------------------------------------------------------------------------------------------------
    /// <summary>   Vertical scroll bar visible changed. </summary>
    /// <param name="sender">   Source of the event. </param>
    /// <param name="e">        Event information. </param>
    ///-------------------------------------------------------------------------------------------------
    private void VerticalScrollBar_VisibleChanged(object sender, EventArgs e)
    {
      this.VerticalScrollBar.Enabled = true;
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      // Shift+Tab moves to the value cell of the previous row without starting an edit. On the
      // first row the key goes to base handling, so focus can leave the grid.
      if (keyData == (Keys.Shift | Keys.Tab))
      {
        int currRowInd = this.CurrentCell.RowIndex;
        if (currRowInd > 0)
        {
          this.CurrentCell = this.Rows[currRowInd - 1].Cells[1];
          return true;
        }        
      }
      else if (keyData == Keys.Tab)
      {
        int currRowInd = this.CurrentCell.RowIndex;
        // Tab on a selected row or on a label cell moves to that row's value cell, starts editing
        // and clears the row selection. Otherwise it moves down one row in the value column, e.g.
        // from [1,3] to [1,4]. From the last row base handling lets focus move on.
        if (this.CurrentRow.Selected || this.CurrentCell.ColumnIndex == 0)        
        {        
          this.CurrentCell = this.CurrentRow.Cells[1];
          this.BeginEdit(true);
          if (this.CurrentRow.Selected)
          {
            this.CurrentRow.Selected = false;
          }
          return true;
        }
        else if((currRowInd + 1) < this.RowCount)
        {
          this.CurrentCell = this.Rows[currRowInd + 1].Cells[1];
          return true;
        }        
      }
      return base.ProcessCmdKey(ref msg, keyData);
    }
  }

  internal class OracleUIVHComboBox : ComboBox
  {
    private DropdownWindow m_Dropdown;

    /// <summary>
    /// Measures every item's text with the control's font and sets the list's scrollable width to
    /// the widest one. An empty list sets a width of 0.
    /// </summary>
    public void SetHorizontalExtent()
    {
      int width = 0;

      foreach (Object o in this.Items)
      {
        Size size = System.Windows.Forms.TextRenderer.MeasureText(o.ToString(), this.Font);
        if (size.Width > width)
          width = size.Width;
      }

      SetHorizontalExtent(width);
    }

    public void SetHorizontalExtent(int width)
    {
      IntPtr nw = new IntPtr(width);

      // Reading Handle creates the window if it does not exist yet, so the message always has a
      // target.
      OracleEXTWin32.SendMessage(this.Handle, OracleEXTWin32.CBCustomMsg.CB_SETHORIZONTALEXTENT, nw, IntPtr.Zero);
    }

    public delegate void DropdownItemSelectedEventHandler(object sender, DropdownItemSelectedEventArgs e);

    public event DropdownItemSelectedEventHandler DropdownItemSelected;

    /// <summary>
    /// The rectangle is expected in screen coordinates and is converted to the combo's client
    /// coordinates before the event is raised. Nothing is raised when there are no subscribers.
    /// </summary>
    public void OnSelect(int item, Rectangle pos, bool scroll)
    {
      if (DropdownItemSelected != null)
      {
        pos = this.RectangleToClient(pos);

        DropdownItemSelected(this, new DropdownItemSelectedEventArgs(item, pos, scroll));
      }
    }

    protected override CreateParams CreateParams
    {
      get {
        CreateParams cp = base.CreateParams;

        // The list has a horizontal scrollbar only with this style, which the extent set by
        // SetHorizontalExtent needs in order to take effect.
        cp.Style |= 0x00100000; // WS_HSCROLL

        return cp;
      }
    }

    protected override void OnDropDown(EventArgs e)
    {
      base.OnDropDown(e);

      OracleEXTWin32.COMBOBOXINFO cbi = new OracleEXTWin32.COMBOBOXINFO();
      // Win32 requires cbSize to be set before CB_GETCOMBOBOXINFO fills the structure.
      cbi.cbSize = Marshal.SizeOf(cbi);

      OracleEXTWin32.SendMessageCb(this.Handle, OracleEXTWin32.CBCustomMsg.CB_GETCOMBOBOXINFO, IntPtr.Zero, out cbi);

      // For as long as the list is open, a DropdownWindow created for this combo is attached to
      // the list box's window handle taken from hwndList.
      m_Dropdown = new DropdownWindow(this);
      m_Dropdown.AssignHandle(cbi.hwndList);
    }

    protected override void OnDropDownClosed(EventArgs e)
    {
      // The handle is released before base processing, and a final notification with index -1 and
      // an empty rectangle tells listeners that nothing is selected, which hides any item tooltip.
      m_Dropdown.ReleaseHandle();
      m_Dropdown = null;

      base.OnDropDownClosed(e);

      this.OnSelect(-1, Rectangle.Empty, true);
    }
  }

  /// <summary>
  /// Carries the item index (-1 for none), its rectangle in combo client coordinates, and a scroll
  /// flag. The values are fixed when the object is constructed.
  /// </summary>
  internal class DropdownItemSelectedEventArgs : EventArgs
  {
    private int m_Item;
    private Rectangle m_Pos;
    private bool m_Scroll;

    public int SelectedItem
    {
      get { return m_Item; }
    }

    public Rectangle Bounds
    {
      get { return m_Pos; }
    }

    public DropdownItemSelectedEventArgs(int item, Rectangle pos, bool scroll)
    {
      m_Item = item;
      m_Pos = pos;
      m_Scroll = scroll;
    }

    public bool Scrolled
    {
      get { return m_Scroll; }
    }
  }
}
