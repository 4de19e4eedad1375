/*
 * Declares the contracts of a batch job: a named job holding three synchronized FIFO containers of
 * items for setup, completion and the main work, and items that expose processing, setup and
 * completion events.
 */
namespace Oracle.VsDevTools.DDEX2
{
    public delegate bool BatchJobProcessingDelegate(object actor, object[] args);

    public interface IOracleBatchJob
    {
        string JobName { get; }
        OracleSyncronizedFIFOContainer<IOracleBatchJobItem> SetupJobItems { get; }
        OracleSyncronizedFIFOContainer<IOracleBatchJobItem> CompletionJobItems { get; }
        OracleSyncronizedFIFOContainer<IOracleBatchJobItem> JobItems { get; }
    }

    public interface IOracleBatchJobItem
    {
        event BatchJobProcessingDelegate ProcessJobItem;
        event BatchJobProcessingDelegate SetupJobItem;
        event BatchJobProcessingDelegate CompletionJobItem;

        bool CancelRemainingProcessing { get; }
        string Operation { get; }
        string PreProcessingOperationDescription { get; }
        string PostProcessingOperationDescription { get; }
        string ItemName { get; }

        /// <summary>
        /// The three Do methods mirror the three events, taking object[] args and returning bool as
        /// BatchJobProcessingDelegate does.
        /// </summary>
        bool DoProcessJobItem(object[] args);
        bool DoSetupJobItem(object[] args);
        bool DoCompletionJobItem(object[] args);
    }
}
