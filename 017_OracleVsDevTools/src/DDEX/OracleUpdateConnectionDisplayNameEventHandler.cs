/*
 * Corrects the Server Explorer display name of a connection once the shell is next idle. The
 * constructor subscribes to the package's Idle event. The handler then removes itself and finds
 * the explorer connection for the stored properties. If that connection's display name differs
 * from the configured name, it is renamed to a name that no other connection uses.
 */
using System;
using Microsoft.VisualStudio.Data;
using Oracle.VsDevTools.DDEX;  
using Oracle.VsDevTools.DDEX_Interface;  

namespace Oracle.VsDevTools.DDEX
{
    class OracleUpdateConnectionDisplayNameEventHandler
    {
        protected OracleConnectionProperties m_vOCP;

        public OracleUpdateConnectionDisplayNameEventHandler(OracleConnectionProperties ocp)
        {
            m_vOCP = ocp;
            OracleProviderUtilities.VSGPkg.Idle += new EventHandler(UpdateConnectionDisplayEventHandler);
        }

        void UpdateConnectionDisplayEventHandler(object sender, EventArgs e)
        {
            // Unsubscribing first makes the handler run only once for each instance.
            OracleProviderUtilities.VSGPkg.Idle -= new EventHandler(UpdateConnectionDisplayEventHandler);

            DataExplorerConnection dataExplorerConnection = OracleProviderUtilities.ExplorerConnectionManager.FindConnection(OracleProviderUtilities.s_vFilterProvider, m_vOCP.ToDisplayString(), false);
            if ((dataExplorerConnection != null) && (String.Compare(dataExplorerConnection.DisplayName, m_vOCP.ConnectionName) != 0))
            {
                // The array is sized for every connection, but entries that match the current name
                // are skipped, so the unused slots stay null. Ordinal sorting puts these nulls
                // first, where a search for a name never matches them.
                string[] availableConnNames = new string[OracleProviderUtilities.ExplorerConnectionManager.Count];
                int count = 0;

                foreach (DataExplorerConnection connection in OracleProviderUtilities.ExplorerConnectionManager)
                {
                    if (dataExplorerConnection.DisplayName != connection.DisplayName)
                    {
                        availableConnNames[count++] = connection.DisplayName;
                    }
                }

                dataExplorerConnection.DisplayName = GenerateUniqueConnectionName(availableConnNames, m_vOCP.ConnectionName);
            }

            m_vOCP = null;

        }

        static string GenerateUniqueConnectionName(string[] availableConnNames, string connName)
        {
            string uniqueName = connName;

            Array.Sort<string>(availableConnNames, StringComparer.Ordinal);

            int index = 0;
            int length = availableConnNames.Length;
            int tag = 1;

            while (true)
            {
                index = Array.BinarySearch<string>(availableConnNames, 0, length, uniqueName, StringComparer.Ordinal);

                if (index < 0)
                    return uniqueName;

                // Each clash appends the next number. For example, for HR when HR and HR1 are
                // taken, the search tries HR, then HR1, then returns HR2.
                uniqueName = connName + tag.ToString();
                ++tag;
            }
        }
    }
}
