/*
 * Keeps the object-added, object-changed and object-deleted handlers of this class subscribed to
 * the IVsDataObjectChangeEvents service found through the Site of an
 * OracleProviderConnectionSupport. Initialize attaches to a new connection support by first
 * unsubscribing from the previous service and then subscribing to the service of the new support.
 * Passing null, or a support without a Site, leaves the handler detached.
 */
using System;

using Microsoft.VisualStudio.Data.Services;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderDataObjectStoreEventHandler
    {
        /// <summary>
        /// Service currently subscribed to; null when detached.
        /// </summary>
        protected IVsDataObjectChangeEvents m_vDataObjectChangeEvents;
        protected OracleProviderConnectionSupport m_vConnectionSupport;

        public OracleProviderDataObjectStoreEventHandler()
        {
        }

        public void Initialize(OracleProviderConnectionSupport connectionSupport)
        {
            // Compares references through the object cast, so passing the same support again does
            // nothing and does not subscribe twice.
            if (this.m_vConnectionSupport != (object)connectionSupport)
            {
                if (this.m_vConnectionSupport != null)
                {
                    if (this.m_vDataObjectChangeEvents != null)
                    {
                        // New delegate instances unsubscribe correctly, because delegate removal
                        // matches on target and method.
                        this.m_vDataObjectChangeEvents.ObjectAdded -= new EventHandler<DataObjectAddedEventArgs>(this.ProcessObjectAdded);
                        this.m_vDataObjectChangeEvents.ObjectChanged -= new EventHandler<DataObjectChangedEventArgs>(this.ProcessObjectChanged);
                        this.m_vDataObjectChangeEvents.ObjectDeleted -= new EventHandler<DataObjectDeletedEventArgs>(this.ProcessObjectDeleted);
                    }
                    this.m_vDataObjectChangeEvents = null;
                }

                this.m_vConnectionSupport = connectionSupport;
                if ((object)this.m_vConnectionSupport != null && this.m_vConnectionSupport.Site != null)
                {
                    // If the service is unavailable, the field stays null and no handlers are
                    // attached.
                    this.m_vDataObjectChangeEvents = this.m_vConnectionSupport.Site.GetService(typeof(IVsDataObjectChangeEvents)) as IVsDataObjectChangeEvents;
                    if (this.m_vDataObjectChangeEvents != null)
                    {
                        this.m_vDataObjectChangeEvents.ObjectAdded += new EventHandler<DataObjectAddedEventArgs>(this.ProcessObjectAdded);
                        this.m_vDataObjectChangeEvents.ObjectChanged += new EventHandler<DataObjectChangedEventArgs>(this.ProcessObjectChanged);
                        this.m_vDataObjectChangeEvents.ObjectDeleted += new EventHandler<DataObjectDeletedEventArgs>(this.ProcessObjectDeleted);
                    }
                }
            }
        }

        protected void ProcessObjectAdded(object sender, DataObjectAddedEventArgs e)
        {
        }

        protected void ProcessObjectChanged(object sender, DataObjectChangedEventArgs e)
        {
        }

        protected void ProcessObjectDeleted(object sender, DataObjectDeletedEventArgs e)
        {
        }
    }

}
