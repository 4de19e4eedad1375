/*
 * Binds a Windows Forms control to named columns of a DataRow and keeps the two in step. A caller
 * sets Control and Columns, then Hook subscribes to the control's focus and validation events and
 * stores the controller in the control's Tag. Enter begins editing, which refreshes the control
 * from the row. Validating commits the control's value, and Validated or Leave end editing.
 * Refresh and Commit pass object arrays, one element per column, through overridable Create*Args
 * and On* steps plus public handler fields, so subclasses supply the control-specific conversion.
 * The counters m_noNotify and m_noRefresh suppress re-entry. Dependents registered with DependsOn
 * are found by a graph walk and refreshed after each commit.
 */
using System.Collections;
using System;
using System.Windows.Forms;
using System.Data;

namespace Oracle.VsDevTools {
    public class OracleUIVController
        : IDisposable {
        private bool m_isDisposed = false;

        /// <summary>
        /// Arrays are equal when they are the same reference, both null, or the same length with
        /// each pair equal under the element overload. For example, {1, "a"} equals {1, "a"}, but
        /// an array of length 2 never equals one of length 3.
        /// </summary>
        public static bool IsEqual(object[] value1, object[] value2) {
            if (value1 == value2)
                return true;
            if (value1 == null || value2 == null
                || value1.Length != value2.Length)
                return false;
            for (int index = 0, count = value1.Length;
                 index < count; index++) {
                if (!OracleUIVController.IsEqual(value1[index], value2[index]))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Requires Equals to hold in both directions. For example, boxed int 1 and boxed long 1
        /// are unequal, because Int32.Equals returns false for an Int64.
        /// </summary>
        public static bool IsEqual(object value1, object value2) {
            if (value1 == value2)
                return true;

            if (value1 == null || value2 == null)
                return false;

            if (!value1.Equals(value2) || !value2.Equals(value1))
                return false;

            return true;
        }

        /// <summary>
        /// Shallow copy that keeps the runtime element type, so a copied string[] can be cast back
        /// to string[] by Columns.
        /// </summary>
        public static Array CopyArray(Array src) {
            
            if (src == null)
                return null;

            Array dest = Array.CreateInstance(src.GetType().GetElementType(), src.Length);
            Array.Copy(src, dest, src.Length);
            return dest;
        }

        /// <summary>
        /// Public delegate fields, invoked directly and cleared to null by Dispose.
        /// </summary>
        public System.EventHandler Changed;
        public OracleUIVConCommitEventHandler Committing;
        public OracleUIVConCommitEventHandler Committed;
        public OracleUIVConCommitEventHandler CommitFailed;
        public OracleUIVConRefreshEventHandler Refreshing;

        /// <summary>
        /// The read-only wrapper views the same list as m_dependents, so Dependents reflects later
        /// DependsOn calls.
        /// </summary>
        public OracleUIVController() {
            m_columns = new string[0];
            m_dependents = new ArrayList();
            m_dependentsReadOnly = ArrayList.ReadOnly(m_dependents);
            m_autoCompImpl = new OracleUIVAutoCompleteImpl();
        }

        public OracleUIVController(Control control, params string[] columns)
            : this() {
            this.Control = control;
            this.Columns = columns;
            this.Hook();
        }

        /// <summary>
        /// Finalizer path: Dispose(false) skips unhooking, dependent clearing and auto-complete
        /// disposal, and only drops references.
        /// </summary>
        ~OracleUIVController() {
            if (!m_isDisposed) {
                try {
                    Dispose(false);
                    OracleSVCDbg.Assert(m_isDisposed,
                        "Dispose was called, but m_isDisposed was false.");
                }
                catch (System.Exception e) {
                    OracleSVCDbg.Assert(false, "Exception during Dispose");
                    OracleSVCDbg.WriteLine(e);
                }
            }
        }

        /// <summary>
        /// A second call returns at once. Exceptions from the overridable Dispose are logged rather
        /// than thrown.
        /// </summary>
        public void Dispose() {
            if (m_isDisposed)
                return;

            try {
                Dispose(true);
                OracleSVCDbg.Assert(m_isDisposed,
                    "Dispose was called, but m_isDisposed was false.");
            }
            catch (System.Exception e) {
                OracleSVCDbg.Assert(false, "Exception during Dispose");
                OracleSVCDbg.WriteLine(e);
            }
        }

        public bool IsDisposed {
            get {
                return m_isDisposed;
            }
        }

        /// <summary>
        /// Subclasses override this, clear their own fields, and call base last. Unhook(true) does
        /// not end editing, so no Refresh runs during disposal.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (this.IsDisposed)
                return;

            if (disposing) {
                Unhook(true);
                if (m_dependents != null)
                    m_dependents.Clear();
                if (m_autoCompImpl != null)
                    m_autoCompImpl.Dispose();
            }

            this.Changed = null;
            this.Committing = null;
            this.Committed = null;
            this.CommitFailed = null;
            this.Refreshing = null;

            m_control = null;
            m_columns = null;
            m_row = null;
            m_dependents = null;
            m_dependentsReadOnly = null;
            m_autoCompImpl = null;

            m_isDisposed = true;
        }

        /// <summary>
        /// Set by subclasses when a commit is rejected. EndEditing reads and clears it, keeping
        /// editing open once.
        /// </summary>
        protected bool m_commitFailed = false;
        protected Control m_control = null;
        protected bool m_hooked = false;
        protected bool m_editing = false;
        /// <summary>
        /// Nesting counter. While it is above zero, control-driven handlers that check it ignore
        /// events, so values written by Refresh or Commit do not re-commit. Hook, Refresh and
        /// Commit raise it temporarily, and BeginNoNotify/EndNoNotify must be called in pairs.
        /// </summary>
        protected int m_noNotify = 0;
        public bool IsHooked {
            get {
                return m_hooked;
            }
        }

        protected string[] m_columns;
        protected DataRow m_row = null;
        protected OracleUIVConOptions m_options = OracleUIVConOptions.None;

        /// <summary>
        /// Visited flag, true only during a RefreshDependents walk.
        /// </summary>
        protected bool m_mark = false;
        protected ArrayList m_dependents;
        /// <summary>
        /// Nesting counter. While it is above zero, Refresh returns at once, and RefreshDependents
        /// skips this controller.
        /// </summary>
        protected int m_noRefresh = 0;
        protected ArrayList m_dependentsReadOnly;

        public ArrayList Dependents {
            get {
                return m_dependentsReadOnly;
            }
        }

        public bool IsEditing {
            get {
                return m_editing;
            }
        }

        public OracleUIVConOptions Options {
            get {
                return m_options;
            }
            set {
                m_options = value;
            }
        }

        public int NoNotify {
            get {
                return m_noNotify;
            }
        }

        public void BeginNoNotify() {
            ++m_noNotify;
        }

        public void EndNoNotify() {
            --m_noNotify;
        }

        /// <summary>
        /// The getter returns a copy, and the setter stores a copy, so a caller's array never
        /// aliases m_columns. The set asserts the controller is unhooked.
        /// </summary>
        public string[] Columns {
            get {
                return (string[])CopyArray(m_columns);
            }
            set {
                OracleSVCDbg.Assert(!m_hooked,
                    "Cannot change Columns while control is hooked.");
                OracleSVCDbg.Assert(value != null,
                    "value cannot be null");
                OracleSVCDbg.Assert(System.Array.IndexOf(value, null) < 0,
                    "value cannot contain nulls");
                m_columns = (string[])CopyArray(value);
            }
        }

        /// <summary>
        /// Detached or deleted rows read as null. GetValue then returns null, Refresh disables the
        /// control unless NullValueOk is set, and Commit does nothing.
        /// </summary>
        public virtual DataRow Row {
            get {
                if (m_row == null || m_row.RowState == DataRowState.Detached
                    || m_row.RowState == DataRowState.Deleted)
                    return null;
                return m_row;
            }
            set {
                if (!Object.ReferenceEquals(m_row, value))
                    m_row = value;
            }
        }

        public virtual Control Control {
            get {
                return m_control;
            }
            set {
                OracleSVCDbg.Assert(!m_hooked,
                    "Cannot change Control while control is hooked.");
                if (m_control != value)
                    m_control = value;
            }
        }

        /// <summary>
        /// Returns one element per column, in Columns order, or null when Row is null. A value
        /// whose runtime type differs from the column's DataType is passed to
        /// OracleUIVHelper.ConvertValue, but DBNull is kept as is.
        /// </summary>
        protected virtual object[] GetValue() {
            DataRow row = this.Row;
            
            if (row == null)
                return null;

            object[] values = new object[m_columns.Length];
            
            for (int index = 0, count = m_columns.Length; index < count; index++) {
                string columnName = m_columns[index];
                DataColumn column = row.Table.Columns[columnName];

                object val = row[column];
                Type colType = column.DataType;

                //
                // Cooking value from acceptable data type
                //
                if (val.GetType() != colType) {
                    if (val == DBNull.Value)
                        val = DBNull.Value;
                    else
                        val = OracleUIVHelper.ConvertValue(val, column.DataType);
                }

                values[index] = val;
            }
            
            return values;
        }

        /// <summary>
        /// Writes only the columns whose value differs from the current row value, inside
        /// BeginEdit/EndEdit unless DontBeginEdit is set. An exception cancels the edit when one
        /// was begun. It iterates over value.Length and indexes m_columns with the same index, so
        /// value needs no more elements than Columns.
        /// </summary>
        protected virtual void SetValue(object[] value) {
            DataRow row = this.Row;
            
            if (row == null)
                return;

            if ((m_options & OracleUIVConOptions.DontBeginEdit) == 0) {
                row.BeginEdit();
            }

            try {
                object[] oldValue = this.GetValue();

                for (int index = 0, count = value.Length;
                        index < count; index++) {
                    string columnName = m_columns[index];
                    object oldVal = oldValue[index];
                    object val = value[index];

                    if (!OracleUIVController.IsEqual(oldVal, val)) {
                        row[columnName] = val;
                    }
                }
            }
            catch (Exception e) {
                OracleSVCDbg.Assert(false,
                    "Exception while committing values to row.");
                OracleSVCDbg.WriteLine(e);
                if ((m_options & OracleUIVConOptions.DontBeginEdit) == 0) {
                    row.CancelEdit();
                }
                return;
            }

            if ((m_options & OracleUIVConOptions.DontBeginEdit) == 0) {
                row.EndEdit();
            }
        }

        //
        // attach control
        //
        public bool Hook() { 
            OracleSVCDbg.Assert(!m_hooked,
                "Control is already hooked.");
            OracleSVCDbg.Assert(m_control != null,
                "Control is null.");
            OracleSVCDbg.Assert(m_columns != null,
                "Columns is null.");
            // Raised around OnHook, so notifications raised while subscribing and initializing
            // auto-complete are ignored by handlers that check m_noNotify.
            m_noNotify++;
            try {
                if (this.OnHook() == false)
                    return false;
            }
            finally {
                m_noNotify--;
            }
            m_hooked = true;

            // Depth-first walk over the control and its children. If focus is already inside it,
            // no Enter will arrive for that focus, so editing begins now.
            Stack s = new Stack(new object[] { m_control });

            while (s.Count > 0) {
                Control c = (Control)s.Pop();
                if (c.Focused) {
                    this.BeginEditing();
                    break;
                }
                foreach (Control cc in c.Controls)
                    s.Push(cc);
            }

            return true;
        }

        /// <summary>
        /// The Tag holds this controller, and the assert catches a second controller on the same
        /// control. Auto-complete receives the control only after the event subscriptions.
        /// </summary>
        protected virtual bool OnHook() {
            OracleSVCDbg.Assert(m_control.Tag as OracleUIVController == null,
                "OracleUIVController is double hooked.");
            m_control.Disposed += new EventHandler(OnDisposed);
            m_control.Enter += new EventHandler(OnEnter);
            m_control.Validating += new System.ComponentModel.CancelEventHandler(OnValidating);
            m_control.Validated += new EventHandler(OnValidated);
            m_control.Leave += new EventHandler(OnLeave);
            m_control.Tag = this;

            m_autoCompImpl.Control = m_control;
            m_autoCompImpl.Initialize();

            return true;
        }

        public void Unhook() {
            this.Unhook(false);
        }

        /// <summary>
        /// A normal unhook ends editing first, so the final Refresh and RefreshDependents still run
        /// while hooked. m_hooked is cleared only after OnUnhook.
        /// </summary>
        protected void Unhook(bool disposing) {
            if (!m_hooked)
                return;
            if (!disposing && m_editing)
                this.EndEditing();
            this.OnUnhook(disposing);
            m_hooked = false;
        }

        protected virtual void OnUnhook(bool disposing) {
            if (m_control != null) {
                m_control.Disposed -= new EventHandler(OnDisposed);
                m_control.Enter -= new EventHandler(OnEnter);
                m_control.Validating -= new System.ComponentModel.CancelEventHandler(OnValidating);
                m_control.Validated -= new EventHandler(OnValidated);
                m_control.Leave -= new EventHandler(OnLeave);
                m_control.Tag = null;
            }
        }

        /// <summary>
        /// Order: read values, build args, OnRefreshing derives display state, the Refreshing
        /// handlers run only for a non-null value or when NullValueOk is set, then OnRefreshed
        /// applies the result. Both counters are raised so writes to the control do not notify, and
        /// a nested Refresh returns early. The finally block restores them on every path.
        /// </summary>
        public void Refresh() {
            OracleSVCDbg.Assert(m_hooked,
                "OracleUIVController is unhooked.");
            
            if (m_noRefresh > 0)
                return;
            m_noNotify++;
            m_noRefresh++;
            try {
                DataRow row = Row;
                object[] value;
                value = this.GetValue();
                OracleUIVConRefreshEventArgs args = CreateRefreshArgs(value);
                OnRefreshing(args);
                if (value != null || (m_options & OracleUIVConOptions.NullValueOk) != 0) {
                    if (Refreshing != null) {
                        try {
                            Refreshing(this, args);
                        }
                        catch (System.Exception e) {
                            OracleSVCDbg.Assert(false, "Exception during Refreshing");
                            OracleSVCDbg.WriteLine(e);
                        }
                    }
                }
                OnRefreshed(args);
            }
            catch (System.Exception e) {
                OracleSVCDbg.Assert(false, "Exception during Refresh");
                OracleSVCDbg.WriteLine(e);
                return;
            }
            finally {
                --m_noRefresh;
                --m_noNotify;
            }
        }

        protected virtual OracleUIVConRefreshEventArgs CreateRefreshArgs(object[] value) {
            return new OracleUIVConRefreshEventArgs(this, value);
        }

        /// <summary>
        /// Only a null value changes Enabled, which becomes false unless NullValueOk is set. For a
        /// non-null value, Enabled keeps the true default set by the args constructor.
        /// </summary>
        protected virtual void OnRefreshing(OracleUIVConRefreshEventArgs args) {
            object value = args.Value;
            if (value == null) {
                args.Enabled = ((m_options & OracleUIVConOptions.NullValueOk) != 0);
            }
        }

        protected virtual void OnRefreshed(OracleUIVConRefreshEventArgs args) {
            m_control.Enabled = args.Enabled;
        }

        /// <summary>
        /// Adds this controller to each dependency's list, so a commit there refreshes this one.
        /// Adding twice stores two entries, but the walk in RefreshDependents refreshes each
        /// controller once.
        /// </summary>
        public void DependsOn(params OracleUIVController[] dependencies) {
            foreach (OracleUIVController dep in dependencies) {
                OracleSVCDbg.Assert(dep != null,
                    "dependencies contains a null value.");
                dep.m_dependents.Add(this);
            }
        }

        /// <summary>
        /// ArrayList.Remove drops only the first matching entry, so a pair added twice needs two
        /// calls.
        /// </summary>
        public void UnDependsOn(params OracleUIVController[] dependencies) {
            foreach (OracleUIVController dep in dependencies) {
                OracleSVCDbg.Assert(dep != null,
                    "dependencies contains a null value.");
                dep.m_dependents.Remove(this);
            }
        }

        /// <summary>
        /// Collects all transitive dependents, skipping those that are already refreshing, unhooked
        /// or visited. Marking this controller first keeps it out of the result. For example, if B
        /// is in A's list, C is in B's, and A is in C's, a walk from A yields [B, C]. All marks are
        /// cleared before any refresh, so a refresh that walks again starts clean.
        /// </summary>
        public void RefreshDependents() {
            OracleSVCDbg.Assert(m_hooked,
                "OracleUIVController is unhooked.");

            ++m_noRefresh;
            try {
                // search graph for dependents
                m_mark = true;
                ArrayList nodes = new ArrayList();
                Stack s = new Stack(m_dependents);
                while (s.Count > 0) {
                    OracleUIVController dep = (OracleUIVController)s.Pop();
                    if (dep.m_noRefresh <= 0 && dep.m_hooked && !dep.m_mark) {
                        dep.m_mark = true;
                        nodes.Add(dep);
                        foreach (OracleUIVController depdep in dep.m_dependents) {
                            s.Push(depdep);
                        }
                    }
                }
                m_mark = false;

                // unmark nodes ...
                foreach (OracleUIVController dep in nodes) {
                    dep.m_mark = false;
                }
                // ... and refresh nodes
                foreach (OracleUIVController dep in nodes) {
                    dep.Refresh();
                }
            }
            finally {
                --m_noRefresh;
            }
        }

        //
        // by default persist view model to data models
        //
        public bool Commit() {
            return Commit(true);
        }

        /// <summary>
        /// A copy of the current values becomes Value, and the original becomes OldValue.
        /// OnCommitting and the Committing handlers may change Value, and SetValue writes it.
        /// Failures while building args or committing are logged and reported as success. Only
        /// CommitOk false returns false, after CommitFailed runs. The finally block runs for every
        /// return, so the refresh happens even after a rejected commit.
        /// </summary>
        public bool Commit(bool refresh) {
            OracleSVCDbg.Assert(m_hooked, "OracleUIVController is unhooked.");
            OracleSVCDbg.Assert(m_editing, "OracleUIVController is not editing.");

            // Keeps control events raised by handlers or by row writes from starting another
            // commit.
            ++m_noNotify;
            try {
                if ((m_options & OracleUIVConOptions.DontCommit) != 0)
                    return true;

                DataRow row = this.Row;

                object[] value = this.GetValue();
                if (value == null) {
                    // NOTE: if the row is null it means the current value is undefined
                    //       so abort the commit operation and assume it succeeded.
                    OracleSVCDbg.WriteLine("OldValue is null");
                    return true;
                }

                object[] newValue = (object[])CopyArray(value);

                OracleUIVConCommitEventArgs args;
                try {
                    args = CreateCommitEventArgs(newValue, value);
                }
                catch (System.Exception e) {
                    OracleSVCDbg.Assert(false, "Exception during CreateCommitEventArgs.");
                    OracleSVCDbg.WriteLine(e);
                    return true;
                }

                try {
                    this.OnCommitting(args);
                }
                catch (System.Exception e) {
                    OracleSVCDbg.Assert(false, "Exception during OnCommitting.");
                    OracleSVCDbg.WriteLine(e);
                    return true;
                }

                if (!args.CommitOk) {
                    OracleSVCDbg.WriteLine("CommitOk is false.");
                    if (CommitFailed != null) {
                        try {
                            CommitFailed(this, args);
                        }
                        catch (System.Exception e) {
                            OracleSVCDbg.WriteLine(e);
                            OracleSVCDbg.Assert(false, "Exception during FireCommitFailed.");
                        }
                    }

                    return false;
                }

                // A null element is not written, and the commit is still reported as success.
                if (System.Array.IndexOf(newValue, null) >= 0) {
                    OracleSVCDbg.Assert(false,
                        "args.Value contains a null.");
                    return true;
                }

                this.SetValue(newValue);

                if (Committed != null) {
                    try {
                        Committed(this, args);
                    }
                    catch (System.Exception e) {
                        OracleSVCDbg.Assert(false, "Exception during Committed.");
                        OracleSVCDbg.WriteLine(e);
                    }
                }

                return true;
            }
            finally {
                --m_noNotify;
                
                if (refresh) {
                    Refresh();
                    RefreshDependents();
                }
            }
        }

        protected virtual OracleUIVConCommitEventArgs
                CreateCommitEventArgs(object[] value, object[] oldValue) {
            return new OracleUIVConCommitEventArgs(this, value, oldValue);
        }

        /// <summary>
        /// Exceptions from Committing handlers reach the catch in Commit, which logs them and
        /// returns true.
        /// </summary>
        protected virtual void OnCommitting(OracleUIVConCommitEventArgs args) {
            if (Committing != null) {
                Committing(this, args);
            }
        }

        /// <summary>
        /// e.Cancel is never set, so a failed commit does not hold focus.
        /// </summary>
        protected virtual void OnValidating(object sender,
                System.ComponentModel.CancelEventArgs e) {
            try {
                OracleSVCDbg.Assert(m_hooked, "Control is not hooked.");
    
                if (m_control.Disposing || !m_editing || m_noNotify > 0)
                    return;
    
                // NOTE: The control loses focus even if commit fails.
                this.Commit();
            }
            catch (System.Exception ex) {
                OracleSVCDbg.Assert(false, "Exception during OnValidating.");
                OracleSVCDbg.WriteLine(ex);
            }
        }

        /// <summary>
        /// Ends editing without committing, since Validating has already committed.
        /// </summary>
        protected virtual void OnValidated(object sender, EventArgs e) {
            try {
                OracleSVCDbg.Assert(m_hooked, "Control is not hooked.");

                if (m_control.Disposing || !m_editing)
                    return;

                // NOTE: This control may receive a Validated event with input
                //       focus not on the control. This happens with Tab order.
                this.EndEditing();
            }
            catch (System.Exception ex) {
                OracleSVCDbg.Assert(false, "Exception during OnValidated.");
                OracleSVCDbg.WriteLine(ex);
            }
        }

        /// <summary>
        /// Needed because Validated, which normally ends editing, is not raised when
        /// CausesValidation is false.
        /// </summary>
        protected virtual void OnLeave(object sender, EventArgs e) {
            try {
                OracleSVCDbg.Assert(m_hooked, "Control is not hooked.");

                if (m_control.Disposing)
                    return;

                // NOTE: Validated event only occurs when
                //       control.CausesValidation is true.
                if (m_editing && !m_control.CausesValidation) {
                    this.EndEditing();
                }
            }
            catch (System.Exception ex) {
                OracleSVCDbg.Assert(false, "Exception during OnValidated.");
                OracleSVCDbg.WriteLine(ex);
            }
        }

        public bool Editing {
            get {
                return m_editing;
            }
        }

        /// <summary>
        /// m_editing is set before OnBeginEditing, so its Refresh and the handlers it triggers see
        /// editing as begun.
        /// </summary>
        protected void BeginEditing() {
            OracleSVCDbg.Assert(m_hooked, "Control is not hooked.");
            if (m_editing)
                return;
            m_editing = true;
            try {
                this.OnBeginEditing();
            }
            catch (System.Exception ex) {
                OracleSVCDbg.WriteLine(ex);
                OracleSVCDbg.Assert(false, "Exception during OnBeginEditing.");
            }
        }

        /// <summary>
        /// After OnEndEditing, one of two things happens. A failed commit clears the flag and keeps
        /// editing open. Otherwise editing ends only if the control is not focused. For example, a
        /// Validated event that arrives while the control still has focus leaves m_editing true.
        /// </summary>
        protected void EndEditing() {
            OracleSVCDbg.Assert(m_hooked, "Control is not hooked.");
            if (!m_editing)
                return;
            try {
                this.OnEndEditing();
            }
            catch (System.Exception ex) {
                OracleSVCDbg.WriteLine(ex);
                OracleSVCDbg.Assert(false, "Exception during OnEndEditing.");
            }

            if (m_commitFailed) {
                m_commitFailed = false;
            }
            // Do not EndEditing if the control still has focus.
            else if (!m_control.Focused) {
                m_editing = false;
            }
        }

        /// <summary>
        /// Loads the row value into the control when editing starts.
        /// </summary>
        protected virtual void OnBeginEditing() {
            Refresh();
        }

        /// <summary>
        /// Reloads the control and its dependents when editing ends.
        /// </summary>
        protected virtual void OnEndEditing() {
            Refresh();
            RefreshDependents();
        }

        /// <summary>
        /// Enter begins editing only once, and a repeated Enter while editing is ignored.
        /// </summary>
        protected virtual void OnEnter(object sender, EventArgs args) {
            try {
                OracleSVCDbg.Assert(m_hooked, "Control is not hooked.");

                if (m_editing)
                    return;
                this.BeginEditing();
            }
            catch (System.Exception e) {
                OracleSVCDbg.Assert(false, "Exception during OnEnter.");
                OracleSVCDbg.WriteLine(e);
            }
        }

        /// <summary>
        /// Asserts hooked and editing, so subclasses raise Changed only from handlers attached
        /// while editing.
        /// </summary>
        protected void OnChanged(EventArgs args) {
            OracleSVCDbg.Assert(m_hooked, "Control is not hooked");
            OracleSVCDbg.Assert(m_editing, "Control is not editing");
            if (Changed != null) {
                try {
                    Changed(this, args);
                }
                catch (System.Exception e) {
                    OracleSVCDbg.Assert(false, "Exception during Changed.");
                    OracleSVCDbg.WriteLine(e);
                }
            }
        }

        //
        // used by children -------------------------------------------------------
        //

        protected string GetValueString(object[] values) {
            // Formats each element followed by a space. For example, {1, "abc"} gives "[ 1 abc ]",
            // and a null array gives "null".
            if (values == null)
                return "null";
            
            string str = "[ ";
            
            foreach (object value in values) {
                str += String.Format("{0} ", value);
            }

            return str + "]";
        }

        /// <summary>
        /// When the control is disposed, the controller unhooks as a normal unhook, so EndEditing
        /// can still run first.
        /// </summary>
        private void OnDisposed(object sender, EventArgs e) {
            try {
                Unhook();
            }
            catch (System.Exception ex) {
                OracleSVCDbg.Assert(false, "Exception during OnDisposed.");
                OracleSVCDbg.WriteLine(ex);
            }
        }

        internal OracleUIVAutoCompleteImpl AutoCompleteImpl
        {
            get { return m_autoCompImpl; }
        }

        /// <summary>
        /// Created in the constructor, given the control in OnHook, and disposed with the
        /// controller.
        /// </summary>
        internal OracleUIVAutoCompleteImpl m_autoCompImpl;
    }


    /// <summary>
    /// This is the event args for a controller's Refresh event.
    /// Handlers of this event can set the Enabled property.
    /// </summary>
    public class OracleUIVConRefreshEventArgs
        : EventArgs {
        /// <summary>
        /// Enabled starts true. OnRefreshing or Refreshing handlers may change it, and OnRefreshed
        /// applies it to the control. Value returns a copy, so handlers cannot alter the values
        /// stored in the args.
        /// </summary>
        public readonly OracleUIVController OracleUIVController;
        public bool Enabled;

        private object[] m_value;

        public OracleUIVConRefreshEventArgs(OracleUIVController controller, object[] value) {
            OracleSVCDbg.Assert(controller != null, "controller cannot be null");
            Enabled = true;

            this.OracleUIVController = controller;
            m_value = value;
        }

        public object[] Value {
            get {
                if (m_value == null)
                    return null;

                object[] result = new object[m_value.Length];
                System.Array.Copy(m_value, result, m_value.Length);
                return result;
            }
        }

        public DataRow Row {
            get {
                return this.OracleUIVController.Row;
            }
        }
    }


    /// <summary>
    /// This is the event args for a controller's Committing, Committed, and
    /// CommitFailed events.
    /// 
    /// An arg of this type is created whenever there is an attempt to commit
    /// a change to a control's associated data row. The Value property is
    /// the value that will be committed to the data row. OldValue is what the
    /// data row's value currently is.
    /// 
    /// Handlers of the Committing event can perform validation on the Value,
    /// or take other steps to modify the Value.
    /// 
    /// Assigning to Value copies the given elements into the value that will
    /// be committed. Value does not need to have the same Type as the
    /// underlying column value.
    /// 
    /// Any handler can set the CommitOk property of the args. If it is false
    /// after the Committing event, the CommitFailed event is raised and the
    /// commit operation is terminated.
    /// 
    /// The value of the Tag property is irrelevant and can be used by
    /// implementations requiring it.
    /// 
    /// The Committed event is raised after the value is committed.
    /// </summary>
    public class OracleUIVConCommitEventArgs
        : EventArgs {
        /// <summary>
        /// m_value is the same array that Commit passes to SetValue, so element writes through
        /// Value reach the row. m_oldValue holds the values read before the commit.
        /// </summary>
        protected object[] m_value;
        protected object[] m_oldValue;
        public readonly OracleUIVController OracleUIVController;
        public bool CommitOk;
        public object Tag;

        public OracleUIVConCommitEventArgs(OracleUIVController controller, object[] value, object[] oldValue) {
            OracleSVCDbg.Assert(controller != null, "controller cannot be null");
            this.OracleUIVController = controller;
            m_value = value;
            m_oldValue = oldValue;
            this.CommitOk = true;
        }

        public object[] Value {
            get {
                return m_value;
            }
            // Copies elements into the existing array instead of replacing it, so the array held
            // by Commit sees the change. The new array must have the same length.
            set {
                OracleSVCDbg.Assert(m_value != null || value == null,
                    "Cannot change Value from null to non-null");
                OracleSVCDbg.Assert(m_value == null || value != null,
                    "Cannot change Value from non-null to null");
                OracleSVCDbg.Assert(m_value == null || value.Length == m_value.Length,
                    "value.Length must equal Value.Length");
                if (m_value == null)
                    return;
                System.Array.Copy(value, m_value, m_value.Length);
            }
        }

        /// <summary>
        /// Returns a copy, so handlers cannot change the recorded old values.
        /// </summary>
        public object[] OldValue {
            get {
                if (m_oldValue == null)
                    return null;

                object[] result = new object[m_oldValue.Length];
                System.Array.Copy(m_oldValue, result, m_oldValue.Length);
                return result;
            }
        }

        /// <summary>
        /// Compares old and new values element by element with IsEqual, using Equals in both
        /// directions.
        /// </summary>
        public bool ValueChanged {
            get {
                return !Oracle.VsDevTools.OracleUIVController.IsEqual(m_oldValue, m_value);
            }
        }

        /// <summary>
        /// Retrieves the Control object of the controller.
        /// </summary>
        public Control Control {
            get {
                return this.OracleUIVController.Control;
            }
        }

        public DataRow Row {
            get {
                return this.OracleUIVController.Row;
            }
        }
        
    }

}
