/*
 * Defers Server Explorer refreshes and connection renames to the Visual Studio package's next Idle
 * event, and supplies property-grid descriptors for hierarchy nodes. Each of the two handler
 * classes subscribes in its constructor and unsubscribes at the start of its handler, so its work
 * runs once, after the current command has returned. The refresh handler reads a bit mask of
 * changed settings and sets the shared static OracleConnectionSupport refresh flags before each
 * node refresh. It resets those flags in its finally block, then re-expands and reselects the node
 * that had been selected. The descriptor classes merge the properties of given browse objects with
 * their own, and subclasses add connection, navigation or column-specific values and filtering.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.VsDevTools.DDEX_Interface;

using VSConstants = Microsoft.VisualStudio.VSConstants;

namespace Oracle.VsDevTools.DDEX
{
  /// <summary>
  /// Carries a hierarchy accessor and a mask of changed connection settings to the next Idle event,
  /// then refreshes only the tree nodes the mask marks, either with one full command or node by
  /// node.
  /// </summary>
  internal class OracleUpdateConnectionPersistentDataEventHandler
  {
    protected DataViewHierarchyAccessor m_vDVA;
    protected OracleConnectionPersistentData m_vConnectionPersistentData;
    /// <summary>
    /// Low bits are per-category flags at 1 &lt;&lt; (int)category; 0x10000000, 0x40000000 and
    /// 0x80000000 are tested separately in the handler; zero means nothing is refreshed.
    /// </summary>
    protected UInt32 m_vUpdatedData;
    
    public OracleUpdateConnectionPersistentDataEventHandler(DataViewHierarchyAccessor dva, OracleConnectionPersistentData cpd, UInt32 updatedData)
    {
      m_vDVA = dva;
      m_vConnectionPersistentData = cpd;
      m_vUpdatedData = updatedData;
      // The event's delegate keeps this instance alive until the handler removes it.
      OracleProviderUtilities.VSGPkg.Idle += new EventHandler(UpdateConnectionPersistentDataEventHandler);
    }

    /// <summary>
    /// Captures the selection, picks a full or per-category refresh from the mask and the selected
    /// view, refreshes, then restores the selection; the cursor and static flags are reset on every
    /// exit path.
    /// </summary>
    private void UpdateConnectionPersistentDataEventHandler(object sender, EventArgs e)
    {
      // Saved so the finally block restores whatever cursor showed before the wait cursor.
      System.Windows.Forms.Cursor vOldCursor = System.Windows.Forms.Cursor.Current;
      try
      {
        // Unsubscribes first so the handler runs only once even if the refresh throws; a new
        // delegate for the same instance and method removes the one added in the constructor.
        OracleProviderUtilities.VSGPkg.Idle -= new EventHandler(this.UpdateConnectionPersistentDataEventHandler);

        OracleConnectionSupport vOCS = m_vDVA.Connection.ConnectionSupport as OracleConnectionSupport;

        OracleConnectionPersistentData vOCPD = vOCS.ConnectionPersistentData;

        if (m_vUpdatedData != 0)
        {
          int vrCommandID;
          bool vNeedRefreshServerData = false;
          OracleCollectionNodeProperties vOCNP;
          System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;


          OracleServerExplorerDataViews vDataView;

          // Only the objects view is matched by name; any other selected view is handled as the
          // schemas view.
          if (m_vDVA.SelectedDataView == OracleServerExplorerDataViews.ObjectsView.ToString())
            vDataView = OracleServerExplorerDataViews.ObjectsView;
          else
            vDataView = OracleServerExplorerDataViews.SchemasView;

          uint vExpandedState;
          string vSelectedItemPath = null;
          uint vChildren = 0;          
          // Only when the selection is expanded are its path and its own expanded state recorded,
          // so both restoring afterwards and the schema-scoped refresh further down depend on this
          // check.
          OracleProviderInterfaceUtilities.UIHierarchyWindow.GetItemState(m_vDVA.Hierarchy, VSConstants.VSITEMID_SELECTION, (uint)__VSHIERARCHYITEMSTATE.HIS_Expanded, out vExpandedState);

          if (vExpandedState != 0)
          {
            int[] vaSelectedNodes = m_vDVA.GetSelectedItems();

            if (vaSelectedNodes != null)
            {
              // With several nodes selected, the last one is the one whose position is restored.
              int vSelectionNodeId = vaSelectedNodes[vaSelectedNodes.Length - 1];
              vSelectedItemPath = OracleEventCommandHandler.GetNodePath(m_vDVA, vSelectionNodeId);
              OracleProviderInterfaceUtilities.UIHierarchyWindow.GetItemState(m_vDVA.Hierarchy, (uint)vSelectionNodeId,
                (uint)__VSHIERARCHYITEMSTATE.HIS_Expanded, out vChildren);
            }
          }

          // Stays set for the whole refresh and is cleared in the finally block, while
          // GlobalServerDataRefresh is set anew before each refresh below.
          OracleConnectionSupport.UseGlobalServerDataRefresh = true;


          // Top bit: node visibility changed, so a full refresh is requested with
          // GlobalServerDataRefresh false.
          if ((m_vUpdatedData & 0x80000000u) != 0)
          {
            vOCS.ServerExplorerNodesVisibilityChanged = true;
            vNeedRefreshServerData = true;
            OracleConnectionSupport.GlobalServerDataRefresh = false;
          }

          bool vRefreshAllRootItems = false;
          int vDiff;

          // Schema differences: comparer bit 2 refreshes all root items with
          // GlobalServerDataRefresh true, bit 1 with it false; bit 2 wins when both are set, so
          // SchemasDifferences 3 gives a refresh with the flag true.
          if ((m_vUpdatedData & 0x40000000u) != 0)
          {
            vDiff = OracleConnectionPersistentDataComparer.s_vConnectionPersistentDataComparer.SchemasDifferences;

            if ((vDiff & 2) != 0)
            {
              vRefreshAllRootItems = true;
              OracleConnectionSupport.GlobalServerDataRefresh = true;
            }
            else if ((vDiff & 1) != 0)
            {
              vRefreshAllRootItems = true;
              OracleConnectionSupport.GlobalServerDataRefresh = false;
            }
          }

          // -1 is the not-found result of FindChildType throughout this method.
          int vChildTypeId = -1;
          string vCommand;

          switch (vDataView)
          {
            case OracleServerExplorerDataViews.ObjectsView:
              bool vExecuteSynonymsCommand = false;

              // A change to the public-synonyms setting adds bit 6, so the category whose enum
              // value is 6 counts as changed in the loop below. The synonyms refresh with server
              // data is chosen only if comparer bit 1 is set and the "Synonyms" collection has no
              // properties or was already retrieved.
              if ((m_vUpdatedData & 0x10000000u) != 0)
              {
                m_vUpdatedData |= 64u;
                if ((OracleConnectionPersistentDataComparer.s_vConnectionPersistentDataComparer.
                  DisplayPublicSynonymsDifferences & 1) != 0)
                {
                  vOCNP = vOCS.CollectionsProperties.GetCollectionTypeProperties("Synonyms");
                  if (vOCNP == null)
                  {
                    vExecuteSynonymsCommand = true;
                  }
                  else
                  {
                    if (vOCNP.CollectionRetrieved)
                      vExecuteSynonymsCommand = true;
                    else
                      vExecuteSynonymsCommand = false;
                  }

                }
                else
                {
                  vExecuteSynonymsCommand = false;
                }
              }

              // In the objects view a root-wide schema change takes the same full command as a
              // visibility change.
              if (vRefreshAllRootItems)
                vNeedRefreshServerData = true;

              if (vNeedRefreshServerData)
              {
                // Only the synonyms case forces server data; otherwise the flag keeps the value
                // set by the bit tests above.
                if (vExecuteSynonymsCommand)
                  OracleConnectionSupport.GlobalServerDataRefresh = true;

                vrCommandID = -2;

                // Runs on item -2, the same id from which the per-category searches below start.
                m_vDVA.ExecuteCommand(vrCommandID, new OleCommand(OracleEXTVs.guidDataCmdId, 12309));
              }
              else
              {
                // Walks the category enum's public static members by reflection; only members
                // carrying OracleProviderCollectionTypeAttribute count, and its
                // ProviderObjectTypeName names the child node to look for.
                Type vFilterPropertiesType = typeof(OracleFilterCategoryType);
                FieldInfo[] vOracleFilterCategoryTypeFields = vFilterPropertiesType.GetFields(BindingFlags.Public
                  | BindingFlags.Static);
                OracleFilterCategoryType vFilterCategoryType = OracleFilterCategoryType.Undefined;
                vrCommandID = -2;

                foreach (FieldInfo vFi in vOracleFilterCategoryTypeFields)
                {
                  OracleProviderCollectionTypeAttribute vPrdCollectionAttribute = null;
                  Attribute[] attrs = (Attribute[])vFi.GetCustomAttributes(
                    typeof(OracleProviderCollectionTypeAttribute), false);

                  // If several attributes come back, the last one is used.
                  foreach (Attribute attr in attrs)
                  {
                    vPrdCollectionAttribute = attr as OracleProviderCollectionTypeAttribute;
                  }

                  if (vPrdCollectionAttribute != null)
                  {

                    vFilterCategoryType = (OracleFilterCategoryType)vFi.GetValue(vFilterCategoryType);

                    // Example: a category with enum value 3 tests mask 8.
                    if ((m_vUpdatedData & (1 << (int)vFilterCategoryType)) != 0)
                    {
                      vCommand = vPrdCollectionAttribute.ProviderObjectTypeName;
                      vChildTypeId = -1;
                      // Queue categories sit under an "AQ" node and XML schemas under
                      // "XML_Database", so they need two lookups; a miss at either step leaves -1
                      // and nothing is refreshed.
                      switch (vFilterCategoryType)
                      {
                        case OracleFilterCategoryType.Queues:
                        case OracleFilterCategoryType.QueueTables:
                          vChildTypeId = OracleEventCommandHandler.FindChildType(m_vDVA, vrCommandID, "AQ");
                          if (vChildTypeId != -1)
                          {
                            vChildTypeId = OracleEventCommandHandler.FindChildType(m_vDVA, vChildTypeId, vCommand);
                          }
                          break;
                        case OracleFilterCategoryType.XMLSchemas:
                          vChildTypeId = OracleEventCommandHandler.FindChildType(m_vDVA, vrCommandID, "XML_Database");
                          if (vChildTypeId != -1)
                          {
                            vChildTypeId = OracleEventCommandHandler.FindChildType(m_vDVA, vChildTypeId, vCommand);
                          }
                          break;
                        case OracleFilterCategoryType.Roles:
                        case OracleFilterCategoryType.Users:
                        default:
                          vChildTypeId = OracleEventCommandHandler.FindChildType(m_vDVA, vrCommandID, vCommand);
                          break;
                      }
                      if (vChildTypeId != -1)
                      {
                        // The flag is set before every category refresh: true only for synonyms
                        // when the synonyms refresh was chosen above, false otherwise.
                        if (vFilterCategoryType == OracleFilterCategoryType.Synonyms && vExecuteSynonymsCommand != false)
                          OracleConnectionSupport.GlobalServerDataRefresh = true;                      
                        else
                          OracleConnectionSupport.GlobalServerDataRefresh = false;

                        OracleBaseCommandHandler.HierarchyCompileNodeRefresh(m_vDVA, ref vChildTypeId, false);
                      }
                    }
                  }
                }
              }
              break;
            case OracleServerExplorerDataViews.SchemasView:

              // A visibility change always refreshes everything here with the flag false, and
              // break skips the per-category passes.
              if (vNeedRefreshServerData)
              {
                OracleConnectionSupport.GlobalServerDataRefresh = false;

                vrCommandID = -2;
                m_vDVA.ExecuteCommand(vrCommandID, new OleCommand(OracleEXTVs.guidDataCmdId, 12309));
                break;
              }

              Type vUserFilterPropertiesType = typeof(OracleFilterCategoryType);
              FieldInfo[] vUserOracleFilterCategoryTypeFields = vUserFilterPropertiesType.GetFields(BindingFlags.Public | BindingFlags.Static);
              OracleFilterCategoryType vUserFilterCategoryType = OracleFilterCategoryType.Undefined;
              vrCommandID = -2;
              // First pass, root-level categories only: a Users change marks all schemas for
              // refresh instead of refreshing a node, Roles and AWRSnapshots fall through to a
              // direct refresh, and every other category is skipped here.
              foreach (FieldInfo vFi in vUserOracleFilterCategoryTypeFields)
              {
                vUserFilterCategoryType = (OracleFilterCategoryType)vFi.GetValue(null);
                switch (vUserFilterCategoryType)
                {
                    //user schemas need to be redownloaded due to the public users and external users options
                  case OracleFilterCategoryType.Users:
                    if ((m_vUpdatedData & (1 << (int)vUserFilterCategoryType)) == 0)
                      continue;
                    
                    vRefreshAllRootItems = true;
                    continue;
                  case OracleFilterCategoryType.Roles:
                  case OracleFilterCategoryType.AWRSnapshots:
                    break;
                  default:
                    continue;
                }

                OracleProviderCollectionTypeAttribute vPrdUsrCollectionAttribute = null;
                Attribute[] vUserAttrs = (Attribute[])vFi.GetCustomAttributes(typeof(OracleProviderCollectionTypeAttribute), false);
                foreach (Attribute attr in vUserAttrs)
                {
                  vPrdUsrCollectionAttribute = attr as OracleProviderCollectionTypeAttribute;
                }

                if (vPrdUsrCollectionAttribute != null && (m_vUpdatedData & (1 << (int)vUserFilterCategoryType)) != 0)
                {
                  vCommand = vPrdUsrCollectionAttribute.ProviderObjectTypeName;

                  vChildTypeId = -1;
                  vChildTypeId = OracleEventCommandHandler.FindChildType(m_vDVA, vrCommandID, vCommand);
                  if (vChildTypeId != -1)
                  {
                    OracleConnectionSupport.GlobalServerDataRefresh = false;

                    OracleBaseCommandHandler.HierarchyCompileNodeRefresh(m_vDVA, ref vChildTypeId, false);
                  }
                }

              }
              // Refreshing the "Schemas" node covers the schema-level categories, so the
              // schema-scoped pass is skipped.
              if (vRefreshAllRootItems)
              {
                int vSchemaNode = OracleEventCommandHandler.FindChildType(m_vDVA, vrCommandID, "Schemas");
                OracleBaseCommandHandler.HierarchyCompileNodeRefresh(m_vDVA, ref vSchemaNode, false);
              }
              else if (vSelectedItemPath != null)
              {
                // The path exists only when the selection was expanded; it is resolved again here
                // because the refreshes above may have rebuilt nodes.
                int vItemId = m_vDVA.GetItemIdFromNodePath(vSelectedItemPath);
                if (vItemId != -1)
                {
                  if ("Schema" != m_vDVA.GetObjectType(vItemId))
                  {
                    // A selection below a schema is walked up to its schema; with no schema
                    // ancestor, break leaves the switch, but the selection is still restored
                    // below.
                    vItemId = OracleEventCommandHandler.FindParentType(m_vDVA, vItemId, "Schema");
                    if (vItemId == -1)
                      break;
                  }

                  vrCommandID = vItemId;
                  // Second pass, searching below the schema node; Undefined, Connection and the
                  // root-level categories are skipped.
                  foreach (FieldInfo vFi in vUserOracleFilterCategoryTypeFields)
                  {
                    vUserFilterCategoryType = (OracleFilterCategoryType)vFi.GetValue(null);

                    switch (vUserFilterCategoryType)
                    {
                      case OracleFilterCategoryType.Undefined:
                      case OracleFilterCategoryType.Connection:
                      case OracleFilterCategoryType.Roles:
                      case OracleFilterCategoryType.Users:
                      case OracleFilterCategoryType.AWRSnapshots:
                        continue;
                    }

                    OracleProviderCollectionTypeAttribute vPrdCollectionAttribute = null;
                    Attribute[] attrs = (Attribute[])vFi.GetCustomAttributes(typeof(OracleProviderCollectionTypeAttribute), false);

                    foreach (Attribute attr in attrs)
                    {
                      vPrdCollectionAttribute = attr as OracleProviderCollectionTypeAttribute;
                    }

                    if (vPrdCollectionAttribute != null && (m_vUpdatedData & (1 << (int)vUserFilterCategoryType)) != 0)
                    {
                      vCommand = vPrdCollectionAttribute.ProviderObjectTypeName;
                      vChildTypeId = -1;
                      switch (vUserFilterCategoryType)
                      {
                        case OracleFilterCategoryType.Queues:
                        case OracleFilterCategoryType.QueueTables:
                          vChildTypeId = OracleEventCommandHandler.FindChildType(m_vDVA, vrCommandID, "AQ");
                          if (vChildTypeId != -1)
                          {
                            vChildTypeId = OracleEventCommandHandler.FindChildType(m_vDVA, vChildTypeId, vCommand);
                          }
                          break;
                        case OracleFilterCategoryType.XMLSchemas:
                          vChildTypeId = OracleEventCommandHandler.FindChildType(m_vDVA, vrCommandID, "XML_Database");
                          if (vChildTypeId != -1)
                          {
                            vChildTypeId = OracleEventCommandHandler.FindChildType(m_vDVA, vChildTypeId, vCommand);
                          }
                          break;
                        case OracleFilterCategoryType.Roles:
                        case OracleFilterCategoryType.Users:
                        default:
                          vChildTypeId = OracleEventCommandHandler.FindChildType(m_vDVA, vrCommandID, vCommand);
                          break;
                      }
                      if (vChildTypeId != -1)
                      {
                        OracleConnectionSupport.GlobalServerDataRefresh = false;

                        OracleBaseCommandHandler.HierarchyCompileNodeRefresh(m_vDVA, ref vChildTypeId, false);
                      }
                    }
                  }
                }
              }
              break;
          }
          // Resolved again by path rather than by the old id; parents are expanded to show the
          // node, it is reopened if it had been expanded, then selected.
          if (vExpandedState != 0 && vSelectedItemPath != null)
          {
            int vNewNodeId = m_vDVA.GetItemIdFromNodePath(vSelectedItemPath);
            if (vNewNodeId != -1)
            {
              OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(m_vDVA.Hierarchy,
                (uint)vNewNodeId, EXPANDFLAGS.EXPF_ExpandParentsToShowItem);

              if (vChildren != 0)
              {
                OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(m_vDVA.Hierarchy,
                (uint)vNewNodeId, EXPANDFLAGS.EXPF_ExpandFolder);
              }

              OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(m_vDVA.Hierarchy,
                (uint)vNewNodeId, EXPANDFLAGS.EXPF_SelectItem);
            }
          }
        }
      }
      catch
      {
        //eat
      }
      finally
      {
        // Any exception is swallowed; this block still drops the references, clears both static
        // flags so later refreshes don't inherit them, and restores the cursor.
        m_vConnectionPersistentData = null;
        m_vDVA = null;
        OracleConnectionSupport.UseGlobalServerDataRefresh = false;

        OracleConnectionSupport.GlobalServerDataRefresh = false;

        System.Windows.Forms.Cursor.Current = vOldCursor;
      }
    }

  }


  /// <summary>
  /// On the next Idle event, renames the matching explorer connection to ConnectionName, adding a
  /// numeric suffix when another connection already uses that name.
  /// </summary>
  internal class OracleUpdateConnectionDisplayNameEventHandler
  {
    protected OracleConnectionProperties m_vOCP;

    public OracleUpdateConnectionDisplayNameEventHandler(OracleConnectionProperties ocp)
    {
      m_vOCP = ocp;
      OracleProviderUtilities.VSGPkg.Idle += new EventHandler(this.UpdateConnectionDisplayEventHandler);
    }

    private void UpdateConnectionDisplayEventHandler(object sender, EventArgs e)
    {
      OracleProviderUtilities.VSGPkg.Idle -= new EventHandler(this.UpdateConnectionDisplayEventHandler);
      DataExplorerConnection vDEC;

      vDEC = OracleProviderUtilities.ExplorerConnectionManager.FindConnection(
        OracleProviderUtilities.s_vFilterProvider, m_vOCP.ToDisplayString(), false);

      // Nothing changes when the display name already equals ConnectionName or no connection is
      // found.
      if (vDEC != null && string.Compare(vDEC.DisplayName, m_vOCP.ConnectionName) != 0)
      {
        // Sized for all connections; entries sharing the current display name are left out, so
        // unfilled slots stay null and the ordinal comparer sorts them first.
        String[] vaAvailableConnectinNames = 
          new String[OracleProviderUtilities.ExplorerConnectionManager.Count];
        int i = 0;

        //see if there are any other connections that conflict with this name
        foreach (DataExplorerConnection vDataExpConn in OracleProviderUtilities.ExplorerConnectionManager)
        {
          if (vDEC.DisplayName != vDataExpConn.DisplayName)
            vaAvailableConnectinNames[i++] = vDataExpConn.DisplayName;
        }

        vDEC.DisplayName = GenerateUniqueConnectionName(vaAvailableConnectinNames, m_vOCP.ConnectionName);
      }

      m_vOCP = null;
    }

    /// <summary>
    /// Example: names {"A","B","B1"} and "B": "B" is found, giving "B1"; the search resumes after
    /// that hit and finds "B1", giving "B2"; the next search is empty, so "B2" is returned.
    /// </summary>
    private static string GenerateUniqueConnectionName(string[] availableConnNames, string connName)
    {
      string vConnName = connName;
      Array.Sort(availableConnNames, System.StringComparer.Ordinal);

      int index = 0;
      int vLength = availableConnNames.Length;
      int i = 1;

      while (true)
      {
        // Each search covers only the entries after the previous hit, from index to the end of the
        // array.
        index = Array.BinarySearch(availableConnNames, index, vLength, vConnName, System.StringComparer.Ordinal);
        if (index < 0)
        {
          break;
        }
        else
        {
          vConnName = connName + i.ToString();
        }
        index++;
        vLength = availableConnNames.Length - index;
        i++;
      }
      return vConnName;
    }
  }

  /// <summary>
  /// Property-grid descriptor that shows the given browse objects' properties together with those
  /// declared on this object's own type.
  /// </summary>
  internal class OraclePropertiesTypeDescriptor : CustomTypeDescriptor
  {    
    protected System.ComponentModel.PropertyDescriptorCollection m_vPropertyDescriptors;
    protected object[] m_vBrowserObjects;
    protected DataViewHierarchyAccessor m_vHierarchyAccessor;
    /// <summary>
    /// The default is always replaced by the constructor's itemId.
    /// </summary>
    protected int m_vItemID = unchecked((int)VSConstants.VSITEMID_SELECTION);

    public OraclePropertiesTypeDescriptor(int itemId, DataViewHierarchyAccessor hierarchyAccessor, object[] browserObjects)
    {
      m_vItemID = itemId;
      m_vHierarchyAccessor = hierarchyAccessor;
      m_vBrowserObjects = browserObjects;
    }

    /// <summary>
    /// Built once and cached; later calls return the same collection.
    /// </summary>
    public override PropertyDescriptorCollection GetProperties()
    {

      if (m_vPropertyDescriptors == null)
      {
        m_vPropertyDescriptors = new PropertyDescriptorCollection(null);

        foreach (Object vBrowserObj in m_vBrowserObjects)
        {
          foreach (PropertyDescriptor vPd in TypeDescriptor.GetProperties(vBrowserObj, false))
          {
            m_vPropertyDescriptors.Add(vPd);
          }
        }

        // Passing true reads this type's declared properties, such as those of subclasses, instead
        // of calling back into this descriptor.
        foreach (PropertyDescriptor vPd in TypeDescriptor.GetProperties(this, true))
        {
          m_vPropertyDescriptors.Add(vPd);
        }
      }

      return m_vPropertyDescriptors;
    }

    public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
    {
      PropertyDescriptorCollection vPdc = GetProperties();
      PropertyDescriptorCollection vFilteredPdc = new PropertyDescriptorCollection(null);
      foreach (PropertyDescriptor vPd in vPdc)
      {
        // Contains(Attribute[]) requires every given attribute to match, so a property missing any
        // one is dropped.
        if (vPd.Attributes.Contains(attributes))
        {
          vFilteredPdc.Add(vPd);
        }
      }

      return vFilteredPdc;
    }

    /// <summary>
    /// Returns this descriptor for every property, including those taken from the browse objects.
    /// </summary>
    public override object GetPropertyOwner(PropertyDescriptor pd)
    {
      return this;
    }

    public override string GetClassName()
    {
      return TypeDescriptor.GetClassName(this, true);
    }

    public override string GetComponentName()
    {
      return TypeDescriptor.GetComponentName(this, true);
    }

    public override AttributeCollection GetAttributes()
    {
      return TypeDescriptor.GetAttributes(this, true);
    }

    public override TypeConverter GetConverter()
    {
      return TypeDescriptor.GetConverter(this, true);
    }

    public override EventDescriptor GetDefaultEvent()
    {
      return TypeDescriptor.GetDefaultEvent(this, true);
    }

    public override PropertyDescriptor GetDefaultProperty()
    {
      return TypeDescriptor.GetDefaultProperty(this, true);
    }

    public override object GetEditor(Type editorBaseType)
    {
      return TypeDescriptor.GetEditor(this, editorBaseType, true);
    }

    public override EventDescriptorCollection GetEvents()
    {
      return TypeDescriptor.GetEvents(this, true);
    }

    public override EventDescriptorCollection GetEvents(Attribute[] attributes)
    {
      return TypeDescriptor.GetEvents(this, attributes, true);
    }
  }

  /// <summary>
  /// Adds a read-only ConnectionName and takes the class name from the node's object identifier.
  /// </summary>
  internal class OracleCategoriesBrowseObject : OraclePropertiesTypeDescriptor
  {

    [OracleCategoryAttribute("Connection Category"), Browsable(true), ReadOnly(true),
    OracleDisplayName("Connection"), OracleDescription("Connection Description")]
    public string ConnectionName
    {
      get
      {
        object vConnectionName;
        // The name is read from the selection's parent hierarchy: its parent item id is fetched
        // next, then that item's VSHPROPID_Name.
        Microsoft.VisualStudio.Shell.Interop.IVsHierarchy vHier =
          (Microsoft.VisualStudio.Shell.Interop.IVsHierarchy)m_vHierarchyAccessor.GetProperty(
          unchecked((int)VSConstants.VSITEMID_SELECTION), (int)__VSHPROPID.VSHPROPID_ParentHierarchy);

        int vCurrentItemId = (int)m_vHierarchyAccessor.GetProperty(unchecked((int)VSConstants.VSITEMID_SELECTION), (int)__VSHPROPID.VSHPROPID_ParentHierarchyItemid);

        vHier.GetProperty((uint)vCurrentItemId, (int)Microsoft.VisualStudio.Shell.Interop.__VSHPROPID.VSHPROPID_Name, out vConnectionName);

        return vConnectionName as string;
      }
    }


    public OracleCategoriesBrowseObject(int itemId, DataViewHierarchyAccessor hierarchyAccessor, object[] browserObjects)
      : base(itemId, hierarchyAccessor, browserObjects)
    {
    }

    public override string GetClassName()
    {
      object[] vID;

      vID = m_vHierarchyAccessor.GetObjectIdentifier(m_vItemID);
      // The first element of the node's identifier is shown as the class name.
      return vID[0].ToString();
    }
  }

  /// <summary>
  /// Adds read-only navigation values (element count and index range) taken from the connection's
  /// synonyms navigation status.
  /// </summary>
  internal class OracleNavigationCategoriesBrowseObject : OracleCategoriesBrowseObject
  {
    protected object m_vItems;
    protected object m_vStartIndex;
    protected object m_vEndIndex;

    [OracleDisplayName("StrProperty_Navigation_Items_DisplayName")]
    [ReadOnly(true)]
    [OracleDescription("StrProperty_Navigation_Items_Description")]
    [OracleCategory("StrProperty_Navigation_Category")]
    [Browsable(true)]
    public object Items
    {
      get
      {
        // Status exists only in the objects view; elsewhere the getter returns the last stored
        // value, which starts null and can be set through the setter.
        OracleObjectsNavigationStatus vNavigationStatus = null;

        if (m_vHierarchyAccessor.SelectedDataView == OracleServerExplorerDataViews.ObjectsView.ToString())
          vNavigationStatus = ((OracleConnectionSupport)m_vHierarchyAccessor.Connection.ConnectionSupport).SynonymsNavigationStatus;

        if (vNavigationStatus != null)
        {
          int vItems = vNavigationStatus.ElementCount;
          // An ElementCount of -1 yields null; this check is repeated in StartIndex and EndIndex.
          if (vItems == -1)
            m_vItems = null;
          else
            m_vItems = vItems;
        }

        return m_vItems;
      }
      set
      {
        m_vItems = value;
      }
    }

    [OracleDescription("StrProperty_Navigation_StartIndex_Description")]
    [ReadOnly(true)]
    [OracleDisplayName("StrProperty_Navigation_StartIndex_DisplayName")]
    [OracleCategory("StrProperty_Navigation_Category")]
    [Browsable(true)]
    public object StartIndex
    {
      get
      {
        OracleObjectsNavigationStatus vNavigationStatus = null;

        if (m_vHierarchyAccessor.SelectedDataView == OracleServerExplorerDataViews.ObjectsView.ToString())
          vNavigationStatus = ((OracleConnectionSupport)m_vHierarchyAccessor.Connection.ConnectionSupport).SynonymsNavigationStatus;

        if (vNavigationStatus != null)
        {
          int vItems = vNavigationStatus.ElementCount;
          if (vItems == -1)
            m_vStartIndex = null;
          else
            m_vStartIndex = vNavigationStatus.StartIndex + 1;
        }

        return m_vStartIndex;
      }
      set
      {
        m_vStartIndex = value;
      }
    }

    [OracleDisplayName("StrProperty_Navigation_EndIndex_DisplayName")]
    [Browsable(true)]
    [ReadOnly(true)]
    [OracleDescription("StrProperty_Navigation_EndIndex_Description")]
    [OracleCategory("StrProperty_Navigation_Category")]
    public object EndIndex
    {
      get
      {
        OracleObjectsNavigationStatus vNavigationStatus = null;

        if (m_vHierarchyAccessor.SelectedDataView == OracleServerExplorerDataViews.ObjectsView.ToString())
          vNavigationStatus = ((OracleConnectionSupport)m_vHierarchyAccessor.Connection.ConnectionSupport).SynonymsNavigationStatus;

        if (vNavigationStatus != null)
        {
          int vItems = vNavigationStatus.ElementCount;
          if (vItems == -1)
            m_vEndIndex = null;
          else
            m_vEndIndex = vNavigationStatus.EndIndex;
        }

        return m_vEndIndex;
      }
      set
      {
        m_vEndIndex = value;
      }
    }


    public OracleNavigationCategoriesBrowseObject(int itemId, DataViewHierarchyAccessor hierarchyAccessor, object[] browserObjects)
      : base(itemId, hierarchyAccessor, browserObjects)
    {
    }


  }


  /// <summary>
  /// Column descriptor that names itself after the column and hides certain properties when they
  /// have no value.
  /// </summary>
  internal class OracleColumnBrowseObject : OraclePropertiesTypeDescriptor
  {
    /// <summary>
    /// Names of properties dropped from the grid when their value is null or DBNull.
    /// </summary>
    static List<string> s_vMaskableProperties;

    static OracleColumnBrowseObject()
    {
      s_vMaskableProperties = new List<string>(5);
      s_vMaskableProperties.Add("DataTypeModifier");
      s_vMaskableProperties.Add("DataTypeOwner");
      s_vMaskableProperties.Add("Precision");
      s_vMaskableProperties.Add("Scale");
      s_vMaskableProperties.Add("DataDefault");
      // Sorted so BinarySearch below works; both use the default string comparer.
      s_vMaskableProperties.Sort();
    }

    public OracleColumnBrowseObject(int itemId, DataViewHierarchyAccessor hierarchyAccessor, object[] browserObjects)
      : base(itemId, hierarchyAccessor, browserObjects)
    {
    }

    public override string GetClassName()
    {
      // The node's "Name" object property becomes the class name.
      object vName = m_vHierarchyAccessor.GetObjectProperty(m_vItemID, "Name");
      return vName.ToString();
    }

    public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
    {
      PropertyDescriptorCollection vPdc = GetProperties();

      PropertyDescriptorCollection vFilteredPdc = new PropertyDescriptorCollection(null);

      object vPropValue;
      foreach (PropertyDescriptor vPd in vPdc)
      {
        if (vPd.Attributes.Contains(attributes))
        {
          // Example: a Scale whose value is DBNull is left out, while a Scale of 2 is kept.
          if (s_vMaskableProperties.BinarySearch(vPd.Name) >= 0)
          {
            vPropValue = vPd.GetValue(this);
            if (vPropValue == null || vPropValue == DBNull.Value)
              continue;
          }

          vFilteredPdc.Add(vPd);
        }
      }

      return vFilteredPdc;
    }
  }



}
