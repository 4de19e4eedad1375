/*
 * Connects a connection support object to the site's data object change service by attaching
 * added, changed and deleted handlers. Calling Initialize with a different connection first
 * detaches the handlers from the previous service. It then looks up the service again through the
 * new connection's site. Passing null, or a connection without a site, leaves no subscription.
 */
using System;

using Microsoft.VisualStudio.Data.Services;

namespace Oracle.VsDevTools.DDEX2 {

    internal class OracleProviderDataObjectStoreEventHandler {

        protected IVsDataObjectChangeEvents m_vDataObjectChangeEvents;
        protected OracleProviderConnectionSupport m_vConnectionSupport;

        public OracleProviderDataObjectStoreEventHandler() {
        }

        /// <summary>
        /// A repeat call with the same connection changes nothing, so handlers are never attached
        /// twice for one connection.
        /// </summary>
        public void Initialize( OracleProviderConnectionSupport connectionSupport ) {
            if( m_vConnectionSupport != connectionSupport ) {
                if( m_vConnectionSupport != null ) {
                    if( m_vDataObjectChangeEvents != null ) {
                        // Removing a newly created delegate works because delegate equality
                        // compares the target instance and the method.
                        m_vDataObjectChangeEvents.ObjectAdded -= new EventHandler<DataObjectAddedEventArgs>( ProcessObjectAdded );
                        m_vDataObjectChangeEvents.ObjectChanged -= new EventHandler<DataObjectChangedEventArgs>( ProcessObjectChanged );
                        m_vDataObjectChangeEvents.ObjectDeleted -= new EventHandler<DataObjectDeletedEventArgs>( ProcessObjectDeleted );
                    }
                    // Cleared before the new connection is examined, so a sited-less new
                    // connection leaves no stale service reference.
                    m_vDataObjectChangeEvents = null;
                }
                m_vConnectionSupport = connectionSupport;
                if( m_vConnectionSupport != null && m_vConnectionSupport.Site != null ) {
                    // If the site does not offer IVsDataObjectChangeEvents, the field stays null
                    // and no handlers are attached.
                    m_vDataObjectChangeEvents = m_vConnectionSupport.Site.GetService( typeof( IVsDataObjectChangeEvents ) ) as IVsDataObjectChangeEvents;
                    if( m_vDataObjectChangeEvents != null ) {
                        m_vDataObjectChangeEvents.ObjectAdded += new EventHandler<Microsoft.VisualStudio.Data.Services.DataObjectAddedEventArgs>( ProcessObjectAdded );
                        m_vDataObjectChangeEvents.ObjectChanged += new EventHandler<Microsoft.VisualStudio.Data.Services.DataObjectChangedEventArgs>( ProcessObjectChanged );
                        m_vDataObjectChangeEvents.ObjectDeleted += new EventHandler<Microsoft.VisualStudio.Data.Services.DataObjectDeletedEventArgs>( ProcessObjectDeleted );
                    }
                }
            }
        }

        protected void ProcessObjectAdded( Object sender, Microsoft.VisualStudio.Data.Services.DataObjectAddedEventArgs e ) {
        }

        protected void ProcessObjectChanged( Object sender, Microsoft.VisualStudio.Data.Services.DataObjectChangedEventArgs e ) {
        }

        protected void ProcessObjectDeleted( Object sender, Microsoft.VisualStudio.Data.Services.DataObjectDeletedEventArgs e ) {
        }
    }
}
