using System.Runtime.CompilerServices;

namespace Oracle.VsDevTools.DDEX
{
    
    //IOracleBatchJob
    /// <summary>   An interface to a batch job.  </summary>
    /// <remarks>
    /// Batch jobs are used to queue up a bunch of work so that it can be done in one
    /// 'shot' rather than interspersed in the application.  A job holds setup items,
    /// job items and completion items.
    /// </remarks>
    public interface IOracleBatchJob
    {
        /// <summary>   Gets the name of the job. </summary>
        string JobName { get; }


        /// <summary>   List of setup job items. </summary>
        OracleSyncronizedFIFOContainer<IOracleBatchJobItem> SetupJobItems { get; }


        /// <summary>   List of completion job items. </summary>
        OracleSyncronizedFIFOContainer<IOracleBatchJobItem> CompletionJobItems { get; }


        /// <summary>   List of job items. </summary>
        OracleSyncronizedFIFOContainer<IOracleBatchJobItem> JobItems { get; }
   }//public interface IOracleBatchJob
}//namespace Oracle.VsDevTools.DDEX
