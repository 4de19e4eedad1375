using System;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Encapsulates the collection of recommendations from an ADDM execution
    /// </summary>
    [Serializable]
    public sealed class ADDMTaskRecCollection : OmoObjectCollection
    {
        /// <summary>
        /// Gets the list attribute associated with this object.  This is required to
        /// control the behavior of the properties browser.  We control this manually
        /// to prevent the serializer from displaying that the _innerlist bound
        /// to the listbox is not browsable.
        /// </summary>
        public new object Attributes
        {
            // Hides the base member with new and returns the same value. The declaration here is
            // what the properties browser inspects.
            get { return base.Attributes; }
        }
    } // ADDMTaskRecCollection
} // Oracle.Management.Omo
