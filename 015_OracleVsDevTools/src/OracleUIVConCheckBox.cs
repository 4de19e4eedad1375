/*
 * Binds a Windows Forms CheckBox to the first column of a DataRow through the base controller. On
 * refresh the base reads the column values, OnRefreshing turns element 0 into a Checked flag on
 * the refresh args, and OnRefreshed copies that flag to the box. Each user toggle commits at once:
 * OnCheckedChanged calls Commit, and OnCommitting writes the current check state into element 0
 * before the Committing event is raised. The control must be assigned before Hook, because OnHook
 * subscribes through m_cb, which only the Control setter fills.
 */
using System;

namespace Oracle.VsDevTools {
    using System.Windows.Forms;

    public class OracleUIVConCheckBox
        : OracleUIVController {
        /// <summary>
        /// Typed alias of the base m_control. The Control setter keeps it in step, and Dispose
        /// clears it. OnUnhook tests it for null because no control may have been assigned.
        /// </summary>
        protected CheckBox m_cb;

        public OracleUIVConCheckBox() {
        }

        /// <summary>
        /// Control and Columns are set before Hook because both setters assert that the controller
        /// is not yet hooked, and Hook asserts that a control is present.
        /// </summary>
        public OracleUIVConCheckBox(CheckBox control, params string[] columns)
            : this() {
            this.Control = control;
            this.Columns = columns;
            this.Hook();
        }

        public CheckBox CheckBox {
            get {
                return (CheckBox)this.Control;
            }
            set {
                this.Control = value;
            }
        }

        /// <summary>
        /// Unhook(true) skips EndEditing, so disposal does not trigger a final Refresh. The later
        /// Unhook call inside base.Dispose then finds m_hooked false and returns at once.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (IsDisposed)
                return;

            if (disposing) {
                Unhook(true);
            }

            m_cb = null;

            base.Dispose(disposing);
        }

        public override Control Control {
            get {
                return base.Control;
            }
            // The cast that fills m_cb throws for a control of another type. A null value leaves
            // m_cb null.
            set {
                OracleSVCDbg.Assert(value is CheckBox,
                    "value is not CheckBox");
                base.Control = value;
                m_cb = (CheckBox)this.m_control;
            }
        }

        /// <summary>
        /// CheckedChanged is subscribed only when the base hook succeeded. Otherwise Hook returns
        /// false and the controller stays unhooked.
        /// </summary>
        protected override bool OnHook() {
            if (!base.OnHook())
                return false;
            m_cb.CheckedChanged += new EventHandler(this.OnCheckedChanged);
            return true;
        }

        /// <summary>
        /// The handler is removed before the base detaches its own handlers and clears the
        /// control's Tag.
        /// </summary>
        protected override void OnUnhook(bool disposing) {
            if (m_cb != null) {
                m_cb.CheckedChanged -= new EventHandler(this.OnCheckedChanged);
            }
            base.OnUnhook(disposing);
        }

        protected override OracleUIVConRefreshEventArgs
                CreateRefreshArgs(object[] value) {
            return new OracleUIVConCheckBoxRefreshEventArgs(this, value);
        }

        /// <summary>
        /// args.Value is a copy, and Checked starts false in the args constructor. For example,
        /// {true} gives checked, while {DBNull.Value}, an empty array or null all leave it
        /// unchecked. The base call then disables the box when the value is null, unless
        /// NullValueOk is set.
        /// </summary>
        protected override void OnRefreshing(OracleUIVConRefreshEventArgs args) {
            OracleUIVConCheckBoxRefreshEventArgs myArgs =
                (OracleUIVConCheckBoxRefreshEventArgs)args;

            // A non-boolean value such as DBNull shows as unchecked. DontSetCommitDefaults governs
            // only the commit.
            object[] value = args.Value;

            if (value == null) {
                myArgs.Checked = false;
            }
            else if (value.Length > 0 && value[0] is Boolean) {
                myArgs.Checked = (bool)value[0];
            }

            base.OnRefreshing(args);
        }

        /// <summary>
        /// Refresh holds m_noNotify above zero while this runs. Setting Checked therefore raises
        /// CheckedChanged without causing a recursive commit.
        /// </summary>
        protected override void OnRefreshed(OracleUIVConRefreshEventArgs args) {
            OracleUIVConCheckBoxRefreshEventArgs myArgs =
                (OracleUIVConCheckBoxRefreshEventArgs)args;

            m_cb.Checked = myArgs.Checked;

            base.OnRefreshed(args);
        }

        protected override OracleUIVConCommitEventArgs
                CreateCommitEventArgs(object[] value, object[] oldValue) {
            return new OracleUIVConCheckBoxCommitEventArgs(this, value, oldValue);
        }

        /// <summary>
        /// args.Value returns the live array that Commit later writes to the row. Assigning element
        /// 0 here changes what gets stored, and Committing handlers raised by the base call see the
        /// check state and may still override it.
        /// </summary>
        protected override void OnCommitting(OracleUIVConCommitEventArgs args) {
            // Column 0 receives the check state unless DontSetCommitDefaults is set or Value is empty.
            if ((m_options & OracleUIVConOptions.DontSetCommitDefaults) == 0
                && args.Value != null && args.Value.Length > 0)
                args.Value[0] = m_cb.Checked;
            base.OnCommitting(args);
        }

        /// <summary>
        /// Every toggle is a full commit with refresh, so the row follows the box without waiting
        /// for validation. Toggles made by Refresh or Hook are ignored through m_noNotify, and
        /// exceptions are only logged.
        /// </summary>
        protected virtual void OnCheckedChanged(object sender, EventArgs args) {
            try {
                if (m_noNotify > 0 || m_control.Disposing)
                    return;
                OracleSVCDbg.Assert(m_hooked, "Control is not hooked.");
                this.Commit();
            }
            catch (System.Exception ex) {
                OracleSVCDbg.WriteLine(ex);
            }
        }
    }


    public class OracleUIVConCheckBoxRefreshEventArgs
        : OracleUIVConRefreshEventArgs {
        public readonly OracleUIVConCheckBox OracleUIVConCheckBox;
        /// <summary>
        /// Display state derived from the row in OnRefreshing and applied in OnRefreshed. It stays
        /// false when the value is missing or not a Boolean.
        /// </summary>
        public bool Checked;

        public OracleUIVConCheckBoxRefreshEventArgs(OracleUIVConCheckBox controller, object[] values)
            : base(controller, values) {
            this.OracleUIVConCheckBox = controller;
            this.Checked = false;
        }
    } // OracleUIVConCheckBoxRefreshEventArgs


    public class OracleUIVConCheckBoxCommitEventArgs
        : OracleUIVConCommitEventArgs {
        public readonly OracleUIVConCheckBox OracleUIVConCheckBox;

        public OracleUIVConCheckBoxCommitEventArgs(OracleUIVConCheckBox controller, object[] value, object[] oldValue)
            : base(controller, value, oldValue) {
            this.OracleUIVConCheckBox = controller;
        }

        /// <summary>
        /// Retrieves the Control object of the controller.
        /// </summary>
        public CheckBox CheckBox {
            get {
                return this.OracleUIVConCheckBox.CheckBox;
            }
        }

        /// <summary>
        /// Reads the live check box, not Value[0]. The two can differ if a Committing handler
        /// replaced the value.
        /// </summary>
        public bool Checked {
            get {
                return this.CheckBox.Checked;
            }
        }

    } // OracleUIVConCheckBoxCommitEventArgs

}
