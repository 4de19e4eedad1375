/*
 * Declares this visibility provider's change event. The empty-delegate initializer lets the event
 * be raised even when no handler is attached.
 */
using System;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
    partial class OracleProviderNavigationViewVisibilityProvider : DataSiteableObject<IVsDataViewHierarchy>, IVsDataViewVisibilityProvider
    {
        public event EventHandler<DataViewNodeEventArgs> VisibilityChanged = delegate { };
    }
}
