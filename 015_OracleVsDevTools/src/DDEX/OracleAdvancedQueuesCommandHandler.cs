using Oracle.Management.Omo;
using Microsoft.VisualStudio.Data;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Command Handler for Advanced Queues.
    /// </summary>
    class OracleAdvancedQueuesCommandHandler : OracleBaseCommandHandler
    {
        #region Constructor

        /// <summary>
        /// This constructor uses default set of commands
        /// </summary>
        public OracleAdvancedQueuesCommandHandler()
            : base()
        {
        }

        #endregion

        #region Overridden OracleCommandHandler Methods

        /// <summary>
        /// Initializes the Advanced Queues command handler's library of commands.
        /// </summary>
        protected override void InitializeCommands()
        {
            // This folder offers only the get data command; there are no create, privileges or
            // filters commands here.
            OracleVSGCmd cmd = null;

            // Get Data
            cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidLaunchQuery);
            cmd.On = true;
            cmd.Hidden = false;
            cmd.Enabled = true;
            cmd.Execed += OnLaunchQueryCommand;
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, OracleRESSat.cmdidLaunchQuery), cmd);
        }
        #endregion

    }
}
