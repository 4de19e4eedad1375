/*
 * Edits one database user through a form whose controls mirror the user object held by the
 * document data. The constructor builds the grid columns and bound DataTable in
 * PopulateTablespacesGrid, then SetDefaultValues copies the user's name, profile, authentication,
 * lock state and per-tablespace default, temporary and quota settings into the controls. Going the
 * other way, UpdateOmoObject writes the controls back into the user object and returns false to
 * stop a save or SQL preview. Validating and key handlers normalise identifiers, restrict quota
 * input and keep each radio column to a single checked row. The column index fields assume the
 * column order used in PopulateTablespacesGrid.
 */
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.DataAccess.Types;
using Oracle.Management.Omo;
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
namespace Oracle.VsDevTools
{
  public partial class OracleUIVUserDesDocView : OracleUIVDesDocViewBase
  {
    /// <summary>
    /// Order matters here: InitializeComponent must create the controls before their captions are
    /// set, and PopulateTablespacesGrid must create m_dtData before SetDefaultValues fills it.
    /// </summary>
    internal OracleUIVUserDesDocView(OracleUILUserDesDocData uilUser)
      : base(uilUser)
    {
      m_uilUserDesDocData = uilUser;
      InitializeComponent();
      InitializeFromResourceFile();
      // Saves the designer's top (195) for the tablespace label, so the GLOBAL layout can move it
      // back after LOCAL or OS has moved it up.
      m_nYCoordinateLblTablesp = m_lblTablespaces.Top;
      m_txtPw.TextChanged += new EventHandler(OnPasswordModified);
      m_txtConfirmPw.TextChanged += new EventHandler(OnPasswordModified);
      // The item order must stay LOCAL, OS, GLOBAL, because UpdateOmoObject reads SelectedIndex 0
      // as LOCAL, 1 as OS and anything else as GLOBAL.
      m_cbAuthType.Items.Add(AuthenticationType.LOCAL);
      m_cbAuthType.Items.Add(AuthenticationType.OS);
      m_cbAuthType.Items.Add(AuthenticationType.GLOBAL);
      m_dgvTablespaces.RowHeadersVisible = false;
      // Rows come only from the tablespace list, and AutoGenerateColumns is off because
      // PopulateTablespacesGrid adds its own typed columns bound by DataPropertyName.
      m_dgvTablespaces.AllowUserToAddRows = false;
      m_dgvTablespaces.AutoGenerateColumns = false;
      m_dgvTablespaces.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
      m_dgvTablespaces.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
      m_dgvTablespaces.MultiSelect = false;
      m_dgvTablespaces.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(
          this.OnTalbespacesGridEditingControlShowing);
      m_dgvTablespaces.CellValueChanged += new DataGridViewCellEventHandler(OnTalbespacesGridCellValueChanged);
      m_dgvTablespaces.KeyDown += new KeyEventHandler(OnTablespacesGridKeyDown);
      m_dgvTablespaces.CellValidating += new DataGridViewCellValidatingEventHandler(OnTablespacesGridCellValidating);
      m_dgvTablespaces.CellEnter += new DataGridViewCellEventHandler(OnTablespacesGridCellEnter);
      PopulateTablespacesGrid();
      // SetDefaultValues runs here only for a user that is not CLEAN; OnDocDataRefreshed also
      // calls it and reloads the controls.
      if (m_uilUserDesDocData.OmoUserObj.State != ObjectState.CLEAN)
      {
        SetDefaultValues();
      }
      OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);
    }
    internal void InitializeFromResourceFile()
    {
      // A CLEAN user gets the edit caption; any other state gets the create caption.
      if (m_uilUserDesDocData.OmoUserObj.State == ObjectState.CLEAN)
      {
        this.Text = OracleSVCRes.GetString(OracleRESStr.CaptionEditUserDialog);
      }
      else
      {
        this.Text = OracleSVCRes.GetString(OracleRESStr.CaptionCreateUserDialog);
      }

      m_lblUserName.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionUserName);
      m_lblProfile.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionProfile);
      m_lblAuthType.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionAuthentication);
      m_lblPw.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionUserRolePassword);
      m_lblConfirmPw.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionConfirmPassword);
      m_chbExpirePw.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionExpirePassword);
      m_lblGlobalName.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionGlobalName);
      m_lblTablespaces.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionTablespaces);
      m_chbLockAccount.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionLockAccount);
    }
    /// <summary>
    /// Enables the password controls only for LOCAL and shows the distinguished-name row only for
    /// GLOBAL, moving the tablespace label, grid and lock checkbox to fill or free that space.
    /// m_bGlobalNameVisible stops the row from being hidden twice.
    /// </summary>
    private void AuthenticationTypeSelectionChanged(object sender, EventArgs e)
    {
      User u = m_uilUserDesDocData.OmoUserObj;
      // The gap is measured before anything moves, so the lock checkbox keeps its spacing below
      // the grid; with the designer layout it is 377 - (210 + 160) = 7.
      int nGap = m_chbLockAccount.Top - m_dgvTablespaces.Bottom;
      switch ((AuthenticationType)m_cbAuthType.SelectedItem)
      {
        case AuthenticationType.LOCAL:
          {
            m_txtPw.Enabled = true;
            m_txtConfirmPw.Enabled = true;
            if ((m_uilUserDesDocData.OmoUserObj.State == ObjectState.CLEAN) &&
              (m_currentAuthType == AuthenticationType.LOCAL && m_bPasswordExpired
              && m_txtPw.Text.Length == 0 && m_txtConfirmPw.Text.Length == 0))
            {
              //An alter user command will not succeed if PASSWORD is not specified and EXPIRE PASSWORD is specified.
              m_chbExpirePw.Enabled = false;
            }
            else
            {
              // When the user types into either password box, OnPasswordModified can re-enable
              // this checkbox.
              m_chbExpirePw.Enabled = true;
            }

            m_lblPw.Enabled = true;
            m_lblConfirmPw.Enabled = true;
            if (m_bGlobalNameVisible)
            {
              m_lblGlobalName.Visible = false;
              m_txtGlobalName.Visible = false;
              // With the designer layout and a 13-pixel label, the label moves from 195 to 169,
              // the grid to 184 and the lock checkbox to 184 + 160 + 7 = 351.
              m_lblTablespaces.Top = m_lblGlobalName.Top;
              m_dgvTablespaces.Top = m_lblTablespaces.Bottom + 2;
              m_chbLockAccount.Top = m_dgvTablespaces.Bottom + nGap;
              m_bGlobalNameVisible = false;
            }
          }
          break;
        case AuthenticationType.OS:
          {
            m_txtPw.Enabled = false;
            m_txtConfirmPw.Enabled = false;
            m_chbExpirePw.Enabled = false;
            m_lblPw.Enabled = false;
            m_lblConfirmPw.Enabled = false;
            if (m_bGlobalNameVisible)
            {
              m_lblGlobalName.Visible = false;
              m_txtGlobalName.Visible = false;
              m_lblTablespaces.Top = m_lblGlobalName.Top;
              m_dgvTablespaces.Top = m_lblTablespaces.Bottom + 2;
              m_chbLockAccount.Top = m_dgvTablespaces.Bottom + nGap;
              m_bGlobalNameVisible = false;
            }
          }
          break;
        case AuthenticationType.GLOBAL:
          {
            m_txtPw.Enabled = false;
            m_txtConfirmPw.Enabled = false;
            m_chbExpirePw.Enabled = false;
            m_lblPw.Enabled = false;
            m_lblConfirmPw.Enabled = false;
            m_lblGlobalName.Visible = true;
            m_txtGlobalName.Visible = true;
            // Restores the saved designer position, reversing the move made for LOCAL or OS.
            m_lblTablespaces.Top = m_nYCoordinateLblTablesp;
            m_dgvTablespaces.Top = m_lblTablespaces.Bottom + 2;
            m_chbLockAccount.Top = m_dgvTablespaces.Bottom + nGap;
            m_bGlobalNameVisible = true;
          }
          break;
      }
    }
    /// <summary>
    /// Copies the user object into every control and reloads the grid rows. Any state other than
    /// CLEAN counts as new: new users get default profile and unchecked boxes, while existing users
    /// get their stored values and a read-only name.
    /// </summary>
    private void SetDefaultValues()
    {
      User u = m_uilUserDesDocData.OmoUserObj;
      bool bIsNew = (u.State == ObjectState.CLEAN) ? false : true;
      m_txtUserName.Text = OracleUIVHelper.FormatIdentifier(u.Name);
      // Keeps the unformatted name, which the username validator restores when it rejects an
      // entry.
      m_committedUserName = u.Name;
      m_txtPw.Text = m_txtConfirmPw.Text = string.Empty;
      m_cbProfile.Items.Clear();
      foreach (Profile p in m_uilUserDesDocData.GetProfiles())
      {
        m_cbProfile.Items.Add(OracleUIVHelper.FormatIdentifier(p.Name));
      }
      // A new user gets the quoted DEFAULT profile if the list has it, and otherwise the first
      // profile. An existing user gets their own profile, formatted the same way as the list
      // items.
      if (bIsNew && (m_cbProfile.Items.Count >= 1))
      {
        int idx = m_cbProfile.Items.IndexOf(m_strDefault);
        m_cbProfile.SelectedIndex = (idx >= 0) ? idx : 0;
      }
      else
      {
        m_cbProfile.SelectedItem = OracleUIVHelper.FormatIdentifier(u.Profile);
      }
      // Only an existing LOCAL user whose password is already expired sets this flag.
      // AuthenticationTypeSelectionChanged reads it to decide whether the expire checkbox can be
      // used.
      if (!bIsNew && u.AuthenticationType == AuthenticationType.LOCAL && u.PasswordExpire)
      {
        m_bPasswordExpired = true;
      }
      else
      {
        m_bPasswordExpired = false;
      }
      m_cbAuthType.SelectedItem = u.AuthenticationType;
      // Forcing this to true makes the call below run the layout even for LOCAL or OS, so the
      // hidden distinguished-name row is always collapsed on load.
      m_bGlobalNameVisible = true;
      // Records the type as loaded. UpdateOmoObject checks it to require a password only when a
      // user becomes LOCAL.
      m_currentAuthType = u.AuthenticationType;
      // Called directly so the enabling and layout use the flags just set, whether or not the
      // assignment above raised SelectedIndexChanged.
      AuthenticationTypeSelectionChanged(m_cbAuthType, null);
      if (!bIsNew)
      {
        m_txtUserName.Enabled = false;
        if (u.AuthenticationType == AuthenticationType.LOCAL)
        {
          m_chbExpirePw.Checked = u.PasswordExpire;
        }
        else if (u.AuthenticationType == AuthenticationType.GLOBAL)
        {
          m_txtGlobalName.Text = u.GlobalName;
        }
        m_chbLockAccount.Checked = (u.LockAccount == LockAccount.LOCKED) ? true : false;
      }
      else
      {
        m_chbExpirePw.Checked = false;
        m_chbLockAccount.Checked = false;
      }
      TableSpaceCollection tablespaces = m_uilUserDesDocData.GetTablespaces();
      // Clear stops a refresh from adding rows twice. Loading inside Begin/EndLoadData holds back
      // notifications until all rows are in.
      m_dtData.BeginLoadData();
      m_dtData.Clear();
      string strTablespace;
      TableSpaceQuotaDetails quota;
      DataRow dr;
      foreach (TableSpace ts in tablespaces)
      {
        strTablespace = ts.Name;
        dr = m_dtData.NewRow();
        dr[m_nTablespaceColIndex] = strTablespace;
        if (!bIsNew)
        {
          if (u.DefaultTableSpace.Equals(strTablespace))
          {
            dr[m_nDefaultColIndex] = true;
          }
          if (u.TemporaryTableSpace.Equals(strTablespace))
          {
            dr[m_nTempColIndex] = true;
          }
          quota = u.TableSpaceQuotaDetailsColl[strTablespace];
          if (quota != null)
          {
            // A stored quota is shown as UNLIMITED or as its number, for example 500 with MB. Rows
            // without a quota keep the column defaults NONE and KB.
            dr[m_nQuotaColIndex] = quota.Unlimited ? m_strUnlimited : quota.MaxBytes.ToString();
            dr[m_nUnitColIndex] = (quota.MemoryUnit == MemoryUnit.MB) ? m_strMBytes : m_strKBytes;
          }
        }
        m_dtData.Rows.Add(dr);
      }
      m_dtData.EndLoadData();
      // Marks the rows just loaded as Unchanged, so only edits made after this count as pending
      // changes in m_dtData.
      m_dtData.AcceptChanges();

      OracleUIVDataGridViewRadioButtonCell cell;
      TableSpace ts1;
      // Pairs grid row i with tablespaces[i], which matches because rows were added in the
      // collection's order. Only PERMANENT tablespaces can be the default and only TEMPORARY ones
      // can be the temporary tablespace.
      for (int i = 0; i < m_dgvTablespaces.RowCount; i++)
      {
        ts1 = tablespaces[i];
        cell = (m_dgvTablespaces[m_nDefaultColIndex, i]) as OracleUIVDataGridViewRadioButtonCell;
        cell.Enabled = ((ts1.Contents == TableSpaceContents.PERMANENT) ? true : false);
        cell = (m_dgvTablespaces[m_nTempColIndex, i]) as OracleUIVDataGridViewRadioButtonCell;
        cell.Enabled = ((ts1.Contents == TableSpaceContents.TEMPORARY) ? true : false);
      }
    }
    #region Tablespaces Grid
    /// <summary>
    /// Builds m_dtData and the grid side by side, one DataColumn and one grid column at a time,
    /// linked by column name. The add order gives indices 0 to 4, which must match the
    /// m_n...ColIndex fields.
    /// </summary>
    internal void PopulateTablespacesGrid()
    {
      m_dtData = new DataTable();

      DataColumn dcCol = m_dtData.Columns.Add();
      dcCol.ColumnName = m_strColNameTablespace;
      dcCol.DataType = typeof(System.String);
      dcCol.ReadOnly = true;
      DataGridViewTextBoxColumn tcCol = new DataGridViewTextBoxColumn();
      tcCol.DataPropertyName = m_strColNameTablespace;
      tcCol.HeaderText = OracleSVCRes.GetString(OracleRESStr.GridCaptionTablespace);
      tcCol.ReadOnly = true;
      tcCol.SortMode = DataGridViewColumnSortMode.NotSortable;
      m_dgvTablespaces.Columns.Add(tcCol);

      dcCol = m_dtData.Columns.Add();
      dcCol.ColumnName = m_strColNameDefault;
      dcCol.DataType = typeof(System.Boolean);
      // New rows start with both radio columns false; the quota and unit columns below default to
      // NONE and KB.
      dcCol.DefaultValue = false;
      OracleUIVDataGridViewRadioButtonColumn rbtnCol = new OracleUIVDataGridViewRadioButtonColumn();
      rbtnCol.DataPropertyName = m_strColNameDefault;
      rbtnCol.HeaderText = OracleSVCRes.GetString(OracleRESStr.GridCaptionDefault);
      m_dgvTablespaces.Columns.Add(rbtnCol);

      dcCol = m_dtData.Columns.Add();
      dcCol.ColumnName = m_strColNameTemp;
      dcCol.DataType = typeof(System.Boolean);
      dcCol.DefaultValue = false;
      rbtnCol = new OracleUIVDataGridViewRadioButtonColumn();
      rbtnCol.DataPropertyName = m_strColNameTemp;
      rbtnCol.HeaderText = OracleSVCRes.GetString(OracleRESStr.GridCaptionTemporary);
      m_dgvTablespaces.Columns.Add(rbtnCol);

      dcCol = m_dtData.Columns.Add();
      dcCol.ColumnName = m_strColNameQuota;
      dcCol.Caption = OracleSVCRes.GetString(OracleRESStr.GridCaptionQuotasize);
      dcCol.DataType = typeof(System.String);
      dcCol.DefaultValue = m_strNone;
      OracleUIVDataGridViewComboBoxColumn cmbCol = new OracleUIVDataGridViewComboBoxColumn();
      cmbCol.DataPropertyName = m_strColNameQuota;
      cmbCol.HeaderText = OracleSVCRes.GetString(OracleRESStr.GridCaptionQuotasize);
      m_dgvTablespaces.Columns.Add(cmbCol);

      dcCol = m_dtData.Columns.Add();
      dcCol.ColumnName = m_strColNameUnit;
      dcCol.Caption = OracleSVCRes.GetString(OracleRESStr.GridCaptionUnit);
      dcCol.DataType = typeof(System.String);
      dcCol.DefaultValue = m_strKBytes;
      cmbCol = new OracleUIVDataGridViewComboBoxColumn();
      cmbCol.DataPropertyName = m_strColNameUnit;
      cmbCol.HeaderText = OracleSVCRes.GetString(OracleRESStr.GridCaptionUnit);
      m_dgvTablespaces.Columns.Add(cmbCol);

      // Binding happens after all columns exist, so the grid uses these columns instead of
      // generating its own.
      m_dgvTablespaces.DataSource = m_dtData;
    }

    /// <summary>
    /// Rebuilds the shared combo editing control each time it opens: the quota column gets an
    /// editable list (NONE, UNLIMITED or up to 10 typed characters), the unit column a fixed KB/MB
    /// list. The current cell text, or empty for null, becomes the starting value.
    /// </summary>
    private void OnTalbespacesGridEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
    {
      if ((m_dgvTablespaces.CurrentCell.ColumnIndex == m_nQuotaColIndex) ||
        (m_dgvTablespaces.CurrentCell.ColumnIndex == m_nUnitColIndex))
      {
        OracleUIVComboBoxEditingControl cmbCtrl = (e.Control) as OracleUIVComboBoxEditingControl;
        if (cmbCtrl != null)
        {
          cmbCtrl.Items.Clear();
          if (m_dgvTablespaces.CurrentCell.ColumnIndex == m_nQuotaColIndex)
          {
            cmbCtrl.DropDownStyle = ComboBoxStyle.DropDown;
            cmbCtrl.Items.Add(m_strNone);
            cmbCtrl.Items.Add(m_strUnlimited);
            cmbCtrl.MaxLength = 10;
            // Removing the handler before adding it keeps a reused editing control from getting it
            // more than once.
            cmbCtrl.KeyPress -= new KeyPressEventHandler(OnDataGridViewComboBoxKeyPress);
            cmbCtrl.KeyPress += new KeyPressEventHandler(OnDataGridViewComboBoxKeyPress);
          }
          else
          {
            cmbCtrl.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbCtrl.Items.Add(m_strKBytes);
            cmbCtrl.Items.Add(m_strMBytes);
          }
          string strVal = m_dgvTablespaces.CurrentCell.Value as string;
          cmbCtrl.InitialValue = (strVal == null) ? string.Empty : strVal;
        }
      }
    }

    /// <summary>
    /// Keeps each radio column to one checked row. When a cell becomes true, every other row in
    /// that column is set to false. Those writes raise this event again with false values, which
    /// skip the loop, so it goes only one level deep.
    /// </summary>
    private void OnTalbespacesGridCellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
      if ((e.ColumnIndex == m_nDefaultColIndex) || (e.ColumnIndex == m_nTempColIndex))
      {
        if ((bool)m_dgvTablespaces[e.ColumnIndex, e.RowIndex].Value)
        {
          for (int counter = 0; counter < m_dgvTablespaces.Rows.Count; counter++)
          {
            if (counter != e.RowIndex)
            {
              m_dgvTablespaces[e.ColumnIndex, counter].Value = false;
            }
          }
        }
      }
    }

    /// <summary>
    /// Lets through only digits ('0' to '9' are 48 to 57), Backspace, Keys.Cancel (char 3, the
    /// Ctrl+C character) and the listed control characters. Setting Handled drops any other key.
    /// Pasted text is not filtered here, so ValidateQuota still checks the value.
    /// </summary>
    private void OnDataGridViewComboBoxKeyPress(object sender, KeyPressEventArgs e)
    {
      if ((e.KeyChar < 48) || (e.KeyChar > 57))
      {
        // Ctrl+V, Ctrl+X and Ctrl+Z arrive as control characters 22, 24 and 26.
        if ((e.KeyChar != (char)Keys.Back) && (e.KeyChar != (char)Keys.Cancel) &&
          (e.KeyChar != (char)22) &&
          (e.KeyChar != (char)24) &&
          (e.KeyChar != (char)26))
        {
          e.Handled = true;
        }
      }
    }

    /// <summary>
    /// Writes the form back into the user object and returns false, after a message box, when the
    /// quota text or the passwords fail. Fields assigned before a failing check stay assigned.
    /// </summary>
    private bool UpdateOmoObject()
    {
      // A quota being typed is not yet in m_dtData. It is checked here, a blank becomes NONE, and
      // EndEdit commits it so the row loop below reads it.
      if (m_dgvTablespaces.IsCurrentCellInEditMode && m_dgvTablespaces.CurrentCell.ColumnIndex == m_nQuotaColIndex)
      {
        OracleUIVComboBoxEditingControl cmbCtrl = m_dgvTablespaces.EditingControl
          as OracleUIVComboBoxEditingControl;
        if (cmbCtrl != null)
        {
          if (cmbCtrl.Text != null && cmbCtrl.Text.Length > 0)
          {
            if (!ValidateQuota(cmbCtrl.Text))
            {
              return false;
            }
          }
          else
          {
            cmbCtrl.Text = m_strNone;
          }
        }
        m_dgvTablespaces.EndEdit();
      }
      User u = m_uilUserDesDocData.OmoUserObj;
      bool bIsNew = (u.State == ObjectState.CLEAN) ? false : true;
      if (bIsNew)
      {
        u.Name = m_txtUserName.Text;
      }
      if (m_cbProfile.Text.Length > 0)
      {
        u.Profile = m_cbProfile.Text;
      }
      if (m_cbAuthType.SelectedIndex == 0)//Local
      {
        // Both boxes must be filled for a new user or for an existing user who is switching to
        // LOCAL. An existing LOCAL user can leave both blank, which passes the match check below.
        if (bIsNew || (!bIsNew && m_currentAuthType != AuthenticationType.LOCAL))
        {
          if (m_txtPw.Text.Length == 0 || m_txtConfirmPw.Text.Length == 0)
          {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUIVUserDesDocView.UpdateOmoObject",
                "Password and Confirm password fields can not be blank", 0, null);
            OracleUILGlobal.VSGPkg.ShowMessageBox(string.Empty,
                OracleSVCRes.GetString(OracleRESStr.MsgErrorBlankPassword),
                0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
            return false;
          }
        }
        if (m_txtPw.Text != m_txtConfirmPw.Text)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUIVUserDesDocView.UpdateOmoObject",
              "Password and Confirm Password do not match", 0, null);
          OracleUILGlobal.VSGPkg.ShowMessageBox(string.Empty,
              OracleSVCRes.GetString(OracleRESStr.MsgErrorConfirmPassword),
              0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
          // A mismatch clears both boxes, so the password has to be typed again.
          m_txtPw.Text = string.Empty;
          m_txtConfirmPw.Text = string.Empty;
          return false;
        }
        u.AuthenticationType = AuthenticationType.LOCAL;
        u.Password = m_txtPw.Text;
        u.PasswordExpire = m_chbExpirePw.Checked;
      }
      else if (m_cbAuthType.SelectedIndex == 1)//OS
      {
        u.AuthenticationType = AuthenticationType.OS;
        u.PasswordExpire = false;
      }
      else// Global
      {
        u.AuthenticationType = AuthenticationType.GLOBAL;
        if (m_txtGlobalName.Text != null)
        {
          u.GlobalName = m_txtGlobalName.Text;
        }
        u.PasswordExpire = false;
      }
      u.LockAccount = (m_chbLockAccount.Checked) ? LockAccount.LOCKED : LockAccount.UNLOCKED;
      //reset asigment fields otherwise error is raised that user is already assigned to the default tablespace
      if (bIsNew)
      {
        u.DefaultTableSpace = string.Empty;
        u.TemporaryTableSpace = string.Empty;
      }

      string strTablespace, strQuota, strUnit;
      TableSpaceQuotaDetails quota;
      // The last checked row in each radio column sets the default or temporary tablespace. If a
      // new user has no checked row, that field stays empty as reset above.
      foreach (DataRow dr in m_dtData.Rows)
      {
        strTablespace = dr[m_nTablespaceColIndex] as string;
        if ((bool)dr[m_nDefaultColIndex])
        {
          u.DefaultTableSpace = strTablespace;
        }
        if ((bool)dr[m_nTempColIndex])
        {
          u.TemporaryTableSpace = strTablespace;
        }
        strQuota = dr[m_nQuotaColIndex] as string;
        quota = u.TableSpaceQuotaDetailsColl[strTablespace];

        // Empty or NONE removes any existing quota entry, and UNLIMITED only sets the flag. Any
        // other text is read as a number with the row's unit, so "500" with MB gives MaxBytes 500
        // in MB.
        if (strQuota.Length > 0 && !strQuota.Equals(m_strNone))
        {
          if (quota == null)
          {
            quota = new TableSpaceQuotaDetails(strTablespace);
            u.TableSpaceQuotaDetailsColl.Add(quota);
          }
          if (strQuota.Equals(m_strUnlimited))
          {
            quota.Unlimited = true;
          }
          else
          {
            quota.Unlimited = false;
            quota.MaxBytes = new OracleDecimal(strQuota);
            strUnit = dr[m_nUnitColIndex] as string;
            quota.MemoryUnit = strUnit.Equals(m_strKBytes) ? MemoryUnit.KB : MemoryUnit.MB;
          }
        }
        else if (quota != null)
        {
          u.TableSpaceQuotaDetailsColl.Remove(quota);
        }
      }
      return true;
    }
    #endregion
    /// <summary>
    /// Normalises the typed name and rejects it if a designer is already open for that user on the
    /// same connection. On rejection or a parse error it cancels focus change and restores the last
    /// accepted name. ClearUndo stops undo from bringing back the rejected text.
    /// </summary>
    private void UsernameTextbox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      TextBox textBox = sender as TextBox;
      string strUsername = null;
      string strUserNameObjName = null;
      try
      {
        OracleUIVHelper.ParseIdentifier(textBox.Text, out strUserNameObjName, true);
        strUsername = OracleUIVHelper.FormatIdentifier(strUserNameObjName);
        string strCaption = string.Empty;
        string drivingDocId = OracleUILDocDataBase.GetDocId(strUserNameObjName, string.Empty,
             "User", m_uilUserDesDocData.ConnCtx.UILConn.Id);
        if (OracleUILHelper.IsDesignerOpen(drivingDocId, out strCaption, m_uilUserDesDocData))
        {
          ShowErrorDialog(strCaption);
          e.Cancel = true;
          textBox.Text = OracleUIVHelper.FormatIdentifier(m_committedUserName);
          textBox.ClearUndo();
        }
        else
        {
          textBox.Text = strUsername;
          // Stores the parsed, unformatted name, the same form SetDefaultValues takes from the
          // user object.
          m_committedUserName = strUserNameObjName;
          textBox.ClearUndo();
        }
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVUserDesDocView.UsernameTextbox_Validating",
            string.Format("Invalid value {0} specified", textBox.Text), 0, ex);
        OracleUILGlobal.VSGPkg.ShowMessageBox(this.Text,
            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified), textBox.Text),
            0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
        e.Cancel = true;
        textBox.Text = OracleUIVHelper.FormatIdentifier(m_committedUserName);
        textBox.ClearUndo();
        return;
      }
    }
    /// <summary>
    /// A false result from UpdateOmoObject cancels the save, so the base save logic never sees a
    /// user object that failed validation.
    /// </summary>
    protected override void OnDocDataSaving(object sender, OracleUILDocDataSaveEventArgs args)
    {
      if (UpdateOmoObject())
      {
        base.OnDocDataSaving(sender, args);
      }
      else
      {
        args.Cancel = true;
      }
    }
    protected override bool OnPreviewSQL()
    {
      // The preview uses the same write-back, so the SQL shown matches the current controls and is
      // skipped when validation fails.
      return UpdateOmoObject();
    }
    protected void OnTablespacesGridKeyDown(object sender, KeyEventArgs e)
    {
      // For an existing object, Escape is swallowed on the two radio columns.
      if ((e.KeyCode == Keys.Escape) && (!m_uilDocData.IsNew))
      {
        if ((m_dgvTablespaces.CurrentCell.ColumnIndex == m_nDefaultColIndex) ||
        (m_dgvTablespaces.CurrentCell.ColumnIndex == m_nTempColIndex))
        {
          e.Handled = true;
        }
      }
    }
    private void OnTablespacesGridCellEnter(object sender, DataGridViewCellEventArgs e)
    {
      // A mouse click that lands on the current cell opens the combo editing control's list at
      // once, if that cell's editor is a combo.
      if (m_dgvTablespaces.IsCellEnterThrougMouse && (e.RowIndex == m_dgvTablespaces.CurrentCell.RowIndex)
        && (e.ColumnIndex == m_dgvTablespaces.CurrentCell.ColumnIndex))
      {
        OracleUIVComboBoxEditingControl cmbCtrl = m_dgvTablespaces.EditingControl
          as OracleUIVComboBoxEditingControl;
        if (cmbCtrl != null)
        {
          cmbCtrl.DroppedDown = true;
        }
      }
    }
    /// <summary>
    /// NONE and UNLIMITED are accepted as they are; anything else must parse as an int. The
    /// 10-character limit still allows "9999999999", which is above int.MaxValue (2147483647), so
    /// int.Parse throws and the value is rejected with a warning.
    /// </summary>
    bool ValidateQuota(string strQuota)
    {
      bool bIsValid = true;
      if (!strQuota.Equals(m_strNone) && !strQuota.Equals(m_strUnlimited))
      {
        try
        {
          int.Parse(strQuota);
        }
        catch (Exception ex)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
              "OracleUIVUserDesDocView.OnTablespacesGridCellValidating",
              string.Format("Invalid value {0} specified", strQuota), 0, ex);
          OracleUILGlobal.VSGPkg.ShowMessageBox(this.Text,
              string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified), strQuota),
              0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
          bIsValid = false;
        }
      }
      return bIsValid;
    }
    private void OnTablespacesGridCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
    {
      if (e.ColumnIndex == m_nQuotaColIndex)
      {
        string strQuota = e.FormattedValue as string;
        // A blank quota is not an error: the editor text becomes NONE, which UpdateOmoObject
        // treats as no quota.
        if (strQuota == null || strQuota.Length <= 0)
        {
          OracleUIVComboBoxEditingControl cmbCtrl = m_dgvTablespaces.EditingControl
            as OracleUIVComboBoxEditingControl;
          if (cmbCtrl != null)
          {
            cmbCtrl.Text = m_strNone;
          }
        }
        else
        {
          // Cancelling keeps focus in the cell until the quota is valid.
          e.Cancel = !(ValidateQuota(strQuota));
        }
      }
    }
    protected override void OnDocDataRefreshed(object sender, OracleUILDocDataRefreshEventArgs args)
    {
      // Controls are reloaded from the refreshed user object before the base handler runs.
      SetDefaultValues();
      base.OnDocDataRefreshed(sender, args);
    }
    protected void OnPasswordModified(object sender, EventArgs e)
    {
      // For an existing user whose stored password is expired, the expire checkbox is usable only
      // while either password box has text. When both are cleared it goes back to the stored value
      // and is disabled again.
      if (m_uilUserDesDocData.OmoUserObj.State == ObjectState.CLEAN && m_uilUserDesDocData.OmoUserObj.PasswordExpire)
      {
        if (m_txtPw.Text.Length > 0 || m_txtConfirmPw.Text.Length > 0)
        {
          m_chbExpirePw.Enabled = true;
        }
        else
        {
          m_chbExpirePw.Checked = m_uilUserDesDocData.OmoUserObj.PasswordExpire;
          m_chbExpirePw.Enabled = false;
        }
      }
    }
    /// <summary>
    /// Normalises a typed profile identifier. On a parse error the box is cleared but focus may
    /// still move on. UpdateOmoObject skips an empty profile, so the user keeps their profile.
    /// </summary>
    private void ProfileComboBox_Validating(object sender, CancelEventArgs e)
    {
      ComboBox cbox = sender as ComboBox;
      if (cbox.Text.Length > 0)
      {
        string strIdentifier = null;
        try
        {
          OracleUIVHelper.ParseIdentifier(cbox.Text, out strIdentifier, true);
          strIdentifier = OracleUIVHelper.FormatIdentifier(strIdentifier);
          cbox.Text = strIdentifier;
        }
        catch (Exception ex)
        {
          OracleSVCDbg.WriteLine(ex);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVUserDesDocView.ProfileComboBox_Validating",
              string.Format("Invalid value {0} specified", cbox.Text), 0, ex);
          OracleUILGlobal.VSGPkg.ShowMessageBox(this.Text,
              string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified), cbox.Text),
              0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
          cbox.Text = string.Empty;
          return;
        }
      }
    }
    /// <summary>
    /// Only existing objects get change tracking. The tracker is built once, watching the form
    /// controls, the grid and m_dtData, and later calls only clear its tracked changes.
    /// OnFormModified(false) then starts the form as unmodified.
    /// </summary>
    protected override void InitializeFormChangeTracker()
    {
      if (!(m_uilDocData.IsNew))
      {
        if (m_uivFrmChangeTracker == null)
        {
          ArrayList arrCtrls = new ArrayList();
          arrCtrls.Add(m_dgvTablespaces);
          m_uivFrmChangeTracker = new OracleUIVFormChangeTracker(this.Controls, arrCtrls);
          m_uivFrmChangeTracker.AddDataTables(new DataTable[] { m_dtData });
          m_dgvTablespaces.EditingControlShowing +=
            new DataGridViewEditingControlShowingEventHandler(OnEditingControlShowingAddDetailControl);
          m_uivFrmChangeTracker.FormModified +=
            new OracleUIVFormChangeTracker.FormModifiedEventHandler(OnFormModified);
        }
        else
        {
          m_uivFrmChangeTracker.ClearTrackedChanges();
        }
        OnFormModified(false);
      }
    }
  }
}
