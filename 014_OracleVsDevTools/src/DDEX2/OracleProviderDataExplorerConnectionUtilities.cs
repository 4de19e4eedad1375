namespace Oracle.VsDevTools.DDEX2
{
  using System;
  using Microsoft.VisualStudio.Data.Services;
  using Microsoft.VisualStudio.Data.Core;

  #region OracleProviderDataExplorerConnectionUtilities

  /// <summary>
  /// Helpers that walk a Data Explorer connection's node tree by item id.
  /// </summary>
  static class OracleProviderDataExplorerConnectionUtilities
  {
    #region public funcs

    static OracleProviderDataExplorerConnectionUtilities() { }

    /// <summary>
    /// Find a specific child of a node
    /// </summary>
    /// <param name="itemId"> ItemId for the parent </param>
    /// <param name="objectIdentifier"> Child identifier </param>
    /// <returns> Child ItemId if found (-1 otherwise) </returns>
    public static int FindChild(IVsDataExplorerConnection dec, int itemId, object[] objectIdentifier)
    {
      IVsDataExplorerNode parentNode = dec.FindNode(itemId);
      if (parentNode != null)
      {
        // Only direct children are searched, and the first child whose identifier compares equal
        // wins.
        IVsDataExplorerChildNodeCollection children = parentNode.GetChildren(false);
        foreach (IVsDataExplorerNode curChild in children)
        {
          if (curChild.Object.Identifier.CompareTo(objectIdentifier) == 0)
          {
            return curChild.ItemId;

          }
        }
      }

      return -1;
    }

    public static IVsDataExplorerNode FindChildNode(IVsDataExplorerConnection dec, int itemId, object[] objectIdentifier)
    {
      IVsDataExplorerNode parentNode = dec.FindNode(itemId);
      if (parentNode != null)
      {
        IVsDataExplorerChildNodeCollection children = parentNode.GetChildren(false);
        foreach (IVsDataExplorerNode curChild in children)
        {
          if (curChild.Object.Identifier.CompareTo(objectIdentifier) == 0)
          {
            return curChild;

          }
        }
      }

      return null;
    }

    /// <summary>
    /// Find a child of a specified type
    /// </summary>
    /// <param name="itemId"> ItemId for the parent </param>
    /// <param name="objectType"> Type of child being searched for </param>
    /// <returns> Child ItemId if found (-1 otherwise) </returns>
    public static int FindChildType(IVsDataExplorerConnection dec, int itemId, string objectType)
    {
      // Returns -1 when the parent is unknown or no direct child has the type.
      IVsDataExplorerNode childNode = FindChildTypeNode(dec, itemId, objectType);
      if (childNode == null)
      {
        return -1;
      }

      return childNode.ItemId;
    }
    public static IVsDataExplorerNode FindChildTypeNode(IVsDataExplorerConnection dec, int itemId, string objectType)
    {
      

      IVsDataExplorerNode parentNode = dec.FindNode(itemId);
      if (parentNode != null)
      {
        IVsDataExplorerChildNodeCollection children = parentNode.GetChildren(false);
        foreach (IVsDataExplorerNode curChild in children)
        {
          // Compares the data object type name exactly, including case.
          if (curChild.Object.Type.Name == objectType)
          {
            return curChild;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Find a parent node with a particular type
    /// </summary>
    /// <param name="itemId"> ItemId for the node</param>
    /// <param name="objectType"> Type being searched for </param>
    /// <returns> Parent ItemId if found (-1 otherwise) </returns>
    public static int FindParentType(IVsDataExplorerConnection dec, int itemId, string objectType)
    {

      IVsDataExplorerNode parentNode = FindParentTypeNode(dec, itemId, objectType);
      if (parentNode == null)
      {
        return -1;
      }

      return parentNode.ItemId;
    }

    public static IVsDataExplorerNode FindParentTypeNode(IVsDataExplorerConnection dec, int itemId, string objectType)
    {
      IVsDataExplorerNode parentNode = dec.FindNode(itemId);

      // The search starts at the node's parent, so the node itself never matches. Unlike
      // FindChild, an item id that FindNode cannot resolve throws here instead of returning null.
      while (null != (parentNode = parentNode.Parent))
      {
        if (parentNode.Object.Type.Name == objectType)
        {
          return parentNode;
        }
      }

      return null;
    }

    /// <summary>
    /// Get parent schema for an object
    /// </summary>
    /// <param name="itemId"> ItemId for the object</param>
    /// <returns> Owner if successful (null otherwise) </returns>
    internal static string GetOwnerSchemaName(IVsDataExplorerConnection dec, int itemId)
    {
      string ownerName = null;
      // The nearest "Schema" ancestor is the owner. The result is null when there is no such
      // ancestor or its Name is not a string.
      IVsDataExplorerNode parentNode = FindParentTypeNode(dec, itemId, "Schema");
      if (parentNode != null)
      {
        ownerName = parentNode.Object.Properties["Name"] as string;
      }

      return ownerName;
    }
    #endregion public funcs 
  }
  #endregion OracleProviderDataExplorerConnectionUtilities

}
