/*
 * Refreshes the Server Explorer tree after a connection's display settings change, and puts off
 * the work until the shell is idle. The constructor keeps the hierarchy accessor and a bitmask of
 * what changed, then subscribes to the package's Idle event. The handler runs once and remembers
 * which node was selected and whether it was expanded. Depending on whether the Objects or Schemas
 * view is active, it then refreshes the whole connection or only the category nodes whose bits are
 * set. The static GlobalServerDataRefresh flags on OracleConnectionSupport are set before each
 * refresh and cleared again in the finally block.
 */
using System;
using System.Data;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.VsDevTools.DDEX;


namespace Oracle.VsDevTools.DDEX
{
    class OracleUpdateConnectionPersistentDataEventHandler
    {

        protected DataViewHierarchyAccessor m_vDVA;
        protected OracleConnectionPersistentData m_vConnectionPersistentData;
        /// <summary>
        /// This is the bitmask of changed settings. A filter category is tested at bit 1 &lt;&lt;
        /// (its enum value); for example, a category whose value is 3 is tested with mask 8. Named
        /// UpdatedDataType values and one wide mask are also tested against it.
        /// </summary>
        protected UInt32 m_vUpdatedData;

        public OracleUpdateConnectionPersistentDataEventHandler(DataViewHierarchyAccessor dva, OracleConnectionPersistentData cpd, UInt32 updatedData)
        {
            m_vDVA = dva;
            m_vConnectionPersistentData = cpd;
            m_vUpdatedData = updatedData;

            // The refresh happens on the next Idle event rather than here, so the constructor
            // returns without touching the tree.
            OracleProviderUtilities.VSGPkg.Idle += new EventHandler(UpdateConnectionPersistentDataEventHandler);
        }

