/*
 * Binds a Windows Forms TextBox to the first column of a DataRow through the base controller.
 * Refresh writes element 0 as text into the box. Unlike the check box, typing does not commit:
 * TextChanged only raises Changed, and the commit comes from the base Validating handler, where
 * OnCommitting copies the text into element 0. While editing, the text is selected on entry or on
 * the first focus, and TextChanged is listened to. If a commit fails, OnEndEditing keeps those
 * handlers and skips the refresh, so the rejected text stays visible and editing continues.
 */
using System;
using System.Windows.Forms;

namespace Oracle.VsDevTools {
    /// <summary>
    /// Controller for the standard Windows TextBox.
    /// Shows the value of the first column as text and commits the text of
    /// the TextBox back to it.
    /// </summary>
    public class OracleUIVConTextBox
        : OracleUIVController {
        /// <summary>
        /// Typed alias of m_control, kept in step by the Control setter and cleared on Dispose.
        /// </summary>
        protected TextBox m_tb;

        public OracleUIVConTextBox() {
        }

        public OracleUIVConTextBox(TextBox control, params string[] columns)
            : this() {
            // Control, Columns and Hook run in this order because the Columns and Control setters
            // assert that the controller is unhooked, and Hook asserts that a control is set.
            OracleSVCDbg.Assert(control != null, "control cannot be null");
            this.Control = control;
            this.Columns = columns;
            this.Hook();
        }

        /// <summary>
        /// Unhook(true) skips EndEditing, so disposal does not refresh the box. The base Dispose
        /// then finds the controller already unhooked.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (IsDisposed)
                return;

            if (disposing) {
                Unhook(true);
            }

            m_tb = null;

            base.Dispose(disposing);
        }

        /// <summary>
        /// GotFocus and TextChanged are added in OnBeginEditing. They can still be attached here,
        /// because a disposing unhook skips EndEditing. Removing a handler that is not attached has
        /// no effect.
        /// </summary>
        protected override void OnUnhook(bool disposing) {
            if (m_tb != null) {
                m_tb.GotFocus -= new EventHandler(this.OnGotFocus);
                m_tb.TextChanged -= new EventHandler(this.OnTextChanged);
            }
            base.OnUnhook(disposing);
        }

        public TextBox TextBox {
            get {
                return (TextBox)this.Control;
            }
            set {
                this.Control = value;
            }
        }

        public override Control Control {
            get {
                return base.Control;
            }
            set {
                OracleSVCDbg.Assert(value is TextBox,
                    "value is not TextBox");
                base.Control = value;
                m_tb = (TextBox)this.m_control;
            }
        }

        protected override OracleUIVConRefreshEventArgs
                CreateRefreshArgs(object[] value) {
            return new OracleUIVConTextBoxRefreshEventArgs(this, value);
        }

        /// <summary>
        /// A null or empty value gives an empty string, and otherwise element 0 is formatted with
        /// ToString. For example, {42} shows "42", and {DBNull.Value} shows an empty string.
        /// </summary>
        protected override void OnRefreshing(OracleUIVConRefreshEventArgs args) {
            OracleUIVConTextBoxRefreshEventArgs myArgs =
                (OracleUIVConTextBoxRefreshEventArgs)args;

            object[] value = args.Value;

            if (value == null) {
                myArgs.Text = String.Empty;
            }
            else if (value.Length > 0) {
                myArgs.Text = value[0].ToString();
            }
            else {
                myArgs.Text = String.Empty;
            }

            base.OnRefreshing(args);
        } // OnRefreshing

        protected override void OnRefreshed(OracleUIVConRefreshEventArgs args) {
            OracleUIVConTextBoxRefreshEventArgs myArgs =
                (OracleUIVConTextBoxRefreshEventArgs)args;
            
            // Refresh holds m_noNotify above zero, so the TextChanged this causes is ignored by
            // OnTextChanged.
            m_tb.Text = myArgs.Text;

            base.OnRefreshed(args);
        }

        protected override void OnBeginEditing() {
            // The base refresh runs first, so the box already holds the row value when its text is
            // selected. If the box is not yet focused, selection is deferred to OnGotFocus.
            base.OnBeginEditing();
            if (m_tb.Focused)
                m_tb.SelectAll();
            else
                m_tb.GotFocus += new EventHandler(this.OnGotFocus);
            m_tb.TextChanged += new EventHandler(this.OnTextChanged);
        }

