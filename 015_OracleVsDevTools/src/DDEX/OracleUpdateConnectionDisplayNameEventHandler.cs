/*
 * Renames a Server Explorer connection so its display name follows the connection properties'
 * ConnectionName without clashing with other connections. The constructor keeps the properties and
 * subscribes to the package's Idle event. On the next Idle the handler detaches itself and finds
 * the explorer connection by the properties' display string. It then collects the other
 * connections' names and takes a free name from GenerateUniqueConnectionName.
 */
using System;
using Microsoft.Win32;
using Microsoft.VisualStudio.Shell.Interop;
using OLE = Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Package;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Framework.AdoDotNet;
using Microsoft.VisualStudio.Data.Core;

namespace Oracle.VsDevTools.DDEX
{
  internal class OracleUpdateConnectionDisplayNameEventHandler
  {
    #region Protected Variables

    protected OracleConnectionProperties m_vOCP;

    #endregion

    #region Construors

    public OracleUpdateConnectionDisplayNameEventHandler(OracleConnectionProperties ocp)
    {
      m_vOCP = ocp;
      OracleProviderUtilities.VSGPkg.Idle += new EventHandler(
        UpdateConnectionDisplayEventHandler);
    }

    #endregion

    #region Handler Method

    /// <summary>
    /// Completes the asynchroniously command execution
    /// </summary>
    private void UpdateConnectionDisplayEventHandler(object sender, System.EventArgs e)
    {
      // Detaching first makes each instance a one-shot handler, even if a later step throws.
      OracleProviderUtilities.VSGPkg.Idle -= new System.EventHandler(
        UpdateConnectionDisplayEventHandler);
      
      DataExplorerConnection explorerConnection = OracleProviderUtilities.ExplorerConnectionManager.FindConnection(
                OracleProviderUtilities.s_vFilterProvider, m_vOCP.ToDisplayString(), false);

            if (explorerConnection != null &&
          String.Compare(explorerConnection.DisplayName, m_vOCP.ConnectionName) != 0)
      {
        // Sized for every connection, but only names other than the current display name are
        // stored, so the trailing slots remain null.
        String[] availableConnections = new String[OracleProviderUtilities.ExplorerConnectionManager.Count];

        int index = 0;

        foreach (DataExplorerConnection dataExplorerConnection in
          OracleProviderUtilities.ExplorerConnectionManager)
        {
          if (explorerConnection.DisplayName != dataExplorerConnection.DisplayName)
          {
            availableConnections[index++] = dataExplorerConnection.DisplayName;
          }
        }

        explorerConnection.DisplayName = OracleUpdateConnectionDisplayNameEventHandler.GenerateUniqueConnectionName(
          availableConnections, m_vOCP.ConnectionName);
      }

      m_vOCP = null;
    }

    #endregion

    #region Private Static Methods

    /// <summary>
    /// Returns connName when no entry equals it, else connName plus 1, 2 and so on until a
    /// candidate is absent. For example, with {"ORCL", "ORCL1"} and "ORCL" it hits at 0 and tries
    /// "ORCL1" from index 1. That hits too, so it tries "ORCL2" in an empty range and returns
    /// "ORCL2".
    /// </summary>
    private static String GenerateUniqueConnectionName(
      String[] availableConnNames, String connName)
    {
      int index = 0;
      int length = 0;
      int count = 1;
      String testName = connName;

      // Must sort the available Connection names.
      Array.Sort(availableConnNames, StringComparer.Ordinal);

      index = 0;
      length = availableConnNames.Length;

      while (true)
      {
        // search for test name.
        index = Array.BinarySearch(availableConnNames, index, length, testName, StringComparer.Ordinal);

        if (index < 0)
        {
          // Name is not in use, connection name is OK.
          return testName;
        }

        // name is in use, update test name.
        testName = String.Concat(connName, count.ToString());

        // forward because we know this object is there.
        index = index + 1;
        // Once index reaches the end, length is 0 and the search returns a negative value, which
        // ends the loop.
        length = availableConnNames.Length - index;
        count = count + 1;
      }
    }

    #endregion
  }
}
