using System;
using System.Collections;
using Microsoft.VisualStudio.OLE.Interop;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Class to encapsulate exec and query status on cmds (VS Commands ~ Toolbar buttons). Serves other
    /// classes that must support exec and query status. 
    /// </summary>
    public class OracleVSGCmdTarget : OracleVSGCmdTargetBase
    {
        // Cmd targets that will be asked to Exec and QueryStatus prior (usually). Is never disposed by this
        // class -- ownership is assumed by the caller -- who is responsible for disposing.
        OracleVSGCmdTargetChain m_preCmdTargets;
        // Cmd targets that will be asked to Exec and QueryStatus after (usually) this command target. Is
        // never disposed by this class -- ownership is assumed by the caller -- who is responsible for 
        // disposing
        OracleVSGCmdTargetChain m_postCmdTargets;
        // command contained within this cmd target
        ArrayList m_cmds; // Item objects == OracleVSGCmd objects

        public OracleVSGCmdTarget()
        {
            // Commands are compared by group and id when looked up, so a duplicate pair added
            // later is never returned while an earlier one remains in the list.
            m_cmds             = new ArrayList();
            m_preCmdTargets    = new OracleVSGCmdTargetChain();
            // Both chains forward their changes through this target's own change notification, so
            // listeners only need to watch this object.
            m_preCmdTargets.Changed += OnChildCmdTargetChanged;
            m_postCmdTargets   = new OracleVSGCmdTargetChain();
            m_postCmdTargets.Changed += OnChildCmdTargetChanged;
        }

        // Returns cmd upon success, or null on failure
        public OracleVSGCmd CreateCmd(Guid cmdGrp, uint cmdId)
        {
            // create command
            OracleVSGCmd cmd = new OracleVSGCmd(cmdGrp,cmdId);
            // Associate cmd with this command target
            AddCmd(cmd);
            // all done
            return cmd;
        }

        // Releases all of the cmd targets -- must be called when this command target isn't needed any more
        // **Override if this class derives.** Calls the base Dispose upon completion
        protected override void Dispose(bool disposing)
        {
            // A second Dispose returns here, so chains and commands are not disposed twice.
            if (IsDisposed)
            {
                return;
            }

            if (disposing)
            {
                // release the pre and post caches
                if (m_preCmdTargets != null)
                    m_preCmdTargets.Dispose();
                if (m_postCmdTargets != null)
                    m_postCmdTargets.Dispose();
                // clear the command cache
                if (m_cmds != null)
                {
                    // Contained commands are owned here and disposed with the target, unlike the
                    // pre and post chains, which are disposed but not assumed to be ours.
                    foreach (OracleVSGCmd item in m_cmds)
                    {
                        item.Dispose();
                    }
                    m_cmds.Clear();
                }
            }

            // release all refs
            m_preCmdTargets    = null;
            // After disposal the chain properties return null, so GetCmd, AddCmd and RemoveCmd
            // must not be called on a disposed target.
            m_postCmdTargets   = null;
            m_cmds             = null;

            // implicit call to dispose
            base.Dispose(disposing);
        }

        // Gets the ICmdTargets that will be queried prior to, and executed prior to this ICmdTarget
        public OracleVSGCmdTargetChain PreCmdTargets
        {
            get { return m_preCmdTargets; }
        }
        // Gets the ICmdTargets that will be queried after, and executed after this ICmdTarget
        public OracleVSGCmdTargetChain PostCmdTargets
        {
            get { return m_postCmdTargets; }
        }

        // ---------------------------ICmdTarget implementation ----------------

        // adds the specified cmd to the list of cmds associated with this command target
        public void AddCmd(OracleVSGCmd cmd)
        {
            // Duplicates are not checked; adding the same cmd twice subscribes its status handler
            // twice and raises two changes per status change.
            m_cmds.Add(cmd);
            cmd.StatusChanged += OnCmdStatusChanged;
            OnChange();
        }

        // removes the specified cmd (and resets its target). 
        public void RemoveCmd(OracleVSGCmd cmd)
        {
            // Removing a cmd that is not in the list still unsubscribes and raises a change
            // notification.
            m_cmds.Remove(cmd);
            cmd.StatusChanged -= OnCmdStatusChanged;
            OnChange();
        }

        // Overrides virtual call on the base class to search for and return command
        public override OracleVSGCmd GetCmd(Guid cmdGrp, uint cmdId)
        {
            OracleVSGCmd cmd;
            // ask pre-cmd targets first
            cmd = PreCmdTargets.GetCmd(cmdGrp, cmdId);
            // found the cmd, done
            if (cmd != null) return cmd;
            // then ask contained list
            foreach (OracleVSGCmd item in m_cmds)
            {
                // The first matching command in insertion order wins; pre-chain commands shadow
                // contained ones, and contained ones shadow the post chain.
                if (item.CmdId == cmdId && item.CmdGrp == cmdGrp)
                {
                    return item;
                }
            }
            // and finally, post
            return PostCmdTargets.GetCmd(cmdGrp,cmdId);
        }  

        // listens to ICmdTarget chain change events
        void OnChildCmdTargetChanged(object sender, EventArgs e)
        {
            OnChange();
        }

        // listens to status changes of contained cmds
        void OnCmdStatusChanged(object sender, OracleVSGCmdEventArgs args)
        {
            OnChange();
        }
    }
}
