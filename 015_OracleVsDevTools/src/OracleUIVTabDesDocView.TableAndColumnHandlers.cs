namespace Oracle.VsDevTools
{
  using System;
  using System.Collections;
  using System.Data;
  using System.Globalization;
  using System.Text;
  using System.Windows.Forms;
  using Microsoft.VisualStudio;
  using Microsoft.VisualStudio.Data.Services;
  using Microsoft.VisualStudio.Shell;
  using Oracle.Management.Omo;

  using RES = Oracle.VsDevTools.OracleRESStr;

  /// <summary>
  /// Table designer document view class.
  /// </summary>
  public partial class OracleUIVTabDesDocView : OracleUIVDesDocViewBase
  {
    //
    // UI helpers

    #region UI Helpers

    // refresh data view for details
    private void RefreshConColsDataView(bool refreshView, bool refreshDetails)
    {
      DataRow cu = m_cConMaster.DetailRow;
      // When no constraint is selected, -1 is used as the id, so the filter is "ConstraintId = -1"
      // and is meant to match no rows.
      int constraintId = cu == null ? -1 : (int)cu["Id"];
      String rowFilter = String.Format(CultureInfo.CurrentCulture, "{0} = {1}", 
        "ConstraintId", constraintId);

      // Work is done only when the filter text actually changes, and such a change always forces a
      // view refresh.
      if (rowFilter != m_dvConCols.RowFilter)
      {
        refreshView = true;

        // Notifications are suppressed on both detail controllers while the filter and positions
        // change. EndNoNotify sits in finally so a throw cannot leave them muted.
        m_cConFkeyAssoc.BeginNoNotify();
        m_cConPkeyUniqCols.BeginNoNotify();

        try
        {
          // Remember the old positions so the user keeps the same row index after the filter
          // changes. If the new list is shorter, the position falls back to row 0, for example an
          // old position of 3 with a new Count of 2 gives 0.
          int oldpos = m_cConFkeyAssoc.CurrencyManager.Position;
          int oldpos2 = m_cConPkeyUniqCols.CurrencyManager.Position;

          // move position to -1 because PopulateItems is
          // triggered by the position change
          m_cConFkeyAssoc.CurrencyManager.Position = -1;
          // Both controllers share m_dvConCols, so each one is parked separately before the shared
          // filter changes.
          m_cConPkeyUniqCols.CurrencyManager.Position = -1;
          
          // change filter
          m_dvConCols.RowFilter = rowFilter;

          // now try to tels disire index, if new position is out of range, count -1
          if(m_dvConCols.Count>0)
          {
            if (oldpos < m_dvConCols.Count)
              m_cConFkeyAssoc.CurrencyManager.Position = oldpos;
            else
              m_cConFkeyAssoc.CurrencyManager.Position = 0;

            if (oldpos2 < m_dvConCols.Count)
              m_cConPkeyUniqCols.CurrencyManager.Position = oldpos2;
            else
              m_cConPkeyUniqCols.CurrencyManager.Position = 0; 
          }
        }
        finally
        {
          m_cConFkeyAssoc.EndNoNotify();
          m_cConPkeyUniqCols.EndNoNotify();
        }
      }

      // refresh view and details if necessary
      if (refreshView)
      {
        m_cConFkeyAssoc.RefreshView(true);
        m_cConPkeyUniqCols.RefreshView(true);
        // A view refresh always implies a details refresh.
        refreshDetails = true;
      }

      if (refreshDetails)
      {
        m_cConFkeyAssoc.RefreshDetails();
        m_cConPkeyUniqCols.RefreshDetails();
      }

    }

    // refresh data view for details
    private void RefreshIdxKeyDataView(bool refreshView, bool refreshDetails)
    {
      DataRow cu = m_cIdxMaster.DetailRow;
      // When no index is selected, -1 is used as the id, so the filter is "IndexId = -1" and is
      // meant to match no rows.
      int indexId = cu == null ? -1 : (int)cu["Id"];
      String rowFilter = String.Format(CultureInfo.CurrentCulture, "{0} = {1}", "IndexId", indexId);

      if (rowFilter != m_dvIdxKeys.RowFilter)
      {
        refreshView = true;

        // Same reposition logic as RefreshConColsDataView, for the single index-key controller,
        // without BeginNoNotify.
        int oldpos = m_cIdxKeys.CurrencyManager.Position;

        // move position to -1 because PopulateItems is
        // triggered by the position change
        m_cIdxKeys.CurrencyManager.Position = -1;
        // change filter
        m_dvIdxKeys.RowFilter = rowFilter;
        // now try to tels disire index, if new position is out of range, count -1
        if(m_dvIdxKeys.Count>0)
        {
          if (oldpos < m_dvIdxKeys.Count)
            m_cIdxKeys.CurrencyManager.Position = oldpos;
          else
            m_cIdxKeys.CurrencyManager.Position = 0;
        }
      }

      // refresh view and details if necessary
      if (refreshView)
      {
        m_cIdxKeys.RefreshView(true);
        refreshDetails = true;
      }

      if (refreshDetails)
      {
        m_cIdxKeys.RefreshDetails();
      }
    }
    #endregion

    // handle panel host contoller refresh event for tab
    private void OnTabMainRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      args.Enabled = true;

      TabControl tc = m_tcMain;
      // Build the wanted page order for the table type. An unknown type or a null row leaves the
      // list empty, which hides the tab control.
      ArrayList al = new ArrayList();

      DataRow dr = args.Row;
      if (dr != null)
      {
        OracleUILTabDesDocData.OracleUILTableType type = (OracleUILTabDesDocData.OracleUILTableType)dr["Type"];

        switch (type)
        {
          case (OracleUILTabDesDocData.OracleUILTableType.Relational): // relational table

            al.Add(m_tpCols);
            al.Add(m_tpCons);
            al.Add(m_tpIdxs);
            break;

          case (OracleUILTabDesDocData.OracleUILTableType.XML): // XML table

            al.Add(m_tpXml);
            break;

          case (OracleUILTabDesDocData.OracleUILTableType.Object): // Object table

            al.Add(m_tpObj);
            al.Add(m_tpCons);
            al.Add(m_tpIdxs);
            break;
        }
      }

      bool refresh = false;
      int i = 0;
      int ntp = al.Count;

      // check if tab pages match
      if (ntp != tc.TabCount)
      {
        refresh = true;
      }
      else
      {
        foreach (TabPage tp in tc.TabPages)
        {
          if (tp != al[i])
          {
            refresh = true;
            break;
          }
          i++;
        }
      }

      // refresh tab pages
      if (refresh)
      {
        // NoNotify stays raised while the pages are rebuilt, so OnTabMainSelectedTabChanged skips
        // RefreshAll for the selection changes caused by Clear and Add.
        m_cTabMain.BeginNoNotify();

        try
        {
          tc.TabPages.Clear();
          foreach (TabPage x in al)
          {
            tc.TabPages.Add(x);
          }

          tc.Visible = (al.Count > 0);
          if (tc.Visible)
            SelectTabPage();
        }
        finally
        {
          m_cTabMain.EndNoNotify();
        }
      }
    }

    // handle selected tab page changed event
    private void OnTabMainSelectedTabChanged(object sender, EventArgs e)
    {
      try
      {
        // Ignore selection changes made while the tab pages are being rebuilt.
        if (m_cTabMain.NoNotify > 0)
          return;

        RefreshAll();
      }
      catch (System.Exception x)
      {
        OracleSVCDbg.WriteLine(x);
      }
    }

    // handle column panel refreshing event
    private void OnColPanelRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      args.Enabled = true;

      DataRow dr = args.Row;
      if (dr == null)
        return;

      OracleUIVDynamicPanel dp = null;

      DataBaseType omoType = (DataBaseType)args.Row["DataType"];
      omoType = (DataBaseType)dr["DataType"];

      // Types not listed here, for example DATE, leave dp null, so no type detail panel is shown.
      switch (omoType)
      {
        case DataBaseType.CHAR:
        case DataBaseType.VARCHAR2:
          dp = m_dpColTypeSizeSem;
          break;

        case DataBaseType.NUMBER:
        case DataBaseType.NUMERIC:
        case DataBaseType.DECIMAL:
          dp = m_dpColTypePrecScale;
          break;

        case DataBaseType.INTERVAL_DAY_TO_SECOND:
          dp = m_dpColTypeDaySec;
          break;

        case DataBaseType.INTERVAL_YEAR_TO_MONTH:
          dp = m_dpColTypeYear;
          break;

        case DataBaseType.NCHAR:
        case DataBaseType.NVARCHAR2:
        case DataBaseType.RAW:
        case DataBaseType.UROWID:
        case DataBaseType.NATIONAL_CHARACTER:
        case DataBaseType.NATIONAL_CHAR:
        case DataBaseType.NATIONAL_CHARACTER_VARYING:
        case DataBaseType.NATIONAL_CHAR_VARYING:
        case DataBaseType.NCHAR_VARYING:
          dp = m_dpColTypeSize;
          break;

        case DataBaseType.TIMESTAMP:
        case DataBaseType.TIMESTAMP_WITH_TIME_ZONE:
        case DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE:
          dp = m_dpColTypeSec;
          break;

        case DataBaseType.XMLTYPE:
          dp = m_dpColTypXml;
          break;

        case DataBaseType.CHARACTER:
        case DataBaseType.CHARACTER_VARYING:
        case DataBaseType.CHAR_VARYING:
          dp = m_dpColTypeSizeSem;
          break;

        case DataBaseType.FLOAT:
          dp = m_dpColTypePrec;
          break;

        case DataBaseType.USERDEFINEDTYPE:
          // A user-defined type that resolves to an object type gets the REF panel; any other
          // user-defined type, for example a collection, gets no extra details.
          String typeName = args.Row["UserDefinedType"] as String;
          String schema = args.Row["UserDefinedTypeOwner"] as String;

          // test if row type is object
          if (m_tdDocData.ConnCtx.GetObjectType(typeName, schema) != null)
            dp = m_dpColTypeIsRef;
          else
            dp = m_dpColTypeNone;

          break;
      }

      m_dpcColType.ActivePanel = dp;

      // Identity columns are handled only for versions newer than DatabaseNkVer110; for those
      // versions and older, the method stops here.
      if (m_tdDocData.ConnCtx.UILConn.DBVersion <= DatabaseVersion.Ora11g)
      {
        return;
      }

      bool flag = false;
      if (args.Row.HasVersion(DataRowVersion.Original) == true)
      {
        // An existing column keeps identity editing enabled only if it was an identity column when
        // loaded. The Original version exists only for rows that came from the database.
        flag = (bool)args.Row["IdentityCol", DataRowVersion.Original];
      }

      bool flag2 = IsColDataTypeSupportIdentityColumn(omoType);
      bool flag3 = (bool)args.Row["Create"];

      // Enabled when the data type supports identity and either the column is new, or it already
      // existed as an identity column.
      if ((flag2 && (flag3 != false)) || (!flag3 && flag != false && flag2 != false))
      {
        m_pColIdentity.Visible = true;
        m_cColIdentity.Enabled = true;
      }
      else
      {
        m_pColIdentity.Visible = true;
        m_cColIdentity.Checked = false;
        m_cColIdentity.Enabled = false;
        m_dgvIdentityColDataGridView.Visible = false;
        m_lIdentityColProperties.Visible = false;
      }
    }

    private void OnXmlTablePanelRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      args.Enabled = true;

      DataRow dr = args.Row;

      bool xmlUseSchema = (bool)dr["XmlUseSchema"];
      Management.Omo.SpecialTypeStoreAs omoOptions = (Management.Omo.SpecialTypeStoreAs)dr["StoreAs"];

      // Schema-based binary XML shows both the schema panel and the binary sub-panel. Binary
      // without a schema shows the non-schema panel, and schema-based non-binary XML shows only
      // the schema panel.
      if (xmlUseSchema == true && omoOptions == Management.Omo.SpecialTypeStoreAs.Binary)
      {
        m_dpXmlTabContnr.ActivePanel = m_dpXmlTabUseSchema;
        m_dpXmlTabUseSchBinContnr.ActivePanel = m_dpXmlTabUseSchBinPanel;
      }
      else if (omoOptions == Management.Omo.SpecialTypeStoreAs.Binary)
      {
        m_dpXmlTabContnr.ActivePanel = m_dpXmlTabNonSchema;
        m_dpXmlTabUseSchBinContnr.ActivePanel = null;
      }
      else if (xmlUseSchema == true)
      {
        m_dpXmlTabContnr.ActivePanel = m_dpXmlTabUseSchema;
        m_dpXmlTabUseSchBinContnr.ActivePanel = null;
      }
      else
      {
        m_dpXmlTabContnr.ActivePanel = null;
        m_dpXmlTabUseSchBinContnr.ActivePanel = null;
      }
    }

    private void OnColXmlTablePanelRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      args.Enabled = true;

      bool xmlUseSchema = (bool)args.Row["XmlUseSchema"];
      Management.Omo.SpecialTypeStoreAs omoOptions = (Management.Omo.SpecialTypeStoreAs)args.Row["StoreAs"];

      if (xmlUseSchema == true && omoOptions == Management.Omo.SpecialTypeStoreAs.Binary)
      {
        m_dpColXmlTabContnr.ActivePanel = m_dpColXmlTabUseSchema;
        m_dpColXmlTabUseSchBinContnr.ActivePanel = m_dpColXmlTabUseSchBinPanel;
      }
      else if (omoOptions == Management.Omo.SpecialTypeStoreAs.Binary)
      {
        m_dpColXmlTabContnr.ActivePanel = m_dpColXmlTabNonSchema;
        m_dpColXmlTabUseSchBinContnr.ActivePanel = null;
      }
      else if (xmlUseSchema == true)
      {
        m_dpColXmlTabContnr.ActivePanel = m_dpColXmlTabUseSchema;
        m_dpColXmlTabUseSchBinContnr.ActivePanel = null;
      }
      else
      {
        m_dpColXmlTabContnr.ActivePanel = null;
        m_dpColXmlTabUseSchBinContnr.ActivePanel = null;
      }
    }

    // handle panel host contoller refresh event for constraint
    private void OnConPanelRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      args.Enabled = true;

      OracleUIVDynamicPanel dp = null;
      DataRow dr = args.Row;
      if (dr != null)
      {
        OracleUILTabDesDocData.OracleUILConstraintType type =
          (OracleUILTabDesDocData.OracleUILConstraintType)dr["Type"];

        switch (type)
        {
          case OracleUILTabDesDocData.OracleUILConstraintType.PrimaryKey:
          case OracleUILTabDesDocData.OracleUILConstraintType.Unique:
            dp = m_dpConTypePkeyUniq;
            break;
          case OracleUILTabDesDocData.OracleUILConstraintType.ForeignKey:
            dp = m_dpConTypeFkey;
            break;
          case OracleUILTabDesDocData.OracleUILConstraintType.Check:
            dp = m_dpConTypeCheck;
            break;
          case OracleUILTabDesDocData.OracleUILConstraintType.Ref:
            dp = m_dpConTypeRef;
            break;
        }

        // REF constraints have no name, deferrable or execution options, so those controls are
        // hidden or disabled. The scope table can be edited only when the constraint is scoped.
        if (type == OracleUILTabDesDocData.OracleUILConstraintType.Ref)
        {
          m_pConDefEnb.Visible = false;
          m_pConExec.Visible = false;
          m_tbcConName.Control.Enabled = false;

          if (m_rbcConRefIsScoped.RadioButton.Checked)
          {
            m_cbcConScopeTabName.ComboBox.Enabled = true;
          }
          else
          {
            m_cbcConScopeTabName.ComboBox.Enabled = false;
          }
        }
        else
        {
          m_pConExec.Visible = true;
          m_pConDefEnb.Visible = true;
          m_tbcConName.Control.Enabled = true;
        }

        // The OID primary-key option shows only for primary keys of object tables. It can be
        // changed only on a new table and only for a constraint being created there.
        if (m_tdDocData.IsNew)
        {
          if (m_tdDocData.TableTypeOfData.Equals(OracleUILTabDesDocData.OracleUILTableType.Object))
          {
            m_cConOIDPKBased.Visible = ((OracleUILTabDesDocData.OracleUILConstraintType)type).Equals(OracleUILTabDesDocData.OracleUILConstraintType.PrimaryKey) && (bool)args.Row["Create"];
          }
          else
          {
            m_cConOIDPKBased.Visible = false;
          }
        }
        else
        {
          if (m_tdDocData.TableTypeOfData.Equals(OracleUILTabDesDocData.OracleUILTableType.Object))
          {
            m_cConOIDPKBased.Visible = ((OracleUILTabDesDocData.OracleUILConstraintType)type).Equals(OracleUILTabDesDocData.OracleUILConstraintType.PrimaryKey);
          }

          m_cConOIDPKBased.Enabled = false;
        }
      }

      // avoid unnecessary flicker
      if (m_dpcConType.ActivePanel != dp)
      {
        m_dpcConType.ActivePanel = dp;
      }
    }

    // handle constraint column refreshing event
    private void OnConPkeyUniqColsRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      OnConColsRefreshing(sender, args);
    }

    // handle constraint column refreshing event
    private void OnConFkeyAssocRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      OnConColsRefreshing(sender, args);
      // The foreign key association grid is disabled when the selected constraint has no column
      // rows.
      if (m_dvConCols.Count == 0)
        args.Enabled = false;
    }

    // handle constraint column refreshing event
    private void OnConColsRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      // disable if the current row is not a new row
      DisableIfEqual(sender, args, "Create", false);

      RefreshConColsDataView(false, false);
    }

    ////////////////////////////TAB

    // handle identifier populating event for combobox
    private void OnTabSchNamePopulating(object sender, OracleUIVConComboBoxPopulatingEventArgs args)
    {
      OracleUIVConComboBox ku = args.OracleUIVConComboBox;

      // clear existing items
      ku.ClearItems();
      ku.AutoCompleteImpl.Items.Clear();

      // update contents
      Cursor currentCursor = Cursor.Current;
      string[] names;
      try
      {
        m_tdDocData.ConnCtx.UILConn.Open();
        Cursor.Current = Cursors.WaitCursor;

        OracleSVCDbg.WriteLine("Populating schemas");

        names = m_tdDocData.ConnCtx.GetSchemasForDisplay();
      }
      catch (System.Exception x)
      {
        OracleSVCDbg.Assert(false, "Exception while populating schemas.");
        OracleSVCDbg.WriteLine(x);
        // On failure the combo is left empty; the cursor is still restored by finally.
        return;
      }
      finally
      {
        Cursor.Current = currentCursor;
      }

      foreach (string x in names)
      {
        String def = OracleUIVHelper.FormatIdentifier(x);
        ku.AddSortedItem(x, def, new object[] { x });
      }
    }

    // handle length semantic refreshing event
    private void OnLengthSemanticRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      UpdateDatabaseVersion();

      if (m_databaseVersion > DatabaseVersion.Ora8i)
      {
        args.Enabled = true;
      }
      else
      {
        args.Enabled = false;
      }
    }

    // handle XML schema owner populating event
    private void OnXmlSchemaOwnerPopulating(object sender, OracleUIVConComboBoxPopulatingEventArgs args)
    {
      if ((OracleUILTabDesDocData.OracleUILTableType)args.Row["Type"] == OracleUILTabDesDocData.OracleUILTableType.XML &&
      (bool)args.Row["XmlUseSchema"])
      {
        // populate items: this is the same for partition table name
        OnTabSchNamePopulating(sender, args);
      }
    }

    // handle XML schema owner refreshing event
    private void OnXmlSchemaOwnerRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      // disable if the current row is not a new row
      DisableIfEqual(sender, args, "Create", false);

      OracleUIVConComboBoxRefreshEventArgs xu = (OracleUIVConComboBoxRefreshEventArgs)args;
      // Only fill a default when nothing is selected yet.
      if (xu.SelectedIndex != -1)
        return;

      // the name attribute can return a qualifier
      string name = (string)args.Value[0];

      // the value can only be an unqualified identifier
      if (!String.IsNullOrEmpty(name))
      {
        String text = OracleUIVHelper.FormatIdentifier(name);
        int index = xu.OracleUIVConComboBox.AddSortedItem(name, text, new object[] { name });
        xu.SelectedIndex = index;
      }
      // if the string property returns null then it indicates a local owner name
      else if (xu.ComboBox.Items.Count > 0 && (bool)xu.Row["Create"])
      {
        name = xu.ComboBox.Items[0] as string;
        args.Row["XmlSchemaOwner"] = name;
        xu.SelectedIndex = 0;
      }
    }

    // handle identifier refreshing event for combobox
    private void OnTabSchNameRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      OracleUIVConComboBoxRefreshEventArgs xu = (OracleUIVConComboBoxRefreshEventArgs)args;

      // disable if the current row is not a new row
      DisableIfEqual(sender, args, "Create", false);

      // return if a selection is already made
      if (xu.SelectedIndex >= 0)
        return;

      // the name attribute can return a qualifier
      string name = (string)args.Value[0];

      // the value can only be an unqualified identifier
      String def = OracleUIVHelper.FormatIdentifier(name);
      // The current schema may not be in the list yet, so it is added, and the returned index is
      // selected.
      int index = xu.OracleUIVConComboBox.AddSortedItem(name, def, new object[] { name });
      xu.SelectedIndex = index;
    }

    // handle name refreshing event for name textbox
    private void OnTabNameRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      OnIdentifierRefreshing(sender, args);
    }

    // handle schema name committing event
    private void OnTabSchNameCommitting(object sender, OracleUIVConCommitEventArgs args)
    {
      OracleUIVConComboBoxCommitEventArgs xu = (OracleUIVConComboBoxCommitEventArgs)args;
      // The selected item carries the schema name in slot 0, as added by OnTabSchNamePopulating.
      object[] items = (object[])xu.OracleUIVConComboBox.ItemValues[xu.SelectedIndex];

      // check if new object name conflicts with any open designer
      string docType = "";
      string tabName = (string)m_tdDocData.DataSet.Tables["General"].Rows[0]["Name"];
      String docId = OracleUILDocDataBase.GetDocId(tabName, (String)items[0], "Table", m_tdDocData.ConnCtx.UILConn.Id);
      if (OracleUILHelper.IsDesignerOpen(docId, out docType, m_tdDocData) == true)
      {
        ShowErrorDialog(docType);
        args.CommitOk = false;
      }
    }

    // handle name committing event for name text box
    private void OnTabNameCommitting(object sender, OracleUIVConCommitEventArgs args)
    {
      // remember the new value before it's committed
      object newValue = args.Value[0];

      OnIdentifierCommitting(sender, args, RES.MsgErrorInvalidTableName);

      // check if new tab name conflicts with any open designer
      string docType = "";
      string tabSchName = (string)m_tdDocData.DataSet.Tables["General"].Rows[0]["Schema"];
      // The designer id is built from the new table name and the current schema. A match with
      // another open designer blocks the commit, so two designers never edit the same table.
      String docId = OracleUILDocDataBase.GetDocId(args.Value[0] as String, tabSchName, "Table", m_tdDocData.ConnCtx.UILConn.Id);
      if (OracleUILHelper.IsDesignerOpen(docId, out docType, m_tdDocData) == true)
      {
        ShowErrorDialog(docType);
        args.CommitOk = false;
        args.Value[0] = newValue;
      }
    }

    // handle table type refreshing event
    private void OnTabTypeRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      OracleUIVConTextBoxRefreshEventArgs xu = (OracleUIVConTextBoxRefreshEventArgs)args;

      OracleUILTabDesDocData.OracleUILTableType type = (OracleUILTabDesDocData.OracleUILTableType)args.Value[0];

      switch (type)
      {
        case OracleUILTabDesDocData.OracleUILTableType.Relational:
          xu.Text = OracleSVCRes.GetString(RES.CaptionRelational);
          break;
        case OracleUILTabDesDocData.OracleUILTableType.XML:
          xu.Text = XML;
          break;
        case OracleUILTabDesDocData.OracleUILTableType.Object:
          xu.Text = OracleSVCRes.GetString(RES.CaptionObject);
          break;
        default:
          xu.Text = OracleSVCRes.GetString(RES.CaptionUnsupported);
          break;
      }
    }

    ////////////////////////////COLUMN

    // handle column type custom format event for column type which has size, number column has a different format
    private void OnColTypeFormatDisplay(object sender, OracleUIVDataGridColumnStyleConvertEventArgs args)
    {
      try
      {
        // RowNum indexes m_dvCols, so the grid must be bound to that view. Any failure shows a
        // "not available" caption instead of throwing in the paint path.
        DataRowView dr = m_dvCols[args.RowNum];

        DataBaseType omoType = (DataBaseType)dr["DataType"];
        String omoSubType = (String)dr["UserDefinedType"];
        String omoSubOwner = (String)dr["UserDefinedTypeOwner"];

        // get the display name for data type
        String typeName = GetDisplayNameForType(omoType, omoSubType, omoSubOwner);

        // get the display name for the associated size properties
        String typeSize = GetDisplaySizeForType(dr, omoType);

        // assemble final value
        args.Value = typeName + typeSize;
      }
      catch (Exception x)
      {
        OracleSVCDbg.WriteLine(x);

        args.Value = OracleSVCRes.GetString(RES.CaptionNotAvailable);
      }
    }

    // handle name refreshing event for text box
    private void OnColNameRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      OnIdentifierRefreshing(sender, args);
    }

    // handle name committing event for text box
    private void OnColNameCommitting(object sender, OracleUIVConCommitEventArgs args)
    {
      OnIdentifierCommitting(sender, args, OracleSVCRes.GetString(RES.MsgInvalidColumnName));
    }

    // get DB supported types
    private ArrayList GetDbSupportedTypes()
    {
      // Copy the static list so removals below never touch g_suppTypes.
      ArrayList ret = new ArrayList(g_suppTypes);

      // copy from DB
      ArrayList dbnames = null;
      Cursor currentCursor = Cursor.Current;
      try
      {
        m_tdDocData.ConnCtx.UILConn.Open();
        Cursor.Current = Cursors.WaitCursor;

        OracleSVCDbg.WriteLine("Populating column types");

        OracleUILConnCtx context = m_tdDocData.ConnCtx;
        dbnames = context.GetColumnDbTypes();
      }
      catch (System.Exception x)
      {
        OracleSVCDbg.WriteLine("Exception while refreshing type cache.");
        OracleSVCDbg.WriteLine(x);
        // On failure the full designer list in g_suppTypes is returned unfiltered, so the combo
        // still fills without any DB check.
        return ret;
      }
      finally
      {
        Cursor.Current = currentCursor;
      }

      // Sort before the first BinarySearch; on an unsorted list BinarySearch gives undefined
      // results.
      dbnames.Sort();

      // add those sized only if the underline
      // type is found: these types are
      // displayed with a max length
      if (dbnames.BinarySearch("NUMBER") >= 0)
      {
        dbnames.Add(GetOmoNameForType(DataBaseType.DECIMAL));
        dbnames.Add(GetOmoNameForType(DataBaseType.REAL));
        dbnames.Add(GetOmoNameForType(DataBaseType.FLOAT));
        dbnames.Add(GetOmoNameForType(DataBaseType.INT));
        dbnames.Add(GetOmoNameForType(DataBaseType.INTEGER));
        dbnames.Add(GetOmoNameForType(DataBaseType.NUMERIC));
        dbnames.Add(GetOmoNameForType(DataBaseType.DOUBLE_PRECISION));
        dbnames.Add(GetOmoNameForType(DataBaseType.SMALLINT));
      }
      if (dbnames.BinarySearch("VARCHAR2") >= 0)
      {
        dbnames.Add(GetOmoNameForType(DataBaseType.CHAR_VARYING));
        dbnames.Add(GetOmoNameForType(DataBaseType.CHARACTER_VARYING));                
      }
      if (dbnames.BinarySearch("CHAR") >= 0)
        dbnames.Add(GetOmoNameForType(DataBaseType.CHARACTER));

      if (dbnames.BinarySearch("NVARCHAR2") >= 0)
      {
        dbnames.Add(GetOmoNameForType(DataBaseType.NATIONAL_CHAR_VARYING));
        dbnames.Add(GetOmoNameForType(DataBaseType.NATIONAL_CHARACTER_VARYING));
        dbnames.Add(GetOmoNameForType(DataBaseType.NCHAR_VARYING));
      }
      if (dbnames.BinarySearch("NCHAR") >= 0)
      {
        dbnames.Add(GetOmoNameForType(DataBaseType.NATIONAL_CHAR));
        dbnames.Add(GetOmoNameForType(DataBaseType.NATIONAL_CHARACTER));                
      }
      
      // Re-sort because Add appends the alias names at the end, out of order.
      dbnames.Sort();

      // loop through each designer supported type and
      // remove those not supported by database
      for (int i = 0; i < ret.Count; )
      {
        // Advance i only when an entry is kept, because RemoveAt shifts the next entry into slot
        // i. Both sanity-check branches continue without advancing or removing, so they must stay
        // unreachable for every type in g_suppTypes.
        DataBaseType omoType = (DataBaseType)ret[i];

        // sanity check: type name must exist for designer supported type
        String omoName = GetOmoNameForType(omoType);

        if (omoName == null)
        {
          OracleSVCDbg.WriteLine("Designer supported type {0} does not have an OMO name.", (DataBaseType)omoType);
          continue;
        }

        // sanity check: type display name must exist for designer supported type
        String displayName = GetDisplayNameForSimpleType(omoType);

        if (displayName == null)
        {
          OracleSVCDbg.WriteLine("Designer supported type {0} does not have an display name.", (DataBaseType)omoType);
          continue;
        }

        // BinarySearch is only valid because dbnames was re-sorted after the alias names were
        // appended. A negative result means the name is absent, for example ~2 when it would sort
        // at index 2.
        int j = dbnames.BinarySearch(omoName);

        // if this type is not supported by DB, remove it
        if (j < 0)
        {
          OracleSVCDbg.WriteLine("Type not supported by DB: {0}", (DataBaseType)omoType);

          ret.RemoveAt(i);
        }
        else
        {
          // Each matched DB name is removed so that whatever remains afterwards is exactly the set
          // of DB types the designer does not support. A duplicate designer type would then be
          // dropped on its second lookup.
          dbnames.RemoveAt(j);
          ++i;
        }
      }

      // sanity check: types supported by DB but not supported the designer
      foreach (String s in dbnames)
      {
        OracleSVCDbg.WriteLine("Type supported by DB but not the designer: {0}", s);
      }

      return ret;
    }

    // handle column type populating
    private void OnColTypePopulating(object sender, OracleUIVConComboBoxPopulatingEventArgs args)
    {
      Cursor currentCursor = Cursor.Current;
      Cursor.Current = Cursors.WaitCursor;

      OracleUIVConComboBox kc = args.OracleUIVConComboBox;
      kc.ClearItems();
      kc.AutoCompleteImpl.Items.Clear();

      // populate items
      ArrayList omoTypes = GetDbSupportedTypes();

      UpdateDatabaseVersion();
      foreach (DataBaseType omoType in omoTypes)
      {
        String displayName = GetDisplayNameForSimpleType(omoType);

        OracleSVCDbg.Assert(displayName != null, "Supported type {0} has display name of null.", omoType);

        args.OracleUIVConComboBox.AutoCompleteImpl.Items.Add(new OracleUIVAutoCompleteItem(displayName, true, true));

        // On version DatabaseNkVer90, XmlType is listed as a user-defined type, so its sort key
        // starts with "2_" and it sorts with the UDTs.
        if (omoType == DataBaseType.XMLTYPE
            && m_databaseVersion == DatabaseVersion.Ora9iR1)
        {
          // for database 9.0.1, XmlType is UDT
          String subtype = GetDisplayNameForType(omoType, String.Empty, String.Empty);
          args.OracleUIVConComboBox.AddSortedItem("2_" + subtype, subtype,
              new object[] { DataBaseType.XMLTYPE, String.Empty, String.Empty });
        }
        else
        {
          // The "0_" prefix puts built-in types before user-defined types, which use "1_" for the
          // default schema and "2_" for other schemas. For example, "0_NUMBER" sorts before
          // "1_HR.ADDR".
          args.OracleUIVConComboBox.AddSortedItem("0_" + displayName, displayName,
              new object[] { omoType, String.Empty, String.Empty });
        }
      }

      // populate  items for UDT and OTABLE
      String defaultOwner = m_tdDocData.ConnCtx.UILConn.DefaultSchemaName;

      UserDefinedTypeCollection types = m_tdDocData.ConnCtx.GetUserDefinedTypes();
      foreach (DataRowView dr in types.GetDataRows(null))
      {
        // filter the type codes
        String typeCode = (String)dr[DataColumnMapping.ObjectTypeTYPECODE];
        // Only object and collection type codes are offered as column types; the comparison is an
        // exact, case-sensitive match.
        if (typeCode.Equals("OBJECT") || typeCode.Equals("COLLECTION"))
        {
          String name = (String)dr[DataColumnMapping.ObjectTypeNAME];
          String schema = (String)dr[DataColumnMapping.ObjectTypeOWNER];

          // Name to display, no matter whether that UDT is in current schema
          String displayName = OracleUIVHelper.FormatIdentifier(schema, name, null, null, defaultOwner);

          // Order by schema and then Name
          int schemaOrder = ((schema == defaultOwner) ? 1 : 2);

          OracleSVCDbg.Assert(displayName != null, "Supported type {0} has display name of null.", schema + "." + name);
          String desc = String.Format(CultureInfo.CurrentCulture, "{0}_{1}.{2}", schemaOrder, schema, name);

          if (args.OracleUIVConComboBox.AutoCompleteImpl != null)
          {
            // Need ""? - if schemaOrder == 1, have to make it like "schema"."name"
            bool flag = OracleUIVHelper.IdentifierNeedsQuotes(schema) || OracleUIVHelper.IdentifierNeedsQuotes(name);

            args.OracleUIVConComboBox.AutoCompleteImpl.Items.Add(new OracleUIVAutoCompleteItem(displayName, !flag, true));
          }

          args.OracleUIVConComboBox.AddSortedItem(desc, displayName,
              new object[] { DataBaseType.USERDEFINEDTYPE, name, schema });
        }
      }

      // Unlike the schema and scope-table handlers, this cursor restore is not in a finally block.
      Cursor.Current = currentCursor;

    }

    // handle column type refreshing
    private void OnColTypeRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      OracleUIVConComboBoxRefreshEventArgs xu = (OracleUIVConComboBoxRefreshEventArgs)args;
      if (xu.SelectedIndex != -1)
        return;

      DataBaseType base_id = (DataBaseType)args.Value[0];
      string subname = (string)args.Value[1];
      string subowner = (string)args.Value[2];

      xu.Text = GetDisplayNameForType(base_id, subname, subowner);
    }

    // handle column type refreshing
    private void OnIsScopedWithRowidRefresh(object sender, OracleUIVConRefreshEventArgs args)
    {
    }

    // handle scope table populating - all tables in schema
    private void OnScopeTablePopulating(object sender, OracleUIVConComboBoxPopulatingEventArgs args)
    {
      Cursor currentCursor = Cursor.Current;
      Cursor.Current = Cursors.WaitCursor;

      OracleUIVConComboBox ku = args.OracleUIVConComboBox;

      // clear existing items
      ku.ClearItems();
      ku.AutoCompleteImpl.Items.Clear();

      UpdateDatabaseVersion();

      // populate items
      String defaultOwner = m_tdDocData.ConnCtx.UILConn.DefaultSchemaName;

      TableCollection tables = m_tdDocData.ConnCtx.GetTables();
      foreach (DataRowView dr in tables.GetDataRows(null))
      {
        String schema = dr[DataColumnMapping.TableOWNER] as String;
        String name = dr[DataColumnMapping.TableTABLE_NAME] as String;

        // create display name as:
        // 1. For current schema: "tablename"
        // 2. For other schema  : "tablename" (owner: "ownername")
        String displayName = OracleUIVHelper.FormatIdentifier(schema, name, null, null, defaultOwner);

        // Order by schema and then Name
        // current schema comes first
        int schemaOrder = ((schema == defaultOwner) ? 0 : 1);

        // Spaces in the schema become underscores so that the space separating the fields in the
        // key is never ambiguous.
        String desc = String.Format(CultureInfo.CurrentCulture, "{0} {1} {2}", schemaOrder, schema.Replace(' ', '_'), name);

        if (args.OracleUIVConComboBox.AutoCompleteImpl != null)
        {
          // Need ""? -  if schemaOrder == 1, have to make it like "schema"."name"
          bool flag = OracleUIVHelper.IdentifierNeedsQuotes(schema) || OracleUIVHelper.IdentifierNeedsQuotes(name);

          args.OracleUIVConComboBox.AutoCompleteImpl.Items.Add(new OracleUIVAutoCompleteItem(displayName, !flag, true));
        }

        args.OracleUIVConComboBox.AddSortedItem(desc, displayName,
          new object[] { name, schema });
      }

      Cursor.Current = currentCursor;
    }

    // handle scope table refreshing - current scope table name
    private void OnScopeTableRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      OracleUIVConComboBoxRefreshEventArgs xu = (OracleUIVConComboBoxRefreshEventArgs)args;

      // return if a selection is already made
      if (xu.SelectedIndex != -1)
        return;

      // Value[1] is the scope table's schema. When it is blank, the list is populated and the
      // first entry is taken; that assumes at least one table exists, or Items[0] throws.
      if (((string)args.Value[1]).Trim().Length != 0)
      {
        xu.Text = OracleUIVHelper.FormatIdentifier((string)args.Value[1],
                  (string)args.Value[0], null, null, m_tdDocData.ConnCtx.UILConn.DefaultSchemaName);
      }
      else
      {
        xu.OracleUIVConComboBox.PopulateItems();
        xu.SelectedIndex = 0;
        xu.Text = (string)xu.ComboBox.Items[0];
      }

    }
  }
}
