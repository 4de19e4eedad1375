namespace Oracle.VsDevTools
{
    /// <summary>
    /// The refresh event arguments for OracleUIVConRadioButton.
    /// </summary>
    public class OracleUIVConRadioButtonRefreshEventArgs : OracleUIVConRefreshEventArgs
    {
        /// <summary>
        /// The controller.
        /// </summary>
        public readonly OracleUIVConRadioButton OracleUIVConRadioButton;
        /// <summary>
        /// The checked state of the control to be set during refreshing.
        /// </summary>
        public bool Checked;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="values">Value to refresh.</param>
        public OracleUIVConRadioButtonRefreshEventArgs(OracleUIVConRadioButton controller, object[] values)
            : base(controller, values)
        {
			this.OracleUIVConRadioButton = controller;
            // Starts unchecked; OnRefreshing sets it from the row value unless commit defaults are
            // turned off.
            Checked = false;
        }
    }
}
