using System;

using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
    // Summary:
    //     A "Table" and "View" implementation of Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataViewCaptionProvider
    class OracleProviderDisplayNameProvider : DataSiteableObject<IVsDataViewHierarchy>, IVsDataViewCaptionProvider
    {
        // Summary:
        //     Initializes a new instance of the OracleProviderDisplayNameProvider class.
        public OracleProviderDisplayNameProvider() { }

        //
        // Summary:
        //     Retrieves the editable caption for the node. In our case, it is identical
        //     to GetCaption.
        //
        // Parameters:
        //   itemId:
        //     Identifies the node for which to return the editable name.
        //
        // Returns:
        //     Returns the editable caption for the node. In our case, it is identical
        //     to GetCaption.
        public string GetEditableCaption(int itemId)
        {
            // The editable caption is the node name, the same as GetCaption, so renaming starts
            // from the displayed text.
            IVsDataExplorerNode node = this.Site.ExplorerConnection.FindNode(itemId);

            // If FindNode returns null for an itemId, this line throws a NullReferenceException.
            return node.Name;
        }

        //
        // Summary:
        //     Retrieves the caption of the node.
        //
        // Parameters:
        //   itemId:
        //     Identifies the node for which to return the caption.
        //
        // Returns:
        //     Returns the caption for the node.
        public string GetCaption(int itemId)
        {
            // The caption is read from the node each time it is asked for, so a renamed node shows
            // its new name.
            IVsDataExplorerNode node = this.Site.ExplorerConnection.FindNode(itemId);

            // Same null-node rule as in GetEditableCaption.
            return node.Name;
        }

        // Summary:
        //     Notifies the Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataViewCaptionProvider that
        //     the caption has changed.
        public event EventHandler<DataViewNodeEventArgs> CaptionChanged = delegate { };
    }
}
