/*
 * Declares contracts for batch jobs. A job exposes three containers of items, for setup, main and
 * completion work. Each item offers a matching event and Do method per stage, all reporting their
 * outcome as bool through BatchJobProcessingDelegate.
 */
namespace Oracle.VsDevTools.DDEX2
	{
    /// <summary>
    /// Handlers receive an actor object and an argument array and return a bool outcome.
    /// </summary>
    public delegate bool BatchJobProcessingDelegate(object actor, object[] args);
    public interface IOracleBatchJobItem
        {
        event BatchJobProcessingDelegate ProcessJobItem;

        event BatchJobProcessingDelegate SetupJobItem;

        event BatchJobProcessingDelegate CompletionJobItem;

        bool CancelRemainingProcessing
        {
            get;
        }

        string Operation
        {
            get;
        }
        
        string PreProcessingOperationDescription
        {
            get;
        }

        string PostProcessingOperationDescription
        {
            get;
        }

        string ItemName
        {
            get;
        }

        /// <summary>
        /// DoProcessJobItem, DoSetupJobItem and DoCompletionJobItem mirror the three events, one
        /// per stage.
        /// </summary>
        bool DoProcessJobItem(object[] args);
        
        bool DoSetupJobItem(object[] args);

        bool DoCompletionJobItem(object[] args);
        }

    public interface IOracleBatchJob
        {
        string JobName
        {
            get;
        }

        OracleSyncronizedFIFOContainer<IOracleBatchJobItem> SetupJobItems
        {
            get;
        }

        OracleSyncronizedFIFOContainer<IOracleBatchJobItem> CompletionJobItems
        {
            get;
        }

        OracleSyncronizedFIFOContainer<IOracleBatchJobItem> JobItems
        {
            get;
        }
        }
    }
