/*
 * Supplies Server Explorer captions for an Oracle connection node. Both the displayed and the
 * editable caption come from the connection name kept in the connection support's persistent data.
 * The site is the data view hierarchy, and each call resolves the connection support service from
 * the site's explorer connection. CaptionChanged only keeps a subscriber list with lock-free
 * updates; nothing in this class raises it.
 */
namespace Oracle.VsDevTools.DDEX2
{

    internal class OracleProviderConnectionDisplayNameProvider : Microsoft.VisualStudio.Data.Framework.DataSiteableObject<Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataViewHierarchy>, Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataViewCaptionProvider
    {
        /// <summary>
        /// The field starts as a no-op delegate, so the list is non-null before anyone subscribes.
        /// </summary>
        System.EventHandler<Microsoft.VisualStudio.Data.Services.SupportEntities.DataViewNodeEventArgs> CaptionChanged_field = new System.EventHandler<Microsoft.VisualStudio.Data.Services.SupportEntities.DataViewNodeEventArgs>(delegate { });
        public event System.EventHandler<Microsoft.VisualStudio.Data.Services.SupportEntities.DataViewNodeEventArgs> CaptionChanged
        {
            // This is a lock-free add. The code reads the list, builds a combined copy and swaps
            // it in only if the field still holds the copy that was read. If another thread
            // changed the field in between, CompareExchange returns that newer list and the loop
            // retries with it.
            add
            {
                System.EventHandler<Microsoft.VisualStudio.Data.Services.SupportEntities.DataViewNodeEventArgs> captionChanged = CaptionChanged_field;
                System.EventHandler<Microsoft.VisualStudio.Data.Services.SupportEntities.DataViewNodeEventArgs> assumed;
                do
                {
                    assumed = captionChanged;
                    System.EventHandler<Microsoft.VisualStudio.Data.Services.SupportEntities.DataViewNodeEventArgs> combined = (System.EventHandler<Microsoft.VisualStudio.Data.Services.SupportEntities.DataViewNodeEventArgs>)System.Delegate.Combine(assumed, value);
                    captionChanged = System.Threading.Interlocked.CompareExchange(ref CaptionChanged_field, combined, assumed);
                }
                while ((object)captionChanged != (object)assumed);
            }
            // Removal uses the same compare-and-retry pattern, with Delegate.Remove building the
            // new list.
            remove
            {
                System.EventHandler<Microsoft.VisualStudio.Data.Services.SupportEntities.DataViewNodeEventArgs> captionChanged = CaptionChanged_field;
                System.EventHandler<Microsoft.VisualStudio.Data.Services.SupportEntities.DataViewNodeEventArgs> assumed;
                do
                {
                    assumed = captionChanged;
                    System.EventHandler<Microsoft.VisualStudio.Data.Services.SupportEntities.DataViewNodeEventArgs> removed = (System.EventHandler<Microsoft.VisualStudio.Data.Services.SupportEntities.DataViewNodeEventArgs>)System.Delegate.Remove(assumed, value);
                    captionChanged = System.Threading.Interlocked.CompareExchange(ref CaptionChanged_field, removed, assumed);
                }
                while ((object)captionChanged != (object)assumed);
            }
        }

        /// <summary>
        /// itemId is not used, so every node handled by this provider gets the connection name.
        /// </summary>
        public string GetCaption(int itemId)
        {
            OracleProviderConnectionSupport connSupport = ((System.IServiceProvider)(this.Site).ExplorerConnection.Connection).GetService(typeof(Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
            return connSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName;
        }

        /// <summary>
        /// Returns the same name as GetCaption, so a rename starts from the current connection
        /// name.
        /// </summary>
        public string GetEditableCaption(int itemId)
        {
            OracleProviderConnectionSupport connSupport = ((System.IServiceProvider)(this.Site).ExplorerConnection.Connection).GetService(typeof(Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
            return connSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName;
        }
    }
}
