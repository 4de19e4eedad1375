/*
 * Defines browse objects for package nodes in the data view. The package browse object reports the
 * class name "Package" and adds no properties of its own. The method provider creates a method
 * browse object for each requested item on its site hierarchy.
 */
using System;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.Win32;

using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Framework.AdoDotNet;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderPackageViewBrowseObject
        : OracleProviderViewBrowseObject
    {
        /// <summary>
        /// Delegates to the three-argument constructor with no base browse object.
        /// </summary>
        public OracleProviderPackageViewBrowseObject(
            int itemId,
            IVsDataViewHierarchy hierarchy
            )
            : this(itemId, hierarchy, null)
        {
        }

        public OracleProviderPackageViewBrowseObject(
            int itemId,
            IVsDataViewHierarchy hierarchy,
            Object baseBrowseObject
            )
            :
            base(itemId, hierarchy, baseBrowseObject)
        {

        }

        /// <summary>
        /// The override is empty, so this browse object adds no properties of its own.
        /// </summary>
        protected override void InitializeProperties()
        {
        }

        public override string GetClassName()
        {
            return "Package";
        }
    }

    internal class OracleProviderPackageMethodViewBrowseObjectProvider
        : OracleProviderViewBrowseObjectProvider
    {
        public OracleProviderPackageMethodViewBrowseObjectProvider() : base() { }

        /// <summary>
        /// The automatically created browse object is passed through as the base, and the site
        /// hierarchy is reused.
        /// </summary>
        public override object CreateBrowseObject(int itemId, object autoBrowseObj)
        {
            return new OracleProviderPackageMethodViewBrowseObject(itemId, this.Site, autoBrowseObj);
        }
    }
}
