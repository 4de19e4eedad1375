using System;
using System.Collections;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Oracle UI Layer object environment (class). There should be at most one of 
    /// these objects existing at any one time.
    /// </summary>
    public class OracleUILOE
    {
        /// <summary>
        /// Oracle UI Layer root node. Exposed as a public member for easy access.
        /// </summary>
        public readonly OracleUILRootNode RootNode;

        /// <summary>
        /// Oracle VSG object environment. Exposed as a public member for easy access.
        /// </summary>
        public readonly OracleVSGOE VSGOE;

        /// <summary>
        /// UI Layer initialized event.
        /// </summary>
        public event System.EventHandler Initialized;

        /// <summary>
        /// UI Layer connection added event.
        /// </summary>
        public event OracleUILConnEventHandler ConnAdded;

        /// <summary>
        /// UI Layer connection removed event.
        /// </summary>
        public event OracleUILConnEventHandler ConnRemoved;

        /// <summary>
        /// Constructor.
        /// </summary>
        public OracleUILOE() : this(false)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="noTempSolution">Do not create a temporary Solution if one
        /// does not exist. If such a Solution exists already, it is treated the
        /// same as any other Solution.</param>
        public OracleUILOE(bool noTempSolution)
        {
            // Set true only after the last step, so the assert in finally fires whenever
            // construction throws. The exception itself still propagates.
            bool initialized;

            initialized = false;

            try
            {
                // UILConns takes SortedList.Values, which is a live read-only view. Connections
                // added or removed later show up in it, so the list must exist before that line.
                m_uilConns = new SortedList();
                UILConns = m_uilConns.Values;
                VSGCmdTarget = new OracleVSGCmdTarget();
                VSGOE = new OracleVSGOE(this);
                RootNode = new OracleUILRootNode();
                UIVOE = new OracleUIVOE(this);
                UIVOE.SelectedUILNodeChanged += new EventHandler(OnSelectedUILNodeChanged);
                
                if (Initialized != null)
                    {
                        Initialized(this, new EventArgs());
                    }
                // Registered last, once the connection list, command target and VSG environment
                // all exist.
                VSGOE.RegisterForSolutionEvents(noTempSolution);
                
                initialized = true;
            }
            finally
            {
                OracleSVCDbg.Assert(initialized);
            }
        }

        /// <summary>
        /// Gets (finds) the connection with the specified name.
        /// </summary>
        /// <param name="connName">Connection name.</param>
        /// <returns>Reference to the OracleUILConn object. If not found,
        /// returns null.</returns>
        public OracleUILConn GetConn(string connName)
        {
            // The list is keyed by Id, not by name, so this is a linear scan. Names are compared
            // case-sensitively and the first match wins.
            foreach (OracleUILConn conn in m_uilConns.Values)
            {
                if (conn.Name == connName)
                {
                    return conn;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets all connections.
        /// </summary>
        /// <returns>SortedList containing all existing UI Layer connections.</returns>
        public SortedList GetAllConns()
        {
            return m_uilConns;
        }
        /// <summary>
        /// Gets (finds) the connection with the specified ID.
        /// </summary>
        /// <param name="connId">Connection ID.</param>
        /// <returns>Reference to the OracleUILConn object. If not found,
        /// returns null.</returns>
        public OracleUILConn GetConnWithId(string connId)
        {
            // The lookup by Id goes through the provider utilities, not through m_uilConns.
            return DDEX_Interface.OracleProviderInterfaceUtilities.FindPackageConnection(connId);
        }

        /// <summary>
        /// Returns a unique connection name using the specified prefix and
        /// suffix. A unique connection name is one that does not already exist
        /// in the UI Layer in addition to prefix, suffix and its resulting
        /// connection name.
        /// </summary>
        /// <param name="prefix">Unique connection name prefix part.</param>
        /// <param name="suffix">Unique connection name suffix part.</param>
        /// <returns>Unique connection name.</returns>
        public string GetUniqueConnName(string prefix, string suffix)
        {
            // The counter goes between prefix and suffix. For example, with prefix "Conn" and
            // suffix "" the result is "Conn" if that name is free, otherwise "Conn1", then
            // "Conn2", and so on.
            string uniqueName;

            if (GetConn(uniqueName = (prefix + suffix)) == null)
            {
                return uniqueName;
            }

            int i = 1;
            while (GetConn(uniqueName = (prefix + i + suffix)) != null)
            {
                i++;
            }

            return uniqueName;
        }

        /// <summary>
        /// Adds a new connection.
        /// </summary>
        /// <param name="conn">Existing connection.</param>
        public void AddConn(OracleUILConn conn)
        {
            // Find a free connection ID.
            OracleSVCDbg.ThrowIf(conn.Id != null);
            // The connection must not already have an Id. The new Id is the smallest non-negative
            // integer whose string form is in neither the saved config nor the live list. For
            // example, saved ids {"0","1","3"} give "2". The array is sorted because BinarySearch
            // needs sorted input.
            string[] connIds = OracleSVCCfg.ReadConnIds();
            Array.Sort(connIds);
            string connId = string.Empty;
            int connIdNum = 0;
            while (true)
            {
                connId = connIdNum.ToString();
                int index = Array.BinarySearch(connIds, connId);
                if (index < 0 && m_uilConns[connId] == null)
                {
                    break;
                }
                connIdNum++;
            }

            // Add the connection.
            AddConnInternal(conn, connId);

            // Save the config info.
            try
            {
                OracleSVCCfg.WriteConnCfg(conn);
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
            }
        }

        /// <summary>
        /// A duplicate key makes SortedList.Add throw. The exception is only logged, and the Id and
        /// handler are assigned anyway.
        /// </summary>
        private void AddConnInternal(OracleUILConn conn, string connId)
        {
            // Add connection to integral list.
            try
            {
                m_uilConns.Add(connId, conn);
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
            }

            // Assign the connection ID and listen for property changes.
            conn.Id = connId;
            // Subscribing here makes later property edits persist through OnConnPropsChanged.
            conn.PropsChanged += new OracleUILConnPropsChangedEventHandler(OnConnPropsChanged);

            // Send a connection add event.
            if (ConnAdded != null)
            {
                try
                {
                    // Handler exceptions are logged so the add completes. A throwing subscriber
                    // stops the later subscribers in the invocation list.
                    ConnAdded(this, new OracleUILConnEventArgs(conn));
                }
                catch (Exception e)
                {
                    OracleSVCDbg.WriteLine(e);
                }
            }
        }

        /// <summary>
        /// Removes an existing connection.
        /// </summary>
        /// <param name="conn">Existing connection.</param>
        public void RemoveConn(OracleUILConn conn)
        {
            // Remove the config info.
            try
            {
                // Connections without an Id were never saved, so there is no config entry to
                // remove. A config failure is logged and the in-memory removal still happens.
                if (conn.Id != null)
                {
                    OracleSVCCfg.RemConnCfg(conn);
                }
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
            }

            // Remove the connection.
            RemoveConnInternal(conn);
        }

        /// <summary>
        /// A new delegate instance unsubscribes correctly because delegate equality compares the
        /// target and the method.
        /// </summary>
        private void RemoveConnInternal(OracleUILConn conn)
        {
            // Stop listening for property changes.
            conn.PropsChanged -= new OracleUILConnPropsChangedEventHandler(OnConnPropsChanged);

            // Send a connection remove event.
            if (ConnRemoved != null)
            {
                // Raised while the connection is still in the list and still has its Id, so
                // handlers can read both.
                try
                {
                    ConnRemoved(this, new OracleUILConnEventArgs(conn));
                }
                catch (Exception e)
                {
                    OracleSVCDbg.WriteLine(e);
                }
            }

            // Remove connection from integral list.
            if (conn.Id != null)
            {
                m_uilConns.Remove(conn.Id);
            }
            // Cleared after removal so the connection satisfies AddConn's null-Id precondition if
            // it is added again.
            conn.Id = null;
        }

        /// <summary>
        /// Rewrites the saved config on every property change. A write failure is only logged.
        /// </summary>
        private void OnConnPropsChanged(object source, OracleUILConnPropsChangedEventArgs args)
        {
            // Update persistent state.
            try
            {
                OracleSVCCfg.WriteConnCfg(args.Conn);
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
            }
        }

        /// <summary>
        /// Swaps the previous selection's command target for the new one inside
        /// BeginUpdate/EndUpdate. The finally block makes sure EndUpdate runs even if a step
        /// throws.
        /// </summary>
        private void OnSelectedUILNodeChanged(object sender, EventArgs e)
        {
            VSGCmdTarget.BeginUpdate();
            try
            {
                if (m_oldSelCmdTarget != null)
                {
                    VSGCmdTarget.PreCmdTargets.RemoveCmdTarget(m_oldSelCmdTarget);
                }
                OracleUILNodeBase uilNode = UIVOE.SelectedUILNode;
                if (uilNode != null)
                {
                    m_oldSelCmdTarget = uilNode.CmdTarget;
                    VSGCmdTarget.PreCmdTargets.AddCmdTarget(m_oldSelCmdTarget);
                }
            }
            finally
            {
                VSGCmdTarget.EndUpdate();
            }
        }
        /// <summary>
        /// The user id is matched case-insensitively, while the TNS alias and role must match
        /// exactly. The first match in Id order wins, and userName must not be null.
        /// </summary>
        public OracleUILConn FindConnection(string userName, DBAPrivilegeType userRole, string tnsAlias)
        {
            SortedList conns = GetAllConns();

            foreach (DictionaryEntry entry in conns)
            {
                OracleUILConn conn = (OracleUILConn)entry.Value;

                if (conn.UserId.ToLower() == userName.ToLower() && conn.TnsAlias == tnsAlias && conn.Role == userRole)
                {
                    return conn;
                }
            }

            return null;
        }
        /// <summary>
        /// Keyed by Id string, so entries sort as strings. For example, "10" comes before "2".
        /// </summary>
        private SortedList m_uilConns; // Existing UI Layer connections.
        private OracleVSGCmdTarget m_oldSelCmdTarget; // Previously selected node command target.
        public readonly OracleUIVOE UIVOE;
        public readonly OracleVSGCmdTarget VSGCmdTarget;
        public readonly ICollection UILConns; // Existing UI Layer connections.
    }
}
