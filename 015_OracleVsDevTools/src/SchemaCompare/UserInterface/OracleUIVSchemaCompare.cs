using System;
using System.Data.Common;
using System.Windows.Forms;
using System.Data;
using Oracle.VsDevTools.DDEX_Interface;
using System.Collections.Generic;
using Oracle.VsDevTools.SchemaCompare;
using System.Collections;

namespace Oracle.VsDevTools.SchemaCompare.UserInterface
{
  //Class shows 2 tabs: 
  //Object types tab: user can select object types for comparison.
  //Filters tab : user can select filters to be orred together to show in results.
  internal partial class OracleUIVSchemaCompare : OracleUIVDialogBase
  {
    string m_strBasic = OracleSVCRes.GetString(OracleRESStr.BtnCaptionBasic);
    string m_strAdvanced = OracleSVCRes.GetString(OracleRESStr.BtnCaptionAdvanced);
    // Properties to access selected src/tgt connections.
    internal OracleUILConn SelectedSrcUILConn { get; private set; }
    internal OracleUILConn SelectedTgtUILConn { get; private set; }

    string[] m_sourceSchemas;
    string[] m_targetSchemas;
    string m_selectedConnection;
    // UIL handler to schema compare dialog.
    OracleUILSchemaCompare m_uilDoc;

    /// <summary>
    /// uilDoc is required, and it is checked before InitializeComponent runs. connName may be null
    /// or empty, which leaves the source combo box unselected.
    /// </summary>
    internal OracleUIVSchemaCompare(string connName, OracleUILSchemaCompare uilDoc)
    {
      // If UILdoc is null throw exception.
      if (null == uilDoc)
        throw new Exception();

      m_uilDoc = uilDoc;
      m_selectedConnection = connName;
      InitializeComponent();
      CustomInitialize();
      this.HelpRequested += new HelpEventHandler(OnHelpRequested);
    }

    /// <summary>
    /// Called when the F1 key is pressed
    /// </summary>
    private void OnHelpRequested(object sender, HelpEventArgs hlpevent)
    {
      try
      {
        DisplayF1Help("Oracle.ODT.VSDevTools.SchemaCompare.Dialog");
      }
      catch (Exception e)
      {
        OracleSVCDbg.WriteLine(e);
        hlpevent.Handled = false;
        return;
      }
      hlpevent.Handled = true;
    }

    // Do custom InitializeComponent not possible through the designer.
    // 1 .Add tab selected changed event handler for TabSchemas.
    // 2 .Set combobox dropdwon datasource to available Connections in the VS-SE(exclude those scc connections from which this was launched ).

