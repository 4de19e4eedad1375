/*
 * Combines several command targets into one ordered chain. GetCmd asks each target in list order
 * and returns the first non-null command. Adding or removing a target subscribes or unsubscribes
 * this chain to the target's Changed event. As a result, a change in any member, or in the
 * membership itself, raises this chain's own change notification through OnChange.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools
{
    public class OracleVSGCmdTargetChain : OracleVSGCmdTargetBase
    {
        private ArrayList m_cmdTargets;

        public OracleVSGCmdTargetChain()
        {
            m_cmdTargets = new ArrayList();
        }
        /// <summary>
        /// Runs its cleanup once; the list reference is set to null even when disposing is false,
        /// so no member that reads the list may be used after disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (IsDisposed)
            {
                return;
            }
            if (disposing && m_cmdTargets != null)
            {
                m_cmdTargets.Clear();
            }
            m_cmdTargets = null;
            base.Dispose(disposing);
        }
        public int Count
        {
            get
            {
                return m_cmdTargets.Count;
            }
        }
        public void AddCmdTarget(OracleVSGCmdTargetBase cmdTarget)
        {
            m_cmdTargets.Add(cmdTarget);
            cmdTarget.Changed += new EventHandler(OnCmdTargetChanged);
            OnChange();
        }
        /// <summary>
        /// Index follows ArrayList.Insert rules: index 0 puts the target first, so it is asked
        /// before all others in GetCmd.
        /// </summary>
        public void AddCmdTarget(OracleVSGCmdTargetBase cmdTarget, int index)
        {
            m_cmdTargets.Insert(index, cmdTarget);
            cmdTarget.Changed += new EventHandler(OnCmdTargetChanged);
            OnChange();
        }
        /// <summary>
        /// If the target is not in the list, the list is left unchanged, but the handler removal
        /// and OnChange still run.
        /// </summary>
        public void RemoveCmdTarget(OracleVSGCmdTargetBase cmdTarget)
        {
            m_cmdTargets.Remove(cmdTarget);
            cmdTarget.Changed -= new EventHandler(OnCmdTargetChanged);
            OnChange();
        }
        public void RemoveCmdTargetAt(int index)
        {
            // The target is read before RemoveAt so that its Changed handler can still be detached
            // afterwards.
            OracleVSGCmdTargetBase cmdTarget = (OracleVSGCmdTargetBase)m_cmdTargets[index];
            m_cmdTargets.RemoveAt(index);
            cmdTarget.Changed -= new EventHandler(OnCmdTargetChanged);
            OnChange();
        }
        /// <summary>
        /// Earlier entries win: when two targets handle the same group and id, the one with the
        /// lower index supplies the command; null comes back when none does.
        /// </summary>
        public override OracleVSGCmd GetCmd(Guid cmdGroup, uint cmdId)
        {
            foreach (OracleVSGCmdTargetBase cmdTarget in m_cmdTargets)
            {
                OracleVSGCmd cmd = cmdTarget.GetCmd(cmdGroup, cmdId);
                if (cmd != null)
                {
                    return cmd;
                }
            }
            return null;
        }
        private void OnCmdTargetChanged(object sender, EventArgs e)
        {
            OnChange();
        }
    }
}
