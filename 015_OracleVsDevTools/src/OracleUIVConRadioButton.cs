using System;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Radio Button controller.  It does not support multiple radio button control.
    /// All radio button controllers work on a single radio button control or a grouped
    /// set of radio button control.  You need to hook all the other radio buttons
    /// with the same delegage (like the ChildRadioButton below:
    ///     OracleUIVConRadioButton parentRadioButton = new OracleUIVConRadioButton();
    ///     OracleUIVConRadioButton childRadioButton = new OracleUIVConRadioButton(parentRadioButton.RadioButton);
    /// In this case, parentRadioButton is the primary radio button while childRadioButton
    /// is the one hookup to the same control.
    /// </summary>
    public class OracleUIVConRadioButton : OracleUIVController
    {
        // Private member variable.
        /// <summary>
        /// The radio button control.
        /// </summary>
        protected RadioButton m_cb;

        /// <summary>
        /// Constructor.
        /// </summary>
        public OracleUIVConRadioButton()
        {
        }


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="control">The radio button control.  It must be a RadioButton.</param>
        /// <param name="columns">Corresponding columnt names.  If controller does
        /// not need the DataRow, it can be null.</param>
        public OracleUIVConRadioButton(RadioButton control, params String[] columns): this()
        {
            // Control must be set before Hook, because OnHook attaches to m_cb.
            Control = control;
            Columns = columns;
            Hook();
        }

        /// <summary>
        /// The radio button control.
        /// </summary>
        public RadioButton RadioButton
        {
            get { return (RadioButton)Control; }
            set { Control = value; }
        }
        
        /// <summary>
        /// Clean up.
        /// </summary>
        /// <param name="disposing">Whether it is called by user.  If it is false, it
        /// means it is called by GC.</param>
        protected override void Dispose(
            bool disposing)
        {
            if (IsDisposed)
                return;
            if (disposing)
                Unhook(true);
            m_cb = null;
            base.Dispose(disposing);
        }

        /// <summary>
        /// The internal field for Control property.  It must be RadioButton.
        /// </summary>
        public override System.Windows.Forms.Control Control
        {
            get { return base.Control; }
            set
            {
                // Only asserts; a control that is not a RadioButton still makes the cast below
                // throw.
                OracleSVCDbg.Assert(value is RadioButton,
                    "value is not RadioButton");
                base.Control = value;
                // m_control is the field behind base.Control, so it already holds the value just
                // set.
                m_cb = (RadioButton)m_control;
            }
        }

        /// <summary>
        /// Hook the UI controller with the radio button control.
        /// </summary>
        /// <returns>Whether successful or not.</returns>
        protected override bool OnHook()
        {
            if (!base.OnHook())
                return false;
            m_cb.CheckedChanged += new EventHandler(OnCheckedChanged);
            return true;
        }

        /// <summary>
        /// Unhook the eventhandler.
        /// </summary>
        /// <param name="disposing">Whether the call is from Dispose().</param>
        protected override void OnUnhook(
            bool disposing)
        {
            if (m_cb != null)
                m_cb.CheckedChanged -= new EventHandler(OnCheckedChanged);
            base.OnUnhook(disposing);
        }

        /// <summary>
        /// Create the corresponding OracleUIVConRadioButtonRefreshEventArgs.
        /// </summary>
        /// <param name="value">The corresponding value.</param>
        /// <returns>OracleUIVConRadioButtonRefreshEventArgs</returns>
        protected override OracleUIVConRefreshEventArgs CreateRefreshArgs(
            object[] value)
        {
            return new OracleUIVConRadioButtonRefreshEventArgs(this, value);
        }


        /// <summary>
        /// Set the checked status and commit default.
        /// </summary>
        /// <param name="args">OracleUIVConRadioButtonRefreshEventArgs</param>
        protected override void OnRefreshing(
            OracleUIVConRefreshEventArgs args)
        {
            OracleUIVConRadioButtonRefreshEventArgs radioButtonArgs = (OracleUIVConRadioButtonRefreshEventArgs)args;
            // Checked comes from the row value: a null array unchecks, a bool in slot 0 sets it,
            // anything else leaves it unchecked. DontSetCommitDefaults governs only the commit.
            Object[] value = args.Value;
            if (value == null)
                radioButtonArgs.Checked = false;
            else if (value.Length > 0 && (value[0] is bool))
                radioButtonArgs.Checked = (bool)value[0];
            base.OnRefreshing(args);
        }

        /// <summary>
        /// Set the check state on the control from the checked state of the control
        /// on the refresh event args.
        /// </summary>
        /// <param name="args">OracleUIVConRadioButtonRefreshEventArgs</param>
        protected override void OnRefreshed(
            OracleUIVConRefreshEventArgs args)
        {
            OracleUIVConRadioButtonRefreshEventArgs radioButtonArgs = (OracleUIVConRadioButtonRefreshEventArgs)args;
            // Setting Checked raises CheckedChanged; the m_noNotify check in OnCheckedChanged is
            // what keeps this from committing.
            m_cb.Checked = radioButtonArgs.Checked;
            base.OnRefreshed(args);
        }

        /// <summary>
        /// Create the commit args.
        /// </summary>
        /// <param name="value">The commit value.</param>
        /// <param name="oldValue">The commit old value.</param>
        /// <returns>OracleUIVConRadioButtonCommitEventArgs</returns>
        protected override OracleUIVConCommitEventArgs CreateCommitEventArgs(
            object[] value,
            object[] oldValue)
        {
            return new OracleUIVConRadioButtonCommitEventArgs(this, value, oldValue);
        }

        /// <summary>
        /// Overriden to set the checked status and the control.  The 1st value
        /// will be the checked state of the control.
        /// </summary>
        /// <param name="args">Arguments.</param>
        protected override void OnCommitting(
            OracleUIVConCommitEventArgs args)
        {
            // Slot 0 holds the checked state unless DontSetCommitDefaults is set or Value is empty.
            if ((m_options & OracleUIVConOptions.DontSetCommitDefaults) == 0 &&
                args.Value != null && args.Value.Length > 0)
                args.Value[0] = m_cb.Checked;
            base.OnCommitting(args);
        }

        /// <summary>
        /// Called when the checked state is changed.
        /// </summary>
        /// <param name="sender">The radio button control.</param>
        /// <param name="args">Additional arguments.</param>
        protected virtual void OnCheckedChanged(
            object sender,
            EventArgs args)
        {
            try
            {
                // Changes made by the controller itself are not committed again.
                if (m_noNotify > 0)
                    return;
                // A control being torn down also raises CheckedChanged; committing then would
                // touch a dying control.
                if (m_control.Disposing)
                    return;
                OracleSVCDbg.Assert(m_hooked, "Control is not hooked.");
                Commit();
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
            }
        }
    }
}