    void CustomInitialize()
    {
      FormBorderStyle = FormBorderStyle.FixedDialog;
      // Tab page events.
      m_tabPgSchemas.Enter += new EventHandler(OnTabPageSchemas_Enter);

      string[] connNames = null;
      // Exclude all the connections who used SCC.
      OracleUILGlobal.GetConnectionNames(false, out connNames);

      m_dgvSchemas.Rows.Clear();
      // Add a blank row in the dgv of schemas.
      m_dgvSchemas.Rows.Add();

      // Set the connection names.
      if (0 != connNames.Length)
      {
        m_cmbSource.Items.AddRange(connNames);

        // IndexOf returns -1 for a name that is not listed, which leaves the source unselected.
        if (String.IsNullOrEmpty(m_selectedConnection)) m_cmbSource.SelectedIndex = -1;
        else m_cmbSource.SelectedIndex = m_cmbSource.Items.IndexOf(m_selectedConnection);

        m_cmbTarget.Items.AddRange(connNames);
        // Put connection only in the source combo box.
        m_cmbTarget.SelectedIndex = -1;
      }

      // Disable advanced/OK buttons until src and trg are not connected, once both are connected 
      // automatically selects first schema.
      m_btnAdvSettings.Enabled = false;
      m_btnOk.Enabled = false;

      // The dialog opens in its smaller form, with the designer's "Basic" caption switched to the
      // advanced caption.
      MinimizeDocument();

      // Object types - init the checked list box.
      InitializeObjectTypesTab();
      // Initialize the Filters tab.
      InitializeFiltersTab();

      // Set the Nls strings on dialog controls.
      Text = OracleSVCRes.GetString(OracleRESStr.SchemaCompare);
      m_grpBxSelSource.Text = OracleSVCRes.GetString(OracleRESStr.LblSelectSource);
      m_gpBxSelTarget.Text = OracleSVCRes.GetString(OracleRESStr.LblSelectTarget);

      m_lblSrcDBConn.Text = OracleSVCRes.GetString(OracleRESStr.LblDatabaseConnection);
      m_lblTgtDBconn.Text = OracleSVCRes.GetString(OracleRESStr.LblDatabaseConnection);

      m_btnSrcNewConn.Text = OracleSVCRes.GetString(OracleRESStr.BtnCaptionNewConnection);
      m_btnTgtNewConn.Text = OracleSVCRes.GetString(OracleRESStr.BtnCaptionNewConnection);

      m_btnSelectAll.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionSelectAll);
      m_btnClearAll.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionClearAll);
      m_btnCancel.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
      m_btnOk.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);

      m_tabPgObjectTypes.Text = OracleSVCRes.GetString(OracleRESStr.LblObjectTypes);
      m_tabPgSchemas.Text = OracleSVCRes.GetString(OracleRESStr.NodeCaptionSchCat);
      m_tabPgFilters.Text = OracleSVCRes.GetString(OracleRESStr.ConditionsDialogCaption);

      m_lblOTDesc.Text = OracleSVCRes.GetString(OracleRESStr.MsgSelObjectTypes);
      m_lblSchemasDesc.Text = OracleSVCRes.GetString(OracleRESStr.MsgSelSchemas);
      m_lblFiltersDesc.Text = OracleSVCRes.GetString(OracleRESStr.MsgSelFilters);

      // The header texts are set only when the grid has both columns.
      if (2 <= m_dgvSchemas.Columns.Count)
      {
        m_dgvSchemas.Columns[0].HeaderText = OracleSVCRes.GetString(OracleRESStr.LblSource);
        m_dgvSchemas.Columns[1].HeaderText = OracleSVCRes.GetString(OracleRESStr.LblTarget);
      }
    }

    //External method to launch schema compare dialog.
    internal static void LaunchSchemaCompare(string connName)
    {
      // UIL document handle for schema compare.
      OracleUILSchemaCompare uilDoc = new OracleUILSchemaCompare();
      // View object.
      OracleUIVSchemaCompare view = new OracleUIVSchemaCompare(connName, uilDoc);
      // Show this dialog.
      if (DialogResult.OK == view.ShowDialog())
      {
        // The selections are read from the closed dialog before the results document refreshes.
        // These reads depend on the control state surviving Close().
        OracleUILScResultsDocData uilResult = new OracleUILScResultsDocData(view.GetSelectedFilters(),
            view.GetSelectedObjectTypes(), view.GetSelectedSchemas(), view.SelectedSrcUILConn, view.SelectedTgtUILConn);
        OracleUIVScResultsDocView view2 = new OracleUIVScResultsDocView(uilResult);

        uilResult.RefreshDoc();
        view2.VSGDocView.SetVisible(true, true);
      }
    }

    //APIS to extract information, to be called exernally  by schema compare controller class.

    #region External APIs

    internal Dictionary<SchemaCompareObjectTypes, string> GetSelectedObjectTypes()
    {
      return m_clbObjectTypes.GetSelectedObjectTypes();
    }

    /// <summary>
    /// Returns one key per distinct source/target pair, upper-cased and trimmed, with null values.
    /// Rows with either side empty are skipped. Duplicates are detected on the joined string, so
    /// ("AB","C") and ("A","BC") count as the same pair.
    /// </summary>
    internal Hashtable GetSelectedSchemas()
    {
      // Collect information from dgv.
      Hashtable ret = new Hashtable();

      // If null return empty hashtable.
      if (null == m_dgvSchemas)
        return ret;

      Hashtable hash = new Hashtable();
      string srcSchemaName, targetSchemaName;
      // Get the values from dgv.
      for (int i = 0; i < m_dgvSchemas.Rows.Count; i++)
      {
        srcSchemaName = null != m_dgvSchemas.Rows[i].Cells[0].Value ? m_dgvSchemas.Rows[i].Cells[0].Value.ToString().ToUpper().Trim() : String.Empty;
        targetSchemaName = null != m_dgvSchemas.Rows[i].Cells[1].Value ? m_dgvSchemas.Rows[i].Cells[1].Value.ToString().ToUpper().Trim() : String.Empty;

        // Add it in the hash.
        if (!String.IsNullOrEmpty(srcSchemaName) && !String.IsNullOrEmpty(targetSchemaName))
        {
          // Ignore duplicates.
          if (!hash.ContainsKey(srcSchemaName + targetSchemaName))
          {
            hash.Add(srcSchemaName + targetSchemaName, null);
            ret.Add(new SchemaCompareSrcTargetSchemaNames(srcSchemaName, targetSchemaName), null);
          }
        }
      }

      return ret;
    }
    /// <summary>
    /// Returns a key for each filter whose checked value is 1, skipping Unknown. The indexer
    /// requires every other enum value to be present in the dictionary returned by the list box.
    /// </summary>
    internal Hashtable GetSelectedFilters()
    {
      Hashtable ret = new Hashtable();
      if (null == m_clbFilters)
        return ret;
      Dictionary<SchemaCompareFilters, byte> retFilter = m_clbFilters.GetValuesFromCheckedListBox();
      foreach (SchemaCompareFilters e in (SchemaCompareFilters[])Enum.GetValues(typeof(SchemaCompareFilters)))
      {
        // The Unknown check comes first, so no lookup is made for it.
        if (SchemaCompareFilters.Unknown != e && ((byte)1) == retFilter[e])
          ret.Add(e, null);
      }
      return ret;
    }

    #endregion // public api

    #region Event Handlers

    // Tab page events.
    //1.Anytime user selects Schemas tab checks the first row of the dgv, if 
    //  no values exist then set them.

    private void OnTabPageSchemas_Enter(object sender, EventArgs e)
    {
      if (0 < m_dgvSchemas.Rows.Count)
      {
        // Set the first cell as current.
        m_dgvSchemas.CurrentCell = m_dgvSchemas.Rows[0].Cells[0];
        // Check if cell value before this change to current cell exists, if none then add one.
        if (null == m_dgvSchemas.CurrentCell.Value)
          OnComboBoxSource_SelectedIndexChanged(m_cmbSource, new EventArgs());
      }
    }
    #endregion

    #region ObjectsTabRegion

    void InitializeObjectTypesTab()
    {
      m_clbObjectTypes.ItemCheck += new ItemCheckEventHandler(ObjectTypes_ItemCheck);
      // Register controls form tooltip.
      OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);
    }

    /// <summary>
    /// ItemCheck fires before the checked state changes, so CheckedIndices does not yet include
    /// this item. Adding 1 gives the count after the change.
    /// </summary>
    void ObjectTypes_ItemCheck(object sender, ItemCheckEventArgs e)
    {
      // Enable select all when an item gets unchecked, disable it when all items get checked.
      if (CheckState.Unchecked == e.NewValue && !m_btnSelectAll.Enabled)
        m_btnSelectAll.Enabled = true;
      else if (CheckState.Checked == e.NewValue &&
               m_clbObjectTypes.CheckedIndices.Count + 1 == m_clbObjectTypes.Items.Count)
        m_btnSelectAll.Enabled = false;
    }
    #endregion //ObjectsTabRegion

    #region FiltersTabRegion

    void InitializeFiltersTab()
    {
      // Register controls form tooltip.
      OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);
    }
    #endregion //FiltersTabRegion

    #region PanelDockingEvents

    void MinimizeDocument()
    {
      if (m_btnAdvSettings.Text.Equals(m_strAdvanced, StringComparison.OrdinalIgnoreCase))
        return;
      SuspendLayout();

      m_btnAdvSettings.Text = m_strAdvanced;
      // panel2 must be hidden before panel1 is moved. OnBtnAdvSettings_Click reads panel2.Visible
      // to decide which way to toggle.
      this.panel2.Visible = false;

      // Location of panel 1 is decided and fixed
      this.panel1.Top = panel2.Top - panel1.Height / 3;
      this.Height = this.Height - this.panel2.Height - (panel1.Height / 3);

      ResumeLayout();
    }
    /// <summary>
    /// Undoes MinimizeDocument exactly, adding back panel2's height plus a third of panel1's
    /// height, then puts panel1 directly under panel2. The two methods must keep the same
    /// arithmetic or the form drifts in size with each toggle. The caption check makes a repeated
    /// call do nothing.
    /// </summary>
    void MaximizeDocument()
    {
      if (m_btnAdvSettings.Text.Equals(m_strBasic, StringComparison.OrdinalIgnoreCase))
        return;
      SuspendLayout();

      m_btnAdvSettings.Text = m_strBasic;
      this.Height = this.Height + this.panel2.Height + (panel1.Height / 3);
      // Return to original position.
      panel1.Top = panel2.Top + panel2.Height;
      this.panel2.Visible = true;
      ResumeLayout();
    }
    private void OnBtnAdvSettings_Click(object sender, EventArgs e)
    {
      // If minimize then set it back to normal otherwise minimize it.
      if (this.panel2.Visible)
        MinimizeDocument();
      else
        MaximizeDocument();
    }

    #endregion

    #region SourceTargetRegion

    /// <summary>
    /// Selecting the new item raises the source SelectedIndexChanged handler, which rebuilds the
    /// schema grid.
    /// </summary>
    private void OnBtnSrcNewConn_Click(object sender, EventArgs e)
    {
      string connName = AddNewConnection();
      // Add the items to source & target comboboxes.
      if (!String.IsNullOrEmpty(connName))
      {
        // Add and select this one in the source combo box.
        m_cmbSource.SelectedIndex = m_cmbSource.Items.Add(connName);
        // Add in the target combo-box.
        int ind = m_cmbTarget.Items.Add(connName);
        if (1 == m_cmbTarget.Items.Count)
          m_cmbTarget.SelectedIndex = ind;
      }
    }

    private void OnBtnTgtNewConn_Click(object sender, EventArgs e)
    {
      string connName = AddNewConnection();
      // Add the items to source & target comboboxes.
      if (!String.IsNullOrEmpty(connName))
      {
        // Add and select this one in the target combo box.
        m_cmbTarget.SelectedIndex = m_cmbTarget.Items.Add(connName);
        // Add in the source combo-box.
        int ind = m_cmbSource.Items.Add(connName);
        if (1 == m_cmbSource.Items.Count)
          m_cmbSource.SelectedIndex = ind;
      }
    }

    /// <summary>
    /// Returns an empty string when the user cancels, whether by a null name or a UserCancel
    /// exception. Any other provider exception is rethrown.
    /// </summary>
    string AddNewConnection()
    {
      string selectedConName = String.Empty;
      // Add new connection.
      try
      {
        Guid providerGuid = Guid.Empty;
        OracleProviderInterfaceUtilities.LaunchAddConnectionDialog(true, out selectedConName, out providerGuid);
        if (null != selectedConName)
        {
          string connString = null, filePath = null;
          // The outputs are not used here. The call only runs the provider lookup for the new
          // name.
          OracleProviderInterfaceUtilities.GetConnectionString(selectedConName, out filePath, out connString);
        }
        else
          selectedConName = String.Empty;

      }
      catch (OracleIntEx ex)
      {
        if (OracleIntExType.UserCancel != ex.ExType)
          throw ex;
      }
      return selectedConName;
    }

    /// <summary>
    /// Shared by the source and target combo boxes. cb1 is the combo box that just changed and cb2
    /// is the opposite one, with their schema arrays and grid column indexes passed by ref. Both
    /// arrays are reset first. The opposite side's cell is then refilled before the changed side's,
    /// because the caller has just cleared the grid. Schemas load only when the Schemas tab is
    /// showing, unless bypassSelTabCondition is set. A connection failure clears only cb1's
    /// selection, shrinks the dialog and disables OK.
    /// </summary>
    void SrcTgtComboBoxSelectedIndexHelper(ComboBox cb1, ref string[] cb1Schemas, int cb1ColId,
        ComboBox cb2, ref string[] cb2Schemas, int cb2ColId, bool bypassSelTabCondition)
    {
      try
      {
        // Make both of these null before preceeding.
        cb1Schemas = null;
        cb2Schemas = null;

        OracleUILConn conn;
        DataGridViewComboBoxCell dgvCell;
        // The second / opposite src-tgt list box , but set the same tgt schema name as we are resetting src in reselection.
        if (0 < cb2.Items.Count && null != cb2.SelectedItem)
        {
          // If only schema tab is selected , this is to bypass from being called if just user selects a connection name and does not
          // go to schemas tab.
          if (bypassSelTabCondition || m_tabAll.SelectedTab == m_tabPgSchemas)
          {
            conn = m_uilDoc.GetNewUILConnectionFromConnName(cb2.SelectedItem.ToString().Trim());
            // Third reval , dgv cell.
            dgvCell = (DataGridViewComboBoxCell)m_dgvSchemas.Rows[0].Cells[cb2ColId];
            // Get schemas.
            cb2Schemas = conn.IncludeSchemaNames;
            // Just set it as current cell.
            m_dgvSchemas.CurrentCell = dgvCell;
            // First add username and select it.
            dgvCell.Items.Add(GetDefaultSchemaName(conn));
            dgvCell.Value = dgvCell.Items[0];
          }
        }
        if (null != cb1.SelectedItem)
        {

          // If only schema tab is selected , this is to bypass from being called if just user selects a connection name and does not
          // go to schemas tab.
          if (bypassSelTabCondition || m_tabAll.SelectedTab == m_tabPgSchemas)
          {
            conn = m_uilDoc.GetNewUILConnectionFromConnName(cb1.SelectedItem.ToString().Trim());
            // Third reval , dgv cell.
            dgvCell = (DataGridViewComboBoxCell)m_dgvSchemas.Rows[0].Cells[cb1ColId];

            // Get schemas.
            cb1Schemas = conn.IncludeSchemaNames;
            // Just set it as current cell.
            m_dgvSchemas.CurrentCell = dgvCell;
            // First add username and select it.
            dgvCell.Items.Add(GetDefaultSchemaName(conn));
            dgvCell.Value = dgvCell.Items[0];
          }
        }
        // OK and Advanced are enabled only when both sides have a selection, even if schema
        // loading was skipped because another tab was showing.
        if (null != cb1.SelectedItem && null != cb2.SelectedItem)
        {
          m_btnAdvSettings.Enabled = true;
          m_btnOk.Enabled = true;
        }
      }
      catch (Exception ex)
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVSchemaCompare.SelectionIndexChanges",
       "Exception when validating connection page", 0, ex);
        // Show these failures in a message box.
        OracleUILGlobal.VSGPkg.ShowMessageBox(
            OracleUILGlobal.UILContext.MessageBoxTitle, OracleSVCRes.GetString(OracleRESStr.MsgErrorOpeningConnection) + ex.Message,
            0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
        // Setting the index to -1 raises SelectedIndexChanged again, but both index-changed
        // handlers return at once on -1.
        cb1.SelectedIndex = -1;
        MinimizeDocument();
        m_btnAdvSettings.Enabled = false;
        m_btnOk.Enabled = false;
      }
    }
    #endregion // source target events.

    #region GetUserName
    /// <summary>
    /// Works out the schema a connection logs into. For an external ("/") login or one with a
    /// password, the server is asked for USER. A SYSDBA connection maps to SYS and a SYSOPER
    /// connection to PUBLIC. Otherwise the user name from the connection string is returned
    /// unchanged.
    /// </summary>
    internal static string GetDefaultSchemaName(OracleUILConn conn)
    {
      string user, proxyUser, password, dataSource, connServiceName;
      conn.DbProvider.GetConnectionInfoFromConnectionString(conn.GetMeltalinConnectionString(false), out user, out proxyUser, out password, out connServiceName, out dataSource);

      // Expect [user]
      // [user]/[pass]
      // [user] as SYSDBA
      // / (external)
      if (user == "/" || !String.IsNullOrEmpty(password))
      {
        DbCommand cmd = conn.DbProvider.CreateDbProviderCommand("SELECT USER FROM DUAL", conn.MeltalinConn);
        cmd.CommandType = System.Data.CommandType.Text;
        DbDataReader odda = cmd.ExecuteReader();
        while (odda.Read())
        {
          object user_obj = odda["USER"];

          // A null USER is treated as a failure, and the exception reaches the caller's catch
          // block.
          if (user_obj is System.DBNull)
            throw new Exception();

          // Only the first row is read. If the reader returns no rows, the code falls through to
          // return the parsed user name.
          return user_obj as string;
        }
      }
      // as SYSDBA
      else if (connServiceName.Equals("SysDBA", StringComparison.InvariantCultureIgnoreCase))
      {
        return "SYS";
      }
      // as SYSOPER
      else if (connServiceName.Equals("SysOPER", StringComparison.InvariantCultureIgnoreCase))
      {
        return "PUBLIC";
      }

      return user;
    }
    #endregion // GetUserName

    #region SourceTargetEvents

    private void OnComboBoxSource_SelectedIndexChanged(object sender, EventArgs e)
    {
      BypassSelectedTabConditionForSource(false);
    }

    // Both on src and tgt cb's bring one row in dgv.
    private void OnCmdTarget_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Return if there are no connections on the listbox.
      if (m_cmbTarget.SelectedIndex == -1)
        return;
      // Reinitialize it on every connection check, to avoid old values like username.
      m_dgvSchemas.Rows.Clear();
      m_dgvSchemas.Rows.Add();

      SrcTgtComboBoxSelectedIndexHelper(m_cmbTarget, ref m_targetSchemas, 1, m_cmbSource, ref m_sourceSchemas, 0, false);
      m_dgvSchemas.CurrentCell = m_dgvSchemas.Rows[0].Cells[1];
    }

    void BypassSelectedTabConditionForSource(bool flag)
    {
      // Return if there are no connections on the listbox.
      if (m_cmbSource.SelectedIndex == -1)
        return;
      // Reinitialize it on every connection check, to avoid old values like username.
      m_dgvSchemas.Rows.Clear();
      m_dgvSchemas.Rows.Add();

      SrcTgtComboBoxSelectedIndexHelper(m_cmbSource, ref m_sourceSchemas, 0, m_cmbTarget, ref m_targetSchemas, 1, flag);
      m_dgvSchemas.CurrentCell = m_dgvSchemas.Rows[0].Cells[0];
    }

    #endregion ///source target

    #region DgvFuntionality

    // OK button clicked i.e. user selected schemas for comparison. Go ahead.
    private void OnBtnOk_Click(object sender, EventArgs e)
    {
      // Both connections are resolved by name again when OK is pressed. If either fails, only that
      // side's selection is cleared and the dialog stays open.
      if (!(String.IsNullOrEmpty(m_cmbSource.Text) || String.IsNullOrEmpty(m_cmbTarget.Text)))
      {
        try
        {
          SelectedSrcUILConn = m_uilDoc.GetNewUILConnectionFromConnName(m_cmbSource.Text);
        }
        catch (Exception ex)
        {
          // Show these failures in a message box.
          OracleUILGlobal.VSGPkg.ShowMessageBox(
              OracleUILGlobal.UILContext.MessageBoxTitle, OracleSVCRes.GetString(OracleRESStr.MsgErrorOpeningConnection) + " " + m_cmbSource.Text + " " + ex.Message,
              0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
          m_cmbSource.SelectedIndex = -1;
          MinimizeDocument();
          m_btnAdvSettings.Enabled = false;
          m_btnOk.Enabled = false;
          return;
        }
        try
        {
          SelectedTgtUILConn = m_uilDoc.GetNewUILConnectionFromConnName(m_cmbTarget.Text);
        }
        catch (Exception ex)
        {
          // Show these failures in a message box.
          OracleUILGlobal.VSGPkg.ShowMessageBox(
              OracleUILGlobal.UILContext.MessageBoxTitle, OracleSVCRes.GetString(OracleRESStr.MsgErrorOpeningConnection) + " " + m_cmbTarget.Text + " " + ex.Message,
              0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
          m_cmbTarget.SelectedIndex = -1;
          MinimizeDocument();
          m_btnAdvSettings.Enabled = false;
          m_btnOk.Enabled = false;
          return;
        }
      }
      // After a failed resolve the properties may still hold connections from an earlier attempt,
      // because they are only set on success.
      if (null != SelectedSrcUILConn && null != SelectedTgtUILConn)
      {
        // Select first row  if current row value is null.
        if (0 < m_dgvSchemas.Rows.Count)
        {
          m_dgvSchemas.CurrentCell = m_dgvSchemas.Rows[0].Cells[0];
          // Loads schemas with the tab check bypassed, in case the user never visited the Schemas
          // tab.
          if (null == m_dgvSchemas.CurrentCell.Value)
            BypassSelectedTabConditionForSource(true);
          // The two chosen connections are closed with false, false and every other cached
          // connection with true, true. Only the chosen connections may be kept, because the
          // results document goes on to use them.
          foreach (OracleUILConn conn in m_uilDoc.AllUILConnections.Values)
          {
            if (m_uilDoc.AllUILConnectionCtxs.ContainsKey(conn))
            {
              // Is a schema compare connection? then do not dispose it.
              if (conn.Equals(SelectedSrcUILConn) || conn.Equals(SelectedTgtUILConn))
                m_uilDoc.AllUILConnectionCtxs[conn].Close(false, false);
              else
                m_uilDoc.AllUILConnectionCtxs[conn].Close(true, true);
            }
          }
          // DialogResult is set after Close(). LaunchSchemaCompare depends on ShowDialog returning
          // OK.
          Close();
          DialogResult = DialogResult.OK;
        }
      }
      else
        OracleUILGlobal.VSGPkg.ShowMessageBox(
            OracleUILGlobal.UILContext.MessageBoxTitle, OracleSVCRes.GetString(OracleRESStr.MsgErrorOpeningConnection),
            0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
    }

    ///<summary>
    /// Fill the treeview data with the selections from previous save.
    /// This is different from one with filters.
    ///</summary>
    internal void SetTreeviewNodeValues(Dictionary<SchemaCompareObjectTypes, string> allTvNodes)
    {
      m_clbObjectTypes.SetTreeviewNodeValues(allTvNodes);
    }

    /// <summary>
    /// Restores saved choices. If either saved connection name is no longer listed, Advanced and OK
    /// are disabled and nothing else is set. DbException and OracleIntEx while reading schemas
    /// clear that side only. Other exceptions are swallowed. The grid gets one row per saved pair.
    /// </summary>
    internal void SetConnectionAndSchemaValues(OracleUILConn srcConn, OracleUILConn tgtConn, Hashtable schemaVals)
    {
      // Set the source & target names from previous settings.
      int srcInd = m_cmbSource.Items.IndexOf(srcConn.Name);
      m_cmbSource.SelectedIndex = srcInd;
      int tgtInd = m_cmbTarget.Items.IndexOf(tgtConn.Name);
      m_cmbTarget.SelectedIndex = tgtInd;

      // If any of the connections does not exist, dont just change it.
      if (-1 == srcInd || -1 == tgtInd)
      {
        m_btnAdvSettings.Enabled = false;
        m_btnOk.Enabled = false;
        return;
      }
      // Try to get connection for all the connections who had issues, if no issues
      // then just return nothing .
      try
      {
        OracleUILConn conn = srcConn;
        m_sourceSchemas = conn.IncludeSchemaNames;
      }
      catch (Exception ex)
      {
        if (ex is DbException || ex is OracleIntEx)
        {
          m_sourceSchemas = null;
          m_cmbSource.SelectedIndex = -1;
          MinimizeDocument();
          m_btnAdvSettings.Enabled = false;
          m_btnOk.Enabled = false;
        }
      }
      try
      {
        OracleUILConn conn = tgtConn;
        m_targetSchemas = conn.IncludeSchemaNames;
      }
      catch (Exception ex)
      {
        if (ex is DbException || ex is OracleIntEx)
        {
          m_targetSchemas = null;
          m_cmbTarget.SelectedIndex = -1;
          MinimizeDocument();
          m_btnAdvSettings.Enabled = false;
          m_btnOk.Enabled = false;
        }
      }

      // If schemas are not there how can there be schemaVals, so bail out early.
      if (null == schemaVals || (null == m_sourceSchemas && null == m_targetSchemas))
        return;

      // Check if single schema value exists and only then fill the combo-box
      m_dgvSchemas.Rows.Clear();
      int rowInd;
      DataGridViewComboBoxCell dgvcell;
      foreach (SchemaCompareSrcTargetSchemaNames key in schemaVals.Keys)
      {
        rowInd = m_dgvSchemas.Rows.Add();
        // Set src name .
        dgvcell = m_dgvSchemas.Rows[rowInd].Cells[0] as DataGridViewComboBoxCell;
        dgvcell.Items.Add(key.SourceSchemaName);
        dgvcell.Value = dgvcell.Items[0];

        // Set Target name.
        dgvcell = m_dgvSchemas.Rows[rowInd].Cells[1] as DataGridViewComboBoxCell;
        dgvcell.Items.Add(key.TargetSchemaName);
        dgvcell.Value = dgvcell.Items[0];
      }
    }

    /// <summary>
    /// First checks every filter found in the table, then clears the four known filters that are
    /// missing, so each one ends up matching the saved set exactly. A null table leaves the current
    /// checks unchanged.
    /// </summary>
    internal void SetFilterValues(Hashtable filtervals)
    {
      if (null == filtervals)
        return;

      foreach (SchemaCompareFilters filterKey in filtervals.Keys)
      {
        switch (filterKey)
        {
          case SchemaCompareFilters.DifferentObject:
            m_clbFilters.SetItemChecked(m_clbFilters.Items.IndexOf(
                OracleSVCRes.GetString(OracleRESStr.DifferentObjects)), true);
            break;
          case SchemaCompareFilters.IdenticalObject:
            m_clbFilters.SetItemChecked(m_clbFilters.Items.IndexOf(
                OracleSVCRes.GetString(OracleRESStr.IdenticalObjects)), true);
            break;
          case SchemaCompareFilters.OnlyInSource:
            m_clbFilters.SetItemChecked(m_clbFilters.Items.IndexOf(
                OracleSVCRes.GetString(OracleRESStr.LblOnlyInSource)), true);
            break;
          case SchemaCompareFilters.OnlyInTarget:
            m_clbFilters.SetItemChecked(m_clbFilters.Items.IndexOf(
                OracleSVCRes.GetString(OracleRESStr.LblOnlyInTarget)), true);
            break;
        }
      }
      if (!filtervals.ContainsKey(SchemaCompareFilters.DifferentObject))
        m_clbFilters.SetItemChecked(m_clbFilters.Items.IndexOf(
            OracleSVCRes.GetString(OracleRESStr.DifferentObjects)), false);
      if (!filtervals.ContainsKey(SchemaCompareFilters.OnlyInSource))
        m_clbFilters.SetItemChecked(m_clbFilters.Items.IndexOf(
            OracleSVCRes.GetString(OracleRESStr.LblOnlyInSource)), false);
      if (!filtervals.ContainsKey(SchemaCompareFilters.OnlyInTarget))
        m_clbFilters.SetItemChecked(m_clbFilters.Items.IndexOf(
            OracleSVCRes.GetString(OracleRESStr.LblOnlyInTarget)), false);
      if (!filtervals.ContainsKey(SchemaCompareFilters.IdenticalObject))
        m_clbFilters.SetItemChecked(m_clbFilters.Items.IndexOf(
            OracleSVCRes.GetString(OracleRESStr.IdenticalObjects)), false);
    }

    #endregion // events

    private void SelectAll_Click(object sender, EventArgs e)
    {
      // SetUnsetAllNodes is skipped when every item is already checked, but the button is disabled
      // either way.
      if (m_clbObjectTypes.CheckedIndices.Count != m_clbObjectTypes.Items.Count)
        m_clbObjectTypes.SetUnsetAllNodes(true);
      m_btnSelectAll.Enabled = false;
    }

    private void ClearAll_Click(object sender, EventArgs e)
    {
      // When only one object type is checked, clearing is refused, so at least one type always
      // stays selected.
      if (m_clbObjectTypes.CheckedIndices.Count == 1)
      {
        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.OracleSchemaCompare)
            , OracleSVCRes.GetString(OracleRESStr.MessageSelectOneObjectType),
            MessageBoxIcon.Asterisk, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
        return;
      }
      // The large message box includes a "don't show again" check box. Ticking it sets the package
      // flag to false and suppresses this prompt later.
      if (OracleUILGlobal.VSGPkg.ShowSCObjectTypeSelRestrictionError)
      {
        bool ckboxcheck = false;
        OracleUILGlobal.VSGPkg.ShowLargeMessageBox(OracleSVCRes.GetString(OracleRESStr.OracleSchemaCompare)
          , OracleSVCRes.GetString(OracleRESStr.MessageSelectOneObjectType),
          MessageBoxIcon.Asterisk, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, OracleSVCRes.GetString(OracleRESStr.MsgDontShowAgain),
          7, out ckboxcheck);

        OracleUILGlobal.VSGPkg.ShowSCObjectTypeSelRestrictionError = !ckboxcheck;
      }
      m_clbObjectTypes.SetUnsetAllNodes(false);
    }
  }

}