        protected override void OnEndEditing() {
            // After a failed commit, the handlers stay attached and the base refresh is skipped,
            // so the rejected text is kept. EndEditing then clears m_commitFailed and leaves
            // m_editing true.
            if (!m_commitFailed) {
                m_tb.GotFocus -= new EventHandler(this.OnGotFocus);
                m_tb.TextChanged -= new EventHandler(this.OnTextChanged);
                base.OnEndEditing();
            }
        }

        /// <summary>
        /// Only raises Changed and never commits. It is attached only while editing, and it ignores
        /// text set by Refresh through m_noNotify.
        /// </summary>
        protected void OnTextChanged(object sender, EventArgs args) {
            try {
                if (m_noNotify > 0 || m_control.Disposing)
                    return;
                OracleSVCDbg.Assert(m_hooked, "Control is not hooked");
                OracleSVCDbg.Assert(m_editing, "Control is not editing");
                this.OnChanged(new EventArgs());
            }
            catch (System.Exception e) {
                OracleSVCDbg.WriteLine(e);
            }
        }

        protected override OracleUIVConCommitEventArgs
                CreateCommitEventArgs(object[] value, object[] oldValue) {
            return new OracleUIVConTextBoxCommitEventArgs(this, value, oldValue);
        }

        /// <summary>
        /// The base call raises Committing, and handlers may reject the value there. The resulting
        /// CommitOk is stored in m_commitFailed, which OnEndEditing and EndEditing read to keep
        /// editing open after a rejected value.
        /// </summary>
        protected override void OnCommitting(OracleUIVConCommitEventArgs args) {
            if ((m_options & OracleUIVConOptions.DontSetCommitDefaults) == 0
                && args.Value != null && args.Value.Length > 0)
                args.Value[0] = m_tb.Text;

            base.OnCommitting(args);
            
            if (!args.CommitOk) {
                m_commitFailed = true;
            }
            else {
                m_commitFailed = false;
            }
        }

        /// <summary>
        /// One-shot handler: it selects all text on the first focus after editing began, then
        /// unsubscribes itself.
        /// </summary>
        protected void OnGotFocus(object sender, EventArgs e) {
            try {
                if (m_noNotify > 0 || m_control.Disposing)
                    return;
                OracleSVCDbg.Assert(m_hooked, "Control is not hooked");
                OracleSVCDbg.Assert(m_editing, "Control is not editing");
                m_tb.SelectAll();
                m_tb.GotFocus -= new EventHandler(this.OnGotFocus);
            }
            catch (System.Exception ex) {
                OracleSVCDbg.WriteLine(ex);
            }
        }
    }


    public class OracleUIVConTextBoxRefreshEventArgs
        : OracleUIVConRefreshEventArgs {
        public readonly OracleUIVConTextBox OracleUIVConTextBox;
        /// <summary>
        /// Starts as an empty string, and the setter asserts non-null, so OnRefreshed receives a
        /// string.
        /// </summary>
        private string m_text;
        
        public OracleUIVConTextBoxRefreshEventArgs(OracleUIVConTextBox controller, object[] values)
            : base(controller, values) {
            this.OracleUIVConTextBox = controller;
            this.m_text = String.Empty;
        }

        public string Text {
            get {
                return m_text;
            }
            set {
                OracleSVCDbg.Assert(value != null, "value cannot be null");
                m_text = value;
            }
        }

    } // OracleUIVConTextBoxRefreshEventArgs

    public class OracleUIVConTextBoxCommitEventArgs
        : OracleUIVConCommitEventArgs {
        public readonly OracleUIVConTextBox OracleUIVConTextBox;

        public OracleUIVConTextBoxCommitEventArgs(OracleUIVConTextBox controller, object[] value, object[] oldValue)
            : base(controller, value, oldValue) {
            this.OracleUIVConTextBox = controller;
        }

        /// <summary>
        /// Retrieves the Control object of the controller.
        /// </summary>
        public TextBox TextBox {
            get {
                return this.OracleUIVConTextBox.TextBox;
            }
        }

        /// <summary>
        /// Reads the live text box, which may differ from Value[0] if a Committing handler replaced
        /// it.
        /// </summary>
        public string Text {
            get {
                return this.TextBox.Text;
            }
        }

    } // OracleUIVConTextBoxCommitEventArgs

}
