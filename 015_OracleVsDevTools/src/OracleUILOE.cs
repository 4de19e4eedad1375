/*
 * Keeps the in-memory set of connections for the explorer in a SortedList keyed by numeric id
 * strings, and mirrors it to configuration through OracleSVCCfg. The constructor wires together
 * the command target, the VS glue object, the root node and the view, then registers for solution
 * events. AddConn picks a free id, stores the connection and subscribes to its property changes so
 * that each change is rewritten to configuration; it then raises ConnAdded. RemoveConn undoes
 * these steps. Selection changes in the view swap the selected node's command target into the
 * pre-command target list.
 */
using System;
using System.Collections;

#pragma warning disable 414
namespace Oracle.VsDevTools
{
    public class OracleUILOE
    {
        public event EventHandler Initialized;

        public readonly OracleVSGOE VSGOE;
        public readonly OracleUIVOE UIVOE;
        public readonly OracleUILRootNode RootNode;
        public readonly OracleVSGCmdTarget VSGCmdTarget;
        public readonly ICollection UILConns;
        /// <summary>
        /// Keys are the id strings assigned in AddConn and values are the OracleUILConn objects.
        /// UILConns is set to this list's Values, a live view that reflects later adds and removes.
        /// </summary>
        private System.Collections.SortedList m_uilConns;

        public OracleUILOE() : this(false) {}

        public OracleUILOE(bool noTempSolution)
        {
            bool visualStudioInitialized = false;
            try
            {
                m_uilConns = new System.Collections.SortedList();
                UILConns = m_uilConns.Values;
                VSGCmdTarget = new OracleVSGCmdTarget();
                // VSGOE receives this before RootNode and UIVOE are assigned, so those fields are
                // still null while it is constructed.
                VSGOE = new OracleVSGOE(this);
                RootNode = new OracleUILRootNode();
                UIVOE = new OracleUIVOE(this);
                // From here on, each selection change in the view reroutes commands through
                // OnSelectedUILNodeChanged.
                UIVOE.SelectedUILNodeChanged += new EventHandler(OnSelectedUILNodeChanged);
                // UIVOE, created just above, is the handler here; others cannot attach before
                // construction.
                EventHandler handlers = Initialized;
                if (handlers != null)
                    handlers(this, new EventArgs());
                // Solution events are registered last, once the view and its selection handler are
                // in place.
                VSGOE.RegisterForSolutionEvents(noTempSolution);

                // The flag becomes true only if every step above completed; if any step throws,
                // the assert in finally sees false while the exception keeps propagating.
                visualStudioInitialized = true;
            }
            finally
            {
                OracleSVCDbg.Assert(visualStudioInitialized);
            }
        }

        public OracleUILConn GetConn(string connName)
        {
            // Linear scan with an exact, case-sensitive name match; the first match is returned,
            // and null means the name is free.
            foreach (OracleUILConn conn in m_uilConns.Values)
                if (conn.Name == connName)
                    return conn;

            return null;
        }

        /// <summary>
        /// Returns the internal list itself, so changes made through it skip the configuration
        /// writes and events in AddConn and RemoveConn.
        /// </summary>
        public System.Collections.SortedList GetAllConns()
        {
            return m_uilConns;
        }

        public OracleUILConn GetConnWithId(string connId)
        {
            return DDEX_Interface.OracleProviderInterfaceUtilities.FindPackageConnection(connId);
        }

        public string GetUniqueConnName(string prefix, string suffix)
        {
            string connName;

            // Example: prefix "Conn" and an empty suffix give "Conn" if free, otherwise "Conn1",
            // "Conn2" and so on until GetConn finds no match.
            if (GetConn(connName = prefix + suffix) == null)
                return connName;

            int n = 1;
            while (GetConn(connName = prefix + n + suffix) != null)
                n++;

            return connName;
        }

        public void AddConn(OracleUILConn conn)
        {
            // conn.Id must be null on entry, because the id is assigned in AddConnInternal.
            OracleSVCDbg.ThrowIf(conn.Id != null);

            // Ids already in configuration are sorted so BinarySearch can test them; ids compare
            // as strings, but sort and search use the same ordering, so the lookup stays
            // consistent.
            string[] connIds = OracleSVCCfg.ReadConnIds();
            Array.Sort(connIds);

            string connId = String.Empty;
            int n = 0;
            // Picks the smallest n whose text is neither in configuration nor in m_uilConns.
            // Example: configured ids {"0","2"} and an empty list give "1".
            while (true)
            {
                connId = n.ToString();
                int index = Array.BinarySearch(connIds, connId);
                if (index < 0 && m_uilConns[connId] == null)
                    break;
                n++;
            }

            // The connection joins the list and ConnAdded fires before the configuration write; a
            // failed write is only logged, so the connection stays in memory.
            AddConnInternal(conn, connId);
            try
            {
                OracleSVCCfg.WriteConnCfg(conn);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
            }
        }
        
