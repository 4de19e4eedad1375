/*
 * Holds the job items that a multiple-selection batch job runs against server explorer nodes:
 * compile start and end messages, picking compiler flags, refreshing nodes after a compile or a
 * queue table deletion, and turning the selected node ids into one job item per database object.
 * Each job item's constructor attaches a handler to ProcessJobItem, and the handlers share state
 * through the parent batch job: m_vItemIds, m_vPLSQLCompilerFlags, m_vJobListBuilt and JobItems.
 * The list builder first drops selected nodes whose parent is also selected. It then resolves each
 * remaining node to OmoObjects wrapped in OracleSEOmoObjectNode, passes them through a sort hook,
 * and appends one OracleSENodeJobItem per wrapper. A static flag on OracleDeletionDoneJobItem
 * decides whether the deletion refresh runs, and that flag is cleared only after the refresh
 * succeeds.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Framework.AdoDotNet;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.VsDevTools.DDEX_Interface;

using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Refreshes one explorer node after a compile. It stores only the node's item id and looks the
  /// node up again each time it needs it, so no stale node reference is kept between construction
  /// and processing.
  /// </summary>
  class OracleSEUpdateCompiledNodeJobItem : OracleSENodeBaseJobItem
  {
    public override string ItemName
    {
      get
      {
        // The name is built on first use and cached. If the node cannot be found, the name stays
        // null and the lookup is retried on the next access.
        if (this.m_vItemName == null)
        {
          IVsDataExplorerNode ssNode = this.m_vParentBatchJob.m_vDataViewHierarchy.ExplorerConnection.FindNode(this.m_vNodeItemId);
          if (ssNode != null)
          {
            StringBuilder name;
            // For type "Function" with identifier parts "HR" and "CALC" the loop builds "Function
            // HR.CALC." and the trim below removes the final dot.
            object[] identifier = ssNode.Object.Identifier.ToArray();
            string objectType = ssNode.Object.Type.Name;
            name = new StringBuilder(32);
            name.Append(objectType);
            name.Append(' ');
            foreach (object idPart in identifier)
            {
              name.Append(idPart);
              name.Append('.');
            }
            // Drops the last appended character. If the identifier has no parts, that character is
            // the space, which leaves just the type name.
            name.Length = name.Length - 1;
            this.m_vItemName = name.ToString();
          }
        }
        return this.m_vItemName;
      }
    }

    private string m_vItemName = null;
    protected int m_vNodeItemId;
    /// <summary>
    /// Set once in the constructor and used to choose which update handler is attached.
    /// </summary>
    protected bool m_vIsCategoryNode;

    /// <summary>
    /// If the node is already gone when this item is built, no handler from this class is attached.
    /// </summary>
    public OracleSEUpdateCompiledNodeJobItem(OracleSEMultipleSelectionBatchJob batchJob, int itemId) : base(batchJob)
    {
      m_vNodeItemId = itemId;
      IVsDataExplorerNode thisNode = this.m_vParentBatchJob.m_vDataViewHierarchy.ExplorerConnection.FindNode(itemId);
      if (thisNode != null)
      {
        string objectType = thisNode.Object.Type.Name;

        // Category nodes (folders of objects) get the collapse/refresh/expand handler, and other
        // nodes get a plain refresh.
        m_vIsCategoryNode = OracleProviderObjectTypeNames.IsCategoryType(objectType);
        if (m_vIsCategoryNode)
        {
          ProcessJobItem += new BatchJobProcessingDelegate(this.DoUpdateCategoryNode);
        }  
        else
        { 
          ProcessJobItem += new BatchJobProcessingDelegate(this.DoUpdateNode);
        }
      }
    }

    /// <summary>
    /// A missing node is skipped, and any exception from the refresh is swallowed. This handler
    /// always returns true, so a failed refresh never reports the item as failed.
    /// </summary>
    protected virtual bool DoUpdateNode(object actor, object[] args)
    {
      try
      {
        IVsDataExplorerNode ssNode = this.m_vParentBatchJob.m_vDataViewHierarchy.ExplorerConnection.FindNode(m_vNodeItemId);
        if (ssNode != null)
        {
          ssNode.Refresh(true);
        }
      }
      catch
      {
        ; //do nothing
      }
      return true;
    }

    protected virtual bool DoUpdateCategoryNode(object actor, object[] args)
    {
      try
      {
        IVsDataExplorerNode ssNode = this.m_vParentBatchJob.m_vDataViewHierarchy.ExplorerConnection.FindNode(m_vNodeItemId);
        if (ssNode != null)
        {
          // The expansion state is captured before the refresh. The node is collapsed first and
          // expanded again afterwards only if it was open, so a closed category stays closed.
          Boolean nodeExpanded = ssNode.IsExpanded;
          if (nodeExpanded)
          {
            ssNode.Collapse();
          }
          ssNode.Refresh(true);
          if (nodeExpanded)
          {
            ssNode.Expand();
          }
        }
      }
      catch
      {
        ; //do nothing
      }
      return true;
    }
  } // OracleSEUpdateCompiledNodeJobItem

  /// <summary>
  /// Decides which PL/SQL compiler flags the parent compile job will use and stores them in the
  /// parent's m_vPLSQLCompilerFlags.
  /// </summary>
  class OracleGetCompilerFlagsJobItem : OracleSENodeBaseJobItem
  {
    public OracleGetCompilerFlagsJobItem(OracleSEMultipleSelectionBatchJob batchJob)
      : base(batchJob)
    {
      ProcessJobItem += new BatchJobProcessingDelegate(this.DoGetCompilerFlags);
    }

    protected virtual bool DoGetCompilerFlags(object actor, object[] args)
    {
      OracleSEMultipleSelectionBatchJob parentBatchJob = this.m_vParentBatchJob;
      try
      {
        // Saved compile settings are used only when the job type matches and the matching global
        // parameters have UseCompileSettings enabled. Otherwise the else branch supplies default
        // flags.
        if (parentBatchJob.m_vBatchJobType == OracleSEMultipleSelectionBatchJobType.CompileJob
          && OracleUILGlobal.PLSQLCompileParameters.UseCompileSettings)
        {
          // The global flags are cloned rather than assigned, so the job holds its own flags
          // object instead of the global instance.
          parentBatchJob.m_vPLSQLCompilerFlags = (PLSQLCompilerFlags)OracleUILGlobal.PLSQLCompileParameters.CompilerFlags.Clone();
        }
        else if (parentBatchJob.m_vBatchJobType == OracleSEMultipleSelectionBatchJobType.CompileDebugJob
          && OracleUILGlobal.PLSQLCompileDebugParameters.UseCompileSettings)
        {
          parentBatchJob.m_vPLSQLCompilerFlags = (PLSQLCompilerFlags)OracleUILGlobal.PLSQLCompileDebugParameters.CompilerFlags.Clone();
        }
        else
        {
          // Default flags get Debug set only for CompileDebugJob. For example, a CompileDebugJob
          // with UseCompileSettings off gets new flags with Debug true, while a CompileJob or any
          // other job type gets Debug false.
          parentBatchJob.m_vPLSQLCompilerFlags = new PLSQLCompilerFlags();
          parentBatchJob.m_vPLSQLCompilerFlags.Debug = parentBatchJob.m_vBatchJobType == OracleSEMultipleSelectionBatchJobType.CompileDebugJob;
        }
      }
      catch
      {
        // Any exception while reading settings or cloning makes the item report failure, and the
        // parent's flags may be left unassigned or partly set.
        return false;
      }
      return true;
    }
  } // OracleGetCompilerFlagsJobItem

  /// <summary>
  /// Runs first in a compile batch: it clears the task list and writes a start header naming the
  /// job to the output pane.
  /// </summary>
  class OracleCompilationSetupJobItem : OracleSENodeBaseJobItem
  {
    public override string Operation
    {
      get
      {
        return s_vInitializeProcessingMessage;
      }
    }

    public OracleCompilationSetupJobItem(OracleSEMultipleSelectionBatchJob batchJob) : 
      base(batchJob)
    {
      ProcessJobItem += new BatchJobProcessingDelegate(this.DoCompilationSetup);
    }

    protected virtual bool DoCompilationSetup(object actor, object[] args)
    {
      try
      {
        // The task list is cleared before the header is written, so entries from an earlier run
        // are gone before this job's output begins.
        OracleUILHelper.ClearTaskList();
        OracleUILGlobal.VSGOutputWindowPane.DisplayHeader("Start " + this.m_vParentBatchJob.JobName);
      }
      catch
      {
        return false;
      }
      return true;
    }
  } // OracleCompilationSetupJobItem

  /// <summary>
  /// Closes a compile batch by writing the completion message, which is also this item's Operation
  /// text, followed by the done footer.
  /// </summary>
  class OracleCompilationDoneJobItem : OracleSENodeBaseJobItem
  {
    public override string Operation
    {
      get
      {
        return s_vCompilationCompletedMessage;
      }
    }

    public OracleCompilationDoneJobItem(OracleSEMultipleSelectionBatchJob batchJob) : 
      base(batchJob)
    {
      ProcessJobItem += new BatchJobProcessingDelegate(this.DoCompilationDone);
    }

    protected virtual bool DoCompilationDone(object actor, object[] args)
    {
      try
      {
        // The message written is the Operation property, so the output pane and the reported
        // operation show the same text.
        OracleUILGlobal.VSGOutputWindowPane.DisplayOutputStringWithNewline(this.Operation);
        OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
      }
      catch
      {
        return false;
      }
      return true;
    }
  } // OracleCompilationDoneJobItem

  /// <summary>
  /// Implements the job to be performed once deletion processing is completed
  /// </summary>
  class OracleDeletionDoneJobItem : OracleSENodeBaseJobItem
  {
    /// <summary>
    /// Flags to decide if Queue Table has been deleted.
    /// </summary>
    static internal bool m_qtDeletedFlag;

    /// <summary>
    /// Taken from the batch job in the constructor and used later by DoDeletionDone to find the
    /// node to refresh.
    /// </summary>
    internal IVsDataViewHierarchy m_vDataViewHierarchy;

    public override string Operation
    {
      get
      {
        return s_vDeleteCompletedMessage;
      }
    }

    /// <summary>
    /// Stays -1 unless the constructor finds a queue table among the selected ids, in which case it
    /// holds the item id of that queue table's grandparent node.
    /// </summary>
    private int qCatNodeId = -1;
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="batchJob">The parent job of this job item</param>
    public OracleDeletionDoneJobItem(OracleSEMultipleSelectionBatchJob batchJob) :
      base(batchJob)
    {
      // Scans the selected ids for the first queue table node. It moves up two parent levels and
      // attaches DoDeletionDone only if that grandparent's first child is non-null. Any exception
      // leaves the item with no handler, because the empty catch below swallows it.
      try
      {


        int nodeId = -1;

        m_vDataViewHierarchy = batchJob.m_vDataViewHierarchy;
        OracleProviderObjectTypes objectType = OracleProviderObjectTypes.UnknownType;
        IVsDataExplorerNode newNode = null;
        // The loop reads the selected ids as they are when this item is constructed.
        for (int i = 0; i < batchJob.m_vItemIds.Length; i++)
        {
          nodeId = batchJob.m_vItemIds[i];
          newNode = m_vParentBatchJob.m_vDataViewHierarchy.ExplorerConnection.FindNode(nodeId);
          // If a node is not found, objectType keeps the previous iteration's value. That value is
          // never QueueTableType, because that case always ends the loop.
          if (newNode != null)
          {
            objectType = OracleProviderObjectTypeNames.GetProviderObjectType(newNode.Object.Type.Name);
          }

          if (objectType == OracleProviderObjectTypes.QueueTableType)
          {
            // The grandparent is needed because the queue table's direct parent is not the node
            // that is refreshed. A missing parent or grandparent ends the constructor with nothing
            // attached.
            newNode = newNode.Parent;

            if (newNode != null)
            {
              newNode = newNode.Parent;
            }
            else
            {
              return;
            }

            if (newNode != null)
            {
              // Only the first child is examined, because of the unconditional break. An empty
              // child list means no handler is attached.
              foreach (IVsDataExplorerNode child in newNode.Children)
              {
                if (child != null)
                {
                  qCatNodeId = newNode.ItemId;
                  ProcessJobItem += new BatchJobProcessingDelegate(this.DoDeletionDone);
                }
                break;
              }
            }
            else
            {
              return;
            }
            // Only the first queue table in the selection is considered, even if several are being
            // deleted.
            break;
          }
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Processing function, which refreshes the explorer node the first time is it executed.
    /// </summary>
    /// <param name="actor">The actor processing this job item</param>
    /// <param name="args">Arbitrary number of arguments</param>
    /// <returns>true in case the processing is successful, false otherwise</returns>
    protected virtual bool DoDeletionDone(object actor, object[] args)
    {
      try
      {
        // qCatNodeId stays -1 unless the constructor found the queue table's grandparent node, so
        // the refresh branch is taken only then. The static flag is cleared only after a successful
        // refresh, so it stays set when the node is not found.
        if (m_qtDeletedFlag && qCatNodeId != -1
              && m_vDataViewHierarchy.ExplorerConnection != null)
        {
          IVsDataExplorerNode enclosingNode = m_vDataViewHierarchy.ExplorerConnection.FindNode(qCatNodeId);

          if (enclosingNode != null)
          {
            // The grandparent is refreshed and then selected, and the static flag is cleared only
            // after this point, so a later item can still act on the flag if the node was not
            // found.
            enclosingNode.Refresh(true);
            enclosingNode.Select();
            m_qtDeletedFlag = false;
          }
        }
      }
      catch
      {
        return false;
      }
      return true;
    }
  } // OracleDeletionDoneJobItem

  /// <summary>
  /// Pairs an OmoObject with the explorer item id it came from, and carries the visited mark that
  /// the dependency-sort interface needs during graph traversal.
  /// </summary>
  class OracleSEOmoObjectNode : IOracleDependencySortObject
  {
    public OmoObject m_vOmoObject;
    // This member variable indicates that this node was visited during the graph traversal.
    bool m_vNodeVisited = false;
    /// <summary>
    /// -1 when built with the object-only constructor. BuildOmoObjectsList stores the selected
    /// node's id for a single object and the negated category id for objects expanded from a
    /// category.
    /// </summary>
    public int m_vNodeItemId = -1;
    

    public OracleSEOmoObjectNode(OmoObject omoObject, int itemId)
    {
      m_vOmoObject = omoObject;
      m_vNodeItemId = itemId;
    }

    /// <summary>
    /// Leaves m_vNodeItemId at -1.
    /// </summary>
    public OracleSEOmoObjectNode(OmoObject omoObject)
    {
      m_vOmoObject = omoObject;
    }

    public OmoObject OmoSortObject
    {
      get
      {
        return m_vOmoObject;
      }
    }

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
  }

  /// <summary>
  /// Turns the user's node selection into the per-object job items of the parent batch job.
  /// </summary>
  class OracleBuildJobItemsJobItem : OracleSENodeBaseJobItem
  {
    public override string Operation
    {
      get
      {
        return s_vInitializeProcessingMessage;
      }
    }

    public OracleBuildJobItemsJobItem(OracleSEMultipleSelectionBatchJob batchJob) :
      base(batchJob)
    {
      ProcessJobItem += new BatchJobProcessingDelegate(this.BuildJobItemsList);
    }


    /// <summary>
    /// Guarded by the parent's m_vJobListBuilt so the list is built only once per batch job. The
    /// flag is set only after every step succeeds. Any exception is wrapped in
    /// OracleSENodeCancelProcessing, so a failure cancels processing instead of returning false.
    /// </summary>
    protected bool BuildJobItemsList(object actor, object[] args)
    {
      try
      {
        if (!m_vParentBatchJob.m_vJobListBuilt)
        {
          // Runs before the objects are resolved so that a child selected together with its parent
          // is not processed twice.
          this.RemoveNodeDuplicates();
          System.Collections.IEnumerable omoObjects = this.BuildOmoObjectsList(actor, args);
          omoObjects = this.SortOmoObjectsOnDependencies(omoObjects);
          this.BuildJobItemsList(omoObjects);
          m_vParentBatchJob.m_vJobListBuilt = true;
        }
      }
      catch (Exception e)
      {
        throw new OracleSENodeCancelProcessing(e);
      }
      return true;
    }


    /// <summary>
    /// Appends one OracleSENodeJobItem per wrapper, in enumeration order. The foreach casts each
    /// element, so anything that is not an OracleSEOmoObjectNode throws InvalidCastException, which
    /// the caller turns into a cancel.
    /// </summary>
    protected void BuildJobItemsList(System.Collections.IEnumerable collection)
    {
      foreach (OracleSEOmoObjectNode omoObj in collection)
      {
        m_vParentBatchJob.JobItems.AddElement(new OracleSENodeJobItem(m_vParentBatchJob, omoObj));
      }
    }


    /// <summary>
    /// The default keeps the given order unchanged. Overriding this method is the hook for ordering
    /// objects by their dependencies before job items are created.
    /// </summary>
    protected virtual System.Collections.IEnumerable SortOmoObjectsOnDependencies(System.Collections.IEnumerable objects)
    {
      return (objects);
    }

    /// <summary>
    /// Keeps a selected id only when its direct parent is not selected too. For example, with ids
    /// 10, 42 and 43, where 42 and 43 are children of 10 and 10's parent is unselected, only 10
    /// remains. Only the direct parent is checked, and an id listed twice is kept twice.
    /// </summary>
    protected virtual void RemoveNodeDuplicates()
    {
      int[] itemIds = m_vParentBatchJob.m_vItemIds;
      Int32 itemIdsCount = itemIds.Length;
      // Zero or one id cannot contain a parent and child pair, so the list is left untouched.
      if (itemIdsCount <= 1)
      {
        return;
      }
      // A sorted copy is used for the binary search, while the loop walks the original array so
      // the surviving ids keep their selection order.
      int[] sortedItemIds = itemIds.Clone() as int[];
      Array.Sort<int>(sortedItemIds);
      List<int> uniqueNodes = new List<int>(itemIdsCount);
      int itemId;
      int itemParentId;
      IVsDataExplorerNode node = null;

      for (Int32 j = 0; j < itemIdsCount; j++)
      {
        itemId = itemIds[j];
        node = m_vParentBatchJob.m_vDataViewHierarchy.ExplorerConnection.FindNode(itemId);
        if (node != null && node.Parent != null)
        {
          itemParentId = node.Parent.ItemId;
        }
        else
        {
          // A node that cannot be found, or that has no parent, gets -1 and is always kept.
          itemParentId = -1;
        }
        Int32 parentNodeIndex = Array.BinarySearch<Int32>(sortedItemIds, itemParentId);
        if (itemParentId == -1 || parentNodeIndex < 0)
        {
          uniqueNodes.Add(itemId);
        }
      }
      int[] newItemIds = new int[uniqueNodes.Count];
      uniqueNodes.CopyTo(newItemIds);
      // Replaces the parent's id list, so every later step of the batch sees only the reduced set.
      m_vParentBatchJob.m_vItemIds = newItemIds;
    }


    /// <summary>
    /// For each selected id, finds the enclosing schema's connection context and then resolves the
    /// node by its provider type. A single object gets one wrapper carrying the item id. A category
    /// expands to all its objects, each carrying the negated category id. Types not listed are
    /// skipped.
    /// </summary>
    protected virtual System.Collections.IEnumerable BuildOmoObjectsList(object actor, object[] args)
    {
      object[] identifierParts = null;
      string objectType = null;
      OracleProviderObjectTypes providerObjectType = OracleProviderObjectTypes.UnknownType;
      Oracle.Management.Omo.OmoObject omoObject;
      IVsDataExplorerConnection mainConnection = this.m_vParentBatchJob.m_vDataViewHierarchy.ExplorerConnection;
      // The service is cast with as, so a connection support of another type gives null, and the
      // first GetOracleUILConnectionCtx call throws.
      OracleProviderConnectionSupport mainConnectionService = mainConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
      string schemaName = null;
      OracleUILConnCtx connectionContext = null;

      int parentItemId;
      bool addNode;
      List<IOracleDependencySortObject> omoObjects = new List<IOracleDependencySortObject>(this.m_vParentBatchJob.m_vItemIds.Length);
      IVsDataExplorerNode node;

      foreach (Int32 itemId in this.m_vParentBatchJob.m_vItemIds)
      {
        omoObject = null;
        parentItemId = 0;
        addNode = true;

        // Grab the schema name for preferences and then get the connection context
        node = OracleProviderDataExplorerConnectionUtilities.FindParentTypeNode(mainConnection,
          itemId, "Schema");
        // With no Schema ancestor, a null schema name is passed to GetOracleUILConnectionCtx.
        if (node != null)
        {
          schemaName = node.Object.Properties["Name"] as string;
        }
        else
        {
          schemaName = null;
        }
        connectionContext = mainConnectionService.GetOracleUILConnectionCtx(schemaName);


        // Get the identifier and type of the data explorer node.
        node = this.m_vParentBatchJob.m_vDataViewHierarchy.ExplorerConnection.FindNode(itemId);
        if (node != null)
        {
          identifierParts = node.Object.Identifier.ToArray();
          objectType = node.Object.Type.Name;
        }
        else
        {
          identifierParts = null;
          objectType = null;
        }
        providerObjectType = OracleProviderObjectTypeNames.GetProviderObjectType(objectType);

        // Single-object lookups pass identifier parts [1] and [0] in that order, while AWR
        // snapshots, pluggable databases, roles and users use part [0] only.
        switch (providerObjectType)
        {
          case OracleProviderObjectTypes.AssembliesType:
            // The negated id marks wrappers that came from a category. Selecting category item 57,
            // for example, gives every function found the id -57. addNode false stops the category
            // node itself from also being added.
            parentItemId = -itemId;
            addNode = false;
            foreach (OmoObject itemObject in connectionContext.GetAssemblies())
            {
              omoObjects.Add(new OracleSEOmoObjectNode(itemObject, parentItemId));
            }
            break;
          case OracleProviderObjectTypes.AssemblyType:
            omoObject = connectionContext.GetAssembly((string)identifierParts[1], (string)identifierParts[0]);
            break;

          case OracleProviderObjectTypes.FunctionsType:
            parentItemId = -itemId;
            addNode = false;
            foreach (OmoObject itemObject in connectionContext.GetFunctions())
            {
              omoObjects.Add(new OracleSEOmoObjectNode(itemObject, parentItemId));
            }
            break;
          case OracleProviderObjectTypes.FunctionType:
            omoObject = connectionContext.GetFunction((string)identifierParts[1], (string)identifierParts[0]);
            break;

          case OracleProviderObjectTypes.Java_ClassesType:
            parentItemId = -itemId;
            addNode = false;
            foreach (OmoObject itemObject in connectionContext.GetJavaClasses())
            {
              omoObjects.Add(new OracleSEOmoObjectNode(itemObject, parentItemId));
            }
            break;
          case OracleProviderObjectTypes.JavaClassType:
            omoObject = connectionContext.GetJavaClass((string)identifierParts[1], (string)identifierParts[0]);
            break;

          case OracleProviderObjectTypes.PackagesType:
            parentItemId = -itemId;
            addNode = false;
            foreach (OmoObject itemObject in connectionContext.GetPackages())
            {
              omoObjects.Add(new OracleSEOmoObjectNode(itemObject, parentItemId));
            }
            break;
          case OracleProviderObjectTypes.PackageType:
            omoObject = connectionContext.GetPackage((string)identifierParts[1], (string)identifierParts[0]);
            break;
          case OracleProviderObjectTypes.PackageBodyType:
            omoObject = connectionContext.GetPackageBody((string)identifierParts[1], (string)identifierParts[0]);
            break;

          case OracleProviderObjectTypes.ProceduresType:
            parentItemId = -itemId;
            addNode = false;
            foreach (OmoObject itemObject in connectionContext.GetStoredProcedures())
            {
              omoObjects.Add(new OracleSEOmoObjectNode(itemObject, parentItemId));
            }
            break;
          case OracleProviderObjectTypes.ProcedureType:
            omoObject = connectionContext.GetStoredProcedure((string)identifierParts[1], (string)identifierParts[0]);
            break;

          case OracleProviderObjectTypes.SequencesType:
            parentItemId = -itemId;
            addNode = false;
            foreach (OmoObject itemObject in connectionContext.GetSequences())
            {
              omoObjects.Add(new OracleSEOmoObjectNode(itemObject, parentItemId));
            }
            break;
          case OracleProviderObjectTypes.SequenceType:
            omoObject = connectionContext.GetSequence((string)identifierParts[1], (string)identifierParts[0]);
            break;

          case OracleProviderObjectTypes.SynonymsType:
            parentItemId = -itemId;
            addNode = false;
            foreach (OmoObject itemObject in connectionContext.GetSynonyms())
            {
              omoObjects.Add(new OracleSEOmoObjectNode(itemObject, parentItemId));
            }
            break;
          case OracleProviderObjectTypes.SynonymType:
            omoObject = connectionContext.GetSynonym((string)identifierParts[1], (string)identifierParts[0]);
            break;

          case OracleProviderObjectTypes.TablesType:
            parentItemId = -itemId;
            addNode = false;
            foreach (OmoObject itemObject in connectionContext.GetTables())
            {
              omoObjects.Add(new OracleSEOmoObjectNode(itemObject, parentItemId));
            }
            break;
          case OracleProviderObjectTypes.TableType:
            omoObject = connectionContext.GetTable((string)identifierParts[1], (string)identifierParts[0]);
            break;

          case OracleProviderObjectTypes.TableTriggersType:
            // The triggers category has no table identifier of its own, so the table is read from
            // the parent node's identifier.
            object[] parentIdentifierParts = node.Parent.Object.Identifier.ToArray();
            TableBase tableBase = connectionContext.GetTable((string)parentIdentifierParts[1], (string)parentIdentifierParts[0]);
            parentItemId = -itemId;
            addNode = false;
            foreach (OmoObject itemObject in tableBase.Triggers)
            {
              omoObjects.Add(new OracleSEOmoObjectNode(itemObject, parentItemId));
            }
            break;
          case OracleProviderObjectTypes.TableTriggerType:
            tableBase = connectionContext.GetTable((string)identifierParts[1], (string)identifierParts[0]);
            // The trigger key is identifier part [2] wrapped in double quotes. For example, part
            // TRG_A becomes the key "TRG_A" including the quotes.
            omoObject = tableBase.Triggers[string.Format("\"{0}\"", identifierParts[2])];
            break;

          case OracleProviderObjectTypes.UserDefinedTypesType:
            parentItemId = -itemId;
            addNode = false;
            foreach (OmoObject itemObject in connectionContext.GetUserDefinedTypes())
            {
              omoObjects.Add(new OracleSEOmoObjectNode(itemObject, parentItemId));
            }
            break;
          case OracleProviderObjectTypes.UserDefinedTypeType:
            omoObject = connectionContext.GetUserDefinedType((string)identifierParts[1], (string)identifierParts[0]);
            break;
          case OracleProviderObjectTypes.UserDefinedTypeBodyType:
            omoObject = connectionContext.GetObjectTypeBody((string)identifierParts[1], (string)identifierParts[0]);
            break;

          case OracleProviderObjectTypes.ViewsType:
            parentItemId = -itemId;
            addNode = false;
            foreach (OmoObject itemObject in connectionContext.GetViews())
            {
              omoObjects.Add(new OracleSEOmoObjectNode(itemObject, parentItemId));
            }
            break;
          case OracleProviderObjectTypes.ViewType:
            omoObject = connectionContext.GetView((string)identifierParts[1], (string)identifierParts[0]);
            break;

          case OracleProviderObjectTypes.ViewTriggersType:
            object[] identifier = node.Parent.Object.Identifier.ToArray();
            ViewBase viewBase = connectionContext.GetView((string)identifier[1], (string)identifier[0]);
            parentItemId = -itemId;
            addNode = false;
            foreach (OmoObject itemObject in viewBase.Triggers)
            {
              omoObjects.Add(new OracleSEOmoObjectNode(itemObject, parentItemId));
            }
            break;
          case OracleProviderObjectTypes.ViewTriggerType:
            viewBase = connectionContext.GetView((string)identifierParts[1], (string)identifierParts[0]);
            omoObject = viewBase.Triggers[string.Format("\"{0}\"", identifierParts[2])];
            break;

          case OracleProviderObjectTypes.XMLSchemasType:
            parentItemId = -itemId;
            addNode = false;
            foreach (OmoObject itemObject in connectionContext.GetXMLSchemas())
            {
              omoObjects.Add(new OracleSEOmoObjectNode(itemObject, parentItemId));
            }
            break;
          case OracleProviderObjectTypes.XMLSchemaType:
            omoObject = connectionContext.GetXMLSchema((string)identifierParts[1], (string)identifierParts[0]);
            break;

          case OracleProviderObjectTypes.RoleType:
            // Roles are looked up by name after IdentifierPartSEToDbRepresentation converts
            // identifier part [0].
            omoObject = connectionContext.GetRoles(false)[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation((string)identifierParts[0])];
            break;
          case OracleProviderObjectTypes.RolesType:
            parentItemId = -itemId;
            addNode = false;
            foreach (OmoObject itemObject in connectionContext.GetRoles(false))
            {
              omoObjects.Add(new OracleSEOmoObjectNode(itemObject, parentItemId));
            }
            break;

          // Schema and user nodes resolve through the same user list.
          case OracleProviderObjectTypes.SchemaType:
          case OracleProviderObjectTypes.UserType:
            omoObject = connectionContext.GetUsers(false)[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation((string)identifierParts[0])];
            break;
          case OracleProviderObjectTypes.SchemasType:
          case OracleProviderObjectTypes.UsersType:
            parentItemId = -itemId;
            addNode = false;
            foreach (OmoObject itemObject in connectionContext.GetUsers(false))
            {
              omoObjects.Add(new OracleSEOmoObjectNode(itemObject, parentItemId));
            }
            break;

          case OracleProviderObjectTypes.ADDMTasksType:
            parentItemId = -itemId;
            addNode = false;
            foreach (OmoObject itemObject in connectionContext.GetADDMTasks())
            {
              omoObjects.Add(new OracleSEOmoObjectNode(itemObject, parentItemId));
            }
            break;
          case OracleProviderObjectTypes.ADDMTaskType:
            omoObject = connectionContext.GetADDMTask((string)identifierParts[1], (string)identifierParts[0]);
            break;

          case OracleProviderObjectTypes.AWRSnapshotsType:
            parentItemId = -itemId;
            addNode = false;
            foreach (OmoObject itemObject in connectionContext.GetAWRSnapshots())
            {
              omoObjects.Add(new OracleSEOmoObjectNode(itemObject, parentItemId));
            }
            break;
          case OracleProviderObjectTypes.AWRSnapshotType:
            omoObject = connectionContext.GetAWRSnapshot((string)identifierParts[0]);
            break;

          case OracleProviderObjectTypes.QueuesType:
            parentItemId = -itemId;
            addNode = false;
            foreach (OmoObject itemObject in connectionContext.GetQueues())
            {
              omoObjects.Add(new OracleSEOmoObjectNode(itemObject, parentItemId));
            }
            break;
          case OracleProviderObjectTypes.QueueTablesType:
            parentItemId = -itemId;
            addNode = false;
            foreach (OmoObject itemObject in connectionContext.GetQueueTables())
            {
              omoObjects.Add(new OracleSEOmoObjectNode(itemObject, parentItemId));
            }
            break;
          case OracleProviderObjectTypes.QueueType:
            omoObject = connectionContext.GetQueue((string)identifierParts[1], (string)identifierParts[0]);
            break;
          case OracleProviderObjectTypes.QueueTableType:
            omoObject = connectionContext.GetQueueTable((string)identifierParts[1], (string)identifierParts[0]);
            break;
          case OracleProviderObjectTypes.PluggableDBsType:
            parentItemId = -itemId;
            addNode = false;
            foreach (OmoObject itemObject in connectionContext.GetPluggableDBs())
            {
              // Pluggable databases whose ContainerId is 2 are left out. The as cast means a
              // non-PluggableDB element would throw here.
              if (2 != (itemObject as PluggableDB).ContainerId)
              {
                omoObjects.Add(new OracleSEOmoObjectNode(itemObject, parentItemId));
              }
            }
            break;
          case OracleProviderObjectTypes.PluggableDBType:
            omoObject = connectionContext.GetPluggableDB((string)identifierParts[0]);
            break;
          // continue skips the addNode step below, so unknown node types add nothing.
          default:
            // No nodes to add
            continue;
        }
        // A wrapper is added even when the lookup returned null, so a later job item can receive a
        // null OmoObject.
        if (addNode)
        {
          omoObjects.Add(new OracleSEOmoObjectNode(omoObject, itemId));
        }
      }
      return (omoObjects);
    }
  } // OracleBuildJobItemsJobItem


  /// <summary>
  /// This class is a derived implementation of a Batch Job to process an update
  /// by wrapping different vector elements with different job items the wrapped
  /// object to process are nodes
  /// </summary>
  class OracleBuildJobItemsToCompile : OracleBuildJobItemsJobItem
  {
    /// <summary>
    /// The base constructor attaches BuildJobItemsList first, and this class attaches
    /// BuildCompileUpdatesJobList after it on the same ProcessJobItem.
    /// </summary>
    public OracleBuildJobItemsToCompile(OracleSEMultipleSelectionBatchJob batchJob) :
      base(batchJob)
    {
      ProcessJobItem += new BatchJobProcessingDelegate(this.BuildCompileUpdatesJobList);
    }

    /// <summary>
    /// Queues one node-refresh job item per id currently in the parent's m_vItemIds, which is the
    /// reduced list if the base handler has already run. Exceptions are wrapped in
    /// OracleSENodeCancelProcessing, as in the base handler.
    /// </summary>
    protected bool BuildCompileUpdatesJobList(object actor, object[] args)
    {
      try
      {
      int[] ids = this.m_vParentBatchJob.m_vItemIds;
      OracleSyncronizedFIFOContainer<IOracleBatchJobItem> jobItems = this.m_vParentBatchJob.JobItems;
      for (int i = 0; i < ids.Length; i++)
      {
        jobItems.AddElement(new OracleSEUpdateCompiledNodeJobItem(m_vParentBatchJob, ids[i] ));
      }
      return true;
      }
      catch (Exception e)
      {
        throw new OracleSENodeCancelProcessing(e);
      }
    }
  } // OracleBuildJobItemsToCompile

} // namespace Oracle.VsDevTools.DDEX2
