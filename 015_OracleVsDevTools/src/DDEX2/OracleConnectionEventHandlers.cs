/*
 * Defers Server Explorer updates to the package's Idle event through two one-shot handlers. Each
 * one subscribes in its constructor and unsubscribes as its first step when Idle fires, so its
 * work runs once, on the next idle pass. The first handler saves a connection's persistent data.
 * It then reads a bit set of changed categories and refreshes the connection node, the Schemas
 * node or single filter nodes for the current view, and reselects the previously selected node.
 * The second handler sets a connection's display name to the requested name, adding a counter when
 * another connection already shows that name.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using System.Data;
using Oracle.VsDevTools;
using Microsoft.VisualStudio.Data;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// On the next Idle pass, saves the connection's persistent data and refreshes the explorer nodes
  /// marked in the update bit set. It keeps static refresh flags on OracleProviderConnectionSupport
  /// set only while that work runs.
  /// </summary>
  internal class OracleUpdateConnectionPersistentDataEventHandler
  {
    /// <summary>
    /// Explorer connection whose nodes are refreshed; set to null in the finally block once the
    /// handler has run.
    /// </summary>
    protected IVsDataExplorerConnection m_vDEC;
    protected OracleConnectionPersistentData m_vConnectionPersistentData;
    /// <summary>
    /// Bit set of changes: bit 1 &lt;&lt; n marks the filter category whose enum value is n, while
    /// 0x40000000 and 0x10000000 are tested separately. Zero means the handler only saves
    /// persistent data.
    /// </summary>
    protected uint m_vUpdatedData;

    public OracleUpdateConnectionPersistentDataEventHandler(IVsDataExplorerConnection dec, OracleConnectionPersistentData cpd, uint updatedData)
    {
      m_vDEC = dec;
      m_vConnectionPersistentData = cpd;
      m_vUpdatedData = updatedData;
      // The Idle subscription keeps this instance reachable until the handler runs, so callers do
      // not need to hold a reference to it.
      OracleProviderUtilities.VSGPkg.Idle += UpdateConnectionPersistentDataEventHandler;
    }

    private void UpdateConnectionPersistentDataEventHandler(object sender, EventArgs e)
    {
      // Saved first so that the finally block can restore the cursor however the method exits.
      Cursor previousCursor = Cursor.Current;

      try
      {
        // Unsubscribing before any other work means the handler runs only once, even when a later
        // step throws.
        OracleProviderUtilities.VSGPkg.Idle -= UpdateConnectionPersistentDataEventHandler;

        // The connection's service provider supplies the support object through an "as" cast. A
        // null result makes the next dereference throw, and the catch then ends the handler with
        // the usual finally cleanup.
        OracleProviderConnectionSupport oracleConnectionSupport = ((IServiceProvider)m_vDEC.Connection).
            GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

        OracleConnectionPersistentData connectionPersistentData = oracleConnectionSupport.ConnectionPersistentData;

        // Persistent data is written before the m_vUpdatedData check, so it is saved even when no
        // bit is set.
        oracleConnectionSupport.SerializePersistentData(true);

        if (m_vUpdatedData != 0)
        {
          bool refreshConnectionNode = false;
          // Objects stays the view when there is no data view hierarchy; otherwise any view not
          // named Objects is handled as Schemas.
          OracleServerExplorerDataViews currentView = OracleServerExplorerDataViews.Objects; ;

          Cursor.Current = Cursors.WaitCursor;

          if (oracleConnectionSupport.DataViewHierarchy != null)
          {
            if (oracleConnectionSupport.DataViewHierarchy.CurrentView.Name ==
                OracleServerExplorerDataViews.Objects.ToString())
            {
              currentView = OracleServerExplorerDataViews.Objects;
            }
            else
            {
              currentView = OracleServerExplorerDataViews.Schemas;
            }
          }

          string memNode = null;
          bool resetExpanded = false;

          // Only when the connection node is expanded, the full name and expanded state of the
          // selected node are kept. After the refreshes, the node is looked up again by that name.
          if (m_vDEC.ConnectionNode.IsExpanded)
          {
            IVsDataExplorerNodeSelection sel = m_vDEC.SelectedNodes;

            if (sel != null)
            {
              IVsDataExplorerNode node = null;

              // Only the last node the selection enumerates is kept.
              foreach (IVsDataExplorerNode sN in sel)
              {
                node = sN;
              }

              if (node != null)
              {
                resetExpanded = node.IsExpanded;
                memNode = node.FullName;
              }
            }
          }

          // This flag and GlobalServerDataRefresh are static. They stay set while the Refresh
          // calls below run, and the finally block clears both on every exit path.
          OracleProviderConnectionSupport.UseGlobalServerDataRefresh = true;


          // refresh schemas
          // refresh username author owner filters || table synonym filters
          {
            bool refreshSchemas = false;

            {
              // When bit 0x40000000 is set, the comparer's schema differences decide the refresh.
              // Bit 0x2 requests a schema refresh with GlobalServerDataRefresh true, and bit 0x1
              // requests one with false; 0x2 wins when both bits are set.
              if ((m_vUpdatedData & 0x40000000) != 0)
              {
                int schemasDifferences = OracleConnectionPersistentDataComparer.s_vConnectionPersistentDataComparer.SchemasDifferences;

                if ((schemasDifferences & 0x00000002) != 0)
                {
                  refreshSchemas = true;

                  OracleProviderConnectionSupport.GlobalServerDataRefresh = true;
                }
                else if ((schemasDifferences & 0x00000001) != 0)
                {
                  refreshSchemas = true;

                  OracleProviderConnectionSupport.GlobalServerDataRefresh = false;
                }
              }
            }


            // refresh nodes
            {
              IVsDataExplorerNode objectsNode = null;

              {
                switch (currentView)
                {
                  case OracleServerExplorerDataViews.Objects:
                    // refresh all filter nodes
                    {
                      #region OBJECTS - Filter nodes - username || type

                      bool refreshSynonyms = false;
                      OracleProviderCollectionDataObject pcdo = null;

                      if ((m_vUpdatedData & 0x10000000) != 0)
                      {
                        // 0x40 equals 1 << 6, so this marks the category whose enum value is 6 as
                        // changed, and the reflection loop below refreshes it.
                        m_vUpdatedData |= 0x00000040;

                        // refreshSynonyms becomes true only when the comparer reports difference
                        // bit 0x1 and the "Synonym" entry of the collection dictionary is null.
                        if ((OracleConnectionPersistentDataComparer.s_vConnectionPersistentDataComparer.DisplayPublicSynonymsDifferences & 0x00000001) != 0)
                        {
                          pcdo = oracleConnectionSupport.CollectionObjectsDictionary["Synonym"];

                          if (pcdo == null)
                          {
                            refreshSynonyms = true;
                          }
                          else
                          {
                            refreshSynonyms = false;
                          }
                        }
                        else
                        {
                          refreshSynonyms = false;
                        }
                      }

                      // A schema change is handled by refreshing the whole connection node, which
                      // replaces all the per-category refreshes in the else branch.
                      if (refreshSchemas)
                      {
                        refreshConnectionNode = true;
                      }

                      if (refreshConnectionNode) // refresh connection node -- for example when a new filter is found
                      {
                        if (refreshSynonyms)
                        {
                          OracleProviderConnectionSupport.GlobalServerDataRefresh = true;
                        }

                        m_vDEC.ConnectionNode.Refresh(false);
                      }
                      else
                      {
                        // Reflecting over the public static fields of the enum visits each enum
                        // member. Only members carrying OracleProviderCollectionTypeAttribute are
                        // considered, and its ProviderObjectTypeName names the child node type to
                        // look for.
                        Type type = typeof(OracleFilterCategoryType);
                        System.Reflection.FieldInfo[] fields = type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
                        OracleFilterCategoryType categoryType = OracleFilterCategoryType.Undefined;

                        foreach (System.Reflection.FieldInfo fieldInfo in fields)
                        {
                          OracleProviderCollectionTypeAttribute collectionTypeAtt = null;

                          // If a member has several matching attributes, only the last one
                          // enumerated is used.
                          foreach (Attribute attCol in fieldInfo.GetCustomAttributes(typeof(OracleProviderCollectionTypeAttribute), false))
                          {
                            collectionTypeAtt = attCol as OracleProviderCollectionTypeAttribute;
                          }

                          if (collectionTypeAtt != null)
                          {
                            categoryType = (OracleFilterCategoryType)fieldInfo.GetValue(categoryType);

                            // A category with enum value n is tested against bit 1 << n; for
                            // example, value 5 tests 0x20.
                            if ((m_vUpdatedData & (1 << (int)categoryType)) != 0) // was changed by the user
                            {
                              string typeName_optionsMenuButton = collectionTypeAtt.ProviderObjectTypeName;

                              switch (categoryType)
                              {
                                // Queue and queue table nodes are searched under the "AQ" node,
                                // and XML schema nodes under "XMLDatabase"; any other category is
                                // searched directly under the connection node. A missing
                                // intermediate node leaves objectsNode null, so nothing is
                                // refreshed for that category.
                                case OracleFilterCategoryType.Queues:
                                case OracleFilterCategoryType.QueueTables:
                                  objectsNode = OracleProviderDataExplorerConnectionUtilities.FindChildTypeNode(m_vDEC, m_vDEC.ConnectionNode.ItemId, "AQ");

                                  if (objectsNode != null)
                                  {
                                    objectsNode = OracleProviderDataExplorerConnectionUtilities.FindChildTypeNode(m_vDEC, objectsNode.ItemId, typeName_optionsMenuButton);
                                  }
                                  break;
                                case OracleFilterCategoryType.XMLSchemas:
                                  objectsNode = OracleProviderDataExplorerConnectionUtilities.FindChildTypeNode(m_vDEC, m_vDEC.ConnectionNode.ItemId, "XMLDatabase");

                                  if (objectsNode != null)
                                  {
                                    objectsNode = OracleProviderDataExplorerConnectionUtilities.FindChildTypeNode(m_vDEC, objectsNode.ItemId, typeName_optionsMenuButton);
                                  }

                                  break;
                                default:
                                  objectsNode = OracleProviderDataExplorerConnectionUtilities.FindChildTypeNode(m_vDEC, m_vDEC.ConnectionNode.ItemId, typeName_optionsMenuButton);
                                  break;
                              }

                              if (objectsNode != null)
                              {
                                // The flag is set just before each node's Refresh: true only for
                                // Synonyms when refreshSynonyms holds, and false for every other
                                // node.
                                if ((categoryType == OracleFilterCategoryType.Synonyms) &&
                                    (refreshSynonyms != false))
                                {
                                  OracleProviderConnectionSupport.GlobalServerDataRefresh = true;
                                }
                                else
                                {
                                  OracleProviderConnectionSupport.GlobalServerDataRefresh = false;
                                }

                                objectsNode.Refresh(false);
                              }
                            }
                          }
                        }
                      }
                      break;
                      #endregion
                    }

                  case OracleServerExplorerDataViews.Schemas:
                    {
                      #region SCHEMAS - Filter nodes - username || type

                      if (refreshConnectionNode)
                      {
                        OracleProviderConnectionSupport.GlobalServerDataRefresh = false;

                        // refresh connection node -- for example when a new filter is found
                        m_vDEC.ConnectionNode.Refresh(false);
                      }
                      else
                      {
                        Type type = typeof(OracleFilterCategoryType);
                        System.Reflection.FieldInfo[] fields = type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
                        OracleFilterCategoryType categoryType = OracleFilterCategoryType.Undefined;

                        // Only Users, Roles, AWRSnapshots and PluggableDBs are handled here; other
                        // members match no case and are skipped. The continue inside the switch
                        // moves on to the next enum field.
                        foreach (System.Reflection.FieldInfo fieldInfo in fields)
                        {
                          categoryType = (OracleFilterCategoryType)fieldInfo.GetValue(null);

                          switch (categoryType)
                          {
                            case OracleFilterCategoryType.Users:
                              if ((m_vUpdatedData & (1 << (int)categoryType)) == 0) // not changed by the user
                              {
                                continue;
                              }
                              // A Users change does not refresh a node here; it sets
                              // refreshSchemas, which leads to a refresh of the whole Schemas node
                              // below.
                              refreshSchemas = true;
                              break;
                            case OracleFilterCategoryType.Roles:
                            case OracleFilterCategoryType.AWRSnapshots:
                            case OracleFilterCategoryType.PluggableDBs:
                              OracleProviderCollectionTypeAttribute collectionTypeAtt = null;

                              foreach (Attribute attCol in fieldInfo.GetCustomAttributes(typeof(OracleProviderCollectionTypeAttribute), false))
                              {
                                collectionTypeAtt = attCol as OracleProviderCollectionTypeAttribute;
                              }

                              if (collectionTypeAtt != null)
                              {
                                if ((m_vUpdatedData & (1 << (int)categoryType)) != 0) // was changed by the user
                                {
                                  string typeName_optionsMenuButton = collectionTypeAtt.ProviderObjectTypeName;

                                  // In this view, role, AWR snapshot and pluggable database nodes
                                  // sit directly under the connection node.
                                  objectsNode = OracleProviderDataExplorerConnectionUtilities.FindChildTypeNode(m_vDEC, m_vDEC.ConnectionNode.ItemId, typeName_optionsMenuButton);

                                  if (objectsNode != null)
                                  {
                                    OracleProviderConnectionSupport.GlobalServerDataRefresh = false;
                                    objectsNode.Refresh(false);
                                  }
                                }
                              }
                              break;
                          }
                        }
                        // refreshSchemas is set either from the comparer bits above or from a
                        // Users change. A Schemas node refresh replaces the per-schema filter
                        // refresh in the else branch.
                        if (refreshSchemas)
                        {
                          objectsNode = OracleProviderDataExplorerConnectionUtilities.FindChildTypeNode(m_vDEC, m_vDEC.ConnectionNode.ItemId, "Schemas");

                          if (objectsNode != null)
                          {
                            objectsNode.Refresh(false);
                          }
                        }
                        else
                        {
                          // refresh individual filter node - username or type

                          IVsDataExplorerNode filterNode = null;
                          IVsDataExplorerNode schemaNode = null;

                          // find schema node
                          if (memNode != null)
                          {
                            IVsDataExplorerNode node = m_vDEC.FindNode(memNode);

                            if (node != null)
                            {
                              // The selected node may be a schema or a node inside one, so the
                              // code walks up to the nearest ancestor of type "Schema". If there
                              // is none, node is null and nothing is refreshed.
                              if ("Schema" != node.Object.Type.Name)
                              {
                                node = OracleProviderDataExplorerConnectionUtilities.
                                    FindParentTypeNode(m_vDEC, node.ItemId, "Schema");
                              }
                            }

                            if (node != null)
                            {
                              schemaNode = node;

                              foreach (System.Reflection.FieldInfo fieldInfo in fields)
                              {
                                categoryType = (OracleFilterCategoryType)fieldInfo.GetValue(null);

                                // Connection-level categories and those already handled above are
                                // skipped with continue. Queues, QueueTables, ADDMTasks and every
                                // unlisted category go on to the bit test.
                                switch (categoryType)
                                {
                                  case OracleFilterCategoryType.Undefined:
                                  case OracleFilterCategoryType.Connection:
                                  case OracleFilterCategoryType.Roles:
                                  case OracleFilterCategoryType.Users:
                                    continue;
                                  case OracleFilterCategoryType.Queues:
                                  case OracleFilterCategoryType.QueueTables:
                                  case OracleFilterCategoryType.ADDMTasks:
                                    break;
                                  case OracleFilterCategoryType.AWRSnapshots:
                                  case OracleFilterCategoryType.PluggableDBs:
                                    continue;
                                }

                                OracleProviderCollectionTypeAttribute collectionTypeAtt = null;

                                foreach (Attribute attCol in fieldInfo.GetCustomAttributes(typeof(OracleProviderCollectionTypeAttribute), false))
                                {
                                  collectionTypeAtt = attCol as OracleProviderCollectionTypeAttribute;
                                }

                                if (collectionTypeAtt != null)
                                {
                                  if ((m_vUpdatedData & (1 << (int)categoryType)) != 0) // was changed by the user
                                  {
                                    string nodeTypeName = collectionTypeAtt.ProviderObjectTypeName;

                                    filterNode = null;

                                    // Uses the same AQ and XMLDatabase nesting as the Objects
                                    // view, but searches under the schema node instead of the
                                    // connection node.
                                    switch (categoryType)
                                    {
                                      case OracleFilterCategoryType.Queues:
                                      case OracleFilterCategoryType.QueueTables:
                                        filterNode = OracleProviderDataExplorerConnectionUtilities.FindChildTypeNode(m_vDEC, schemaNode.ItemId, "AQ");

                                        if (filterNode != null)
                                        {
                                          filterNode = OracleProviderDataExplorerConnectionUtilities.FindChildTypeNode(m_vDEC, filterNode.ItemId, nodeTypeName);
                                        }
                                        break;
                                      case OracleFilterCategoryType.XMLSchemas:
                                        filterNode = OracleProviderDataExplorerConnectionUtilities.FindChildTypeNode(m_vDEC, schemaNode.ItemId, "XMLDatabase");

                                        if (filterNode != null)
                                        {
                                          filterNode = OracleProviderDataExplorerConnectionUtilities.FindChildTypeNode(m_vDEC, filterNode.ItemId, nodeTypeName);
                                        }
                                        break;
                                      default:
                                        filterNode = OracleProviderDataExplorerConnectionUtilities.FindChildTypeNode(m_vDEC, schemaNode.ItemId, nodeTypeName);
                                        break;
                                    }

                                    if (filterNode != null)
                                    {
                                      OracleProviderConnectionSupport.GlobalServerDataRefresh = false;
                                      filterNode.Refresh(false);
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }
                      }
                    }
                    break;
                    #endregion
                }
              }
            }
          }

          // The node is found again by its full name. ExpandToShow opens its ancestors, Expand
          // restores its own expanded state, and Select makes it the selection again.
          if (m_vDEC.ConnectionNode.IsExpanded &&
             memNode != null)
          {
            IVsDataExplorerNode node = m_vDEC.FindNode(memNode);

            if (node != null)
            {
              node.ExpandToShow();

              if (resetExpanded)
              {
                node.Expand();
              }

              node.Select();
            }
          }
        }
      }
      catch
      {
      }
      finally
      {
        // Runs after success or any caught exception. It drops the references, clears both static
        // refresh flags and restores the cursor saved at entry.
        m_vConnectionPersistentData = null;
        m_vDEC = null;
        OracleProviderConnectionSupport.UseGlobalServerDataRefresh = false;
        OracleProviderConnectionSupport.GlobalServerDataRefresh = false;

        Cursor.Current = previousCursor;
      }
    }
  }


  /// <summary>
  /// On the next Idle pass, sets an explorer connection's display name to the requested name, made
  /// unique against the names of the other connections.
  /// </summary>
  internal class OracleUpdateConnectionDisplayNameEventHandler
  {
    protected OracleProviderConnectionProperties m_vOCP;
    protected string m_vConnectionName;
    /// <summary>
    /// The provider GUID, together with the connection properties' display string, identifies the
    /// connection to rename.
    /// </summary>
    protected Guid m_vDataProviderGuid;


    public OracleUpdateConnectionDisplayNameEventHandler(OracleProviderConnectionProperties ocp, string connectionName, Guid dataProviderGuid)
    {
      m_vOCP = ocp;
      m_vConnectionName = connectionName;
      m_vDataProviderGuid = dataProviderGuid;
      OracleProviderUtilities.VSGPkg.Idle += UpdateConnectionDisplayEventHandler;
    }


    private void UpdateConnectionDisplayEventHandler(object sender, EventArgs e)
    {
      OracleProviderUtilities.VSGPkg.Idle -= UpdateConnectionDisplayEventHandler;

      IVsDataExplorerConnection dataExplorerConnection =
          OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(m_vDataProviderGuid,
          m_vOCP.ConnectionPropertiesAccessor.ToDisplayString(), false);

      if (dataExplorerConnection != null)
      {
        // Renames only when the current display name differs from the requested one by
        // String.Compare; otherwise the handler just releases m_vOCP.
        if (String.Compare(dataExplorerConnection.DisplayName, m_vConnectionName) != 0)
        {
          // The array is sized for every connection, but names equal to the target's current
          // display name are skipped. The slots left over stay null, and the ordinal sort places
          // nulls first.
          string[] arr = new string[OracleProviderUtilities.DataExplorerConnectionManager.Connections.Count];
          int i = 0;

          foreach (IVsDataExplorerConnection conn in OracleProviderUtilities.DataExplorerConnectionManager.Connections.Values)
          {
            if (dataExplorerConnection.DisplayName != conn.DisplayName)
            {
              arr[i++] = conn.DisplayName;
            }
          }

          dataExplorerConnection.DisplayName = GenerateUniqueConnectionName(arr, m_vConnectionName);
        }
      }

      m_vOCP = null;
    }

    /// <summary>
    /// Returns connName if it is not in the list, otherwise connName followed by the lowest counter
    /// the search accepts. Example: with sorted names [null, "A", "A1"], "A" is found at 1, "A1" is
    /// then found at 2, and the search from 3 with length 0 misses, so the result is "A2".
    /// </summary>
    private static string GenerateUniqueConnectionName(string[] availableConnNames, string connName)
    {
      string genName = connName;

      Array.Sort(availableConnNames, StringComparer.Ordinal);

      int index = 0;
      int length = availableConnNames.Length;
      int counter = 1;

      while (true)
      {
        // Each search starts one slot past the previous hit and covers the rest of the array. A
        // length of 0 always returns a negative result.
        index = Array.BinarySearch(availableConnNames, index, length, genName, StringComparer.Ordinal);

        // A negative result means the candidate is not in the searched range.
        if (index < 0)
        {
          return genName; // found
        }

        // The counter starts at 1, so the first candidate after connName is connName + "1".
        genName = connName + counter;

        index++;
        length = availableConnNames.Length - index;
        counter++;
      }
    }
  }
}
