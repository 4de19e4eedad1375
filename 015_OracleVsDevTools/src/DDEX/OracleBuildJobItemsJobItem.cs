using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data;
using Oracle.VsDevTools.DDEX_Interface;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;
using System.Collections;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio;


namespace Oracle.VsDevTools.DDEX
{
  /// <summary>
  /// This class encapsulates all node types that can be part of a batch job as IOmoSortObject
  /// instances. It provides where necessary the batch job node states information like "Visited"
  /// as used in the dependency sorting algorithm.
  /// </summary>
  /// 
  internal class OracleSEOmoObjectNode : IOracleDependencySortObject
  {
    /// <summary>
    /// Stays -1 when built with the one-argument constructor.
    /// </summary>
    public int m_vNodeItemId = -1;
    #region Constructor / Destructor
    public OracleSEOmoObjectNode(OmoObject omoObject, int itemId)
    {
      m_vOmoObject = omoObject;
      m_vNodeItemId = itemId;
    }
    public OracleSEOmoObjectNode(OmoObject omoObject)
    {
      m_vOmoObject = omoObject;
    }
    #endregion

    #region Public / Internal
    public OmoObject m_vOmoObject;
    public OmoObject OmoSortObject
    {
      get
      {
        return m_vOmoObject;
      }
    }
    /// <summary>
    /// Marks nodes during the dependency sort so each is visited once.
    /// </summary>
    private bool m_vNodeVisited;//For topological sorting
    public bool Visited
    {
      get
      {
        return m_vNodeVisited;
      }
      set
      {
        m_vNodeVisited = value;
      }
    }
    #endregion
  }  //OracleOmoObjectNode

  /// <summary>
  /// This class extends the abstract base class for Server Explorer batch jobs.
  /// This job item will create all the job items specific for the batch job.
  /// These are the OracleVSTNodeJobItems where the action is (the main
  /// body of the job. These jobs perform the actual
  /// work that is required and is specific to the job.
  /// The OracleBuildJobItemsJobItem is also used for undelete jobs in which case
  /// he just passes his node information along to the next stage.
  /// All Connection handling takes place here.
  /// </summary>
  internal class OracleBuildJobItemsJobItem : OracleSENodeBaseJobItem
  {
    #region Constructor / Destructor
    public override string Operation { get { return s_vInitializeProcessingMessage; } }
    public OracleBuildJobItemsJobItem(OracleSEMultipleSelectionBatchJob batchJob)
      : base(batchJob)
    {
      ProcessJobItem += new BatchJobProcessingDelegate(BuildJobItemsList);
    }
    #endregion

    #region Public / Internal
    #endregion