        private void AddConnInternal(OracleUILConn conn, string connId)
        {
            try
            {
                // SortedList.Add throws on an existing key; the exception is logged and the id,
                // handler and event steps below still run.
                m_uilConns.Add(connId, conn);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
            }

            conn.Id = connId;
            // RemoveConnInternal detaches this with an equal delegate (same method, same
            // instance), which C# delegate removal matches.
            conn.PropsChanged += new OracleUILConnPropsChangedEventHandler(OnConnPropsChanged);

            // A handler's exception is logged rather than passed to AddConn's caller; handlers
            // after the throwing one in the invocation list are not called.
            if (ConnAdded != null)
                try
                {
                    ConnAdded(this, new OracleUILConnEventArgs(conn));
                }
                catch (Exception ex)
                {
                    OracleSVCDbg.WriteLine(ex);
                }
        }

        public void RemoveConn(OracleUILConn conn)
        {
            try
            {
                // Configuration is only touched for a connection that was given an id; a failure
                // there is logged and the in-memory removal still runs.
                if (conn.Id != null)
                    OracleSVCCfg.RemConnCfg(conn);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
            }
            
            RemoveConnInternal(conn);
        }
      
        private void RemoveConnInternal(OracleUILConn conn)
        {
            conn.PropsChanged -= new OracleUILConnPropsChangedEventHandler(OnConnPropsChanged);

            // ConnRemoved fires while the connection is still in the list and still carries its
            // Id, so handlers can look it up.
            if (ConnRemoved != null)
                try
                {
                    ConnRemoved(this, new OracleUILConnEventArgs(conn));
                }
                catch (Exception ex)
                {
                    OracleSVCDbg.WriteLine(ex);
                }

            if (conn.Id != null)
            {
                m_uilConns.Remove(conn.Id);
            }
            // Clearing Id lets the same object pass the null-Id precondition of AddConn again.
            conn.Id = null;
        }

        /// <summary>
        /// Each property change on a listed connection rewrites its whole configuration entry;
        /// write failures are only logged.
        /// </summary>
        private void OnConnPropsChanged(object source, OracleUILConnPropsChangedEventArgs args)
        {
            try
            {
                OracleSVCCfg.WriteConnCfg(args.Conn);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
            }
        }

        /// <summary>
        /// Command target of the previously selected node, kept so it can be removed from
        /// PreCmdTargets on the next selection change.
        /// </summary>
        private OracleVSGCmdTarget m_oldSelCmdTarget;
        private void OnSelectedUILNodeChanged(object sender, System.EventArgs e)
        {
            // BeginUpdate and EndUpdate bracket the remove-then-add; finally makes sure EndUpdate
            // runs even if either step throws.
            VSGCmdTarget.BeginUpdate();

            try
            {
                if (m_oldSelCmdTarget != null)
                    VSGCmdTarget.PreCmdTargets.RemoveCmdTarget(m_oldSelCmdTarget);

                OracleUILNodeBase node = UIVOE.SelectedUILNode;
                if (node != null)
                {
                    m_oldSelCmdTarget = node.CmdTarget;
                    VSGCmdTarget.PreCmdTargets.AddCmdTarget(m_oldSelCmdTarget);
                }
            }

            finally
            {
                VSGCmdTarget.EndUpdate();
            }
        }

        public event OracleUILConnEventHandler ConnAdded;
        public event OracleUILConnEventHandler ConnRemoved;

        public OracleUILConn FindConnection(string userName, Oracle.Management.Omo.DBAPrivilegeType userRole, string tnsAlias)
        {
            System.Collections.SortedList uilConnList = GetAllConns();
            foreach (System.Collections.DictionaryEntry de in uilConnList)
            {
                OracleUILConn cconn = (OracleUILConn)de.Value;
                // UserId is compared case-insensitively through ToLower, while TnsAlias and Role
                // must match exactly; the first match in key order wins.
                if (cconn.UserId.ToLower() == userName.ToLower() &&
                    cconn.TnsAlias == tnsAlias &&
                    cconn.Role == userRole)
                    return cconn;
            }
            return null;
        }
    }

}
#pragma warning restore 414
