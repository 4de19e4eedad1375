using System;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Represents a collection of AdvisorTaskRec objects
    /// </summary>
    [Serializable]
    public sealed class AdvisorTaskRecCollection : OmoObjectCollection
    {
        /// <summary>
        /// Gets the list attribute associated with this object.  This is required to
        /// control the behavior of the properties browser.  We control this manually
        /// to prevent the serializer from displaying that the _innerlist bound
        /// to the listbox is not browsable.
        /// </summary>
        public new object Attributes
        {
            // Returns the base value unchanged. Declaring it again with new lets this collection
            // control how the properties browser shows it.
            get { return base.Attributes; }
        }
     
    }  // AdvisorTaskRecCollection
}  // Oracle.Management.Omo
