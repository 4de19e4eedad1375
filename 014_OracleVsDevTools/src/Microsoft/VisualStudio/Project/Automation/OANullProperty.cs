using System;
using System.Runtime.InteropServices;
using EnvDTE;
using System.Diagnostics.CodeAnalysis;

namespace Microsoft.VisualStudio.Project.Automation
{
    /// <summary>
    /// Represents a property that holds no value.
    /// </summary>
    [SuppressMessage("Microsoft.Interoperability", "CA1405:ComVisibleTypeBaseTypesShouldBeComVisible", Justification = "From MPF")]
    [SuppressMessage("Microsoft.Interoperability", "CA1409:ComVisibleTypesShouldBeCreatable", Justification = "From MPF")]
    [ComVisible(true), CLSCompliant(false)]
    public class OANullProperty : EnvDTE.Property
    {
        /// <summary>
        /// Set once by the constructor and never replaced. Collection, Parent and Object are the
        /// only members that read it.
        /// </summary>
        private OAProperties parent;

        #region ctors
        public OANullProperty(OAProperties parent)
        {
            this.parent = parent;
        }
        #endregion

        #region EnvDTE.Property
        public object Application
        {
            get { return String.Empty; }
        }

        public Properties Collection
        {
            get { return this.parent; }
        }

        public DTE DTE
        {
            get { return null; }
        }

        public object get_IndexedValue(object index1, object index2, object index3, object index4)
        {
            return String.Empty;
        }

        /// <summary>
        /// The value is dropped, so Value keeps returning an empty string after any write.
        /// </summary>
        public void let_Value(object value)
        {
        }

        public string Name
        {
            get { return String.Empty; }
        }

        public short NumIndices
        {
            get { return 0; }
        }

        public object Object
        {
            // This is the only getter that reads outside state: it forwards the parent's Target,
            // so a null parent throws here.
            get { return this.parent.Target; }
            set { }
        }

        public Properties Parent
        {
            get { return this.parent; }
        }

        public void set_IndexedValue(object index1, object index2, object index3, object index4, object value)
        {
        }

        public object Value
        {
            get { return String.Empty; }
            set { }
        }
        #endregion
    }
} // namespace Microsoft.VisualStudio.Project.Automation
