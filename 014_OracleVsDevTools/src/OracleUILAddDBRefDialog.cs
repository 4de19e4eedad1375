/*
 * Backs a dialog for adding a database reference. The constructor collects the connection names
 * that are not yet referenced and hands itself to a view dialog. After the dialog closes, PostRun
 * turns the chosen DBRefName into a connection string. Callers and the view exchange data through
 * the Connections, DBRefName and DBRefConnStr properties, and both lookup methods search the
 * existing-reference arrays passed to the constructor.
 */
using System;
using System.Windows.Forms;
using System.Data.Entity.Design;
using Oracle.VsDevTools.DDEX_Interface;
using System.Collections.Generic;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Class represents the add database reference dialog for handling dialog initialization, events and process results.
  /// </summary>
  internal sealed class OracleUILAddDBRefDialog : OracleUILDialogBase
  {
    /// <summary>
    /// Constructs a new OracleUILAddDBRefDialog.
    /// </summary>
    /// <param name="existingdbrefnames">Names of the existing database references.</param>
    /// <param name="existingdbrefs">Connection strings of the existing database references.</param>
    internal OracleUILAddDBRefDialog(string[] existingdbrefnames, string[] existingdbrefs)
    {
      // Starts as an empty array so Connections is never null, even when no connection is left to
      // offer.
      m_connections = new string[] { };
      m_dbRefName = string.Empty;
      m_dbRefConnStr = string.Empty;
      m_existingDBRefs = existingdbrefs;
      m_existingDBRefNames = existingdbrefnames;
      // Must run after m_existingDBRefNames is stored, because FindDBRefByName loops over it; it
      // also runs before the view is created.
      PopulateConnections();
      m_uivAddDBRefDlg = new OracleUIVAddDBRefDialog(this);
      this.UIVDialog = m_uivAddDBRefDlg;
      return;
    }

    public string[] Connections
    {
      get
      {
        return this.m_connections;
      }
      set
      {
        this.m_connections = value;
      }
    }

    public string DBRefName
    {
      get
      {
        return this.m_dbRefName;
      }
      set
      {
        this.m_dbRefName = value;
      }
    }

    public string DBRefConnStr
    {
      get
      {
        return this.m_dbRefConnStr;
      }
      set
      {
        this.m_dbRefConnStr = value;
      }
    }

    private void PopulateConnections()
    {
      string currentConnection = null;
      System.Collections.ArrayList allConnectionNamesInSE = new System.Collections.ArrayList();
      string[] allconnectionnames = null;
      OracleProviderInterfaceUtilities.GetConnectionNamesFromSE(false, out allconnectionnames);

      // With no connection names at all, m_connections stays the empty array set by the
      // constructor.
      if (allconnectionnames.Length == 0)
        return;

      foreach (string name in allconnectionnames)
      {
        currentConnection = name;
        // A name that matches an existing reference, ignoring case, is dropped; e.g. names
        // {"HR","Sales"} with existing reference "hr" leave only "Sales".
        if (FindDBRefByName(currentConnection).Length == 0)
          allConnectionNamesInSE.Add(currentConnection);
      }

      if (allConnectionNamesInSE.Count > 0)
      {
        m_connections = new string[allConnectionNamesInSE.Count];
        allConnectionNamesInSE.CopyTo(m_connections);
      }

      return;
    }

    /// <summary>
    /// Do any processing after dialog is closed.
    /// </summary>
    protected override void PostRun(DialogResult result)
    {
      //DialogResult.OK is the name correspoding to &OK menu label
      if (m_uivAddDBRefDlg.DialogResult == DialogResult.OK)
      {
        string connectionName, connectionStr;
        // Only when this lookup succeeds is DBRefConnStr set; otherwise it keeps its earlier value
        // and the dialog is not marked cancelled.
        if (OracleProviderInterfaceUtilities.GetConnectionString(this.DBRefName, out connectionStr, out connectionName))
        {
          this.DBRefConnStr = connectionStr;
          return;
        }
      }
      else
        this.SetCancelled(true);

      return;
    }

    public string FindDBRefByConnStr(string connStr)
    {
      // Both strings are compared through OracleUILConn.Equals rather than as raw text; a match
      // returns the argument itself, and no match returns an empty string.
      OracleUILConn thisConn = new OracleUILConn(connStr);
      OracleUILConn checkConn;

      foreach (string checkConnStr in m_existingDBRefs)
      {
        checkConn = new OracleUILConn(checkConnStr);
        if (checkConn.Equals(thisConn))
          return connStr;
      }
      return string.Empty;
    }

    public string FindDBRefByName(string connName)
    {
      foreach (string dbRefName in m_existingDBRefNames)
      {
        // Compares lower-cased forms and returns the stored spelling, e.g. "HR_CONN" finds
        // "hr_conn"; an empty result means not found.
        if (connName.ToLower() == dbRefName.ToLower())
          return dbRefName;
      }
      return string.Empty;
    }

    #region variable declaration
    private OracleUIVAddDBRefDialog m_uivAddDBRefDlg;
    private string[] m_connections;
    private string[] m_existingDBRefs;
    private string[] m_existingDBRefNames;
    private string m_dbRefName;
    private string m_dbRefConnStr;
    #endregion
  }
}
