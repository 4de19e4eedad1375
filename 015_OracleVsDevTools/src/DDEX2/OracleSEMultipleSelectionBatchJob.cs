/*
 * Describes a batch job run over several items selected in the data view hierarchy, for deleting,
 * compiling, compiling for debug or generating create scripts. The static constructor maps each
 * job type to a localized status bar name. The instance constructor resolves the Oracle connection
 * from the hierarchy and fills three synchronized FIFO queues (setup, main and completion items)
 * according to the job type. Each queued item is given this job, so it can read and write the
 * shared fields such as the connection, item ids, compiler flags and drop options.
 */
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX2
{
  //
  // This class specifies the information of jobs pertaining to
  // multiple selections.
  //
  internal class OracleSEMultipleSelectionBatchJob : IOracleBatchJob
  {
    protected string m_vJobName;

    /// <summary>
    /// Main queue; the constructor adds one item to it for every job type that has a case in the
    /// switch.
    /// </summary>
    protected OracleSyncronizedFIFOContainer<IOracleBatchJobItem> m_vJobItems =
      new OracleSyncronizedFIFOContainer<IOracleBatchJobItem>();

    /// <summary>
    /// Holds items added ahead of the main work; only compile jobs add any here.
    /// </summary>
    protected OracleSyncronizedFIFOContainer<IOracleBatchJobItem> m_vSetupJobItems =
      new OracleSyncronizedFIFOContainer<IOracleBatchJobItem>();

    /// <summary>
    /// Holds closing items; only compile and delete jobs add one here.
    /// </summary>
    protected OracleSyncronizedFIFOContainer<IOracleBatchJobItem> m_vCompletionJobItems =
      new OracleSyncronizedFIFOContainer<IOracleBatchJobItem>();

    internal OracleSEMultipleSelectionBatchJobType m_vBatchJobType;

    internal IVsDataViewHierarchy m_vDataViewHierarchy;

    internal OracleUILConn m_vUILConn;

    /// <summary>
    /// The selected hierarchy item ids, stored exactly as passed with no copy or check.
    /// </summary>
    internal int[] m_vItemIds;

    //
    // Job items are ready to run after they're built.
    //
    internal bool m_vJobListBuilt;

    /// <summary>
    /// This field and the two drop flags below are not set in this class, so they keep their
    /// default values until set elsewhere.
    /// </summary>
    internal PLSQLCompilerFlags m_vPLSQLCompilerFlags;

    internal bool m_vForceDrop;

    internal bool m_vIgnoreDependencyDropFailures;

    //
    // It helps set up the job name for Status Bar usage
    //
    internal static Dictionary<OracleSEMultipleSelectionBatchJobType, string> s_vJobNameDictionary =
      new Dictionary<OracleSEMultipleSelectionBatchJobType, string>(6);

    /// <summary>
    /// The dictionary is created with room for six entries, but only five job types are added here;
    /// looking up any other type in the constructor throws KeyNotFoundException.
    /// </summary>
    static OracleSEMultipleSelectionBatchJob()
    {
      s_vJobNameDictionary.Add(OracleSEMultipleSelectionBatchJobType.DeleteJob,
        OracleSVCRes.GetString(OracleRESStr.SEMultipleSelectionDeleteJobName));
      s_vJobNameDictionary.Add(OracleSEMultipleSelectionBatchJobType.CompileJob,
        OracleSVCRes.GetString(OracleRESStr.SEMultipleSelectionCompileJobName));
      s_vJobNameDictionary.Add(OracleSEMultipleSelectionBatchJobType.CompileDebugJob,
        OracleSVCRes.GetString(OracleRESStr.SEMultipleSelectionCompileDebugJobName));
      s_vJobNameDictionary.Add(OracleSEMultipleSelectionBatchJobType.GenerateScriptJob,
        OracleSVCRes.GetString(OracleRESStr.SEMultipleSelectionGenerateCreateScriptJobName));
      s_vJobNameDictionary.Add(OracleSEMultipleSelectionBatchJobType.GenerateScriptToProjectJob,
        OracleSVCRes.GetString(OracleRESStr.SEMultipleSelectionGenerateCreateScriptToProjectJobName));
    }

    //
    // This constructor creates the batch job
    //
    public OracleSEMultipleSelectionBatchJob(OracleSEMultipleSelectionBatchJobType jobType,
      IVsDataViewHierarchy h, int[] itemIds)
    {
      m_vBatchJobType = jobType;

      // The next statement dereferences the hierarchy's explorer connection and the cast service
      // without checks, so the hierarchy needs a live connection whose IVsDataConnectionSupport
      // service is an OracleProviderConnectionSupport.
      m_vDataViewHierarchy = h;

      // Get UILConn
      m_vUILConn = (m_vDataViewHierarchy.ExplorerConnection.Connection.GetService(
        typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport).UILConnection;

      m_vItemIds = itemIds;

      // Get the UI hierarchy window
      var uiHierarchyWindow =
        OracleProviderInterfaceUtilities.UIHierarchyWindow;

      // This constructor builds the job item list

      // Initialize job name
      m_vJobName = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelection),
        s_vJobNameDictionary[m_vBatchJobType]);

      // Compile and debug compile share the same four items: two setup items (compiler flags, then
      // compilation setup), one main item and one completion item.
      switch (jobType)
      {
        case OracleSEMultipleSelectionBatchJobType.CompileJob:
        case OracleSEMultipleSelectionBatchJobType.CompileDebugJob:
          SetupJobItems.AddElement(
            new OracleGetCompilerFlagsJobItem(this));
          SetupJobItems.AddElement(
            new OracleCompilationSetupJobItem(this));
          JobItems.AddElement(new OracleBuildJobItemsToCompile(this));
          CompletionJobItems.AddElement(
            new OracleCompilationDoneJobItem(this));
          break;

        // Both script jobs get only a main item, with nothing in the setup or completion queues.
        case OracleSEMultipleSelectionBatchJobType.GenerateScriptJob:
        case OracleSEMultipleSelectionBatchJobType.GenerateScriptToProjectJob:
          JobItems.AddElement(new OracleBuildJobItemsToGenerate(this));
          break;

        // Delete gets no setup item, only a main item and a completion item.
        case OracleSEMultipleSelectionBatchJobType.DeleteJob:
          JobItems.AddElement(new OracleBuildJobItemsToDelete(this));
          CompletionJobItems.AddElement(
            new OracleDeletionDoneJobItem(this));
          break;
      }
    }

    //
    // This property gets the job name
    //
    public virtual string JobName
    {
      get
      {
        return m_vJobName;
      }
    }

    //
    // This property gets the list of job items
    //
    public virtual OracleSyncronizedFIFOContainer<IOracleBatchJobItem> JobItems
    {
      // Returns the same container on every call, so items added through this property land in the
      // field.
      get
      {
        return m_vJobItems;
      }
    }

    //
    // This property gets the list of setup job items
    //
    public virtual OracleSyncronizedFIFOContainer<IOracleBatchJobItem> SetupJobItems
    {
      get
      {
        return m_vSetupJobItems;
      }
    }

    //
    // This property gets the list of completion job items
    //
    public virtual OracleSyncronizedFIFOContainer<IOracleBatchJobItem> CompletionJobItems
    {
      get
      {
        return m_vCompletionJobItems;
      }
    }
  }
}
