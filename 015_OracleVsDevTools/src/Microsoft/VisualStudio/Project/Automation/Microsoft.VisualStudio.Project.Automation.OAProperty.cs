namespace Microsoft.VisualStudio.Project.Automation
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using Microsoft.VisualStudio.Project;

    [ComVisible(true)]
    public class OAProperty : EnvDTE.Property
    {
        private OAProperties parent;
        private PropertyInfo pi;

        public OAProperty(OAProperties parent, PropertyInfo pi)
        {
            this.parent = parent;
            this.pi = pi;
        }

        /// <summary>
        /// Gets the application object for the Property.
        /// </summary>
        public object Application
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the parent object for the Property object.
        /// </summary>
        public EnvDTE.Properties Collection
        {
            get { return this.parent; }
        }

        /// <summary>
        /// Gets the top-level extensibility object.
        /// </summary>
        public EnvDTE.DTE DTE
        {
            get { return this.parent.DTE; }
        }

        /// <summary>
        /// Returns the value of the specified indexed Property object.
        /// </summary>
        /// <param name="index1">Required. First-level index.</param>
        /// <param name="index2">Optional. Second-level index.</param>
        /// <param name="index3">Optional. Third-level index.</param>
        /// <param name="index4">Optional. Fourth-level index.</param>
        public object get_IndexedValue(object index1, object index2, object index3, object index4)
        {
            // Only the first four index parameters can be passed through this interface, so a
            // property with more indices is read with a truncated index array.
            ParameterInfo[] parms = pi.GetIndexParameters();
            int n = Math.Min(parms.Length, 4);
            // A non-indexed property ignores all four index arguments and falls back to the plain
            // value.
            if (n == 0)
            {
                return this.Value;
            }

            object[] idx = new object[n];
            // Copies only as many of the supplied indices as the property declares, e.g. two index
            // parameters take index1 and index2 and drop the rest.
            Array.Copy(new object[] { index1, index2, index3, index4 }, idx, n);

            return pi.GetValue(parent.Target, idx);
        }

        /// <summary>
        /// Assignment by value; it routes through the Value setter so it gets the same automation
        /// scope.
        /// </summary>
        public void let_Value(object value)
        {
            this.Value = value;
        }

        /// <summary>
        /// Gets the name of the Property object.
        /// </summary>
        public string Name
        {
            get { return pi.Name; }
        }

        /// <summary>
        /// Gets the number of indices for the Property object.
        /// </summary>
        public short NumIndices
        {
            // The count is not capped at four, unlike the indexed accessors.
            get { return (short)pi.GetIndexParameters().Length; }
        }

        /// <summary>
        /// Gets the Object property or extender that applies to the Property.
        /// </summary>
        public object Object
        {
            // Object resolves to the target the parent collection wraps; assignments to it are
            // accepted and discarded.
            get { return this.parent.Target; }
            set { }
        }

        /// <summary>
        /// Returns the direct parent object.
        /// </summary>
        public EnvDTE.Properties Parent
        {
            get { return this.parent; }
        }

        /// <summary>
        /// Sets the value for the specified indexed Property object.
        /// This is part of the actual interface EnvDTE.Property.
        /// </summary>
        /// <param name="index1">Required. First-level index.</param>
        /// <param name="index2">Optional. Second-level index.</param>
        /// <param name="index3">Optional. Third-level index.</param>
        /// <param name="index4">Optional. Fourth-level index.</param>
        /// <param name="value">Required. The value to be set.</param>
        public void set_IndexedValue(object index1, object index2, object index3, object index4, object value)
        {
            ParameterInfo[] parms = pi.GetIndexParameters();
            int n = Math.Min(parms.Length, 4);
            if (n == 0)
            {
                this.Value = value;
                return;
            }

            object[] idx = new object[n];
            Array.Copy(new object[] { index1, index2, index3, index4 }, idx, n);
            // The set runs inside an automation scope built from the project's site, opened before
            // the write and disposed after it, even if the setter throws.
            using (AutomationScope scope = new AutomationScope(this.parent.Target.Node.ProjectMgr.Site))
            {
                pi.SetValue(parent.Target, value, idx);
            }
        }

        /// <summary>
        /// Gets or sets the value of the Property object.
        /// </summary>
        public object Value
        {
            // Reads with no index arguments, so an indexed property reached this way fails in
            // reflection.
            get { return pi.GetValue(parent.Target, null); }
            set
            {
                // Writes run inside an automation scope in the same way as indexed writes.
                using (AutomationScope scope = new AutomationScope(this.parent.Target.Node.ProjectMgr.Site))
                {
                    pi.SetValue(parent.Target, value, null);
                }
            }
        }
    }
}
