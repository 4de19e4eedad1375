/*
 * Declares the contract for batch jobs. A job has a name and three synchronized FIFO containers of
 * items: setup, main and completion. Each item has setup, process and completion events, with
 * matching Do methods that take an object array and return bool. Each item also carries a cancel
 * flag, an operation name and descriptions for before and after processing.
 */
using System;


namespace Oracle.VsDevTools.DDEX {
    public delegate bool BatchJobProcessingDelegate(object actor, object[] args);

    public interface IOracleBatchJob {

        String JobName {get;}

        OracleSyncronizedFIFOContainer<IOracleBatchJobItem> SetupJobItems { get; }
       
        OracleSyncronizedFIFOContainer<IOracleBatchJobItem> CompletionJobItems { get; }

        OracleSyncronizedFIFOContainer<IOracleBatchJobItem> JobItems { get; }

    }

    //------------------------------------------------------------------------
    public interface IOracleBatchJobItem {

        event BatchJobProcessingDelegate ProcessJobItem;

        event BatchJobProcessingDelegate SetupJobItem;

        event BatchJobProcessingDelegate CompletionJobItem;

        bool CancelRemainingProcessing { get; }

        string Operation { get; }

        string PreProcessingOperationDescription { get; }

        string PostProcessingOperationDescription { get; }

        string ItemName { get; }

        bool DoProcessJobItem(object[] args);

        bool DoSetupJobItem(object[] args);

        bool DoCompletionJobItem(object[] args);
    }

}
