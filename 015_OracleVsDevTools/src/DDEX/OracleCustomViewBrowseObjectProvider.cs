using System;
using Microsoft.VisualStudio.Data;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// DDEX 2.0 - This is a specialized component that obtains properties/info that is tied to specific tree controls in the Data Explorer.
    /// </summary>
    class OracleCustomViewBrowseObjectProvider : DataViewBrowseObjectProvider
    {
        /// <summary>
        /// Constructor - uses the base class to construct.
        /// </summary>
        public OracleCustomViewBrowseObjectProvider() : base()
        {
        }

        /// <summary>
        /// Method to return a custom Browse Object.
        /// </summary>
        /// <param name="itemId">The ID of the object that we are retrieving custom properties for in the data explorer</param>
        /// <param name="autoBrowseObj">Not defined for use this way at present</param>
        /// <returns>The object that was passed in as the auto browse obj.</returns>
        public override object GetBrowseObject(int itemId, object autoBrowseObj)
        {
            // The auto browse object is returned unchanged, so the explorer shows only the default
            // properties for the item.
            return autoBrowseObj;
        }
    }
}
