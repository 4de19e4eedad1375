using System;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// The commit event arguments for the OracleUIVConRadioButton.
    /// </summary>
    public class OracleUIVConRadioButtonCommitEventArgs : OracleUIVConCommitEventArgs
    {
        /// <summary>
        /// The controller.
        /// </summary>
        public readonly OracleUIVConRadioButton OracleUIVConRadioButton;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="value">The commit values.</param>
        /// <param name="oldValue">The commit old values.</param>
        public OracleUIVConRadioButtonCommitEventArgs(
            OracleUIVConRadioButton controller,
            Object[] value,
            Object[] oldValue)
            : base(controller, value, oldValue)
        {
			// Kept as a typed field so handlers can reach the radio button without casting the
			// base controller.
			this.OracleUIVConRadioButton = controller;
        }

        /// <summary>
        /// The radio button control.
        /// </summary>
        public RadioButton RadioButton
        {
            get { return OracleUIVConRadioButton.RadioButton; }
        }

        /// <summary>
        /// The checked state of the radio button control.
        /// </summary>
        public bool Checked
        {
            // Read live from the control, not captured when the args were made.
            get { return RadioButton.Checked; }
        }
    }
}
