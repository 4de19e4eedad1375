using System;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Encapsulates the collection of findings from an ADDM execution
    /// </summary>
    [Serializable]
    public sealed class ADDMTaskFindingCollection : OmoObjectCollection
    {
        /// <summary>
        /// Gets the list attribute associated with this object.  This is required to
        /// control the behavior of the properties browser.  We control this manually
        /// to prevent the serializer from displaying that the _innerlist bound
        /// to the listbox is not browsable.
        /// </summary>
        public new object Attributes
        {
            // The base member is hidden with new and its value is returned unchanged. Only the
            // declaration differs, and that is what the properties browser sees.
            get { return base.Attributes; }
        }
      
    } // ADDMTaskFindingCollection

} // Oracle.Management.Omo
