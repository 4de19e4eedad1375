/*
 * Carries a command, its execution behavior and an argument array as event data, plus a settable
 * cancel flag that starts false.
 */
namespace Oracle.VsDevTools
{
    public class OracleVSGCmdExecArgs : OracleVSGCmdEventArgs
    {
        public readonly OracleVSGCmdExecBehavior Behavior;
        public readonly object[] Args;
        private bool m_cancel;

        /// <summary>
        /// Chains to the full constructor with an empty array, so Args is non-null through this
        /// overload.
        /// </summary>
        public OracleVSGCmdExecArgs(OracleVSGCmd cmd, OracleVSGCmdExecBehavior behavior) : this(cmd, behavior, new object[] {}) { }

        public OracleVSGCmdExecArgs(OracleVSGCmd cmd, OracleVSGCmdExecBehavior behavior, object[] args)
            : base(cmd)
        {
            this.Behavior = behavior;
            this.Args = args;
            this.m_cancel = false;
        }

        public bool Cancel
        {
            get { return m_cancel; }
            set { m_cancel = value; }
        }
    }
}
