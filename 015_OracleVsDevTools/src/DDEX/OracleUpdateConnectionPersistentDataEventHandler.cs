/*
 * Applies changed connection settings to an Oracle connection's Server Explorer tree once Visual
 * Studio is idle. The constructor stores the hierarchy accessor and a bit mask of what changed,
 * then subscribes to the package's Idle event. The handler detaches itself and remembers the
 * selected node if the tree is expanded. It then refreshes either the whole connection or only the
 * affected collection nodes, depending on the active data view and the mask bits. Two static
 * OracleConnectionSupport flags tell each refresh whether to refetch server data; the finally
 * block resets them, drops this instance's references and restores the cursor.
 */
using System;
using Microsoft.Win32;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using OLE = Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Package;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell;
using System.Data.Common;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX
{
  internal class OracleUpdateConnectionPersistentDataEventHandler
  {
    #region Protected Variables

    /// <summary>
    /// Accessor for the connection's data view hierarchy, used for item lookups, commands and
    /// selection, and set to null when the handler finishes.
    /// </summary>
    protected DataViewHierarchyAccessor m_vDVA;

    protected OracleConnectionPersistentData m_vConnectionPersistentData;

    /// <summary>
    /// Bit mask of changed settings holding DataToCompare flags and, for filter categories, bit 1
    /// &lt;&lt; (int)category, e.g. 8 for a category whose value is 3.
    /// </summary>
    protected uint m_vUpdatedData;

    #endregion

    #region Construors

    public OracleUpdateConnectionPersistentDataEventHandler(DataViewHierarchyAccessor dva, 
      OracleConnectionPersistentData cpd, uint updatedData)
    {
      m_vDVA = dva;
      m_vConnectionPersistentData = cpd;
      m_vUpdatedData = updatedData;
      // Deferred: nothing happens until OracleProviderUtilities.VSGPkg raises Idle.
      OracleProviderUtilities.VSGPkg.Idle += new EventHandler(
        UpdateConnectionPersistentDataEventHandler);
    }

    #endregion

    #region Handler Method

    /// <summary>
    /// Completes the asynchroniously command execution
    /// </summary>
    private void UpdateConnectionPersistentDataEventHandler(
      object sender, System.EventArgs e)
    {

      // Saved so the finally block can put back the cursor that the wait cursor below replaces.
      Cursor oldCursor = Cursor.Current;

      try
      {
        // Detached first so the handler runs once per instance, even if a later step throws.
        OracleProviderUtilities.VSGPkg.Idle -= new System.EventHandler(
          UpdateConnectionPersistentDataEventHandler);
      
        OracleConnectionSupport vOCS = m_vDVA.Connection.ConnectionSupport 
          as OracleConnectionSupport;

        OracleConnectionPersistentData vCPD = vOCS.ConnectionPersistentData;

        // A zero mask means nothing changed; the handler then only detaches and runs the finally
        // cleanup.
        if (m_vUpdatedData != 0)
        {
          int itemId;

          bool bnRuefreshed = false;

          Cursor.Current = Cursors.WaitCursor;

          String dataView = m_vDVA.SelectedDataView;

          OracleServerExplorerDataViews dataViewType;

          // Only the exact ObjectsView name selects the objects path; any other view name, null
          // included, is handled as SchemasView.
          if (dataView == 
            OracleServerExplorerDataViews.ObjectsView.ToString())
          {
            dataViewType = OracleServerExplorerDataViews.ObjectsView;
          }
          else
          {
            dataViewType = OracleServerExplorerDataViews.SchemasView;
          }

          uint explorerOpenFlag;

          String activeNodePath = null;

          uint activeNodeState = 0;

          // Root expansion decides whether the selection is captured here and restored after the
          // refresh.
          OracleProviderInterfaceUtilities.UIHierarchyWindow.GetItemState(
            m_vDVA.Hierarchy, VSConstants.VSITEMID_ROOT, 
            (uint)__VSHIERARCHYITEMSTATE.HIS_Expanded, out explorerOpenFlag);

          if (explorerOpenFlag != 0)
          {
            int[] selectedItems = m_vDVA.GetSelectedItems();

            if (selectedItems != null)
            {
              // With several items selected, only the last one is remembered.
              int selectedNode = selectedItems[selectedItems.Length - 1];

              // A node path rather than an item id is kept, so the node can be found again with
              // GetItemIdFromNodePath after the refresh.
              activeNodePath = OracleEventCommandHandler.GetNodePath(m_vDVA, 
                selectedNode);

              // The node's own expanded state decides whether it is expanded again at the end.
              OracleProviderInterfaceUtilities.UIHierarchyWindow.GetItemState(
                m_vDVA.Hierarchy, (uint)selectedNode, 
                (uint)__VSHIERARCHYITEMSTATE.HIS_Expanded, out activeNodeState);
            }
          }

          // Set Connection Refresh Flag
          OracleConnectionSupport.UseGlobalServerDataRefresh = true;

          // A change in visible collections forces a root refresh with GlobalServerDataRefresh
          // off, so no server refetch is requested.
          if ((m_vUpdatedData & unchecked((uint)OracleConnectionPersistentDataComparer.DataToCompare.VisibleCollections)) != 0)
          {
            vOCS.ServerExplorerNodesVisibilityChanged = true;
            bnRuefreshed = true;
            OracleConnectionSupport.GlobalServerDataRefresh = false;
          }

          // Set when schema membership changed; in the schemas view a changed Users bit also sets
          // it.
          bool bnGlobalRefresh = false;

          int schemas = 0;
          // Added schemas refetch server data; removed-only schemas refresh the tree without
          // refetching. Added is tested first, so it wins when both bits are set.
          if ((m_vUpdatedData & (uint)OracleConnectionPersistentDataComparer.DataToCompare.Schemas) != 0)
          {
            schemas = OracleConnectionPersistentDataComparer.s_vConnectionPersistentDataComparer.SchemasDifferences;
            if ((schemas & (int)OracleConnectionPersistentDataComparer.SchemasDifferencesType.SchemasAdded) != 0) 
            {
              bnGlobalRefresh = true;
              OracleConnectionSupport.GlobalServerDataRefresh = true;
            }
            else if ((schemas & (int)OracleConnectionPersistentDataComparer.SchemasDifferencesType.SchemasRemoved) != 0) 
            {
              bnGlobalRefresh = true;
              OracleConnectionSupport.GlobalServerDataRefresh = false;
            }
          }


          // Each view either refreshes from the root when bnRuefreshed is set, or refreshes only
          // the collection nodes whose category bit is in the mask.
          switch (dataViewType)
          {
            case OracleServerExplorerDataViews.ObjectsView:
              {
                int commandExecuted = -1;
                int nodeToRefresh = -1;

                bool bnGlobalRefreshSynonyms = false;
                OracleCollectionNodeProperties vOCNP = null;

                // Synonyms need refetching only when public synonym display was turned on and the
                // Synonyms collection has no properties yet or was already retrieved.
                if ((m_vUpdatedData & (uint)OracleConnectionPersistentDataComparer.DataToCompare.DisplayPublicSynonyms) != 0)
                {
                  // Adds bit 1 << 6 to the mask, so the category loop below also refreshes the
                  // category whose value is 6.
                  m_vUpdatedData |= 64u;
                  if ((OracleConnectionPersistentDataComparer.s_vConnectionPersistentDataComparer.DisplayPublicSynonymsDifferences &
                    (int)OracleConnectionPersistentDataComparer.DisplayPublicSynonymsDifferencesType.Enabled) != 0)
                  {
                    vOCNP = vOCS.CollectionsProperties.GetCollectionTypeProperties("Synonyms");
                    if (vOCNP == null)
                    {
                      bnGlobalRefreshSynonyms = true;
                    }
                    else if (vOCNP.CollectionRetrieved)
                    {
                      bnGlobalRefreshSynonyms = true;
                    }
                    else
                    {
                      bnGlobalRefreshSynonyms = false;
                    }
                  }
                  else
                  {
                    bnGlobalRefreshSynonyms = false;
                  }
 
                }

                // In this view schema changes also force the root refresh.
                if (bnGlobalRefresh)
                {
                  bnRuefreshed = true;
                }

                if (bnRuefreshed)
                {
                  // This is the only point where the root refresh turns refetching on; otherwise
                  // the flag keeps the value set above.
                  if (bnGlobalRefreshSynonyms)
                  {
                    OracleConnectionSupport.GlobalServerDataRefresh = true;
                  }

                  // The refresh command targets the root item, so the whole connection node is
                  // refreshed.
                  commandExecuted = unchecked((int)VSConstants.VSITEMID_ROOT);

                  m_vDVA.ExecuteCommand(commandExecuted, new OleCommand(
                    OracleEXTVs.guidDataCmdId, OracleEXTVs.cmdidRefresh));
                  break;
                }

                // Categories are found by reflection over the public static fields of
                // OracleFilterCategoryType, which are its enum members.
                Type filterCategoryType = typeof(OracleFilterCategoryType);

                FieldInfo[] fields = filterCategoryType.GetFields(
                  BindingFlags.Public | BindingFlags.Static);

                OracleFilterCategoryType filterCategory = OracleFilterCategoryType.Undefined;

                commandExecuted = unchecked((int)VSConstants.VSITEMID_ROOT);

                // Only members carrying OracleProviderCollectionTypeAttribute are considered; if
                // several are present, the last one read is used.
                foreach (FieldInfo fieldInfo in fields)
                {
                  OracleProviderCollectionTypeAttribute oracleProviderCollectionTypeAttribute = null;

                  foreach (System.Attribute attribute in fieldInfo.GetCustomAttributes(
                    typeof(OracleProviderCollectionTypeAttribute), false))
                  {
                    oracleProviderCollectionTypeAttribute = attribute 
                      as OracleProviderCollectionTypeAttribute;
                  }

                  if (oracleProviderCollectionTypeAttribute != null)
                  {
                    // The instance argument is ignored for static fields, so this just reads the
                    // member's value.
                    filterCategory = (OracleFilterCategoryType)fieldInfo.GetValue(filterCategory);

                    // Example: a category with value 5 is refreshed only if bit 32 is set.
                    if ((m_vUpdatedData & (uint)(1 << (int)filterCategory)) != 0)
                    {
                      String providerObjectTypeName =
                        oracleProviderCollectionTypeAttribute.ProviderObjectTypeName;
                      nodeToRefresh = -1;

                      // Queue and queue table nodes sit under an AQ node and XML schemas under an
                      // XML_Database node; other collections are direct children of the root. A
                      // node that is not found leaves -1 and skips the refresh.
                      switch (filterCategory)
                      {
                        case OracleFilterCategoryType.Queues:
                        case OracleFilterCategoryType.QueueTables:
                          {
                            nodeToRefresh = OracleEventCommandHandler.FindChildType(m_vDVA,
                              commandExecuted, "AQ");

                            if (nodeToRefresh != -1)
                            {
                              nodeToRefresh = OracleEventCommandHandler.FindChildType(m_vDVA,
                              nodeToRefresh, providerObjectTypeName);
                            }
                          }
                          break;
                        case OracleFilterCategoryType.XMLSchemas:
                          {
                            nodeToRefresh = OracleEventCommandHandler.FindChildType(m_vDVA,
                              commandExecuted, "XML_Database");

                            if (nodeToRefresh != -1)
                            {
                              nodeToRefresh = OracleEventCommandHandler.FindChildType(m_vDVA,
                              nodeToRefresh, providerObjectTypeName);
                            }
                          }
                          break;
                        default:
                            nodeToRefresh = OracleEventCommandHandler.FindChildType(m_vDVA,
                            commandExecuted, providerObjectTypeName);
                          break;
                      }

                      if (nodeToRefresh != -1)
                      {
                        // Refetching is turned on only for Synonyms when public synonym display
                        // was enabled; every other category is refreshed with
                        // GlobalServerDataRefresh off.
                        if (filterCategory == OracleFilterCategoryType.Synonyms &&
                          bnGlobalRefreshSynonyms != false)
                        {
                          OracleConnectionSupport.GlobalServerDataRefresh = true;
                        }
                        else
                        {
                          OracleConnectionSupport.GlobalServerDataRefresh = false;
                        }

                        // The node is passed by ref and refreshed under the flag value chosen just
                        // above.
                        OracleBaseCommandHandler.HierarchyCompileNodeRefresh(m_vDVA, ref nodeToRefresh, false);
                      }
                    }
                  }
                }
              }
              break;
            case OracleServerExplorerDataViews.SchemasView:
              // The root refresh runs without refetching server data, then the case ends.
              if (bnRuefreshed)
              {
                OracleConnectionSupport.GlobalServerDataRefresh = false;

                itemId = unchecked((int)VSConstants.VSITEMID_ROOT);

                m_vDVA.ExecuteCommand(itemId, new OleCommand(
                  OracleEXTVs.guidDataCmdId, OracleEXTVs.cmdidRefresh));
                break;
              }

              Type filterCategoryType1 = typeof(OracleFilterCategoryType);

              FieldInfo[] fields1 = filterCategoryType1.GetFields(
                BindingFlags.Public |
                BindingFlags.Static);

              OracleFilterCategoryType filterCategory1 =
                OracleFilterCategoryType.Undefined;

              itemId = unchecked((int)VSConstants.VSITEMID_ROOT);

              // This pass handles only root-level collections: a changed Users bit sets
              // bnGlobalRefresh, and changed Roles or AWRSnapshots nodes are refreshed directly.
              // Every other category passes through untouched.
              foreach (FieldInfo fieldInfo in fields1)
              {
                filterCategory1 = (OracleFilterCategoryType)fieldInfo.GetValue(null);

                switch (filterCategory1)
                {
                  case OracleFilterCategoryType.Users:
                    if ((m_vUpdatedData & (uint)(1 << (int)filterCategory1)) != 0)
                    {
                      bnGlobalRefresh = true;
                      // break leaves only the switch, so both Users branches move on to the next
                      // field.
                      break;
                    }

                    continue;

                  case OracleFilterCategoryType.Roles:
                  case OracleFilterCategoryType.AWRSnapshots:
                  {
                    OracleProviderCollectionTypeAttribute oracleProviderCollectionTypeAttribute = null;

                    foreach (System.Attribute attribute in fieldInfo.GetCustomAttributes(
                      typeof(OracleProviderCollectionTypeAttribute), false))
                    {
                      oracleProviderCollectionTypeAttribute = attribute 
                        as OracleProviderCollectionTypeAttribute;
                    }

                    if (oracleProviderCollectionTypeAttribute != null)
                    {
                      if ((m_vUpdatedData & (uint)(1 << (int)filterCategory1)) != 0)
                      {
                        String providerObjectTypeName = 
                          oracleProviderCollectionTypeAttribute.ProviderObjectTypeName;

                        int nodeToRefresh = -1;

                        nodeToRefresh = OracleEventCommandHandler.FindChildType(m_vDVA, itemId,
                          providerObjectTypeName);

                        if (nodeToRefresh != -1)
                        {
                          OracleConnectionSupport.GlobalServerDataRefresh = false;
                          OracleBaseCommandHandler.HierarchyCompileNodeRefresh(m_vDVA,
                            ref nodeToRefresh, false);
                        }
                      }
                    }
                  }
                  break;
                }
              }

              // A schema or Users change refreshes the Schemas node under the root, with
              // GlobalServerDataRefresh as the earlier steps left it. It is true here when schemas
              // were added and no Roles or AWRSnapshots node was refreshed.
              if (bnGlobalRefresh)
              {
                int nodeToRefresh = OracleEventCommandHandler.FindChildType(m_vDVA, itemId,
                  "Schemas");
                  OracleBaseCommandHandler.HierarchyCompileNodeRefresh(m_vDVA,
                    ref nodeToRefresh, false);
              }
              else if (activeNodePath != null)
              {
                // Otherwise, if a node was selected, the changed per-schema collections are
                // refreshed under the schema that contains it.
                int parentObject = m_vDVA.GetItemIdFromNodePath(activeNodePath);

                if (parentObject != -1)
                {
                  // A selected node that is not itself a Schema is replaced by its nearest Schema
                  // ancestor. If there is none, break leaves the switch and only the selection is
                  // restored.
                  if ("Schema" != 
                    m_vDVA.GetObjectType(parentObject))
                  {
                    parentObject = OracleEventCommandHandler.FindParentType(m_vDVA, parentObject,
                    "Schema");
                 
                    if (parentObject == -1)
                    {
                      break;
                    }
                  }

                  itemId = parentObject;

                  filterCategoryType1 = typeof(OracleFilterCategoryType);

                  fields1 = filterCategoryType1.GetFields(
                    BindingFlags.Public |
                    BindingFlags.Static);

                  filterCategory1 =
                    OracleFilterCategoryType.Undefined;

                  foreach (FieldInfo fieldInfo in fields1)
                  {
                    filterCategory1 = (OracleFilterCategoryType)fieldInfo.GetValue(null);

                    switch (filterCategory1)
                    {
                      // Roles, Users and AWRSnapshots were handled in the first pass; they,
                      // Undefined and Connection are skipped here.
                      case OracleFilterCategoryType.Undefined:
                      case OracleFilterCategoryType.Connection:
                      case OracleFilterCategoryType.Roles:
                      case OracleFilterCategoryType.Users:
                      case OracleFilterCategoryType.AWRSnapshots:
                        continue;
                    }

                    OracleProviderCollectionTypeAttribute oracleProviderCollectionTypeAttribute = null;

                    foreach (System.Attribute attribute in fieldInfo.GetCustomAttributes(
                      typeof(OracleProviderCollectionTypeAttribute), false))
                    {
                      oracleProviderCollectionTypeAttribute = attribute 
                        as OracleProviderCollectionTypeAttribute;
                    }

                    if (oracleProviderCollectionTypeAttribute != null)
                    {
                      if ((m_vUpdatedData & (uint)(1 << (int)filterCategory1)) != 0)
                      {
                        String providerObjectTypeName =
                          oracleProviderCollectionTypeAttribute.ProviderObjectTypeName;

                        int nodeToRefresh = -1;

                        // Same lookup as in the objects view, but starting from the schema node
                        // instead of the root.
                        switch (filterCategory1)
                        {
                          case OracleFilterCategoryType.Queues:
                          case OracleFilterCategoryType.QueueTables:
                            {
                              nodeToRefresh = OracleEventCommandHandler.FindChildType(m_vDVA,
                                parentObject, "AQ");

                              if (nodeToRefresh != -1)
                              {
                                nodeToRefresh = OracleEventCommandHandler.FindChildType(m_vDVA,
                                nodeToRefresh, providerObjectTypeName);
                              }
                            }
                            break;
                          case OracleFilterCategoryType.XMLSchemas:
                            {
                              nodeToRefresh = OracleEventCommandHandler.FindChildType(m_vDVA,
                                parentObject, "XML_Database");

                              if (nodeToRefresh != -1)
                              {
                                nodeToRefresh = OracleEventCommandHandler.FindChildType(m_vDVA,
                                nodeToRefresh, providerObjectTypeName);
                              }
                            }
                            break;
                          default:
                            nodeToRefresh = OracleEventCommandHandler.FindChildType(m_vDVA,
                              parentObject, providerObjectTypeName);
                            break;
                        }

                        if (nodeToRefresh != -1)
                        {
                          OracleConnectionSupport.GlobalServerDataRefresh = false;
                          OracleBaseCommandHandler.HierarchyCompileNodeRefresh(m_vDVA,
                            ref nodeToRefresh, false);
                        }
                      }
                    }
                  }
                }
              }
 
              break;
          }

          // The selection is restored in three steps: expand the node's parents to show it, expand
          // it again if it was expanded before, then select it. A path that no longer resolves
          // gives -1 and is skipped.
          if (explorerOpenFlag != 0)
          {
            if (activeNodePath != null)
            {
              int activeNode = m_vDVA.GetItemIdFromNodePath(activeNodePath);

              if (activeNode != -1)
              {
                OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(
                  m_vDVA.Hierarchy, (uint)activeNode, EXPANDFLAGS.EXPF_ExpandParentsToShowItem);
                if (activeNodeState != 0)
                {
                  OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(
                    m_vDVA.Hierarchy, (uint)activeNode, EXPANDFLAGS.EXPF_ExpandFolder);
                }

                OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(
                  m_vDVA.Hierarchy, (uint)activeNode, EXPANDFLAGS.EXPF_SelectItem);
              }
            }
          }
        }
      }
      catch
      {
      }
      finally
      {
        // The empty catch swallows any exception, and this cleanup always runs. It drops the
        // references and clears both static flags, so a later refresh does not inherit them.
        m_vConnectionPersistentData = null;
        m_vDVA = null;

        // Reset Connection Refresh Flag
        OracleConnectionSupport.UseGlobalServerDataRefresh = false;
        OracleConnectionSupport.GlobalServerDataRefresh = false;
        // Restores the cursor saved before the wait cursor was shown.
        Cursor.Current = oldCursor;
      }
    }

    #endregion
  }
}
