/*
 * Creates the browse object that the data view shows for a package body node. Everything except
 * object creation comes from the base view provider.
 */
using System;
using System.Data.Common;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using OledbDesignExtensions;
using Oracle.Management.Omo;
using Oracle.Management.Util;
using Oracle.VsDevTools;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderPackageBodyViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider
    {
        public OracleProviderPackageBodyViewBrowseObjectProvider()
        {
        }
        public override object CreateBrowseObject(int itemId, Object autoBrowseObj)
        {
            // Builds a new browse object on every call, passing the item id, this provider's Site
            // and the automation browse object through unchanged.
            return new OracleProviderPackageBodyViewBrowseObject(itemId, Site, autoBrowseObj);
        }
    }
}