        /// <summary>
        /// This Idle handler does the whole update. It catches every exception, so a failure ends
        /// the update without reaching the shell.
        /// </summary>
        void UpdateConnectionPersistentDataEventHandler(object sender, EventArgs e)
        {

            // The cursor is saved so the finally block can restore it after the wait cursor set
            // below.
            System.Windows.Forms.Cursor prevCursor = System.Windows.Forms.Cursor.Current;

            try
            {
                // The handler removes itself first so it runs a single time, even if the work
                // below throws.
                OracleProviderUtilities.VSGPkg.Idle -= new EventHandler(UpdateConnectionPersistentDataEventHandler);  

                OracleConnectionSupport cs = m_vDVA.Connection.ConnectionSupport as OracleConnectionSupport;
                OracleConnectionPersistentData cpd = cs.ConnectionPersistentData;

                // When no bits are set, nothing is refreshed and only the cleanup in finally runs.
                if (m_vUpdatedData != 0)
                {
                    // -2 is the int form of VSITEMID_ROOT, the root of the data view hierarchy,
                    // and every full refresh targets it.
                    int item = -2;
                    bool refreshAll = false;

                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                    string folderName = m_vDVA.SelectedDataView;

                    OracleServerExplorerDataViews dataView;

                    // Any view name other than the Objects view is handled as the Schemas view.
                    if (folderName == OracleServerExplorerDataViews.ObjectsView.ToString())
                        dataView = OracleServerExplorerDataViews.ObjectsView;
                    else
                        dataView = OracleServerExplorerDataViews.SchemasView;

                    // state and itemState stay 0 unless the expansion checks below set them, and
                    // currentNodePath stays null unless a selected node is found.
                    uint state = 0;
                    string currentNodePath = null;
                    uint itemState = 0;

                    // The selection is remembered only when the root is expanded; otherwise state
                    // stays 0 and nothing is restored at the end.
                    Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceUtilities.UIHierarchyWindow.GetItemState(m_vDVA.Hierarchy, VSConstants.VSITEMID_ROOT, (uint)(__VSHIERARCHYITEMSTATE.HIS_Expanded), out state);

                    if (state != 0)
                    {
                        // If no selection array is returned, no path is saved and expansion is not
                        // restored.
                        int[] selectedItems = m_vDVA.GetSelectedItems();

                        if (selectedItems != null)
                        {
                            // When several nodes are selected, only the last one is remembered.
                            int currentItemId = selectedItems[selectedItems.Length - 1];

                            // The node is kept as a path rather than an id. After the refreshes
                            // the path is turned back into an id, both for the schema lookup and
                            // for restoring expansion.
                            currentNodePath = OracleEventCommandHandler.GetNodePath(m_vDVA, currentItemId);

                            // This records whether the node itself was expanded, which decides
                            // whether it is selected again at the end.
                            Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceUtilities.UIHierarchyWindow.GetItemState(m_vDVA.Hierarchy, (uint)currentItemId, (uint)(__VSHIERARCHYITEMSTATE.HIS_Expanded), out itemState);
                        }
                    }

                    // This flag is set here and cleared in finally together with
                    // GlobalServerDataRefresh, so neither flag stays set after this handler.
                    OracleConnectionSupport.UseGlobalServerDataRefresh = true;

                    // When the flags share any bit with this mask, node visibility counts as
                    // changed. The connection support is told so, a full refresh is chosen, and
                    // GlobalServerDataRefresh starts as false.
                    if ((m_vUpdatedData & 18446744071562067968) != 0)
                    {
                        cs.ServerExplorerNodesVisibilityChanged = true;
                        refreshAll = true;
                        OracleConnectionSupport.GlobalServerDataRefresh = false;
                    }

                    bool schemaVisibilityChanged = false;

                    // Schema visibility changes are read from the comparer's stored differences.
                    // Newly added schemas set GlobalServerDataRefresh to true and take precedence;
                    // removed schemas alone set it to false. Either case marks schema visibility
                    // as changed.
                    if ((m_vUpdatedData & (UInt32)OracleConnectionPersistentData.UpdatedDataType.DisplaySchemas) != 0)
                    {
                        int diffValue = OracleConnectionPersistentDataComparer.s_vConnectionPersistentDataComparer.SchemasDifferences;

                        if ((diffValue & (int)OracleDiffsSchemaNode.SchemaDiffType.NEW_SCHEMAS_ADDED) != 0)
                        {
                            schemaVisibilityChanged = true;
                            OracleConnectionSupport.GlobalServerDataRefresh = true;
                        }
                        else if ((diffValue & (int)OracleDiffsSchemaNode.SchemaDiffType.EXIST_SCHEMAS_REMOVED) != 0)
                        {
                            schemaVisibilityChanged = true;
                            OracleConnectionSupport.GlobalServerDataRefresh = false;
                        }
                    }
                    
                     // A value of -1 means no node was found; both variables are assigned before
                     // use in the branches below.
                     int currentSchemaId = -1;
                     int targetId = -1;
                                                
                     switch (dataView)
                    {
                        case OracleServerExplorerDataViews.ObjectsView:
                            // skipHNCR can become true only when the public synonym setting
                            // changed. When true, it selects a GlobalServerDataRefresh value of
                            // true for the synonyms refresh or the full refresh.
                            bool skipHNCR = false;
                            OracleCollectionNodeProperties ocp = null;

                            if ((m_vUpdatedData & (UInt32)OracleConnectionPersistentData.UpdatedDataType.DisplayPublicSynonyms) != 0)
                            {
                                // A public synonym change also marks the Synonyms category, so the
                                // per-category loop below refreshes the Synonyms node.
                                m_vUpdatedData |= (UInt32)(OracleConnectionPersistentData.UpdatedDataType.DisplaySynonyms);

                                // When the lowest bit of the public synonym difference is set,
                                // skipHNCR becomes true if the Synonyms collection has no
                                // properties or was already retrieved. It becomes false if the
                                // collection has not been retrieved yet.
                                if ((OracleConnectionPersistentDataComparer.s_vConnectionPersistentDataComparer.DisplayPublicSynonymsDifferences & 1) != 0)
                                {
                                    ocp = cs.CollectionsProperties.GetCollectionTypeProperties("Synonyms");
                                    if (ocp == null)
                                        skipHNCR = true;
                                    else if (ocp.CollectionRetrieved)
                                        skipHNCR = true;
                                    else
                                        skipHNCR = false;
                                }
                                else
                                {
                                    skipHNCR = false;
                                }
                            }

                            // In the Objects view, a schema visibility change is handled by
                            // refreshing the whole connection.
                            if (schemaVisibilityChanged)
                            {
                                refreshAll = true;
                            }

                            if (refreshAll)
                            {
                                // If skipHNCR is false, the flag keeps the value set above by the
                                // visibility mask or the schema differences.
                                if (skipHNCR)
                                    OracleConnectionSupport.GlobalServerDataRefresh = true;

                                item = -2;
                                m_vDVA.ExecuteCommand(item, new Microsoft.VisualStudio.Data.OleCommand(OracleEXTVs.guidDataCmdId, ((int)OracleEXTVs.DataCmdId.RefreshNode)));
                            }
                            else
                            {
                                  // Reflection over the enum's public static fields visits each
                                  // OracleFilterCategoryType member, so each category can be
                                  // matched with its attributes.
                                  Type type = typeof(OracleFilterCategoryType);
                                  System.Reflection.FieldInfo[] fields = type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
                                  OracleFilterCategoryType filterCategory = OracleFilterCategoryType.Undefined;

                                  // In the Objects view, category nodes are looked up directly
                                  // under the root (-2).
                                  currentSchemaId = -2;

                                  foreach (System.Reflection.FieldInfo field in fields)
                                  {
                                      OracleProviderCollectionTypeAttribute collectionAttribute = null;

                                      // Only members that carry
                                      // OracleProviderCollectionTypeAttribute are refreshed; if
                                      // more than one such attribute is attached, the last one
                                      // returned is used.
                                      foreach (System.Attribute attribute in field.GetCustomAttributes(typeof(OracleProviderCollectionTypeAttribute), false))
                                      {
                                          collectionAttribute = attribute as OracleProviderCollectionTypeAttribute;
                                      }

                                      if (collectionAttribute != null)
                                      {
                                          // The field value is read and cast to its category so
                                          // its bit can be tested below.
                                          filterCategory = (OracleFilterCategoryType)field.GetValue(filterCategory);

                                          /////////////////////////////
                                          // GlobalServerDataRefresh //
                                          /////////////////////////////
                                          //
                                          // Before setting GlobalServerDataRefresh carefully think through whether to set to true or false.
                                          //
                                          // Principle: When you delete an object and re-create the same object again (in database) use GlobalServerDataRefresh = true
                                          //   because under schema the node can be used only once (not like multiple-selection nodes in ObjectsView).
                                          //   This will avoid problems of un-initialized OracleDatabaseObject in OracleDatabaseObjects which is forcely serialized
                                          //   in ServerExplorer.
                                          //
                                          // Principle: When you have selected both source and destination for drag-drop operation and both the source and
                                          //   destination object is getting refreshed due to data changes (not a drag-drop), use GlobalServerDataRefresh,
                                          //   because drag-drop operation is not designed to have multiple nodes (for example table nodes) of the same type
                                          //   and same parent (source node and destination node). If anyway the node cannot be refreshed (this is a low possibility case),
                                          //   some nodes will not be available for drag-drop. So use GlobalServerDataRefresh = false only after Closely Carefully Analyzing
                                          //   and mark such important changes in the code.
                                          //

                                          if ((m_vUpdatedData & (1 << (int)filterCategory)) != 0)
                                          {
                                              // The attribute's ProviderObjectTypeName is the type
                                              // of child node searched for under the parent.
                                              string prefix = collectionAttribute.ProviderObjectTypeName;
                                              targetId = -1;

                                              switch (filterCategory)
                                              {
                                                  // Queue tables and queues sit under an AQ node and
                                                  // XML schemas under an XML_Database node, so these
                                                  // need two lookups. If the first level is missing,
                                                  // targetId stays -1 and nothing is refreshed.
                                                  case OracleFilterCategoryType.QueueTables:
                                                  case OracleFilterCategoryType.Queues:
                                                      targetId = OracleEventCommandHandler.FindChildType(m_vDVA, currentSchemaId, "AQ");
                                                      if (targetId != -1)
                                                          targetId = OracleEventCommandHandler.FindChildType(m_vDVA, targetId, prefix);
                                                      break;
                                                  case OracleFilterCategoryType.XMLSchemas:
                                                      targetId = OracleEventCommandHandler.FindChildType(m_vDVA, currentSchemaId, "XML_Database");
                                                      if (targetId != -1)
                                                          targetId = OracleEventCommandHandler.FindChildType(m_vDVA, targetId, prefix);
                                                      break;
                                                  default:
                                                      targetId = OracleEventCommandHandler.FindChildType(m_vDVA, currentSchemaId, prefix);
                                                      break;
                                              }

                                              if (targetId != -1)
                                              {
                                                  // Only the Synonyms refresh can run with
                                                  // GlobalServerDataRefresh set to true, and only when
                                                  // skipHNCR was set; every other category refreshes
                                                  // with it false.
                                                  if (filterCategory == OracleFilterCategoryType.Synonyms)
                                                  {
                                                      if (skipHNCR != false)
                                                          OracleConnectionSupport.GlobalServerDataRefresh = true;
                                                      else
                                                          OracleConnectionSupport.GlobalServerDataRefresh = false;
                                                  }
                                                  else
                                                      OracleConnectionSupport.GlobalServerDataRefresh = false;

                                                  // targetId is passed by reference, so the code does
                                                  // not rely on its value after this call; it is reset
                                                  // before the next category.
                                                  OracleBaseCommandHandler.HierarchyCompileNodeRefresh(m_vDVA, ref targetId, false);
                                              }
                                          }
                                      }
                                  }
                            }
                            break;
                        case OracleServerExplorerDataViews.SchemasView:
                            {
                                // In the Schemas view, a full refresh always runs with
                                // GlobalServerDataRefresh false, even after new schemas were
                                // added.
                                if (refreshAll)
                                {
                                    OracleConnectionSupport.GlobalServerDataRefresh = false;
                                    item = -2;
                                    m_vDVA.ExecuteCommand(item, new Microsoft.VisualStudio.Data.OleCommand(OracleEXTVs.guidDataCmdId, ((int)OracleEXTVs.DataCmdId.RefreshNode)));
                                }
                                else
                                {

                                    Type type = typeof(OracleFilterCategoryType);
                                    System.Reflection.FieldInfo[] fields = type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
                                    OracleFilterCategoryType filterCategory = OracleFilterCategoryType.Undefined;

                                    // The first pass also starts from the root (-2).
                                    currentSchemaId = -2;

                                    foreach (System.Reflection.FieldInfo field in fields)
                                    {
                                        // Static fields need no instance, so GetValue(null) yields
                                        // the enum member.
                                        filterCategory = (OracleFilterCategoryType)field.GetValue(null);

                                        // In this first pass, only Roles and AWRSnapshots reach
                                        // the refresh code. A changed Users bit only marks schema
                                        // visibility, and every other category is left to the
                                        // per-schema pass below.
                                        switch (filterCategory)
                                        {
                                            case OracleFilterCategoryType.Roles:
                                            case OracleFilterCategoryType.AWRSnapshots:
                                                break;
                                            case OracleFilterCategoryType.Users:
                                                if ((m_vUpdatedData & (1 << (int)filterCategory)) != 0)
                                                    schemaVisibilityChanged = true;
                                                continue;
                                            default:
                                                continue;
                                        }

                                        OracleProviderCollectionTypeAttribute collectionAttribute = null;

                                        foreach (System.Attribute attribute in field.GetCustomAttributes(typeof(OracleProviderCollectionTypeAttribute), false))
                                        {
                                            collectionAttribute = attribute as OracleProviderCollectionTypeAttribute;
                                        }

                                        if (collectionAttribute != null)
                                        {
                                            // As in the Objects view, Roles or AWRSnapshots are
                                            // refreshed only if their own bit is set and their
                                            // node exists under the root.
                                            if ((m_vUpdatedData & (1 << (int)filterCategory)) != 0)
                                            {
                                                string prefix = collectionAttribute.ProviderObjectTypeName;
                                                targetId = -1;
                                                targetId = OracleEventCommandHandler.FindChildType(m_vDVA, currentSchemaId, prefix);

                                                if (targetId != -1)
                                                {
                                                    OracleConnectionSupport.GlobalServerDataRefresh = false;
                                                    OracleBaseCommandHandler.HierarchyCompileNodeRefresh(m_vDVA, ref targetId, false);
                                                }
                                            }
                                        }
                                    }

                                    // When users or schemas changed, the Schemas node under the
                                    // root is refreshed and the per-schema pass is skipped.
                                    // Otherwise, if a path was saved, categories are refreshed
                                    // under the schema that holds the remembered node.
                                    if (schemaVisibilityChanged)
                                    {
                                        targetId = OracleEventCommandHandler.FindChildType(m_vDVA, currentSchemaId, "Schemas");
                                        OracleBaseCommandHandler.HierarchyCompileNodeRefresh(m_vDVA, ref targetId, false);
                                    }
                                    else if (currentNodePath != null)
                                    {
                                        // The saved path is resolved again here, and a node that
                                        // is not a schema is mapped to its nearest Schema
                                        // ancestor.
                                        currentSchemaId = m_vDVA.GetItemIdFromNodePath(currentNodePath);
                                        if (currentSchemaId != -1)
                                        {
                                            if (m_vDVA.GetObjectType(currentSchemaId) != "Schema")
                                                currentSchemaId = OracleEventCommandHandler.FindParentType(m_vDVA, currentSchemaId, "Schema");
                                            
                                            // If no schema encloses the node, break leaves the
                                            // switch and only the expansion restore runs.
                                            if (currentSchemaId == -1)
                                                break;

                                            foreach (System.Reflection.FieldInfo field in fields)
                                            {
                                                filterCategory = (OracleFilterCategoryType)field.GetValue(null);

                                                // Undefined, Connection, Roles, Users and
                                                // AWRSnapshots are skipped here; the last three were
                                                // dealt with in the first pass.
                                                switch (filterCategory)
                                                {
                                                    case OracleFilterCategoryType.Undefined:
                                                    case OracleFilterCategoryType.Connection:
                                                    case OracleFilterCategoryType.Roles:
                                                    case OracleFilterCategoryType.Users:
                                                    case OracleFilterCategoryType.AWRSnapshots:
                                                        continue;
                                                }

                                                OracleProviderCollectionTypeAttribute collectionAttribute = null;

                                                foreach (System.Attribute attribute in field.GetCustomAttributes(typeof(OracleProviderCollectionTypeAttribute), false))
                                                {
                                                    collectionAttribute = attribute as OracleProviderCollectionTypeAttribute;
                                                }

                                                if (collectionAttribute != null)
                                                {
                                                    if ((m_vUpdatedData & (1 << (int)filterCategory)) != 0)
                                                    {
                                                        string prefix = collectionAttribute.ProviderObjectTypeName;
                                                        targetId = -1;

                                                        // This is the same two-level lookup as in the
                                                        // Objects view, but it searches under the current
                                                        // schema instead of the root.
                                                        switch (filterCategory)
                                                        {
                                                            case OracleFilterCategoryType.Queues:
                                                            case OracleFilterCategoryType.QueueTables:
                                                                targetId = OracleEventCommandHandler.FindChildType(m_vDVA, currentSchemaId, "AQ");
                                                                if (targetId != -1)
                                                                    targetId = OracleEventCommandHandler.FindChildType(m_vDVA, targetId, prefix);
                                                                break;
                                                            case OracleFilterCategoryType.XMLSchemas:
                                                                targetId = OracleEventCommandHandler.FindChildType(m_vDVA, currentSchemaId, "XML_Database");
                                                                if (targetId != -1)
                                                                    targetId = OracleEventCommandHandler.FindChildType(m_vDVA, targetId, prefix);
                                                                break;
                                                            default:
                                                                targetId = OracleEventCommandHandler.FindChildType(m_vDVA, currentSchemaId, prefix);
                                                                break;
                                                        }

                                                        if (targetId != -1)
                                                        {
                                                            // Per-schema category refreshes in this view always
                                                            // run with GlobalServerDataRefresh false.
                                                            OracleConnectionSupport.GlobalServerDataRefresh = false;
                                                            OracleBaseCommandHandler.HierarchyCompileNodeRefresh(m_vDVA, ref targetId, false);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                break;
                            }
                    }

                    // Expansion is restored only when a path was captured; the node is looked up
                    // again by path and skipped if it no longer exists.
                    if ((state != 0) && (currentNodePath != null))
                    {
                        int itemId = m_vDVA.GetItemIdFromNodePath(currentNodePath);

                        if (itemId != -1)
                        {
                            // The node is first unselected, then selected again only if it had
                            // been expanded, and finally its folder is collapsed.
                            Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(m_vDVA.Hierarchy, (uint)itemId, EXPANDFLAGS.EXPF_UnSelectItem);

                            if (itemState != 0)
                                Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(m_vDVA.Hierarchy, (uint)itemId, EXPANDFLAGS.EXPF_SelectItem);

                            Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(m_vDVA.Hierarchy, (uint)itemId, EXPANDFLAGS.EXPF_CollapseFolder);
                        }
                    }
                }
            }
            catch
            {

            }
            finally
            {
                // This runs whether the update finished or threw. It drops the references, clears
                // both static refresh flags so later refreshes start from false, and restores the
                // saved cursor.
                m_vConnectionPersistentData = null;
                m_vDVA = null;

                OracleConnectionSupport.UseGlobalServerDataRefresh = false;
                OracleConnectionSupport.GlobalServerDataRefresh = false;

                System.Windows.Forms.Cursor.Current = prevCursor;
            }
        }
    }
}