    #region Private / Protected
    /// <summary>
    /// Builds the per-object job items: first removes nested selections, then lists the objects,
    /// sorts them and queues one item per object.
    /// </summary>
    protected bool BuildJobItemsList(Object actor, Object[] args)
    {
      try
      {
        // The flag keeps a rerun of this step from queueing the items twice.
        if (!m_vParentBatchJob.m_vJobListBuilt)  // Only needed once per batch job
        {
          RemoveNodeDuplicates();
          IEnumerable omoObjList = BuildOmoObjectsList(actor, args);
          omoObjList = SortOmoObjectsOnDependencies(omoObjList); // Operation on specific subclass
          BuildJobItemsList(omoObjList);  //Build the batch job node jobitem specific stuff
          m_vParentBatchJob.m_vJobListBuilt = true;  // All done, we've built it
        }
      }
      catch (Exception ex)
      {
        // Any failure is wrapped so the whole batch is cancelled instead of running with a partial
        // list.
        throw new OracleSENodeCancelProcessing(ex);
      }
      return true;
    }
    protected void BuildJobItemsList(IEnumerable collection)
    {
      foreach (OracleSEOmoObjectNode oracleSENode in collection)
      {
        m_vParentBatchJob.JobItems.AddElement(new OracleSENodeJobItem(m_vParentBatchJob, oracleSENode));
      }
    }
    protected virtual IEnumerable SortOmoObjectsOnDependencies(IEnumerable objects)
    {
      // Defaults to no sorting
      return objects;
    }
    /// <summary>
    /// Removes every selected node whose direct parent is also selected, so an object is not
    /// handled both on its own and through its folder.
    /// </summary>
    protected virtual void RemoveNodeDuplicates()
    {
      Int32[] origItemIds = m_vParentBatchJob.m_vItemIds;
      Int32 origItemsCount = origItemIds.Length;
      // With zero or one item there can be no parent-child pair.
      if (origItemsCount <= 1)
        return; // There is nothing to remove

      Int32 I, I1, II;
      // A sorted copy allows a binary search for parents while the original order is kept.
      Int32[] treactorHandlesDuplicates = (Int32[])origItemIds.Clone();
      Array.Sort<Int32>(treactorHandlesDuplicates);
      List<Int32> uniqueItemsList = new List<Int32>(origItemsCount);
      for (II = 0; II < origItemsCount; II++)
      {
        I = origItemIds[II];
        I1 = ((Int32)m_vParentBatchJob.m_vHierarchyAccessor.GetProperty(I, (int)__VSHPROPID.VSHPROPID_Parent));
        // Only the direct parent is checked; a grandparent being selected does not remove the
        // node.
        if ((I1 == -1) || (Array.BinarySearch<Int32>(treactorHandlesDuplicates, I1) < 0))
          uniqueItemsList.Add(I); // feed the parent not the child
      }
      Int32[] uniqueItemIds = new Int32[uniqueItemsList.Count];
      uniqueItemsList.CopyTo(uniqueItemIds);
      m_vParentBatchJob.m_vItemIds = uniqueItemIds;
    }
    /// <summary>
    /// Turns each selected node into sort objects: folder nodes expand into all objects of their
    /// kind, single nodes map to one object.
    /// </summary>
    protected virtual IEnumerable BuildOmoObjectsList(Object actor, Object[] args)
    {
      Object[] identifiers;
      string nodeType;
      OracleProviderTypes pt = OracleProviderTypes.UnknownType;
      Oracle.Management.Omo.OmoObject srcObject;
      DataViewHierarchyAccessor dvha = m_vParentBatchJob.m_vHierarchyAccessor;
      OracleConnectionSupport oCS = dvha.Connection.ConnectionSupport as OracleConnectionSupport;

      // We must find the "schema" name associated with the childnode otherwise the
      // childnode will not be associated with the correct schema which IS IMPORTANT!!!!!
      Int32 sHandle = -1;
      string schemaName = null;
      OracleUILConnCtx selected_Connection = null;

      Int32 intItemId;
      bool addSubNodeFlag;
      List<IOracleDependencySortObject> omoList = new List<IOracleDependencySortObject>(m_vParentBatchJob.m_vItemIds.Length);
      foreach (Int32 itemId in m_vParentBatchJob.m_vItemIds)
      {
        srcObject = null;
        intItemId = 0;
        addSubNodeFlag = true;
        // The schema is taken from the nearest Schema ancestor; without one, schemaName is null
        // and the connection context is looked up with null.
        sHandle = OracleEventCommandHandler.FindParentType(dvha, itemId, "Schema");
        if (-1 != sHandle)
          schemaName = ((Object[])dvha.GetObjectIdentifier(sHandle))[0] as String;
        else
          schemaName = null; // This is a valid result thus all canceled actions with child

        // Objects are fetched through the connection context for that schema so they belong to the
        // right schema.
        selected_Connection = oCS.GetOracleUILConnectionCtx(schemaName);

        identifiers = dvha.GetObjectIdentifier(itemId);
        nodeType = dvha.GetObjectType(itemId);
        pt = OracleProviderTypeNames.GetProviderObjectType(nodeType);
        // This always a category type for which you look at the parent
        switch (pt)
        {
          //-----------------------------------------
          // For all the category names as above we
          // need to add first the category folder which is in intItemId / sNodeType
          // Next we will add the sub nodes here (Foreach part below)
          //-----------------------------------------
          case OracleProviderTypes.AssembliesType:
            // Objects taken from a folder carry the negated folder id, which marks them as coming
            // from a folder rather than from a node of their own.
            intItemId = -itemId;// We don't expect compile of the "category" node on assemblies but on the "Categories" Node
            addSubNodeFlag = false;
            foreach (Assembly subNode in selected_Connection.GetAssemblies())
              omoList.Add(new OracleSEOmoObjectNode(subNode, intItemId));
            break;
          case OracleProviderTypes.AssemblyType:
            // Category for subtype
            srcObject = selected_Connection.GetAssembly(identifiers[1] as String, identifiers[0] as String);
            break;
          case OracleProviderTypes.FunctionsType:
            intItemId = -itemId;// We don't expect compile of the "category" node on functions but on the "Categories" Node
            addSubNodeFlag = false;
            foreach (Function subNode in selected_Connection.GetFunctions())
              omoList.Add(new OracleSEOmoObjectNode(subNode, intItemId));
            break;
          case OracleProviderTypes.FunctionType:
            // Category for subtype
            srcObject = selected_Connection.GetFunction(identifiers[1] as String, identifiers[0] as String);
            break;
          case OracleProviderTypes.Java_ClassesType:
            intItemId = -itemId;// We don't expect compile of the "category" node on java_classes but on the "Categories" Node
            addSubNodeFlag = false;
            foreach (JavaClass subNode in selected_Connection.GetJavaClasses())
              omoList.Add(new OracleSEOmoObjectNode(subNode, intItemId));
            break;
          case OracleProviderTypes.JavaClassType:
            // Category for subtype
            srcObject = selected_Connection.GetJavaClass(identifiers[1] as String, identifiers[0] as String);
            break;
          case OracleProviderTypes.PackagesType:
            intItemId = -itemId;// We don't expect compile of the "category" node on packages but on the "Categories" Node
            addSubNodeFlag = false;
            foreach (Package subNode in selected_Connection.GetPackages())
              omoList.Add(new OracleSEOmoObjectNode(subNode, intItemId));
            break;
          case OracleProviderTypes.PackageType:
            // Category for subtype
            srcObject = selected_Connection.GetPackage(identifiers[1] as String, identifiers[0] as String);
            break;
          case OracleProviderTypes.PackageBodyType:
            // This is also the category type
            srcObject = selected_Connection.GetPackageBody(identifiers[1] as String, identifiers[0] as String);
            break;
          case OracleProviderTypes.ProceduresType:
            intItemId = -itemId;// We don't expect compile of the "category" node on stored procedures but on the "Categories" Node
            addSubNodeFlag = false;
            foreach (StoredProcedure subNode in selected_Connection.GetStoredProcedures())
              omoList.Add(new OracleSEOmoObjectNode(subNode, intItemId));
            break;
          case OracleProviderTypes.ProcedureType:
            // Category for subtype
            srcObject = selected_Connection.GetStoredProcedure(identifiers[1] as String, identifiers[0] as String);
            break;
          case OracleProviderTypes.SequencesType:
            intItemId = -itemId;// We don't expect compile of the "category" node on sequences but on the "Categories" Node
            addSubNodeFlag = false;
            foreach (Sequence subNode in selected_Connection.GetSequences())
              omoList.Add(new OracleSEOmoObjectNode(subNode, intItemId));
            break;
          case OracleProviderTypes.SequenceType:
            // Category for subtype
            srcObject = selected_Connection.GetSequence(identifiers[1] as String, identifiers[0] as String);
            break;
          case OracleProviderTypes.SynonymsType:
            intItemId = -itemId;// We don't expect compile of the "category" node on synonyms but on the "Categories" Node
            addSubNodeFlag = false;
            foreach (Synonym subNode in selected_Connection.GetSynonyms())
              omoList.Add(new OracleSEOmoObjectNode(subNode, intItemId));
            break;
          case OracleProviderTypes.SynonymType:
            // Category for subtype
            srcObject = selected_Connection.GetSynonym(identifiers[1] as String, identifiers[0] as String);
            break;
          case OracleProviderTypes.TablesType:
            intItemId = -itemId;// We don't expect compile of the "category" node on tables but on the "Categories" Node
            addSubNodeFlag = false;
            foreach (TableBase subNode in selected_Connection.GetTables())
              omoList.Add(new OracleSEOmoObjectNode(subNode, intItemId));
            break;
          case OracleProviderTypes.TableType:
            // Category for subtype
            srcObject = selected_Connection.GetTable(identifiers[1] as String, identifiers[0] as String);
            break;
          case OracleProviderTypes.TableTriggersType:
            // Trigger folders sit under a table, so the table is found from identifier parts 3 and
            // 2.
            TableBase pTTT = selected_Connection.GetTable(identifiers[3] as String, identifiers[2] as String);
            intItemId = -itemId;// We don't expect compile of the "category" node on table triggers but on the "Categories" Node
            addSubNodeFlag = false;
            foreach (DMLTrigger subNode in pTTT.Triggers)
              omoList.Add(new OracleSEOmoObjectNode(subNode, intItemId));
            break;
          case OracleProviderTypes.TableTriggerType:
            TableBase pTT = selected_Connection.GetTable(identifiers[1] as String, identifiers[0] as String);
            // Triggers are keyed by their double-quoted name, e.g. part "TRG1" gives "\"TRG1\"".
            srcObject = pTT.Triggers[String.Format("\"{0}\"", identifiers[2])];
            break;
          case OracleProviderTypes.UserDataTypesType:
            intItemId = -itemId;// We don't expect compile of the "category" node on user defined types but on the "Categories" Node
            addSubNodeFlag = false;
            foreach (UserDefinedTypeBase subNode in selected_Connection.GetUserDefinedTypes())
              omoList.Add(new OracleSEOmoObjectNode(subNode, intItemId));
            break;
          case OracleProviderTypes.UserDataTypeType:
            srcObject = selected_Connection.GetObjectType(identifiers[1] as String, identifiers[0] as String);
            // A user type node can be an object type or a collection type; the collection lookup
            // is tried when the object type is not found.
            if (null == srcObject)
              srcObject = selected_Connection.GetCollectionType(identifiers[1] as String, identifiers[0] as String);
            break;
          case OracleProviderTypes.UDTTypeBodyType:
            // Category for subtype
            srcObject = selected_Connection.GetObjectTypeBody(identifiers[1] as String, identifiers[0] as String);
            break;
          case OracleProviderTypes.ViewsType:
            intItemId = -itemId;// We don't expect compile of the "category" node on views but on the "Categories" Node
            addSubNodeFlag = false;
            foreach (ViewBase subNode in selected_Connection.GetViews())
              omoList.Add(new OracleSEOmoObjectNode(subNode, intItemId));
            break;
          case OracleProviderTypes.ViewType:
            // Category for subtype
            srcObject = selected_Connection.GetView(identifiers[1] as String, identifiers[0] as String);
            break;
          case OracleProviderTypes.ViewTriggersType:
            ViewBase pVVT = selected_Connection.GetView(identifiers[3] as String, identifiers[2] as String);
            intItemId = -itemId;// We don't expect compile of the "category" node on view triggers but on the "Categories" Node
            addSubNodeFlag = false;
            foreach (DMLTrigger subNode in pVVT.Triggers)
              omoList.Add(new OracleSEOmoObjectNode(subNode, intItemId));
            break;
          case OracleProviderTypes.ViewTriggerType:
            ViewBase pVT = selected_Connection.GetView(identifiers[1] as String, identifiers[0] as String);
            srcObject = pVT.Triggers[String.Format("\"{0}\"", identifiers[2])];
            break;
          case OracleProviderTypes.XML_SchemasType:
            intItemId = -itemId;// We don't expect compile of the "category" node on xml schemas but on the "Categories" Node
            addSubNodeFlag = false;
            foreach (XMLSchema subNode in selected_Connection.GetXMLSchemas())
              omoList.Add(new OracleSEOmoObjectNode(subNode, intItemId));
            break;
          case OracleProviderTypes.XMLSchemaType:
            // Category for subtype
            srcObject = selected_Connection.GetXMLSchema(identifiers[1] as String, identifiers[0] as String);
            break;
          case OracleProviderTypes.RoleType:
            // Role and user names are first converted from the tree form to the database form
            // before the lookup.
            srcObject = selected_Connection.GetRoles(false)[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(identifiers[0] as String)];
            break;
          case OracleProviderTypes.RolesType:
            intItemId = -itemId;// We don't expect compile of the "category" node on roles but on  the "Categories" Node
            addSubNodeFlag = false;
            foreach (Role subNode in selected_Connection.GetRoles(false))
              omoList.Add(new OracleSEOmoObjectNode(subNode, intItemId));
            break;
          case OracleProviderTypes.SchemasType:
          case OracleProviderTypes.UsersType:
            intItemId = -itemId;// We don't expect compile of the "category" node on schemas (users) but on the "Categories" Node
            addSubNodeFlag = false;
            foreach (User subNode in selected_Connection.GetUsers(false))
              omoList.Add(new OracleSEOmoObjectNode(subNode, intItemId));
            break;
          case OracleProviderTypes.SchemaType:
          case OracleProviderTypes.UserType:
            srcObject = selected_Connection.GetUsers(false)[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(identifiers[0] as String)];
            break;
          case OracleProviderTypes.ADDMTasksType:
            intItemId = -itemId;// We don't expect compile of the "category" node on addm but on the "Categories" Node
            addSubNodeFlag = false;
            foreach (ADDMTask subNode in selected_Connection.GetADDMTasks())
              omoList.Add(new OracleSEOmoObjectNode(subNode, intItemId));
            break;
          case OracleProviderTypes.ADDMTaskType:
            // Category for subtype
            srcObject = selected_Connection.GetADDMTask(identifiers[1] as String, identifiers[0] as String);
            break;
          case OracleProviderTypes.AWRSnapshotsType:
            intItemId = -itemId;// We don't expect compile of the "category" node on awr but on the "Categories" Node
            addSubNodeFlag = false;
            foreach (AWRSnapshot subNode in selected_Connection.GetAWRSnapshots())
              omoList.Add(new OracleSEOmoObjectNode(subNode, intItemId));
            break;
          case OracleProviderTypes.AWRSnapshotType:
            // Category for subtype
            srcObject = selected_Connection.GetAWRSnapshot(identifiers[0] as String);
            break;
          case OracleProviderTypes.QueuesType:
            intItemId = -itemId;// We don't expect compile of the "category" node on queues but on the "Categories" Node
            addSubNodeFlag = false;
            foreach (Oracle.Management.Omo.Queue subNode in selected_Connection.GetQueues())
              omoList.Add(new OracleSEOmoObjectNode(subNode, intItemId));
            break;
          case OracleProviderTypes.QueueTablesType:
            intItemId = -itemId;// We don't expect compile of the "category" node on queue tables but on the "Categories" Node
            addSubNodeFlag = false;
            foreach (QueueTable subNode in selected_Connection.GetQueueTables())
              omoList.Add(new OracleSEOmoObjectNode(subNode, intItemId));
            break;
          case OracleProviderTypes.QueueType:
            srcObject = selected_Connection.GetQueue(identifiers[1] as String, identifiers[0] as String);
            break;
          case OracleProviderTypes.QueueTableType:
            srcObject = selected_Connection.GetQueueTable(identifiers[1] as String, identifiers[0] as String);
            break;
          default: 
            // Unlisted node types are skipped and add nothing to the list.
            continue;
        }
        if (addSubNodeFlag)
          omoList.Add(new OracleSEOmoObjectNode(srcObject, itemId)); // We do this as the last thing after done with category child nodes
      }
      return omoList;
    }
    #endregion
  } //OracleBuildJobItems

