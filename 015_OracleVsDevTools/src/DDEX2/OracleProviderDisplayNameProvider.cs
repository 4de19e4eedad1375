using System;
using System.Collections.Generic;

using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// For Project Designer to display the captions of the child in Vertical Tabs
  /// to be used in the OracleProviderViewHierarchyService.GetServicedDataViewHierarchy member
  /// </summary>
  internal class OracleProviderDisplayNameProvider : DataSiteableObject<IVsDataViewHierarchy>, 
                                                     IVsDataViewCaptionProvider
  {
    #region public IVsDataViewCaptionProvider members
    //
    // Return display text that will represent the item (i.e. node)
    //
    public string GetCaption(int itemId)
    {
      // Both captions are simply the node's Name. FindNode returning null for an unknown itemId
      // would surface as a NullReferenceException.
      IVsDataExplorerNode node = Site.ExplorerConnection.FindNode(itemId);
      return node.Name;
    }

    //
    // Return display text that will represent the item in edit mode when list item is clicked
    //
    public string GetEditableCaption(int itemId)
    {
      IVsDataExplorerNode node = Site.ExplorerConnection.FindNode(itemId);
      return node.Name;
    }

    /// <summary>
    /// Starting from a no-op delegate means raising the event never needs a null check. No code
    /// here raises it.
    /// </summary>
    private EventHandler<DataViewNodeEventArgs> m_vCaptionChangedHandler = new EventHandler<DataViewNodeEventArgs>((object sender, DataViewNodeEventArgs args) => { return; });
      // IVsDataViewCaptionProvider
    public event EventHandler<DataViewNodeEventArgs> CaptionChanged
    {
      // Lock-free add: combine against a snapshot and retry whenever another thread swapped the
      // delegate in between, so no subscriber is lost.
      add
      {
        EventHandler<DataViewNodeEventArgs> commandHandler = m_vCaptionChangedHandler;
        EventHandler<DataViewNodeEventArgs> compareTo;
        do
        {
          compareTo = commandHandler;
          commandHandler = System.Threading.Interlocked.CompareExchange<EventHandler<DataViewNodeEventArgs>>(ref m_vCaptionChangedHandler, (EventHandler<DataViewNodeEventArgs>)Delegate.Combine(compareTo, value), compareTo);
        }
        while ((object)commandHandler != (object)compareTo);
      }
      // Same retry loop as add, but using Delegate.Remove; removing a handler that was never added
      // leaves the list unchanged.
      remove
      {
        EventHandler<DataViewNodeEventArgs> commandHandler = m_vCaptionChangedHandler;
        EventHandler<DataViewNodeEventArgs> compareTo;
        do
        {
          compareTo = commandHandler;
          commandHandler = System.Threading.Interlocked.CompareExchange<EventHandler<DataViewNodeEventArgs>>(ref m_vCaptionChangedHandler, (EventHandler<DataViewNodeEventArgs>)Delegate.Remove(compareTo, value), compareTo);
        }
        while ((object)commandHandler != (object)compareTo);
      }
    }
    #endregion
  }
}