  /// <summary>
  /// This class extends the build job item for Server Explorer batch jobs.
  /// This job item will create all the job items specific for the batch job.
  /// Compile and Compile-Debug
  /// </summary>
  internal class OracleBuildJobItemsToCompile : OracleBuildJobItemsJobItem
  {
    #region Constructor / Destructor
    public OracleBuildJobItemsToCompile(OracleSEMultipleSelectionBatchJob batchJob)
      : base(batchJob)
    {
      ProcessJobItem += new BatchJobProcessingDelegate(BuildCompileUpdatesJobList);
    }
    #endregion
    /// <summary>
    /// Adds one refresh item for every remaining selected node after the compile items, so the tree
    /// is updated once compiling is done.
    /// </summary>
    protected bool BuildCompileUpdatesJobList(Object actor, Object[] args)
    {
      try
      {
        // Reads the item ids after duplicate removal, so nested nodes are not refreshed twice.
        Int32[] itemIds = m_vParentBatchJob.m_vItemIds;
        OracleSyncronizedFIFOContainer<IOracleBatchJobItem> jobList = m_vParentBatchJob.JobItems;
        for (int I = 0; I < itemIds.Length; I++)
          jobList.AddElement(new OracleSEUpdateCompiledNodeJobItem(m_vParentBatchJob, itemIds[I]));
        return true;
      }
      catch (Exception ex)
      {
        throw new OracleSENodeCancelProcessing(ex);
      }
    }
  }
}
